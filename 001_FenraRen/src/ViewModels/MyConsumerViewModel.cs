/*
 * Records a consumer and the QR-coded product units sold to them, then submits both to the server
 * through static clsCommonDA calls. Construction starts loading the area/pincode list.
 * GetCustomerData looks up a consumer by MobileNo and fills the form fields, or clears them and
 * sets GlobalClass.ConsumerID to "0". Scanning or typing a QR code runs AddProduct, which
 * validates the code, checks a quantity ceiling and appends each new unit to AddedProductList.
 * ExecuteSubmitCommand validates the form, saves the consumer, then saves every listed QR code
 * against the value that save returns, with Analytics start and outcome events at each step.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using ZXing;
using System.Collections.Generic;
using ZXing.Mobile;
using System.Collections.ObjectModel;
using System.Linq;
using Plugin.Settings;
using Plugin.DeviceInfo;
using FenraRen.Models;
using FenraRen.Services;
using System.Threading;
using Newtonsoft.Json;
using System.Globalization;
using BRILEREL.JSONRootObjects;
using Xamarin.Essentials;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using FenraRen.Resx;
namespace FenraRen.ViewModels
{
    
    /// <summary>
    /// View model holding the consumer form fields and the list of scanned units. GetCustomerData
    /// and ExecuteSubmitCommand are public tasks rather than commands, so callers await them and,
    /// for submit, read the returned flag.
    /// </summary>
    public class MyConsumerViewModel : BaseViewModel
    {
        /// <summary>
        /// Instance used only for the activity-log call in GetPincodeData. Every other server call
        /// in this class goes through static members of clsCommonDA.
        /// </summary>
        clsCommonDA objclsCommonDA;
        public MyConsumerViewModel()
        {
            objclsCommonDA = new clsCommonDA();
            // The discard starts the pincode load without awaiting it, so the constructor returns
            // before the list arrives. GetPincodeData catches its own exceptions, and PincodeList
            // stays null until a 200 response sets it.
            _ = GetPincodeData();
        }

        CancellationTokenSource cts;

        ObservableCollection<clsAreaPincode> _pincodeList;
        /// <summary>
        /// Area/pincode entries from the server. The same collection is also stored in
        /// App.PincodeList when it loads.
        /// </summary>
        public ObservableCollection<clsAreaPincode> PincodeList
        {
            get { return _pincodeList; }
            set { SetProperty(ref _pincodeList, value); }
        }

        /// <summary>
        /// Starts as an empty collection so the Sum in AddProduct and the Count in CheckValidation
        /// work before the first unit is added. Entries are unique by QRCODE because AddProduct
        /// skips codes already present.
        /// </summary>
        ObservableCollection<clsQRItemDtl> _addedProductList = new ObservableCollection<clsQRItemDtl>();
        public ObservableCollection<clsQRItemDtl> AddedProductList
        {
            get { return _addedProductList; }
            set { SetProperty(ref _addedProductList, value); }
        }

        string _mobileNo;
        /// <summary>
        /// Lookup key sent by GetCustomerData and the first field CheckValidation requires.
        /// </summary>
        public string MobileNo
        {
            get { return _mobileNo; }
            set { SetProperty(ref _mobileNo, value); }
        }

        string consumerName;
        /// <summary>
        /// Filled by GetCustomerData from the server or typed by the user, and required by
        /// CheckValidation.
        /// </summary>
        public string ConsumerName
        {
            get { return consumerName; }
            set { SetProperty(ref consumerName, value); }
        }

        string _emailId;
        /// <summary>
        /// Optional on submit: an exactly empty value is sent as "0".
        /// </summary>
        public string EmailId
        {
            get { return _emailId; }
            set { SetProperty(ref _emailId, value); }
        }

        string _phoneNo;
        /// <summary>
        /// Optional on submit: an exactly empty value is sent as "0".
        /// </summary>
        public string PhoneNo
        {
            get { return _phoneNo; }
            set { SetProperty(ref _phoneNo, value); }
        }

        string _pincode;
        /// <summary>
        /// Held as "area-pincode" text. ExecuteSubmitCommand splits it at the last '-' into area
        /// and pincode, so the value must contain at least one '-'.
        /// </summary>
        public string Pincode
        {
            get { return _pincode; }
            set { SetProperty(ref _pincode, value); }
        }

        string _qRCodeNumber;
        /// <summary>
        /// Code entered by hand or filled from a scan. AddProduct trims it before each server call,
        /// and it is cleared after a unit is added and after every scan attempt.
        /// </summary>
        public string QRCodeNumber
        {
            get { return _qRCodeNumber; }
            set { SetProperty(ref _qRCodeNumber, value); }
        }

        /// <summary>
        /// Loads the area/pincode list for GlobalClass.Retailer_code. A 200 response fills
        /// PincodeList and App.PincodeList and writes an activity-log entry. Another status shows
        /// an alert with the code, while a null response and any exception are only recorded in
        /// Analytics and leave the list unchanged.
        /// </summary>
        public async Task GetPincodeData()
        {
            try
            {    
                // The loading indicator is hidden separately on every branch below, including the
                // catch.
                UserDialogs.Instance.ShowLoading();
                // The start event carries only the start time. The matching end event in each
                // branch carries the end time and a status, so one run produces two events under
                // the same name.
                Analytics.TrackEvent("My Consumer - Get PinCode Data",
                              new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                            {"Status", ""},
                            {"End Time", ""}
                              });


                // Null is handled as no connection in the else branch, separately from a non-200
                // status.
                Rest_Response restResponse = await clsCommonDA.GET_AREA_PINCODE(GlobalClass.Retailer_code.ToString());
                if (restResponse != null)
                {
                    if (restResponse.status_code == 200)
                    {
                        // The body must be a JSON array of clsAreaPincode. Replacing the whole
                        // collection, rather than adding to it, raises the change notification
                        // through SetProperty.
                        PincodeList = JsonConvert.DeserializeObject<ObservableCollection<clsAreaPincode>>(restResponse.response_body);
                        App.PincodeList = PincodeList;

                        // The activity-log call is awaited before the indicator is hidden, so a
                        // slow log request keeps the indicator up. If it throws, the success event
                        // is skipped and the catch runs, though PincodeList has already been set.
                        await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Update Consumer Dtls"
                                                                                         , GlobalClass.Retailer_code,
                                                                                             CrossDeviceInfo.Current.Id);
                        Analytics.TrackEvent("My Consumer - Get PinCode Data",
                                                 new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Get Data"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                });


                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();


                        Analytics.TrackEvent("My Consumer - Get PinCode Data",
                                                 new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", restResponse.status_code.ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                });


                        // The alert is not awaited, so the method finishes while it is on screen.
                        UserDialogs.Instance.Alert("Error - " + restResponse.status_code.ToString());
                    }
                }
                else
                {

                    // No alert on this path; the user only sees the indicator disappear.
                    Analytics.TrackEvent("My Consumer - Get PinCode Data",
                                                 new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Unable To Connect Internet"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                });

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // The exception message goes in the Status field and no alert is shown.
                Analytics.TrackEvent("My Consumer - Get PinCode Data",
                                                 new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", ex.Message},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                });

                UserDialogs.Instance.HideLoading();
            }
           
        }

        /// <summary>
        /// Looks up the consumer registered under MobileNo for the current retailer and loads the
        /// form from the first match. A miss clears the fields and sets GlobalClass.ConsumerID to
        /// "0", which ExecuteSubmitCommand passes on to Add_Update_Consumer_new. Any failure leaves
        /// the fields untouched and shows an alert.
        /// </summary>
        public async Task GetCustomerData()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // Start event for the lookup; each branch below records a matching end event with
                // its own status.
                Analytics.TrackEvent("My Consumer - Get Customer Data",
                               new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                            {"Status", ""},
                            {"End Time", ""}
                               });

                // Network access is checked before the request. Without internet no call is made
                // and a localized alert is shown instead.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // MobileNo is sent as it stands; it is not checked for null or blank here.
                    Rest_Response restResponse = await clsCommonDA.Check_Consumer_New(GlobalClass.Retailer_code.ToString(), MobileNo);
                    if (restResponse != null)
                    {
                        if (restResponse.status_code == 200)
                        {
                            ObservableCollection<ClsConsumerDtlNew> list = JsonConvert.DeserializeObject<ObservableCollection<ClsConsumerDtlNew>>(restResponse.response_body);
                            // Only the first element is used even when several are returned.
                            if (list != null && list.Count > 0)
                            {
                                ConsumerName = list[0].Consumer_nm.ToString();
                                EmailId = list[0].Email.ToString();
                                PhoneNo = list[0].Tel_no.ToString();
                                // Area and pincode are joined with '-': area North and pincode
                                // 411001 give "North-411001". ExecuteSubmitCommand splits at the
                                // last '-', so an area that itself contains '-' still comes back
                                // intact.
                                Pincode = list[0].Consumer_area + "-" + list[0].Consumer_pincode.ToString();
                                // AreaCode and ConsumerID are kept in GlobalClass rather than in
                                // view-model properties, and ExecuteSubmitCommand reads both from
                                // there.
                                GlobalClass.AreaCode = list[0].AreaCode.ToString();
                                GlobalClass.ConsumerID = list[0].Consumer_id.ToString();

                                // Recorded only when a consumer was found.
                                Analytics.TrackEvent("My Consumer - Get Customer Data",
                                                 new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Get Data"},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                 });
                            }
                            else
                            {
                                // Reached on a 200 response whose body parses to an empty list or
                                // to null.
                                Analytics.TrackEvent("My Consumer - Get Customer Data",
                                                 new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Not Registered"},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                 });

                                // The chained assignment runs right to left, starting with
                                // Pincode, and sets all five values to the empty string so the
                                // form is blank for a new consumer.
                                GlobalClass.AreaCode = ConsumerName = EmailId = PhoneNo = Pincode = string.Empty;
                                // This "0" is sent unchanged to Add_Update_Consumer_new on submit.
                                GlobalClass.ConsumerID = "0";
                            }
                        }
                        else
                        {

                            // Non-200 status: the fields keep whatever values they already had.
                            Analytics.TrackEvent("My Consumer - Get Customer Data",
                                                new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Error - " + restResponse.status_code.ToString()},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                });

                            // Hidden before the alert; the call after the enclosing if/else hides
                            // it again.
                            UserDialogs.Instance.HideLoading();

                            UserDialogs.Instance.Alert("Error - " + restResponse.status_code.ToString());
                        }
                    }
                    else
                    {

                        // A null response is recorded as a connection failure even though the
                        // device reported internet access.
                        Analytics.TrackEvent("My Consumer - Get Customer Data",
                                                 new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Unable To Connect Internet"},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                 });

                        // Awaited localized alert. Each string is looked up with
                        // App.LanguagePreference as the culture name, so that setting must be a
                        // valid culture name or the CultureInfo constructor throws into the catch.
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    }
                    // Runs after every outcome of the request, including the non-200 path that
                    // already hid the indicator.
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // No-internet path, detected before any request was made.
                    Analytics.TrackEvent("My Consumer - Get Customer Data",
                                                 new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Internet Issue"},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                 });

                    UserDialogs.Instance.HideLoading();

                    // The localized message key here differs from the one used for a null response
                    // above.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }
               
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure on the body, is recorded and shown
                // with its message.
                Analytics.TrackEvent("My Consumer - Get Customer Data",
                       new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", ""},
                            {"Status", "Error - " + ex.Message},
                            {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                       });

                UserDialogs.Instance.HideLoading();

                UserDialogs.Instance.Alert(ex.Message, "Error");
            }
        }

        Command _scanQRCodeCommand;
        public Command ScanQRCodeCommand
        {
            // Created on first read and then reused. ExecuteScanQRCodeCommand is async void, so
            // the command cannot await it and that method must handle its own exceptions.
            get { return _scanQRCodeCommand ?? (_scanQRCodeCommand = new Command(() => ExecuteScanQRCodeCommand())); }
        }

        /// <summary>
        /// Opens the camera scanner limited to QR codes, takes the text before the first '/' as the
        /// code and passes it to AddProduct. A cancelled or failed scan shows an information alert.
        /// The finally block clears QRCodeNumber and hides the indicator whatever happens.
        /// </summary>
        async void ExecuteScanQRCodeCommand()
        {
            try
            {
                // Start event; the later status event carries the decoded code.
                Analytics.TrackEvent("My Consumer - Scan QR",
                                                 new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                                                                        {"Status", ""},
                                                                        {"End Time", ""}
                                                });


                MobileBarcodeScanner scanner = new MobileBarcodeScanner();

                // Focus is requested once up front and then every second by the timer below while
                // the scanner is open.
                scanner.AutoFocus();
                scanner.UseCustomOverlay = false;
                scanner.TopText = "Hold the camera up to the barcode\nAbout 6 inches away";
                scanner.BottomText = "Wait for the QR Code to automatically scan!";

                var options = new MobileBarcodeScanningOptions();


                // Limits decoding to QR codes so other barcode types in view are ignored.
                options.PossibleFormats = new List<BarcodeFormat> {
                    BarcodeFormat.QR_CODE

                };



                // Both locals are captured by the timer lambda, which reads them on each tick.
                Result result = null;
                bool scanFinished = false;

                // Ticks once per second. Returning true keeps the timer running and false stops
                // it, so focusing repeats until the scan ends.
                Device.StartTimer(new TimeSpan(0, 0, 0, 1), () =>
                {
                    // scanFinished also stops the timer after a cancelled scan, where result stays
                    // null and would otherwise keep it ticking.
                    if (result == null && !scanFinished)
                    {
                        scanner.AutoFocus();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });

                // Waits until a code is read or the scanner is closed; null means nothing was
                // read.
                result = await scanner.Scan(options);
                scanFinished = true;

                if (result != null)
                {
                    UserDialogs.Instance.ShowLoading();

                    // Splits the decoded text on '/' and keeps the first segment, so "AB12/xyz"
                    // gives "AB12". String.Split always returns at least one element, so text with
                    // no '/' is used whole.
                    var arrQRNumber = result.ToString().Split('/');
                    if (arrQRNumber.Length > 0)
                    {
                        var strData = arrQRNumber[0];

                        QRCodeNumber = strData;

                        cts = new CancellationTokenSource();
                        var cancellationToken = cts.Token;

                        // The code is recorded before AddProduct runs, so it is logged even if
                        // AddProduct then rejects it.
                        Analytics.TrackEvent("My Consumer - Scan QR",
                                                  new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Get Data - " + QRCodeNumber},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                 });


                        // AddProduct reads the QRCodeNumber set above and catches its own
                        // exceptions, so its errors surface through its own alerts rather than the
                        // catch blocks here.
                        await AddProduct();
                    }
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // A null result, for example when the scanner is closed without reading, is
                    // reported with an awaited alert.
                    Analytics.TrackEvent("My Consumer - Scan QR",
                                         new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Unable to Scan QR Code"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                         });

                    UserDialogs.Instance.HideLoading();

                    await UserDialogs.Instance.AlertAsync("Unable to Scan QR Code", "Information");
                }
            }
            catch (HttpRequestException hrex)
            {
                // HttpRequestException gets a network-error alert. Its clause must come before the
                // general Exception clause, because the more specific catch has to be listed
                // first.
                Analytics.TrackEvent("My Consumer - Scan QR",
                                         new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + hrex.Message},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                         });

                UserDialogs.Instance.HideLoading();

                await UserDialogs.Instance.AlertAsync("Unable to Connect to Server. Please check your Network and Try Again!", "Network Error");
            }
            catch (Exception ex)
            {
                // Other exceptions are recorded, but the user only sees the indicator disappear.
                Analytics.TrackEvent("My Consumer - Scan QR",
                                         new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + ex.Message},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                         });

                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                // finally runs on every path, so the code field is emptied after every scan
                // attempt, successful or not.
                UserDialogs.Instance.HideLoading();

                QRCodeNumber = string.Empty;
            }
        }

        Command _addProductCommand;
        public Command AddProductCommand
        {
            // Created lazily like ScanQRCodeCommand and also wraps an async void method.
            get { return _addProductCommand ?? (_addProductCommand = new Command(() => ExecuteAddProductCommand())); }
        }

        /// <summary>
        /// Entry point for a hand-typed code. A blank or whitespace code is rejected with an alert
        /// before any network work starts.
        /// </summary>
        async void ExecuteAddProductCommand()
        {
            if (string.IsNullOrWhiteSpace(QRCodeNumber))
            {
                UserDialogs.Instance.Alert("Please Enter QR Code!");
                return;
            }

            await AddProduct();
        }

        /// <summary>
        /// Validates QRCodeNumber with the server, fetches the units it covers, checks a quantity
        /// ceiling and appends each unit not already listed. The first call returns a JSON string
        /// array: its first element is "Valid" or a message to show, and its second and third
        /// elements are integers used in the ceiling check. Exceptions are caught and reported here
        /// rather than passed to the caller.
        /// </summary>
        async Task AddProduct()
        {
            try
            {
                // Without internet only an alert is shown, and no loading indicator is started
                // here.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // This start event is separate from the scan events, so a scan produces events
                    // under both names.
                    Analytics.TrackEvent("My Consumer - Add Product",
                       new Dictionary<string, string> {
                            {"UserName", GlobalClass.Retailer_code},
                            {"Start Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                            {"Status", ""},
                            {"End Time", ""}
                                });

                    UserDialogs.Instance.ShowLoading();

                    // The trimmed code is sent to both server calls, but QRCodeNumber itself is
                    // left untrimmed.
                    Rest_Response restResponse = await clsCommonDA.CheckValidation(QRCodeNumber.Trim(), GlobalClass.Retailer_code.ToString());
                    if (restResponse != null)
                    {
                        if (restResponse.status_code == 200)
                        {
                            // The 200 body must parse to a non-empty list. An empty list or null
                            // makes strvalid[0] throw, and the catch reports it.
                            List<string> strvalid = JsonConvert.DeserializeObject<List<string>>(restResponse.response_body);

                            // Exact, case-sensitive match. Any other first element is shown to the
                            // user as the warning text.
                            if (strvalid[0] == "Valid")
                            {
                                Rest_Response Response = await clsCommonDA.CheckAddQRCode(GlobalClass.Retailer_code.ToString(), QRCodeNumber.Trim());
                                if (Response != null)
                                {
                                    if (Response.status_code == 200)
                                    {
                                        // Each clsScanItem is one unit the code covers, carrying
                                        // QR_UNIT_ID, item code and name, QTY_PER_CASE and
                                        // PER_UNIT_PT.
                                        List<clsScanItem> listqrcode = JsonConvert.DeserializeObject<List<clsScanItem>>(Response.response_body);
                                        if (listqrcode.Count > 0)
                                        {
                                            // Total QTY of units already listed. QTY is stored as
                                            // text, so a non-numeric value makes int.Parse throw
                                            // into the catch.
                                            var totscanqty = AddedProductList.Sum(x => int.Parse(x.QTY));
                                            // Ceiling check: the returned units' QTY_PER_CASE
                                            // total, plus the listed QTY total, plus strvalid[1],
                                            // must not exceed strvalid[2]. For example, two
                                            // returned units of 6 (12), 10 already listed and
                                            // strvalid[1] = 20 give 42, which passes when
                                            // strvalid[2] is 50 and fails when it is 40. The total
                                            // includes any unit the loop below skips as already
                                            // listed.
                                            if (listqrcode.Sum(x => int.Parse(x.QTY_PER_CASE)) + totscanqty + Convert.ToInt32(strvalid[1]) <= Convert.ToInt32(strvalid[2]))
                                            {
                                                for (int i = 0; i < listqrcode.Count; i++)
                                                {
                                                    // Compares each listed QRCODE with this unit's
                                                    // QR_UNIT_ID. A match shows an alert for that unit,
                                                    // and the loop moves on to the next.
                                                    if (AddedProductList.Where(c => c.QRCODE.ToString() == listqrcode[i].QR_UNIT_ID.ToString()).Count() == 0)
                                                    {
                                                        clsQRItemDtl objitem = new clsQRItemDtl();
                                                        objitem.QRCODE = listqrcode[i].QR_UNIT_ID.ToString();
                                                        objitem.ItemID = listqrcode[i].itm_cd.ToString();
                                                        objitem.ItemNM = listqrcode[i].ITM_NM.ToString();
                                                        objitem.QTY = listqrcode[i].QTY_PER_CASE.ToString();
                                                        objitem.salepoint = listqrcode[i].PER_UNIT_PT.ToString();
                                                        // basepoint is QTY_PER_CASE times PER_UNIT_PT; for
                                                        // example 12 × 5 = 60.
                                                        objitem.basepoint = Convert.ToString(Convert.ToDouble(listqrcode[i].QTY_PER_CASE.ToString()) * Convert.ToDouble(listqrcode[i].PER_UNIT_PT.ToString()));
                                                        // totbasepoint is a tenth of the same product,
                                                        // rounded with Math.Round's default round-to-even
                                                        // rule: 60 gives 6, and 7 × 3 = 21 gives 2.1, which
                                                        // rounds to 2.
                                                        objitem.totbasepoint = Convert.ToString(Math.Round(Convert.ToDouble(listqrcode[i].QTY_PER_CASE.ToString()) * Convert.ToDouble(listqrcode[i].PER_UNIT_PT.ToString()) * 0.1));

                                                        AddedProductList.Add(objitem);
                                                        // Cleared after each unit is added, so another
                                                        // manual add needs a new code.
                                                        QRCodeNumber = string.Empty;
                                                        
                                                        // One Success event is recorded per unit added.
                                                        Analytics.TrackEvent("My Consumer - Add Product",
                                                           new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Success"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                                        // Hidden once per added unit; the call after the
                                                        // outer if/else hides it again.
                                                        UserDialogs.Instance.HideLoading();
                                                    }
                                                    else
                                                    {
                                                        // Not awaited, so with several duplicates the alerts
                                                        // are raised one after another without pausing the
                                                        // loop.
                                                        UserDialogs.Instance.Alert("Product QR Code is already Scanned!");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Ceiling exceeded: nothing from this response is
                                                // added to the list.
                                                Analytics.TrackEvent("My Consumer - Add Product",
                                                   new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Alert - Check Qty"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                                UserDialogs.Instance.HideLoading();

                                                UserDialogs.Instance.Alert("Either your total scanned quantity is getting exceeded than your total purchase quantity else your purchase is not registered in Obritia systems since April,2017!");
                                            }
                                        }
                                        else
                                        {
                                            // An empty unit list means the code covers no units,
                                            // and a localized alert asks for a valid code.
                                            Analytics.TrackEvent("My Consumer - Add Product",
                                                   new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Alert - PleaseEnterValidQRCode"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                            UserDialogs.Instance.HideLoading();
                                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterValidQRCode", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                        }
                                    }
                                    else
                                    {
                                        // Non-200 from the unit lookup, after the code passed
                                        // validation.
                                        Analytics.TrackEvent("My Consumer - Add Product",
                                                   new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + Response.status_code.ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                        UserDialogs.Instance.HideLoading();

                                        UserDialogs.Instance.Alert("Error - " + Response.status_code.ToString());
                                    }
                                }
                                else
                                {
                                    // A null second response is treated as a network error. The
                                    // indicator is hidden by the call after the outer if/else.
                                    Analytics.TrackEvent("My Consumer - Add Product",
                                                   new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - Network Error"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                    UserDialogs.Instance.Alert("Please Try Again!", "Warning");
                                }
                            }
                            else
                            {
                                // Here strvalid[0] is the server's message, used both as the event
                                // status and as the alert text.
                                Analytics.TrackEvent("My Consumer - Add Product",
                                                   new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Warning - " + strvalid[0].ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                                UserDialogs.Instance.HideLoading();

                                UserDialogs.Instance.Alert(strvalid[0], "Warning");
                            }
                        }
                        else
                        {
                            // Non-200 from the validation call; no unit lookup is made.
                            Analytics.TrackEvent("My Consumer - Add Product",
                                                  new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + restResponse.status_code.ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                            UserDialogs.Instance.HideLoading();

                            UserDialogs.Instance.Alert("Error - " + restResponse.status_code.ToString());
                        }
                    }
                    else
                    {
                        // A null validation response is treated as a network error.
                        Analytics.TrackEvent("My Consumer - Add Product",
                                                  new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - Network Error"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                        UserDialogs.Instance.Alert("Network Error!");
                    }
                    // Hides the indicator after every outcome inside the internet branch,
                    // including the ones that did not hide it themselves.
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    // No Analytics event on this path. When called from a scan, that method's
                    // finally block hides its indicator.
                    UserDialogs.Instance.Alert("No Internet Connection!");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed parse or conversion, is recorded and shown
                // with its message.
                Analytics.TrackEvent("My Consumer - Add Product",
                                           new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + ex.Message},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                 });

                UserDialogs.Instance.HideLoading();

                UserDialogs.Instance.Alert(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Checks the required fields in order (mobile number, consumer name, area pincode, then at
        /// least one listed unit) and stops at the first that fails. The alert is started but not
        /// awaited, so false is returned while it is still on screen. EmailId and PhoneNo are
        /// optional.
        /// </summary>
        bool CheckValidation()
        {
            if (string.IsNullOrWhiteSpace(MobileNo))
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterMobileNumber", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));

                return false;
            }
            else if (string.IsNullOrWhiteSpace(ConsumerName))
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterConsumerName", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return false;
            }
            else if (string.IsNullOrWhiteSpace(Pincode))
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseSelectAreaPincode", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return false;
            }
            else if (AddedProductList.Count==0)
            {
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterItemDetails", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the form, saves the consumer, then saves every listed QR code against the
        /// value the consumer save returns. Returns true only when that value is not "0" and every
        /// QR save got a 200 response. Each failure is reported to the user here, so callers only
        /// need the flag.
        /// </summary>
        public async Task<bool> ExecuteSubmitCommand()
        {
            // Stays false on every path except full success.
            bool result = false;

            if (CheckValidation())
            {
                // Recorded only after validation passes, so a rejected form produces no events.
                Analytics.TrackEvent("My Consumer - Submit Data",
                                              new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                                                                        {"Status", ""},
                                                                        {"End Time", ""}
                                              });

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        UserDialogs.Instance.ShowLoading();

                      
                            // Pincode is split at its last '-', so "North-411001" sends "North"
                            // and "411001". With no '-', LastIndexOf returns -1 and Substring
                            // throws, which the catch below reports. Only an exactly empty PhoneNo
                            // or EmailId is replaced with "0"; null or whitespace values are sent
                            // as they are.
                            Rest_Response restResponse = await clsCommonDA.Add_Update_Consumer_new(
                                                                GlobalClass.Retailer_code.ToString(),
                                                                GlobalClass.ConsumerID.ToString(),
                                                                ConsumerName,
                                                                Pincode.Substring(0, Pincode.LastIndexOf('-')),
                                                                Pincode.Substring(Pincode.LastIndexOf('-') + 1),
                                                                MobileNo,
                                                                PhoneNo == "" ? "0" : PhoneNo,
                                                                EmailId == "" ? "0" : EmailId,
                                                                "M",
                                                                GlobalClass.Retailer_code.ToString(),
                                                                CrossDeviceInfo.Current.Id,GlobalClass.AreaCode);

                            if (restResponse != null)
                            {
                                if (restResponse.status_code == 200)
                                {
                                    // Drops the body's first and last characters and parses the
                                    // rest as a JSON string; for instance a body of ["57"] becomes
                                    // "57" and yields 57. A result of "0" skips the QR loop and
                                    // leads to the failure alert.
                                    var strmsg = JsonConvert.DeserializeObject<string>(restResponse.response_body.Substring(1, restResponse.response_body.Length - 2));
                                    // Set by any QR save that fails. The loop keeps going, so
                                    // later codes are still sent and each failure shows its own
                                    // alert.
                                    bool qrFailed = false;

                                    // The "0" test in the loop condition means no QR code is sent
                                    // when the consumer save returned "0".
                                    for (int i = 0; strmsg != "0" && i < AddedProductList.Count; i++)
                                    {
                                        // Each listed unit is sent by its QRCODE together with
                                        // strmsg, one request at a time in list order.
                                        Rest_Response response = await clsCommonDA.Add_Update_QRCode(
                                                                            GlobalClass.Retailer_code.ToString(),
                                                                            strmsg.ToString(),
                                                                            "M",
                                                                            GlobalClass.Retailer_code.ToString(),
                                                                            CrossDeviceInfo.Current.Id,
                                                                            AddedProductList[i].QRCODE.ToString());

                                        if (response != null)
                                        {
                                            if (response.status_code == 200)
                                            {
                                                var strmsg1 = JsonConvert.DeserializeObject<string>(response.response_body);


                                            }
                                            else
                                            {
                                                // Per-item failure: recorded with the status code
                                                // and alerted, then the loop continues with the next
                                                // code.
                                                Analytics.TrackEvent("My Consumer - Submit Data",
                                                                              new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error Add_Update_QRCode - "+ response.status_code.ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                              });

                                                UserDialogs.Instance.HideLoading();

                                                UserDialogs.Instance.Alert("Error - " + response.status_code.ToString());
                                                qrFailed = true;
                                            }
                                        }
                                        else
                                        {
                                            // A null response shows the localized save-failure
                                            // alert, awaited, and counts as a failure.
                                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Error", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoSavedDetails", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                            qrFailed = true;
                                        }
                                    }

                                    // Success needs both a consumer value other than "0" and no
                                    // failed QR save.
                                    if (strmsg != "0" && !qrFailed)
                                    {
                                        Analytics.TrackEvent("My Consumer - Submit Data",
                                                            new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Success"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                                    });
                                        // AddedProductList and the form fields are not cleared
                                        // here; the caller gets only the flag.
                                        result = true;
                                    }
                                    else
                                    {
                                        Analytics.TrackEvent("My Consumer - Submit Data",
                                                            new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - Unable to Save Details"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                            });

                                        // Reached when the consumer save returned "0" or any QR
                                        // save failed. In the latter case the user has already
                                        // seen a per-item alert before this one.
                                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(AppResources.ResourceManager.GetString("Error", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoSavedDetails", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                    }
                                }
                                else
                                {
                                    // Non-200 from the consumer save: no QR code is sent.
                                    Analytics.TrackEvent("My Consumer - Submit Data",
                                                            new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + restResponse.status_code.ToString()},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                            });
                                    UserDialogs.Instance.HideLoading();

                                    UserDialogs.Instance.Alert("Error - " + restResponse.status_code.ToString());
                                }
                            }
                            else
                            {
                                // Null response from the consumer save; nothing further is sent.
                                Analytics.TrackEvent("My Consumer - Submit Data",
                                                            new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - Network Error"},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                            });

                                UserDialogs.Instance.Alert("Please Try Again!");
                            }

                        // Hides the indicator after every outcome of the request inside the try.
                        UserDialogs.Instance.HideLoading();

                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the Pincode split, body parsing or either request end
                        // here, and result stays false.
                        Analytics.TrackEvent("My Consumer - Submit Data",
                                                            new Dictionary<string, string> {
                                                                        {"UserName", GlobalClass.Retailer_code},
                                                                        {"Start Time", ""},
                                                                        {"Status", "Error - " + ex.Message},
                                                                        {"End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                                                            });

                        UserDialogs.Instance.HideLoading();

                        UserDialogs.Instance.Alert(ex.Message, "Error");
                    }
                }
                else
                {
                    // No request is made without internet, and the form stays as it is.
                    UserDialogs.Instance.Alert("No Internet Connection!");
                }
            }

            // Also runs when validation failed, even though no indicator was shown on that path.
            UserDialogs.Instance.HideLoading();

            return result;
        }
    }
}
