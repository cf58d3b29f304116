/*
 * Shows the retailer's orders for the date range chosen in two pickers, which the view model
 * loads, and opens an order's item lines on tap. OnAppearing and both date handlers reload the
 * orders from the view model and rebind the list to a fresh copy. The view model's IsBusy flag
 * keeps scrolling from starting a second load while one is running.
 */
using Acr.UserDialogs;
using FenraRen.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace FenraRen.Views
{
    public partial class SubStockiestOrderPage : ContentPage
    {
        /// <summary>
        /// The cast gives null if BindingContext holds any other type; the XAML sets it to a
        /// SubstockiestOrderViewModel.
        /// </summary>
        ViewModels.SubstockiestOrderViewModel m_viewModel => BindingContext as ViewModels.SubstockiestOrderViewModel;

        public SubStockiestOrderPage()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.ShowLoading();
            // Customer data for the current retailer is fetched and awaited before the order list
            // is loaded.
            await new clsCommonDA().Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
            await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);
            // ItemsSource is cleared, then set to a new copy of OrderList, so the list rebuilds
            // from the latest results; this replaces the XAML binding.
            OrderListView.ItemsSource = null;
            OrderListView.ItemsSource = new ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
            UserDialogs.Instance.HideLoading();
        }

        private async void FromDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Either picker can make the range invalid, so both handlers run this check; on
            // failure the list keeps its previous contents.
            if (fromDate.Date > toDate.Date)
            {
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
                return;
            }
            UserDialogs.Instance.ShowLoading();
            await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);
            OrderListView.ItemsSource = null;
            OrderListView.ItemsSource = new ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
            UserDialogs.Instance.HideLoading();
        }

        private async void ToDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (fromDate.Date > toDate.Date)
            {
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
                return;
            }
            UserDialogs.Instance.ShowLoading();
            await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);
            OrderListView.ItemsSource = null;
            OrderListView.ItemsSource = new ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
            UserDialogs.Instance.HideLoading();
        }

        private async void OrderListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (OrderListView.SelectedItem != null)
            {
                // Keeps only the detail rows whose So_Hdr_id matches the tapped header, and passes
                // them with that header to the details page.
                var SelectedGSOSavedData = m_viewModel.OrderDetailsData.Where(x => x.So_Hdr_id == ((Models.DSO_Retailer_so_hdr_int_V2)OrderListView.SelectedItem).So_Hdr_id).ToList();
                await Navigation.PushAsync(new DailySalesReportDetails(SelectedGSOSavedData, (Models.DSO_Retailer_so_hdr_int_V2)OrderListView.SelectedItem));
            }
        }

        private void OrderListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (m_viewModel.IsBusy || m_viewModel.OrderList.Count == 0)
                return;

            // Ids are compared as strings, so more items load only when the list's last entry
            // scrolls into view.
            if (((Models.DSO_Retailer_so_hdr_int_V2)e.Item).So_Hdr_id.ToString() == m_viewModel.OrderList[m_viewModel.OrderList.Count - 1].So_Hdr_id.ToString())
            {
                LoadItems();
            }
        }

        private void LoadItems()
        {
            m_viewModel.IsBusy = true;
            // The callback returns false, so the timer fires once, about a second later, and then
            // clears IsBusy.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (m_viewModel.OrderList != null && m_viewModel.OrderList.Count > 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        m_viewModel.OrderList.Add(m_viewModel.OrderList[i]);
                    }
                }
                m_viewModel.IsBusy = false;
                return false;
            });
        }
    }
}
