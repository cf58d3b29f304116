/*
 * Covers sign-in, password reset, forgotten-credential OTPs, activity logging, notifications,
 * PAN/GSTN details and the sub-stockiest check. Credentials and OTP values travel as escaped path
 * segments of GETs, so a password containing "/" or "?" stays one segment. CheckSubstockiest is
 * the only call here with a side effect: it records a code that later stock calls read from
 * GlobalClass.
 */
using BRILEREL.JSONRootObjects;
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        public Task<clsAuthenticate_Retailer> GET_AUTHENTICATE_RETAILER(string userName, string password) =>
            Get<clsAuthenticate_Retailer>(Path("GET_AUTHENTICATE_RETAILER", userName, password));

        public Task<clsAuthenticate_Retailer> ResetPasswd(string retailerCd, string password) =>
            Get<clsAuthenticate_Retailer>(Path("ResetPasswd", retailerCd, password));

        public Task<List<clsForgetPw>> Forget_Pw_OTP(string userName, string deviceId) =>
            Get<List<clsForgetPw>>(Path("Forget_Pw_OTP", userName, deviceId));

        /// <summary>
        /// The confirm calls take the same userName and deviceId as Forget_Pw_OTP, plus srNo.
        /// </summary>
        public Task<List<clsForgetPw>> confirm_Forget_Pw_OTP(string userName, string deviceId, string srNo) =>
            Get<List<clsForgetPw>>(Path("confirm_Forget_Pw_OTP", userName, deviceId, srNo));

        public Task<List<clsForgetPw>> get_otp_un_pw(string mobile, string deviceId) =>
            Get<List<clsForgetPw>>(Path("get_otp_un_pw", mobile, deviceId));

        public Task<List<clsForgetPw>> confirm_otp_un_pw(string mobile, string deviceId, string srNo) =>
            Get<List<clsForgetPw>>(Path("confirm_otp_un_pw", mobile, deviceId, srNo));

        public Task<list_of_data> send_un_pw_msg(string mobile) =>
            Get<list_of_data>(Path("send_un_pw_msg", mobile));

        /// <summary>
        /// The reply is deserialized as object and discarded, so the Task reports only completion
        /// or the request's failure.
        /// </summary>
        public Task brilerel_user_activity_log(string deviceType, string moduleName, string retailerCd, string deviceId) =>
            Get<object>(Path("brilerel_user_activity_log", deviceType, moduleName, retailerCd, deviceId));

        public Task<string> CheckInactiveRetPDFGenStatus(string retailerCd) =>
            Get<string>(Path("CheckInactiveRetPDFGenStatus", retailerCd));

        /// <summary>"Y" for a sub-stockiest; keeps its code in the sub-stockiest's accounts (GlobalClass.Tally_Retailer_code) for its stock calls.</summary>
        public async Task<string> CheckSubstockiest(string retailerCd)
        {
            var result = await Get<clsRetailerStockModel>(Path("CheckSubstockiest", retailerCd));
            // A null reply sets the code to "" rather than null, so stock paths built from it get
            // an empty segment.
            GlobalClass.Tally_Retailer_code = result?.tally_retailer_cd ?? "";
            // With a null reply this returns null, which never equals "Y".
            return result?.isStockAvailable;
        }

        public Task<clsDiwaliDhamkaDetails> GET_DIWALI_DHAMAKA_DETAILS(string retailerCd) =>
            Get<clsDiwaliDhamkaDetails>(Path("GET_DIWALI_DHAMAKA_DETAILS", retailerCd));

        public Task<InactiveRetDraftModel> Get_Inactive_Ret_Draft_Detail(string retailerCd) =>
            Get<InactiveRetDraftModel>(Path("Get_Inactive_Ret_Draft_Detail", retailerCd));

        public Task<List<NotificationModel>> Get_Notification_List() =>
            Get<List<NotificationModel>>(Path("Get_Notification_List", GlobalClass.Retailer_code));

        public Task<NotificationModel> Update_BRILEREL_Notify_Status(string notificationId) =>
            Get<NotificationModel>(Path("Update_BRILEREL_Notify_Status", notificationId));

        public Task<clsPanGSTN> GET_PANGSTN_DETAILS(string retailerCd) =>
            Get<clsPanGSTN>(Path("GET_PANGSTN_DETAILS", retailerCd));

        /// <summary>
        /// PAN holder, PAN and GSTIN follow the retailer code as three escaped segments.
        /// </summary>
        public Task<clsPanGSTN> UPDATE_PANGSTN_DETAILS(string retailerCd, string panHolder, string pan, string gstin) =>
            Get<clsPanGSTN>(Path("UPDATE_PANGSTN_DETAILS", retailerCd, panHolder, pan, gstin));
    }
}
