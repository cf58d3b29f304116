/*
 * Shows one retailer's ledger summary and links from it to points, outstanding and order pages.
 * Each time the page appears it clears the order and item data held in static App fields, then has
 * the view model load customer, order, beat-mapping, weekly and outstanding data one after another
 * behind a loading dialog. GetRetailerTrendList reads App.Dso_Item_Master, App.Retailer_Beat_Map
 * and App.Cust_Data and turns the retailer's trend items into priced order rows, adding product
 * video links on Android.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LedgerDetailPage : ContentPage
    {

        /// <summary>
        /// Recomputed from BindingContext on every access, so it is null whenever the binding
        /// context is not a LedgerDetailPageViewModel.
        /// </summary>
        LedgerDetailPageViewModel m_viewModel => this.BindingContext as LedgerDetailPageViewModel;
        public LedgerDetailPage()
        {
            InitializeComponent();
            // Label text joins the global retailer name and code, for example a name of Shop and a
            // code of R1 give "Shop (R1)".
            m_viewModel.RetailerName = GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.ShowLoading();

            if (this.m_viewModel != null)
            {
                // Every appearance swaps in new empty order lists and item master collections, so
                // rows from an earlier retailer or visit are not carried into this one.
                App.SalesOrderData = new DSO_Retailer_so_join();
                App.SalesOrderData.OrderList = new List<focusedjoinlist>();
                App.SalesOrderData.FocusedOrderList = new List<focusedjoinlist>();
                App.SalesOrderData.RetailerTrendOrderList = new List<focusedjoinlist>();
                App.SalesOrderData.DistStockOrderList = new List<focusedjoinlist>();


                App.Retailer_Beat_Map = new List<DSO_retailer_master>();
                App.Dso_Item_Master = new DSO_ITEM_MASTER_JOIN_V2()
                {
                    DSO_Beat_trend = new List<DSO_Beat_trend_V2>(),
                    DSO_Distributor_Stock = new List<DSO_distributer_stock_V2>(),
                    DSO_Retailer_trend = new List<DSO_retailer_trend_V2>(),
                    ListDSO_Focused_Product = new List<DSO_focused_product_V2>(),
                    ListDSO_ITEM_BEAT_TREND = new List<clsDSO_ITEM_BEAT_TREND>(),
                    ListDSO_ITEM_MASTER = new List<clsDSO_ITEM_MASTER_V2>(),
                    ListDSO_ITEM_Retailer_trend = new List<clsDSO_ITEM_Retailer_trend>(),
                    Price_List = new List<DSO_SSV_PriceListPIVOT_V2>()
                };
               
                // The loads are awaited one at a time in this order, and the loading dialog stays
                // up until the last one finishes.
                await m_viewModel.Get_BRILEREL_Cust_data();
                await m_viewModel.GetOrderDetails();
                await m_viewModel.GetRetailerBeatMapping();
                await m_viewModel.GetRetailerWeeklyUpdate();
                await m_viewModel.GetOSSummary();
            }
            UserDialogs.Instance.HideLoading();
        }

        private async void BRILERELWeeklyGesture_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new BRILERELPointsPage());
        }

        private async void OSGesture_Tapped(object sender, EventArgs e)
        {
            // Hands the outstanding and post-dated cheque details that GetOSSummary loaded to the
            // tab page.
            await Navigation.PushAsync(new OutstandingTabPage(m_viewModel.Dso_Retailer_OS_Dtls,m_viewModel.PDC_Details));
        }

        private async void OrderGesture_Tapped(object sender, EventArgs e)
        {
               await Navigation.PushAsync(new OrdersPage("DistributorStock"));
        }



        public async Task<List<focusedjoinlist>> GetRetailerTrendList()
        {
            List<focusedjoinlist> retailerTrends = new List<focusedjoinlist>();
            // Keeps trend rows only for the DAP, FAN, KAP and LIGHT divisions whose retailer code
            // matches the first App.Cust_Data entry. When that list is null or empty, rows are
            // compared with an empty code instead.
            var retailerTrend = App.Dso_Item_Master.DSO_Retailer_trend.Where(x => (x.Dvsn_nm == "DAP" || x.Dvsn_nm == "FAN" || x.Dvsn_nm == "KAP" || x.Dvsn_nm == "LIGHT") && x.Retailer_cd == (App.Cust_Data != null && App.Cust_Data.Count > 0 ? App.Cust_Data[0].Retailer_Cd : string.Empty)).ToList();

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                

                var dSO_Retailer = App.Retailer_Beat_Map;
                // Videos are fetched only when online, before branching, so both branches below
                // can use the same list.
                List<clsProduct_video> productVideo = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code);
               
                // Rates from the price list are set only when a beat mapping exists. In the other
                // branch each item keeps the Rate it already had.
                if (dSO_Retailer != null && dSO_Retailer.Count > 0)
                {

                    foreach (var item in retailerTrend)
                    {

                        // The first price list row whose SKU_Code equals the item code is used,
                        // and an item with no row gets a rate of 0.
                        var priceListPororder = App.Dso_Item_Master.Price_List.Where(x => x.SKU_Code == item.Itm_cd).FirstOrDefault();
                        if (priceListPororder != null)
                        {
                            // The first beat-map entry's price list name, compared without regard
                            // to case, picks the column: "urban" becomes URBAN and takes
                            // UrbanRate. A name other than RURAL, URBAN, CITY, HILL or DEFAULT
                            // gives 0.
                            item.Rate = dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "RURAL" ? priceListPororder.RuralRate : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "URBAN" ? priceListPororder.UrbanRate : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "CITY" ? priceListPororder.CityRate : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "HILL" ? priceListPororder.HillRate : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "DEFAULT" ? priceListPororder.DefaultRate : 0;
                        }
                        else
                        {
                            item.Rate = 0;
                        }
                    }

                    // Each trend item becomes an order row with no quantity ordered, using current
                    // stock as the minimum order quantity. An item named Fan with code X1 becomes
                    // "Fan ( X1 ) ", and a category such as FAN - Ceiling comes from division and
                    // product group.
                    var rt = (from c in retailerTrend
                              select new focusedjoinlist
                              {
                                  Itm_cd = c.Itm_cd,
                                  Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                                  Minimum_ord_qty = c.Cur_stk,
                                  Ord_Qty = 0,
                                  rate = c.Rate,
                                  MRP = c.MRP,
                                  Category = c.Dvsn_nm + " - " + c.Pg_desc

                              });
                    retailerTrends = rt.ToList();

                    // Video links are attached only on Android, by matching Product_Id to the item
                    // code and skipping blank URLs.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        foreach (var item in retailerTrends)
                        {

                                var video = productVideo.Where(x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                                if (video != null && !string.IsNullOrWhiteSpace(video.Video_URL))
                                {
                                    item.VideoURL = video.Video_URL;
                                }
                            
                        }
                    }
                }

                else
                {
                    var rt = (from c in retailerTrend
                              select new focusedjoinlist
                              {
                                  Itm_cd = c.Itm_cd,
                                  Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                                  Minimum_ord_qty = c.Cur_stk,
                                  Ord_Qty = 0,
                                  rate = c.Rate,
                                  MRP = c.MRP,
                                  Category = c.Dvsn_nm + " - " + c.Pg_desc
                              });
                    retailerTrends = rt.ToList();

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        foreach (var item in retailerTrends)
                        {

                                var video = productVideo.Where(x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                                if (video != null && !string.IsNullOrWhiteSpace(video.Video_URL))
                                {
                                    item.VideoURL = video.Video_URL;
                                }
                            
                        }
                    }

                   
                }
                

            }
            else
            {
                // Offline, the user is told so and the method returns the empty list created at
                // the start.
                await UserDialogs.Instance.AlertAsync("No internet available");
            }
            return retailerTrends;

        }

        private async void NewProductGesture_Tapped(object sender, EventArgs e)
        {
        }
        private async void ExpandAndExtractGesture_Tapped(object sender, EventArgs e)
        {
        }
    }
}
