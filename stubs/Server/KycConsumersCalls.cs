// Stand-in server: the calls for retailer KYC and address change, My Consumers and QR codes.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using System.Xml.Linq;

namespace StandInServer
{
    /// <summary>
    /// Registers GET and POST routes on api.Svc that read and change in-memory tables of api.Db and
    /// answer through Api.Json, and most changes are made under db.Lock. An address change takes
    /// three calls in order. Save_KYC_Change_Address opens or updates a kyc_changes row with STATUS
    /// "I". Save_KYC_Chng_2_Address adds the shop data and sends a 4-character OTP.
    /// Confirmed_KYC_OTP then sets "P", and while a "P" row exists the retailer can neither start a
    /// new change nor confirm the current address. QR units are looked up by unit or case code, and
    /// a unit is given to a consumer by filling its CONSUMER_ID.
    /// </summary>
    public static class KycConsumersCalls
    {
        public static void Map(Api api)
        {
            var db = api.Db;
            string Now() => DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss");
            JObject Output(string o1, string o2 = null) => new JObject { ["Output1"] = o1, ["Output2"] = o2 };
            // Change requests of the retailer, latest last: STATUS "I" open, "P" OTP-confirmed and waiting for head office.
            JObject Latest(string ret) => db.Where("kyc_changes", "RETAILER_CD", ret).LastOrDefault();
            JObject Open(string ret) => db.Where("kyc_changes", "RETAILER_CD", ret).LastOrDefault(h => (string)h["STATUS"] == "I");
            bool Pending(string ret) => db.Where("kyc_changes", "RETAILER_CD", ret).Any(h => (string)h["STATUS"] == "P");
            // The retailer's current KYC record, with the registered mobile and the code shown as firm.
            JObject Kyc(string ret)
            {
                var r = db.Retailer(ret);
                var k = db.Where("kyc_master", "RETAILER_CD", ret).FirstOrDefault();
                if (r == null || k == null) return null;
                var reply = (JObject)k.DeepClone();
                reply["OBRITIA_RETAILER_CD"] = ret;
                reply["CONTACT_MOBILE_NO"] = r["MOBILE_NO"];
                reply["SHOP_NAME"] = r["RETAILER_NM"];
                return reply;
            }
            JObject Shop(string ret) => db.Where("shop_data", "RETAILER_CD", ret).FirstOrDefault();

            api.Svc.MapGet("/Get_BRILEREL_Cust_data/{ret}", (string ret) => Api.Json(db.Where("cust_data", "Obritia_Retailer_Cd", ret).ToList()));
            api.Svc.MapGet("/Get_Retailer_Addr/{ret}", (string ret) => Api.Json(Kyc(ret)));
            api.Svc.MapGet("/Get_Market_Mapping_Data/{ret}", (string ret) => Api.Json(new
            {
                Shop_Data = Shop(ret) ?? new JObject { ["RETAILER_CD"] = ret, ["PHOTO_ID"] = "", ["IMG_URL"] = "", ["LATITUDE"] = "0", ["LONGITUDE"] = "0" },
                Category_List = db.Where("shop_categories", "RETAILER_CD", ret).ToList()
            }));
            api.Svc.MapGet("/Get_Change_Addr_Details/{ret}", (string ret) => Api.Json(new
            {
                Address_Data = (JObject)Open(ret)?.DeepClone() ?? Kyc(ret),
                State_List = db.Table("kyc_states")
            }));
            api.Svc.MapGet("/Get_Retailer_KYC_Status/{ret}", (string ret) =>
            {
                var h = Latest(ret);
                return Api.Json(h == null ? null : new { KYC_HDR_ID = (string)h["KYC_HDR_ID"], STATUS = (string)h["STATUS"] });
            });
            api.Svc.MapGet("/Get_City_Data/{state}", (string state) => Api.Json(db.Where("kyc_cities", "STATEID", state).ToList()));
            api.Svc.MapGet("/Get_Area_Data/{state}/{city}", (string state, string city) =>
                Api.Json(db.Where("kyc_cities", "STATEID", state).Any(c => (string)c["CITYID"] == city) ? db.Where("kyc_areas", "CITYID", city).ToList() : new List<JObject>()));
            // Pincodes go back in the AREA_ID / AREA fields, which the app reads as pincode id and text.
            api.Svc.MapGet("/Get_Pincode_Data/{state}/{city}/{area}", (string state, string city, string area) =>
                Api.Json(db.Where("kyc_areas", "CITYID", city).Any(a => (string)a["AREA_ID"] == area) && db.Where("kyc_cities", "STATEID", state).Any(c => (string)c["CITYID"] == city)
                    ? db.Where("kyc_pincodes", "AREA_ID", area).Select(p => new { AREA_ID = (string)p["PINCODE"], AREA = (string)p["PINCODE"] }).ToList<object>() : new List<object>()));

            // Step 1 of a change: a new open request, or the given open one updated.
            api.Svc.MapPost("/Save_KYC_Change_Address", async (HttpRequest request) =>
            {
                var k = await Api.Body(request);
                var ret = (string)k["OBRITIA_RETAILER_CD"];
                lock (db.Lock)
                {
                    if (db.Retailer(ret) == null) return Api.Json(Output("E-Retailer not found"));
                    if (Pending(ret)) return Api.Json(Output("E-Your address update is in progress, hence you are not allowed to change the address"));
                    var hdr = (string)k["KYC_HDR_ID"];
                    JObject h;
                    if (string.IsNullOrEmpty(hdr))
                        db.Table("kyc_changes").Add(h = new JObject { ["KYC_HDR_ID"] = (db.Table("kyc_changes").Count + 1).ToString(), ["RETAILER_CD"] = ret });
                    else if ((h = Open(ret)) == null || (string)h["KYC_HDR_ID"] != hdr)
                        return Api.Json(Output("E-Invalid address change request"));
                    foreach (var f in new[] { "SHOP_URL", "LATITUDE", "LONGITUDE", "ADDRESS1", "ADDRESS2", "ADDRESS3", "STATE_ID", "CITY_ID", "AREA_ID", "PINCODE",
                        "UPLOADED_DOC_ID", "UPLOADED_DOC_TYPE", "UPLOADED_DOC_URL", "IP", "WHATSAPP_NO", "EMAIL", "BIRTH_DT", "MOTHER_SPOUSE_NM", "CONTACT_PERSON" })
                        h[f] = k[f];
                    h["STATE"] = db.Where("kyc_states", "STATEID", (string)k["STATE_ID"]).Select(s => s["STATENM"]).FirstOrDefault() ?? "";
                    h["CITY"] = db.Where("kyc_cities", "CITYID", (string)k["CITY_ID"]).Select(s => s["CITYNAME"]).FirstOrDefault() ?? "";
                    h["AREA_NM"] = db.Where("kyc_areas", "AREA_ID", (string)k["AREA_ID"]).Select(s => s["AREA"]).FirstOrDefault() ?? "";
                    h["OBRITIA_RETAILER_CD"] = ret;
                    h["STATUS"] = "I";
                    h["LAST_UPD_DT"] = Now();
                    return Api.Json(Output("S-" + h["KYC_HDR_ID"]));
                }
            });
            api.Svc.MapGet("/GetBRILERELCategoryList", () => Api.Json(db.Table("categories")));
            // Step 2 of a change: shop photo, location and categories, then an OTP to the registered mobile.
            api.Svc.MapPost("/Save_KYC_Chng_2_Address", async (HttpRequest request) =>
            {
                var b = await Api.Body(request);
                var ret = (string)b["RETAILER_CD"];
                lock (db.Lock)
                {
                    var h = Open(ret);
                    if (h == null || (string)h["KYC_HDR_ID"] != (string)b["KYC_HDR_ID"]) return Api.Json(Output("E-Invalid address change request"));
                    h["Shop_Data"] = b["Shop_Data"];
                    h["Category_List"] = b["Category_List"];
                    var otp = db.NewOtp().Substring(0, 4);
                    h["OTP"] = otp;
                    db.Send((string)db.Retailer(ret)["MOBILE_NO"], "Your OTP for the address change is " + otp);
                    return Api.Json(Output("S-" + otp));
                }
            });
            api.Svc.MapGet("/Confirmed_KYC_OTP/{ret}/{hdr}", (string ret, string hdr) =>
            {
                lock (db.Lock)
                {
                    var h = Open(ret);
                    if (h == null || (string)h["KYC_HDR_ID"] != hdr || h["OTP"] == null) return Api.Json(Output("E-Invalid address change request"));
                    h["STATUS"] = "P";
                    h["CONFIRMED_DT"] = Now();
                    return Api.Json(Output("S"));
                }
            });
            // Input1: the shop row as XML, Input2: the category rows as XML, Input3: the retailer.
            api.Svc.MapPost("/Save_Market_Mapping_Data", async (HttpRequest request) =>
            {
                var b = await Api.Body(request);
                var ret = (string)b["Input3"];
                var shop = XElement.Parse(((string)b["Input1"]).Trim());
                var cats = XElement.Parse(((string)b["Input2"]).Trim()).Elements().Select(c => (string)c.Element("CATEGORY_ID")).Where(c => db.Where("categories", "Category_Id", c).Any()).Distinct().ToList();
                lock (db.Lock)
                {
                    if (db.Retailer(ret) == null) return Api.Json(Output("0", "0"));
                    var s = Shop(ret);
                    if (s == null) db.Table("shop_data").Add(s = new JObject { ["RETAILER_CD"] = ret });
                    foreach (var f in new[] { "PHOTO_ID", "IMG_URL", "LATITUDE", "LONGITUDE" }) s[f] = (string)shop.Element(f) ?? "";
                    db.Table("shop_categories").RemoveAll(c => (string)c["RETAILER_CD"] == ret);
                    db.Table("shop_categories").AddRange(cats.Select(c => new JObject { ["RETAILER_CD"] = ret, ["CATEGORY_ID"] = c }));
                    return Api.Json(Output("1", cats.Count.ToString()));
                }
            });
            api.Svc.MapPost("/Save_KYC_Correct_Address", async (HttpRequest request) =>
            {
                var b = await Api.Body(request);
                var k = (JObject)b["Address_Data"];
                var ret = (string)k?["OBRITIA_RETAILER_CD"];
                lock (db.Lock)
                {
                    var m = db.Where("kyc_master", "RETAILER_CD", ret).FirstOrDefault();
                    if (m == null) return Api.Json(Output("E-Retailer not found"));
                    if (Pending(ret)) return Api.Json(Output("E-Your address update is in progress, hence you are not allowed to change the address"));
                    k["Category_List"] = b["Category_List"];
                    k["CONFIRMED_DT"] = Now();
                    db.Table("kyc_confirmations").Add(k);
                    m["KYC_CONFIRMED"] = "Y";
                    return Api.Json(Output("S-Your address has been confirmed"));
                }
            });
            // "Y" asks the app to show the reminder: KYC not yet confirmed, no change waiting, not put off today.
            api.Svc.MapGet("/Get_Retailer_KYC_Popup_Status/{ret}", (string ret) =>
            {
                var k = Kyc(ret);
                if (k == null) return Api.Json(null);
                k["STATUS"] = (string)k["KYC_CONFIRMED"] != "Y" && !Pending(ret) && (string)k["POPUP_LATER_DT"] != DateTime.Today.ToString("dd-MMM-yyyy") ? "Y" : "N";
                return Api.Json(k);
            });
            api.Svc.MapGet("/Update_KYC_Popup_Status/{ret}", (string ret) =>
            {
                var m = db.Where("kyc_master", "RETAILER_CD", ret).FirstOrDefault();
                if (m == null) return Api.Json(Output("E-Retailer not found"));
                lock (db.Lock) m["POPUP_LATER_DT"] = DateTime.Today.ToString("dd-MMM-yyyy");
                return Api.Json(Output("S"));
            });

            // My Consumers: replies as the REST service sends them.
            api.Svc.MapGet("/GET_AREA_PINCODE/{ret}", (string ret) =>
                Api.Json(db.Where("area_pincodes", "BR_CD", (string)db.Retailer(ret)?["BR_CD"] ?? "")
                    .Select(a => new { AreaPinCode = a["Area"] + "-" + a["PinCode"], AreaCode = (string)a["AreaCode"], PinCode = (string)a["PinCode"] })));
            api.Svc.MapGet("/Check_Consumer_New/{ret}/{mobile}", (string ret, string mobile) =>
                Api.Json(db.Where("consumers", "RETAILER_CD", ret).Where(c => (string)c["Mobile"] == mobile).ToList()));
            // The QR's unit rows: a unit code, or a case code that stands for all units packed in it.
            List<JObject> Units(string qr) => db.Table("qr_units").Where(u => (string)u["QR_UNIT_ID"] == qr || (string)u["CASE_QR"] == qr && qr != "").ToList();
            int Sum(IEnumerable<JObject> rows, string field) => rows.Sum(r => int.TryParse((string)r[field], out var n) ? n : 0);
            // [message or "Valid", units the retailer has already given to consumers, units the retailer has bought].
            api.Svc.MapGet("/CheckValidation/{qr}/{ret}", (string qr, string ret) =>
            {
                var units = Units(qr);
                var mine = db.Where("consumers", "RETAILER_CD", ret).Select(c => (string)c["Consumer_id"]).ToHashSet();
                var assigned = Sum(db.Table("qr_units").Where(u => mine.Contains((string)u["CONSUMER_ID"])), "QTY_PER_CASE");
                var bought = db.Where("consumer_purchases", "RETAILER_CD", ret).ToList();
                var message = units.Count == 0 ? "Invalid QR Code"
                    : units.Any(u => !string.IsNullOrEmpty((string)u["CONSUMER_ID"])) ? "QR Code is already assigned to a consumer"
                    : units.Any(u => !bought.Any(p => (string)p["itm_cd"] == (string)u["itm_cd"])) ? "This product is not purchased by you"
                    : "Valid";
                return Api.Json(new[] { message, assigned.ToString(), Sum(bought, "QTY").ToString() });
            });
            api.Svc.MapGet("/CheckAddQRCode/{ret}/{qr}", (string ret, string qr) =>
                Api.Json(Units(qr).Where(u => string.IsNullOrEmpty((string)u["CONSUMER_ID"]))
                    .Select(u => new { QR_UNIT_ID = (string)u["QR_UNIT_ID"], itm_cd = (string)u["itm_cd"], ITM_NM = (string)u["ITM_NM"], QTY_PER_CASE = (string)u["QTY_PER_CASE"], PER_UNIT_PT = (string)u["PER_UNIT_PT"] })));
            // Inserts (id "0") or updates the retailer's consumer; replies [id], "0" when refused.
            api.Svc.MapGet("/Add_Update_Consumer_new/{ret}/{id}/{name}/{area}/{pincode}/{mobile}/{phone}/{email}/{type}/{by}/{device}/{areaCode}",
                (string ret, string id, string name, string area, string pincode, string mobile, string phone, string email, string type, string by, string device, string areaCode) =>
            {
                lock (db.Lock)
                {
                    if (db.Retailer(ret) == null || string.IsNullOrWhiteSpace(name) || mobile.Length != 10 || !mobile.All(char.IsDigit)) return Api.Json(new[] { "0" });
                    var c = id == "0" ? null : db.Where("consumers", "Consumer_id", id).FirstOrDefault(x => (string)x["RETAILER_CD"] == ret);
                    if (id != "0" && c == null) return Api.Json(new[] { "0" });
                    if (c == null)
                        db.Table("consumers").Add(c = new JObject { ["Consumer_id"] = (db.Table("consumers").Count + 1).ToString(), ["RETAILER_CD"] = ret });
                    c["Consumer_nm"] = name; c["Consumer_area"] = area; c["Consumer_pincode"] = pincode; c["AreaCode"] = areaCode; c["Mobile"] = mobile;
                    c["Tel_no"] = phone; c["Email"] = email; c["Last_upd_by"] = by; c["Ip"] = device; c["Last_upd_dt"] = Now();
                    return Api.Json(new[] { (string)c["Consumer_id"] });
                }
            });
            api.Svc.MapGet("/Add_Update_QRCode/{ret}/{id}/{type}/{by}/{device}/{qr}", (string ret, string id, string type, string by, string device, string qr) =>
            {
                lock (db.Lock)
                {
                    var u = db.Where("qr_units", "QR_UNIT_ID", qr).FirstOrDefault();
                    if (!db.Where("consumers", "Consumer_id", id).Any(c => (string)c["RETAILER_CD"] == ret)) return Api.Json("Invalid consumer");
                    if (u == null || !string.IsNullOrEmpty((string)u["CONSUMER_ID"])) return Api.Json("Invalid QR Code");
                    u["CONSUMER_ID"] = id; u["ASSIGNED_BY"] = by; u["ASSIGNED_DT"] = Now();
                    return Api.Json("Success");
                }
            });
        }
    }
}
