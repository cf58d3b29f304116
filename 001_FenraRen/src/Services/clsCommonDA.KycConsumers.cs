/*
 * Serves the KYC address, market-mapping and consumer screens. Lookups are GETs whose path carries
 * the retailer code, either passed in or read from GlobalClass.Retailer_code, which must already
 * hold the signed-in retailer. Saves POST a JSON body to servicePath plus the operation name.
 * Get_BRILEREL_Cust_data also stores its list in App.Cust_Data. The consumer and QR-code methods
 * are static and return Rest's response instead of a deserialized model.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        /// <summary>
        /// The assignment happens only after the reply is deserialized, so a failed request throws
        /// and leaves App.Cust_Data at its earlier value. The stored list is the same object that
        /// is returned.
        /// </summary>
        public async Task<List<clsBRILEREL_Cust_Data>> Get_BRILEREL_Cust_data(string retailerCd) =>
            App.Cust_Data = await Get<List<clsBRILEREL_Cust_Data>>(Path("Get_BRILEREL_Cust_data", retailerCd));

        public Task<clsKYC_Details> Get_Retailer_Addr() =>
            Get<clsKYC_Details>(Path("Get_Retailer_Addr", GlobalClass.Retailer_code));

        public Task<clsMarket_Mapping_Join> Get_Market_Mapping_Data() =>
            Get<clsMarket_Mapping_Join>(Path("Get_Market_Mapping_Data", GlobalClass.Retailer_code));

        public Task<cls_KYC_Join> Get_Change_Addr_Details() =>
            Get<cls_KYC_Join>(Path("Get_Change_Addr_Details", GlobalClass.Retailer_code));

        public Task<clsKYC_Details> Get_Retailer_KYC_Status() =>
            Get<clsKYC_Details>(Path("Get_Retailer_KYC_Status", GlobalClass.Retailer_code));

        public Task<List<clsCityStatePincode>> Get_City_Data(string stateId) =>
            Get<List<clsCityStatePincode>>(Path("Get_City_Data", stateId));

        public Task<List<clsCityStatePincode>> Get_Area_Data(string stateId, string cityId) =>
            Get<List<clsCityStatePincode>>(Path("Get_Area_Data", stateId, cityId));

        /// <summary>
        /// City, area and pincode lookups chain: each takes the ids chosen at the levels above it.
        /// For example, Get_Pincode_Data("S1", "C4", "A9") requests "/Get_Pincode_Data/S1/C4/A9".
        /// </summary>
        public Task<List<clsCityStatePincode>> Get_Pincode_Data(string stateId, string cityId, string areaId) =>
            Get<List<clsCityStatePincode>>(Path("Get_Pincode_Data", stateId, cityId, areaId));

        public Task<clsOutput> Save_KYC_Change_Address(clsKYC_Details kycDetails) =>
            Post<clsOutput>(GlobalClass.servicePath + "/Save_KYC_Change_Address", kycDetails);

        public Task<List<DSO_Category>> GetBRILERELCategoryList() =>
            Get<List<DSO_Category>>(Path("GetBRILERELCategoryList"));

        /// <summary>
        /// The anonymous object's property names become the JSON keys, so renaming KYC_HDR_ID,
        /// DML_TYPE, RETAILER_CD, Category_List or Shop_Data changes what the service receives. The
        /// retailer code is taken from GlobalClass, not from an argument.
        /// </summary>
        public Task<clsOutput> Save_KYC_Chng_2_Address(string kycHdrId, string dmlType, List<clsMarket_Mapping_Category_Data> categories, clsMarket_Mapping_Shop_Data shopData) =>
            Post<clsOutput>(GlobalClass.servicePath + "/Save_KYC_Chng_2_Address",
                new { KYC_HDR_ID = kycHdrId, DML_TYPE = dmlType, RETAILER_CD = GlobalClass.Retailer_code, Category_List = categories, Shop_Data = shopData });

        public Task<clsOutput> Confirmed_KYC_OTP(string kycHdrId) =>
            Get<clsOutput>(Path("Confirmed_KYC_OTP", GlobalClass.Retailer_code, kycHdrId));

        public Task<clsOutput> Save_Market_Mapping_Data(BORequest request) =>
            Post<clsOutput>(GlobalClass.servicePath + "/Save_Market_Mapping_Data", request);

        /// <summary>
        /// The address and its categories go in one body, under Address_Data and Category_List.
        /// </summary>
        public Task<clsOutput> Save_KYC_Correct_Address(clsKYC_Details kycDetails, List<clsMarket_Mapping_Category_Data> categories) =>
            Post<clsOutput>(GlobalClass.servicePath + "/Save_KYC_Correct_Address", new { Address_Data = kycDetails, Category_List = categories });

        public Task<clsKYC_Details> Get_Retailer_KYC_Popup_Status() =>
            Get<clsKYC_Details>(Path("Get_Retailer_KYC_Popup_Status", GlobalClass.Retailer_code));

        public Task<clsOutput> Update_KYC_Popup_Status() =>
            Get<clsOutput>(Path("Update_KYC_Popup_Status", GlobalClass.Retailer_code));

        public static Task<Rest_Response> GET_AREA_PINCODE(string retailerCd) =>
            Rest(Path("GET_AREA_PINCODE", retailerCd));

        public static Task<Rest_Response> Check_Consumer_New(string retailerCd, string mobile) =>
            Rest(Path("Check_Consumer_New", retailerCd, mobile));

        public static Task<Rest_Response> CheckValidation(string qrCode, string retailerCd) =>
            Rest(Path("CheckValidation", qrCode, retailerCd));

        public static Task<Rest_Response> CheckAddQRCode(string retailerCd, string qrCode) =>
            Rest(Path("CheckAddQRCode", retailerCd, qrCode));

        /// <summary>
        /// All twelve values become path segments in this order, so the argument order is the
        /// service's segment order. An empty email or phone still keeps its slot as an empty
        /// segment.
        /// </summary>
        public static Task<Rest_Response> Add_Update_Consumer_new(string retailerCd, string consumerId, string name, string area, string pincode, string mobile,
            string phone, string email, string deviceType, string lastUpdBy, string deviceId, string areaCode) =>
            Rest(Path("Add_Update_Consumer_new", retailerCd, consumerId, name, area, pincode, mobile, phone, email, deviceType, lastUpdBy, deviceId, areaCode));

        public static Task<Rest_Response> Add_Update_QRCode(string retailerCd, string consumerId, string deviceType, string lastUpdBy, string deviceId, string qrCode) =>
            Rest(Path("Add_Update_QRCode", retailerCd, consumerId, deviceType, lastUpdBy, deviceId, qrCode));
    }
}
