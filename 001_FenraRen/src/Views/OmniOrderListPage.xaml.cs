/*
 * Shows a list of omni orders with a status filter, a search box and a per-second countdown to
 * each order's SLA time. On appearing, the page fills the status picker, loads the "All" orders
 * through the view model and starts a one-second timer. Each tick recomputes every order's
 * remaining time, may mark an order cancelled, and rebinds the list. An active flag and a
 * generation counter retire older timers. The search and picker handlers swap the list's items
 * source between the full list and filtered or reloaded results.
 */
using Newtonsoft.Json;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OmniOrderListPage : ContentPage
    {
        /// <summary>
        /// Reads BindingContext on every access and gives null when the context is not an
        /// OmniOrderListViewModel.
        /// </summary>
        OmniOrderListViewModel m_viewModel
        {
            get { return BindingContext as OmniOrderListViewModel; }
        }

        List<clsOmni_Order_List_Model> OrderList = new List<clsOmni_Order_List_Model>();
        bool IsFirstTime = false;
        bool IsTimerActive = false;
        /// <summary>
        /// Counts started timers; each timer keeps running only while its captured value still
        /// equals this field.
        /// </summary>
        int TimerGeneration = 0;

        public OmniOrderListPage()
        {
            InitializeComponent();
        }

        public OmniOrderListPage(string type)
        {
            InitializeComponent();
            // Type is stored only if InitializeComponent has already set a matching
            // BindingContext.
            if (m_viewModel != null)
            {
                m_viewModel.Type = type;
                IsFirstTime = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A running timer sees this on its next tick and stops by returning false.
            IsTimerActive = false;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                return false;
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    var StatusList = new List<StatusModel>
                    {
                        new StatusModel{StatusId = "0",StatusDesc = "All"},
                        new StatusModel{StatusId = "A",StatusDesc = "Pending for Delivery"},
                        new StatusModel{StatusId = "C",StatusDesc = "Cancelled"}
                    };

                    statusPicker.ItemsSource = StatusList;
                    statusPicker.SelectedIndex = 0;
                    // "0" is the StatusId of the "All" entry above.
                    await m_viewModel.GetOrderList("0");

                    SetTimer();
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message.ToString(), "Ok");
            }

            // Placed after the catch so the loading indicator is hidden on failure as well.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();

        }

        private void SetTimer()
        {
            IsTimerActive = true;
            // Incrementing makes any earlier timer's captured generation stale, so appearing again
            // leaves only one timer rebinding the list.
            int generation = ++TimerGeneration;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                if (!IsTimerActive || generation != TimerGeneration)
                {
                    return false;
                }

                if (m_viewModel.OrderList != null && m_viewModel.OrderList.Count > 0)
                {
                    foreach (var item in m_viewModel.OrderList)
                    {
                        var dateStr1 = item.SLA_Date;
                        // SLA_Date must match this exact pattern, such as "05-Mar-2024 2:30 PM";
                        // other text makes ParseExact throw inside the timer callback.
                        DateTime date1 = DateTime.ParseExact(dateStr1, "dd-MMM-yyyy h:mm tt", System.Globalization.CultureInfo.InvariantCulture);

                        var diffResult = (date1 - DateTime.Now);
                        // Only the seconds component is tested. With SLA 10:00 and now 09:58:30
                        // the difference is 00:01:30 and Seconds is 30, so nothing changes; at
                        // 10:00:15 Seconds is -15, the text has a minus, and the order is marked
                        // cancelled.
                        if (diffResult.Seconds.ToString("00").Contains("-"))
                        {
                            item.Order_Status = "C";
                            item.Status = "Cancelled";
                        }

                        // Negative components keep their sign, so 15 seconds past the SLA displays
                        // as "00:00:00:-15".
                        item.RemainingTime = diffResult.Days.ToString("00") + ":" + diffResult.Hours.ToString("00") + ":"
                            + diffResult.Minutes.ToString("00") + ":" + diffResult.Seconds.ToString("00");
                    }

                    // Clearing first forces the ListView to rebind, because the same list instance
                    // is assigned again after its items change.
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;
                }
                else
                {
                    OrderListView.ItemsSource = null;
                }
                return true; // True = Repeat again, False = Stop the timer
            });
        }

        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            var searchbar = (SearchBar)sender;
            // A blank search restores the full list without calling the search.
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                OrderListView.ItemsSource = m_viewModel.OrderList;
                return;
            }

            // The term is trimmed and upper-cased before it reaches the view model's search.
            OrderListView.ItemsSource = m_viewModel.GetSearchResults(searchbar.Text.Trim().ToUpper());

        }

        /// <summary>
        /// Filters on every keystroke, using the same rules as the search button.
        /// </summary>
        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            var searchbar = (SearchBar)sender;
            if (string.IsNullOrWhiteSpace(searchbar.Text))
            {
                OrderListView.ItemsSource = null;
                OrderListView.ItemsSource = m_viewModel.OrderList;
                return;
            }

            OrderListView.ItemsSource = null;
            OrderListView.ItemsSource = m_viewModel.GetSearchResults(searchbar.Text.Trim().ToUpper());
        }

        private async void OrderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var Data = (clsOmni_Order_List_Model)OrderListView.SelectedItem;
            if (Data != null)
            {
                await Navigation.PushAsync(new OmniOrderDetailPage(Data));
            }
        }

        private async void statusPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // A null selection is reset to index 0 ("All") and that list is reloaded instead.
                if (statusPicker.SelectedItem != null)
                {
                    await m_viewModel.GetOrderList(((ViewModels.StatusModel)statusPicker.SelectedItem).StatusId);
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;
                }
                else
                {
                    statusPicker.SelectedIndex = 0;
                    await m_viewModel.GetOrderList("0");
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message.ToString(), "Ok");
            }
            finally
            {
                // Runs on success and on error, so the loading indicator never stays on.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }
    }
}
