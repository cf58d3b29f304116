// Stand-in server: the calls for home dashboard start-up prompts, annual club and quarter targets, bonus
// multiplier tables, the weekly points of the running cycle.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using static StandInServer.Api;

namespace StandInServer
{
    public static class HomeClubCalls
    {

        /// <summary>The financial-year quarter (1 = Apr-Jun ... 4 = Jan-Mar) of the date.</summary>
        public static int FyQuarter(DateTime day) => (day.Month + 8) % 12 / 3 + 1;

        /// <summary>The running cycle: the 28 days ending today, in four weeks; purchases carry DAYS_AGO.</summary>
        public static List<JObject> CyclePurchases(Db db, string ret, string dvsn = null) => db.Where("cycle_purchases", "RETAILER_CD", ret)
            .Where(p => (int)p["DAYS_AGO"] < 28 && (dvsn == null || (string)p["DVSN_CD"] == dvsn)).ToList();

        /// <summary>The multiplier (e.g. "10%") a count of SKUs ("RANGE") or purchase days ("FREQUENCY") earns the retailer.</summary>
        public static Func<string, string, int, string> Bonus;
        /// <summary>The weekly-update rows of the running cycle for a division (null: all).</summary>
        public static Func<string, string, IResult> CycleDetail;

        public static void Map(Api api)
        {
            var db = api.Db;
            JObject Scheme(string ret) => db.Where("appliance_offer", "RETAILER_CD", ret).FirstOrDefault();
            List<JObject> Sales(string ret) => db.Where("quarter_sales", "RETAILER_CD", ret).ToList();
            // The club earned from last year's sales: the highest slab whose MIN_SALE the sales reach.
            string BusnClub(string ret) => db.Table("club_slabs").OrderByDescending(s => Num(s["MIN_SALE"]))
                .First(s => Sales(ret).Sum(q => Num(q["LY_SALE"])) >= Num(s["MIN_SALE"]))["CLUB"].ToString();
            List<JObject> Rows(string type, string club) => db.Table("multipliers").Where(m => (string)m["TYPE"] == type && (string)m["CLUB"] == club)
                .OrderBy(m => Num(m["MIN"])).ToList();
            object Table(string type, string club)
            {
                var rows = Rows(type, club);
                return rows.Count == 0 ? null : new
                {
                    Growth = "Minimum growth of " + rows[0]["Column1"] + " for bonus",
                    multiplierRows = rows.Select(m => new { Column1 = (string)m["Column1"], Column2 = (string)m["Column2"] }).ToList()
                };
            }
            // The multiplier earned for a count: Column2 of the highest row whose MIN it reaches, else 0%.
            string Earned(string type, string club, int count) => (string)Rows(type, club).LastOrDefault(m => count >= Num(m["MIN"]))?["Column2"] ?? "0%";
            string Club(string ret) => (string)db.Where("retailer_clubs", "RETAILER_CD", ret).FirstOrDefault()?["Ret_Club"] is string c && c != "" ? c : BusnClub(ret);
            Bonus = (ret, type, count) => Earned(type, Club(ret), count);

            // Appliance offer: "F" while an invited retailer has not answered, "S" once answered, "N" when not invited.
            api.Svc.MapGet("/Get_BRILERELScheme_Status/{ret}", (string ret) =>
                Api.Json(Scheme(ret) is JObject s ? string.IsNullOrEmpty((string)s["ENROLLED"]) ? "F" : "S" : "N"));
            api.Svc.MapGet("/UPDATE_BRILERELScheme_DETAILS/{ret}/{answer}", (string ret, string answer) =>
            {
                lock (db.Lock)
                {
                    var s = Scheme(ret);
                    if (s == null || (answer != "Yes" && answer != "No")) return Api.Json("F");
                    s["ENROLLED"] = answer;
                    return Api.Json("S");
                }
            });

            // "N" while the retailer has an inactive-retailer letter not yet read.
            api.Svc.MapGet("/Check_Inactive_Retailer_Status/{ret}", (string ret) =>
                Api.Json(db.Where("inactive_letters", "RETAILER_CD", ret).Any(l => (string)l["Draft_Read_Flag"] == "N") ? "N" : "Y"));

            api.Svc.MapGet("/Get_Announcement_Image", (HttpRequest request) =>
                Api.Json(db.Where("announcements", "ACTIVE", "Y").Select(a => new { Image_URL = Api.FileUrl(request, (string)a["IMAGE"]) }).ToList()));

            api.Svc.MapGet("/GetBRILERELVersion/{platform}", (string platform) =>
                Api.Json((string)db.Where("app_versions", "PLATFORM", platform).FirstOrDefault()?["VERSION"]));

            api.Svc.MapGet("/GET_CURRENT_QUARTER", () => Api.Json(FyQuarter(DateTime.Today).ToString()));

            // Retailers with no sales of last year are not in the club scheme.
            api.Svc.MapGet("/GET_RETAILER_CLUB/{ret}", (string ret) =>
            {
                if (Sales(ret).Count == 0) return Api.Json(null);
                var choice = db.Where("retailer_clubs", "RETAILER_CD", ret).FirstOrDefault();
                var fy = DateTime.Today.AddMonths(-3).Year;
                return Api.Json(new
                {
                    Busn_Club = BusnClub(ret), FinYear = fy + "-" + (fy + 1) % 100, Last_yr_sale = Sales(ret).Sum(q => Num(q["LY_SALE"])).ToString(),
                    Ret_Club = (string)choice?["Ret_Club"] ?? "", TARGET_TYP = (string)choice?["TARGET_TYP"] ?? "", STATUS = "S"
                });
            });

            // Each quarter's targets: last year's sales of that quarter raised by the growth (row 0) and stretch (row 1) of the
            // club's quarter multiplier table; the total is of Q2+Q3+Q4.
            api.Svc.MapGet("/GET_RETAILER_QUARTER_TARGET/{ret}", (string ret) =>
            {
                var sales = Sales(ret);
                if (sales.Count == 0) return Api.Json(new { STATUS = "F" });
                var fy = DateTime.Today.AddMonths(-3).Year;
                decimal Target(decimal ly, string club, int row) => Math.Round(ly * (100 + Num(Rows("QUARTER", club)[row]["MIN"])) / 100);
                var rows = sales.OrderBy(q => (string)q["QTR"]).Select(q => new Dictionary<string, string>
                {
                    ["QTR"] = (string)q["QTR"], ["Yr"] = ((string)q["QTR"] == "4" ? fy + 1 : fy).ToString().Substring(2),
                    ["gold_growth"] = Target(Num(q["LY_SALE"]), "G", 0).ToString(), ["gold_strech"] = Target(Num(q["LY_SALE"]), "G", 1).ToString(),
                    ["plat_growth"] = Target(Num(q["LY_SALE"]), "P", 0).ToString(), ["plat_strech"] = Target(Num(q["LY_SALE"]), "P", 1).ToString()
                }).ToList();
                var total = new[] { "gold_growth", "gold_strech", "plat_growth", "plat_strech" }
                    .ToDictionary(f => f, f => rows.Where(r => r["QTR"] != "1").Sum(r => decimal.Parse(r[f])).ToString());
                return Api.Json(new { STATUS = "S", TotalRow = total, clsRetailers = rows });
            });

            // Saves the club and target: the target must be of the club, and the club at most one above the one earned.
            api.Svc.MapGet("/SaveRetailerClubPreference/{ret}/{club}/{target}", (string ret, string club, string target) =>
            {
                const string order = "SGP";
                var ok = Sales(ret).Count > 0 && (club == "S" ? target.Trim() == "" : (target == club + "G" || target == club + "S"))
                    && order.IndexOf(club) >= 0 && order.IndexOf(club) <= order.IndexOf(BusnClub(ret)) + 1;
                if (!ok) return Api.Json("F");
                lock (db.Lock)
                {
                    var row = db.Where("retailer_clubs", "RETAILER_CD", ret).FirstOrDefault();
                    if (row == null) db.Table("retailer_clubs").Add(row = new JObject { ["RETAILER_CD"] = ret });
                    row["Ret_Club"] = club; row["TARGET_TYP"] = target;
                }
                return Api.Json("S");
            });

            api.Svc.MapGet("/GetQuaterMultipliers/{club}", (string club) => Api.Json(Table("QUARTER", club)));
            api.Svc.MapGet("/GetAnnualMultipliers/{club}", (string club) => Api.Json(Table("ANNUAL", club)));
            api.Svc.MapGet("/GetRangeMultipler/{club}", (string club) => Api.Json(Table("RANGE", club)));
            api.Svc.MapGet("/GetFrequencyMultipler/{club}", (string club) => Api.Json(Table("FREQUENCY", club)));

            // The running cycle: its dates, points (one per 100 of purchase value) and the value bought.
            api.Svc.MapGet("/Getrunning_cycle_sumV2/{ret}", (string ret) =>
            {
                if (db.Retailer(ret) == null) return Api.Json(new List<object>());
                var bought = CyclePurchases(db, ret);
                return Api.Json(new[] { new
                {
                    CYCLE_ID = DateTime.Today.AddDays(-27).ToString("yyyyMMdd"), cycle_start_dt = DateTime.Today.AddDays(-27).ToString("dd-MMM-yyyy"),
                    cycle_end_dt = DateTime.Today.ToString("dd-MMM-yyyy"), Pts_up_to_dt = bought.Sum(p => Math.Floor(Num(p["VALUE"]) / 100)).ToString(),
                    sls_value = bought.Sum(p => Num(p["VALUE"])).ToString(), BRILERELSalesValues = db.Where("cycle_purchases", "RETAILER_CD", ret).Sum(p => Num(p["VALUE"])).ToString(),
                    PurCurrQtr = db.Where("cycle_purchases", "RETAILER_CD", ret).Where(RewardsCalls.InQuarter).Sum(p => Num(p["VALUE"])).ToString()
                } });
            });

            // For a division: SKUs bought and the range multiplier they earn, purchase days and the frequency multiplier,
            // and the value bought in each week of the cycle.
            api.Svc.MapGet("/Getrunning_cycle_dtlV2/{ret}/{dvsn}", CycleDetail = (string ret, string dvsn) =>
            {
                var bought = CyclePurchases(db, ret, dvsn);
                int skus = bought.Select(p => (string)p["ITM_CD"]).Distinct().Count(), days = bought.Select(p => (int)p["DAYS_AGO"]).Distinct().Count();
                string Week(int w) => bought.Where(p => 3 - (int)p["DAYS_AGO"] / 7 == w).Sum(p => Num(p["VALUE"])).ToString();
                var club = Club(ret);
                object Row(string remark, string description, object weeks = null) => new { REMARK = remark, DESCRIPTION = description, DetailList = weeks };
                return Api.Json(new[]
                {
                    Row("SKUs bought", skus.ToString(), new[] { new { WK1 = Week(0), WK2 = Week(1), WK3 = Week(2), WK4 = Week(3) } }),
                    Row("Range multiplier earned", Earned("RANGE", club, skus)),
                    Row("Purchases made", days.ToString()),
                    Row("Frequency multiplier earned", Earned("FREQUENCY", club, days))
                });
            });

            api.Svc.MapGet("/getCurrCycleSKUDtlV2/{ret}/{dvsn}", (string ret, string dvsn) =>
                Api.Json(CyclePurchases(db, ret, dvsn).GroupBy(p => (string)p["ITM_CD"]).Select(g => new { COL1 = g.Key, COL2 = (string)g.First()["ITM_NM"] }).ToList()));
        }
    }
}
