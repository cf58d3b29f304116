/*
 * Handles the home page's reactions to appearing and to taps. OnAppearing, when online, compares
 * the version string from GetBRILERELVersion with the installed one and shows an alert with a
 * store link if they differ. It then sets the toolbar badge from a notification count.
 * CheckRetailerTarget either opens a club selection popup or loads quarterly targets and hands off
 * to SetSelectedTarget. _addEvents wires each tile to a handler that, when online, pushes its page
 * unless it is already on top; the first tile downloads and caches a document first, keeping file
 * paths in App.settingModel and App.schemeDocs.
 */
using Acr.UserDialogs;
using Plugin.XamJam.Screen;
using FenraRen.ApiRequest;
using FenraRen.Common;
using FenraRen.Helpers;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FenraRen.Enums;
using System.Threading.Tasks;
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Contracts;
using Newtonsoft.Json;

namespace FenraRen
{
    public partial class HomeView : ContentPage
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Without internet access neither the version check nor the badge update runs, so the
            // icon keeps whatever it had.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Device.OnPlatform passes "iOS", "ANDROID" or "WindowsPhone", depending on the
                // running platform.
                String result = await objclsCommonDA.GetBRILERELVersion(Device.OnPlatform("iOS", "ANDROID", "WindowsPhone"));

                // A null reply skips only the version check; the notification badge below is still
                // updated.
                if (result != null)
                {
                    AlertConfig alertConfig = new AlertConfig();

                    // Android compares against CurrentVersion alone, while other platforms append
                    // the build, so version 2.1 build 5 is compared as "2.1.5". The strings are
                    // tested only for equality, so any difference triggers the alert.
                    if (result.ToString() != (Device.RuntimePlatform == Device.Android ? VersionTracking.CurrentVersion : VersionTracking.CurrentVersion + "." + VersionTracking.CurrentBuild)) // Version of Mobile
                    {
                        string updateMessage = string.Empty;
                        string storeUrl = string.Empty;

                        // Only Android and iOS get a message and a store address; on any other
                        // platform both stay empty.
                        switch (Device.RuntimePlatform)
                        {
                            case Device.Android:
                                updateMessage = "Latest version is " + result + ", Please Update from Play Store";
                                storeUrl = "https://play.google.com/store/apps/details?id=com.example.retailerapp";

                                break;

                            case Device.iOS:
                                updateMessage = "Latest version is " + result + ", Please Update from App Store";
                                storeUrl = "https://itunes.apple.com/us/app/retailer-app/id0000000000?ls=1&mt=8";
                                break;

                            default:
                                break;
                        }

                        alertConfig.Message = updateMessage;
                        // The alert's action opens the store page chosen for this platform above.
                        alertConfig.OnAction = () =>
                        {
                            Device.OpenUri(new Uri(storeUrl));
                        };

                        // The alert is shown without being awaited, so the notification lookup
                        // below goes on while it is open.
                        UserDialogs.Instance.Alert(alertConfig);
                    }
                }

                // Fetches all notifications and keeps those whose Status is "U"; their count sets
                // the badge.
                List<NotificationModel> GetN = await objclsCommonDA.Get_Notification_List();

                var Newnotifications = (from x in GetN
                                        where x.Status == "U"
                                        select x).ToList();

