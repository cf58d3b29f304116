/*
 * Shows staff a list of web orders, filtered by status and searchable, with a countdown to each
 * order's deadline that refreshes every second. On each appearance the page fills the status
 * picker, loads the "All" list through the view model and starts the countdown timer. Picker
 * changes reload the list from the view model, and search text narrows the shown list. The list
 * view's ItemsSource is cleared and reassigned wherever results change, so that it redraws.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditOmniOrderListPage : ContentPage
    {
        /// <summary>
        /// Null if the binding context is not this view model type; the XAML sets it to one.
        /// </summary>
        private EditOmniOrderListViewModel m_viewModel => BindingContext as EditOmniOrderListViewModel;

        // Changed when a timer starts or the page disappears; a timer stops once its own value no longer matches.
        private int m_timerGeneration;

        public EditOmniOrderListPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The StatusId values are the codes passed to GetOrderList, and "0" means all
                // orders.
                var statusList = new System.Collections.Generic.List<StatusModel>
                {
                    new StatusModel()
                    {
                        StatusId = "0",
                        StatusDesc = "All",
                    },
                    new StatusModel()
                    {
                        StatusId = "E",
                        StatusDesc = "Open Orders",
                    },
                    new StatusModel()
                    {
                        StatusId = "A",
                        StatusDesc = "Order Delivered but invoice copy not uploaded",
                    },
                    new StatusModel()
                    {
                        StatusId = "D",
                        StatusDesc = "Order Delivered and invoice copy uploaded",
                    }
                    ,
                    new StatusModel()
                    {
                        StatusId = "C",
                        StatusDesc = "Cancelled",
                    }
                };
                statusPicker.ItemsSource = statusList;
                // Moving the index from -1 to 0 raises statusPicker_SelectedIndexChanged, which
                // also loads the "0" list.
                statusPicker.SelectedIndex = 0;
                await m_viewModel.GetOrderList("0");
            }
            catch (System.Exception)
            {
                UserDialogs.Instance.Alert("The order list could not be loaded.");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                SetTimer();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            m_timerGeneration++;
        }

        private void SetTimer()
        {
            // The callback runs every second until the page disappears or another timer is
            // started.
            var generation = ++m_timerGeneration;
            Device.StartTimer(new System.TimeSpan(0, 0, 1), () =>
            {
                if (generation != m_timerGeneration)
                {
                    return false;
                }
                if (m_viewModel.OrderList != null && m_viewModel.OrderList.Count > 0)
                {
                    foreach (clsOmni_Order_List_Model item in m_viewModel.OrderList)
                    {
                        var format = "dd-MMM-yyyy h:mm tt";
                        // SLA_Date must match this pattern with English month names, or ParseExact
                        // throws inside the timer callback.
                        var date = System.DateTime.ParseExact(item.SLA_Date, format, System.Globalization.CultureInfo.InvariantCulture);
                        var time = date - System.DateTime.Now;
                        // Gives days:hours:minutes:seconds. A deadline 1 day, 2 h, 3 min and 4 s
                        // away gives "01:02:03:04". Past deadlines give negative parts such as
                        // "-05".
                        item.RemainingTime = time.Days.ToString("00") + ":" + time.Hours.ToString("00") + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
                    }
                    // Setting the same list again would not rebuild the cells, so it is cleared
                    // first. While a search is in use, OrderList holds its results.
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;
                }
                else
                {
                    OrderListView.ItemsSource = null;
                }
                return true;
            });
        }

        private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar searchBar = (SearchBar)sender;
            if (string.IsNullOrWhiteSpace(searchBar.Text))
            {
                OrderListView.ItemsSource = null;
                OrderListView.ItemsSource = m_viewModel.OrderList;
            }
            else
            {
                OrderListView.ItemsSource = null;
                // The search text is trimmed and upper-cased before it reaches the view model.
                OrderListView.ItemsSource = m_viewModel.GetSearchResults(searchBar.Text.Trim().ToUpper());
            }
        }

        private async void OrderListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // ItemSelected also fires when the selection is cleared, so null is skipped.
            if (OrderListView.SelectedItem != null)
            {
                await Navigation.PushAsync(new OmniOrderDetailPage("Edit", (clsOmni_Order_List_Model)OrderListView.SelectedItem));
            }
        }

        private async void statusPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if ((StatusModel)statusPicker.SelectedItem != null)
                {
                    await m_viewModel.GetOrderList(((StatusModel)statusPicker.SelectedItem).StatusId);
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;
                }else
                {
                    // With no status chosen, the page falls back to the "0" (all orders) list.
                    statusPicker.SelectedIndex = 0;
                    await m_viewModel.GetOrderList("0");
                    OrderListView.ItemsSource = null;
                    OrderListView.ItemsSource = m_viewModel.OrderList;
                }
            }
            catch(System.Exception)
            {
                UserDialogs.Instance.Alert("The order list could not be loaded.");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
