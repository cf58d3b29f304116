/*
 * Drives the app through its scheme screens with AppDriver and checks both the rendered screen
 * text and the rows left in the server database. Each test goes through Start, which can seed the
 * database before the app starts, signs in and then opens a screen: through the side menu on iOS,
 * or through the notification page on other platforms. Tests then send text commands with Do and
 * read the result with Screen. The document test also reads App.settingModel and Helpers.Settings
 * directly to confirm where the downloaded file is recorded. Header fetches one scheme acceptance
 * row, so tests can preset or read its STATUS and FORCEFUL fields.
 */
using FenraRen.Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>NPG scheme documents, progress card, new launches, current-cycle schemes, scheme acceptance, MR scheme report.</summary>
    public class SchemesTests
    {
        /// <summary>Signs in as 100001 (100007 with a scheme policy pending acceptance) and opens the side-menu entry (the NPG entries
        /// show on iOS) or the notification with that text.</summary>
        static AppDriver Start(string open, string platform = "iOS", Action<StandInServer.Db> seed = null, string retailer = "100001")
        {
            // The seed action runs before the app starts, so sign-in and the first screen already
            // see the seeded rows.
            var app = AppDriver.Start(platform, seed: seed);
            app.SignIn(retailer, "pass123");
            // A null entry leaves the app on whatever sign-in shows. The acceptance tests rely on
            // this to land on the scheme policy page.
            if (open == null) return app;
            // On iOS the side menu is opened. Otherwise the home notification icon is tapped. In
            // both cases the entry text is tapped next.
            if (platform == "iOS") app.Do("menu");
            else app.Do("tap notification_home_2.png");
            app.Do("tap " + open);
            return app;
        }

        /// <summary>
        /// Single fails the test if no row, or more than one row, carries the header id.
        /// </summary>
        static JObject Header(StandInServer.Db db, string id) => db.Where("scheme_acceptance", "Header_Id", id).Single();

        [Fact]
        public void NpgSchemeDocumentDownloadsOnceAndIsCached()
        {
            // Only the current NPG scheme is listed, numbered from 1. The old scheme must stay
            // hidden.
            using var app = Start("NPG Scheme Details");
            Assert.Contains("1. Scheme Name  NPG Lighting Scheme | Tenure  Annual", app.Screen());
            Assert.DoesNotContain("Old NPG Scheme", app.Screen());
            // Opening the row fetches the document and shows it in the catalogue display page.
            app.Do("row npgSchemeListView 1");
            Assert.Contains("== CatalogueDisplay ==", app.Screen());
            // Single also proves the list holds exactly one scheme. The file must begin with the
            // PDF signature, and its path must be recorded in the general settings.
            var path = Assert.Single(App.settingModel.NPGSchemeList).FilePath;
            Assert.StartsWith("%PDF", File.ReadAllText(path));
            Assert.Contains(path, Helpers.Settings.GeneralSettings);
            // Going back and reopening the same row must reuse the recorded entry. The path is
            // compared afterwards to confirm no second entry or new path appeared.
            app.Do("back");
            app.Do("row npgSchemeListView 1");
            Assert.Contains("== CatalogueDisplay ==", app.Screen());
            Assert.Equal(path, Assert.Single(App.settingModel.NPGSchemeList).FilePath);
        }

        [Fact]
        public void ProgressCardShowsQuartersAndCollapses()
        {
            using var app = Start("Scheme Progress Card");
            var screen = app.Screen();
            Assert.Contains("# [Q1 Performance]", screen);
            // Worked numbers: a sale of 60000 at the 2% slab gives an incentive of 1200. Reaching
            // the 3% slab needs 100000, hence a shortfall of 40000.
            Assert.Contains("Current Sale:  60000.00  Slab Achieved:  2% | Incentive:  1200.00  Next Slab Percent:  3% | Next Slab Shortfall:  40000.00", screen);
            Assert.Contains("Free Hit Scheme For Q2:", screen);
            Assert.Contains("FAN103  Exhaust Fan 200mm", screen);
            // The YTD figure is the Q1 sale of 60000 plus the 8000 shown for the next quarter once
            // Q1 is collapsed.
            Assert.Contains("Current YTD Sale:  68000.00", screen);
            // Tapping a quarter header toggles its group. A second tap restores the Q1 figures.
            app.Do("tap Q1 Performance");
            Assert.DoesNotContain("60000.00", app.Screen());
            Assert.Contains("Current Sale:  8000.00  Slab Achieved:  0%", app.Screen());
            app.Do("tap Q1 Performance");
            Assert.Contains("60000.00", app.Screen());
        }

        [Fact]
        public void ProgressCardSlabsAtTheEnds()
        {
            // A Q3 sale of 120000 reaches the top slab: 3% of 120000 is 3600. With no higher slab,
            // both the shortfall and the next-slab amount are 0.00.
            using (var app = Start("Scheme Progress Card", seed: db => db.Table("npg_sales").Add(new JObject { ["RETAILER_CD"] = "100001", ["QTR"] = "Q3", ["AMOUNT"] = 120000 })))
            {
                Assert.Contains("Current Sale:  120000.00  Slab Achieved:  3% | Incentive:  3600.00", app.Screen());
                Assert.Contains("Next Slab Shortfall:  0.00 | Max Amt from Next Slab:  0.00", app.Screen());
            }
            // With no sales rows at all, the card renders neither quarter groups nor the annual
            // section.
            using (var app = Start("Scheme Progress Card", seed: db => db.Table("npg_sales").Clear()))
            {
                Assert.DoesNotContain("Performance", app.Screen());
                Assert.DoesNotContain("Annual Scheme", app.Screen());
            }
        }

        [Fact]
        public void NewLaunchesListAndPlayVideo()
        {
            using var app = Start("NPG New Product Launch", seed: db =>
            {
                db.Table("npg_free_hit_skus").Clear();
                // The quarter is derived from today's month as (Month + 2) / 3. For example, May
                // gives (5 + 2) / 3 = 2, so "Q2". The seeded rows therefore always fall in the
                // quarter the screen lists.
                db.Table("npg_free_hit_skus").Add(new JObject { ["QTR"] = "Q" + ((DateTime.Today.Month + 2) / 3), ["CATEGORY"] = "Fans", ["ITM_CD"] = "FAN201", ["ITM_NM"] = "Wall Fan", ["VIDEO"] = "fan201.mp4" });
                db.Table("npg_free_hit_skus").Add(new JObject { ["QTR"] = "Q" + ((DateTime.Today.Month + 2) / 3), ["CATEGORY"] = "Fans", ["ITM_CD"] = "FAN202", ["ITM_NM"] = "Pedestal Fan", ["VIDEO"] = "" });
            });
            Assert.Contains("1. Fans  FAN201  Wall Fan  [Video]", app.Screen());
            // Appending a newline lets the assert require the line to end right after the item
            // name. So a row with an empty VIDEO gets no [Video] marker.
            Assert.Contains("2. Fans  FAN202  Pedestal Fan\n", app.Screen() + "\n");
            app.Do("tap Video");
            // The launcher URL is the server URL, then /files/, then the row's VIDEO value.
            Assert.Contains(">> opened launcher " + app.ServerUrl + "/files/fan201.mp4", app.Screen());
        }

        [Fact]
        public void CurrentCycleSchemesShowTheirSkus()
        {
            using var app = Start("Your current schemes", "Android");
            // First day of the current quarter. For August, (8 - 1) / 3 * 3 + 1 = 7, which gives
            // the 1st of July.
            var start = new DateTime(DateTime.Today.Year, (DateTime.Today.Month - 1) / 3 * 3 + 1, 1);
            var screen = app.Screen();
            Assert.Contains("Scheme Name: Fan Range Scheme\n  Cycle Start Date: " + start.ToString("dd-MMM-yyyy"), screen);
            Assert.Contains("Is Current Cycle Applicable: Yes", screen);
            // The date just before the cycle start must not appear, so an earlier cycle is not
            // shown.
            Assert.DoesNotContain(start.AddDays(-1).ToString("dd-MMM-yyyy"), screen);
            app.Do("tap Fan Range Scheme");
            Assert.Contains("1. Ceiling Fan 1200mm (FAN101)  4", app.Screen());
            Assert.Contains("2. Table Fan 400mm (FAN102)  2", app.Screen());
        }

        [Fact]
        public void ForcefulSchemeIsAcceptedAtStart()
        {
            // Retailer 100007 has a pending scheme policy. Passing no entry leaves the app on the
            // acceptance page that sign-in raises.
            using var app = Start(null, "Android", retailer: "100007");
            Assert.Contains("Winter Heater Scheme", app.Screen());
            // Cancelling a forceful scheme is refused with an alert, and the page stays.
            app.Do("tap Cancel");
            Assert.Contains("!! alert \"Alert\": You have to accept the Scheme Policy before proceeding", app.Screen());
            app.Do("answer Ok");
            app.Do("check acceptBtn");
            app.Do("tap Submit");
            Assert.Contains("!! alert \"Alert\": Scheme Accepted Successfully", app.Screen());
            app.Do("answer Ok");
            Assert.Contains("(HomeView) ==", app.Screen());
            // Acceptance must set the server row to A and queue a mail that mentions the header
            // id.
            Assert.Equal("A", (string)Header(app.Db, "H2")["STATUS"]);
            Assert.Contains(app.Db.Outbox, m => m.Contains("nair.electricals@example.com") && m.Contains("H2"));
        }

        [Fact]
        public void AcceptanceStandsOnlyOnTheServersSuccess()
        {
            using (var app = Start(null, "Android", retailer: "100007"))
            {
                // The row is marked accepted after the page has loaded. Submit then meets the
                // server's refusal: the page stays open and no mail is queued.
                Header(app.Db, "H2")["STATUS"] = "A";
                app.Do("check acceptBtn");
                app.Do("tap Submit");
                Assert.Contains("!! alert \"Alert\": Scheme already accepted", app.Screen());
                app.Do("answer Ok");
                Assert.Contains("(SchemeAcceptancePage) ==", app.Screen());
                Assert.DoesNotContain(app.Db.Outbox, m => m.Contains("H2"));
            }
            // With FORCEFUL set to No, Cancel goes home and the header keeps its pending P status.
            using (var app = Start(null, "Android", db => Header(db, "H2")["FORCEFUL"] = "No", "100007"))
            {
                app.Do("tap Cancel");
                Assert.Contains("(HomeView) ==", app.Screen());
                Assert.Equal("P", (string)Header(app.Db, "H2")["STATUS"]);
            }
        }

        [Fact]
        public void MrSchemeReportFiltersAndShowsMilestonesAndDocket()
        {
            using var app = Start("MR scheme report", "Android");
            Assert.Contains("Scheme ID:  MR2 | Scheme Desc:  [Open Growth Scheme]", app.Screen());
            // The Closed Ended filter hides the open-ended scheme MR2. Open Ended later hides MR1.
            app.Do("pick schemeTypePicker Closed Ended");
            Assert.DoesNotContain("MR2", app.Screen());
            app.Do("tap Monsoon Milestone Scheme");
            // Worked milestones: an actual of 25000 against a target of 20000 is 125% and earns
            // 500. An actual of 15000 against 30000 is 50% and earns 0.00.
            Assert.Contains("Target:  20000.00  Actual:  25000.00 | Achieved:  125.00  % Achieved:  125% | Scheme Amt Rewarded:  500.00", app.Screen());
            Assert.Contains("Target:  30000.00  Actual:  15000.00 | Achieved:  50.00  % Achieved:  50% | Scheme Amt Rewarded:  0.00", app.Screen());
            app.Do("back");
            app.Do("tap View Doc");
            app.Do("tap View Doc");
            // The document popup must be open after the second View Doc tap. Close dismisses it
            // before the filter is changed back.
            Assert.Contains("-- popup KYCViewDocPopup --", app.Screen());
            app.Do("tap Close");
            app.Do("pick schemeTypePicker Open Ended");
            Assert.DoesNotContain("MR1", app.Screen());
        }
    }
}
