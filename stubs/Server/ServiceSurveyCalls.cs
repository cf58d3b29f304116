// Stand-in server: the calls for service requests and complaints, the satisfaction survey, product videos.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class ServiceSurveyCalls
    {
        static IResult Error(int status, string message) => Results.Content(message, "text/plain", null, status);
        static IResult SrResponse(int status, string message) => Api.Json(new { StatusCode = status, ResponseMessage = message });
        static bool Active(JObject survey) => DateTime.Today >= DateTime.Parse((string)survey["Survey_Start_Dt"]) && DateTime.Today <= DateTime.Parse((string)survey["Survey_End_Dt"]);

        public static void Map(Api api)
        {
            var db = api.Db;
            JObject Item(string sku) => db.Where("sr_items", "ITM_CD", sku).FirstOrDefault();
            object QRInfo(JObject item, string serial, string qr) => new
            {
                QR_CD = qr, ITM_CD = (string)item["ITM_CD"], ITM_NM = (string)item["ITM_NM"], PG_CD = (string)item["PG_CD"], PRODUCT_TYPE = (string)item["PRODUCT_TYPE"],
                DVSN_CD = (string)item["DVSN_CD"], VEDOR_CODE = serial.Split('-')[0], MFG_YYMM = serial.Split('-')[2] + serial.Split('-')[1], MFG_NO = serial.Split('-')[3], SERIAL_NUMBER = serial
            };

            // The retailer master: the retailer's row with its service area and service centre (BCCD, TALLY_MASTER_ID).
            api.Svc.MapGet("/Get_Retailer_Master/{ret}", (string ret) =>
            {
                var r = db.Retailer(ret);
                if (r == null) return Error(404, "Retailer not found");
                var sr = db.Where("sr_retailers", "RETAILER_CD", ret).FirstOrDefault();
                return Api.Json(new[] { new
                {
                    RETAILER_CD = ret, RETAILER_NM = (string)r["RETAILER_NM"], MOBILE = (string)r["MOBILE_NO"], EMAIL = (string)r["EMAIL"], ADDRESS = (string)r["ADDRESS"],
                    CITY = (string)r["CITY"], STATE = (string)r["STATE"], PIN_CODE = (string)r["PIN_CODE"], BR_CD = (string)r["BR_CD"],
                    AREA_CD = (string)sr?["AREA_CD"], TALLY_MASTER_ID = (string)sr?["TALLY_MASTER_ID"]
                } });
            });

            api.Svc.MapGet("/GET_QR_INFO/{code}", (string code) =>
            {
                var qr = db.Where("sr_qr_codes", "QR_CD", code).FirstOrDefault();
                var item = qr == null ? null : Item((string)qr["ITM_CD"]);
                return item == null ? Error(404, "Invalid QR Code") : Api.Json(QRInfo(item, (string)qr["SERIAL_NUMBER"], code));
            });

            // A serial is vendor-month-year-number: a vendor that supplies the SKU, month 1-12, a two-digit year, digits.
            api.Svc.MapGet("/GET_ITEM_INFO/{sku}/{serial}", (string sku, string serial) =>
            {
                var item = Item(sku);
                if (item == null) return Error(404, "Invalid SKU Code");
                var p = serial.Split('-');
                bool valid = p.Length == 4 && item["VENDORS"].Values<string>().Contains(p[0]) && int.TryParse(p[1], out var month) && month >= 1 && month <= 12
                    && p[2].Length == 2 && p[2].All(char.IsDigit) && p[3].Length > 0 && p[3].All(char.IsDigit);
                return valid ? Api.Json(QRInfo(item, serial, "")) : Error(400, "Invalid Serial Number");
            });

            api.Svc.MapGet("/GET_VendorInfo/{sku}", (string sku) =>
            {
                var item = Item(sku);
                return item == null ? Error(404, "Invalid SKU Code") : Api.Json(new
                {
                    VendorList = item["VENDORS"], Itm_Nm = (string)item["ITM_NM"], dvsn_cd = (string)item["DVSN_CD"], itm_type = (string)item["PRODUCT_TYPE"], pg_cd = (string)item["PG_CD"]
                });
            });

            api.Svc.MapGet("/GET_AreaName/{area}", (string area) =>
            {
                var a = db.Where("sr_areas", "AREA_CD", area).FirstOrDefault();
                return a == null ? Error(404, "Area not found") : Api.Json((string)a["AREA_NM"]);
            });

            // In city when the service centre covers the area, the pincode and the business unit; out city otherwise.
            api.Svc.MapGet("/GET_InCity_OutCity/{bccd}/{pincode}/{bu}/{callType}/{area}", (string bccd, string pincode, string bu, string callType, string area) =>
            {
                var c = db.Where("sr_centres", "BCCD_ID", bccd).FirstOrDefault();
                if (c == null) return Error(404, "Service centre not found");
                bool inCity = (string)c["AREA_CD"] == area && c["PINCODES"].Values<string>().Contains(pincode) && c["BU"].Values<string>().Contains(bu);
                return Api.Json(inCity ? "IN" : "OUT");
            });

            api.Mvc.MapPost("/ServiceRequest/PostServiceRequest", async (HttpRequest request) =>
            {
                var body = await Api.Body(request);
                var cust = body["Cust_Detail"] as JObject;
                var items = (body["List_Pr_Detail"] as JArray)?.Children<JObject>().ToList() ?? new List<JObject>();
                lock (db.Lock)
                {
                    if (cust == null || db.Retailer((string)cust["custID"]) == null) return SrResponse(400, "Customer not found");
                    if (items.Count == 0) return SrResponse(400, "No product in the request");
                    foreach (var i in items)
                    {
                        string serial = (string)i["strPrSrNo"];
                        if (Item((string)i["strModelID"]) == null) return SrResponse(400, "Invalid product " + i["strModelID"]);
                        if (string.IsNullOrWhiteSpace(serial) || string.IsNullOrWhiteSpace((string)i["strProb"])) return SrResponse(400, "Serial number and problem are required");
                        if (!(i["Pr_Image"] as JArray ?? new JArray()).Any(img => !string.IsNullOrEmpty((string)img["ImageData"]))) return SrResponse(400, "Product image missing for " + serial);
                        var open = db.Where("sr_complaints", "SERIAL_NUMBER", serial).FirstOrDefault(c => (string)c["STATUS"] != "Closed");
                        if (open != null) return SrResponse(409, $"Complaint {open["COMPLAINTCODE"]} is already open for serial {serial}");
                    }
                    var codes = new List<string>();
                    foreach (var i in items)
                    {
                        var code = "SR" + (1001 + db.Table("sr_complaints").Count);
                        var centre = db.Where("sr_centres", "BCCD_ID", (string)i["strBccdID"]).FirstOrDefault();
                        db.Table("sr_complaints").Add(new JObject
                        {
                            ["COMPLAINTCODE"] = code, ["RETAILER_CD"] = cust["custID"], ["CUSTOMERNAME"] = cust["custName"], ["MOBILE"] = cust["custMobileNo"], ["PINCODE"] = cust["custPincode"],
                            ["AREA_CD"] = cust["strAreaID"], ["BCCDID"] = i["strBccdID"], ["BCMNAME"] = centre?["BCM_NAME"], ["ITM_CD"] = i["strModelID"], ["SERIAL_NUMBER"] = i["strPrSrNo"],
                            ["PROBLEM"] = i["strProb"], ["CALL_TYPE"] = i["strCallInCityOutCity"], ["STATUS"] = centre == null ? "Open" : "Assigned",
                            ["CALL_DT"] = DateTime.Today.ToString("dd-MMM-yyyy"), ["ASSIGN_DT"] = centre == null ? "" : DateTime.Today.ToString("dd-MMM-yyyy"),
                            ["HISTORY"] = new JArray(new JObject { ["UPDATEDATE"] = DateTime.Now, ["HISTORY_REMARK"] = centre == null ? "Complaint registered" : "Complaint registered and assigned to " + centre["BCM_NAME"] })
                        });
                        foreach (var img in i["Pr_Image"])
                            db.Table("sr_complaint_images").Add(new JObject { ["COMPLAINTCODE"] = code, ["ImageTypeID"] = img["ImageTypeID"], ["ImageData"] = img["ImageData"] });
                        codes.Add(code);
                    }
                    return SrResponse(200, "Service Request Created: " + string.Join(", ", codes));
                }
            });

            // Lists the complaints that match every non-empty filter; the list travels as a JSON string in ResponseMessage.
            api.Mvc.MapPost("/ServiceRequest/GetServiceRequest", async (HttpRequest request) =>
            {
                var search = (await Api.Body(request))["Search_Detail"] as JObject ?? new JObject();
                var filters = new Dictionary<string, string> { ["strmobileNo"] = "MOBILE", ["strcomplaintCd"] = "COMPLAINTCODE", ["strstatus"] = "STATUS", ["strpincode"] = "PINCODE", ["strbccdID"] = "BCCDID" }
                    .Where(f => !string.IsNullOrWhiteSpace((string)search[f.Key])).ToList();
                if (filters.Count == 0) return SrResponse(400, "Enter at least one search criteria");
                var list = db.Table("sr_complaints").Where(c => filters.All(f => string.Equals((string)c[f.Value], ((string)search[f.Key]).Trim(), StringComparison.OrdinalIgnoreCase)))
                    .Select(c => new
                    {
                        strcomplaintCd = (string)c["COMPLAINTCODE"], strassignDt = (string)c["ASSIGN_DT"], strstatus = (string)c["STATUS"], strcustName = (string)c["CUSTOMERNAME"],
                        strmobileNo = (string)c["MOBILE"], strpincode = (string)c["PINCODE"], strbccdID = (string)c["BCCDID"], strcallDt = (string)c["CALL_DT"]
                    }).ToList();
                return SrResponse(200, JsonConvert.SerializeObject(list));
            });

            api.Svc.MapGet("/getComplaintDtl/{code}", (string code) =>
            {
                var c = db.Where("sr_complaints", "COMPLAINTCODE", code.Trim()).FirstOrDefault();
                return Api.Json(new
                {
                    getComplaintDtlResult = c == null ? null : new
                    {
                        COMPLAINTCODE = (string)c["COMPLAINTCODE"], CUSTOMERNAME = (string)c["CUSTOMERNAME"], BCCDID = (string)c["BCCDID"], BCMNAME = (string)c["BCMNAME"],
                        ListComplaintHistory = c["HISTORY"]
                    }
                });
            });

            api.Svc.MapPost("/Generate_Complaint_Token", async (HttpRequest request) =>
            {
                var body = await Api.Body(request);
                lock (db.Lock)
                {
                    var row = db.Where("sr_complaint_tokens", "Retailer_Cd", (string)body["Retailer_Cd"]).FirstOrDefault();
                    if (row == null) db.Table("sr_complaint_tokens").Add(row = new JObject { ["Retailer_Cd"] = body["Retailer_Cd"] });
                    row["Token"] = string.IsNullOrEmpty((string)body["Token"]) ? Guid.NewGuid().ToString("N") : body["Token"];
                    row["Status"] = body["Status"];
                    row["Complaint_Code"] = body["Complaint_Code"];
                    return Api.Json(row);
                }
            });

            api.Svc.MapGet("/GetSurveyList", () => Api.Json(db.Table("surveys").Where(Active).ToList()));

            // "Y" while the survey is running and the retailer has not answered it.
            api.Svc.MapGet("/Check_Survey_Status/{ret}/{survey}", (string ret, string survey) =>
            {
                var s = db.Where("surveys", "Survey_Id", survey).FirstOrDefault();
                bool pending = s != null && Active(s) && db.Retailer(ret) != null && !db.Where("survey_responses", "Survey_Id", survey).Any(r => (string)r["RETAILER_CD"] == ret);
                return Api.Json(pending ? "Y" : "N");
            });

            api.Svc.MapGet("/GetSurveyQAData/{survey}", (string survey) =>
            {
                var questions = db.Where("survey_questions", "Survey_Id", survey).ToList();
                var answers = db.Table("survey_answers").Where(a => questions.Any(q => (string)q["Question_Id"] == (string)a["Question_Id"])).OrderBy(a => (string)a["Answer_Number"]).ToList();
                return Api.Json(new
                {
                    QuestionList = questions,
                    QAList = questions.Select(q => new
                    {
                        Survey_Id = survey, Question_Id = (string)q["Question_Id"], Question_nm = (string)q["Question_desc"], Question_Number = (string)q["Question_Number"],
                        AnswerList = answers.Where(a => (string)a["Question_Id"] == (string)q["Question_Id"]).ToList()
                    }),
                    AnswerList = answers
                });
            });

            // "S-..." when saved, "E" for an unknown retailer or survey, "<code>-<message>" when refused.
            api.Svc.MapPost("/SaveSurveyDetails", async (HttpRequest request) =>
            {
                var body = await Api.Body(request);
                string ret = (string)body["Retailer_Cd"], survey = (string)body["Survey_Id"];
                lock (db.Lock)
                {
                    var s = db.Where("surveys", "Survey_Id", survey).FirstOrDefault();
                    if (s == null || db.Retailer(ret) == null) return Api.Json("E");
                    if (!Active(s)) return Api.Json("C-This survey is closed.");
                    if (db.Where("survey_responses", "Survey_Id", survey).Any(r => (string)r["RETAILER_CD"] == ret)) return Api.Json("D-You have already completed this survey.");
                    db.Table("survey_responses").Add(new JObject
                    {
                        ["RETAILER_CD"] = ret, ["Survey_Id"] = survey, ["Dissatisfaction_Remark"] = body["Dissatisfaction_Remark"], ["Dissatisfaction_Reason"] = body["Dissatisfaction_Reason"],
                        ["Question_Id"] = body["Question_Id"], ["Answer_Id"] = body["Answer_Id"],
                        ["SAVED_ON"] = DateTime.Now.ToString("s")
                    });
                    return Api.Json("S-Survey saved");
                }
            });

            api.Svc.MapGet("/Get_Product_Videos/{ret}", (string ret, HttpRequest request) =>
                Api.Json(db.Retailer(ret) == null ? new List<object>() : db.Table("product_videos")
                    .Select(v => (object)new { Product_Id = (string)v["Product_Id"], Product_Desc = (string)v["Product_Desc"], Video_URL = Api.FileUrl(request, "videos/" + v["FILE"]) }).ToList()));
        }
    }
}