                if (Newnotifications != null)
                {
                    // The badge is drawn on the first toolbar item with Primary order.
                    var toolbarItem = ToolbarItems.Where(x => x.Order == ToolbarItemOrder.Primary).FirstOrDefault();

                    // Counts 0 to 20 each pick the embedded image with that number, with 0 using
                    // the unnumbered one; every count above 20 shares the _21 image. Example: 7
                    // items choose notification_home_7.png.
                    if (Newnotifications.Count == 0) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home.png"); }
                    if (Newnotifications.Count == 1) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_1.png"); }
                    if (Newnotifications.Count == 2) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_2.png"); }
                    if (Newnotifications.Count == 3) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_3.png"); }
                    if (Newnotifications.Count == 4) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_4.png"); }
                    if (Newnotifications.Count == 5) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_5.png"); }
                    if (Newnotifications.Count == 6) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_6.png"); }
                    if (Newnotifications.Count == 7) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_7.png"); }
                    if (Newnotifications.Count == 8) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_8.png"); }
                    if (Newnotifications.Count == 9) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_9.png"); }
                    if (Newnotifications.Count == 10) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_10.png"); }
                    if (Newnotifications.Count == 11) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_11.png"); }
                    if (Newnotifications.Count == 12) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_12.png"); }
                    if (Newnotifications.Count == 13) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_13.png"); }
                    if (Newnotifications.Count == 14) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_14.png"); }
                    if (Newnotifications.Count == 15) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_15.png"); }
                    if (Newnotifications.Count == 16) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_16.png"); }
                    if (Newnotifications.Count == 17) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_17.png"); }
                    if (Newnotifications.Count == 18) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_18.png"); }
                    if (Newnotifications.Count == 19) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_19.png"); }
                    if (Newnotifications.Count == 20) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_20.png"); }
                    if ((Newnotifications.Count) > 20) { toolbarItem.IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home_21.png"); }
                }
            }
        }

        /// <summary>
        /// Runs on the main thread because it may push popups and change views. Exceptions in the
        /// lookup or navigation are caught and dropped.
        /// </summary>
        async Task CheckRetailerTarget()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // A null club record leaves the page unchanged.
                    var Retailer_Club = await new clsCommonDA().GET_RETAILER_CLUB(GlobalClass.Retailer_code);

                    if (Retailer_Club != null)
                    {
                        // When Ret_Club is empty, Busn_Club picks the popup: "P" platinum, "G"
                        // gold, "S" silver; any other value opens nothing.
                        if (string.IsNullOrEmpty(Retailer_Club.Ret_Club))
                        {
                            if (Retailer_Club.Busn_Club == "P")
                            {
                                await PopupNavigation.Instance.PushAsync(new PlatinumSchemePopup(), true);
                            }
                            else if (Retailer_Club.Busn_Club == "G")
                            {
                                await PopupNavigation.Instance.PushAsync(new GoldSchemeScreen1Popup(), true);
                            }
                            else if (Retailer_Club.Busn_Club == "S")
                            {
                                await PopupNavigation.Instance.PushAsync(new SilverScreen1Popup(), true);
                            }
                        }
                        else
                        {
                            // With Ret_Club set, a non-blank TARGET_TYP becomes App.SelectedTarget
                            // and its quarterly figures are loaded; a blank or single-space one
                            // only hides the club selection frame.
                            if (!string.IsNullOrEmpty(Retailer_Club.TARGET_TYP) && Retailer_Club.TARGET_TYP != " ")
                            {
                                App.SelectedTarget = Retailer_Club.TARGET_TYP;
                                clsQuarterTargetModel quarterTargetData = new clsQuarterTargetModel();
                                // A null reply keeps whatever App.QuaterTargets already held.
                                quarterTargetData = await new clsCommonDA().GET_RETAILER_QUARTER_TARGET(GlobalClass.Retailer_code);

                                if (quarterTargetData != null)
                                {
                                    App.QuaterTargets = quarterTargetData;
                                }

                                // SetSelectedTarget only queues its work, so this await completes
                                // before the labels are filled.
                                await SetSelectedTarget();
                            }
                            else
                            {
                                txtSelectClub.IsVisible = false;
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Hides the announcement overlay built in InitializeComponent, uncovering the page
        /// beneath.
        /// </summary>
        async void ImgClosedTapped_Tapped(object sender, EventArgs e)
        {
            viewConfirm.IsVisible = false;
        }

        /// <summary>
        /// The tile grids are created by InitializeComponent, so this must run after it. Each grid
        /// gets its own recognizer. Tile one opens the downloaded document, two frmdailyUpdate,
        /// three OrdersPage, four CatalogueListView, five RedeemGiftsView, six
        /// ServiceRequestCreateView and seven RedeemObritiaGiftsView.
        /// </summary>
        private void _addEvents()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TabOneTapGestureRecognizer_Tapped;
            gridTabOne.GestureRecognizers.Add(tapGestureRecognizer);


            TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += TabTwoTapGestureRecognizer_Tapped;
            gridTabTwo.GestureRecognizers.Add(tapGestureRecognizer2);


            TapGestureRecognizer tapGestureRecognizer3 = new TapGestureRecognizer();
            tapGestureRecognizer3.Tapped += TabThreeTapGestureRecognizer_Tapped;
            gridTabThree.GestureRecognizers.Add(tapGestureRecognizer3);


            TapGestureRecognizer tapGestureRecognizer4 = new TapGestureRecognizer();
            tapGestureRecognizer4.Tapped += TabFourTapGestureRecognizer_Tapped;
            gridTabFour.GestureRecognizers.Add(tapGestureRecognizer4);


            TapGestureRecognizer tapGestureRecognizer5 = new TapGestureRecognizer();
            tapGestureRecognizer5.Tapped += TabFiveTapGestureRecognizer_Tapped;
            gridTabFive.GestureRecognizers.Add(tapGestureRecognizer5);


            TapGestureRecognizer tapGestureRecognizer6 = new TapGestureRecognizer();
            tapGestureRecognizer6.Tapped += TabSixTapGestureRecognizer_Tapped;
            gridTabSix.GestureRecognizers.Add(tapGestureRecognizer6);


            TapGestureRecognizer tapGestureRecognizer7 = new TapGestureRecognizer();
            tapGestureRecognizer7.Tapped += TabSevenTapGestureRecognizer_Tapped;
            gridTabSeven.GestureRecognizers.Add(tapGestureRecognizer7);
        }

        /// <summary>
        /// Every tile handler follows this pattern. Without internet it shows the Alert,
        /// UnabletoConnecttoServer and OK resource strings in the App.LanguagePreference culture
        /// and stops. Otherwise it pushes its page only when the top of the navigation stack is not
        /// already that page type, so a repeated tap does not stack duplicates. Navigation
        /// exceptions are caught and dropped.
        /// </summary>
        private async void TabSixTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;
                // The last entry of NavigationStack is the page currently on top.
                if (stacklist[stacklist.Count - 1].GetType() != typeof(ServiceRequestCreateView))
                {
                    await Navigation.PushAsync(new ServiceRequestCreateView());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile five opens RedeemGiftsView under the same checks as the other tiles.
        /// </summary>
        private async void TabFiveTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(RedeemGiftsView))
                {
                    await Navigation.PushAsync(new RedeemGiftsView());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile seven opens RedeemObritiaGiftsView under the same checks.
        /// </summary>
        private async void TabSevenTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(RedeemObritiaGiftsView))
                {
                    await Navigation.PushAsync(new RedeemObritiaGiftsView());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile four opens CatalogueListView; its grid starts hidden, so it takes taps only once
        /// made visible.
        /// </summary>
        private async void TabFourTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(CatalogueListView))
                {
                    await Navigation.PushAsync(new CatalogueListView());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile three opens OrdersPage with "DistributorStock". The duplicate check compares the
        /// type only, so an OrdersPage on top that was opened with another argument also blocks the
        /// push.
        /// </summary>
        private async void TabThreeTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(OrdersPage))
                {
                    await Navigation.PushAsync(new OrdersPage("DistributorStock"));
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile two opens frmdailyUpdate under the same checks.
        /// </summary>
        private async void TabTwoTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(frmdailyUpdate))
                {
                    await Navigation.PushAsync(new frmdailyUpdate());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Tile one needs both storage permissions before it fetches and shows the document.
        /// </summary>
        private async void TabOneTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(CatalogueDisplay))
                {
                    // status and status1 hold the last read and write permission results. When
                    // either is not granted, the tap only asks for them and stops, so the user
                    // must tap again to open the document.
                    if (status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                    {
                        string link2 = "https://docs.example/rbpretaileraddressproof/BRILEREL2Doc.pdf";
                        var cat_model = new AddressProof
                        {
                            DocUrl = link2,
                            DocName = "BRILEREL2Doc.pdf"
                        };

                        // OpenFile runs on a thread-pool thread through Task.Run; a null result,
                        // returned after an exception, skips navigation.
                        var result = await Task.Run(() => this.OpenFile(cat_model));

                        if (result != null)
                        {
                            await Navigation.PushAsync(new CatalogueDisplay(result));
                        }
                    }
                    else
                    {
                        await RequestStoragePermission();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns a model whose FilePath points to a local copy of the document, downloading it
        /// first when no path is known. If App.settingModel already holds a BRILEREL2Doc with the
        /// same DocName, that saved model is reused. A second tap after a download therefore opens
        /// the saved path without fetching again. On any exception it shows a warning and returns
        /// null.
        /// </summary>
        public async Task<AddressProof> OpenFile(AddressProof cat_model)
        {
            AddressProof temp_model = new AddressProof();

            try
            {
                // A null DocUrl shows a warning and returns the empty model created above, which
                // has no path.
                if (cat_model.DocUrl != null)
                {
                    if (App.settingModel != null)
                    {
                        if (App.settingModel.BRILEREL2Doc != null && App.settingModel.BRILEREL2Doc.DocName == cat_model.DocName)
                        {
                            temp_model = App.settingModel.BRILEREL2Doc;
                        }
                        else
                        {
                            temp_model = cat_model;
                        }

                        // A blank FilePath means no local copy is recorded. SavePdfLocal downloads
                        // the file and replaces App.settingModel, whose BRILEREL2Doc then carries
                        // the new path.
                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");

                            if (await this.SavePdfLocal(cat_model))
                            {
                                temp_model = App.settingModel.BRILEREL2Doc;
                            }
                        }

                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // With no saved settings, the passed model is used and, lacking a
                        // FilePath, is downloaded.
                        temp_model = cat_model;

                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");

                            if (await this.SavePdfLocal(cat_model))
                            {
                                temp_model = App.settingModel.BRILEREL2Doc;
                            }
                        }

                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync("Doc url not Found!", "Warning", "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                temp_model = null;
                await UserDialogs.Instance.AlertAsync("Server Issue, Please Try After Some Time!", "Warning", "OK");
            }

            // The loading indicator is closed on every path out, including those that already
            // closed it.
            UserDialogs.Instance.HideLoading();

            return temp_model;
        }

        /// <summary>
        /// Downloads the document under a new GUID name through the platform ISavePdf service and
        /// records the returned path. If a BRILEREL2Doc is already saved, that object gets the path
        /// whatever its DocName; otherwise the passed model does. It always returns true.
        /// </summary>
        private async Task<bool> SavePdfLocal(AddressProof cat_model)
        {
            string path = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), cat_model.DocUrl);

            var temp_doc = App.settingModel != null && App.settingModel.BRILEREL2Doc != null ? App.settingModel.BRILEREL2Doc : cat_model;

            temp_doc.FilePath = path;

            var settingModel = new SettingModel();
            settingModel.BRILEREL2Doc = temp_doc;
            // Each other section is kept from App.settingModel when it exists, or replaced by a
            // new empty one.
            settingModel.KYCAddressProof = App.settingModel != null ? App.settingModel.KYCAddressProof : new AddressProof();
            settingModel.OmniInvoiceCopy = App.settingModel != null ? App.settingModel.OmniInvoiceCopy : new InvoiceCopy();
            settingModel.NPGSchemeList = App.settingModel != null ? App.settingModel.NPGSchemeList : new List<NPG_Scheme_Data>();
            settingModel.CatalougeList = App.settingModel != null ? App.settingModel.CatalougeList : new ObservableCollection<Catalogue_Category>();

            // docUrl keeps the local path of the last downloaded document.
            docUrl = settingModel.BRILEREL2Doc.FilePath;

            // The new settings are written as JSON through Settings.GeneralSettings, so the path
            // outlasts a restart, and then become App.settingModel.
            Settings.GeneralSettings = JsonConvert.SerializeObject(settingModel);
            App.settingModel = settingModel;

            return true;
        }

        /// <summary>
        /// Opens ChatBotPage under the same internet and top-of-stack checks as the tiles.
        /// </summary>
        private async void ChatBotGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }

            try
            {
                var stacklist = Navigation.NavigationStack;

                if (stacklist[stacklist.Count - 1].GetType() != typeof(ChatBotPage))
                {
                    await Navigation.PushAsync(new ChatBotPage());
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Opens KYCPage when the tapped StackLayout's ClassId is "KYC"; a sender of any other type
        /// makes the cast throw.
        /// </summary>
        private async void Image1_tapped(object sender, EventArgs e)
        {
            StackLayout item = (StackLayout)sender;

            if (item.ClassId == "KYC")
            {
                await Navigation.PushAsync(new KYCPage());
            }
        }

        /// <summary>
        /// Returns a single KYC carousel item whose image width is the current screen width from
        /// CrossScreen.
        /// </summary>
        public List<CarouselItemsModel> GetCarouselData()
        {
            List<CarouselItemsModel> listCarouselData = new List<CarouselItemsModel>()
            {
                new CarouselItemsModel(){ImageName1 = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.kyc1_1.png"), ImageText1 = "KYC",ImageWidth=CrossScreen.Current.Size.Width}
            };

            return listCarouselData;
        }

        /// <summary>
        /// Same KYC navigation as Image1_tapped, for an ImageButton sender.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            ImageButton item = (ImageButton)sender;

            if (item.ClassId == "KYC")
            {
                await Navigation.PushAsync(new KYCPage());
            }
        }

        /// <summary>
        /// Checks read and write storage separately and asks only for the one not yet granted. The
        /// outcomes go into status and status1 for tile one's next tap.
        /// </summary>
        private async Task RequestStoragePermission()
        {
            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }

            status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status1 != PermissionStatus.Granted)
            {
                status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }
        }

        /// <summary>
        /// Downloads a scheme document when doc_url is not blank and records its path in
        /// App.schemeDocs; a blank URL shows a warning instead. An exception only closes the
        /// loading indicator.
        /// </summary>
        public async Task OpenFile(string doc_url)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(doc_url))
                {
                    UserDialogs.Instance.ShowLoading("Scheme Policy is Downloading, Please wait..");
                    await this.SavePdfLocal(doc_url);
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync("Server Issue, Please Try After Some Time!", "Warning", "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// The path goes to Scheme_Docket_File_Path when doc_url equals Scheme_Docket_URL, and to
        /// Scheme_Slab_File_Path for any other URL. Example: passing the docket URL updates only
        /// the docket path.
        /// </summary>
        private async Task SavePdfLocal(string doc_url)
        {
            string path = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), doc_url);

            var temp_AppScheme = App.schemeDocs;

            if (doc_url == temp_AppScheme.Scheme_Docket_URL)
            {
                temp_AppScheme.Scheme_Docket_File_Path = path;
            }
            else
            {
                temp_AppScheme.Scheme_Slab_File_Path = path;
            }

            App.schemeDocs = temp_AppScheme;
        }
    }
}
