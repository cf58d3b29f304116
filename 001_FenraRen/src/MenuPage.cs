/*
 * Builds the app's slide-out navigation menu for the signed-in retailer and sends each tapped
 * entry to the host MasterPage. The constructor sets the header binding right away. It then queues
 * async work on the main thread that fetches three retailer flags, stores them on App, and uses
 * them to choose which optional entries appear. Android and the other platforms get different
 * fixed lists. Non-menu taps pass the entry's MenuType to MasterPage.NavigateAsync as an int.
 * Logout instead clears the local user data and session globals, then replaces the main page with
 * the login screen.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Globalization;
using Rg.Plugins.Popup.Services;
using FenraRen.Models;
using FenraRen.Services;
using System.Text;
using Xamarin.Essentials;
using SQLite;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using System.Net.NetworkInformation;


namespace FenraRen
{
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Host page passed to the constructor; each non-logout selection is forwarded to its
        /// NavigateAsync with the entry's MenuType cast to int.
        /// </summary>
        MasterPage root;
        /// <summary>
        /// Stays null until the queued main-thread callback builds it, and is then used as the
        /// ListView's ItemsSource, so it is empty until the awaited lookups finish.
        /// </summary>
        List<MasterMenuItem> menuItems;
        public MenuPage(MasterPage root)
        {
            this.root = root;
            InitializeComponent();
            // Header values are read from GlobalClass once, at construction; a retailer change
            // after this point is not reflected unless a new MenuPage is created.
            BindingContext = new ViewModels.BaseViewModel()
            {
                Title = GlobalClass.Retailer_name,
                Subtitle = GlobalClass.Retailer_code,
                AppVersion = "Version " + App.DeviceDetail.AppVersion,
                Icon = "slideout.png"
            };

            // The lookups are awaited inside this queued lambda, not in the constructor, so the
            // constructor returns at once and the list fills in later on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    clsCommonDA clsCommon = new clsCommonDA();
                    // Both flags are stored on App and compared below against the exact string
                    // "Y"; any other value, including null, hides the entries they gate.
                    App.IsInactiveRetPDFGen = await clsCommon.CheckInactiveRetPDFGenStatus(GlobalClass.Retailer_code);
                    App.IsSubstockiest = await clsCommon.CheckSubstockiest(GlobalClass.Retailer_code);

                    // A null result is treated as not eligible, so App.IsRetailerElligible always
                    // holds either the returned FLAG or "N".
                    clsDiwaliDhamkaDetails objclsDiwaliDhamkaDetails = await new clsCommonDA().GET_DIWALI_DHAMAKA_DETAILS(GlobalClass.Retailer_code);

                    if (objclsDiwaliDhamkaDetails != null)
                    {
                        App.IsRetailerElligible = objclsDiwaliDhamkaDetails.FLAG;
                    }
                    else
                    {
                        App.IsRetailerElligible = "N";
                    }

                    menuItems = new List<MasterMenuItem>();

                    // Android and the other platforms build separate lists. Android omits
                    // ProdCatalog, the Products group and the NPG Scheme group but can show Diwali
                    // Dhamaka; the other branch has those groups and never adds Diwali Dhamaka.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("titlehome", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.Home, Icon = "icon_home1.png" });

                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ChangeKYC", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ChangeKYC, Icon = "kyc_menu.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyConsumer", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyConsumer, Icon = "icon_profile.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RetBondProg", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.RetBondProg, Icon = "icon_report.png" });
                        // Entries with an empty Icon are sub-items of the row above; they still
                        // carry a MenuType and navigate normally.
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyWeeklyUpDate", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyWeeklyUpDate, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyEarnedPoint", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyEarnedPoint, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RedemptionPoints", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.RedemptionPoints, Icon = "" });
                         menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RedeemIntlTourGiftPoints", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.OneTimeAppreciation, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ServiceRequest, Icon = "icon_sr.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("NewServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.NewServiceRequest, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ViewServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ViewServiceRequest, Icon = "" });
                        
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("TrackComplaint", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.TrackComplaint, Icon = "icon_feedback.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("TrackGift", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.TrackGift, Icon = "icon_rewards.png" });

                        // Group header rows set no MenuType, so they keep the enum's default
                        // value, and tapping one passes that value to root.NavigateAsync like any
                        // other entry.
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("LedgerMenu", new CultureInfo(App.LanguagePreference)), Icon = "createorder.png" });
                        // The leading spaces in these hardcoded English titles indent the
                        // sub-items under the header above them.
                        menuItems.Add(new MasterMenuItem() { Title = "     Outstanding & PDC Reports", MenuType = MenuType.Outstanding });
                        menuItems.Add(new MasterMenuItem() { Title = "     Sales Order", MenuType = MenuType.Ledger });
                        menuItems.Add(new MasterMenuItem() { Title = "     Sales Order Report", MenuType = MenuType.SOReport });

                        // For a sub-stockist, the two extra rows are placed inside the ledger
                        // group, right after Sales Order Report. The same flag later adds a
                        // separate Update Stocks entry.
                        if (App.IsSubstockiest == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "     Substockiest Sales Order", MenuType = MenuType.SubStockiestSO});
                            menuItems.Add(new MasterMenuItem() { Title = "     Collection Report", MenuType = MenuType.Collection});
                        }

                        if (App.IsInactiveRetPDFGen == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "Inactive Retailer Letter", MenuType = MenuType.InactiveLetter, Icon = "letter.png" });
                        }

                        if (App.IsSubstockiest == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "Update Stocks", MenuType = MenuType.UpdateStocks, Icon = "stock.png" });
                        }
                        // Android only: the offer entry appears only when
                        // GET_DIWALI_DHAMAKA_DETAILS returned a FLAG of "Y".
                        if (App.IsRetailerElligible == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "Diwali Dhamaka Offer", MenuType = MenuType.DiwaliDhamaka, Icon = "icon_rewards.png" });

                        }
                        menuItems.Add(new MasterMenuItem() { Title = "Contact Us", MenuType = MenuType.ContactUs, Icon = "contactus.png" });
                        menuItems.Add(new MasterMenuItem() { Title = "My Notifications", MenuType = MenuType.MyNotifications, Icon = "notification_menu.png" });
                        // Sign-out is added last on both platforms, and its MenuType.Logout is
                        // what the selection handler checks to run the logout path instead of
                        // navigating.
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("SIGNOUT", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.Logout, Icon = "icon_logout.png" });
                        ListViewMenu.ItemsSource = menuItems;
                    }
                    else
                    {
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("titlehome", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.Home, Icon = "icon_home1.png" });

                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ChangeKYC", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ChangeKYC, Icon = "kyc_menu.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyConsumer", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyConsumer, Icon = "icon_profile.png" });
                        // Non-Android adds the product catalog entry here, between My Consumer and
                        // the retailer bond programme.
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ProdCatalog", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ProdCatalog, Icon = "icon_attendance.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RetBondProg", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.RetBondProg, Icon = "icon_report.png" });


                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyWeeklyUpDate", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyWeeklyUpDate, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("MyEarnedPoint", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.MyEarnedPoint, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RedemptionPoints", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.RedemptionPoints, Icon = "" });
                         menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("RedeemIntlTourGiftPoints", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.OneTimeAppreciation, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ServiceRequest, Icon = "icon_sr.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("NewServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.NewServiceRequest, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ViewServiceRequest", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.ViewServiceRequest, Icon = "" });
                        
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("TrackComplaint", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.TrackComplaint, Icon = "icon_feedback.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("TrackGift", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.TrackGift, Icon = "icon_rewards.png" });

                        // Products header, with no MenuType, followed by its two sub-items; the
                        // whole group is non-Android only.
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("ProductsMenu", new CultureInfo(App.LanguagePreference)), Icon = "product1.png" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("FocusedProducts", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.FocusedProducts, Icon = "" });
                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("PriceList", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.PriceList, Icon = "" });


                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("LedgerMenu", new CultureInfo(App.LanguagePreference)), Icon = "createorder.png" });
                        menuItems.Add(new MasterMenuItem() { Title = "     Outstanding & PDC Reports", MenuType = MenuType.Outstanding });
                        menuItems.Add(new MasterMenuItem() { Title = "     Sales Order", MenuType = MenuType.Ledger });
                        menuItems.Add(new MasterMenuItem() { Title = "     Sales Order Report", MenuType = MenuType.SOReport });

                        if (App.IsSubstockiest == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "     Substockiest Sales Order", MenuType = MenuType.SubStockiestSO});
                            menuItems.Add(new MasterMenuItem() { Title = "     Collection Report", MenuType = MenuType.Collection});
                        }
                        // NPG Scheme group (hardcoded English title, no MenuType), with three
                        // indented scheme entries below it, non-Android only.
                        menuItems.Add(new MasterMenuItem() { Title = "NPG Scheme", Icon = "icon_rewards.png" });
                        menuItems.Add(new MasterMenuItem() { Title = "     NPG Scheme Details", MenuType = MenuType.NPGScheme });
                        menuItems.Add(new MasterMenuItem() { Title = "     Scheme Progress Card", MenuType = MenuType.SchemeProgressCard });
                        menuItems.Add(new MasterMenuItem() { Title = "     NPG New Product Launch", MenuType = MenuType.SchemeNewLaunch });

                        if (App.IsInactiveRetPDFGen == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "Inactive Retailer Letter", MenuType = MenuType.InactiveLetter, Icon = "letter.png" });
                        }

                        if (App.IsSubstockiest == "Y")
                        {
                            menuItems.Add(new MasterMenuItem() { Title = "Update Stocks", MenuType = MenuType.UpdateStocks, Icon = "stock.png" });
                        }
                        menuItems.Add(new MasterMenuItem() { Title = "Contact Us", MenuType = MenuType.ContactUs, Icon = "contactus.png" });
                        menuItems.Add(new MasterMenuItem() { Title = "My Notifications", MenuType = MenuType.MyNotifications, Icon = "notification_menu.png" });

                        menuItems.Add(new MasterMenuItem() { Title = Resx.AppResources.ResourceManager.GetString("SIGNOUT", new CultureInfo(App.LanguagePreference)), MenuType = MenuType.Logout, Icon = "icon_logout.png" });
                        ListViewMenu.ItemsSource = menuItems;
                    }

                    // The first entry is preselected before the handler is attached, so this
                    // highlight does not fire ItemSelected and does not trigger navigation.
                    ListViewMenu.SelectedItem = menuItems[0];
                    // The handler is attached only if every step above succeeded; an exception
                    // before this line leaves the menu without a selection handler.
                    ListViewMenu.ItemSelected += async (sender, e) =>
                    {
                        // Setting SelectedItem to null further down raises ItemSelected again;
                        // this guard makes that second call return without acting.
                        if (ListViewMenu.SelectedItem == null)
                            return;
                        else
                        {
                            // Taps are routed by MenuType: Logout asks for confirmation and signs
                            // out, and every other value, header rows included, goes to the host
                            // page.
                            if ((e.SelectedItem as MasterMenuItem).MenuType == MenuType.Logout)
                            {
                                // DisplayAlert returns true only when the user picks "Yes".
                                bool a = await DisplayAlert("Logout", "All data will be deleted agter Logout. Are you sure want to Logout?", "Yes", "No");
                                if (a)
                                {
                                    UserDialogs.Instance.ShowLoading("Please wait..");

                                    // Logs an analytics event with only the logout time filled in,
                                    // as local time in MM/dd/yyyy HH:mm:ss format; the login and
                                    // exit fields are sent empty.
                                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent("User Login", new Dictionary<string, string>{
                                    { "Login Time", "" },
                                    {"Logout Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")},
                                    { "Exit Time", "" }
                                    });
                                    clsCommonDA clsCommon = new clsCommonDA();

                                    // The server activity log is written only when the device
                                    // reports internet access. It runs before Retailer_code is
                                    // cleared below, so it still sends the current code.
                                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                                        await clsCommon.brilerel_user_activity_log(GlobalClass.deviceType, "Logout", GlobalClass.Retailer_code, Plugin.DeviceInfo.CrossDeviceInfo.Current.Id);

                                    // Removes the stored user info from the local SQLite database,
                                    // so the next start does not find a signed-in retailer there.
                                    CreateNewDB objCreateNewDB = new CreateNewDB();
                                    objCreateNewDB.DelAllUser_Info();
                                    // Session globals are reset; ConsumerID goes back to "0"
                                    // rather than an empty string, unlike the other fields.
                                    GlobalClass.Retailer_code = "";
                                    GlobalClass.REDEMPTION_HDR_ID = "";
                                    GlobalClass.Retailer_name = "";
                                    GlobalClass.ConsumerID = "0";
                                    // The cached settings are also dropped, both in
                                    // Helpers.Settings and on App.
                                    Helpers.Settings.GeneralSettings = null;
                                    App.settingModel = null;

                                    // Replacing MainPage discards the whole master-detail shell,
                                    // this menu included, and starts a fresh login flow inside a
                                    // new NavigationPage.
                                    Application.Current.MainPage = new NavigationPage(new Login());
                                    UserDialogs.Instance.HideLoading();
                                }
                                else
                                {
                                    // Declining the logout just clears the highlight so the Sign
                                    // Out row can be tapped again.
                                    ListViewMenu.SelectedItem = null;
                                }
                            }
                            else
                            {
                                // Navigation is awaited before the highlight is cleared, so the
                                // row stays selected while the target page loads.
                                await root.NavigateAsync((int)(e.SelectedItem as MasterMenuItem).MenuType);
                            }
                            // Clearing the selection lets the same entry be tapped again, because
                            // ItemSelected fires only when the selection changes; the resulting
                            // null event is stopped by the guard.
                            ListViewMenu.SelectedItem = null;

                        }
                    };
                }
                catch (Exception ex)
                {
                    // Any failure in the flag lookups or in building the list ends here with the
                    // exception message shown. In that case the list keeps no items, or only the
                    // ones set before the failure.
                    await DisplayAlert("Error", "Unable to load menu. " + ex.Message, "OK");
                }

            });

        }

        /// <summary>The pages MasterPage opens, each valued as the Models.MenuType of the menu item that opens it.</summary>
        public enum MenuItemType
        {
            /// <summary>
            /// Each member takes its value from the matching MenuType member, so converting either
            /// enum to int gives the same number that the selection handler passes to
            /// NavigateAsync.
            /// </summary>
            Dashboard = (int)MenuType.Home,
            NewsLetter = (int)MenuType.BRILERELNewsLetter,
            New_Launches = (int)MenuType.ProdCatalog,
            Product_Update = (int)MenuType.MyWeeklyUpDate,
            Earned_Points = (int)MenuType.MyEarnedPoint,
            Redeem_Rewards = (int)MenuType.RedemptionPoints,
            Service_Request = (int)MenuType.NewServiceRequest,
            Service_Tracker = (int)MenuType.ViewServiceRequest,
            My_Consumers = (int)MenuType.MyConsumer,
            Track_Your_Complaint = (int)MenuType.TrackComplaint,
            Track_Gifts = (int)MenuType.TrackGift,
            My_Profile = (int)MenuType.Profile,
            Incentive_Scheme = (int)MenuType.OneTimeAppreciation,
            /// <summary>
            /// Several names differ from the menu item they share a value with. For example, Stock
            /// shares its value with MenuType.Ledger, which the menu titles "Sales Order". Look up
            /// the MenuType side before renaming or reordering either enum.
            /// </summary>
            Cataloge_List = (int)MenuType.ProductsDemo,
            ProductVideo = (int)MenuType.MyVideos,
            My_Diwali_List = (int)MenuType.FocusedProducts,
            Logout = (int)MenuType.Logout,
            PriceList = (int)MenuType.PriceList,
            Outstanding = (int)MenuType.Outstanding,
            Stock = (int)MenuType.Ledger,
            Report = (int)MenuType.SOReport,
            SubStockist_Order = (int)MenuType.SubStockiestSO,
            CollectionEntry = (int)MenuType.Collection,
            RetailerKYC = (int)MenuType.ChangeKYC,
            NotificationEmail = (int)MenuType.MyNotifications,
            /// <summary>
            /// The members from here down to Inactive_Retailer_Draft share values with MenuType
            /// members. Some of them (ChangeAddress, OmniChannel, OmniChannelDeclaration,
            /// EditOmniOrders, MRScheme) are never added to the menu built above.
            /// </summary>
            RetailerKYCWithEditProfile = (int)MenuType.ChangeAddress,
            OmniDelivery = (int)MenuType.OmniChannel,
            OmniDeclaration = (int)MenuType.OmniChannelDeclaration,
            OmniDeclarationEdit = (int)MenuType.EditOmniOrders,
            MR_Scheme_Report = (int)MenuType.MRScheme,
            NPGScheme = (int)MenuType.NPGScheme,
            NPGProgressCard = (int)MenuType.SchemeProgressCard,
            NewLaunchScheme = (int)MenuType.SchemeNewLaunch,
            UpdateStocks = (int)MenuType.UpdateStocks,
            DiwaliDhamaka = (int)MenuType.DiwaliDhamaka,
            Contact_Us = (int)MenuType.ContactUs,
            Inactive_Retailer_Draft = (int)MenuType.InactiveLetter
        }
    }



}
