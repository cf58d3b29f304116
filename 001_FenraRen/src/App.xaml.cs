/*
 * Sets up the app's shared styles, global state and first page, and reports usage and crashes. The
 * constructor builds every style in code, registers each under a string key in a new
 * ResourceDictionary, and only then calls InitializeComponent. It then loads saved settings and
 * screen size into static fields and checks the local SQLite table of signed-in retailers to
 * choose between the main menu and the sign-in page. OnStart switches on App Center analytics and
 * crash reporting once the app is running. GetLocation is a static helper that any page can await
 * for the device position, and it never returns null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using BRILEREL.JSONRootObjects;
using FenraRen.Controls;
using FenraRen.Helpers;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using WindowSoftInputModeAdjust = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust;
using Application = Xamarin.Forms.Application;
using Location = Xamarin.Essentials.Location;

namespace FenraRen
{
    public partial class App : Application
    {
        /// <summary>
        /// Push-notification identifiers kept as const, so the compiler copies their values into
        /// every assembly that uses them, and changing one means rebuilding those callers too.
        /// </summary>
        public const string SenderID = "YOUR_SENDER_ID";
        public const string ListenConnectionString = "Endpoint=sb://notifications.servicebus.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        public const string NotificationHubName = "ObritiaBRILEREL";
        /// <summary>
        /// Has no initializer, so it stays null until some code assigns it, and readers must check
        /// for null first.
        /// </summary>
        public static ObservableCollection<clsAreaPincode> PincodeList;
        public static string LanguagePreference = "en";
        public static bool FromNotification = false;
        /// <summary>
        /// The default instance lasts only until the constructor replaces it with the value
        /// deserialized from Settings.GeneralSettings.
        /// </summary>
        public static SettingModel settingModel = new SettingModel();
        /// <summary>
        /// Assigned once in the constructor from CrossDeviceInfo.Current.
        /// </summary>
        public static IDeviceInfo DeviceDetail;
        public static MasterNavigationPage CurrentDetailPage;
        public static bool IsLocationEnabled = false;
        /// <summary>
        /// Has no initializer and stays null until a retailer record is assigned.
        /// </summary>
        public static Retailer_Master Retailer_Detail;
        /// <summary>
        /// Starts as an empty collection rather than null, so callers can add to it or bind to it
        /// straight away.
        /// </summary>
        public static ObservableCollection<clsQRInfo> ProductList = new ObservableCollection<clsQRInfo>();
        /// <summary>
        /// Every list inside the item-master join is created empty up front, so code that fills or
        /// loops over any one of them never meets a null list.
        /// </summary>
        public static DSO_ITEM_MASTER_JOIN_V2 Dso_Item_Master = new DSO_ITEM_MASTER_JOIN_V2 { DSO_Beat_trend = new List<DSO_Beat_trend_V2>(), DSO_Distributor_Stock = new List<DSO_distributer_stock_V2>(), DSO_Retailer_trend = new List<DSO_retailer_trend_V2>(), ListDSO_ITEM_BEAT_TREND = new List<clsDSO_ITEM_BEAT_TREND>(), ListDSO_ITEM_MASTER = new List<clsDSO_ITEM_MASTER_V2>(), ListDSO_ITEM_Retailer_trend = new List<clsDSO_ITEM_Retailer_trend>(), Price_List = new List<DSO_SSV_PriceListPIVOT_V2>(), ListDSO_Focused_Product = new List<DSO_focused_product_V2>() };
        /// <summary>
        /// The header object and the empty detail list are both created here, so a sales order can
        /// be built line by line without first allocating its parts.
        /// </summary>
        public static DSO_Retailer_so_join SalesOrderData = new DSO_Retailer_so_join { Header_data = new DSO_Retailer_so_hdr_int(), Detail_List = new List<DSO_Retailer_so_dtl_int>() };
        public static List<clsBRILEREL_Cust_Data> Cust_Data = new List<clsBRILEREL_Cust_Data>();
        public static List<DSO_retailer_master> Retailer_Beat_Map = new List<DSO_retailer_master>();
        public static string KYC_HDR_ID = string.Empty;
        /// <summary>
        /// Filled in the constructor from DeviceDisplay.MainDisplayInfo, so it is zero until the
        /// App object has been constructed.
        /// </summary>
        public static double ScreenHeight = 0;
        public static double ScreenWidth = 0;
        /// <summary>
        /// Auto-property with no initializer, so it reads false until something sets it.
        /// </summary>
        public static bool IsWindows10
        {
            get;
            set;
        }
        public static List<SurveyResultQAModel> SurveyResult = new List<SurveyResultQAModel>();
        /// <summary>
        /// The answer, question-answer and question lists all start empty so survey screens can
        /// fill them in any order.
        /// </summary>
        public static SurveyQAModel_Join SurveyQAData_Join = new SurveyQAModel_Join { AnswerList = new List<SurveyAnswerModel>(), QAList = new List<SurveyQAModel>(), QuestionList = new List<SurveyQuestionModel>() };
        public static clsQuarterTargetModel QuaterTargets = new clsQuarterTargetModel();
        public static string SelectedTarget = "";
        public static string Complaint_Token;
        public static Scheme_Retailer_Acceptance_Model schemeDocs = new Scheme_Retailer_Acceptance_Model();
        public static InactiveRetDraftModel inactiveRetDraftDocs = new InactiveRetDraftModel();
        /// <summary>
        /// These flags are held as strings that start at "N", not as bools, so comparisons against
        /// them must use the exact text.
        /// </summary>
        public static string IsInactiveRetPDFGen = "N";
        public static string IsSubstockiest = "N";
        public static string IsRetailerElligible = "N";

        /// <summary>
        /// Uses the semicolon-separated key=value layout of an Azure Storage connection string.
        /// Being const, it is compiled into any caller.
        /// </summary>
        public const string StorageConnection = "DefaultEndpointsProtocol=https;AccountName=YOUR_STORAGE_ACCOUNT;AccountKey=YOUR_STORAGE_ACCOUNT_KEY;";

        /// <summary>
        /// Order matters here: the styles are built first, then Resources is replaced and filled,
        /// then InitializeComponent runs, then settings, screen size and the start page are set.
        /// </summary>
        public App()
        {
            //Icon Label
            var IconLablestyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // Icon labels use a Font Awesome solid font. Device.OnPlatform takes iOS,
                        // Android and Windows values in that order: iOS names the font by its
                        // family name, while the other two give the font file followed by '#' and
                        // the face.
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#e9592c")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 25},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center },
                    new Setter { Property = Label.FontFamilyProperty,
                        Value = Xamarin.Forms.Device.OnPlatform("FontAwesome5Free-Solid", "FontAwesome5Solid.otf#Regular", "FontAwesome5Solid.otf#Regular")
                    }
                }
            };

            //Header Collor
            var header = new Style(typeof(NavigationPage))
            {
                Setters = {
                    new Setter {
                        // Bar colors for navigation pages, registered under the key
                        // NavigationPrimary.
                        Property = NavigationPage.BarBackgroundColorProperty,
                        Value = Color.FromHex("#2196F3")},
                    new Setter {
                        Property = NavigationPage.BarTextColorProperty,
                        Value = Color.White}
                }
            };

            //Label Size Micro
            var lblMicro = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // The label sizes run 8, 10, 12 and 14 for Micro, Small, Medium and Large,
                        // and all four share the same dark gray text, start alignment and 5-unit
                        // left margin.
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#37474F")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 8},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Label Size small
            var lblsmall = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#37474F")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 10},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Label Size Medium
            var lblMedium = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#37474F")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 12},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Label Size Large
            var lblLarge = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#37474F")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 14},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Entry Size Micro
            var microEntry = new Style(typeof(Entry))
            {
                Setters = {
                    new Setter {
                        // The entry styles follow the same 8, 10, 12, 14 size scale as the labels,
                        // with gray text, and they stretch to fill the width.
                        Property = Entry.FontSizeProperty,
                        Value = 8},
                    new Setter {
                        Property = Entry.TextColorProperty,
                        Value = Color.Gray},
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };

            //Entry Size Medium
            var meduimEntry = new Style(typeof(Entry))
            {
                Setters = {
                    new Setter {
                        // Registered under the key MeduimEntry, spelled that way, so pages must
                        // ask for that exact spelling.
                        Property = Entry.FontSizeProperty,
                        Value = 12},
                    new Setter {
                        Property = Entry.TextColorProperty,
                        Value = Color.Gray},
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };

            //Entry Size Small
            var smallEntry = new Style(typeof(Entry))
            {
                Setters = {
                    new Setter {
                        Property = Entry.FontSizeProperty,
                        Value = 10},
                    new Setter {
                        Property = Entry.TextColorProperty,
                        Value = Color.Gray},
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };

            //Entry Size Large
            var largeEntry = new Style(typeof(Entry))
            {
                Setters = {
                    new Setter {
                        Property = Entry.FontSizeProperty,
                        Value = 14},
                    new Setter {
                        Property = Entry.TextColorProperty,
                        Value = Color.Gray},
                    new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Entry.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                }
            };

            //Default Button Style
            var defaultButtonStyle = new Style(typeof(Button))
            {
                Setters = {
                    new Setter {
                        // White 12-point text on a blue background; pages that want this look must
                        // set the DefaultButton style by key.
                        Property = Button.FontSizeProperty,
                        Value = 12},
                    new Setter {
                        Property = Button.TextColorProperty,
                        Value = Color.White},
                    new Setter {
                        Property = Button.BackgroundColorProperty,
                        Value = Color.FromHex("#0075BE")},
                    new Setter { Property = Button.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
                }
            };

            //Editor Style
            var editorStyle = new Style(typeof(Editor))
            {
                Setters = {
                    new Setter {
                        // Editors get larger black text (16) than the entry styles.
                        Property = Editor.FontSizeProperty,
                        Value = 16},
                    new Setter {
                        Property = Editor.TextColorProperty,
                        Value = Color.Black}
                }
            };

            //Default Label Header
            var gridHeaderLabelStyle = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // White centered text, meant to sit on the dark blue header backgrounds
                        // defined below.
                        Property = Label.TextColorProperty,
                        Value = Color.White
                },
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 14},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Center },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }
                }
            };

            //Default Label Header
            var gridStackStyle = new Style(typeof(StackLayout))
            {
                Setters = {
                    new Setter {
                        // Label.HorizontalOptionsProperty and Label.VerticalOptionsProperty are
                        // static members that Label inherits from View, so they name the same
                        // bindable properties a StackLayout has, and these setters do apply to the
                        // StackLayout.
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.FromHex("#0065a5")
                },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            };

            //Default Label Header
            var gridViewStyle = new Style(typeof(Grid))
            {
                Setters = {
                    new Setter {
                        // StackLayout.BackgroundColorProperty is VisualElement's property reached
                        // through StackLayout, so it also works in this style for Grid, which is
                        // registered as GridStyle.
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.FromHex("#0065a5")
                },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            };

            //Default Label Header
            var gridDetailStyle = new Style(typeof(StackLayout))
            {
                Setters = {
                    new Setter {
                        // This darker header stack with a fixed height of 40 is registered under
                        // the key PageHeader, not under a grid key.
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.FromHex("#00568b")
                },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 40 }
                }
            };

            //Default Label Detail
            var gridViewDetailStyle = new Style(typeof(StackLayout))
            {
                Setters = {
                    new Setter {
                        // White-background detail stack, registered under the key GridStackDetail.
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.White
                },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Center }
                }
            };

            //Default Label Header style
            var lblMediumHeader = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // Bold 14-point header text in the same blue as the PageHeader background,
                        // registered as ListLabelHeader.
                        Property = Label.TextColorProperty,
                        Value = Color.FromHex("#00568b")},
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 14},
                    new Setter { Property = Label.FontAttributesProperty, Value=FontAttributes.Bold},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.Start },
                    new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Default Medium Label Header
            var pageHeaderlblMediumB = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // White 16-point text for page titles, registered as PageHeaderLabel.
                        Property = Label.TextColorProperty,
                        Value = Color.White
                },
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 16},
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = Xamarin.Forms.TextAlignment.Start },
                    new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                    new Setter { Property = Label.MarginProperty, Value = new Thickness(5,0,0,0) }
                }
            };

            //Transaction Label Medium
            var summarylabelKey = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // The key and value label styles form a pair: gray keys and black values,
                        // both 12-point, for summary rows.
                        Property = Label.TextColorProperty,
                        Value = Color.Gray
                    },
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 12}
                }
            };

            //Transaction Label Medium
            var summarylabelValue = new Style(typeof(Label))
            {
                Setters = {
                    new Setter {
                        // Value half of the pair, registered as ListValueLabel_Style.
                        Property = Label.TextColorProperty,
                        Value = Color.Black
                    },
                    new Setter {
                        Property = Label.FontSizeProperty,
                        Value = 12}
                }
            };

            // Assigning a new dictionary drops any earlier resources, and ResourceDictionary.Add
            // throws when a key is already present, so each key below must be unique.
            Resources = new ResourceDictionary();
            // A style added under a string key is explicit: it never applies on its own, and a
            // control gets it only when its Style is set to that key.
            Resources.Add("IconLabel_Style", IconLablestyle);
            Resources.Add("NavigationPrimary", header);
            Resources.Add("MicroLabel", lblMicro);
            Resources.Add("SmallLabel", lblsmall);
            Resources.Add("MediumLabel", lblMedium);
            Resources.Add("LargeLabel", lblLarge);
            Resources.Add("MicroEntry", microEntry);
            Resources.Add("MeduimEntry", meduimEntry);
            Resources.Add("SmallEntry", smallEntry);
            Resources.Add("LargeEntry", largeEntry);
            Resources.Add("DefaultButton", defaultButtonStyle);
            Resources.Add("EditorStyle", editorStyle);
            Resources.Add("GridHeaderLabel", gridHeaderLabelStyle);
            Resources.Add("GridStack", gridStackStyle);
            Resources.Add("GridStyle", gridViewStyle);
            Resources.Add("GridStackDetail", gridViewDetailStyle);
            Resources.Add("ListLabelHeader", lblMediumHeader);
            Resources.Add("PageHeaderLabel", pageHeaderlblMediumB);
            Resources.Add("PageHeader", gridDetailStyle);
            Resources.Add("ListKeyLabel_Style", summarylabelKey);
            Resources.Add("ListValueLabel_Style", summarylabelValue);

            // App.xaml declares no resources, so loading it leaves the dictionary built above in
            // place.
            InitializeComponent();

            //Load setting
            settingModel = JsonConvert.DeserializeObject<SettingModel>(Settings.GeneralSettings);

            // Device info global variable
            DeviceDetail = CrossDeviceInfo.Current;

            //Set Uniform Screen Width/Height
            var displayInfo = DeviceDisplay.MainDisplayInfo;
            // MainDisplayInfo reports physical pixels, not device-independent units. On a 1080 by
            // 1920 screen at density 3, ScreenWidth is 1080, not 360.
            ScreenWidth = displayInfo.Width;
            ScreenHeight = displayInfo.Height;

            // This empty list is replaced by the query result below; it starts empty only so the
            // variable is never null.
            List<clsAuthenticate_Retailer> arrUserInfo = new List<clsAuthenticate_Retailer>();

            // Check if user data is exists or not and based on that redirest to
            using (CreateNewDB _db = new CreateNewDB())
            {
                // Reads every stored sign-in row from the local SQLite database. The using block
                // disposes the connection wrapper as soon as the query returns.
                arrUserInfo = _db.Get_User_Info("Select * from clsAuthenticate_Retailer").ToList();
            }
            //User Interface
            global::Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, WindowSoftInputModeAdjust.Resize);
            // Any stored row counts as a signed-in retailer, and only the first row is used; an
            // empty table leads to the sign-in page.
            if (arrUserInfo.Count > 0)
            {
                // The first row's retailer code must be present before it is copied into the
                // global fields.
                if (arrUserInfo[0].Obritia_retailer_cd != null)
                {
                    // The retailer's code, name and branch are copied into GlobalClass statics so
                    // later pages can read them without querying the database again.
                    GlobalClass.Retailer_code = arrUserInfo[0].Obritia_retailer_cd.ToString();
                    GlobalClass.Retailer_name = arrUserInfo[0].Retailer_nm.ToString();
                    GlobalClass.Br_cd = arrUserInfo[0].BR_CD;
                    // The main menu becomes the root page directly, without a NavigationPage
                    // wrapper.
                    MainPage = new MasterPage();
                }
                else
                {
                    MainPage = new NavigationPage(new Login());
                }
            }
            else
            {
                // Sign-in is wrapped in a NavigationPage so it can push further pages onto a
                // navigation stack.
                MainPage = new NavigationPage(new Login());
            }

        }

        /// <summary>
        /// Xamarin.Forms calls this after the constructor when the app starts, so the start page is
        /// already chosen before App Center starts.
        /// </summary>
        protected override void OnStart()
        {
            // The secret string holds one platform=secret entry per platform, separated by
            // semicolons, and the SDK uses the entry for the platform it is running on. Analytics
            // and Crashes are the two services started.
            AppCenter.Start("android={Your Android App secret here};" +
                  "uwp={Your UWP App secret here};" +
                  "ios={Your iOS App secret here}",
                  typeof(Analytics), typeof(Crashes));

            // The tasks these calls return are not awaited, so enabling finishes in the background
            // while OnStart returns.
            Analytics.SetEnabledAsync(true);
            Crashes.SetEnabledAsync(true);
            // Verbose makes the App Center SDK write all of its log messages to the platform log.
            AppCenter.LogLevel = Microsoft.AppCenter.LogLevel.Verbose;

        }

        /// <summary>
        /// Called when the app goes to the background; nothing is saved here.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// Called when the app returns to the foreground; nothing is refreshed here.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        /// <summary>
        /// Never returns null. It returns the device position; latitude 0 and longitude 0 when
        /// LocationUtils returns null; or, after an alert, the default Location made at the start.
        /// Callers can't tell a failure from a real reading at 0, 0.
        /// </summary>
        public static async Task<Location> GetLocation()
        {

            // Created up front so the catch path still has a non-null value to return.
            Location geo_position = new Location();
            try
            {

                bool isEnabled = await Analytics.IsEnabledAsync();
                bool isCrashed = await Crashes.IsEnabledAsync();

                // Any exception thrown while getting the position is caught below instead of
                // reaching the caller.
                geo_position = await LocationUtils.GetCurrentLocation();
                if (geo_position != null)
                {

                    return geo_position;

                }
                else
                {
                    // With no fix, the caller gets latitude 0 and longitude 0 rather than null, so
                    // code that reads the two values can run without a null check.
                    geo_position = new Location();
                    geo_position.Latitude = 0;
                    geo_position.Longitude = 0;
                    return geo_position;
                }



            }
            catch (Exception ex)
            {

                string x = ex.Message;

                // Shown on whatever page is the current main page. The await means GetLocation
                // finishes only after the user dismisses the alert.
                await Current.MainPage.DisplayAlert("Alert", "Something went wrong to get current location!", "OK");

            }

            // Reached only after an exception, and it returns the Location created at the start.
            return geo_position;
        }
    }
}
