// Stand-in server: the calls for distributor sales orders (DSO service), price list, ledger, sub-stockiest stock and
// collections, inactive-retailer letter, omni-channel declaration and web orders.
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class SalesOrdersCalls
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static DateTime Day(string s) => DateTime.ParseExact(s, "dd-MMM-yyyy", Inv);
        static string Text(DateTime d) => d.ToString("dd-MMM-yyyy", Inv);

        public static void Map(Api api)
        {
            var db = api.Db;

            JObject BeatRow(string cust, string ret) =>
                db.Where("dso_retailers", "Retailer_cd", ret).FirstOrDefault(r => cust == null || (string)r["Cust_cd"] == cust);

            // The rate of the item in the distributor's price list for the retailer's price-list type (RURAL/URBAN/CITY/HILL/DEFAULT).
            double Rate(string cust, string type, string itm)
            {
                var p = db.Where("dso_price_list", "Cust_cd", cust).FirstOrDefault(x => (string)x["SKU_Code"] == itm);
                var field = (type ?? "").ToUpperInvariant() switch { "RURAL" => "RuralRate", "URBAN" => "UrbanRate", "CITY" => "CityRate", "HILL" => "HillRate", "DEFAULT" => "DefaultRate", _ => null };
                return p == null || field == null ? 0 : (double)p[field];
            }

            string Item(string itm, string field) => (string)db.Where("dso_items", "Itm_cd", itm).FirstOrDefault()?[field]
                ?? (string)db.Where("dso_retailer_trend", "Itm_cd", itm).FirstOrDefault()?[field];

            // Orders with their lines, as the reports read them.
            object SalesOrders(IEnumerable<JObject> headers, DateTime from, DateTime to) => headers
                .Where(h => Day((string)h["Ord_dt"]) >= from && Day((string)h["Ord_dt"]) <= to)
                .OrderByDescending(h => (double)h["So_Hdr_id"]).Select(h =>
                {
                    var lines = db.Table("so_dtl").Where(d => (double)d["So_Hdr_id"] == (double)h["So_Hdr_id"]).Select(d => new
                    {
                        So_Hdr_id = (double)d["So_Hdr_id"], Itm_cd = (string)d["Itm_cd"], Itm_nm = Item((string)d["Itm_cd"], "Itm_nm"),
                        Ord_Qty = (double)d["Ord_Qty"], rate = (double)d["rate"], sales_value = (double)d["Ord_Qty"] * (double)d["rate"],
                        dvsn_cd = Item((string)d["Itm_cd"], "Dvsn_nm") ?? "OTHER"
                    }).ToList();
                    var status = (string)h["Status"] switch { "C" => "Pending", "A" => "Approved", "D" => "Dispatched", "X" => "Cancelled", var s => s };
                    return new
                    {
                        Header_data = new
                        {
                            So_Hdr_id = (double)h["So_Hdr_id"], Ord_no = (string)h["Ord_no"], Cust_cd = (string)h["Cust_cd"], Retailer_cd = (string)h["Retailer_cd"],
                            Ord_dt = (string)h["Ord_dt"], Status = status, Ord_Amt = lines.Sum(l => l.sales_value).ToString(Inv), NoOfItems = lines.Count.ToString(),
                            Address = (string)BeatRow(null, (string)h["Retailer_cd"])?["Address"]
                        },
                        Detail_List = lines
                    };
                }).ToList();

            api.Dso.MapGet("/GetOrderDetails/{cust}/{br}/{ret}", (string cust, string br, string ret) =>
            {
                var items = db.Where("dso_items", "Cust_cd", cust).ToList();
                return Api.Json(new
                {
                    ListDSO_ITEM_MASTER = new object[0], ListDSO_ITEM_Retailer_trend = new object[0], ListDSO_ITEM_BEAT_TREND = new object[0], DSO_Beat_trend = new object[0],
                    ListDSO_Focused_Product = new object[0],
                    DSO_Retailer_trend = db.Where("dso_retailer_trend", "Retailer_cd", ret).ToList(),
                    DSO_Distributor_Stock = items,
                    Price_List = db.Where("dso_price_list", "Cust_cd", cust).Select(p => new JObject(p) { ["Distributer_Code"] = cust }).ToList()
                });
            });
            api.Dso.MapGet("/Get_Retailer_Beat_Map/{cust}/{br}/{ret}", (string cust, string br, string ret) =>
                Api.Json(BeatRow(cust, ret) is JObject r ? new[] { r } : new JObject[0]));

            api.Dso.MapPost("/SaveSalesOrder", async (HttpRequest request) =>
            {
                var body = await Api.Body(request);
                var h = (JObject)body["Header_data"];
                var lines = ((JArray)body["Detail_List"] ?? new JArray()).Children<JObject>().ToList();
                string cust = (string)h?["Cust_cd"], ret = (string)h?["Retailer_cd"];
                var beat = BeatRow(cust, ret);
                if (h == null || !db.Where("cust_data", "Retailer_Cd", ret).Any(c => (string)c["Cust_Cd"] == cust))
                    return Api.Json("Retailer is not mapped to this distributor");
                if (lines.Count == 0)
                    return Api.Json("Please enter quantity for at least one item");
                if (lines.Any(l => (double)l["Ord_Qty"] <= 0))
                    return Api.Json("Ordered quantity must be greater than zero");
                lock (db.Lock)
                {
                    var id = db.Table("so_hdr").Select(x => (double)x["So_Hdr_id"]).DefaultIfEmpty(0).Max() + 1;
                    db.Table("so_hdr").Add(new JObject
                    {
                        ["So_Hdr_id"] = id, ["Ord_no"] = "SO/" + id, ["Cust_cd"] = cust, ["Br_cd"] = (string)h["Br_cd"], ["Retailer_cd"] = ret,
                        ["Ord_dt"] = Text(DateTime.Now), ["Status"] = "C", ["Latitude"] = h["Latitude"], ["Logitude"] = h["Logitude"], ["Ip"] = h["Ip"]
                    });
                    foreach (var l in lines)
                        db.Table("so_dtl").Add(new JObject
                        {
                            ["So_Hdr_id"] = id, ["Itm_cd"] = l["Itm_cd"], ["Ord_Qty"] = l["Ord_Qty"],
                            ["rate"] = Rate(cust, (string)beat?["RETAILER_PRICELIST"], (string)l["Itm_cd"])
                        });
                }
                return Api.Json("S");
            });

            api.Dso.MapGet("/GetRetailerSalesOrder/{cust}/{br}/{ret}/{from}/{to}", (string cust, string br, string ret, string from, string to) =>
                Api.Json(SalesOrders(db.Where("so_hdr", "Retailer_cd", ret).Where(h => (string)h["Cust_cd"] == cust), Day(from), Day(to))));
            // A sub-stockiest is the distributor of its retailers: their orders name it as Cust_cd.
            api.Dso.MapGet("/GetSubStockiestSalesOrder/{cust}/{br}/{ret}/{from}/{to}", (string cust, string br, string ret, string from, string to) =>
                Api.Json(SalesOrders(db.Where("so_hdr", "Cust_cd", ret), Day(from), Day(to))));
            api.Dso.MapGet("/GetSubStockiestCollection/{cust}/{br}/{ret}/{from}/{to}", (string cust, string br, string ret, string from, string to) =>
                Api.Json(db.Where("ss_collections", "Substockiest_cd", ret)
                    .Where(c => Day((string)c["rcpt_dt"]) >= Day(from) && Day((string)c["rcpt_dt"]) <= Day(to)).ToList()));

            api.Dso.MapGet("/Get_OS_Summary_Data/{cust}/{ret}/{br}", (string cust, string ret, string br) =>
            {
                var docs = db.Where("os_docs", "Retailer_cd", ret).Where(d => (string)d["Cust_cd"] == cust).ToList();
                var lastPay = db.Where("dso_payments", "Retailer_cd", ret).Where(p => (string)p["Cust_cd"] == cust).OrderBy(p => Day((string)p["Pay_dt"])).LastOrDefault();
                var lastSo = db.Where("so_hdr", "Retailer_cd", ret).Where(h => (string)h["Cust_cd"] == cust && (string)h["Status"] != "X").OrderBy(h => (double)h["So_Hdr_id"]).LastOrDefault();
                return Api.Json(new
                {
                    OS_Data = new
                    {
                        DSO_Cd = cust, Retailer_cd = ret, Total_OS = docs.Sum(d => (double)d["os_amt"]),
                        Overdue_amt = docs.Where(d => Day((string)d["due_dt"]) < DateTime.Today).Sum(d => (double)d["os_amt"]),
                        Last_payment_amt = (double?)lastPay?["Amount"] ?? 0, Last_payment_dt = (string)lastPay?["Pay_dt"]
                    },
                    Order_data = new
                    {
                        Retailer_cd = ret, Last_so_dt = (string)lastSo?["Ord_dt"],
                        Last_so_amt = lastSo == null ? 0 : db.Table("so_dtl").Where(d => (double)d["So_Hdr_id"] == (double)lastSo["So_Hdr_id"]).Sum(d => (double)d["Ord_Qty"] * (double)d["rate"])
                    },
                    OS_Detail = docs.Select(d => new
                    {
                        DSO_CD = cust, Retailer_cd = ret, doc_type = (string)d["doc_type"], doc_no = (string)d["doc_no"], doc_dt = (string)d["doc_dt"],
                        os_amt = (double)d["os_amt"], due_dt = (string)d["due_dt"], ElapsedDays = (DateTime.Today - Day((string)d["doc_dt"])).Days
                    }),
                    PDC_Detail = db.Where("pdc", "Retailer_cd", ret).Where(p => (string)p["Cust_cd"] == cust).ToList()
                });
            });

            // The price list attached to the retailer, with its RLP for the retailer's price-list type.
            api.Svc.MapGet("/getPriceList/{ret}", (string ret) =>
            {
                var beat = BeatRow(null, ret);
                if (beat == null) return Api.Json(new object[0]);
                string cust = (string)beat["Cust_cd"], type = (string)beat["RETAILER_PRICELIST"];
                return Api.Json(db.Where("dso_price_list", "Cust_cd", cust).Select(p => new
                {
                    PRICE_LST_NM = (string)p["Price_List_Name"] + " (" + type + ")", itm_nm = Item((string)p["SKU_Code"], "Itm_nm"),
                    RLP = Rate(cust, type, (string)p["SKU_Code"]).ToString(Inv),
                    MRP = Item((string)p["SKU_Code"], "MRP") ?? "0",
                    cust_Cd = cust
                }).ToList());
            });

            // Sub-stockiest stock: the items of a division with the current count; productList holds the items of no listed division (tab OTHER).
            string[] divisions = { "010", "004", "005", "001", "007" };
            api.Svc.MapGet("/GetStocks_Substockiest/{ret}/{tally}/{dvsn}", (string ret, string tally, string dvsn) =>
            {
                if (!db.Where("substockiests", "RETAILER_CD", ret).Any(s => (string)s["TALLY_RETAILER_CD"] == tally))
                    return Api.Json(new { stockList = new object[0], productList = new object[0] });
                object Row(JObject i) => new
                {
                    itm_cd = (string)i["itm_cd"], itm_nm = (string)i["itm_nm"], pg = (string)i["pg"], obritia_retailer_cd = ret,
                    stock = (string)db.Where("ss_stock", "obritia_retailer_cd", ret).FirstOrDefault(s => (string)s["itm_cd"] == (string)i["itm_cd"])?["stock"] ?? "0"
                };
                return Api.Json(new
                {
                    stockList = db.Where("ss_items", "pg", dvsn).Select(Row).ToList(),
                    productList = db.Table("ss_items").Where(i => !divisions.Contains((string)i["pg"])).Select(Row).ToList()
                });
            });
            api.Svc.MapPost("/SaveSubstockiest", async (HttpRequest request) =>
            {
                var rows = JArray.Parse(await new StreamReader(request.Body).ReadToEndAsync()).Children<JObject>().ToList();
                var bad = rows.FirstOrDefault(r => !int.TryParse((string)r["stock"], NumberStyles.None, Inv, out _));
                if (bad != null) return Api.Json("Invalid stock " + (string)bad["stock"] + " for " + (string)bad["itm_nm"]);
                if (rows.Any(r => !db.Where("substockiests", "RETAILER_CD", (string)r["obritia_retailer_cd"]).Any()))
                    return Api.Json("Not a sub-stockiest");
                lock (db.Lock)
                    foreach (var r in rows)
                    {
                        var s = db.Where("ss_stock", "obritia_retailer_cd", (string)r["obritia_retailer_cd"]).FirstOrDefault(x => (string)x["itm_cd"] == (string)r["itm_cd"]);
                        if (s == null) db.Table("ss_stock").Add(s = new JObject { ["obritia_retailer_cd"] = r["obritia_retailer_cd"], ["itm_cd"] = r["itm_cd"] });
                        s["stock"] = int.Parse((string)r["stock"], Inv).ToString();
                    }
                return Api.Json("Success");
            });

            // Inactive-retailer letter (the letters are SignInCalls' table; HomeClubCalls tells whether one is unread): Done marks it read.
            JObject Letter(string ret) => db.Where("inactive_letters", "RETAILER_CD", ret).LastOrDefault();
            api.Svc.MapGet("/SaveInactiveRetDraftDetail/{ret}", (string ret) =>
            {
                var l = Letter(ret);
                if (l == null) return Api.Json("No letter found");
                lock (db.Lock) { l["Draft_Read_Flag"] = "Y"; l["Draft_Read_Dt"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm", Inv); }
                return Api.Json("Success");
            });

            // Omni-channel e-declaration: STATUS "Y" pending, "A" accepted, "L" not eligible.
            JObject Decl(string ret) => db.Where("omni_declarations", "RETAILER_CD", ret).FirstOrDefault();
            api.Svc.MapGet("/Get_BRILEREL_Omni_Declaration/{ret}", (string ret) =>
                Api.Json(new { RETAILER_CD = ret, BR_CD = (string)Decl(ret)?["BR_CD"], STATUS = (string)Decl(ret)?["STATUS"] ?? "L" }));
            api.Svc.MapGet("/Save_BRILEREL_Omni_declaration_OTP/{ret}", (string ret) =>
            {
                var d = Decl(ret);
                if ((string)d?["STATUS"] != "Y") return Api.Json("E-Not eligible for the declaration");
                var otp = db.NewOtp().Substring(0, 4);
                lock (db.Lock) d["OTP"] = otp;
                db.Send((string)db.Retailer(ret)?["MOBILE_NO"], "Your OTP for the omni channel e-declaration is " + otp);
                return Api.Json("S-" + otp);
            });
            api.Svc.MapGet("/SaveOmniDeclarationData/{ret}", (string ret) =>
            {
                var d = Decl(ret);
                if ((string)d?["STATUS"] != "Y" || d["OTP"] == null) return Api.Json("Please request an OTP first");
                lock (db.Lock) { d["STATUS"] = "A"; d["ACCEPTED_DT"] = DateTime.Now.ToString("dd-MMM-yyyy HH:mm", Inv); }
                return Api.Json("S");
            });

            // Web orders: State "P" to deliver, "D" delivered, "C" cancelled; a pending order past its SLA is cancelled.
            string State(JObject o) => (string)o["State"] == "P" && DateTime.ParseExact((string)o["SLA_Date"], "dd-MMM-yyyy h:mm tt", Inv) < DateTime.Now ? "C" : (string)o["State"];
            bool HasCopy(JObject o) => !string.IsNullOrEmpty((string)o["invoice_doc_url"]);
            object Listed(JObject o, string code, string status) => new
            {
                Order_number = (string)o["Order_id"] + "/" + (string)o["Order_Dt"], Order_Dt = (string)o["Order_Dt"], Order_Amt = (string)o["Order_Amt"],
                Delivery_Pincode = (string)o["Delivery_Pincode"], Area = (string)o["Area"], SLA_Date = (string)o["SLA_Date"], Gstn_Number = (string)o["Gstn_Number"],
                Order_Status = code, Status = status
            };
            object Orders(string ret, string status, Func<JObject, (string code, string text)> classify) =>
                db.Where("omni_orders", "RETAILER_CD", ret).Select(o => (o, c: classify(o))).Where(x => status == "0" || x.c.code == status)
                    .Select(x => Listed(x.o, x.c.code, x.c.text)).ToList();
            api.Svc.MapGet("/GetOmniOrderList/{ret}/{status}", (string ret, string status) =>
                Api.Json(Orders(ret, status, o => State(o) switch { "P" => ("A", "Pending for Delivery"), "C" => ("C", "Cancelled"), _ => ("D", "Delivered") })));
            api.Svc.MapGet("/GetEditOmniOrderList/{ret}/{status}", (string ret, string status) =>
                Api.Json(Orders(ret, status, o => State(o) switch
                {
                    "P" => ("E", "Open - Assigned to You"), "C" => ("C", "Cancelled"),
                    _ => HasCopy(o) ? ("D", "Delivered") : ("A", "Delivered - Invoice copy pending")
                })));
            api.Svc.MapGet("/GetOmniOrderDetails/{ret}/{id}/{pincode}", (string ret, string id, string pincode) =>
            {
                var o = db.Where("omni_orders", "Order_id", id).FirstOrDefault(x => (string)x["RETAILER_CD"] == ret && (string)x["Delivery_Pincode"] == pincode);
                if (o == null) return Api.Json(null);
                return Api.Json(new
                {
                    Order_Hdr = new
                    {
                        order_number = (string)o["Order_id"], order_dt = (string)o["Order_Dt"], order_amt = (string)o["Order_Amt"], consumer_nm = (string)o["consumer_nm"],
                        mobile_number = (string)o["mobile_number"], full_address = (string)o["full_address"], pincode = (string)o["Delivery_Pincode"],
                        gstn_number = (string)o["Gstn_Number"], company_name = (string)o["company_name"], invoice_no = (string)o["invoice_no"],
                        invoice_dt = (string)o["invoice_dt"], invoice_doc_url = (string)o["invoice_doc_url"], invoice_doc_name = (string)o["invoice_doc_name"]
                    },
                    Order_Dtl = db.Where("omni_order_items", "Order_id", id).ToList(),
                    OTP_Details = new { Order_Number = id, OTP = (string)o["OTP"] },
                    Retailer_Details = db.Where("cust_data", "Retailer_Cd", ret).FirstOrDefault()
                });
            });

            IResult Reply(bool success, string message) => Api.Json(new { success, message });
            api.Dms.MapPost("/OmniChannel/RegenerateOrderOTP", async (HttpRequest request) =>
            {
                var b = await Api.Body(request);
                var o = db.Where("omni_orders", "Order_id", (string)b["Input2"]).FirstOrDefault(x =>
                    db.Where("cust_data", "Retailer_Cd", (string)x["RETAILER_CD"]).Any(c => (string)c["Cust_Cd"] == (string)b["Input1"]));
                if (o == null) return Reply(false, "E-Order not found");
                if (State(o) != "P") return Reply(false, "E-Order is not pending for delivery");
                var otp = db.NewOtp().Substring(0, 4);
                lock (db.Lock) o["OTP"] = otp;
                db.Send((string)o["mobile_number"], "Secret code for the delivery of your order " + (string)o["Order_id"] + " is " + otp);
                return Reply(true, "S-" + otp);
            });
            api.Dms.MapPost("/OmniChannel/SaveOmniOrder", async (HttpRequest request) =>
            {
                var b = await Api.Body(request);
                var o = db.Where("omni_orders", "Order_id", (string)b["Input1"]).FirstOrDefault();
                if (o == null) return Reply(false, "Order not found");
                if ((string)b["Input10"] == "Save")
                {
                    if (State(o) != "P") return Reply(false, "Order is not pending for delivery");
                    if (string.IsNullOrWhiteSpace((string)b["Input4"])) return Reply(false, "Invoice number cannot be blank");
                    lock (db.Lock)
                    {
                        o["State"] = "D"; o["invoice_no"] = b["Input4"]; o["invoice_dt"] = b["Input7"]; o["delivered_on"] = b["Input3"];
                        o["invoice_doc_name"] = b["Input8"]; o["invoice_doc_url"] = b["Input9"];
                    }
                    return Reply(true, "Success");
                }
                if (State(o) != "D") return Reply(false, "Order is not delivered yet");
                if (string.IsNullOrWhiteSpace((string)b["Input9"])) return Reply(false, "Invoice copy is not uploaded");
                lock (db.Lock) { o["invoice_doc_name"] = b["Input8"]; o["invoice_doc_url"] = b["Input9"]; }
                return Reply(true, "Success");
            });
        }
    }
}
