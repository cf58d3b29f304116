// Stand-in server: the calls for rewards catalogue, cart and gift redemption, earned points, weekly update,
// product catalogues and focused products.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using static StandInServer.Api;

namespace StandInServer
{
    /// <summary>
    /// Works points out again on each request instead of storing a balance: purchases fall into
    /// 28-day cycles by DAYS_AGO, and each cycle earns one point per 100 of value, the range and
    /// frequency bonuses from HomeClubCalls, and any cycle_points credits. The balance is these
    /// earnings plus the opening points, minus the line totals of every order that is neither the
    /// cart nor cancelled. The cart is the redemption header with STATUS "C", and adding to it or
    /// changing a quantity is refused if the cart would exceed the balance. Checkout needs the
    /// cart's latest checkout OTP, unused and under 10 minutes old. It then marks the cart "Placed"
    /// with the address and a history row, and the order can be cancelled while it stays "Placed".
    /// </summary>
    public static class RewardsCalls
    {
        static string Date(DateTime d) => d.ToString("dd-MMM-yyyy");
        /// <summary>Whether a purchase (DAYS_AGO) falls in the current financial-year quarter.</summary>
        public static bool InQuarter(JObject p) => (int)p["DAYS_AGO"] < 92 && HomeClubCalls.FyQuarter(DateTime.Today.AddDays(-(int)p["DAYS_AGO"])) == HomeClubCalls.FyQuarter(DateTime.Today);

