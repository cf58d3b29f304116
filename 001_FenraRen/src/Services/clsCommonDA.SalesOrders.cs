/*
 * Talks to two services. Dso sends its lookups to GlobalClass.DSOservicePath, while the stock,
 * omni and price-list calls use servicePath. GetOrderDetails and Get_Retailer_Beat_Map store their
 * replies in App.Dso_Item_Master and App.Retailer_Beat_Map, and Get_BRILEREL_Omni_Declaration
 * stores its reply in GlobalClass.Retailer_Enrollment_data. Each store happens only after a
 * deserialized reply. SaveSalesOrder posts to the sales-order service, and SaveSubstockiest posts
 * to the main one.
 */
using FenraRen.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        /// <summary>GETs GlobalClass.DSOservicePath + path (the distributor sales-order service) and deserializes the JSON reply.</summary>
        static async Task<T> Dso<T>(string path) =>
            JsonConvert.DeserializeObject<T>(await client.GetStringAsync(GlobalClass.DSOservicePath + path));

        public async Task<DSO_ITEM_MASTER_JOIN_V2> GetOrderDetails(string custCd, string brCd, string retailerCd) =>
            App.Dso_Item_Master = await Dso<DSO_ITEM_MASTER_JOIN_V2>(Path("GetOrderDetails", custCd, brCd, retailerCd));

        public async Task<List<DSO_retailer_master>> Get_Retailer_Beat_Map(string custCd, string brCd, string retailerCd) =>
            App.Retailer_Beat_Map = await Dso<List<DSO_retailer_master>>(Path("Get_Retailer_Beat_Map", custCd, brCd, retailerCd));

        /// <summary>
        /// Segments go custCd, retailerCd, brCd here, whereas GetOrderDetails and
        /// Get_Retailer_Beat_Map send brCd before retailerCd.
        /// </summary>
        public Task<DSO_Ledger_Details> Get_OS_Summary_Data(string custCd, string retailerCd, string brCd) =>
            Dso<DSO_Ledger_Details>(Path("Get_OS_Summary_Data", custCd, retailerCd, brCd));

        public Task<string> SaveSalesOrder(DSO_Retailer_so_join order) =>
            Post<string>(GlobalClass.DSOservicePath + "/SaveSalesOrder", order);

        /// <summary>
        /// fromDt and toDt are sent as the given text, escaped, so a date written with slashes has
        /// them turned into %2F and stays one segment.
        /// </summary>
        public Task<List<DSO_Retailer_so_join_V2>> GetRetailerSalesOrder(string custCd, string brCd, string retailerCd, string fromDt, string toDt) =>
            Dso<List<DSO_Retailer_so_join_V2>>(Path("GetRetailerSalesOrder", custCd, brCd, retailerCd, fromDt, toDt));

        public Task<List<DSO_Retailer_so_join_V2>> GetSubStockiestSalesOrder(string custCd, string brCd, string retailerCd, string fromDt, string toDt) =>
            Dso<List<DSO_Retailer_so_join_V2>>(Path("GetSubStockiestSalesOrder", custCd, brCd, retailerCd, fromDt, toDt));

        public Task<List<clsRetailerCollection>> GetSubStockiestCollection(string custCd, string brCd, string retailerCd, string fromDt, string toDt) =>
            Dso<List<clsRetailerCollection>>(Path("GetSubStockiestCollection", custCd, brCd, retailerCd, fromDt, toDt));

        public static Task<Rest_Response> getPriceList(string retailerCd) =>
            Rest(Path("getPriceList", retailerCd));

        /// <summary>
        /// CheckSubstockiest is what sets GlobalClass.Tally_Retailer_code. A caller passing that
        /// field needs it to have run first; otherwise the field's current value, or an empty
        /// segment if it is null, goes out.
        /// </summary>
        public Task<clsStockModel_Join> GetStocks_Substockiest(string retailerCd, string tallyRetailerCd, string dvsnCd) =>
            Get<clsStockModel_Join>(Path("GetStocks_Substockiest", retailerCd, tallyRetailerCd, dvsnCd));

        public Task<string> SaveSubstockiest(List<clsStockModel> stocks) =>
            Post<string>(GlobalClass.servicePath + "/SaveSubstockiest", stocks);

        public Task<string> SaveInactiveRetDraftDetail() =>
            Get<string>(Path("SaveInactiveRetDraftDetail", GlobalClass.Retailer_code));

        public async Task<clsKYC_Details> Get_BRILEREL_Omni_Declaration() =>
            GlobalClass.Retailer_Enrollment_data = await Get<clsKYC_Details>(Path("Get_BRILEREL_Omni_Declaration", GlobalClass.Retailer_code));

        public Task<string> Save_BRILEREL_Omni_declaration_OTP() =>
            Get<string>(Path("Save_BRILEREL_Omni_declaration_OTP", GlobalClass.Retailer_code));

        public Task<string> SaveOmniDeclarationData() =>
            Get<string>(Path("SaveOmniDeclarationData", GlobalClass.Retailer_code));

        public Task<List<clsOmni_Order_List_Model>> GetOmniOrderList(string status) =>
            Get<List<clsOmni_Order_List_Model>>(Path("GetOmniOrderList", GlobalClass.Retailer_code, status));

        public Task<List<clsOmni_Order_List_Model>> GetEditOmniOrderList(string status) =>
            Get<List<clsOmni_Order_List_Model>>(Path("GetEditOmniOrderList", GlobalClass.Retailer_code, status));

        /// <summary>
        /// Segments are retailer, order id and pincode, in that order.
        /// </summary>
        public Task<clsOmni_Order_Detail_Join> GetOmniOrderDetails(string orderId, string pincode) =>
            Get<clsOmni_Order_Detail_Join>(Path("GetOmniOrderDetails", GlobalClass.Retailer_code, orderId, pincode));
    }
}
