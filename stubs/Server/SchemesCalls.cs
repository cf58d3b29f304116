// Stand-in server: the calls for schemes and their acceptance, NPG schemes, progress card, new launches, MR schemes.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using static StandInServer.Api;

namespace StandInServer
{
    public static class SchemesCalls
    {
        /// <summary>The quarter that holds the date, e.g. "Q3-2026" for 2026-08-15, with its first and last day.</summary>
        static (string id, DateTime start, DateTime end) Quarter(DateTime day)
        {
            var start = new DateTime(day.Year, (day.Month - 1) / 3 * 3 + 1, 1);
            return ($"Q{(day.Month - 1) / 3 + 1}-{day.Year}", start, start.AddMonths(3).AddDays(-1));
        }

        public static void Map(Api api)
        {
            var db = api.Db;
            // Purchases carry DAYS_AGO, so each falls in the cycle (quarter) that holds today minus that many days.
            IEnumerable<JObject> Bought(string ret, string cycle) => db.Where("scheme_purchases", "RETAILER_CD", ret)
                .Where(p => Quarter(DateTime.Today.AddDays(-(int)p["DAYS_AGO"])).id == cycle);

            api.Svc.MapGet("/GET_SCHEME_LIST/{ret}", (string ret) =>
            {
                var current = Quarter(DateTime.Today);
                var cycles = new[] { Quarter(current.start.AddDays(-1)), current };
                return Api.Json(db.Retailer(ret) == null ? new List<object>() : db.Table("schemes").SelectMany(s => cycles.Select(c =>
                {
                    var skus = s["SKUS"].Values<string>().ToList();
                    var bought = Bought(ret, c.id).Where(p => skus.Contains((string)p["ITM_CD"])).ToList();
                    return (object)new
                    {
                        scheme_id = (string)s["SCHEME_ID"], scheme_name = (string)s["SCHEME_NAME"], cycle_id = c.id,
                        start_cycle_dt = c.start.ToString("dd-MMM-yyyy"), end_cycle_dt = c.end.ToString("dd-MMM-yyyy"),
                        current_cycle_applicable = c.id == current.id ? "Yes" : "No",
                        range_achieved = bought.Select(p => (string)p["ITM_CD"]).Distinct().Count().ToString(),
                        frequency_achieved = bought.Select(p => (int)p["DAYS_AGO"]).Distinct().Count().ToString(),
                        total_qty_sold = bought.Sum(p => Num(p["QTY"])).ToString(), current_cycle_id = current.id
                    };
                })).ToList());
            });

            api.Svc.MapGet("/GET_SCHEME_SKU_DATA/{ret}/{scheme}/{cycle}", (string ret, string scheme, string cycle) =>
            {
                var s = db.Where("schemes", "SCHEME_ID", scheme).FirstOrDefault();
                var bought = Bought(ret, cycle).ToList();
                return Api.Json(s == null ? new List<object>() : s["SKUS"].Values<string>()
                    .Select(sku => new { sku, qty = bought.Where(p => (string)p["ITM_CD"] == sku).Sum(p => Num(p["QTY"])) })
                    .Where(x => x.qty > 0)
                    .Select(x => new { itm_cd = x.sku, itm_nm = (string)db.Where("scheme_items", "ITM_CD", x.sku).FirstOrDefault()?["ITM_NM"], qty = x.qty.ToString() })
                    .ToList());
            });

            // The retailer's first scheme policy still waiting for acceptance (null when none), with its documents.
            api.Svc.MapGet("/Get_Scheme_Acceptance_Details/{ret}", (string ret, HttpRequest request) =>
                Api.Json(db.Where("scheme_acceptance", "RETAILER_CD", ret).Where(h => (string)h["STATUS"] == "P").Select(h => new
                {
                    Header_Id = (string)h["Header_Id"], Obritia_Retailer_Cd = ret, Scheme_Desc = (string)h["SCHEME_DESC"],
                    Scheme_Docket_URL = Api.FileUrl(request, (string)h["DOCKET"]), Scheme_Slab_URL = Api.FileUrl(request, (string)h["SLAB"]),
                    Forceful = (string)h["FORCEFUL"], Scheme_Dynamic_Content = (string)h["CONTENT"]
                }).FirstOrDefault()));

            api.Svc.MapPost("/SaveSchemeAcceptanceDetail", async (HttpRequest request) =>
            {
                var body = await Api.Body(request);
                lock (db.Lock)
                {
                    var header = db.Where("scheme_acceptance", "Header_Id", (string)body["Header_Id"])
                        .FirstOrDefault(h => (string)h["RETAILER_CD"] == (string)body["Obritia_Retailer_Cd"]);
                    if (header == null || db.Retailer((string)body["Obritia_Retailer_Cd"]) == null)
                        return Api.Json("Scheme not found for this retailer");
                    if ((string)header["STATUS"] == "A")
                        return Api.Json("Scheme already accepted");
                    header["STATUS"] = "A";
                    header["ACCEPTED_ON"] = DateTime.Now.ToString("s");
                    return Api.Json("Scheme Accepted Successfully");
                }
            });

            api.Svc.MapGet("/Send_Scheme_Accept_Email/{ret}/{header}", (string ret, string header) =>
            {
                var accepted = db.Where("scheme_acceptance", "Header_Id", header).Any(h => (string)h["RETAILER_CD"] == ret && (string)h["STATUS"] == "A");
                if (accepted)
                    db.Send((string)db.Retailer(ret)?["EMAIL"] ?? ret, $"You have accepted the scheme policy {header}.");
                return Api.Json(accepted ? "Sent" : "Not accepted");
            });

            api.Svc.MapGet("/Get_NPG_New_Launches/{ret}", (string ret, HttpRequest request) =>
                Api.Json(db.Where("npg_free_hit_skus", "QTR", Quarter(DateTime.Today).id.Substring(0, 2)).Select(s => new
                {
                    CATEGORY = (string)s["CATEGORY"], ITM_CD = (string)s["ITM_CD"], ITM_NM = (string)s["ITM_NM"], QTR = (string)s["QTR"],
                    VIDEO_URL = string.IsNullOrEmpty((string)s["VIDEO"]) ? "" : Api.FileUrl(request, (string)s["VIDEO"])
                }).ToList()));

            api.Svc.MapGet("/Get_NPG_Schemes/{ret}", (string ret, HttpRequest request) =>
                Api.Json(db.Table("npg_schemes").Where(s => (string)s["Status"] == "A").Select(s => new
                {
                    Scheme_Id = (string)s["Scheme_Id"], Scheme_Name = (string)s["Scheme_Name"], Scheme_Desc = (string)s["Scheme_Desc"],
                    Scheme_From_Dt = (string)s["Scheme_From_Dt"], Scheme_To_Dt = (string)s["Scheme_To_Dt"], Status = (string)s["Status"],
                    Tenure = (string)s["Tenure"], Scheme_URL = Api.FileUrl(request, (string)s["DOC"])
                }).ToList()));

            api.Svc.MapGet("/Get_NPG_Progress_Card/{ret}", (string ret) =>
            {
                var slabs = db.Table("npg_slabs").OrderBy(s => Num(s["FROM"])).ToList();
                var sales = db.Where("npg_sales", "RETAILER_CD", ret).ToList();
                var bought = db.Where("scheme_purchases", "RETAILER_CD", ret).Select(p => (string)p["ITM_CD"]).ToHashSet();
                object Card(string qtr, decimal amount, string schemeName)
                {
                    var reached = slabs.LastOrDefault(s => Num(s["FROM"]) <= amount);
                    var next = slabs.FirstOrDefault(s => Num(s["FROM"]) > amount);
                    var freeHit = qtr == "FY" ? new List<object>() : db.Where("npg_free_hit_skus", "QTR", qtr).Select(s => (object)new
                    {
                        RETAILER_CD = ret, ITM_CD = (string)s["ITM_CD"], ITM_NM = (string)s["ITM_NM"], QTR = qtr,
                        IS_PURCHASED = bought.Contains((string)s["ITM_CD"]) ? "Y" : "N"
                    }).ToList();
                    return new
                    {
                        Obritia_Retailer_Cd = ret, Scheme_Nm = schemeName, Qtr = qtr, Current_Sales = amount.ToString("0.00"),
                        Slab_achieved = reached == null ? "0%" : Num(reached["PERCENT"]) + "%",
                        Credit = (reached == null ? 0 : amount * Num(reached["PERCENT"]) / 100).ToString("0.00"),
                        Next_Slab_Shortfall = next == null ? "0.00" : (Num(next["FROM"]) - amount).ToString("0.00"),
                        Next_slab_Percent = next == null ? "" : Num(next["PERCENT"]) + "%",
                        MaxAmt_From_Next_slab = next == null ? "0.00" : (Num(next["FROM"]) * Num(next["PERCENT"]) / 100).ToString("0.00"),
                        Free_Hit_Sku = freeHit.Count > 0 ? "Y" : "", ShowFreeHitSKU = freeHit.Count > 0, RetailerFreeHitSku = freeHit
                    };
                }
                return Api.Json(new
                {
                    QtrScheme = sales.GroupBy(s => (string)s["QTR"]).OrderBy(g => g.Key)
                        .Select(g => Card(g.Key, g.Sum(s => Num(s["AMOUNT"])), "NPG Quarterly Scheme")).ToList(),
                    AnnualScheme = sales.Count == 0 ? null : Card("FY", sales.Sum(s => Num(s["AMOUNT"])), "NPG Annual Scheme")
                });
            });

            api.Svc.MapGet("/GetMRSchemes/{ret}/{type}", (string ret, string type, HttpRequest request) =>
                Api.Json(db.Where("mr_schemes", "RETAILER_CD", ret)
                    .Where(s => type == "All" || type == "-1" || (string)s["scheme_type"] == type || (string)s["type_name"] == type)
                    .Select(s =>
                    {
                        var milestones = Milestones(db, ret, (string)s["scheme_id"]);
                        return new
                        {
                            scheme_id = (string)s["scheme_id"], scheme_description = (string)s["scheme_description"], scheme_type = (string)s["scheme_type"],
                            scheme_start_dt = (string)s["scheme_start_dt"], scheme_end_dt = (string)s["scheme_end_dt"],
                            tot_milestone = milestones.Count.ToString(), incentive_achieve = milestones.Sum(m => m.incentive).ToString("0.00"),
                            scheme_docket = string.IsNullOrEmpty((string)s["DOCKET"]) ? "" : Api.FileUrl(request, (string)s["DOCKET"])
                        };
                    }).ToList()));

            api.Svc.MapGet("/GetMRSchemeMilestones/{ret}/{scheme}", (string ret, string scheme) =>
                Api.Json(Milestones(db, ret, scheme).Select(m => m.row).ToList()));
        }

        /// <summary>The retailer's milestones of a scheme: target against actual value, achievement and the incentive earned once the target is met.</summary>
        static List<(object row, decimal incentive)> Milestones(Db db, string ret, string scheme) =>
            db.Where("mr_milestones", "RETAILER_CD", ret).Where(m => (string)m["scheme_id"] == scheme).Select(m =>
            {
                decimal target = Num(m["value_target"]), actual = Num(m["value_actual"]);
                var achievement = target == 0 ? 0 : actual * 100 / target;
                var incentive = actual >= target ? actual * Num(m["incentive_percent"]) / 100 : 0;
                return ((object)new
                {
                    milestone = (string)m["milestone"], period = (string)m["period"], value_target = target.ToString("0.00"),
                    value_actual = actual.ToString("0.00"), value_achievement = achievement.ToString("0.00"),
                    percentage_achieve = achievement.ToString("0") + "%", incentive_achieve = incentive.ToString("0.00")
                }, incentive);
            }).ToList();
    }
}
