using FenraRen.Host;
using FenraRen.Views;
using Newtonsoft.Json.Linq;
using StandInServer;
using Xamarin.Forms;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>home dashboard, start-up prompts, annual club and targets, bonus tables, weekly points, Diwali offer.</summary>
    public class HomeClubTests
    {
        /// <summary>Starts with the seed changed by <paramref name="seed"/> and signs in as <paramref name="retailer"/>: 100001 (Home, Gold club,
        /// target GS), or one with no club chosen yet: 100004 (Platinum), 100005 (Gold), 100006 (Silver, invited to the appliances offer).</summary>
        static AppDriver Home(Action<Db> seed = null, string retailer = "100001")
        {
            // The seed runs against the server data before the app starts, so its changes are in
            // place by the time sign-in reads them.
            var app = AppDriver.Start(seed: seed);
            app.SignIn(retailer, "pass123");
            // The tests inspect the start-up popups and prompts right after Home returns, so the
            // wait must come before returning.
            app.Do("wait");
            return app;
        }

        /// <summary>
        /// This gives null until a club has been saved for the retailer.
        /// GoldClubChoiceIsSavedAndShownOnHome relies on that null to prove that a refused submit
        /// stored nothing.
        /// </summary>
        static JObject Club(Db db, string retailer) => db.Where("retailer_clubs", "RETAILER_CD", retailer).FirstOrDefault();

        [Fact]
        public void HomeShowsTilesAndSelectedTargets()
        {
            using var app = Home();
            var screen = app.Screen();
            foreach (var tile in new[] { "[Schemes]", "[My Weekly Update]", "[Sales Order]", "[Redeem Other Gifts]", "[Redeem Gifts]", "[Service Request]" })
                Assert.Contains(tile, screen);
            Assert.DoesNotContain("Product Catalogue", screen);
            Assert.DoesNotContain("Select Annual Club", screen);
            app.Do("tap Target:");
            screen = app.Screen();
            // This is the two-digit year in which the current April-to-March year began. For
            // example, on 10 Feb 2025 three months back is Nov 2024, giving 24, so the rows read
            // Jul-Sep '24 and Jan-Mar '25. On 1 May 2025 it gives 25.
            var fy = DateTime.Today.AddMonths(-3).Year % 100;
            Assert.Contains($"Jul-Sep '  {fy}  Rs.325000", screen);
            Assert.Contains($"Jan-Mar '  {fy + 1}  Rs.416000", screen);
            // The total sums Q2 to Q4 only; the April-June quarter is not in it.
            Assert.Contains("Total (Q2+Q3+Q4)  Rs.1105000", screen);
        }

        [Fact]
        public void TileOpensItsPageOnlyOnline()
        {
            using var app = Home();
            app.Do("tap Sales Order");
            Assert.Contains("(OrdersPage)", app.Screen());
            app.Do("back");
            app.Do("network off");
            app.Do("tap Sales Order");
            // Offline, the tile raises the connection alert instead of opening OrdersPage.
            // Answering it leaves Home on top.
            Assert.Contains("Unable to connect to server", app.Screen());
            app.Do("answer OK");
            Assert.Contains("(HomeView)", app.Screen());
        }

        [Fact]
        public void SchemesTileDownloadsTheDocumentOnceAndOpensIt()
        {
            using var app = Home();
            app.Do("tap Schemes");
            // The first tap only fetches the document and stays on Home. The next tap opens it.
            Assert.Contains("(HomeView)", app.Screen());
            app.Do("tap Schemes");
            Assert.Contains("CatalogueDisplay", app.Screen());
            var path = App.settingModel.BRILEREL2Doc.FilePath;
            Assert.True(File.Exists(path), "no document at " + path);
            // The saved file's name is kept in the general settings, which is how a later tap
            // finds it again.
            Assert.Contains(Path.GetFileName(path), Helpers.Settings.GeneralSettings);
            app.Do("back");
            app.Do("tap Schemes");
            // A further tap opens the same path, so the document is not fetched again under a new
            // name.
            Assert.Equal(path, App.settingModel.BRILEREL2Doc.FilePath);
        }

        [Fact]
        public void BellShowsTheUnreadCount()
        {
            using var app = Home(db =>
            {
                var mine = db.Where("notifications", "Obritia_retailer_cd", "100001").ToList();
                // Of the retailer's notifications, the first three are marked unread ("U") and the
                // rest read ("R"). The bell's icon name carries that count, giving
                // notification_home_3.png.
                for (int i = 0; i < mine.Count; i++) mine[i]["Status"] = i < 3 ? "U" : "R";
            });
            Assert.Contains("toolbar: [notification_home_3.png]", app.Screen());
            app.Do("tap notification_home_3.png");
            Assert.Contains("(NotificationPage)", app.Screen());
        }

        [Fact]
        public void NewerVersionPromptsTheUpdate()
        {
            // Only the server's Android version row is raised, to 2.4, so the start-up check finds
            // a newer version than the app's own.
            using var app = Home(db => db.Where("app_versions", "PLATFORM", "ANDROID").Single()["VERSION"] = "2.4");
            Assert.Contains("Latest version is 2.4, Please Update from Play Store", app.Screen());
            app.Do("answer Ok");
            // Answering Ok opens the store link. The screen shows it as "opened browser", with
            // nothing actually launched.
            Assert.Contains("opened browser https://play.google.com/store/apps/details?id=com.example.retailerapp", app.Screen());
        }

        [Fact]
        public void AppliancesOfferAnswerIsSavedOnce()
        {
            using var app = Home(retailer: "100006");
            Assert.Contains("-- popup BRILERELSchemePopup --", app.Screen());
            // Answering No and then cancelling the confirmation keeps ENROLLED empty and leaves
            // the offer popup up. That is why Yes can still be tapped next.
            app.Do("tap No");
            app.Do("answer Cancel");
            Assert.Equal("", (string)app.Db.Where("appliance_offer", "RETAILER_CD", "100006").Single()["ENROLLED"]);
            app.Do("tap Yes");
            Assert.Contains("Thanks for your input.", app.Screen());
            app.Do("answer OK");
            Assert.DoesNotContain("BRILERELSchemePopup", app.Screen());
            Assert.Equal("Yes", (string)app.Db.Where("appliance_offer", "RETAILER_CD", "100006").Single()["ENROLLED"]);
            // These steps get past the Silver club popups that follow the offer, then sign out
            // from the menu and confirm.
            foreach (var c in new[] { "tap Upgrade to Gold Club", "tap Remind Later", "menu", "tap Sign Out", "answer Yes" }) app.Do(c);
            app.SignIn("100006", "pass123");
            app.Do("wait");
            // On the next sign-in the saved answer suppresses the offer popup, so the Silver club
            // popup comes first.
            Assert.Contains("-- popup SilverScreen1Popup --", app.Screen());
            Assert.DoesNotContain("BRILERELSchemePopup", app.Screen());
        }

        [Fact]
        public void DiwaliOfferPopupAndMenuPage()
        {
            // A row with FLAG "Y" for 100001 makes the offer popup show at start with its PIN. The
            // same row backs the menu page.
            using var app = Home(db => db.Table("diwali_offers").Add(new JObject { ["RETAILER_CD"] = "100001", ["FLAG"] = "Y", ["URL"] = "https://offers.example/d1", ["PIN"] = "7788" }));
            var screen = app.Screen();
            Assert.Contains("-- popup DiwaliDhamakaPopup --", screen);
            Assert.Contains("PIN:  7788", screen);
            app.Do("tap DiwaliDhamakaUrl");
            Assert.Contains("opened browser https://offers.example/d1", app.Screen());
            app.Do("tap btnClose");
            app.Do("menu");
            app.Do("tap Diwali Dhamaka Offer");
            screen = app.Screen();
            Assert.Contains("DiwaliDhamakaPage ==", screen);
            Assert.Contains("[https://offers.example/d1]", screen);
        }

        [Fact]
        public void AnnouncementAndInactiveLetterShowAtStart()
        {
            // Activating the first announcement while signing in as 100003 shows the
            // inactive-retailer letter page under the announcement popup. btnClose dismisses only
            // the popup.
            using var app = Home(db => db.Table("announcements")[0]["ACTIVE"] = "Y", "100003");
            var screen = app.Screen();
            Assert.Contains("(InactiveRetDraftPage)", screen);
            Assert.Contains("/files/announcement_1.png", screen);
            app.Do("tap btnClose");
            Assert.DoesNotContain("AnnouncementImagePopup", app.Screen());
        }

        [Fact]
        public void GoldClubChoiceIsSavedAndShownOnHome()
        {
            using var app = Home(retailer: "100005");
            Assert.Contains("-- popup GoldSchemeScreen1Popup --", app.Screen());
            app.Do("tap Continue with Gold");
            app.Do("tap Submit");
            // Submitting with no target checked raises an alert. The assertion that follows checks
            // that no club row was written.
            Assert.Contains("Please select one target", app.Screen());
            app.Do("answer Ok");
            Assert.Null(Club(app.Db, "100005"));
            app.Do("check radioButton25");
            app.Do("tap Submit");
            app.Do("tap Yes");
            Assert.Contains("Welcome to the Obritia BRILEREL family", app.Screen());
            app.Do("tap Thanks");
            // radioButton25 on the Gold path saves target type GG. The Target panel total then
            // follows that type.
            Assert.Equal("GG", (string)Club(app.Db, "100005")["TARGET_TYP"]);
            app.Do("tap Target:");
            Assert.Contains("Total (Q2+Q3+Q4)  Rs.1020000", app.Screen());
        }

        [Fact]
        public void PlatinumAndSilverPathsSaveTheirTargets()
        {
            // Each path runs in its own app, and the first is disposed before the second starts.
            using (var app = Home(retailer: "100004"))
            {
                app.Do("tap Okay");
                app.Do("check radioButton25");
                app.Do("tap Submit");
                // Submitting on the Platinum path first warns about losing annual bonus points.
                // Yes accepts the warning and saves P/PG.
                Assert.Contains("You will lose out on Annual Bonus points", app.Screen());
                app.Do("tap Yes");
                app.Do("tap Thanks");
                Assert.Equal("P/PG", Club(app.Db, "100004")["Ret_Club"] + "/" + Club(app.Db, "100004")["TARGET_TYP"]);
            }
            using (var app = Home(retailer: "100006"))
            {
                // For 100006, Yes answers the appliances offer. Then Continue with Silver, Back
                // and Upgrade to Gold reach the Gold submit, which saves G/GS with no radio button
                // checked.
                app.Do("tap Yes");
                app.Do("answer OK");
                app.Do("tap Continue with Silver");
                app.Do("tap Back");
                app.Do("tap Upgrade to Gold Club");
                app.Do("tap Submit");
                app.Do("tap Thanks");
                Assert.Equal("G/GS", Club(app.Db, "100006")["Ret_Club"] + "/" + Club(app.Db, "100006")["TARGET_TYP"]);
            }
        }

        [Fact]
        public void RemindLaterOffersTheChoiceAgainFromHome()
        {
            using var app = Home(retailer: "100005");
            app.Do("tap Continue with Gold");
            // Remind Later saves no club. It adds a Select Annual Club tile to Home, which opens
            // the first club popup again.
            app.Do("tap Remind Later");
            Assert.Contains("[Select Annual Club]", app.Screen());
            app.Do("tap Select Annual Club");
            Assert.Contains("-- popup GoldSchemeScreen1Popup --", app.Screen());
        }

        [Theory]
        [InlineData("PG", "Rs.1062500")]
        [InlineData("PS", "Rs.1147500")]
        public void EachTargetTypeShowsItsTargets(string type, string total)
        {
            // This rewrites the first retailer_clubs row, the one whose type drives 100001's
            // Target total. Each type then gives its own Q2 to Q4 sum.
            using var app = Home(db => db.Table("retailer_clubs")[0]["TARGET_TYP"] = type);
            app.Do("tap Target:");
            Assert.Contains("Total (Q2+Q3+Q4)  " + total, app.Screen());
        }

        [Fact]
        public void BonusTablesAndSymbolsComeFromTheServer()
        {
            using var app = Home(retailer: "100005");
            // 100005 has no club chosen, so its club popup shows the info icons. Each icon opens a
            // popup filled from server data, and back closes it.
            app.Do("tap i_icon");
            var screen = app.Screen();
            Assert.Contains("QuarterBonusMultiplierTablePopup", screen);
            Assert.Contains("Minimum growth of 20% for bonus", screen);
            app.Do("back");
            app.Do("tap i_icon 2");
            Assert.Contains(">=16  20%", app.Screen());
            app.Do("back");
            app.Do("tap asterisk");
            Assert.Contains("On achievement of Annual target", app.Screen());
        }

        [Fact]
        public void WeeklyPointsForCpAndMr()
        {
            using var app = Home();
            // The weekly update is reached from the ledger page that SalesOrdersTests opens
            // through a notification.
            SalesOrdersTests.OpenFromNotification(app, "LedgerDetailPage");
            app.Do("tap WEEKLY UPDATE");
            var screen = app.Screen();
            Assert.Contains("Earned Points: 160", screen);
            Assert.Contains("Total Secondary Sales: 16000", screen);
            Assert.Contains("1500  3000  4500  2000", screen);
            Assert.Contains("Range multiplier earned  10%", screen);
            Assert.Contains("Frequency multiplier earned  20%", screen);
            Assert.Contains("Downlight 12W", screen);
            Assert.DoesNotContain("Wall Fan", screen);
            // The MR tab replaces the CP product list and multipliers. CP-only products such as
            // the downlight must disappear.
            app.Do("tap MR");
            screen = app.Screen();
            Assert.Contains("Mixer Grinder 750W", screen);
            Assert.Contains("Range multiplier earned  0%", screen);
            Assert.DoesNotContain("Downlight 12W", screen);
        }
    }
}
