// Stand-in server: the calls for sign-in, passwords and OTPs, menu flags, notifications, contacts, PAN/GSTIN.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;

namespace StandInServer
{
    public static class SignInCalls
    {
        public static void Map(Api api)
        {
            var db = api.Db;
            object Login(JObject r) => new { Obritia_retailer_cd = (string)r["RETAILER_CD"], Retailer_nm = (string)r["RETAILER_NM"], FIRSTTIMEFLG = (string)r["FIRSTTIMEFLG"], BR_CD = (string)r["BR_CD"] };
            JObject ByMobile(string mobile) => db.Where("retailers", "MOBILE_NO", mobile).FirstOrDefault();

            // A new OTP request for the retailer: kept, sent to the registered mobile, and returned (the app compares the OTP itself).
            IResult NewOtp(JObject r, string device)
            {
                if (r == null) return Api.Json(new List<object>());
                lock (db.Lock)
                {
                    var otp = db.NewOtp();
                    var row = new JObject { ["SR_NO"] = (db.Table("otp_requests").Count + 1).ToString(), ["RETAILER_CD"] = r["RETAILER_CD"], ["MOBILE_NO"] = r["MOBILE_NO"],
                        ["OTP"] = otp, ["CONFIRMED"] = "N", ["LAST_UPD_BY"] = device, ["LAST_UP_DT"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") };
                    db.Table("otp_requests").Add(row);
                    db.Send((string)r["MOBILE_NO"], "Your OTP is " + otp);
                    return Api.Json(new[] { row });
                }
            }
            // Confirms request srNo of the retailer, once.
            IResult Confirm(JObject r, string srNo)
            {
                lock (db.Lock)
                {
                    var row = db.Where("otp_requests", "SR_NO", srNo).FirstOrDefault(o => r != null && (string)o["RETAILER_CD"] == (string)r["RETAILER_CD"] && (string)o["CONFIRMED"] == "N");
                    if (row == null) return Api.Json(new List<object>());
                    row["CONFIRMED"] = "Y";
                    return Api.Json(new[] { row });
                }
            }

            api.Svc.MapGet("/GET_AUTHENTICATE_RETAILER/{user}/{pwd}", (string user, string pwd) =>
            {
                var r = db.Retailer(user);
                return Api.Json(r != null && (string)r["PASSWORD"] == pwd ? Login(r) : null);
            });
            api.Svc.MapGet("/ResetPasswd/{ret}/{pwd}", (string ret, string pwd) =>
            {
                var r = db.Retailer(ret);
                if (r == null) return Api.Json(new { Obritia_retailer_cd = "" });
                lock (db.Lock) { r["PASSWORD"] = pwd; r["FIRSTTIMEFLG"] = "0"; }
                return Api.Json(Login(r));
            });
            api.Svc.MapGet("/Forget_Pw_OTP/{user}/{device}", (string user, string device) => NewOtp(db.Retailer(user), device));
            api.Svc.MapGet("/confirm_Forget_Pw_OTP/{user}/{device}/{srNo}", (string user, string device, string srNo) => Confirm(db.Retailer(user), srNo));
            api.Svc.MapGet("/get_otp_un_pw/{mobile}/{device}", (string mobile, string device) => NewOtp(ByMobile(mobile), device));
            api.Svc.MapGet("/confirm_otp_un_pw/{mobile}/{device}/{srNo}", (string mobile, string device, string srNo) => Confirm(ByMobile(mobile), srNo));
            api.Svc.MapGet("/send_un_pw_msg/{mobile}", (string mobile) =>
            {
                var r = ByMobile(mobile);
                // Only after an OTP request of that mobile was confirmed.
                if (r != null && db.Where("otp_requests", "MOBILE_NO", mobile).Any(o => (string)o["CONFIRMED"] == "Y"))
                    db.Send(mobile, "Your user name is " + r["RETAILER_CD"] + " and your password is " + r["PASSWORD"]);
                return Api.Json(new { });
            });
            api.Svc.MapGet("/brilerel_user_activity_log/{type}/{module}/{ret}/{device}", (string type, string module, string ret, string device) =>
            {
                lock (db.Lock)
                    db.Table("activity_log").Add(new JObject { ["Module_type"] = type, ["Module_nm"] = module, ["Last_upd_by"] = ret, ["Ip"] = device, ["Last_upd_dt"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") });
                return Api.Json("Success");
            });
            api.Svc.MapGet("/CheckSubstockiest/{ret}", (string ret) => Api.Json(new { isStockAvailable = (string)db.Retailer(ret)?["SUBSTOCKIEST"] == "Y" ? "Y" : "N",
                tally_retailer_cd = (string)db.Where("substockiests", "RETAILER_CD", ret).FirstOrDefault()?["TALLY_RETAILER_CD"] }));
            api.Svc.MapGet("/CheckInactiveRetPDFGenStatus/{ret}", (string ret) => Api.Json(db.Where("inactive_letters", "RETAILER_CD", ret).Any() ? "Y" : "N"));
            api.Svc.MapGet("/Get_Inactive_Ret_Draft_Detail/{ret}", (HttpRequest request, string ret) =>
            {
                var l = db.Where("inactive_letters", "RETAILER_CD", ret).LastOrDefault();
                if (l == null) return Api.Json(null);
                var reply = (JObject)l.DeepClone();
                reply["Obritia_Retailer_Cd"] = ret;
                reply["Draft_Url"] = Api.FileUrl(request, (string)l["Draft_File"]);
                return Api.Json(reply);
            });
            api.Svc.MapGet("/GET_DIWALI_DHAMAKA_DETAILS/{ret}", (string ret) =>
                Api.Json((object)db.Where("diwali_offers", "RETAILER_CD", ret).FirstOrDefault() ?? new { FLAG = "N", URL = "", PIN = "" }));

            // The seed files each hold some notifications; they are listed in the order of their ids.
            api.Svc.MapGet("/Get_Notification_List/{ret}", (string ret) =>
                Api.Json(db.Where("notifications", "Obritia_retailer_cd", ret).OrderBy(n => int.Parse((string)n["Notification_Id"])).ToList()));
            api.Svc.MapGet("/Update_BRILEREL_Notify_Status/{id}", (string id) =>
            {
                var n = db.Where("notifications", "Notification_Id", id).FirstOrDefault();
                if (n != null) lock (db.Lock) n["Status"] = "R";
                return Api.Json(n);
            });

            api.Svc.MapGet("/Get_Contact_List/{ret}", (string ret) =>
            {
                var r = db.Retailer(ret);
                JObject Contact(string type) => r == null ? null : db.Where("contacts", "BR_CD", (string)r["BR_CD"]).FirstOrDefault(c => (string)c["TYPE"] == type);
                JObject gift = Contact("Gift"), points = Contact("Points");
                return Api.Json(new { GiftFlag = gift != null, GiftEmail = (string)gift?["EMAIL"], GiftPhone = (string)gift?["PHONE"],
                    PointsFlag = points != null, PointsEmail = (string)points?["EMAIL"], PointsPhone = (string)points?["PHONE"] });
            });

            // STATUS "F": no PAN yet; "G": PAN but no answer about GSTIN; "S": complete.
            object Pan(string ret)
            {
                var p = db.Where("pan_gstn", "RETAILER_CD", ret).FirstOrDefault();
                var status = string.IsNullOrEmpty((string)p?["PAN"]) ? "F" : string.IsNullOrEmpty((string)p["GSTIN"]) ? "G" : "S";
                return new { Retailer_cd = ret, PAN = (string)p?["PAN"], PAN_HOLDER = (string)p?["PAN_HOLDER"], GSTIN = (string)p?["GSTIN"], STATUS = status };
            }
            api.Svc.MapGet("/GET_PANGSTN_DETAILS/{ret}", (string ret) => Api.Json(Pan(ret)));
            // The GSTIN segment is empty when neither Yes nor No was chosen: the PAN is stored without a GSTIN.
            api.Svc.MapGet("/UPDATE_PANGSTN_DETAILS/{ret}/{holder}/{pan}/{gstin?}", (string ret, string holder, string pan, string gstin) =>
            {
                if (db.Retailer(ret) == null || string.IsNullOrWhiteSpace(holder) || !Regex.IsMatch(pan, "^[A-Z]{5}[0-9]{4}[A-Z]$")
                    || gstin != null && gstin != "null" && !(Regex.IsMatch(gstin, "^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$") && gstin.Substring(2, 10) == pan))
                    return Api.Json(new { STATUS = "\"F\"" });
                lock (db.Lock)
                {
                    var p = db.Where("pan_gstn", "RETAILER_CD", ret).FirstOrDefault();
                    if (p == null) db.Table("pan_gstn").Add(p = new JObject { ["RETAILER_CD"] = ret });
                    p["PAN"] = pan; p["PAN_HOLDER"] = holder; p["GSTIN"] = gstin ?? "";
                }
                // The service sends STATUS as a JSON text inside the field, quotes included.
                return Api.Json(new { STATUS = "\"S\"" });
            });
        }
    }
}
