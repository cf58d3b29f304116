/*
 * Exercises service requests, complaint tracking, the satisfaction survey and the product video
 * lists through AppDriver commands. Each test checks the screen text and the sr_complaints and
 * survey_responses tables. Start writes an image file to the temp folder, which the attach steps
 * give as the file-picker answer. It then seeds and starts the app, signs in as 100001 and opens a
 * menu entry unless screen is null. AddByQR and ManualEntry replay the command sequences for the
 * two ways of adding a product. Videos opens a notification-page entry, first saving a video to
 * disk through IVideoCompress when asked.
 */
using FenraRen.Host;
using FenraRen.Models;
using FenraRen.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace FenraRen.Tests
{
    /// <summary>service requests, complaint tracking, the satisfaction survey, product videos.</summary>
    public class ServiceSurveyTests
    {
        /// <summary>
        /// One shared path in the temp folder. Every Start rewrites it, and the attach commands
        /// answer the picker with it.
        /// </summary>
        static readonly string Photo = Path.Combine(Path.GetTempPath(), "fenraren-service-photo.png");

        static AppDriver Start(Action<StandInServer.Db> seed = null, string screen = "New Service Request")
        {
            // The file is written on each start, so the attach step of every test finds it
            // whatever order the tests run in.
            File.WriteAllBytes(Photo, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            var app = AppDriver.Start(seed: seed);
            app.SignIn("100001", "pass123");
            // A null screen leaves the app where sign-in lands. The survey tests use this to meet
            // the survey prompt.
            if (screen != null) { app.Do("menu"); app.Do("tap " + screen); }
            return app;
        }

        /// <summary>
        /// Runs the commands in the given order, one Do per string.
        /// </summary>
        static void Do(AppDriver app, params string[] commands) { foreach (var c in commands) app.Do(c); }

        /// <summary>
        /// Types the QR code and the defect, attaches the photo by answering the picker with its
        /// path, and taps ADD Product last so the checks see every field.
        /// </summary>
        static void AddByQR(AppDriver app, string code, string problem) =>
            Do(app, "type txtEnterQRCode " + code, "type Enter Defect Description " + problem, "tap Attach Product Image", "answer " + Photo, "tap ADD Product");

        /// <summary>
        /// Switches to manual entry and fills the SKU, vendor and month. The year is fixed at 23
        /// and the serial number at 000303.
        /// </summary>
        static void ManualEntry(AppDriver app, string sku, string vendor, string month) =>
            Do(app, "tap Add Manually", "type entryVendorCD " + sku, "type txtVendorCd " + vendor, "type txtMonth " + month, "type txtYear 23", "type txtSerailNo 000303");

        /// <summary>
        /// Reads the server complaints table. Tests call it after actions to count the rows the app
        /// added.
        /// </summary>
        static List<JObject> Complaints(AppDriver app) => app.Db.Table("sr_complaints");

        [Fact]
        public void CreateServiceRequestByQRAndManually()
        {
            using var app = Start();
            AddByQR(app, "880001", "Fan makes noise");
            // The manual product also needs a serial-number image besides the product image before
            // ADD Product.
            ManualEntry(app, "5002", "V03", "11");
            Do(app, "type Enter Defect Description Does not light", "tap Attach Product Image", "answer " + Photo,
                "tap Attach Product Serial No Image", "answer " + Photo, "tap ADD Product");
            Assert.Contains("2. LED Batten 20W (5002)  Does not light", app.Screen());
            // Selecting row 2 asks whether to remove it. Answering Yes drops the LED Batten and
            // leaves only the QR product.
            Do(app, "row ItemsListView 2", "answer Yes");
            Assert.DoesNotContain("LED Batten", app.Screen());
            Assert.Contains("1. Ceiling Fan 1200mm (5001)  Fan makes noise", app.Screen());

            app.Do("tap Submit");
            Assert.Contains("!! alert Service Request Successfully Created!", app.Screen());
            app.Do("answer Ok");
            // The new complaint gets code SR1002, next after the seeded SR1001. Its serial number
            // comes from the QR lookup, not from typing.
            var sr = Assert.Single(Complaints(app), c => (string)c["COMPLAINTCODE"] == "SR1002");
            Assert.Equal("V01-03-24-000101", (string)sr["SERIAL_NUMBER"]);
            Assert.Equal("IN", (string)sr["CALL_TYPE"]);
            // Two rows: the seeded complaint plus the new one. The removed product created
            // nothing.
            Assert.Equal(2, Complaints(app).Count);
            Assert.Contains("HomeView", app.Screen());
        }

        [Fact]
        public void ViewServiceRequestsListsOnlyTheRetailersOwn()
        {
            // The extra complaint carries another mobile number, so the retailer's list must leave
            // it out.
            using var app = Start(db => db.Table("sr_complaints").Add(new JObject { ["COMPLAINTCODE"] = "SR0999", ["MOBILE"] = "9876500002", ["STATUS"] = "Open" }),
                "View Service Request");
            var screen = app.Screen();
            Assert.Contains("1. SR1001  02-Dec-2026  Closed", screen);
            Assert.DoesNotContain("SR0999", screen);
        }

        [Fact]
        public void TrackComplaintShowsHistoryOrNotFound()
        {
            using var app = Start(screen: "Track Complaint");
            Do(app, "type Complaint Number SR1001", "tap Search");
            var screen = app.Screen();
            Assert.Contains("BCCD Code/Name :  BC01/Pune Service Centre", screen);
            Assert.Contains("Batten replaced, call closed", screen);
            Do(app, "type Complaint Number SR4040", "tap Search");
            Assert.Contains("!! alert Complaint not Found!", app.Screen());
        }

        [Fact]
        public void SurveyStoresTheChosenAnswer()
        {
            // Removing the retailer's earlier responses makes the survey appear after sign-in. A
            // null screen keeps the app on it.
            using var app = Start(db => db.Table("survey_responses").RemoveAll(r => (string)r["RETAILER_CD"] == "100001"), null);
            Do(app, "tap Delighted", "tap Submit", "answer Ok");
            var saved = Assert.Single(app.Db.Where("survey_responses", "RETAILER_CD", "100001"));
            // The three fields are joined with slashes, so the trailing slash in Q1/A1/ shows the
            // remark was saved empty.
            Assert.Equal("Q1/A1/", saved["Question_Id"] + "/" + saved["Answer_Id"] + "/" + saved["Dissatisfaction_Remark"]);
        }

        [Fact]
        public void SurveyIsSavedAndNotOfferedAgain()
        {
            using var app = Start(db => db.Table("survey_responses").RemoveAll(r => (string)r["RETAILER_CD"] == "100001"), null);
            Assert.Contains("Dear retailer, please rate our customer service.", app.Screen());
            app.Do("tap Submit");
            // Submitting with no option chosen is refused with a prompt.
            Assert.Contains("Please select an option from above to complete the survey.", app.Screen());
            Do(app, "answer Ok", "tap Not Satisfied", "tap Submit");
            // Choosing Not Satisfied requires a reason before submit succeeds. The reason radio
            // maps to the stored text Service Issue.
            Assert.Contains("Please enter reason for dissatisfaction", app.Screen());
            Do(app, "answer OK", "check serviceRadioButton", "type txtReasonForDissatisfaction Late visits", "tap Submit");
            Assert.Contains("You have completed your survey.", app.Screen());
            app.Do("answer Ok");
            var saved = Assert.Single(app.Db.Where("survey_responses", "RETAILER_CD", "100001"));
            Assert.Equal("Service Issue", (string)saved["Dissatisfaction_Reason"]);
            Assert.Equal("Late visits", (string)saved["Dissatisfaction_Remark"]);
            Assert.Equal("Q1/A3", saved["Question_Id"] + "/" + saved["Answer_Id"]);

            // Signing out and back in must not offer the survey again, because a response row now
            // exists.
            Do(app, "menu", "tap Sign Out", "answer Yes");
            app.SignIn("100001", "pass123");
            Assert.DoesNotContain("rate our customer service", app.Screen());
        }

        [Fact]
        public void UnknownQRCodeAddsNoProduct()
        {
            using var app = Start();
            AddByQR(app, "880001", "Fan makes noise");
            // An unknown QR code raises an alert as soon as it is typed. The later add then
            // reports Please Try Again and no second row appears.
            Do(app, "type txtEnterQRCode 889999", "answer Ok");
            Do(app, "type Enter Defect Description Noise", "tap Attach Product Image", "answer " + Photo, "tap ADD Product");
            Assert.Contains("!! alert Please Try Again!", app.Screen());
            Assert.DoesNotContain("2. Ceiling Fan", app.Screen());
        }

        [Fact]
        public void AddProductChecksInputAndServerLookups()
        {
            using var app = Start();
            // With nothing typed, ADD Product first complains about the missing QR code.
            app.Do("tap ADD Product");
            Assert.Contains("!! alert Please Enter QR Code!", app.Screen());
            Do(app, "answer Ok", "type txtEnterQRCode 889999");
            Assert.Contains("!! alert Error - Invalid QR Code", app.Screen());
            Do(app, "answer Ok", "type txtEnterQRCode 880001", "type Enter Defect Description Noise", "tap ADD Product");
            Assert.Contains("!! alert Please Attach Product Image!", app.Screen());
            Do(app, "answer Ok", "tap Attach Product Image", "answer " + Photo, "tap ADD Product");
            // Adding the same QR product a second time is refused as a duplicate.
            AddByQR(app, "880001", "Noise again");
            Assert.Contains("!! alert Product is already Added!", app.Screen());

            // In manual mode an empty form is refused for the missing serial number.
            Do(app, "answer Ok", "tap Add Manually", "tap ADD Product");
            Assert.Contains("!! alert Please Enter Product Serail No!", app.Screen());
            app.Do("answer Ok");
            // Vendor V01 with month 11 fails the server serial check, while V03 passed in the
            // create test. The product is not listed.
            ManualEntry(app, "5002", "V01", "11");
            Do(app, "type Enter Defect Description Dim", "tap Attach Product Image", "answer " + Photo,
                "tap Attach Product Serial No Image", "answer " + Photo, "tap ADD Product");
            Assert.Contains("!! alert Error - Invalid Serial Number", app.Screen());
            app.Do("answer Ok");
            Assert.DoesNotContain("LED Batten 20W (5002)", app.Screen());
        }

        [Fact]
        public void SubmitRefusesEmptyListAndAnOpenComplaintForTheSerial()
        {
            // The seeded open complaint matches the serial that QR 880001 resolves to. Submit is
            // refused, and the count stays at the two seeded rows.
            using var app = Start(db => db.Table("sr_complaints").Add(new JObject { ["COMPLAINTCODE"] = "SR1002", ["SERIAL_NUMBER"] = "V01-03-24-000101", ["STATUS"] = "Assigned" }));
            // An empty product list is refused before any server call.
            app.Do("tap Submit");
            Assert.Contains("!! alert Please First Add Product!", app.Screen());
            app.Do("answer Ok");
            AddByQR(app, "880001", "Noise");
            app.Do("tap Submit");
            Assert.Contains("!! alert Complaint SR1002 is already open for serial V01-03-24-000101", app.Screen());
            Assert.Equal(2, Complaints(app).Count);
        }

        [Fact]
        public void SubmitNeedsTheRetailersServiceArea()
        {
            // Deleting the retailer's service-area row leaves no area to map. Submit fails, and
            // only the seeded complaint remains.
            using var app = Start(db => db.Table("sr_retailers").RemoveAll(r => (string)r["RETAILER_CD"] == "100001"));
            AddByQR(app, "880001", "Noise");
            app.Do("tap Submit");
            Assert.Contains("!! alert Area ID not Mapped!", app.Screen());
            Assert.Single(Complaints(app));
        }

        static AppDriver Videos(string notification, bool saved = false)
        {
            var app = Start(screen: "My Notifications");
            if (saved)
                DependencyService.Get<IVideoCompress>().SaveVideoToDisk(new Offline_Prd_Video { Itm_cd = "rbpapp-5001" }, app.ServerUrl + "/files/videos/5001.mp4").GetAwaiter().GetResult();
            app.Do("tap " + notification);
            return app;
        }

        [Fact]
        public void ProductVideosListFiltersAndPlays()
        {
            using var app = Videos("Product demonstration videos");
            Assert.Contains("1. Ceiling Fan 1200mm installation", app.Screen());
            // The search box filters the list by text, so the ceiling fan entry disappears.
            app.Do("type txtSearch BATTEN");
            Assert.DoesNotContain("Ceiling Fan", app.Screen());
            app.Do("tap Play Video");
            // The online list plays the video from the server URL in a web view.
            Assert.Contains("(web " + app.ServerUrl + "/files/videos/5002.mp4)", app.Screen());
        }

        [Fact]
        public void DownloadedVideosListFiltersAndPlays()
        {
            using var app = Videos("My videos", saved: true);
            Assert.Contains("1. Ceiling Fan 1200mm installation", app.Screen());
            app.Do("type txtSearch batten");
            Assert.DoesNotContain("Ceiling Fan", app.Screen());
            Do(app, "type txtSearch 5001", "tap Play Video");
            // The downloaded list plays the local file from the data folder instead of the server.
            Assert.Contains("(web " + Path.Combine(app.DataDir, "Download", "rbpapp-5001.mp4") + ")", app.Screen());
        }

        [Fact]
        public void DeleteDownloadedVideo()
        {
            using var app = Videos("My videos", saved: true);
            var file = Path.Combine(app.DataDir, "Download", "rbpapp-5001.mp4");
            // Deleting confirms with an alert, removes the entry from the list and removes the
            // file from disk.
            app.Do("tap bin_Btn");
            Assert.Contains("!! alert \"Alert\": Video deleted successfully", app.Screen());
            app.Do("answer Ok");
            Assert.DoesNotContain("Ceiling Fan", app.Screen());
            Assert.False(File.Exists(file));
        }
    }
}
