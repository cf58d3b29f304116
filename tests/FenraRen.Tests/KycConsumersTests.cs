using FenraRen.Host;
using FenraRen.Services;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>retailer KYC and address change, My Consumers and their QR codes.</summary>
    public class KycConsumersTests
    {
        static readonly string Photo = Path.Combine(Path.GetTempPath(), "fenraren-kyc-shop.png");
        static readonly string Pdf = Path.Combine(Path.GetTempPath(), "fenraren-kyc-bill.pdf");
        /// <summary>
        /// Taken once when the class loads. It completes the proof blob name
        /// Address-100001-&lt;year&gt;.pdf that a new address change uploads.
        /// </summary>
        static readonly string Year = DateTime.Now.Year.ToString();

        /// <summary>Signed in as 100001 at a shop in Pune, the popups of Home closed, on the menu page asked for.</summary>
        static AppDriver Open(string menu, Action<StandInServer.Db> seed = null, string location = "18.5308,73.8475", Action<AppDriver> beforeMenu = null)
        {
            // Both files are rewritten before every test, so a prompt answered with their path
            // always finds an existing file.
            File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            File.WriteAllText(Pdf, "%PDF-1.4\n%%EOF\n");
            // A location of "none" leaves the device with no position.
            // ConfirmAddressRefusedWithoutLocation depends on that.
            var app = AppDriver.Start(new Settings { Location = location }, seed);
            app.SignIn("100001", "pass123");
            app.Do("wait");
            while (app.Screen().Contains("-- popup")) app.Do("back");
            // This runs after sign-in but before the menu page is created, so a hook can be
            // attached to the App before the page's views are added.
            beforeMenu?.Invoke(app);
            Do(app, "menu", "tap " + menu);
            return app;
        }

        static void Do(AppDriver app, params string[] commands) { foreach (var c in commands) app.Do(c); }

        /// <summary>
        /// Checks that the alert text is on screen, then answers it with the given button. The
        /// default is "Ok", and some screens need "OK".
        /// </summary>
        static void Alert(AppDriver app, string text, string button = "Ok")
        {
            Assert.Contains(text, app.Screen());
            app.Do("answer " + button);
        }

        /// <summary>
        /// This is 100001's kyc_master row. Because First is used, a seed without that row throws
        /// here.
        /// </summary>
        static JObject Kyc(StandInServer.Db db) => db.Where("kyc_master", "RETAILER_CD", "100001").First();

        /// <summary>
        /// Blocks on the download. The tests only check that the result is not null.
        /// </summary>
        static byte[] Blob(AzureStorage.ContainerType c, string name) => AzureStorage.GetFileAsync(c, name).GetAwaiter().GetResult();

        [Fact]
        public void KycProfileShowsTheRetailersRecord()
        {
            using var app = Open("Change KYC");
            var screen = app.Screen();
            Assert.Contains("Firm Name:  100001", screen);
            Assert.Contains("Proprietor Name:  Ravi Sharma", screen);
            Assert.Contains("City:  Pune  Pincode:  411005", screen);
            Assert.Contains("Registered Mob. No.:  9876500001", screen);
            Assert.Contains("GST No.:  27ABCDE1234F1Z5", screen);
        }

        [Fact]
        public void ConfirmAddressSavesShopPhotoLocationAndProducts()
        {
            using var app = Open("Change KYC");
            app.Do("tap Confirmed Address");
            Alert(app, "Are you sure you want to proceed?");
            // The camera prompt is answered with the temp photo path. The unchecked box picks the
            // shop products.
            Do(app, "tap imgCamera", "answer " + Photo, "tap unchecked_box.png", "tap Proceed");
            Alert(app, "!! alert \"Success\": Your address has been confirmed");
            var saved = Assert.Single(app.Db.Table("kyc_confirmations"));
            // The saved latitude is the one given to Open through Settings.
            Assert.Equal("18.5308", (string)saved["LATITUDE"]);
            Assert.Equal(new[] { "1", "2" }, app.Db.Where("shop_categories", "RETAILER_CD", "100001").Select(c => (string)c["CATEGORY_ID"]));
            // The shop photo is stored under ShopImage-<retailer>. The row and the blob are
            // checked separately.
            Assert.Equal("ShopImage-100001", (string)app.Db.Where("shop_data", "RETAILER_CD", "100001").First()["PHOTO_ID"]);
            Assert.NotNull(Blob(AzureStorage.ContainerType.dsoretailershopphoto, "ShopImage-100001"));
            Assert.Contains("KYCPage", app.Screen());
        }

        [Fact]
        public void ChangeAddressWithProofShopPhotoAndOtp()
        {
            using var app = Open("Change KYC");
            app.Do("tap Change Address");
            app.Do("answer New Address");
            // Typing into stateEntry with no text opens its picker. The search text "maha" filters
            // the list, and "row 1" then picks the first remaining row.
            Do(app, "type txtProprietorNm Ravi Sharma", "type txtAddress1 45 Mall Road", "type stateEntry", "type searchText maha");
            Assert.DoesNotContain("Gujarat", app.Screen());
            Do(app, "row 1", "type cityEntry", "row 1", "type areaEntry", "row 2", "type pincodeEntry", "row 1",
                "type whatsappEntry 9876500001", "pick birthDtPicker 1980-03-14", "type spouseEntry Sunita Sharma",
                "tap Shop Electricity Bill", "answer Select Document", "answer " + Pdf);
            // The pincode field shows the pincode picked from the list, which belongs to the area
            // picked just before.
            Assert.Contains("{pincodeEntry \"Select Pincode\": 411001}", app.Screen());
            app.Do("tap imgDocName");
            Assert.Contains("-- popup KYCViewDocPopup", app.Screen());
            Do(app, "back", "tap Proceed");
            var change = Assert.Single(app.Db.Table("kyc_changes"));
            // Before the OTP step the change is saved with STATUS "I". The picker date 1980-03-14
            // is stored as 14-Mar-1980, and the electricity bill maps to document type ELECTRIC.
            Assert.Equal(new[] { "I", "45 Mall Road", "Camp", "411001", "ELECTRIC", "14-Mar-1980" },
                new[] { "STATUS", "ADDRESS1", "AREA_NM", "PINCODE", "UPLOADED_DOC_TYPE", "BIRTH_DT" }.Select(f => (string)change[f]));
            Assert.NotNull(Blob(AzureStorage.ContainerType.rbpretaileraddressproof, "Address-100001-" + Year + ".pdf"));

            Do(app, "tap imgCamera", "answer " + Photo, "tap Proceed");
            // The OTP goes to the registered mobile 9876500001, shown masked down to its last four
            // digits.
            Assert.Contains("OTP sent to XXXXXX0001", app.Screen());
            // The OTP is the last four characters of the newest outbox message.
            var otp = app.Db.Outbox.Last()[^4..];
            // 0000 is refused first. The test expects the real code from the outbox to succeed
            // after that.
            Do(app, "type otpEntry 0000", "tap Confirm OTP");
            Alert(app, "Please enter valid OTP");
            Do(app, "type otpEntry " + otp, "tap Confirm OTP");
            Alert(app, "Your address details are sent to Contoso Appliances, Head Office for updation");
            // change is the row read before the OTP. STATUS "P" shows that the server updated that
            // same row in place.
            Assert.Equal("P", (string)change["STATUS"]);
            app.Do("tap Change Address");
            // While a change is pending, Change Address is refused with an alert.
            Alert(app, "Your address update is in progress, hence you are not allowed to change the address");
        }

        [Fact]
        public void ModifyOpenChangeShowsItsProofAndUpdatesIt()
        {
            // This seeds an open change with STATUS "I" that already names an uploaded proof.
            // "Modify Existing Address" then loads it instead of starting a new one.
            using var app = Open("Change KYC", db => db.Table("kyc_changes").Add(new JObject
            {
                ["KYC_HDR_ID"] = "7", ["RETAILER_CD"] = "100001", ["STATUS"] = "I", ["ADDRESS1"] = "9 Old Lane", ["STATE_ID"] = "27", ["STATE"] = "Maharashtra",
                ["CITY_ID"] = "2701", ["CITY"] = "Pune", ["AREA_ID"] = "270102", ["AREA_NM"] = "Camp", ["PINCODE"] = "411001", ["WHATSAPP_NO"] = "9876500001",
                ["BIRTH_DT"] = "14-Mar-1980", ["MOTHER_SPOUSE_NM"] = "Sunita Sharma", ["CONTACT_PERSON"] = "Ravi Sharma",
                ["UPLOADED_DOC_ID"] = "Address-100001-2025.png", ["UPLOADED_DOC_TYPE"] = "GST"
            }));
            // The proof blob is uploaded under the name the row gives, so the document popup has a
            // file to show.
            AzureStorage.UploadFileAsync(AzureStorage.ContainerType.rbpretaileraddressproof, File.OpenRead(Photo), "Address-100001-2025.png").GetAwaiter().GetResult();
            app.Do("tap Change Address");
            app.Do("answer Modify Existing Address");
            Assert.Contains("9 Old Lane", app.Screen());
            app.Do("tap imgDocPhoto");
            Assert.Contains("-- popup KYCViewDocPopup", app.Screen());
            Do(app, "back", "type txtAddress1 10 New Lane", "tap Proceed");
            var change = Assert.Single(app.Db.Table("kyc_changes"));
            Assert.Equal("10 New Lane", (string)change["ADDRESS1"]);
            // Proceeding without a new proof keeps the earlier document ID. The change is updated,
            // not added, since there is still a single row.
            Assert.Equal("Address-100001-2025.png", (string)change["UPLOADED_DOC_ID"]);
            Assert.Contains("KYCChangeAddr2Page", app.Screen());
        }

        static AppDriver Reminder()
        {
            // With KYC_CONFIRMED set to "N", the mandatory KYC reminder popup appears after
            // sign-in.
            var app = AppDriver.Start(seed: db => Kyc(db)["KYC_CONFIRMED"] = "N");
            app.SignIn("100001", "pass123");
            app.Do("wait");
            while (!app.Screen().Contains("-- popup MandatoryKYCPopupPage") && app.Screen().Contains("-- popup")) app.Do("back");
            Assert.Contains("Firm Name:  100001", app.Screen());
            return app;
        }

        [Fact]
        public void KycReminderUpdateNowOpensKyc()
        {
            using var app = Reminder();
            app.Do("tap Update Now");
            Assert.Contains("== KYC Details (KYCPage) ==", app.Screen());
        }

        [Fact]
        public void KycReminderLaterIsSavedOnTheServer()
        {
            using var app = Reminder();
            app.Do("tap Maybe Later");
            Assert.DoesNotContain("MandatoryKYCPopupPage", app.Screen());
            // Maybe Later stores today's date, formatted like 05-Mar-2025, in POPUP_LATER_DT.
            Assert.Equal(DateTime.Today.ToString("dd-MMM-yyyy"), (string)Kyc(app.Db)["POPUP_LATER_DT"]);
        }

        [Fact]
        public void KycReminderAfterSigningInAgainAnswersOnce()
        {
            // Signing in as 100003 and then signing out checks that the reminder still works for a
            // second sign-in in the same app.
            using var app = AppDriver.Start(seed: db => Kyc(db)["KYC_CONFIRMED"] = "N");
            app.SignIn("100003", "pass123");
            app.Do("wait");
            Do(app, "menu", "tap Sign Out", "answer Yes");
            app.SignIn("100001", "pass123");
            app.Do("wait");
            while (!app.Screen().Contains("-- popup MandatoryKYCPopupPage") && app.Screen().Contains("-- popup")) app.Do("back");
            app.Do("tap Maybe Later");
            // Closed stays null, meaning the app driver saw no close after Maybe Later.
            Assert.Null(app.Closed);
            Assert.DoesNotContain("MandatoryKYCPopupPage", app.Screen());
            Assert.Equal(DateTime.Today.ToString("dd-MMM-yyyy"), (string)Kyc(app.Db)["POPUP_LATER_DT"]);
        }

        [Fact]
        public void ConfirmAddressNeedsWhatsappNumber()
        {
            // An empty WhatsApp number stops Confirm at an alert, before the confirmation page
            // opens.
            using var app = Open("Change KYC", db => Kyc(db)["WHATSAPP_NO"] = "");
            app.Do("tap Confirmed Address");
            Alert(app, "Please update your Whatsapp number");
            Assert.DoesNotContain("KYCCorrectAddPage", app.Screen());
        }

        [Fact]
        public void ConfirmAddressRefusedWithoutLocation()
        {
            using var app = Open("Change KYC", location: "none");
            app.Do("tap Confirmed Address");
            app.Do("answer Ok");
            Do(app, "tap imgCamera", "answer " + Photo, "tap Proceed");
            // Without a position the save is refused after the photo step, and no confirmation row
            // is written.
            Alert(app, "Cannot save data. Unable to fetch location details. Please try again.");
            Assert.Empty(app.Db.Table("kyc_confirmations"));
        }

        [Fact]
        public void ChangeAddressFormChecks()
        {
            using var app = Open("Change KYC");
            app.Do("tap Change Address");
            app.Do("answer New Address");
            app.Do("type cityEntry");
            // Opening the city picker before a state is chosen raises this alert.
            Alert(app, "Please select valid State");
            app.Do("tap Proceed");
            // An empty form raises one alert per missing field, in this order. Each is answered
            // before the next appears, and nothing is saved.
            Alert(app, "Please enter your Whatsapp number");
            Alert(app, "Please enter your correct Birth date");
            Alert(app, "Please enter your Mother/Spouse name");
            Assert.Empty(app.Db.Table("kyc_changes"));
        }

        [Fact]
        public void LookUpConsumerByMobile()
        {
            using var app = Open("My Consumers");
            app.Do("type txtMobile 98220000011");
            // An 11-digit number raises this alert. The form is still filled from a consumer on
            // the server.
            Alert(app, "Please Enter Only 10 digit Mobile No!", "Ok");
            var screen = app.Screen();
            Assert.Contains("{\"Enter Consumer Name\": Neha Joshi}", screen);
            Assert.Contains("{txtPincode \"Select Pincode\": Camp-411001}", screen);
        }

        [Fact]
        public void ChooseAreaPincodeWithSearch()
        {
            using var app = Open("My Consumers");
            // The search text "shiv" filters the area list. Rows read "Area-Pincode", so picking
            // row 1 fills Shivaji Nagar-411005.
            Do(app, "type txtPincode", "type searchText shiv");
            Assert.DoesNotContain("Camp-411001", app.Screen());
            app.Do("row ItemsSearchListView 1");
            Assert.Contains("{txtPincode \"Select Pincode\": Shivaji Nagar-411005}", app.Screen());
        }

        [Fact]
        public void AddProductsByTypedAndScannedQR()
        {
            // The pincode list and the added products are bound to the screen: they change on the main thread only.
            var offMainThread = new List<string>();
            // Registered before the page exists, so the handlers attach to the view model of the
            // My Consumers view as soon as it is added.
            using var app = Open("My Consumers", beforeMenu: a => a.App.DescendantAdded += (_, e) =>
            {
                if (e.Element is not MyConsumerView { BindingContext: ViewModels.MyConsumerViewModel vm }) return;
                vm.PropertyChanged += (_, p) => { if (Xamarin.Forms.Device.IsInvokeRequired) offMainThread.Add(p.PropertyName); };
                vm.AddedProductList.CollectionChanged += (_, _) => { if (Xamarin.Forms.Device.IsInvokeRequired) offMainThread.Add("AddedProductList"); };
            });
            // One case code is typed and another is scanned. The scanner prompt is answered with
            // the scanned text.
            Do(app, "type txtEnterQRCode 81001", "tap ADD Product", "tap SCAN", "answer 81002/FAN");
            var screen = app.Screen();
            Assert.Contains("4. Ceiling Fan 1200mm  5", screen);
            Assert.Empty(offMainThread);
        }

        [Fact]
        public void QRRefusedWhenAssignedRepeatedOrOverPurchase()
        {
            using var app = Open("My Consumers");
            Do(app, "type txtEnterQRCode 820002", "tap ADD Product");
            // A QR code that is already tied to a consumer is refused.
            Alert(app, "QR Code is already assigned to a consumer");
            Do(app, "type txtEnterQRCode 810011", "tap ADD Product", "type txtEnterQRCode 81001", "tap ADD Product");
            // A code that was already added cannot be added again.
            Alert(app, "Product QR Code is already Scanned!");
            Do(app, "type txtEnterQRCode 81002", "tap ADD Product", "type txtEnterQRCode 820001", "tap ADD Product");
            // Adding beyond the purchased quantity is refused, and the refused product never
            // reaches the list.
            Alert(app, "Either your total scanned quantity is getting exceeded");
            Assert.DoesNotContain("LED Batten", app.Screen());
        }

        [Fact]
        public void SubmitNewConsumerAssignsTheQRCodes()
        {
            // An area whose name holds a '-' keeps it; the pincode is what follows the last '-'.
            using var app = Open("My Consumers", db => db.Where("area_pincodes", "AreaCode", "A01").Single()["Area"] = "Shivaji Nagar-East");
            Do(app, "type txtMobile 9822000002", "tap Submit");
            // The name is checked before anything else is sent.
            Alert(app, "Please enter consumer name", "OK");
            Do(app, "type Enter Consumer Name Amit Kale", "type txtPincode", "row ItemsSearchListView 1", "type txtEnterQRCode 81001", "tap ADD Product", "tap Submit");
            Alert(app, "Data saved successfully", "OK");
            var consumer = app.Db.Where("consumers", "Mobile", "9822000002").Single();
            // The pincode and area code come from the picked row. The area name keeps its own '-'.
            Assert.Equal(new[] { "Amit Kale", "Shivaji Nagar-East", "411005", "A01" }, new[] { "Consumer_nm", "Consumer_area", "Consumer_pincode", "AreaCode" }.Select(f => (string)consumer[f]));
            // Every unit row under the added case gets the new consumer's ID.
            Assert.All(app.Db.Where("qr_units", "CASE_QR", "81001"), u => Assert.Equal((string)consumer["Consumer_id"], (string)u["CONSUMER_ID"]));
            // After saving, the app returns to Home.
            Assert.Contains("HomeView", app.Screen());
        }
    }
}