        public static void Map(Api api)
        {
            var db = api.Db;
            JObject Gift(string itm) => db.Where("gifts", "ITM_CD", itm).FirstOrDefault();
            JObject Gifted(JObject g, HttpRequest request)
            {
                var reply = (JObject)g.DeepClone();
                reply["ITM_IMG"] = Api.FileUrl(request, "gifts/" + g["ITM_IMG"]);
                return reply;
            }
            // Redemption headers: STATUS "C" is the open cart; a placed order is "Placed", then "Dispatched" or "Cancelled".
            IEnumerable<JObject> Orders(string ret) => db.Where("redemptions", "RETAILER_CD", ret);
            JObject Cart(string ret) => Orders(ret).FirstOrDefault(h => (string)h["STATUS"] == "C");
            List<JObject> Lines(string hdr) => db.Where("redemption_lines", "REDEMPTION_HDR_ID", hdr).ToList();
            decimal Total(string hdr) => Lines(hdr).Sum(l => Num(l["TOTAL_PT"]));
            string NextId(string table, string field) => (db.Table(table).Select(r => (int)Num(r[field])).DefaultIfEmpty(0).Max() + 1).ToString();
            void History(string hdr, string status, string remarks) =>
                db.Table("redemption_history").Add(new JObject { ["REDEMPTION_HDR_ID"] = hdr, ["Histdate"] = Date(DateTime.Today), ["status"] = status, ["ReMarks"] = remarks });

            // The running cycle is the 28 days ending today (as in HomeClubCalls); cycle k holds the purchases of DAYS_AGO 28k..28k+27.
            DateTime Start(int k) => DateTime.Today.AddDays(-28 * k - 27);
            int CycleOf(string id) => Enumerable.Range(0, 60).FirstOrDefault(k => Start(k).ToString("yyyyMMdd") == id, -1);
            List<JObject> Bought(string ret, int k, string dvsn) => db.Where("cycle_purchases", "RETAILER_CD", ret)
                .Where(p => (int)p["DAYS_AGO"] / 28 == k && (dvsn == "-1" || (string)p["DVSN_CD"] == dvsn)).ToList();
            int Cycles(string ret) => db.Where("cycle_purchases", "RETAILER_CD", ret).Select(p => (int)p["DAYS_AGO"] / 28 + 1).DefaultIfEmpty(1).Max();
            // The other points credited in a cycle (cycle_points rows: RMA, CONSUMER, BONUS, LOYALTY, CONSISTENT, SCHEME, SPECIAL); not by division.
            List<JObject> Credits(string ret, int k, string dvsn) => dvsn != "-1" ? new List<JObject>() : db.Where("cycle_points", "RETAILER_CD", ret)
                .Where(c => (int)c["DAYS_AGO"] / 28 == k).ToList();
            // Points of a cycle: one per 100 of each purchase, plus the range (SKUs) and frequency (purchase days) bonus of the retailer's club,
            // plus the other points credited.
            (decimal value, decimal basic, int skus, int days, string rangePer, string frqPer, decimal extra, decimal frq, decimal total) Points(string ret, int k, string dvsn)
            {
                var bought = Bought(ret, k, dvsn);
                decimal basic = bought.Sum(p => Math.Floor(Num(p["VALUE"]) / 100));
                int skus = bought.Select(p => (string)p["ITM_CD"]).Distinct().Count(), days = bought.Select(p => (int)p["DAYS_AGO"]).Distinct().Count();
                string rangePer = HomeClubCalls.Bonus(ret, "RANGE", skus), frqPer = HomeClubCalls.Bonus(ret, "FREQUENCY", days);
                decimal extra = Math.Floor(basic * Num(rangePer.TrimEnd('%')) / 100), frq = Math.Floor(basic * Num(frqPer.TrimEnd('%')) / 100);
                return (bought.Sum(p => Num(p["VALUE"])), basic, skus, days, rangePer, frqPer, extra, frq, basic + extra + frq + Credits(ret, k, dvsn).Sum(c => Num(c["POINTS"])));
            }
            // Consecutive cycles with purchases, ending with cycle k.
            int Consistent(string ret, int k) => Enumerable.Range(k, Math.Max(Cycles(ret) - k, 0)).TakeWhile(c => Bought(ret, c, "-1").Count > 0).Count();
            JObject Opening(string ret) => db.Where("points_opening", "RETAILER_CD", ret).FirstOrDefault();
            // Earned: the opening points plus the points of every cycle; the orders placed (not cancelled) spend them.
            decimal Earned(string ret, int fromCycle = 0) => Num(Opening(ret)?["POINTS"]) + Enumerable.Range(fromCycle, Math.Max(Cycles(ret) - fromCycle, 0)).Sum(k => Points(ret, k, "-1").total);
            decimal Redeemed(string ret, Func<JObject, bool> when = null) => Orders(ret).Where(h => (string)h["STATUS"] != "C" && (string)h["STATUS"] != "Cancelled" && (when == null || when(h)))
                .Sum(h => Total((string)h["REDEMPTION_HDR_ID"]));
            decimal Balance(string ret) => Earned(ret) - Redeemed(ret);
            int DaysAgo(JObject h) => (DateTime.Today - DateTime.Parse((string)h["REDEMPTION_DT"])).Days;
            List<JObject> Claimed(string ret) => Orders(ret).Where(h => (string)h["STATUS"] != "Cancelled")
                .SelectMany(h => Lines((string)h["REDEMPTION_HDR_ID"])).Select(l => Gift((string)l["ITM_CD"])).Where(g => (string)g?["ITM_TYPE"] == "INTL").ToList();
            JObject Address(string ret)
            {
                var r = db.Retailer(ret);
                var k = db.Where("kyc_master", "RETAILER_CD", ret).FirstOrDefault();
                return new JObject
                {
                    ["ADDRESS1"] = k?["ADDRESS1"] ?? r["ADDRESS"], ["CITY"] = k?["CITY"] ?? r["CITY"], ["STATE"] = k?["STATE"] ?? r["STATE"],
                    ["PINCODE"] = k?["PINCODE"] ?? r["PIN_CODE"], ["COUNTRY"] = "India", ["CONTACT_PERSON"] = k?["CONTACT_PERSON"] ?? r["RETAILER_NM"], ["CONTACT_MOBILE_NO"] = r["MOBILE_NO"]
                };
            }
            object Rejected(string msg) => new[] { new { REDEMPTION_HDR_ID = msg, REDEMPTION_DTL_ID = "-1", ALERTMSG = "" } };
            List<JObject> CartLines(string hdr, HttpRequest request) => Lines(hdr).Select(l =>
            {
                var g = Gift((string)l["ITM_CD"]);
                var row = (JObject)l.DeepClone();
                row["ITM_NM"] = g["ITM_NM"]; row["ITM_DESC"] = g["ITM_DESC"]; row["ITM_IMG"] = Api.FileUrl(request, "gifts/" + g["ITM_IMG"]); row["ITM_TYPE"] = g["ITM_TYPE"];
                row["ShowOneTime"] = (string)g["ITM_TYPE"] == "INTL";
                row["IsOneTimeGift"] = (string)g["ITM_TYPE"] == "INTL" ? "One time gift" : "";
                return row;
            }).ToList();

            // Gift catalogue
            api.Svc.MapGet("/GET_BRILEREL_GIFT_MASTER/{ret}/{type}", (string ret, string type, HttpRequest request) =>
                Api.Json(db.Retailer(ret) == null ? new List<JObject>() : db.Where("gifts", "ITM_TYPE", type).Where(g => (string)g["STATUS"] == "A")
                    .OrderBy(g => Num(g["DISPLAY_SEQ"])).Select(g => Gifted(g, request)).ToList()));
            api.Svc.MapGet("/GET_BRILEREL_INTL_TOUR_GIFTS_MASTER/{ret}", (string ret, HttpRequest request) =>
                Api.Json(db.Retailer(ret) == null ? new List<JObject>() : db.Where("gifts", "ITM_TYPE", "INTL").Where(g => (string)g["STATUS"] == "A")
                    .OrderBy(g => Num(g["DISPLAY_SEQ"])).Select(g => Gifted(g, request)).ToList()));
            api.Svc.MapGet("/GET_BRILEREL_GIFT_SUP_IMG/{itm}", (string itm, HttpRequest request) =>
                Api.Json(db.Where("gift_images", "ITM_CD", itm).OrderBy(i => Num(i["DISPLAY_SEQ"])).Select(i =>
                { var r = (JObject)i.DeepClone(); r["SUP_IMG"] = Api.FileUrl(request, "gifts/" + i["SUP_IMG"]); return r; }).ToList()));
            api.Svc.MapGet("/get_gift_dtls/{itm}", (string itm) => Api.Json(db.Where("gifts", "ITM_CD", itm).ToList()));
            api.Svc.MapGet("/VERIFY_ONE_TIME_GIFTS_CLAIMED/{ret}", (string ret) => Api.Json(Claimed(ret)));
            api.Svc.MapGet("/GET_CUMULATIVE_POINTS/{ret}", (string ret) => Api.Json(Earned(ret).ToString()));
            api.Svc.MapGet("/GetWalletPointsData/{ret}", (string ret) => Api.Json(Balance(ret).ToString()));
            api.Svc.MapGet("/GetWalletPointsDataV2/{ret}", (string ret) => Api.Json(new { Output1 = Balance(ret).ToString(), Output2 = Earned(ret).ToString() }));

            // Cart
            api.Svc.MapGet("/Check_Cart_Itm_Available/{ret}/{itm}/{br}", (string ret, string itm, string br) =>
            {
                var line = Cart(ret) is JObject c ? Lines((string)c["REDEMPTION_HDR_ID"]).FirstOrDefault(l => (string)l["ITM_CD"] == itm) : null;
                return Api.Json(new[] { new { REDEMPTION_HDR_ID = (string)line?["REDEMPTION_HDR_ID"] ?? "", REDEMPTION_DTL_ID = (string)line?["REDEMPTION_DTL_ID"] ?? "", ALERTMSG = line == null ? "N" : "Y" } });
            });
            api.Svc.MapGet("/PROC_ADD_TO_CARTV2/{ret}/{action}/{earned}/{itm}/{qty}/{hdr}/{dtl}/{imei}", (string ret, string itm, string qty) =>
            {
                lock (db.Lock)
                {
                    var g = Gift(itm);
                    int n = int.TryParse(qty, out var q) ? q : 0;
                    if (db.Retailer(ret) == null || g == null || (string)g["STATUS"] != "A") return Api.Json(Rejected("This gift is not available"));
                    if (n < 1) return Api.Json(Rejected("Invalid quantity"));
                    if ((string)g["ITM_TYPE"] == "INTL" && Claimed(ret).Any(c => (string)c["ITM_CD"] == itm)) return Api.Json(Rejected("This one time gift is already claimed"));
                    if ((string)g["ITM_TYPE"] == "INTL" && Earned(ret) < Num(g["POINTS"])) return Api.Json(Rejected("You are not yet eligible for this gift"));
                    var cart = Cart(ret);
                    if (Balance(ret) < (cart == null ? 0 : Total((string)cart["REDEMPTION_HDR_ID"])) + n * Num(g["POINTS"])) return Api.Json(Rejected("Insufficient points"));
                    if (cart == null)
                        db.Table("redemptions").Add(cart = new JObject { ["REDEMPTION_HDR_ID"] = NextId("redemptions", "REDEMPTION_HDR_ID"), ["RETAILER_CD"] = ret, ["STATUS"] = "C", ["REDEMPTION_DT"] = "" });
                    var hdr = (string)cart["REDEMPTION_HDR_ID"];
                    var line = Lines(hdr).FirstOrDefault(l => (string)l["ITM_CD"] == itm);
                    if (line == null)
                        db.Table("redemption_lines").Add(line = new JObject { ["REDEMPTION_HDR_ID"] = hdr, ["REDEMPTION_DTL_ID"] = NextId("redemption_lines", "REDEMPTION_DTL_ID"), ["ITM_CD"] = itm, ["QTY"] = "0", ["PER_UNIT_PT"] = (string)g["POINTS"] });
                    line["QTY"] = ((int)Num(line["QTY"]) + n).ToString();
                    line["TOTAL_PT"] = (Num(line["QTY"]) * Num(g["POINTS"])).ToString();
                    return Api.Json(new[] { line });
                }
            });
            api.Svc.MapGet("/Get_retailer_cart_dtls/{ret}", (string ret, HttpRequest request) => Api.Json(Cart(ret) is JObject c ? CartLines((string)c["REDEMPTION_HDR_ID"], request) : new List<JObject>()));
            api.Svc.MapGet("/Delete_Cart_item/{ret}/{hdr}/{dtl}", (string ret, string hdr, string dtl) =>
            {
                lock (db.Lock)
                    return Api.Json((string)Cart(ret)?["REDEMPTION_HDR_ID"] == hdr && db.Table("redemption_lines").RemoveAll(l => (string)l["REDEMPTION_HDR_ID"] == hdr && (string)l["REDEMPTION_DTL_ID"] == dtl) > 0
                        ? "Success" : "Item not found in the cart");
            });
            // The client sends its own total; the server keeps QTY x PER_UNIT_PT, and refuses a quantity below 1 or a cart over the balance.
            api.Svc.MapGet("/Update_Cart_item/{hdr}/{dtl}/{itm}/{qty}/{total}/{ret}/{br}", (string hdr, string dtl, string qty, string ret) =>
            {
                lock (db.Lock)
                {
                    var line = (string)Cart(ret)?["REDEMPTION_HDR_ID"] == hdr ? Lines(hdr).FirstOrDefault(l => (string)l["REDEMPTION_DTL_ID"] == dtl) : null;
                    if (line == null) return Api.Json("Item not found in the cart");
                    if (!int.TryParse(qty, out var n) || n < 1) return Api.Json("Quantity must be at least 1");
                    var total = n * Num(line["PER_UNIT_PT"]);
                    if (Total(hdr) - Num(line["TOTAL_PT"]) + total > Balance(ret)) return Api.Json("Insufficient points");
                    line["QTY"] = n.ToString();
                    line["TOTAL_PT"] = total.ToString();
                    return Api.Json("Success");
                }
            });

            // Address and checkout
            // The picker's "-1" entry, then one type for each address GET_RTLR_PERSONAL_INFO gives (the registered one).
            api.Svc.MapGet("/Get_Address_Type/{ret}", (string ret) => Api.Json(db.Table("address_types")
                .Where(t => (string)t["AddressTypeId"] == "-1" || db.Retailer(ret) != null && (string)t["AddressTypeId"] == "1").ToList()));
            api.Svc.MapGet("/GET_RTLR_PERSONAL_INFO/{ret}", (string ret) =>
            {
                var r = db.Retailer(ret);
                if (r == null) return Api.Json(new List<object>());
                var a = Address(ret);
                return Api.Json(new[] { new
                {
                    obritia_retailer_cd = ret, Retailer_nm = (string)r["RETAILER_NM"], MOBILE = (string)r["MOBILE_NO"], email = (string)r["EMAIL"],
                    Address = (string)a["ADDRESS1"], city = (string)a["CITY"], pincode = (string)a["PINCODE"], STATE = (string)a["STATE"], Contact_person = (string)a["CONTACT_PERSON"]
                } });
            });
            api.Svc.MapGet("/Insert_Checkout_OTP/{ret}/{hdr}/{device}", (string ret, string hdr) =>
            {
                lock (db.Lock)
                {
                    if ((string)Cart(ret)?["REDEMPTION_HDR_ID"] != hdr || Lines(hdr).Count == 0) return Api.Json(new List<object>());
                    var mobile = (string)db.Retailer(ret)["MOBILE_NO"];
                    var row = new JObject
                    {
                        ["SR_NO"] = NextId("checkout_otps", "SR_NO"), ["REDEMPTION_HDR_ID"] = hdr, ["MOBILE_NO"] = mobile, ["OTP"] = db.NewOtp(),
                        ["CREATION_DT"] = DateTime.Now.ToString("o"), ["STATUS"] = "N"
                    };
                    db.Table("checkout_otps").Add(row);
                    db.Send(mobile, "Your OTP for the gift redemption is " + row["OTP"]);
                    return Api.Json(new[] { row });
                }
            });
            // Only the latest OTP of the cart counts, once, within 10 minutes; the order spends the points of its lines.
            api.Svc.MapGet("/Proc_Checkout/{hdr}/{ret}/{otp}", (string hdr, string ret, string otp) =>
            {
                lock (db.Lock)
                {
                    var sent = db.Where("checkout_otps", "REDEMPTION_HDR_ID", hdr).LastOrDefault();
                    if ((string)Cart(ret)?["REDEMPTION_HDR_ID"] != hdr || sent == null || (string)sent["STATUS"] != "N" || (string)sent["OTP"] != otp
                        || DateTime.Now - DateTime.Parse((string)sent["CREATION_DT"]) > TimeSpan.FromMinutes(10))
                        return Api.Json(new[] { "F", "Invalid OTP" });
                    if (Total(hdr) > Balance(ret)) return Api.Json(new[] { "F", "Insufficient points" });
                    sent["STATUS"] = "U";
                    var order = Cart(ret);
                    order.Merge(Address(ret));
                    order["STATUS"] = "Placed";
                    order["REDEMPTION_DT"] = Date(DateTime.Today);
                    History(hdr, "Placed", "Order placed");
                    return Api.Json(new[] { "S", hdr });
                }
            });

            // Orders and tracking
            JObject Order(string ret, string hdr) => Orders(ret).FirstOrDefault(h => (string)h["REDEMPTION_HDR_ID"] == hdr && (string)h["STATUS"] != "C");
            api.Svc.MapGet("/fillHeader/{ret}/{hdr}", (string ret, string hdr) => Api.Json(Order(ret, hdr) is JObject o ? new[] { o } : new JObject[0]));
            api.Svc.MapGet("/fillDetail/{ret}/{hdr}", (string ret, string hdr, HttpRequest request) => Api.Json(Order(ret, hdr) != null ? CartLines(hdr, request) : new List<JObject>()));
            api.Svc.MapGet("/fillTrackGiftsHist/{ret}/{hdr}", (string ret, string hdr) =>
                Api.Json(Order(ret, hdr) != null ? db.Where("redemption_history", "REDEMPTION_HDR_ID", hdr).ToList() : new List<JObject>()));
            api.Svc.MapGet("/fillDetailsTrackGifts/{ret}", (string ret) => Api.Json(Orders(ret).Where(h => (string)h["STATUS"] != "C")
                .OrderByDescending(h => (int)Num(h["REDEMPTION_HDR_ID"])).Select(h => new
                {
                    OBRITIA_RETAILER_CD = ret, RETAILER_CD = ret, RETAILER_NM = (string)db.Retailer(ret)["RETAILER_NM"], REDEMPTION_HDR_ID = (string)h["REDEMPTION_HDR_ID"],
                    REDEMPTION_DT = (string)h["REDEMPTION_DT"], TOTAL_PT = Total((string)h["REDEMPTION_HDR_ID"]).ToString(),
                    ISVALIDFORCANCEL = (string)h["STATUS"] == "Placed" ? "Y" : ""
                }).ToList()));
            // An order can be cancelled until it is dispatched; its points then count again.
            api.Svc.MapGet("/Cancel_Gift/{hdr}/{ret}", (string hdr, string ret) =>
            {
                lock (db.Lock)
                {
                    var o = Order(ret, hdr);
                    if (o == null) return Api.Json("Gift order not found");
                    if ((string)o["STATUS"] != "Placed") return Api.Json("This gift order can no longer be cancelled");
                    o["STATUS"] = "Cancelled";
                    History(hdr, "Cancelled", "Cancelled by retailer, " + Total(hdr) + " points returned");
                    return Api.Json("Success");
                }
            });

            // Earned points: the cycles (the running one first), and a cycle's statement for a division ("-1" all).
            api.Svc.MapGet("/Get_Cycle_data/{ret}", (string ret) => Api.Json(Enumerable.Range(0, Math.Max(Cycles(ret), 2))
                .Select(k => new { TEXT = Date(Start(k)) + " to " + Date(Start(k).AddDays(27)), VALUE = Start(k).ToString("yyyyMMdd") }).ToList()));
            api.Svc.MapGet("/GET_EARNED_POINTSV5/{ret}/{dvsn}/{cycle}", (string ret, string dvsn, string cycle) =>
            {
                int k = CycleOf(cycle);
                if (db.Retailer(ret) == null || k < 0) return Api.Json(new List<object>());
                var p = Points(ret, k, dvsn);
                DateTime end = Start(k).AddDays(27);
                decimal redeemedIn = Redeemed(ret, h => DaysAgo(h) / 28 == k), redeemedTo = Redeemed(ret, h => DaysAgo(h) / 28 >= k);
                string S(decimal v) => v.ToString();
                var credits = Credits(ret, k, dvsn);
                IEnumerable<JObject> Of(string type) => credits.Where(c => (string)c["TYPE"] == type);
                string Credit(string type, string field = "POINTS") => S(Of(type).Sum(c => Num(c[field])));
                return Api.Json(new[] { new
                {
                    OBRITIA_RETAILER_CD = ret, CYCLE_ID = cycle, CYCLE_START_DT = Date(Start(k)), CYCLE_END_DT = Date(end),
                    SLS_VALUE = S(p.value), SLS_PT = S(p.basic), BASIC_EARNED_PT = S(p.basic), SKU_COUNT = p.skus.ToString(), NET_SKU_COUNT = p.skus.ToString(),
                    MULTIPLIER_PER = p.rangePer, EXTRA_EARNED_PTS = S(p.extra), BILLING_FREQUENCY = p.days.ToString(), FRQ_MULTIPLIER_PER = p.frqPer, FRQ_PTS = S(p.frq),
                    TOTAL_PTS = S(p.total), POINTS_REDEEMED_IN_CYCLE = S(redeemedIn), CUMULATIVE_POINTS_EARNED = S(Earned(ret, k)), CUMULATIVE_POINTS_REDEEMED = S(redeemedTo),
                    CLOSING_POINT_CYCLE = S(Earned(ret, k) - redeemedTo),
                    CUMM_SLS_VALUE = S(Num(Opening(ret)?["SLS_VALUE"]) + db.Where("cycle_purchases", "RETAILER_CD", ret).Where(x => (int)x["DAYS_AGO"] / 28 >= k).Sum(x => Num(x["VALUE"]))),
                    RMA_EARNED_PT = Credit("RMA"), QTY_CONSUMER = Credit("CONSUMER", "QTY"), BASIC_POINT_CONSUMER = Credit("CONSUMER"), BONUS_PT = Credit("BONUS"),
                    LOYALITY_POINTS = Credit("LOYALTY"), Consistent_Cycle = Consistent(ret, k).ToString(), Consistent_points = Credit("CONSISTENT"),
                    SCHEME_POINTS = Credit("SCHEME"), special_points = Credit("SPECIAL"), special_desc = string.Join(", ", Of("SPECIAL").Select(c => (string)c["DESC"]))
                } });
            });

            // Weekly update of the running cycle, over all divisions.
            api.Svc.MapGet("/Getrunning_cycle_dtl/{ret}", (string ret) => HomeClubCalls.CycleDetail(ret, null));
            api.Svc.MapGet("/getCurrCycleSKUDtl/{ret}", (string ret) =>
                Api.Json(HomeClubCalls.CyclePurchases(db, ret).GroupBy(p => (string)p["ITM_CD"]).Select(g => new { COL1 = g.Key, COL2 = (string)g.First()["ITM_NM"] }).ToList()));
            api.Svc.MapGet("/getCurrQtrCycleSKUDtl/{ret}", (string ret) =>
                Api.Json(db.Where("cycle_purchases", "RETAILER_CD", ret).Where(InQuarter).GroupBy(p => (string)p["ITM_CD"])
                    .Select((g, i) => new { COL1 = (i + 1).ToString(), COL2 = g.Key, COL3 = (string)g.First()["ITM_NM"] }).ToList()));

            // Product catalogues and focused products
            api.Svc.MapGet("/Get_Catalogue_Category/{ret}", (string ret, HttpRequest request) => Api.Json(db.Table("catalogue_categories")
                .Select(c => new { Cat_Id = (string)c["Cat_Id"], Cat_Name = (string)c["Cat_Name"], Cat_URL = Api.FileUrl(request, "catalogue/" + c["DOC"]) }).ToList()));
            api.Svc.MapGet("/GetFocusedProducts/{ret}", (string ret) =>
            {
                var beat = (string)db.Where("retailer_beats", "RETAILER_CD", ret).FirstOrDefault()?["Beat_id"];
                return Api.Json(new { ListDSO_Focused_product = beat == null ? new List<JObject>() : db.Where("focused_products", "Beat_id", beat).Select(f =>
                    { var r = (JObject)f.DeepClone(); r["Retailer_cd"] = ret; return r; }).ToList() });
            });
        }
    }
}
