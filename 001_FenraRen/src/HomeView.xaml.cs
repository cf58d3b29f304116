/*
 * Builds the home dashboard page and, when it opens, runs a chain of server checks that may show
 * popups or push pages. The constructor first sets up the toolbar and tile images. With internet
 * access it starts a background task for retailer details and the KYC, PAN/GST, scheme, festive
 * offer and declaration popups. Separately it queues a main-thread task for survey,
 * inactive-retailer draft, scheme acceptance and announcement checks. MessagingCenter
 * subscriptions registered in the finally block let popups report back: "PopupClosed" may route to
 * KYC, and "DataSubmitted" from six scheme popups refreshes the selected target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FenraRen.Resx;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml.Internals;
using ISavePdf = FenraRen.ISavePdf;
using Newtonsoft.Json;
using FenraRen.Views;
using Xamarin.Forms.Internals;
using System.Net.NetworkInformation;
using FenraRen.Models;
using System.Timers;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using FenraRen.Services;
using static Xamarin.Forms.Internals.Profile;
using Rg.Plugins.Popup.Services;
using Microsoft.AppCenter.Analytics;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage
    {
        /// <summary>
        /// Shared data-access instance; only the announcement lookup uses it, while the other calls
        /// each create a fresh clsCommonDA.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        /// <summary>
        /// Both permission fields start as Denied and are read after RequestStoragePermission is
        /// awaited, so the draft PDF is saved only when both end up Granted.
        /// </summary>
        private PermissionStatus status = PermissionStatus.Denied;
        private PermissionStatus status1 = PermissionStatus.Denied;
        private string docUrl = string.Empty;
        public HomeView()
        {
            // The flag is set before InitializeComponent because Xamarin.Forms checks experimental
            // flags when the Expander control in the XAML is created.
            Xamarin.Forms.Device.SetFlags(new[] { "Expander_Experimental" });
            InitializeComponent();
            try
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Home Constructor", null);
                Title = "Home";

                // The bell toolbar item pushes NotificationPage onto the navigation stack each
                // time it is tapped.
                ToolbarItems.Add(new ToolbarItem()
                {
                    IconImageSource = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.notification_home.png"),
                    Order = ToolbarItemOrder.Primary,
                    Command = new Command(async () =>
                    {
                        await Navigation.PushAsync(new NotificationPage());
                    })
                });

                var AppVersion = VersionTracking.CurrentVersion;

                imgMainPage.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.BRILEREL3Img.png");
                imgTabOneBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabOne.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.Scheme.png");
                imgTabTwoBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabTwo.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.icon_report.png");
                imgTabThreeBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabThree.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.createorder.png");
                imgTabFourBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabFour.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.icon_attendance.png");
                imgTabFiveBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabFive.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.gift.png");

                imgTabSixBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabSix.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.service_request.png");


                imgTabSevenBG.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.img_dashboard_left_tile.png");
                imgTabSeven.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.gift.png");
                // Without internet the constructor shows an alert and returns, skipping the
                // background checks, the viewConfirm sizing, the main-thread checks and the
                // PopupClosed subscription, but the finally block still runs, so the DataSubmitted
                // subscriptions are registered either way.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // DisplayAlert is not awaited, so the return happens at once and the alert
                    // appears once the page is shown.
                    DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
                else
                {
                    // _addEvents is called only on the connected path.
                    _addEvents();

                    // Fire-and-forget task: the constructor does not wait, and every exception
                    // inside is caught and logged rather than surfaced. The steps run in order, so
                    // each popup request is made only after the previous server call returns.
                    _ = Task.Run(async () =>
                    {
                        // Connectivity is checked again because it can change between the outer
                        // check and the moment the task starts.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            try
                            {
                                var dataResponse = await WebService.GetRestData("/Get_Retailer_Master/" + GlobalClass.Retailer_code, true);

                                if (dataResponse != null)
                                {
                                    if (dataResponse.status_code == 200)
                                    {
                                        // Only the first retailer in the returned list is kept; an
                                        // empty list leaves App.Retailer_Detail null.
                                        App.Retailer_Detail = JsonConvert.DeserializeObject<List<Retailer_Master>>(dataResponse.response_body).FirstOrDefault();
                                    }
                                    else
                                    {
                                        // A non-200 reply shows the server's error message; a null
                                        // reply shows a generic network error instead.
                                        UserDialogs.Instance.Alert(dataResponse.ErrorMessage, null, "OK");
                                    }
                                }
                                else
                                {
                                    UserDialogs.Instance.Alert("Network Error", null, "OK");
                                }

                                
                                var clsKYC = await new clsCommonDA().Get_Retailer_KYC_Popup_Status();
                                if (clsKYC != null)
                                {
                                    // A KYC status of "Y" means the mandatory KYC popup is shown;
                                    // any other value or a null result shows nothing.
                                    if (clsKYC.STATUS == "Y")
                                    {
                                        // On iOS the push is marshalled to the main thread; on
                                        // other platforms it is pushed straight from the
                                        // background task.
                                        if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await PopupNavigation.Instance.PushAsync(new MandatoryKYCPopupPage(clsKYC), true);
                                            });
                                        }
                                        else
                                        {
                                            await PopupNavigation.Instance.PushAsync(new MandatoryKYCPopupPage(clsKYC), true);
                                        }

                                    }

                                }
                                //PAN GST Validation
                                var clsPanGST = await new clsCommonDA().GET_PANGSTN_DETAILS(GlobalClass.Retailer_code);
                                if (clsPanGST != null)
                                {
                                    // Statuses "F" and "G" trigger the PAN details popup, and only
                                    // on platforms other than iOS.
                                    if (clsPanGST.STATUS == "F" || clsPanGST.STATUS == "G")
                                    {
                                        if (Xamarin.Forms.Device.RuntimePlatform != "iOS")
                                        {
                                            await PopupNavigation.Instance.PushAsync(new PANDetailsPage(clsPanGST), true);
                                        }
                                    }
                                }

                                // The target check is awaited here, so the scheme, festive and
                                // declaration checks below wait until it finishes.
                                await CheckRetailerTarget();

                                var BRILEREL_Scheme_Status = new clsBRILEREL_Scheme_Details();
                                BRILEREL_Scheme_Status = await new clsCommonDA().Get_BRILERELScheme_Status(GlobalClass.Retailer_code);
                                // The comparison includes literal quote characters, so it matches
                                // a status whose value still carries its JSON quotes, not a bare
                                // F.
                                if (BRILEREL_Scheme_Status != null && BRILEREL_Scheme_Status.status == "\"F\"")
                                {
                                    await PopupNavigation.Instance.PushAsync(new BRILERELSchemePopup(), true);
                                }

                                var clsDiwaliDhamaka = new clsDiwaliDhamkaDetails();
                                clsDiwaliDhamaka = await new clsCommonDA().GET_DIWALI_DHAMAKA_DETAILS(GlobalClass.Retailer_code);
                                if (clsDiwaliDhamaka != null && clsDiwaliDhamaka.FLAG == "Y")
                                {
                                    // The eligibility flag is set to "Y" before the popup opens
                                    // and is not reset here when the flag is anything else.
                                    App.IsRetailerElligible = "Y";
                                    await PopupNavigation.Instance.PushAsync(new DiwaliDhamakaPopup(clsDiwaliDhamaka.URL, clsDiwaliDhamaka.PIN), true);
                                }

                                var clsOmniPopup = await new clsCommonDA().Get_BRILEREL_Omni_Declaration();
                                if (clsOmniPopup != null && clsOmniPopup.STATUS == "Y")
                                {
                                    if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await PopupNavigation.Instance.PushAsync(new OmniDeclarationPopup(), true);
                                        });
                                    }
                                    else
                                    {
                                        await PopupNavigation.Instance.PushAsync(new OmniDeclarationPopup(), true);
                                    }

                                }




                            }
                            catch (Exception ex)
                            {
                                // Any failure in the background chain is logged with the same
                                // "Error in Home Constructor" tag as the outer handlers, and the
                                // remaining checks after the failing one are skipped.
                                ErrorHandle objErr = new ErrorHandle();
                                objErr.addError(ex.Source, ex.Message, "Error in Home Constructor", ex.HResult, null, null, "I");
                            }
                        }
                    });

                }


                // The confirm view takes 40% of screen height at full screen width; on an
                // 800-unit-tall screen that is 320.
                viewConfirm.HeightRequest = App.ScreenHeight * 0.40;
                viewConfirm.WidthRequest = App.ScreenWidth;


                // This work is queued on the main thread, so it starts after the constructor
                // returns and runs alongside the background task; its own finally hides the
                // loading dialog it shows.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.ShowLoading();
                    try
                    {
                    var surveyList = await new clsCommonDA().GetSurveyList();

                    // Only the first survey in the list is considered.
                    SurveyModel surveyData = surveyList != null && surveyList.Count > 0 ? surveyList.FirstOrDefault() : null;
                    if (surveyData != null)
                    {
                        string status = await new clsCommonDA().Check_Survey_Status(GlobalClass.Retailer_code, surveyData.Survey_Id);
                        // A survey status of "Y" loads the survey's questions into
                        // App.SurveyQAData_Join before the survey popup opens, so the popup can
                        // read them.
                        if (status == "Y")
                        {
                            App.SurveyQAData_Join = await new clsCommonDA().GetSurveyQAData(surveyData.Survey_Id);
                            await PopupNavigation.Instance.PushAsync(new SurveyQAPage(surveyData, "Start"), true);
                        }
                    }

                    // An inactive-retailer status of "N" fetches the draft and, if storage
                    // permission is granted, downloads it before showing InactiveRetDraftPage.
                    if (await new clsCommonDA().Check_Inactive_Retailer_Status(GlobalClass.Retailer_code) == "N")
                    {
                        var inactiveRetDetails = await new clsCommonDA().Get_Inactive_Ret_Draft_Detail(GlobalClass.Retailer_code);
                        await RequestStoragePermission();
                        // this.status names the permission field, because a string local also
                        // called status is declared in the survey block above.
                        if (this.status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                        {
                            // A new GUID is used as the file name, so each save writes a separate
                            // file; the returned path is stored on the draft details for the draft
                            // page.
                            var path = await Xamarin.Forms.DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), inactiveRetDetails.Draft_Url);
                            inactiveRetDetails.Draft_File_Path = path;
                            await Navigation.PushAsync(new InactiveRetDraftPage(inactiveRetDetails, false));
                        }
                    }

                    var schemeDocs = await new clsCommonDA().Get_Scheme_Acceptance_Details(GlobalClass.Retailer_code);
                    // Scheme acceptance runs only when a non-blank Header_Id comes back; the
                    // docket is opened and awaited before SchemeAcceptancePage is pushed.
                    if (schemeDocs != null && !string.IsNullOrWhiteSpace(schemeDocs.Header_Id))
                    {
                        App.schemeDocs = schemeDocs;
                        await OpenFile(schemeDocs.Scheme_Docket_URL);
                        await Navigation.PushAsync(new SchemeAcceptancePage(App.schemeDocs));
                    }

                    var announcementImageList = await objclsCommonDA.Get_Announcement_Image();

                    // The announcement popup is shown only when at least one image is returned.
                    if (announcementImageList != null && announcementImageList.Count > 0)
                    {
                        await PopupNavigation.Instance.PushAsync(new AnnouncementImagePopup(announcementImageList), true);
                    }

                    
                    }
                    catch (Exception ex)
                    {
                        ErrorHandle objErr = new ErrorHandle();
                        objErr.addError(ex.Source, ex.Message, "Error in Home Constructor", ex.HResult, null, null, "I");
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                });
                // Registered with this page as subscriber, so each HomeView instance gets its own
                // handler.
                MessagingCenter.Subscribe<string>(this, "PopupClosed", async (value) =>
                {
                    // Only the instance that is the root of the current detail page reacts, so
                    // other HomeView instances still subscribed ignore the message.
                    if (App.CurrentDetailPage?.RootPage != this)
                        return;
                    // All open popups are closed before acting on the value.
                    await PopupNavigation.Instance.PopAllAsync();

                    if (value == "RedirectKYC")
                    {
                        var item = Navigation.NavigationStack;
                        // The last item in the navigation stack is the visible page; KYCPage is
                        // pushed only if it is not already on top, which prevents stacking
                        // duplicates.
                        if (item[item.Count - 1].GetType() != typeof(KYCPage))
                        {
                            await Navigation.PushAsync(new KYCPage());
                        }
                    }

                    else
                    {
                        // Any value other than "RedirectKYC" records on the server that the KYC
                        // popup was handled.
                        await new clsCommonDA().Update_KYC_Popup_Status();
                    }
                });
            }
            catch (Exception ex)
            {
                ErrorHandle objErr = new ErrorHandle();
                objErr.addError(ex.Source, ex.Message, "Error in Home Constructor", ex.HResult, null, null, "I");
            }
            finally
            {
                // The six DataSubmitted handlers below are identical apart from the sender type
                // they filter on: a non-empty payload refreshes the selected target, while an
                // empty one reveals txtSelectClub so a club can still be chosen.
                MessagingCenter.Subscribe<PlatinumSchemeScreen2Popup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });
                MessagingCenter.Subscribe<PlatinumSchemeScreen3Popup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });
                MessagingCenter.Subscribe<ContinueWithGoldScreen2Popup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });
                MessagingCenter.Subscribe<GoldScreen3Popup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });

                MessagingCenter.Subscribe<UpgradetoGoldPopup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });
                MessagingCenter.Subscribe<UpgradetoPlatinumPopup, string>(this, "DataSubmitted", async (page, submittedData) =>
                {
                    if (!string.IsNullOrEmpty(submittedData))
                    {
                        await SetSelectedTarget();
                    }
                    else
                    {
                        txtSelectClub.IsVisible = true;
                    }
                });


                // This runs when the constructor ends, before the queued main-thread task shows
                // its own loading dialog, so it only clears a dialog left open by an earlier page.
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Returns the base result unchanged, so the default back-button behaviour applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

    }



}
