/*
 * Loads the orders between the two picker dates through the view model and shows them in the list,
 * behind a loading dialog, when the page appears and after each valid date change. Tapping an
 * order opens a details page with that order's lines. When the last row scrolls into view, a
 * one-second timer appends rows, and the view model's IsBusy flag stops a second timer from
 * starting meanwhile.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using FenraRen.Helper;
using FenraRen.Models;
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinEssentials = Xamarin.Essentials;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailySalesOrderReport : ContentPage
    {
        /// <summary>
        /// Reads BindingContext on every use; the XAML sets it to a DailySalesOrderReportViewModel,
        /// so all handlers share that one instance.
        /// </summary>
        private DailySalesOrderReportViewModel m_viewModel => BindingContext as DailySalesOrderReportViewModel;
        public DailySalesOrderReport()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.ShowLoading();
            // Awaited first, so the retailer's customer data is fetched before the order list
            // loads.
            await new Services.clsCommonDA().Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
            await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);

            OrderListView.ItemsSource = null;
            // The list gets a new collection copied from OrderList, not OrderList itself.
            OrderListView.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
            UserDialogs.Instance.HideLoading();
        }

        private async void FromDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Runs after either picker changes; for a reversed range nothing reloads and the
            // previously loaded orders stay shown.
            if (fromDate.Date > toDate.Date)
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
            else
            {
                UserDialogs.Instance.ShowLoading();
                await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);

                OrderListView.ItemsSource = null;
                OrderListView.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void ToDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (fromDate.Date > toDate.Date)
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
            else
            {
                UserDialogs.Instance.ShowLoading();
                await m_viewModel.GetOrderList(fromDate.Date, toDate.Date);

                OrderListView.ItemsSource = null;
                OrderListView.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<Models.DSO_Retailer_so_hdr_int_V2>(m_viewModel.OrderList);
                UserDialogs.Instance.HideLoading();
            }
        }

        private async void OrderListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (OrderListView.SelectedItem != null)
            {
                // Keeps only the detail lines whose So_Hdr_id matches the tapped order; the
                // details page receives them together with the order header.
                var ordertap = m_viewModel.OrderDetailsData.Where(x => x.So_Hdr_id == ((DSO_Retailer_so_hdr_int_V2)OrderListView.SelectedItem).So_Hdr_id).ToList();
                await Navigation.PushAsync(new DailySalesReportDetails(ordertap, ((DSO_Retailer_so_hdr_int_V2)OrderListView.SelectedItem)));
            }
        }

        private void OrderListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (m_viewModel.IsBusy || m_viewModel.OrderList.Count == 0)
                return;

            // Ids are compared as strings; a match means the last entry of OrderList has come into
            // view.
            if (((DSO_Retailer_so_hdr_int_V2)e.Item).So_Hdr_id.ToString() == m_viewModel.OrderList[m_viewModel.OrderList.Count - 1].So_Hdr_id.ToString())
            {
                LoadItems();
            }
        }

        private void LoadItems()
        {
            m_viewModel.IsBusy = true;

            // Returning false makes the timer fire once, one second later; IsBusy stays true until
            // then, so ItemAppearing starts no second load in between.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Takes at most the first ten entries, e.g. a 4-order list gains those 4 entries
                // again.
                int count = Math.Min(10, m_viewModel.OrderList.Count);
                for (int i = 0; i < count; i++)
                {
                    m_viewModel.OrderList.Add(m_viewModel.OrderList[i]);
                }

                m_viewModel.IsBusy = false;
                return false;
            });
        }
    }
}
