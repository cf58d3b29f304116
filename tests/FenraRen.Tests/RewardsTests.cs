using FenraRen.Host;
using FenraRen.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>gift catalogue, cart and redemption, tracking, earned points, weekly update, catalogues, focused products.</summary>
    public class RewardsTests
    {
        /// <summary>Signed in as 100001 on the seed changed by seed, the popups of Home closed, then the given commands.</summary>
        static AppDriver Open(Action<StandInServer.Db> seed, string platform, params string[] commands)
        {
            var app = AppDriver.Start(platform: platform, seed: seed);
            app.SignIn("100001", "pass123");
            app.Do("wait");
            while (app.Screen().Contains("-- popup")) app.Do("back");
            Do(app, commands);
            return app;
        }

        /// <summary>
        /// This shortcut uses the default seed and the Android platform, and is the overload most
        /// tests use.
        /// </summary>
        static AppDriver Open(params string[] commands) => Open(seed: null, "Android", commands);

        /// <summary>
        /// A wait command follows every command here, so the screen read next comes after the
        /// command's work; the Do in SalesOrdersTests sends commands without waits.
        /// </summary>
        static void Do(AppDriver app, params string[] commands) { foreach (var c in commands) { app.Do(c); app.Do("wait"); } }

        /// <summary>
        /// The text is checked before answering, so a test fails on an unexpected dialog instead of
        /// dismissing it with the given button.
        /// </summary>
        static void Alert(AppDriver app, string text, string button)
        {
            Assert.Contains(text, app.Screen());
            app.Do("answer " + button);
        }

        /// <summary>
        /// Reads the wallet balance straight from the data layer rather than from a screen, so
        /// before-and-after amounts can be compared exactly as decimals.
        /// </summary>
        static decimal Balance(string ret = "100001") => decimal.Parse(new clsCommonDA().GetWalletPointsData(ret).Result);

        /// <summary>
        /// Collects every redemption line under 100001's headers whose STATUS matches. "C" holds
        /// the cart lines and "Placed" the checked-out order lines; lines are joined to headers
        /// through REDEMPTION_HDR_ID.
        /// </summary>
        static List<JObject> Lines(AppDriver app, string status) => app.Db.Where("redemptions", "RETAILER_CD", "100001").Where(h => (string)h["STATUS"] == status)
            .SelectMany(h => app.Db.Where("redemption_lines", "REDEMPTION_HDR_ID", (string)h["REDEMPTION_HDR_ID"])).ToList();

        /// <summary>The Steel Water Bottle (500 points) in the cart, the cart page on top.</summary>
        static AppDriver InCart() => Open("tap Redeem Other Gifts", "tap VIEW", "tap Accept the Terms", "tap Add to Cart");

        /// <summary>
        /// Only the bottle is expected in this catalogue; Old Torch and LED Bulb Pack must not be
        /// listed. Add to Cart stays disabled until the terms are accepted.
        /// GlobalClass.EarnedPoints must carry the same balance as the wallet call.
        /// </summary>
        [Fact]
        public void GiftCatalogueOpensGiftDetails()
        {
            using var app = Open("tap Redeem Other Gifts");
            var screen = app.Screen();
            Assert.Contains("Steel Water Bottle\n  500 Points", screen);
            Assert.DoesNotContain("Old Torch", screen);
            Assert.DoesNotContain("LED Bulb Pack", screen);
            Do(app, "tap VIEW");
            screen = app.Screen();
            Assert.Contains("== Product Description", screen);
            Assert.Contains("1 litre insulated bottle", screen);
            Assert.Contains("Stainless steel, keeps cold 24 h", screen);
            Assert.Contains("Delivery within 30 days of the order.", screen);
            Assert.Contains("[Add to Cart (disabled)]", screen);
            Do(app, "tap Accept the Terms");
            Assert.Contains("[Add to Cart]", app.Screen());
            Assert.Equal(Balance().ToString(), GlobalClass.EarnedPoints);
        }

        [Fact]
        public void OneTimeGiftsShowEligibilityFromCumulativePoints()
        {
            using var app = Open("menu", "tap Redeem International Tour Gift Points");
            var cumulative = int.Parse(new clsCommonDA().GET_CUMULATIVE_POINTS("100001").Result);
            var screen = app.Screen();
            Assert.Contains("Goa Tour\n  Eligible on: 2000 Points\n  ELIGIBLE", screen);
            // Points Needed is the gap from the cumulative points to the threshold; with a
            // cumulative of 12000 it would read 8000, while Goa's 2000 threshold is already met.
            Assert.Contains("Dubai Tour\n  Eligible on: 20000 Points\n  Points Needed: " + (20000 - cumulative), screen);
        }

        [Fact]
        public void ClaimedOneTimeGiftIsRefused()
        {
            using var app = Open("menu", "tap Redeem International Tour Gift Points", "tap VIEW", "tap Add to Cart");
            Assert.Contains("== My Cart", app.Screen());
            Assert.Equal("One time gift", (string)new clsCommonDA().Get_retailer_cart_dtls("100001").Result[0].IsOneTimeGift);
            // A direct add of the already carted one-time gift T301 comes back as a single row. In
            // that row REDEMPTION_DTL_ID is "-1" and the refusal text sits in REDEMPTION_HDR_ID.
            var rejected = new clsCommonDA().PROC_ADD_TO_CARTV2("100001", "E", "0", "T301", "1", "0", "0", "x").Result[0];
            Assert.Equal("-1", rejected.REDEMPTION_DTL_ID);
            Assert.Equal("This one time gift is already claimed", rejected.REDEMPTION_HDR_ID);
            // Two backs return to the tour list; the claimed gift's page then keeps Add to Cart
            // disabled.
            Do(app, "back", "back", "tap VIEW");
            Assert.Contains("[Add to Cart (disabled)]", app.Screen());
        }

        [Fact]
        public void AddToCartTwiceOpensTheCartWithOneLine()
        {
            using var app = InCart();
            Assert.Contains("Total Points (1 Items):500", app.Screen());
            // Adding the same gift again keeps one cart line at quantity 1, so the total stays 500
            // instead of becoming 1000.
            Do(app, "back", "tap Add to Cart");
            Assert.Contains("Total Points (1 Items):500", app.Screen());
            var line = Assert.Single(Lines(app, "C"));
            Assert.Equal("1", (string)line["QTY"]);
        }

        [Fact]
        public void CartQuantityChangesAndDeleteEmptiesIt()
        {
            using var app = Open("tap Redeem Gifts", "tap VIEW", "tap Add to Cart", "tap +");
            // This gift is 200 points, so + takes the line to quantity 2 and 400 points.
            Assert.Contains("Total Points (1 Items):400", app.Screen());
            Assert.Equal("400", (string)Lines(app, "C").Single()["TOTAL_PT"]);
            // The first - brings it back to 200; the second leaves it at 200, so the quantity does
            // not drop below 1.
            Do(app, "tap -", "tap -");
            Assert.Contains("Total Points (1 Items):200", app.Screen());
            Do(app, "back", "back", "back", "tap Redeem Other Gifts", "tap VIEW", "tap Accept the Terms", "tap Add to Cart");
            // Adding the 500-point bottle gives two lines: 200 + 500 = 700.
            Assert.Contains("Total Points (2 Items):700", app.Screen());
            Do(app, "tap Delete");
            Do(app, "tap Delete");
            Assert.Contains("Your Cart is Empty", app.Screen());
            Assert.Empty(Lines(app, "C"));
        }

        [Fact]
        public void CheckoutWithOtpPlacesTheOrderAndSpendsThePoints()
        {
            using var app = InCart();
            var before = Balance();
            // Checkout shows the seeded delivery address before the OTP is requested.
            Do(app, "tap Proceed To Checkout");
            Assert.Contains("12 Market Road", app.Screen());
            Do(app, "tap Confirmed Address", "tap Deliver to this address");
            Alert(app, "OTP is sent on mobile number ending with 0001", "OK");
            // The code is read from the latest checkout_otps row and must match the SMS text in
            // the outbox.
            var otp = (string)app.Db.Table("checkout_otps").Last()["OTP"];
            Assert.Contains("To 9876500001: Your OTP for the gift redemption is " + otp, app.Db.Outbox);
            Do(app, "type txtOTP 000000", "tap SUBMIT");
            Alert(app, "Invalid OTP, please try again", "OK");
            Do(app, "type txtOTP " + otp, "tap SUBMIT");
            var screen = app.Screen();
            Assert.Contains("== Order Confirmation", screen);
            Assert.Contains("Steel Water Bottle", screen);
            // Placing the order spends exactly the bottle's 500 points, empties the cart and
            // leaves one Placed line for G101.
            Assert.Equal(before - 500, Balance());
            Assert.Empty(Lines(app, "C"));
            Assert.Single(Lines(app, "Placed").Where(l => (string)l["ITM_CD"] == "G101"));
        }

        [Fact]
        public void TrackGiftsListsOrdersAndOpensHistory()
        {
            using var app = Open("menu", "tap Track Gift");
            var screen = app.Screen();
            // Order 7002 has no Cancel Gift button and 7001 has one; row 1 opens the history of
            // 7002.
            Assert.Contains("1. 7002  20-Nov-2026  500\n", screen);
            Assert.Contains("2. 7001  14-Dec-2026  800  [Cancel Gift]", screen);
            Do(app, "row listview 1");
            screen = app.Screen();
            Assert.Contains("Order ID: 7002", screen);
            Assert.Contains("Steel Water Bottle", screen);
            Assert.Contains("24-Nov-2026  Dispatched  Sent by courier", screen);
        }

        [Fact]
        public void CancelGiftReturnsThePoints()
        {
            using var app = Open("menu", "tap Track Gift");
            var before = Balance();
            app.Do("tap Cancel Gift");
            Alert(app, "Are you sure you want to Cancel this gift?", "Yes");
            // The wait lets the cancellation finish before the success alert is checked.
            app.Do("wait");
            Alert(app, "Gift cancelled successfully", "Ok");
            Assert.DoesNotContain("Cancel Gift", app.Screen());
            // Cancelling 7001 refunds its 800 points and marks the header Cancelled. A direct
            // cancel of 7002, which has no button, returns a refusal message.
            Assert.Equal(before + 800, Balance());
            Assert.Equal("Cancelled", (string)app.Db.Where("redemptions", "REDEMPTION_HDR_ID", "7001").Single()["STATUS"]);
            Assert.Equal("This gift order can no longer be cancelled", new clsCommonDA().Cancel_Gift("7002", "100001").Result);
        }

        [Fact]
        public void PointsMustCoverTheGift()
        {
            // With points_opening cleared, the test expects the balance to be below the bottle's
            // 500 points, so the add is refused.
            using var app = Open(db => db.Table("points_opening").Clear(), "Android", "tap Redeem Other Gifts", "tap VIEW", "tap Accept the Terms", "tap Add to Cart");
            Alert(app, "You do not have sufficient points", "OK");
            // Even with 99999 in that argument the data layer refuses on the wallet balance, and
            // nothing reaches the cart.
            var rejected = new clsCommonDA().PROC_ADD_TO_CARTV2("100001", "E", "99999", "G101", "1", "0", "0", "x").Result[0];
            Assert.Equal("Insufficient points", rejected.REDEMPTION_HDR_ID);
            Assert.Empty(Lines(app, "C"));
            // A balance of exactly the gift's 500 points covers it.
            app.Db.Table("points_opening").Add(new JObject { ["RETAILER_CD"] = "100001", ["POINTS"] = 500 - Balance() });
            // After the alert the gift page is still open, so the same tap retries the add once
            // the balance is raised.
            app.Do("tap Add to Cart");
            Assert.Contains("Total Points (1 Items):500", app.Screen());
        }

        [Fact]
        public void OnlyTheLatestCheckoutOtpCounts()
        {
            using var app = InCart();
            Do(app, "tap Proceed To Checkout", "tap Confirmed Address", "tap Deliver to this address", "answer OK");
            var first = (string)app.Db.Table("checkout_otps").Last()["OTP"];
            // Requesting delivery a second time creates another checkout_otps row.
            Do(app, "tap Deliver to this address", "answer OK");
            var second = (string)app.Db.Table("checkout_otps").Last()["OTP"];
            // The stale-code check runs only when the two codes differ, since equal codes would
            // make the first one valid too.
            if (first != second)
            {
                Do(app, "type txtOTP " + first, "tap SUBMIT");
                Alert(app, "Invalid OTP, please try again", "OK");
            }
            Do(app, "type txtOTP " + second, "tap SUBMIT");
            Assert.Contains("== Order Confirmation", app.Screen());
        }

        [Fact]
        public void CatalogueCategoryPdfIsDownloadedAndShown()
        {
            // On iOS, tapping a category downloads its PDF. The saved entry in
            // App.settingModel.CatalougeList points to a file whose text starts with %PDF.
            using var app = Open(seed: null, "iOS", "menu", "tap Product Catalogue");
            Assert.Contains("Fans", app.Screen());
            Do(app, "tap Fans");
            Assert.Contains("== CatalogueDisplay", app.Screen());
            var saved = App.settingModel.CatalougeList.Single(c => c.Cat_Name == "Fans");
            Assert.StartsWith("%PDF", File.ReadAllText(saved.FilePath));
        }

        [Fact]
        public void EarnedPointsListsTheCycles()
        {
            using var app = Open("menu", "tap My Earned Points");
            var screen = app.Screen();
            var cycles = new clsCommonDA().Get_Cycle_data().Result;
            // The picker opens on cycles[1], with cycles[0] and cycles[1] as its choices; each
            // cycle shows its own cumulative sales.
            Assert.Contains("<cyclePicker: " + cycles[1].TEXT + " | " + cycles[0].TEXT + ", " + cycles[1].TEXT, screen);
            Assert.Contains("(Cumulative sales: 305000)", screen);
            Do(app, "pick cyclePicker " + cycles[0].TEXT);
            Assert.Contains("(Cumulative sales: 321000)", app.Screen());
        }

        [Fact]
        public void EarnedPointsOfACycleComeFromThePurchasesAndCredits()
        {
            using var app = Open("menu", "tap My Earned Points");
            Do(app, "pick cyclePicker " + new clsCommonDA().Get_Cycle_data().Result[0].TEXT);
            var screen = app.Screen();
            // The cycle total must equal 160 + 16 + 32 + 152 = 360, next to the secondary sales of
            // 16000.
            Assert.Contains("Total secondary sales: 16000\nTotal points of the cycle: " + (160 + 16 + 32 + 152), screen);
            foreach (var field in new[] { "BASIC_EARNED_PT: 160", "RMA_EARNED_PT: 20", "QTY_CONSUMER: 2", "BASIC_POINT_CONSUMER: 10", "BONUS_PT: 40", "LOYALITY_POINTS: 25",
                "Consistent_Cycle: 2", "Consistent_points: 12", "SCHEME_POINTS: 30", "SPECIAL_POINTS: 15", "SPECIAL_POINTS_DESC: Counter display" })
                Assert.Contains(field, screen);
            Do(app, "pick cyclePicker " + new clsCommonDA().Get_Cycle_data().Result[1].TEXT);
            // The trailing spaces end the match at 0, so a longer value starting with 0 would not
            // pass.
            Assert.Contains("RMA_EARNED_PT: 0  ", app.Screen());
        }

        [Fact]
        public void WeeklyUpdateShowsTheRunningCycle()
        {
            using var app = Open("tap My Weekly Update");
            var screen = app.Screen();
            Assert.Contains("Total secondary sales: 16000", screen);
            Assert.Contains("WK1  WK2  WK3  WK4\n  1500  3000  6300  5200", screen);
            Assert.Contains("SKUs bought  8\n  Range multiplier earned  10%", screen);
            Assert.Contains("8  M202  Steam Iron", screen);
            // Only the text before the quarter heading is searched, so Wall Fan may be listed
            // under the quarter's purchases but not earlier.
            Assert.DoesNotContain("  A107  Wall Fan", screen.Split("Item Purchased in Current Quarter")[0]);
        }

        [Fact]
        public void FocusedProductsSearchAndPlayVideo()
        {
            using var app = Open(seed: null, "iOS", "menu", "tap Focused Products");
            // Only Ceiling Fan carries a Play Video button, and it is listed before LED Batten.
            Assert.Contains("1. Ceiling Fan 1200mm (5001)  [Play Video]\n    2. LED Batten 20W (A102)", app.Screen());
            Do(app, "tap Play Video");
            Assert.Contains("(VideoPage)", app.Screen());
            // The search term in capitals still finds "LED Batten", and Ceiling Fan drops out of
            // the list.
            Do(app, "back", "type Search product item BATTEN");
            Assert.Contains("1. LED Batten 20W (A102)", app.Screen());
            Assert.DoesNotContain("Ceiling Fan", app.Screen());
        }

        [Fact]
        public void NoFocusedProductsShowsTheAlert()
        {
            // With no retailer_beats rows, the page shows the no-product alert instead of a list.
            using var app = Open(db => db.Table("retailer_beats").Clear(), "iOS", "menu", "tap Focused Products");
            Assert.Contains("No focused product found", app.Screen());
        }
    }
}
