/*
 * Builds the product lists a salesperson orders from for one retailer. It combines focused
 * products, the retailer's own purchase trend and distributor stock into FocusedProductList.
 * Get_BRILEREL_Cust_data fills RetailerCustDetails, and the first row of that list supplies the
 * customer, branch and retailer codes that GetOrderDetails and GetRetailerBeatMapping send to
 * clsCommonDA. The list builders read shared data on App, price each item from the price-list type
 * of the first beat-map row, and on Android attach product video links fetched for the retailer.
 * GetFocusedProductList must assign FocusedProductList before GetDistributorStockList appends to
 * it, and neither list is built without internet access.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    /// <summary>
    /// View model for the ordering screen, holding the retailer name and the category and product
    /// lists the page binds to.
    /// </summary>
    public class OrdersPageViewModel : BaseViewModel
    {
        #region private Variable

        private string _retailerName;

        private List<DSO_Category> _categoryList;

        /// <summary>
        /// Backing field for FocusedProductList. GetDistributorStockList grows this same list
        /// object in place, so the setter only runs when GetFocusedProductList assigns a new list.
        /// </summary>
        private List<focusedjoinlist> _focusedProductList;

        #endregion private Variable

        #region Public Variable

        /// <summary>
        /// Beat-map rows for the retailer. Each list builder reassigns it from
        /// App.Retailer_Beat_Map, and only the RETAILER_PRICELIST of the first row is read, to pick
        /// a rate column.
        /// </summary>
        public List<DSO_retailer_master> dSO_Retailer = new List<DSO_retailer_master>();

        public string RetailerName
        {
            get { return _retailerName; }
            set
            {
                _retailerName = value;
                OnPropertyChanged(nameof(RetailerName));
            }
        }

       

        /// <summary>
        /// Customer rows for GlobalClass.Retailer_code. Only element 0 is read; when the list is
        /// null or empty, the order and beat-map requests get empty strings for all three codes.
        /// </summary>
        public List<clsBRILEREL_Cust_Data> RetailerCustDetails = new List<clsBRILEREL_Cust_Data>();

        /// <summary>
        /// Nothing in this class assigns it. The setter raises a change notification so a bound
        /// view refreshes when another caller replaces the list.
        /// </summary>
        public List<DSO_Category> CategoryList
        {
            get { return _categoryList; }
            set
            {
                _categoryList = value;
                OnPropertyChanged(nameof(CategoryList));
            }
        }

        public List<focusedjoinlist> FocusedProductList
        {
            get { return _focusedProductList; }
            set
            {
                _focusedProductList = value;
                OnPropertyChanged(nameof(FocusedProductList));
            }
        }
        #endregion Public Variable

        #region Public Methods

        /// <summary>
        /// Fetches customer data for GlobalClass.Retailer_code and replaces RetailerCustDetails.
        /// Any failure shows an alert and leaves the previous list in place. Run it before
        /// GetOrderDetails or GetRetailerBeatMapping, which read its first row.
        /// </summary>
        public async Task Get_BRILEREL_Cust_data()
        {
            try
            {
                clsCommonDA objClsCommonDA = new clsCommonDA();
                RetailerCustDetails = await objClsCommonDA.Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Unable to load customer data");
            }
        }

        /// <summary>
        /// Requests order details for the current retailer using the codes from
        /// RetailerCustDetails[0]; nothing from the call is stored in this view model. Offline it
        /// shows an alert instead, and an exception from the request shows a different alert rather
        /// than reaching the caller.
        /// </summary>
        public async Task GetOrderDetails()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Each code falls back to an empty string when no customer row is loaded, so
                    // the request still runs with blank codes.
                    string strCust_Cd = RetailerCustDetails != null &&
                        RetailerCustDetails.Count > 0 ?
                        RetailerCustDetails[0].Cust_Cd : string.Empty;

                    string strCompGrp = RetailerCustDetails != null &&
                        RetailerCustDetails.Count > 0 ?
                        RetailerCustDetails[0].Br_Cd : string.Empty;

                    string strRetailerCode = RetailerCustDetails != null &&
                       RetailerCustDetails.Count > 0 ?
                       RetailerCustDetails[0].Retailer_Cd : string.Empty;

                    clsCommonDA objClsCommonDA = new clsCommonDA();
                    await objClsCommonDA.GetOrderDetails(strCust_Cd, strCompGrp, strRetailerCode);
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet available");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Unable to load order details");
            }
        }

        /// <summary>
        /// Uses the same code selection and connectivity check as GetOrderDetails but requests the
        /// retailer's beat mapping; nothing from the call is kept in this view model.
        /// </summary>
        public async Task GetRetailerBeatMapping()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    string strCust_Cd = RetailerCustDetails != null &&
                        RetailerCustDetails.Count > 0 ?
                        RetailerCustDetails[0].Cust_Cd : string.Empty;

                    string strCompGrp = RetailerCustDetails != null &&
                        RetailerCustDetails.Count > 0 ?
                        RetailerCustDetails[0].Br_Cd : string.Empty;

                    string strRetailerCode = RetailerCustDetails != null &&
                       RetailerCustDetails.Count > 0 ?
                       RetailerCustDetails[0].Retailer_Cd : string.Empty;

                    clsCommonDA objClsCommonDA = new clsCommonDA();
                    await objClsCommonDA.Get_Retailer_Beat_Map(strCust_Cd, strCompGrp, strRetailerCode);
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet available");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Unable to load retailer beat mapping");
            }
        }

        /// <summary>
        /// Builds FocusedProductList from the shared focused-product list in App.Dso_Item_Master,
        /// marking, pricing and linking videos to each item. IsBilled and Rate are written onto
        /// those shared item objects in place, so other readers of App.Dso_Item_Master see the
        /// changes. This method has no try/catch, so a failure from the video request or from
        /// pricing reaches the caller.
        /// </summary>
        public async Task GetFocusedProductList()
        {
            var objDSO_focused_product = App.Dso_Item_Master.ListDSO_Focused_Product;
            // Trend rows for the retailer in App.Cust_Data[0], not RetailerCustDetails. With no
            // customer data, the filter compares each row against an empty string.
            var dSO_Retailer_trend = App.Dso_Item_Master.DSO_Retailer_trend.Where(x => x.Retailer_cd == (App.Cust_Data != null && App.Cust_Data.Count > 0 ? App.Cust_Data[0].Retailer_Cd : string.Empty)).ToList();

            // An item is marked billed ("1") when the retailer's trend has at least one row with
            // the same item code; otherwise it is marked "0".
            foreach (var item in objDSO_focused_product)
            {
                var strItmCd = dSO_Retailer_trend.Where(x => x.Itm_cd == item.Itm_cd).ToList();
                if (strItmCd != null && strItmCd.Count > 0)
                {
                    item.IsBilled = "1";
                }
                else
                {
                    item.IsBilled = "0";
                }
            }


            // Offline, IsBilled has still been updated above, but FocusedProductList keeps its
            // previous value and only an alert is shown.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                dSO_Retailer = App.Retailer_Beat_Map;

                // Video links are fetched whenever the device is online, even on platforms where
                // they are not applied below.
                List<clsProduct_video> objClsProduct_video = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code);
                // Rates are recomputed only when a beat-map row exists. The else branch projects
                // the items with whatever Rate they already carry.
                if (dSO_Retailer != null && dSO_Retailer.Count > 0)
                {
                    foreach (var item in objDSO_focused_product)
                    {

                        var strItmCd = App.Dso_Item_Master.Price_List.Where
                            (x => x.SKU_Code == item.Itm_cd).FirstOrDefault();
                        if (strItmCd != null)
                        {
                            // The price-list name of the first beat-map row is upper-cased before
                            // comparing, so "urban" becomes "URBAN" and selects UrbanRate. A name
                            // other than RURAL, URBAN, CITY, HILL or DEFAULT gives 0.0, and an
                            // item with no matching SKU_Code in Price_List gets 0.
                            item.Rate = dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "RURAL" ? strItmCd.RuralRate
                            : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "URBAN" ? strItmCd.UrbanRate :
                            dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "CITY" ? strItmCd.CityRate :
                            dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "HILL" ? strItmCd.HillRate :
                             dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "DEFAULT" ? strItmCd.DefaultRate : 0.0;
                        }
                        else
                        {
                            item.Rate = 0;
                        }
                    }

                    // Display rows append the code to the name, so name "Fan" with code "F1"
                    // becomes "Fan ( F1 ) ". The order quantity starts at 0 and the minimum order
                    // quantity is copied from the item.
                    var objFocusedJoin = objDSO_focused_product.Select(c => new focusedjoinlist
                    {
                        Itm_cd = c.Itm_cd,
                        Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                        Minimum_ord_qty = c.Minimum_ord_qty,
                        Ord_Qty = 0,
                        rate = c.Rate,
                        MRP = c.MRP,
                        VideoURL = c.VideoURL,
                        Retailer_cd = c.Retailer_cd,
                        IsBilled = c.IsBilled,
                        Category = c.Category

                    });
                    // Assigning through the property raises the change notification for the bound
                    // view.
                    FocusedProductList = objFocusedJoin.ToList();
                    // On Android only, a non-blank fetched video URL for the same item code
                    // overrides the VideoURL copied from the item; otherwise the copied value
                    // stays.
                    if (Device.RuntimePlatform == "Android")
                    {
                        foreach (var item in FocusedProductList)
                        {

                            var strItmCd = objClsProduct_video.Where
                                (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                            if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                            {
                                item.VideoURL = strItmCd.Video_URL;
                            }
                        }
                    }
                }
                else
                {
                    // Same projection and Android video lookup as the branch above, but without
                    // the repricing step.
                    var objFocusedJoin = objDSO_focused_product.Select(c => new focusedjoinlist
                    {
                        Itm_cd = c.Itm_cd,
                        Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                        Minimum_ord_qty = c.Minimum_ord_qty,
                        Ord_Qty = 0,
                        rate = c.Rate,
                        MRP = c.MRP,
                        VideoURL = c.VideoURL,
                        Retailer_cd = c.Retailer_cd,
                        IsBilled = c.IsBilled,
                        Category = c.Category

                    });
                    FocusedProductList = objFocusedJoin.ToList();
                    if (Device.RuntimePlatform == "Android")
                    {
                        foreach (var item in FocusedProductList)
                        {

                            var strItmCd = objClsProduct_video.Where
                                (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                            if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                            {
                                item.VideoURL = strItmCd.Video_URL;
                            }
                        }
                    }
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync("No internet available");
            }
        }

        /// <summary>
        /// Returns the retailer's trend rows in the DAP, FAN, KAP and LIGHT divisions as display
        /// rows, priced and video-linked the same way as in GetFocusedProductList. It does not
        /// touch FocusedProductList; the caller decides where the rows go. Offline it shows an
        /// alert and returns an empty list, never null.
        /// </summary>
        public async Task<List<focusedjoinlist>> GetRetailerTrendList()
        {
            List<focusedjoinlist> retailerTrenList = new List<focusedjoinlist>();
            // Division names must match exactly, including case, and the retailer code again comes
            // from App.Cust_Data[0].
            var retailerTrend = App.Dso_Item_Master.DSO_Retailer_trend.Where(x => (x.Dvsn_nm == "DAP" || x.Dvsn_nm == "FAN" || x.Dvsn_nm == "KAP" || x.Dvsn_nm == "LIGHT") && x.Retailer_cd == (App.Cust_Data != null && App.Cust_Data.Count > 0 ? App.Cust_Data[0].Retailer_Cd : string.Empty)).ToList();

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                dSO_Retailer = App.Retailer_Beat_Map;
                List<clsProduct_video> objClsProduct_video = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code);

                if (dSO_Retailer != null && dSO_Retailer.Count > 0)
                {
                    foreach (var item in retailerTrend)
                    {
                        var strItemCd = App.Dso_Item_Master.Price_List.Where(x => x.SKU_Code == item.Itm_cd).FirstOrDefault();
                        if (strItemCd != null)
                        {
                            // Uses the same price-list selection as GetFocusedProductList. Setting
                            // Rate changes the shared trend rows in App.Dso_Item_Master.
                            item.Rate = dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "RURAL" ? strItemCd.RuralRate
                            : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "URBAN" ? strItemCd.UrbanRate :
                            dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "CITY" ? strItemCd.CityRate :
                            dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "HILL" ? strItemCd.HillRate :
                             dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "DEFAULT" ? strItemCd.DefaultRate : 0.0;
                        }
                        else
                        {
                            item.Rate = 0;
                        }
                    }


                    // Trend rows put current stock (Cur_stk) in the minimum-order field, build the
                    // category from the division and product-group description, and are always
                    // marked billed. VideoURL is not copied here, so only the Android lookup below
                    // fills it.
                    var objFocusedJoin = retailerTrend.Select(c => new focusedjoinlist
                    {
                        Itm_cd = c.Itm_cd,
                        Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                        Minimum_ord_qty = c.Cur_stk,
                        Ord_Qty = 0,
                        rate = c.Rate,
                        MRP = c.MRP,
                        Category = c.Dvsn_nm + " - " + c.Pg_desc,
                        IsBilled = "1",
                    });
                    retailerTrenList = objFocusedJoin.ToList();

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        foreach (var item in retailerTrenList)
                        {

                            var strItmCd = objClsProduct_video.Where
                                (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                            if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                            {
                                item.VideoURL = strItmCd.Video_URL;
                            }
                        }
                    }
                }
                else
                {
                    var objFocusedJoin = retailerTrend.Select(c => new focusedjoinlist
                    {
                        Itm_cd = c.Itm_cd,
                        Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                        Minimum_ord_qty = c.Cur_stk,
                        Ord_Qty = 0,
                        rate = c.Rate,
                        MRP = c.MRP,
                        Category = c.Dvsn_nm + " - " + c.Pg_desc,
                        IsBilled = "1",
                    });
                    retailerTrenList = objFocusedJoin.ToList();

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        foreach (var item in retailerTrenList)
                        {

                            var strItmCd = objClsProduct_video.Where
                                (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                            if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                            {
                                item.VideoURL = strItmCd.Video_URL;
                            }
                        }
                    }
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync("No internet available");
            }
            return retailerTrenList;
        }

        /// <summary>
        /// Appends the retailer-trend rows and then distributor stock to FocusedProductList, which
        /// must already be non-null from GetFocusedProductList; otherwise AddRange throws and the
        /// catch shows the generic alert. Rows are added to the existing list in place, so the
        /// property setter and its change notification do not run here.
        /// </summary>
        public async Task GetDistributorStockList()
        {
            try
            {
                List<focusedjoinlist> distTrendList = new List<focusedjoinlist>();
                List<focusedjoinlist> retailerTrenList = await GetRetailerTrendList();

                if (retailerTrenList != null && retailerTrenList.Count > 0)
                {
                    // Trend rows are appended without checking for codes already present, so an
                    // item can appear both as a focused product and as a trend row.
                    FocusedProductList.AddRange(retailerTrenList);
                }

                var distStock = App.Dso_Item_Master.DSO_Distributor_Stock;

                // Offline, GetRetailerTrendList has already shown its own alert, so this branch
                // shows a second one.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    dSO_Retailer = App.Retailer_Beat_Map;
                    List<clsProduct_video> objClsProduct_video = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code);
                    if (dSO_Retailer != null && dSO_Retailer.Count > 0)
                    {
                        foreach (var item in distStock)
                        {
                            var strItemCd = App.Dso_Item_Master.Price_List.Where(x => x.SKU_Code == item.Itm_cd).FirstOrDefault();
                            if (strItemCd != null)
                            {
                                item.Rate = dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "RURAL" ? strItemCd.RuralRate
                                    : dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "URBAN" ? strItemCd.UrbanRate :
                                    dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "CITY" ? strItemCd.CityRate :
                                    dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "HILL" ? strItemCd.HillRate :
                                     dSO_Retailer[0].RETAILER_PRICELIST.ToUpper() == "DEFAULT" ? strItemCd.DefaultRate : 0.0;
                            }
                            else
                            {
                                item.Rate = 0;
                            }

                        }

                        // Distributor rows put the distributor's Qty in the minimum-order field
                        // and are marked not billed.
                        distTrendList = distStock.Select(c => new focusedjoinlist
                        {
                            Itm_cd = c.Itm_cd,
                            Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                            Minimum_ord_qty = c.Qty,
                            Ord_Qty = 0,
                            rate = c.Rate,
                            MRP = c.MRP,
                            Category = c.Category,
                            IsBilled = "0"
                        }).ToList();

                        if (Device.RuntimePlatform == Device.Android)
                        {
                            foreach (var item in distTrendList)
                            {

                                var strItmCd = objClsProduct_video.Where
                                    (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                                if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                                {
                                    item.VideoURL = strItmCd.Video_URL;
                                }
                            }
                        }
                    }
                    else
                    {
                        distTrendList = distStock.Select(c => new focusedjoinlist
                        {
                            Itm_cd = c.Itm_cd,
                            Itm_nm = c.Itm_nm + " ( " + c.Itm_cd + " ) ",
                            Minimum_ord_qty = c.Qty,
                            Ord_Qty = 0,
                            rate = c.Rate,
                            MRP = c.MRP,
                            Category = c.Category,
                            IsBilled = "0"
                        }).ToList();

                        if (Device.RuntimePlatform == Device.Android)
                        {
                            foreach (var item in distTrendList)
                            {

                                var strItmCd = objClsProduct_video.Where
                                    (x => x.Product_Id == item.Itm_cd).FirstOrDefault();
                                if (strItmCd != null && !string.IsNullOrWhiteSpace(strItmCd.Video_URL))
                                {
                                    item.VideoURL = strItmCd.Video_URL;
                                }
                            }
                        }
                    }
                    // A distributor item is added only when no row with the same Itm_cd is already
                    // in FocusedProductList, so focused and trend rows take precedence. For
                    // example, if code X is both a trend row and a stock row, only the trend row
                    // remains.
                    foreach (var item in distTrendList)
                    {
                        var joined = FocusedProductList.Where(x => x.Itm_cd == item.Itm_cd);
                        if (joined == null || joined.Count() == 0)
                        {
                            FocusedProductList.Add(item);
                        }

                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync("No internet available");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.Alert("Unable to load order list");
            }
        }

        #endregion Public Methods
    }
}
