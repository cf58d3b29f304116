/*
 * Shows a retailer's outstanding dues and post-dated cheque collections as two tabs, and rebuilds
 * both tabs every time the page appears. On appearing, it shows a loading indicator, removes the
 * existing tabs and resets the shared App order and item data to empty lists. It then awaits two
 * view-model loads and builds the tabs from the view model's lists. The indicator is hidden
 * whether or not a load throws.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutstandingTabPage : TabbedPage
    {
        LedgerDetailPageViewModel m_viewModel
        {
            // Returns the view model set as the binding context in XAML, or null if the context is
            // replaced by another type.
            get { return BindingContext as LedgerDetailPageViewModel; }
        }

        public OutstandingTabPage()
        {
            InitializeComponent();
            if (Device.RuntimePlatform == "iOS")
            {
                this.BarBackgroundColor = Color.FromHex("#03A9F4");
                this.BarTextColor = Color.White;
                this.SelectedTabColor = Color.FromHex("#0287c3");
            }
        }

        /// <summary>
        /// The tabs added here are cleared and rebuilt from the view model by OnAppearing when the
        /// page shows.
        /// </summary>
        public OutstandingTabPage(List<DSO_retailer_OS_Dtl> dsoRetailerOSDtls, List<DSO_Pdc_details> pDC_Details)
        {
            InitializeComponent();
            if (Device.RuntimePlatform == "iOS")
            {
                this.BarBackgroundColor = Color.FromHex("#03A9F4");
                this.BarTextColor = Color.White;
                this.SelectedTabColor = Color.FromHex("#0287c3");
            }
            Children.Add(new OutstandingDetailPage(dsoRetailerOSDtls));
            Children.Add(new PDCCollectionPage(pDC_Details));
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Clearing first keeps tabs from doubling, since OnAppearing runs each time the
                // page comes back into view.
                Children.Clear();
                // Each collection is set to an empty list, not null, so no earlier order or item
                // data carries over.
                App.SalesOrderData = new DSO_Retailer_so_join();
                App.SalesOrderData.OrderList = new List<focusedjoinlist>();
                App.SalesOrderData.FocusedOrderList = new List<focusedjoinlist>();
                App.SalesOrderData.RetailerTrendOrderList = new List<focusedjoinlist>();
                App.SalesOrderData.DistStockOrderList = new List<focusedjoinlist>();
                App.Retailer_Beat_Map = new List<DSO_retailer_master>();
                App.Dso_Item_Master = new DSO_ITEM_MASTER_JOIN_V2();
                App.Dso_Item_Master.DSO_Beat_trend = new List<DSO_Beat_trend_V2>();
                App.Dso_Item_Master.DSO_Distributor_Stock = new List<DSO_distributer_stock_V2>();
                App.Dso_Item_Master.DSO_Retailer_trend = new List<DSO_retailer_trend_V2>();
                App.Dso_Item_Master.ListDSO_Focused_Product = new List<DSO_focused_product_V2>();
                App.Dso_Item_Master.ListDSO_ITEM_BEAT_TREND = new List<clsDSO_ITEM_BEAT_TREND>();
                App.Dso_Item_Master.ListDSO_ITEM_MASTER = new List<clsDSO_ITEM_MASTER_V2>();
                App.Dso_Item_Master.ListDSO_ITEM_Retailer_trend = new List<clsDSO_ITEM_Retailer_trend>();
                App.Dso_Item_Master.Price_List = new List<DSO_SSV_PriceListPIVOT_V2>();
                // Tabs are added only after both loads finish, so an exception here leaves the
                // page with no tabs.
                await m_viewModel.Get_BRILEREL_Cust_data();
                await m_viewModel.GetOSSummary();
                Children.Add(new OutstandingDetailPage(m_viewModel.Dso_Retailer_OS_Dtls));
                Children.Add(new PDCCollectionPage(m_viewModel.PDC_Details));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                UserDialogs.Instance.Alert("Unable to load outstanding details.");
            }
            // Sits after the catch, so it runs on success and on failure.
            UserDialogs.Instance.HideLoading();
        }
    }
}
