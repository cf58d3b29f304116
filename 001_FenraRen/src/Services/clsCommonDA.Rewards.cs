/*
 * Backs the gift catalogue, cart, checkout, gift tracking, wallet points, cycle earnings,
 * catalogue and focused-product screens. Every call is a GET through Get, so each reply is
 * deserialized to the stated type and any non-success status throws. Cart work is keyed by a
 * header id, plus a detail id for single lines. Checkout spans two calls: Insert_Checkout_OTP is
 * given the header and device, and Proc_Checkout is given the header with the otp value. Several
 * calls read the retailer from GlobalClass.Retailer_code instead of taking it as an argument.
 */
using BRILEREL.JSONRootObjects;
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        public Task<List<clsBRILEREL_gift_master>> GET_BRILEREL_GIFT_MASTER(string retailerCd, string itmType) =>
            Get<List<clsBRILEREL_gift_master>>(Path("GET_BRILEREL_GIFT_MASTER", retailerCd, itmType));

        public Task<List<clsBRILEREL_GIFT_SUPPORT_IMG>> GET_BRILEREL_GIFT_SUP_IMG(string itmCd) =>
            Get<List<clsBRILEREL_GIFT_SUPPORT_IMG>>(Path("GET_BRILEREL_GIFT_SUP_IMG", itmCd));

        public Task<List<clsBRILEREL_gift_master>> get_gift_dtls(string itmCd) =>
            Get<List<clsBRILEREL_gift_master>>(Path("get_gift_dtls", itmCd));

        public Task<List<clsBRILEREL_gift_master>> VERIFY_ONE_TIME_GIFTS_CLAIMED(string retailerCd) =>
            Get<List<clsBRILEREL_gift_master>>(Path("VERIFY_ONE_TIME_GIFTS_CLAIMED", retailerCd));

        public Task<List<clsBRILEREL_gift_master>> GET_BRILEREL_INTL_TOUR_GIFTS_MASTER(string retailerCd) =>
            Get<List<clsBRILEREL_gift_master>>(Path("GET_BRILEREL_INTL_TOUR_GIFTS_MASTER", retailerCd));

        /// <summary>
        /// Points come back as the deserialized JSON string, so a quoted reply of "1250" becomes
        /// 1250. The V2 call below deserializes into clsOutput instead.
        /// </summary>
        public Task<string> GET_CUMULATIVE_POINTS(string retailerCd) => Get<string>(Path("GET_CUMULATIVE_POINTS", retailerCd));

        public Task<string> GetWalletPointsData(string retailerCd) => Get<string>(Path("GetWalletPointsData", retailerCd));

        public Task<clsOutput> GetWalletPointsDataV2(string retailerCd) => Get<clsOutput>(Path("GetWalletPointsDataV2", retailerCd));

        public Task<List<clsProc_Add_to_Cart>> Check_Cart_Itm_Available(string retailerCd, string itmCd, string brCd) =>
            Get<List<clsProc_Add_to_Cart>>(Path("Check_Cart_Itm_Available", retailerCd, itmCd, brCd));

        /// <summary>
        /// The eight values go out as path segments in this order, all as text. earnedPoints and
        /// qty are sent exactly as the caller formatted them, for example "10".
        /// </summary>
        public Task<List<clsProc_Add_to_Cart>> PROC_ADD_TO_CARTV2(string appUser, string action, string earnedPoints, string itmCd, string qty, string hdrId, string dtlId, string imei) =>
            Get<List<clsProc_Add_to_Cart>>(Path("PROC_ADD_TO_CARTV2", appUser, action, earnedPoints, itmCd, qty, hdrId, dtlId, imei));

        public Task<List<clsGet_retailer_cart_dtls>> Get_retailer_cart_dtls(string retailerCd) =>
            Get<List<clsGet_retailer_cart_dtls>>(Path("Get_retailer_cart_dtls", retailerCd));

        /// <summary>
        /// Unlike Update_Cart_item, which takes retailerCd, deletion uses
        /// GlobalClass.Retailer_code, so it acts for whichever retailer that field holds.
        /// </summary>
        public Task<string> Delete_Cart_item(string hdrId, string dtlId) =>
            Get<string>(Path("Delete_Cart_item", GlobalClass.Retailer_code, hdrId, dtlId));

        public Task<string> Update_Cart_item(string hdrId, string dtlId, string itmCd, string qty, string totalPt, string retailerCd, string brCd) =>
            Get<string>(Path("Update_Cart_item", hdrId, dtlId, itmCd, qty, totalPt, retailerCd, brCd));

        public Task<List<clsAddressType>> Get_Address_Type(string retailerCd) =>
            Get<List<clsAddressType>>(Path("Get_Address_Type", retailerCd));

        public Task<List<clsRetailerProfilePersonalInfo>> GET_RTLR_PERSONAL_INFO(string retailerCd) =>
            Get<List<clsRetailerProfilePersonalInfo>>(Path("GET_RTLR_PERSONAL_INFO", retailerCd));

        public Task<List<clsInsert_Checkout_OTP>> Insert_Checkout_OTP(string retailerCd, string hdrId, string deviceId) =>
            Get<List<clsInsert_Checkout_OTP>>(Path("Insert_Checkout_OTP", retailerCd, hdrId, deviceId));

        /// <summary>
        /// hdrId comes first here, while Insert_Checkout_OTP puts retailerCd first; each
        /// operation's segment order must be kept.
        /// </summary>
        public Task<List<string>> Proc_Checkout(string hdrId, string retailerCd, string otp) =>
            Get<List<string>>(Path("Proc_Checkout", hdrId, retailerCd, otp));

        /// <summary>
        /// fillHeader and fillDetail take the same two segments and return the header and the lines
        /// of one cart respectively.
        /// </summary>
        public Task<List<clsGet_retailer_cart_hdr>> fillHeader(string retailerCd, string hdrId) =>
            Get<List<clsGet_retailer_cart_hdr>>(Path("fillHeader", retailerCd, hdrId));

        public Task<List<clsGet_retailer_cart_dtls>> fillDetail(string retailerCd, string hdrId) =>
            Get<List<clsGet_retailer_cart_dtls>>(Path("fillDetail", retailerCd, hdrId));

        public Task<List<clsPendingNOC>> fillDetailsTrackGifts(string retailerCd) =>
            Get<List<clsPendingNOC>>(Path("fillDetailsTrackGifts", retailerCd));

        public Task<List<clsGiftsDtls>> fillTrackGiftsHist(string retailerCd, string hdrId) =>
            Get<List<clsGiftsDtls>>(Path("fillTrackGiftsHist", retailerCd, hdrId));

        /// <summary>
        /// The second segment is the obritiaRetailerCd argument, not GlobalClass.Retailer_code.
        /// </summary>
        public Task<string> Cancel_Gift(string hdrId, string obritiaRetailerCd) =>
            Get<string>(Path("Cancel_Gift", hdrId, obritiaRetailerCd));

        public Task<List<ClsCycleFilter>> Get_Cycle_data() => Get<List<ClsCycleFilter>>(Path("Get_Cycle_data", GlobalClass.Retailer_code));

        /// <summary>
        /// The retailer from GlobalClass is followed by division and cycle, for example
        /// "/GET_EARNED_POINTSV5/R01/D2/C7".
        /// </summary>
        public Task<List<clsEarnedPoints>> GET_EARNED_POINTSV5(string dvsnCd, string cycleId) =>
            Get<List<clsEarnedPoints>>(Path("GET_EARNED_POINTSV5", GlobalClass.Retailer_code, dvsnCd, cycleId));

        public Task<List<clsRunning_cycle_sum>> Getrunning_cycle_sumV2(string retailerCd) =>
            Get<List<clsRunning_cycle_sum>>(Path("Getrunning_cycle_sumV2", retailerCd));

        public Task<List<clsRunning_cycle_dtl_sum>> Getrunning_cycle_dtl(string retailerCd) =>
            Get<List<clsRunning_cycle_dtl_sum>>(Path("Getrunning_cycle_dtl", retailerCd));

        public Task<List<clsConsistentRetailer>> getCurrCycleSKUDtl(string retailerCd) =>
            Get<List<clsConsistentRetailer>>(Path("getCurrCycleSKUDtl", retailerCd));

        public Task<List<clsConsistentRetailer>> getCurrQtrCycleSKUDtl(string retailerCd) =>
            Get<List<clsConsistentRetailer>>(Path("getCurrQtrCycleSKUDtl", retailerCd));

        public Task<BRILEREL_FOCUSED_PRODUCT_JOIN> GetFocusedProducts(string retailerCd) =>
            Get<BRILEREL_FOCUSED_PRODUCT_JOIN>(Path("GetFocusedProducts", retailerCd));

        public Task<List<Catalogue_Category>> Get_Catalogue_Category() =>
            Get<List<Catalogue_Category>>(Path("Get_Catalogue_Category", GlobalClass.Retailer_code));
    }
}
