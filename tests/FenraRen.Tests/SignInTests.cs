/*
 * Covers start-up, sign-in, password change and recovery by OTP, the side menu, sign-out, back
 * navigation, notifications, contacts and the PAN/GSTIN popup. Each test starts its own AppDriver.
 * SignIn types the credentials and taps LOGIN. Dismiss answers OK alerts so later commands reach
 * the page. Menu finds an entry's row number on screen by regex, taps it and returns the resulting
 * screen, and Opens checks the page name on that screen's first line. Assertions read the screen
 * text plus server tables (retailers, activity_log, Outbox, notifications, pan_gstn) and, in one
 * test, the local CreateNewDB store.
 */
using System.Text.RegularExpressions;
using FenraRen.Host;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>start, sign-in, passwords and OTPs, side menu, sign-out, back, notifications, contacts, PAN/GSTIN.</summary>
    public class SignInTests
    {
        /// <summary>
        /// Fetches the retailer's server row, so tests can read the stored password.
        /// </summary>
        static JObject Retailer(AppDriver app, string code) => app.Db.Retailer(code);

        /// <summary>
        /// Only types and taps. It does not check the outcome, which each test asserts itself.
        /// </summary>
        static void SignIn(AppDriver app, string user, string password)
        {
            app.Do("type txtUserName " + user);
            app.Do("type txtPassword " + password);
            app.Do("tap LOGIN");
        }

        /// <summary>Answers the alerts pages of other areas raise while they load, so the next command reaches the screen.</summary>
        static void Dismiss(AppDriver app)
        {
            while (Regex.Match(app.Screen(), @"^!! alert .*\[(OK|Ok)\]$", RegexOptions.Multiline) is { Success: true } m) app.Do("answer " + m.Groups[1].Value);
        }

        /// <summary>
        /// Pulls the six-digit code from the alert text. If no code is shown, the failed match
        /// yields an empty string.
        /// </summary>
        static string Otp(string screen) => Regex.Match(screen, @"Your OTP is (\d{6})").Groups[1].Value;

        /// <summary>Opens the side menu and taps the entry with that title (its row number as the screen shows it).</summary>
        static string Menu(AppDriver app, string title)
        {
            app.Do("menu");
            // Multiline lets ^ and $ match each screen line. A menu line is indented, has a number
            // and a dot, an optional image marker followed by two spaces, then the exact title to
            // the line end. For example, "  3. (img x.png)  Contact Us" yields row 3. Escape keeps
            // titles such as "Outstanding & PDC Reports" literal.
            var row = Regex.Match(app.Screen(), @"^\s+(\d+)\. (\(img [^)]*\)  )?" + Regex.Escape(title) + "$", RegexOptions.Multiline);
            Assert.True(row.Success, title + " is not in the menu:\n" + app.Screen());
            // Taps by row number, taken from the match, rather than by the title text.
            app.Do("row ListViewMenu " + row.Groups[1].Value);
            // Pages may raise alerts while loading, so they are answered before the screen is
            // returned.
            Dismiss(app);
            return app.Screen();
        }

        static void Opens(AppDriver app, string title, string page)
        {
            var screen = Menu(app, title);
            // Only the first screen line is checked. The page name may follow a space or an
            // opening parenthesis, with an optional closing one, before "==", as in "(HomeView)
            // ==".
            Assert.True(Regex.IsMatch(screen.Split('\n')[0], "[ (]" + page + "\\)? =="), title + " opened:\n" + screen);
        }

        [Fact]
        public void SignInOpensHomeAndSavesRetailer()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100001", "pass123");
            Assert.Contains("(HomeView) ==", app.Screen());
            // The local store must hold exactly one authenticated retailer, and it must be the one
            // who signed in. The using block disposes the store after reading.
            using (var db = new CreateNewDB())
                Assert.Equal("100001", db.Get_User_Info("Select * from clsAuthenticate_Retailer").Single().Obritia_retailer_cd);
            // Sign-in also logs a Login activity row under the retailer code.
            Assert.Contains(app.Db.Table("activity_log"), r => (string)r["Module_nm"] == "Login" && (string)r["Last_upd_by"] == "100001");
        }

        [Fact]
        public void SignInRefusesMissingOrWrongDetails()
        {
            using var app = AppDriver.Start();
            app.Do("tap LOGIN");
            Assert.Contains("Please Enter Username", app.Screen());
            app.Do("answer OK");
            app.Do("type txtUserName 100001");
            app.Do("tap LOGIN");
            Assert.Contains("Please Enter Password", app.Screen());
            app.Do("answer OK");
            app.Do("type txtPassword wrong");
            app.Do("tap LOGIN");
            Assert.Contains("valid username/password", app.Screen());
            app.Do("answer OK");
            // With the network off, even the correct password fails with a connection alert.
            app.Do("network off");
            app.Do("type txtPassword pass123");
            app.Do("tap LOGIN");
            Assert.Contains("Unable to connect to Server", app.Screen());
        }

        [Fact]
        public void FirstTimePasswordChange()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100002", "first1");
            // Retailer 100002 is sent to the change-password page on first sign-in.
            Assert.Contains("(frmChangePassword)", app.Screen());
            app.Do("type txtPasswd first1");
            app.Do("type txtNewPasswd secret9");
            app.Do("type txtConfirmPasswd secret9");
            app.Do("tap btnChangePw");
            Assert.Contains("Password changed successfully", app.Screen());
            app.Do("answer OK");
            Assert.Equal("secret9", (string)Retailer(app, "100002")["PASSWORD"]);
            // After the change, the old password is rejected and the new one reaches home.
            SignIn(app, "100002", "first1");
            Assert.Contains("valid username/password", app.Screen());
            app.Do("answer OK");
            app.Do("tap Forgot Password?");
            Assert.Contains("(frmForgetPw)", app.Screen());
            app.Do("back");
            SignIn(app, "100002", "secret9");
            Assert.Contains("(HomeView) ==", app.Screen());
        }

        [Fact]
        public void PasswordChangeChecksItsFields()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100002", "first1");
            app.Do("type txtPasswd first1");
            app.Do("type txtNewPasswd first1");
            app.Do("type txtConfirmPasswd other");
            app.Do("tap btnChangePw");
            // Each rule raises its own alert. The stored password must stay first1 when any check
            // fails.
            Assert.Contains("do not match", app.Screen());
            app.Do("answer OK");
            app.Do("type txtConfirmPasswd first1");
            app.Do("tap btnChangePw");
            Assert.Contains("must differ from the existing password", app.Screen());
            app.Do("answer OK");
            app.Do("type txtPasswd wrong");
            app.Do("type txtNewPasswd secret9");
            app.Do("type txtConfirmPasswd secret9");
            app.Do("tap btnChangePw");
            Assert.Contains("valid user name and password", app.Screen());
            Assert.Equal("first1", (string)Retailer(app, "100002")["PASSWORD"]);
        }

        [Fact]
        public void ForgotPasswordByOtp()
        {
            using var app = AppDriver.Start();
            app.Do("tap Forgot Password?");
            app.Do("type txtUserName 100001");
            app.Do("tap buttonLogin");
            var otp = Otp(app.Screen());
            Assert.Contains("ending with 0001", app.Screen());
            app.Do("answer OK");
            // Chooses an OTP guaranteed to differ from the real one: 222222 if the real one is
            // 111111, otherwise 111111.
            app.Do("type txtOTP " + (otp == "111111" ? "222222" : "111111"));
            app.Do("tap buttonSubmit");
            Assert.Contains("Please enter a valid OTP", app.Screen());
            app.Do("answer OK");
            // The OTP resets the account it was sent for, whatever the user name field holds now.
            app.Do("type txtUserName 100004");
            app.Do("type txtOTP " + otp);
            app.Do("tap buttonSubmit");
            Assert.Contains("(frmResetForgetPasswd)", app.Screen());
            app.Do("type txtNewPasswd reset77");
            app.Do("tap btnChangePw");
            // Submitting without the confirmation field filled asks for it to be re-entered.
            Assert.Contains("Re-enter new password", app.Screen());
            app.Do("answer OK");
            app.Do("type txtConfirmPasswd reset77");
            app.Do("tap btnChangePw");
            Assert.Contains("Password changed successfully", app.Screen());
            app.Do("answer OK");
            Assert.Contains("(HomeView) ==", app.Screen());
            // The reset applies to 100001, the account the OTP was sent for. 100004 keeps its
            // password.
            Assert.Equal("reset77", (string)Retailer(app, "100001")["PASSWORD"]);
            Assert.Equal("pass123", (string)Retailer(app, "100004")["PASSWORD"]);
        }

        [Fact]
        public void ForgotPasswordRefusesUnknownUser()
        {
            using var app = AppDriver.Start();
            app.Do("tap Forgot Password?");
            app.Do("type txtUserName 999999");
            app.Do("tap buttonLogin");
            Assert.Contains("Please enter a valid user name", app.Screen());
            // An unknown user name must queue no message at all.
            Assert.Empty(app.Db.Outbox);
        }

        [Fact]
        public void ForgotUserNameAndPasswordByMobile()
        {
            using var app = AppDriver.Start();
            app.Do("tap Forgot User Name / Password?");
            // Eleven digits are typed but the field shows ten, so the input is capped at ten
            // digits.
            app.Do("type txtMobile 98765000039");
            Assert.Contains(": 9876500003}", app.Screen());
            app.Do("tap buttonLogin");
            var otp = Otp(app.Screen());
            app.Do("answer OK");
            app.Do("type txtOTP " + (otp == "111111" ? "222222" : "111111"));
            app.Do("tap buttonSubmit");
            Assert.Contains("Please enter a valid OTP", app.Screen());
            app.Do("answer OK");
            // No password message may be queued before the correct OTP.
            Assert.DoesNotContain(app.Db.Outbox, m => m.Contains("password is"));
            app.Do("type txtOTP " + otp);
            app.Do("tap buttonSubmit");
            // The correct OTP shows the user name and password on screen, then returns to Login.
            Assert.Contains("user name is 100003 and your password is pass123", app.Screen());
            app.Do("answer OK");
            Assert.StartsWith("== Login ==", app.Screen());
        }

        [Fact]
        public void ForgotUserNameRefusesUnknownMobile()
        {
            using var app = AppDriver.Start();
            app.Do("tap Forgot User Name / Password?");
            app.Do("type txtMobile 9000000000");
            app.Do("tap buttonLogin");
            Assert.Contains("Please enter a valid mobile number", app.Screen());
            app.Do("answer OK");
            // After the refusal the mobile field stays, and no OTP field appears.
            Assert.Contains("{txtMobile", app.Screen());
            Assert.DoesNotContain("txtOTP", app.Screen());
        }

        [Fact]
        public void MenuEntriesOpenTheirPages()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100003", "pass123");
            // Retailer 100003's sign-in raises alerts, which are answered before the menu is used.
            Dismiss(app);
            var pages = new Dictionary<string, string>
            {
                ["Change KYC"] = "KYCPage", ["My Consumers"] = "MyConsumerView", ["My Weekly Update"] = "frmdailyUpdate",
                ["My Earned Points"] = "frmEarnedPoints", ["Redeem Points"] = "RedeemGiftsView", ["Redeem International Tour Gift Points"] = "OneTimeAppreciationView",
                ["New Service Request"] = "ServiceRequestCreateView", ["View Service Request"] = "ServiceRequestView", ["Track Complaint"] = "TrackComplaintView",
                ["Track Gift"] = "frmTrackGifts", ["Outstanding & PDC Reports"] = "OutstandingDetailPage", ["Sales Order"] = "OrdersPage",
                ["Sales Order Report"] = "DailySalesOrderReport", ["Substockiest Sales Order"] = "SubStockiestOrderPage", ["Collection Report"] = "CollectionPage",
                ["Inactive Retailer Letter"] = "InactiveRetDraftPage", ["Update Stocks"] = "UpdateStocksPage", ["Contact Us"] = "ContactUsPage",
                ["My Notifications"] = "NotificationPage"
            };
            // Each entry is opened through Menu from whatever page the previous entry left open.
            foreach (var (title, page) in pages)
                Opens(app, title, page);
            // 100003 has no offer row, so the Diwali entry stays out of the menu.
            Assert.DoesNotContain("Diwali Dhamaka Offer", app.Screen());
        }

        [Fact]
        public void MenuShowsEntriesByRetailerAndPlatform()
        {
            // Seeding an offer with FLAG Y for 100001 makes the Diwali entry appear.
            using (var app = AppDriver.Start(seed: db => db.Table("diwali_offers").Add(new JObject { ["RETAILER_CD"] = "100001", ["FLAG"] = "Y", ["URL"] = "https://offers.example/d", ["PIN"] = "1" })))
            {
                SignIn(app, "100001", "pass123");
                app.Do("back");
                app.Do("menu");
                var menu = app.Screen();
                // On Android these retailer-gated entries, and Price List, are absent for 100001.
                foreach (var gated in new[] { "Substockiest Sales Order", "Collection Report", "Inactive Retailer Letter", "Update Stocks", "Price List" })
                    Assert.DoesNotContain(gated, menu);
                Opens(app, "Diwali Dhamaka Offer", "DiwaliDhamakaPage");
            }
            using (var app = AppDriver.Start(platform: "iOS"))
            {
                SignIn(app, "100001", "pass123");
                Dismiss(app);
                // On iOS the catalogue, price list and NPG entries appear and open their pages.
                foreach (var (title, page) in new[] { ("Product Catalogue", "CatalogueListView"), ("Focused Products", "FocusedProductView"), ("Price List", "frmPriceList"),
                    ("NPG Scheme Details", "NPGSchemePage"), ("Scheme Progress Card", "NPGProgressCardPage"), ("NPG New Product Launch", "SchemeNewLaunchPage") })
                    Opens(app, title, page);
            }
        }

        [Fact]
        public void SignOutClearsTheRetailer()
        {
            // A unique data folder lets the second start reuse the first run's stored state. The
            // finally block deletes the folder.
            var dir = Path.Combine(Path.GetTempPath(), "fenraren-signin-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var app = AppDriver.Start(dataDir: dir))
                {
                    SignIn(app, "100001", "pass123");
                    app.Do("menu");
                    app.Do("tap Sign Out");
                    // Answering No keeps the retailer signed in on home.
                    app.Do("answer No");
                    Assert.Contains("(HomeView) ==", app.Screen());
                    app.Do("menu");
                    app.Do("tap Sign Out");
                    app.Do("answer Yes");
                    Assert.Contains("{txtUserName", app.Screen());
                    Assert.Contains(app.Db.Table("activity_log"), r => (string)r["Module_nm"] == "Logout");
                }
                // A restart on the same data lands on the login form, so sign-out cleared the
                // stored retailer.
                using (var app = AppDriver.Start(dataDir: dir))
                    Assert.Contains("{txtUserName", app.Screen());
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void BackGoesHomeThenAsksToExit()
        {
            using (var app = AppDriver.Start())
            {
                // Back on the login page asks to exit. Answering No keeps the app open, so Closed
                // stays null.
                app.Do("back");
                app.Do("answer No");
                Assert.Null(app.Closed);
                SignIn(app, "100001", "pass123");
                Menu(app, "Contact Us");
                // From a menu page, back returns home. A further back asks to exit, and Yes sets
                // Closed.
                app.Do("back");
                Assert.Contains("(HomeView) ==", app.Screen());
                app.Do("back");
                Assert.Contains("exit the application", app.Screen());
                app.Do("answer Yes");
                Assert.Equal("the app closed itself", app.Closed);
            }
        }

        [Fact]
        public void NotificationsOpenAndMarkRead()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100001", "pass123");
            app.Do("tap notification_home_2.png");
            var screen = app.Screen();
            Assert.Contains("(NotificationPage) ==", screen);
            Assert.Contains("New gifts added | See the new gifts in the catalogue | 10-Dec-2026", screen);
            // The first notification opens its link in the browser. Opening a notification marks
            // its server row R.
            app.Do("row itemListview 1");
            Assert.Contains(">> opened browser https://offers.example/gifts", app.Screen());
            Assert.Equal("R", (string)app.Db.Where("notifications", "Notification_Id", "1").Single()["Status"]);
            app.Do("row itemListview 2");
            // The second notification opens Contact Us inside the app, with a back button.
            Assert.Contains("(ContactUsPage) ==  (back)", app.Screen());
            Assert.Equal("R", (string)app.Db.Where("notifications", "Notification_Id", "2").Single()["Status"]);
        }

        [Fact]
        public void NewsletterChatBotAndProfileOpenFromNotifications()
        {
            using var app = AppDriver.Start();
            SignIn(app, "100001", "pass123");
            app.Do("tap notification_home_2.png");
            app.Do("tap Newsletter");
            Assert.Contains("(web http://newsletter.example:1985/BRILERELApplication/frmNewsLetter.aspx)", app.Screen());
            app.Do("back");
            app.Do("tap Chat with us");
            Assert.Contains("Chat with a Bot", app.Screen());
            app.Do("tap BackArrow");
            app.Do("tap Your profile");
            Assert.Contains("Welcome to Xamarin.Forms!", app.Screen());
        }

        [Fact]
        public void ContactUsShowsTheRetailersContacts()
        {
            using (var app = AppDriver.Start())
            {
                SignIn(app, "100001", "pass123");
                Menu(app, "Contact Us");
                // Tapping the phone number opens the dialer, and tapping the address opens email.
                app.Do("tap 02040001111");
                Assert.Contains(">> opened dialer 02040001111", app.Screen());
                app.Do("tap points.west@example.com");
                Assert.Contains(">> opened email points.west@example.com", app.Screen());
            }
            using (var app = AppDriver.Start())
            {
                SignIn(app, "100003", "pass123");
                Dismiss(app);
                // 100003 sees other contacts and no Gift Related section.
                var screen = Menu(app, "Contact Us");
                Assert.Contains("points.gujarat@example.com", screen);
                Assert.DoesNotContain("Gift Related", screen);
            }
        }

        [Fact]
        public void PanDetailsAreCheckedAndSaved()
        {
            // Without a PAN row for the retailer, sign-in raises the PAN popup.
            using var app = AppDriver.Start(seed: db => db.Table("pan_gstn").RemoveAll(r => (string)r["RETAILER_CD"] == "100001"));
            SignIn(app, "100001", "pass123");
            Assert.Contains("-- popup PANDetailsPage --", app.Screen());
            // Taps submit, asserts the expected message and dismisses the alert.
            void Submit(string expect) { app.Do("tap btnSUBMIT"); Assert.Contains(expect, app.Screen()); app.Do("answer OK"); }
            // Checking twice leaves the box unchecked, so the first submit fails on the checkbox.
            app.Do("check disclaimerCheckbox");
            app.Do("check disclaimerCheckbox");
            Submit("Please check the checkbox");
            app.Do("check disclaimerCheckbox");
            Submit("Hoder's Name");
            app.Do("type txtPanHoderName Ravi Sharma");
            // ABCDE12345 breaks the PAN pattern of five letters, four digits and a letter.
            // ABCDE1234F fits it.
            app.Do("type txtPanCardNumber ABCDE12345");
            app.Do("check radioButtonNo");
            Submit("Valid Pan Card Number");
            app.Do("type txtPanCardNumber ABCDE1234F");
            app.Do("check radioButtonYes");
            // A 14-character GSTIN is rejected. The 15-character one with ZZZZZ1234F is rejected
            // because the PAN inside it, characters 3 to 12, does not match. 27ABCDE1234F1Z5
            // passes.
            app.Do("type txtGSTN 27ABCDE1234F1Z");
            Submit("Please Enter Valid GSTN");
            app.Do("type txtGSTN 27ZZZZZ1234F1Z5");
            Submit("does not match");
            app.Do("type txtGSTN 27ABCDE1234F1Z5");
            Submit("Saved Successfully");
            // A successful save closes the popup and stores the PAN, holder name and GSTIN.
            Assert.DoesNotContain("PANDetailsPage", app.Screen());
            var row = app.Db.Where("pan_gstn", "RETAILER_CD", "100001").Single();
            Assert.Equal(("ABCDE1234F", "Ravi Sharma", "27ABCDE1234F1Z5"), ((string)row["PAN"], (string)row["PAN_HOLDER"], (string)row["GSTIN"]));
        }

        [Fact]
        public void PanIsSavedWithoutAGstinAnswer()
        {
            using var app = AppDriver.Start(seed: db => db.Table("pan_gstn").RemoveAll(r => (string)r["RETAILER_CD"] == "100001"));
            SignIn(app, "100001", "pass123");
            app.Do("type txtPanHoderName Ravi Sharma");
            app.Do("type txtPanCardNumber ABCDE1234F");
            app.Do("check disclaimerCheckbox");
            app.Do("tap btnSUBMIT");
            Assert.Contains("Saved Successfully", app.Screen());
            var row = app.Db.Where("pan_gstn", "RETAILER_CD", "100001").Single();
            // With no answer on the GSTIN radio, the PAN saves and GSTIN is stored as an empty
            // string.
            Assert.Equal(("ABCDE1234F", ""), ((string)row["PAN"], (string)row["GSTIN"]));
        }
    }
}
