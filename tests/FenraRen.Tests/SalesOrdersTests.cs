using System.Globalization;
using FenraRen.Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>distributor sales orders, price list, ledger, sub-stockiest reports and stock, inactive letter, omni channel.</summary>
    public class SalesOrdersTests
    {
        /// <summary>
        /// Both upload tests write a minimal PDF to this temp path before use, so the document
        /// picker always finds a file.
        /// </summary>
        static readonly string Invoice = Path.Combine(Path.GetTempPath(), "fenraren-orders-invoice.pdf");

        /// <summary>Signs in; a sub-stockiest (100003) first reads its inactive-retailer letter; then opens a menu entry.</summary>
        static AppDriver Start(string retailer = "100001", string menu = null, Action<StandInServer.Db> seed = null, string platform = "Android")
        {
            var app = AppDriver.Start(platform, seed: seed);
            app.SignIn(retailer, "pass123");
            // Sub-stockiest 100003 is shown its inactive-retailer letter right after sign-in; it
            // has to be dismissed before the menu can be used.
            if (retailer == "100003") app.Do("tap Done");
            if (menu != null) Do(app, "menu", "tap " + menu);
            return app;
        }

        /// <summary>
        /// Commands are sent back to back with no wait after each one.
        /// </summary>
        static void Do(AppDriver app, params string[] commands) { foreach (var c in commands) app.Do(c); }

        /// <summary>Opens the page that the retailer's notification names (LedgerDetailPage has no other opener; the omni pages no menu entry).</summary>
        internal static void OpenFromNotification(AppDriver app, string page)
        {
            // Ids are compared as integers, so "10" sorts after "9". The list position of the
            // notification that navigates to FenraRen.Views.<page>, plus one, is the 1-based row
            // to tap; a match that is third by id taps row 3.
            var rows = app.Db.Where("notifications", "Obritia_retailer_cd", "100001").OrderBy(n => int.Parse((string)n["Notification_Id"])).ToList();
            Do(app, "menu", "tap My Notifications", "row itemListview " + (rows.FindIndex(n => (string)n["App_Navigation"] == "FenraRen.Views." + page) + 1));
        }

        /// <summary>Signs 100002 in for the first time (password changed to pass123) and answers its start-up popups above
        /// <paramref name="upTo"/> (all when null).</summary>
        static AppDriver FirstSignIn(string upTo = null)
        {
            var app = AppDriver.Start();
            app.SignIn("100002", "first1");
            // The first sign-in lands on the password change, so the sign-in is repeated with the
            // new password.
            Do(app, "type txtPasswd first1", "type txtNewPasswd pass123", "type txtConfirmPasswd pass123", "tap btnChangePw", "answer OK");
            app.SignIn("100002", "pass123");
            app.Do("wait");
            ClosePopups(app, upTo);
            return app;
        }

        /// <summary>Answers 100002's start-up popups above <paramref name="upTo"/> (all when null); they come in any order.</summary>
        static void ClosePopups(AppDriver app, string upTo = null)
        {
            // Maps each popup name to the commands that dismiss it; the survey and PAN popups need
            // their fields answered before they close.
            var close = new Dictionary<string, string[]>
            {
                ["OmniDeclarationPopup"] = new[] { "tap Cancel" }, ["DiwaliDhamakaPopup"] = new[] { "tap btnClose" }, ["MandatoryKYCPopupPage"] = new[] { "tap Maybe Later" },
                ["SurveyQAPage"] = new[] { "tap Satisfied", "tap Submit", "answer Ok" },
                ["PANDetailsPage"] = new[] { "type txtPanHoderName Anil Gupta", "type txtPanCardNumber GUPTA1234A", "check disclaimerCheckbox", "tap btnSUBMIT", "answer OK" }
            };
            // The slice drops the 9-character "-- popup " prefix and the 3-character " --" suffix,
            // so "-- popup SurveyQAPage --" gives "SurveyQAPage". The loop stops when no popup
            // remains or upTo is on top; a popup missing from the map throws KeyNotFoundException.
            for (string top; (top = app.Screen().Split('\n').LastOrDefault(l => l.StartsWith("-- popup "))?[9..^3]) != null && top != upTo;) Do(app, close[top]);
        }

        /// <summary>
        /// Single requires exactly one declaration row for 100002; "A" is its status once accepted.
        /// </summary>
        static string Declaration(AppDriver app) => (string)app.Db.Where("omni_declarations", "RETAILER_CD", "100002").Single()["STATUS"];

        /// <summary>
        /// The to date is set before the from date; the report refuses a from date later than the
        /// to date, as SalesOrderReportRefusesReversedDates shows.
        /// </summary>
        static void Range(AppDriver app) => Do(app, "pick toDate 2026-12-31", "pick fromDate 2026-12-01");

        /// <summary>
        /// The search narrows the list, and the quantity is then typed into the quantity field.
        /// </summary>
        static void OrderQty(AppDriver app, string item, string qty) => Do(app, "type searchBar " + item, "type lastPayAmtTxt " + qty);

        [Fact]
        public void PlaceSalesOrderWithDemoAndSeeItInTheReport()
        {
            using var app = Start(menu: "Sales Order");
            var screen = app.Screen();
            Assert.Contains("Ceiling Fan 1200mm ( 5001 ) | MRP:  2900  RLP:  2400", screen);
            // A product with an RLP of 0 is still listed.
            Assert.Contains("Mixer Grinder 750W ( 5003 ) | MRP:  3600  RLP:  0", screen);
            Do(app, "pick categoryPicker Lighting");
            Assert.DoesNotContain("Ceiling Fan", app.Screen());
            Do(app, "tap Demo");
            Assert.Contains("VideoPage", app.Screen());
            Do(app, "back", "pick categoryPicker All");
            OrderQty(app, "LED", "3");
            OrderQty(app, "Fan", "-2");
            Assert.Contains("Cannot enter negative QTY", app.Screen());
            // After the negative-quantity alert the Fan quantity is retyped as 2, and the search
            // is cleared before moving on.
            Do(app, "answer Ok", "type lastPayAmtTxt 2", "type searchBar ", "tap Next");
            screen = app.Screen();
            Assert.Contains("Material will be dispatched from Pune Distributors", screen);
            Assert.Contains("Total No. of SKU: 2", screen);
            // The expected amount is 2 fans × 2400 + 3 LED × 350, that is 4800 + 1050 = 5850.
            Assert.Contains("Total Ordered QTY: 5  Total Amount: 5850", screen);
            Do(app, "tap Confirm Order");
            Assert.Contains("Order Created Successfully", app.Screen());
            app.Do("answer Ok");
            var order = app.Db.Where("so_hdr", "Retailer_cd", "100001").Last();
            Assert.Equal("2001", (string)order["Cust_cd"]);
            // Each saved detail row's quantity times rate must give the two line values, in this
            // order.
            Assert.Equal(new[] { 4800.0, 1050.0 }, app.Db.Table("so_dtl").Where(d => (double)d["So_Hdr_id"] == (double)order["So_Hdr_id"]).Select(d => (double)d["Ord_Qty"] * (double)d["rate"]));

            Do(app, "menu", "tap Sales Order Report");
            Assert.Contains($"Order No: {order["So_Hdr_id"]}  Order Amt: 5850", app.Screen());
            Do(app, "row OrderListView 1");
            Assert.Contains("Distributor Name: Pune Distributors (2001)", app.Screen());
            Do(app, "tap Item Details");
            Assert.Contains("FAN (Total Value: 4800)", app.Screen());
        }

        [Fact]
        public void ReportGroupsATrendItemUnderItsDivision()
        {
            using var app = Start(menu: "Sales Order");
            OrderQty(app, "Water", "1");
            Do(app, "type searchBar ", "tap Next", "tap Confirm Order", "answer Ok", "menu", "tap Sales Order Report", "row OrderListView 1", "tap Item Details");
            // Water Heater, at 7000, is grouped under the DAP division and not under an OTHER
            // group.
            Assert.Contains("DAP (Total Value: 7000)", app.Screen());
            Assert.DoesNotContain("OTHER", app.Screen());
        }

        [Fact]
        public void ConfirmingWithAllQuantitiesZeroedIsRefused()
        {
            using var app = Start(menu: "Sales Order");
            OrderQty(app, "LED", "3");
            Do(app, "type searchBar ", "tap Next", "type lastPayAmtTxt 0", "tap Confirm Order");
            Assert.Contains("Please enter quantity for at least one item", app.Screen());
            // The seed already holds one so_hdr row for 100001, so Single proves no new order was
            // written.
            Assert.Single(app.Db.Where("so_hdr", "Retailer_cd", "100001"));
        }

        [Fact]
        public void CatalogueAndPriceListPriceByTheRetailersPriceListType()
        {
            // Setting the retailer's price list type to HILL prices the fan at 2500 instead of
            // 2400, both on screen and in the saved rate.
            using var app = Start(menu: "Sales Order", seed: db => db.Where("dso_retailers", "Retailer_cd", "100001").First()["RETAILER_PRICELIST"] = "HILL");
            Assert.Contains("Ceiling Fan 1200mm ( 5001 ) | MRP:  2900  RLP:  2500", app.Screen());
            // With no search, the quantity lands on the first row, which is the fan.
            Do(app, "type lastPayAmtTxt 1", "tap Next", "tap Confirm Order", "answer Ok");
            Assert.Equal(2500, (double)app.Db.Table("so_dtl").Last()["rate"]);
        }

        [Fact]
        public void PriceListShowsRlpOfTheAttachedListOrNone()
        {
            using (var app = Start(menu: "Price List", platform: "iOS"))
            {
                var screen = app.Screen();
                Assert.Contains("Attached Pricelist : PL-PUNE (URBAN)", screen);
                Assert.Contains("Product: Water Heater 15L | RLP: 7000  MRP: 8200", screen);
                Do(app, "type SearchBar1 fan");
                Assert.DoesNotContain("Water Heater", app.Screen());
            }
            // With dso_retailers emptied, no price list is attached and the page says so.
            using var other = Start(menu: "Price List", platform: "iOS", seed: db => db.Table("dso_retailers").Clear());
            Assert.Contains("No pricelist found", other.Screen());
        }

        [Fact]
        public void SalesOrderReportRefusesReversedDates()
        {
            using var app = Start(menu: "Sales Order Report");
            Range(app);
            Assert.Contains("Total Sales Amt: 3500", app.Screen());
            // A from date after the to date raises an alert, and the earlier list of one 3500
            // order stays shown.
            Do(app, "pick fromDate 2027-01-05");
            Assert.Contains("From date cannot be greater than To date", app.Screen());
            app.Do("answer Ok");
            Assert.Contains("Order No: 1  Order Amt: 3500", app.Screen());
        }

        [Fact]
        public void SubStockiestOrdersAndCollectionsBetweenDates()
        {
            using var app = Start("100003", "Substockiest Sales Order");
            Range(app);
            var screen = app.Screen();
            Assert.Contains("Total Sales Amt: 9180", screen);
            // In the sub-stockiest report the retailer code stands where the name would be shown.
            Assert.Contains("Retailer Name: 100011 | Order No: 2  Order Amt: 6720", screen);
            Do(app, "menu", "tap Collection Report");
            Range(app);
            screen = app.Screen();
            Assert.Contains("Total Collection Amt: 5960", screen);
            Assert.Contains("Desai Stores | Rcpt No.:  RC-502", screen);
        }

        [Fact]
        public void OutstandingAndPdcTabs()
        {
            using var app = Start(menu: "Outstanding & PDC Reports");
            var screen = app.Screen();
            Assert.Contains("INV/7781  10-Nov-2026  12500  10-Dec-2026", screen);
            Assert.Contains("Total OS Amt:  16800", screen);
            Do(app, "tap PDC Report");
            Assert.Contains("004512  28-Dec-2026  6000  Against INV/7781", app.Screen());
            Assert.Contains("Total PDC Amt:  6000", app.Screen());
        }

        [Fact]
        public void LedgerSummaryFromNotificationOpensItsPages()
        {
            using var app = Start();
            OpenFromNotification(app, "LedgerDetailPage");
            var screen = app.Screen();
            // The ledger summary has no menu entry and is reached only through its notification.
            Assert.Contains("Total OS Amt:      16800", screen);
            Assert.Contains("Last Payment Date:      12-Dec-2026", screen);
            Assert.Contains("Last SO Amt:         3500", screen);
            Do(app, "tap OUTSTANDINGS");
            Assert.Contains("OutstandingDetailPage", app.Screen());
            Do(app, "back", "tap WEEKLY UPDATE");
            Assert.Contains("BRILERELPointsPage", app.Screen());
            Do(app, "back", "tap ORDERS");
            Assert.Contains("Catalogue", app.Screen());
        }

        [Fact]
        public void UpdateStocksSavesAndReadsBack()
        {
            using var app = Start("100003", "Update Stocks");
            Assert.Contains("Mixer Grinder 750W | Existing Stock:  6", app.Screen());
            // A count corrected to zero is a count like any other.
            Do(app, "type listviewStock 1 5", "type listviewStock 1 0", "type searchBar Iron", "type listviewStock 1 12", "tap btnOther", "type otherlistviewStock 1 4", "tap Update Stocks");
            Assert.Contains("Stocks updated successfully", app.Screen());
            app.Do("answer Ok");
            Assert.Contains("Iron 1000W | Existing Stock:  12", app.Screen());
            // Item 5009 keeps the count from the Other list, and 5003 is stored as 0 rather than
            // skipped.
            Assert.Equal("4", (string)app.Db.Where("ss_stock", "itm_cd", "5009").Single()["stock"]);
            Assert.Equal("0", (string)app.Db.Where("ss_stock", "itm_cd", "5003").Single()["stock"]);
        }

        [Fact]
        public void NegativeStockIsRefusedAndNothingSaved()
        {
            using var app = Start("100003", "Update Stocks");
            Do(app, "tap btnFAN", "type listviewStock 1 -1");
            Assert.Contains("Stocks cannot be negative", app.Screen());
            Do(app, "answer Ok", "tap Update Stocks");
            // The negative count is refused on the device, so the server's "Invalid stock -1"
            // message never appears and item 5001 keeps its seeded 3.
            Assert.DoesNotContain("Invalid stock -1", app.Screen());
            Assert.Equal("3", (string)app.Db.Where("ss_stock", "itm_cd", "5001").Single()["stock"]);
        }

        [Fact]
        public void InactiveLetterIsShownUntilDone()
        {
            using var app = AppDriver.Start();
            app.SignIn("100003", "pass123");
            Assert.Contains("Generation Date:  15-Oct-2026", app.Screen());
            app.Do("tap Done");
            // Tapping Done sets Draft_Read_Flag to "Y"; opened again from the menu, the letter has
            // no Done button.
            Assert.Equal("Y", (string)app.Db.Where("inactive_letters", "RETAILER_CD", "100003").Single()["Draft_Read_Flag"]);
            Assert.Contains("HomeView", app.Screen());
            Do(app, "menu", "tap Inactive Retailer Letter");
            Assert.Contains("Generation Date:  15-Oct-2026", app.Screen());
            Assert.DoesNotContain("[Done]", app.Screen());
        }

        [Fact]
        public void OmniDeclarationWithOtpFromHomePopup()
        {
            // Popups are closed only until the omni declaration is on top.
            using var app = FirstSignIn("OmniDeclarationPopup");
            Assert.Contains("I Accept", app.Screen());
            Do(app, "check acceptBtn", "tap Submit");
            Assert.Contains("An OTP has been sent", app.Screen());
            // The OTP is the last word of the newest outbox message.
            var otp = app.Db.Outbox.Last().Split(' ').Last();
            Do(app, "answer Ok", "type otpEntry 0000", "tap Confirm OTP");
            Assert.Contains("Please enter valid OTP", app.Screen());
            Do(app, "answer Ok", "type otpEntry " + otp, "tap Confirm OTP");
            Assert.Contains("You have successfully accepted the E-declaration", app.Screen());
            app.Do("answer Ok");
            Assert.DoesNotContain("OmniDeclarationPopup", app.Screen());
            Assert.Equal("A", Declaration(app));
        }

        [Fact]
        public void OmniDeclarationOnItsPageFromTheNotification()
        {
            using var app = FirstSignIn();
            Do(app, "menu", "tap My Notifications", "tap Omni channel enrolment", "check acceptBtn", "tap Submit", "answer Ok");
            Do(app, "type otpEntry " + app.Db.Outbox.Last().Split(' ').Last(), "tap Confirm OTP");
            Assert.Contains("You have successfully accepted the E-declaration", app.Screen());
            app.Do("answer Ok");
            Assert.Equal("A", Declaration(app));
            // With the declaration accepted, the remaining start-up popups are closed before the
            // notification is revisited.
            ClosePopups(app);
            Do(app, "menu", "tap My Notifications", "tap Omni channel enrolment");
            Assert.Contains("You have already accepted the E-Declaration", app.Screen());
        }

        [Fact]
        public void WebOrderDeliveryListByStatus()
        {
            using var app = Start();
            OpenFromNotification(app, "OmniOrderListPage");
            Assert.Contains("WO1002/17-Dec-2026", app.Screen());
            Do(app, "pick statusPicker Cancelled");
            var screen = app.Screen();
            Assert.Contains("WO1003/01-Dec-2026", screen);
            Assert.DoesNotContain("WO1001", screen);
            // On a phone set to French, the list and the open order still count down to the SLA date.
            var culture = CultureInfo.CurrentCulture;
            // The culture is switched to French only for these checks and restored in finally, so
            // other tests keep their culture.
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                Do(app, "pick statusPicker All", "wait");
                // The countdown shows four two-digit fields.
                Assert.Matches(@"\d\d:\d\d:\d\d:\d\d", app.Screen());
                Do(app, "row OrderListView 1", "wait");
                Assert.Matches(@"\d\d:\d\d:\d\d:\d\d", app.Screen());
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void DeliverWebOrderWithSecretCodeAndInvoiceCopy()
        {
            File.WriteAllText(Invoice, "%PDF-1.4\n%%EOF\n");
            using var app = Start();
            OpenFromNotification(app, "OmniOrderListPage");
            Do(app, "row OrderListView 1", "type secretEntry 1111", "tap Confirm Delivery");
            Assert.Contains("Invalid secret code", app.Screen());
            // 4821 passes the code check, so the next refusal is the blank invoice number.
            Do(app, "answer Ok", "type secretEntry 4821", "tap Confirm Delivery");
            Assert.Contains("Invoice number cannot be blank", app.Screen());
            Do(app, "answer Ok", "tap Re-Generate Secret Code", "answer Ok");
            // Regenerating the code stores it in the order's OTP column and sends it by SMS.
            var code = (string)app.Db.Where("omni_orders", "Order_id", "WO1001").Single()["OTP"];
            Assert.Contains("9822000001: Secret code for the delivery of your order WO1001 is " + code, app.Db.Outbox.Last());
            Do(app, "type secretEntry " + code, "type invoiceEntry SE/101", "tap Upload Invoice Copy:", "answer Select Document", "answer " + Invoice,
                "tap Confirm Delivery");
            Assert.Contains("Order delivered successfully", app.Screen());
            var order = app.Db.Where("omni_orders", "Order_id", "WO1001").Single();
            // Delivery sets State to "D" and stores the invoice number and the uploaded copy's
            // URL.
            Assert.Equal("D", (string)order["State"]);
            Assert.Equal("SE/101", (string)order["invoice_no"]);
            Assert.EndsWith("/dmsomniinvoicecopy/Invoice-WO1001.pdf", (string)order["invoice_doc_url"]);
        }

        [Fact]
        public void EditWebOrderUploadsThenShowsInvoiceCopy()
        {
            File.WriteAllText(Invoice, "%PDF-1.4\n%%EOF\n");
            using var app = Start();
            OpenFromNotification(app, "EditOmniOrderListPage");
            Do(app, "pick statusPicker Order Delivered but invoice copy not uploaded");
            Assert.DoesNotContain("WO1001", app.Screen());
            Do(app, "row OrderListView 1");
            // A delivered order without a copy shows its stored invoice number as a disabled
            // field, so only the copy is uploaded.
            Assert.Contains("{invoiceEntry \"Enter Invoice No.\": SE/88 (disabled)}", app.Screen());
            Do(app, "tap Upload Invoice Copy:", "answer Select Document", "answer " + Invoice, "tap Confirm Delivery");
            Assert.Contains("Order delivered successfully", app.Screen());
            app.Do("answer Ok");
            Assert.EndsWith("Invoice-WO1002.pdf", (string)app.Db.Where("omni_orders", "Order_id", "WO1002").Single()["invoice_doc_url"]);
            OpenFromNotification(app, "EditOmniOrderListPage");
            Do(app, "pick statusPicker Order Delivered and invoice copy uploaded", "row OrderListView 1");
            // Once uploaded, tapping the file name opens the document viewer popup.
            Do(app, "tap Invoice-WO1002.pdf");
            Assert.Contains("-- popup KYCViewDocPopup --", app.Screen());
        }
    }
}
