/*
 * Drives the screen where a retailer builds and submits a service request for one or more
 * defective products. Each product is identified either by scanning a Data Matrix code or, when
 * IsManual is set, by a typed SKU code and serial number. A lookup (GetProductInfo after a scan,
 * or GetVendorInfo followed by the item lookup inside AddProduct in manual mode) fills PrInfo.
 * AddProduct then attaches the defect text and Base64 images, appends the entry to
 * AddedProductList and resets the form through Clear. Submitting needs App.Retailer_Detail, which
 * the constructor loads in the background when it is absent, plus an area name and a per-product
 * in-city or out-city value, before one ServiceRequest is posted.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Views;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Mobile;

namespace FenraRen.ViewModels
{
    /// <summary>
    /// Holds two kinds of state: the input fields for the product being entered, which Clear wipes
    /// after each successful add, and AddedProductList, which persists until submit or until rows
    /// are deleted. Most operations log a start and an end analytics event sharing the same "Titel"
    /// value, report exceptions to App Center Crashes, and drive the shared UserDialogs spinner and
    /// alerts.
    /// </summary>
    public class ServiceRequestCreateViewModel : BaseViewModel
    {
        /// <summary>
        /// Products accepted so far. Each entry already carries its defect description and images,
        /// and on submit the whole list is turned into ItemDetail rows. Entries are added only by
        /// AddProduct and removed only by the delete command.
        /// </summary>
        ObservableCollection<clsQRInfo> _addedProductList = new ObservableCollection<clsQRInfo>();
        /// <summary>
        /// Selects the entry path. True means SKU code plus typed serial and two photos; false
        /// means a scanned or typed code with one photo. It also picks the image type ID in
        /// AddProduct and decides whether Clear resets PrSrImage.
        /// </summary>
        private bool _isManual;
        public bool IsManual
        {
            get => _isManual;
            set => SetProperty(ref _isManual, value);
        }

        /// <summary>
        /// In manual mode this is typed and upper-cased before the lookup; in scan mode
        /// GetProductInfo fills it with the normalized serial. AddProduct compares it against
        /// existing entries to reject duplicates.
        /// </summary>
        private string _serailNo;
        public string SerialNo
        {
            get => _serailNo;
            set => SetProperty(ref _serailNo, value);
        }

        private string _sKUCode;
        public string SKUCode
        {
            get => _sKUCode;
            set => SetProperty(ref _sKUCode, value);
        }

        private string _description;
        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Holds the first '/'-separated segment of the scanned text, or a typed code, and is
        /// appended to the /GET_QR_INFO/ lookup path.
        /// </summary>
        private string _qRCodeNumber;
        public string QRCodeNumber
        {
            get => _qRCodeNumber;
            set => SetProperty(ref _qRCodeNumber, value);
        }

        public ObservableCollection<clsQRInfo> AddedProductList
        {
            get => _addedProductList;
            set => SetProperty(ref _addedProductList, value);
        }

        /// <summary>
        /// Raw bytes of the product photo. It starts as an empty array rather than null, so the
        /// Count() checks in ExecuteAddProductCommand work before any photo is attached.
        /// </summary>
        byte[] _prImage = new byte[] { };
        public byte[] PrImage
        {
            get => _prImage;
            set => SetProperty(ref _prImage, value);
        }

        /// <summary>
        /// Raw bytes of the serial-number photo, required only in manual mode and sent as a second
        /// image with type ID 2.
        /// </summary>
        byte[] _prSrImage = new byte[] { };
        public byte[] PrSrImage
        {
            get => _prSrImage;
            set => SetProperty(ref _prSrImage, value);
        }

        /// <summary>
        /// Set to true by Clear once the form fields have been reset.
        /// </summary>
        private bool _isClear;
        public bool IsClear
        {
            get => _isClear;
            set => SetProperty(ref _isClear, value);
        }

        /// <summary>
        /// Replaced with the server's vendor list by GetVendorInfo and emptied in place by Clear.
        /// </summary>
        List<string> _vendorList = new List<string>();
        public List<string> VendorList
        {
            get => _vendorList;
            set => SetProperty(ref _vendorList, value);
        }

        private bool _isVendorData;
        public bool IsVendorData
        {
            get => _isVendorData;
            set => SetProperty(ref _isVendorData, value);
        }

        /// <summary>
        /// In this class the lbl* strings are written only by Clear, which resets them to empty.
        /// </summary>
        private string _lblVendorCd;
        public string lblVendorCd
        {
            get => _lblVendorCd;
            set => SetProperty(ref _lblVendorCd, value);
        }

        private string _lblMonth;
        public string lblMonth
        {
            get => _lblMonth;
            set => SetProperty(ref _lblMonth, value);
        }

        private string _lblYear;
        public string lblYear
        {
            get => _lblYear;
            set => SetProperty(ref _lblYear, value);
        }

        private string _lblSerialNo;
        public string lblSerialNo
        {
            get => _lblSerialNo;
            set => SetProperty(ref _lblSerialNo, value);
        }

        private string _pr_Name;
        public string Pr_Name
        {
            get => _pr_Name;
            set => SetProperty(ref _pr_Name, value);
        }

        /// <summary>
        /// Raised when a lookup returns a product name and lowered by Clear.
        /// </summary>
        private bool _isShownPr_Name;
        public bool IsShownPr_Name
        {
            get => _isShownPr_Name;
            set => SetProperty(ref _isShownPr_Name, value);
        }

        /// <summary>
        /// IsShownPrList and IsShownSubmit are both raised by Clear, which runs only after a
        /// product has been added to the list.
        /// </summary>
        private bool _isShownPrList;
        public bool IsShownPrList
        {
            get => _isShownPrList;
            set => SetProperty(ref _isShownPrList, value);
        }

        private bool _isShownSubmit;
        public bool IsShownSubmit
        {
            get => _isShownSubmit;
            set => SetProperty(ref _isShownSubmit, value);
        }

        /// <summary>
        /// Product being prepared for adding. AddProduct refuses to go on while it is null, so a
        /// lookup must run first. GetProductInfo stores the full record; GetVendorInfo stores an
        /// empty placeholder that the manual branch of AddProduct replaces with the item lookup
        /// result.
        /// </summary>
        private clsQRInfo _prInfo;
        public clsQRInfo PrInfo
        {
            get => _prInfo;
            set => SetProperty(ref _prInfo, value);
        }

        private string _token;
        public string Token
        {
            get => _token;
            set => SetProperty(ref _token, value);
        }

        /// <summary>
        /// Filled together with Complaint_status from the result of GenerateToken.
        /// </summary>
        private string _complaint_cd;
        public string Complaint_cd
        {
            get => _complaint_cd;
            set => SetProperty(ref _complaint_cd, value);
        }

        private string _complaint_status;
        public string Complaint_status
        {
            get => _complaint_status;
            set => SetProperty(ref _complaint_status, value);
        }

        /// <summary>
        /// Empties App.ProductList, then fetches the retailer record on a background task if it has
        /// not been loaded yet. The task is not awaited, so the constructor returns before
        /// App.Retailer_Detail is set. ExecuteSubmitProductCommand checks that field and asks the
        /// user to retry while it is still null.
        /// </summary>
        public ServiceRequestCreateViewModel()
        {
            // Opens the analytics pair for screen start. The matching end event is logged only
            // inside the background fetch below, so no end event follows when the retailer record
            // is already loaded or there is no internet.
            Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                { "UserName", GlobalClass.Retailer_code },
                { "Start Time", DateTime.Now.ToString() },
                { "Titel", "Init Service Request" },
                { "Remarks", string.Empty },
                { "End Time", string.Empty },
            });

            App.ProductList.Clear();

            if (App.Retailer_Detail == null)
            {
                Task.Run(async () =>
                {
                    // Without internet nothing is fetched and no alert is shown, so the retailer
                    // record stays null.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        try
                        {
                            var result = await WebService.GetRestData("/Get_Retailer_Master/" + GlobalClass.Retailer_code, true);

                            if (result != null)
                            {
                                if (result.status_code == 200)
                                {
                                    // The endpoint returns a list and only its first entry is
                                    // kept; an empty list leaves App.Retailer_Detail null.
                                    var retailer_mst = JsonConvert.DeserializeObject<List<Retailer_Master>>(result.response_body);

                                    App.Retailer_Detail = retailer_mst.FirstOrDefault();
                                }
                                else
                                {
                                    Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                        { "UserName", GlobalClass.Retailer_code },
                                        { "Start Time", string.Empty },
                                        { "Titel", "Init Service Request" },
                                        { "Remarks", "Error on Get_Retailer_Master " + result.ErrorMessage },
                                        { "End Time", string.Empty },
                                    });

                                    UserDialogs.Instance.Alert(result.ErrorMessage, null, "OK");
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.Alert("Network Error", null, "OK");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception, including a failed deserialization, is only reported
                            // to Crashes; the user sees no alert.
                            var properties = new Dictionary<string, string> {
                                { "Create Service Request", "Init Service Request" }
                            };

                            Crashes.TrackError(ex, properties);
                        }
                        finally
                        {
                            // Logged whether or not the fetch succeeded, closing the pair opened
                            // at construction.
                            Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                { "UserName", GlobalClass.Retailer_code },
                                { "Start Time", string.Empty },
                                { "Titel", "Init Service Request" },
                                { "Remarks", string.Empty },
                                { "End Time", DateTime.Now.ToString() },
                            });
                        }
                    }
                });
            }
        }

        #region ScanQRCode

        private Command _scanQRCodeCommand;
        /// <summary>
        /// Created lazily on first access and cached, so bindings reuse one Command instance. The
        /// async void method it calls is not awaited; its own try blocks handle the errors. The
        /// other commands below follow the same pattern.
        /// </summary>
        public Command ScanQRCodeCommand => _scanQRCodeCommand ?? (_scanQRCodeCommand = new Command(() =>
        {
            ExecuteScanQRCodeCommand();
        }));

        async void ExecuteScanQRCodeCommand()
        {
            try
            {
                {
                    Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                        { "UserName", GlobalClass.Retailer_code },
                        { "Start Time", DateTime.Now.ToString() },
                        { "Titel", "Scan QR Code" },
                        { "Remarks", string.Empty },
                        { "End Time", string.Empty },
                    });

                    var scanner = new MobileBarcodeScanner();
                    scanner.AutoFocus();

                    scanner.UseCustomOverlay = false;
                    scanner.TopText = "Hold the camera up to the barcode\nAbout 6 inches away";
                    scanner.BottomText = "Wait for the QR Code to automatically scan!";

                    // Only the Data Matrix format is decoded in this scan.
                    var options = new MobileBarcodeScanningOptions
                    {
                        PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.DATA_MATRIX }
                    };

                    // result and scanFinished are captured by the timer callback below, which
                    // reads them to decide whether to keep refocusing.
                    ZXing.Result result = null;
                    bool scanFinished = false;
                    // Re-triggers autofocus once a second while the scanner is open. Returning
                    // true keeps the timer running; returning false stops it once a result exists
                    // or the scan has ended.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        if (!scanFinished && result == null)
                        {
                            scanner.AutoFocus();
                            return true;
                        }


                        return false;
                    });
                    try
                    {
                        result = await scanner.Scan(options);
                    }
                    finally
                    {
                        // Set in finally so the timer stops even when Scan throws.
                        scanFinished = true;
                    }

                    if (result != null)
                    {
                        UserDialogs.Instance.ShowLoading();
                        // For example, scanned text "ABC123/9/X" splits into three parts and
                        // "ABC123" becomes QRCodeNumber; text with no '/' is used whole.
                        var results = result.ToString().Split('/');

                        if (results.Length != 0)
                        {
                            var materialNumber = results[0];

                            QRCodeNumber = materialNumber;

                            Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                { "UserName", GlobalClass.Retailer_code },
                                { "Start Time", string.Empty },
                                { "Titel", "Scan QR Code" },
                                { "Remarks", "Scan Completed" },
                                { "End Time", string.Empty },
                            });

                            var methodUrl = "/GET_QR_INFO/" + QRCodeNumber;

                            // On success this fills PrInfo, Pr_Name and SerialNo. It also shows
                            // and hides the loading spinner itself.
                            await GetProductInfo(QRCodeNumber, methodUrl);
                        }

                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // A null result means no code was decoded; the user is told so and no
                        // lookup runs.
                        Analytics.TrackEvent("Service Request - Scan QR", new Dictionary<string, string>
                        {
                            { "UserName", GlobalClass.Retailer_code},
                            { "Start Time", ""},
                            { "Status", "Unable to Scan QR Code"},
                            { "End Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                        });

                        UserDialogs.Instance.HideLoading();
                        await UserDialogs.Instance.AlertAsync("Unable to Scan QR Code", "Information", "OK");
                    }
                }
            }
            catch (HttpRequestException ex)
            {
                // An HttpRequestException from the lookup gets a network alert; any other
                // exception is logged without telling the user.
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Scan QR Code"},
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync("Unable to Connect to Server. Please check your Network and Try Again!", "Network Error", "OK");

                return;
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Scan QR Code"}
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                // HideLoading runs again here, so the spinner is dismissed on every exit path,
                // including the early return from the HttpRequestException handler.
                UserDialogs.Instance.HideLoading();
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Scan QR Code" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });
            }
        }

        #endregion

        #region AddProduct

        private Command _addProductCommand;
        public Command AddProductCommand => _addProductCommand ?? (_addProductCommand = new Command(() =>
        {
            ExecuteAddProductCommand();
        }));

        /// <summary>
        /// Validates the fields each entry path needs, in order, and stops at the first missing one
        /// with an alert. It then builds the lookup path and delegates to AddProduct. Manual mode
        /// needs serial, SKU, description and both photos; scan mode needs the code, description
        /// and the product photo only.
        /// </summary>
        async void ExecuteAddProductCommand()
        {
            if (IsManual)
            {
                if (string.IsNullOrWhiteSpace(SerialNo))
                {
                    UserDialogs.Instance.Alert("Please Enter Product Serail No!", null, null);
                    return;
                }
                else if (string.IsNullOrWhiteSpace(SKUCode))
                {
                    UserDialogs.Instance.Alert("Please Enter Product SKU Code!", null, null);
                    return;
                }
                else if (string.IsNullOrWhiteSpace(Description))
                {
                    UserDialogs.Instance.Alert("Please Enter Product Defect Description!", null, null);
                    return;
                }
                else if (PrImage.Count() == 0)
                {
                    UserDialogs.Instance.Alert("Please Attach Product Image!", null, null);
                    return;
                }
                else if (PrSrImage.Count() == 0)
                {
                    UserDialogs.Instance.Alert("Please Attach Product Serial Number Image!", null, null);
                    return;
                }
                else
                {
                    // The upper-cased value is written back, so both the lookup path and
                    // AddProduct's duplicate check use it; e.g. "ab12" becomes "AB12".
                    SerialNo = SerialNo.ToUpper();

                    var methodUrl = "/GET_ITEM_INFO/" + SKUCode + "/" + SerialNo;

                    await AddProduct(methodUrl);
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(QRCodeNumber))
                {
                    UserDialogs.Instance.Alert("Please Enter QR Code!", null, null);
                    return;
                }
                else if (string.IsNullOrWhiteSpace(Description))
                {
                    UserDialogs.Instance.Alert("Please Enter Product Defect Description!", null, null);
                    return;
                }
                else if (PrImage.Count() == 0)
                {
                    UserDialogs.Instance.Alert("Please Attach Product Image!", null, null);
                    return;
                }
                else
                {
                    // In scan mode AddProduct does not request this path; it works on the PrInfo
                    // that GetProductInfo stored when the code was looked up.
                    var methodUrl = "/GET_QR_INFO/" + QRCodeNumber;

                    await AddProduct(methodUrl);
                }
            }
        }

        /// <summary>
        /// Turns PrInfo into a finished list entry. Guards run in order: no existing entry with the
        /// current SerialNo, internet access, and a non-null PrInfo, each failing with its own
        /// alert. In manual mode it first replaces PrInfo with the server's item record. It then
        /// attaches the description and images, appends the entry and resets the form through
        /// Clear. Any exception is sent to Crashes and only hides the spinner.
        /// </summary>
        async Task AddProduct(string methodUrl)
        {
            try
            {
                // Compares against SerialNo as it stands on the form; the manual branch checks
                // again below with the serial the server returns.
                if (AddedProductList.Where(x => x.SERIAL_NUMBER == SerialNo).Count() == 0)
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        if (PrInfo != null)
                        {
                            UserDialogs.Instance.ShowLoading();

                            if (IsManual)
                            {
                                var result = await WebService.GetData(methodUrl, true);


                                if (result != null)
                                {
                                    if (result.status_code == 200)
                                    {
						var PrInfoNew = JsonConvert.DeserializeObject<clsQRInfo>(result.response_body);

						// If the body deserializes to null, the placeholder PrInfo from
						// GetVendorInfo stays in place and is added as is.
						if (PrInfoNew != null)
                        {
							if (AddedProductList.Count(x => x.SERIAL_NUMBER == PrInfoNew.SERIAL_NUMBER) != 0)
							{
								UserDialogs.Instance.HideLoading();
								UserDialogs.Instance.Alert("Product is already Added!", null, null);
								return;
							}

							// Keeps only the first four '-'-separated parts, so "A-B-C-D-E"
							// becomes "A-B-C-D". A serial with fewer than four parts makes the
							// indexing throw, which the outer catch logs without adding the
							// product.
							var serail_arr = PrInfoNew.SERIAL_NUMBER.Split(new[] { "-" }, StringSplitOptions.None);
							PrInfoNew.SERIAL_NUMBER = string.Format("{0}-{1}-{2}-{3}", serail_arr[0], serail_arr[1], serail_arr[2], serail_arr[3]);
							PrInfo = PrInfoNew;
						}
								
                                    }
                                    else
                                    {
                                        UserDialogs.Instance.HideLoading();

                                        UserDialogs.Instance.Alert("Error - " + result.ErrorMessage, null, null);
                                        return;
                                    }
                                }
                                else
                                {
                                    UserDialogs.Instance.HideLoading();
                                    UserDialogs.Instance.Alert("Network Error!", null, null);
                                    return;
                                }
                            }

                            // The description is stored on the record itself so it travels into
                            // ItemDetail.strProb at submit.
                            PrInfo.PRODUCT_ISSUE = Description;

                            var data = new ProductImage();
                            // Image type 2 marks manual entries and 1 scanned ones; the
                            // serial-number photo added below also uses 2.
                            if (IsManual)
                                data.ImageTypeID = 2;
                            else
                                data.ImageTypeID = 1;

                            data.ImageData = Convert.ToBase64String(PrImage);

                            // Creates the image list on demand when the record has none yet.
                            if (PrInfo.Pr_Image == null)
                            {
                                PrInfo.Pr_Image = new List<Models.ProductImage>();
                            }

                            PrInfo.Pr_Image.Add(data);

                            if (IsManual)
                            {
                                var data2 = new ProductImage();
                                data2.ImageTypeID = 2;
                                data2.ImageData = Convert.ToBase64String(PrSrImage);

                                if (PrInfo.Pr_Image == null)
                                {
                                    PrInfo.Pr_Image = new List<Models.ProductImage>();
                                }

                                PrInfo.Pr_Image.Add(data2);
                            }

                            // The same object is added and PrInfo is then set to null by Clear, so
                            // later form edits do not reach the added entry.
                            AddedProductList.Add(PrInfo);

                            Clear();

                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            // Reached when no lookup has stored PrInfo yet; on this path the
                            // spinner was never shown.
                            UserDialogs.Instance.Alert("Please Try Again!", null, null);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("No Internet Connection!", null, null);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert("Product is already Added!", null, null);
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Add Product" }
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Resets the entry form for the next product after a successful add. VendorList is emptied
        /// in place rather than replaced, and the serial-number photo is cleared only in manual
        /// mode.
        /// </summary>
        public void Clear()
        {
            // The chained assignment sets all nine listed string properties to empty.
            SKUCode = Pr_Name = lblSerialNo = lblYear = lblMonth = lblVendorCd = SerialNo = Description = QRCodeNumber = string.Empty;
            IsShownPr_Name = false;
            IsShownPrList = true;
            IsShownSubmit = true;

            VendorList.Clear();

            PrImage = new byte[] { };

            if (IsManual)
                PrSrImage = new byte[] { };

            // Clearing PrInfo forces a new lookup before the next add, because AddProduct refuses
            // a null PrInfo.
            PrInfo = null;

            IsClear = true;
        }

        /// <summary>
        /// Fetches the product record for a code and prepares the form: the serial is normalized to
        /// its first four '-' parts, then PrInfo, Pr_Name and SerialNo are set and the name is
        /// shown. A non-200 response is logged and alerted, a null response is shown as a network
        /// error, and without internet nothing is requested.
        /// </summary>
        public async Task GetProductInfo(string QRCode, string methodUrl)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading();
                    Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                        { "UserName",  GlobalClass.Retailer_code},
                        { "Start Time",  DateTime.Now.ToString()},
                        { "Titel",  "GetProductInfo"},
                        { "Remarks", string.Empty },
                        { "End Time", string.Empty },
                    });

                    var result = await WebService.GetData(methodUrl, true);

                    if (result != null)
                    {
                        if (result.status_code == 200)
                        {
                            // This local shadows the PrInfo property; the property is assigned
                            // explicitly through this.PrInfo below.
                            var PrInfo = JsonConvert.DeserializeObject<clsQRInfo>(result.response_body);

                            if (PrInfo != null)
                            {
                                // Same normalization as in AddProduct. Fewer than four parts throw
                                // into the catch, and the PrInfo property is left unchanged
                                // because it is assigned afterwards.
                                var serail_arr = PrInfo.SERIAL_NUMBER.Split(new[] { "-" }, StringSplitOptions.None);
                                PrInfo.SERIAL_NUMBER = string.Format("{0}-{1}-{2}-{3}", serail_arr[0], serail_arr[1], serail_arr[2], serail_arr[3]);

                                this.PrInfo = PrInfo;
                                Pr_Name = PrInfo.PRODUCT_Name;
                                // Copying the normalized serial into SerialNo is what gives
                                // AddProduct's duplicate check a value to compare for scanned
                                // products.
                                SerialNo = PrInfo.SERIAL_NUMBER;
                                IsShownPr_Name = true;

                                UserDialogs.Instance.HideLoading();
                            }
                        }
                        else
                        {
                            Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                { "UserName",  GlobalClass.Retailer_code},
                                { "Start Time",  string.Empty},
                                { "Titel",  "GetProductInfo"},
                                { "Remarks", "Error-" + result.ErrorMessage},
                                { "End Time", string.Empty },
                            });

                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Error - " + result.ErrorMessage, null, null);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("Network Error!", null, null);
                    }

                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet Connection!", null, null);
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "GetProductInfo"}
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
            }
        }

        #endregion

        #region Submit Product

        private Command _submitProductCommand;
        public Command SubmitProductCommand => _submitProductCommand ?? (_submitProductCommand = new Command(() =>
        {
            ExecuteSubmitProductCommand();
        }));

        /// <summary>
        /// Builds and posts one ServiceRequest from the retailer record and every added product.
        /// The returned flag is true on each validation failure, error response or exception, so a
        /// caller can re-enable its button, and false after success, when the root page is
        /// replaced. The command wrapper discards the returned task, so only direct callers see the
        /// flag.
        /// </summary>
        public async Task<bool> ExecuteSubmitProductCommand()
        {
            var enableButton = false;

            try
            {
                if (AddedProductList.Count > 0)
                {
                    if (App.Retailer_Detail != null)
                    {
                        Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                            { "UserName", GlobalClass.Retailer_code },
                            { "Start Time", DateTime.Now.ToString() },
                            { "Titel", "Submit Product Command" },
                            { "Remarks", string.Empty },
                            { "End Time", string.Empty },
                        });

                        var area_detail = string.Empty;

                        // The area code must be set before its name is fetched. An empty name,
                        // which GetAreaDetail also returns on any failure, stops the submit below.
                        if (string.IsNullOrWhiteSpace(App.Retailer_Detail.AREA_CD))
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Area ID not Mapped!", null, null);
                            enableButton = true;
                            return enableButton;
                        }
                        else
                        {
                            area_detail = await GetAreaDetail(App.Retailer_Detail.AREA_CD);
                        }

                        if (string.IsNullOrWhiteSpace(area_detail))
                        {
                            UserDialogs.Instance.Alert("Area Name not Mapped!", null, null);
                            enableButton = true;
                            return enableButton;
                        }

                        // Takes the text after the last '-': "Mumbai-400001" gives "400001", a
                        // value without '-' is used whole, and a trailing '-' yields an empty
                        // string that fails the check below.
                        string Pincode = App.Retailer_Detail.PIN_CODE.Split('-').LastOrDefault();

                        if (string.IsNullOrWhiteSpace(Pincode))
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Pincode not Found!", null, null);
                            enableButton = true;
                            return enableButton;
                        }

                        // The spinner is shown only after the local checks pass; the finally block
                        // hides it on every exit.
                        UserDialogs.Instance.ShowLoading();

                        // The customer block describes the retailer as the customer. Unused
                        // address, phone and location fields are sent as empty strings, and
                        // custType is fixed to "2".
                        var cd = new CustomerDetail();
                        cd.custAdd1 = App.Retailer_Detail.ADDRESS;
                        cd.custAdd2 = "";
                        cd.custAdd3 = "";
                        cd.custAdd4 = area_detail;
                        cd.custCity = App.Retailer_Detail.CITY;
                        cd.custEmail = App.Retailer_Detail.EMAIL;
                        cd.custHomeNo = "";
                        cd.custID = GlobalClass.Retailer_code;
                        cd.custMobileNo = App.Retailer_Detail.MOBILE;
                        cd.custName = App.Retailer_Detail.RETAILER_NM;
                        cd.custOfficeNo = "";
                        cd.custPincode = Pincode;
                        cd.custState = App.Retailer_Detail.STATE;
                        cd.custType = "2";
                        cd.strAreaID = App.Retailer_Detail.AREA_CD;
                        cd.strcallingno = "";
                        cd.strLat = "";
                        cd.strLng = "";
                        cd.strresult = "";


                        var lstItmDtl = new List<ItemDetail>();
                        // Each product triggers its own awaited GET_InCity_OutCity call, one after
                        // another, so the submit makes one extra request per product before
                        // posting.
                        foreach (var item in AddedProductList)
                        {

                            // Call type is passed as "9". An empty string comes back on any
                            // failure and is stored as is in strCallInCityOutCity.
                            var city = await GetInOutCity(App.Retailer_Detail.TALLY_MASTER_ID, Pincode, item.DVSN_CD, "9", App.Retailer_Detail.AREA_CD);


                            var itmDtl = new ItemDetail();
                            itmDtl.strAreaID = App.Retailer_Detail.AREA_CD;
                            itmDtl.strBccdID = App.Retailer_Detail.TALLY_MASTER_ID;
                            itmDtl.strBUId = item.DVSN_CD;
                            itmDtl.strCallInCityOutCity = city;
                            itmDtl.strCompId = "";
                            itmDtl.strIP = "1:1:1:1";
                            itmDtl.strLoginID = GlobalClass.Retailer_code;
                            itmDtl.strModelID = item.ITM_CD;
                            itmDtl.strPGId = item.PG_CD;
                            itmDtl.strProb = item.PRODUCT_ISSUE;
                            itmDtl.strPrSrNo = item.SERIAL_NUMBER;
                            itmDtl.strPrUnitId = item.ITM_CD;
                            itmDtl.strPTId = item.PRODUCT_TYPE;
                            itmDtl.strUpdBy = GlobalClass.Retailer_code;
                            // The Base64 images gathered by AddProduct are carried over unchanged.
                            itmDtl.Pr_Image = item.Pr_Image;
                            lstItmDtl.Add(itmDtl);
                        }


                        var sr = new ServiceRequest();
                        sr.Cust_Detail = cd;
                        sr.List_Pr_Detail = lstItmDtl;

                        // The post goes to the MVC service base path, unlike the relative paths
                        // used by the GET lookups.
                        var post_url = GlobalClass.MvcServicePath + "ServiceRequest/PostServiceRequest";


                        var result = await WebService.PostData(sr, post_url, false);

                        if (result != null)
                        {
                            if (result.status_code == 200)
                            {
                                // Success needs both the HTTP status and the StatusCode inside the
                                // response body to be 200; a body-level failure shows the server's
                                // ResponseMessage.
                                var postResult = JsonConvert.DeserializeObject<SR_Response>(result.response_body);

                                if (postResult.StatusCode == 200)
                                {
                                    UserDialogs.Instance.HideLoading();
                                    await UserDialogs.Instance.AlertAsync("Service Request Successfully Created!", null, null);

                                    // Clears the complaint token set by GenerateToken, then swaps
                                    // the root page for a new MasterPage, leaving this screen.
                                    App.Complaint_Token = string.Empty;

                                    Application.Current.MainPage = new MasterPage();
                                }
                                else
                                {
                                    Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                        { "UserName",  GlobalClass.Retailer_code},
                                        { "Start Time",  string.Empty},
                                        { "Titel",  "Submit Product Command"},
                                        { "Remarks", "Error - " + postResult.ResponseMessage},
                                        { "End Time", string.Empty },
                                    });

                                    UserDialogs.Instance.HideLoading();
                                    UserDialogs.Instance.Alert(postResult.ResponseMessage, null, null);
                                    enableButton = true;
                                }
                            }
                            else
                            {
                                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                                    { "UserName",  GlobalClass.Retailer_code},
                                    { "Start Time",  string.Empty},
                                    { "Titel",  "Submit Product Command"},
                                    { "Remarks", "Error - " + result.ErrorMessage},
                                    { "End Time", string.Empty },
                                });

                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Alert("Error - " + result.ErrorMessage, null, null);
                                enableButton = true;
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Network Error!", null, null);
                            enableButton = true;
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Retailer Detail not Found, Please Try Again!", null, null);
                        enableButton = true;
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Please First Add Product!", null, null);
                    enableButton = true;
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "ExecuteSubmitProductCommand"}
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Please Try Again!", null, null);
                enableButton = true;
            }
            finally
            {
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Submit Product Command" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });

                UserDialogs.Instance.HideLoading();
            }

            return enableButton;
        }

        /// <summary>
        /// Returns the area name for an area code from /GET_AreaName/, or an empty string on a null
        /// response, a non-200 status or an exception. The body is parsed as a JSON string, so a
        /// quoted value such as "North" in the body comes back without its quotes.
        /// </summary>
        async Task<string> GetAreaDetail(string area_id)
        {
            var Result = string.Empty;

            try
            {
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", DateTime.Now.ToString() },
                    { "Titel", "Get Area Detail" },
                    { "Remarks", string.Empty },
                    { "End Time", string.Empty },
                });

                var result = await WebService.GetData("/GET_AreaName/" + area_id, true);

                if (result != null)
                {
                    if (result.status_code == 200)
                    {
                        Result = JsonConvert.DeserializeObject<string>(result.response_body);
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "GetAreaDetail"}
                };

                Crashes.TrackError(ex, properties);
            }
            finally
            {
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Get Area Detail" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });
            }

            return Result;
        }

        /// <summary>
        /// Returns the parsed JSON string from /GET_InCity_OutCity/, or an empty string on any
        /// failure; exceptions are only reported to Crashes.
        /// </summary>
        async Task<string> GetInOutCity(string bccd_id, string pincode, string bu_code, string call_type, string area_code)
        {
            var Result = string.Empty;

            try
            {

                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", DateTime.Now.ToString() },
                    { "Titel", "Get InOutCity" },
                    { "Remarks", string.Empty },
                    { "End Time", string.Empty },
                });

                // For example ("B1", "400001", "D2", "9", "A3") gives
                // "/GET_InCity_OutCity/B1/400001/D2/9/A3"; the values are placed in the path in
                // parameter order.
                var methodUrl = string.Format("/GET_InCity_OutCity/{0}/{1}/{2}/{3}/{4}", bccd_id, pincode, bu_code, call_type, area_code);

                var result = await WebService.GetData(methodUrl, true);

                if (result != null)
                {
                    if (result.status_code == 200)
                    {
                        Result = JsonConvert.DeserializeObject<string>(result.response_body);
                    }
                }
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "GetInOutCity"}
                };

                Crashes.TrackError(ex, properties);
            }
            finally
            {
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Get InOutCity" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });
            }

            return Result;
        }

        #endregion

        #region DeleteProduct

        private Command<clsQRInfo> _deleteProductCommand;
        /// <summary>
        /// This typed command receives the tapped row's clsQRInfo as its parameter.
        /// </summary>
        public Command<clsQRInfo> DeleteProductCommand => _deleteProductCommand ?? (_deleteProductCommand = new Command<clsQRInfo>((clsQRInfo obj) =>
        {
            ExecuteDeleteProductCommand(obj);
        }));

        /// <summary>
        /// Asks for confirmation in an action sheet. Only the Yes action changes anything: it
        /// removes the first entry in AddedProductList equal to obj.
        /// </summary>
        void ExecuteDeleteProductCommand(clsQRInfo obj)
        {
            ActionSheetConfig alertTest = new ActionSheetConfig();
            alertTest.Title = "Are you sure want to delete product from list?";

            alertTest.Add("Yes", () =>
            {
                AddedProductList.Remove(obj);
            }, null);
            // The empty No action only dismisses the sheet.
            alertTest.Add("No", () =>
            {

            }, null);

            UserDialogs.Instance.ActionSheet(alertTest);
        }

        #endregion

        #region GetVendorInfo

        private Command _getVendorInfoCommand;
        public Command GetVendorInfoCommand => _getVendorInfoCommand ?? (_getVendorInfoCommand = new Command(() =>
        {
            ExecuteGetVendorInfoCommand();
        }));

        /// <summary>
        /// Manual-mode lookup by SKU. It fills VendorList and Pr_Name and installs an empty
        /// clsQRInfo as PrInfo, which lets AddProduct's non-null check pass before it fetches the
        /// real item record.
        /// </summary>
        async void ExecuteGetVendorInfoCommand()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(SKUCode))
                {
                    UserDialogs.Instance.Alert("Ender SKU Code First!", null, null);
                    return;
                }

                UserDialogs.Instance.ShowLoading();
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName",  GlobalClass.Retailer_code},
                    { "Start Time",  DateTime.Now.ToString()},
                    { "Titel",  "Get Vendor Info"},
                    { "Remarks", string.Empty },
                    { "End Time", string.Empty },
                });

                // The SKU is trimmed before it is appended to the path.
                var result = await WebService.GetData("/GET_VendorInfo/" + SKUCode.Trim(), true);

                if (result != null)
                {
                    if (result.status_code == 200)
                    {
                        var vendorInfo = JsonConvert.DeserializeObject<VendorInfo>(result.response_body);

                        if (vendorInfo != null)
                        {
                            VendorList = vendorInfo.VendorList;

                            PrInfo = new clsQRInfo();
                            Pr_Name = vendorInfo.Itm_Nm;
                            IsShownPr_Name = true;
                        }
                    }
                    else
                    {
                        Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                            { "UserName", GlobalClass.Retailer_code},
                            { "Start Time", string.Empty},
                            { "Titel", "Get Vendor Info"},
                            { "Remarks", "Error - " + result.ErrorMessage},
                            { "End Time", string.Empty }
                        });

                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Error - " + result.ErrorMessage, null, null);
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert("Network Error!", null, null);
                }

                // The spinner is hidden here and again in finally; the return still runs the
                // finally block.
                UserDialogs.Instance.HideLoading();
                return;
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Get VendorInfo Command"}
                };

                Crashes.TrackError(ex, properties);
            }
            finally
            {
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Get Vendor Info" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });

                UserDialogs.Instance.HideLoading();
            }
        }

        #endregion

        #region GenerateToken
        /// <summary>
        /// Requests a complaint token through clsCommonDA. It stores the token app-wide in
        /// App.Complaint_Token and the complaint code and status on this view model; a successful
        /// submit clears the app-wide token again. A connection failure shows a network alert, and
        /// other exceptions are only reported.
        /// </summary>
        public async Task GenerateToken(string Token, string status, string complaintCode)
        {
            try
            {
                {
                    Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                        { "UserName",  GlobalClass.Retailer_code},
                        { "Start Time",  DateTime.Now.ToString()},
                        { TitlePropertyName,  "Generate token"},
                        { "Remarks", string.Empty },
                        { "End Time", string.Empty },
                    });

                    UserDialogs.Instance.ShowLoading();
                    var result = await new clsCommonDA().Generate_Complaint_Token(Token, status, complaintCode);

                    // A null result throws here and is handled by the general catch, leaving the
                    // previous token in place.
                    App.Complaint_Token = result.Token;
                    this.Complaint_cd = result.Complaint_Code;
                    this.Complaint_status = result.Status;

                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (HttpRequestException ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Generate token" }
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
                await UserDialogs.Instance.AlertAsync("Unable to Connect to Server. Please check your Network and Try Again!", "Network Error", "OK");

                return;
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> {
                    { "Create Service Request", "Generate token"}
                };

                Crashes.TrackError(ex, properties);

                UserDialogs.Instance.HideLoading();
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { TitlePropertyName, "Generate token" },
                    { "Remarks", string.Empty },
                    { "End Time", DateTime.Now.ToString() },
                });
            }
        }
        #endregion
    }
}
