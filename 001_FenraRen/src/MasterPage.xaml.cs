/*
 * Hosts the app's slide-out menu shell. The constructor builds the menu and a dashboard detail
 * page, and NavigateAsync swaps the detail page for a menu item id. Detail pages are built lazily
 * and cached per id, so returning to a menu item shows the same page instance with its navigation
 * stack intact. One entry first obtains storage permissions and has a platform service save a PDF,
 * and only caches its page when both permissions are granted. The back button pops the current
 * stack, returns to the dashboard from other root pages, or asks before exiting from the Home
 * root.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using FenraRen.Controls;
using FenraRen.Custom;
using FenraRen.Services;
using FenraRen.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen
{
    public class MasterPage : MasterDetailPage
    {
        /// <summary>
        /// Cache of detail pages keyed by the integer value of a MenuPage.MenuItemType. Entries are
        /// never removed here, and the ContainsKey check in NavigateAsync keeps Add from meeting a
        /// duplicate key. The Dashboard entry is added in the constructor, and OnBackButtonPressed
        /// relies on it.
        /// </summary>
        Dictionary<int, NavigationPage> Pages { get; set; }
        /// <summary>
        /// Static and read only in the constructor and in NavigateAsync, so it must be set before
        /// the page is built for the master behaviour to follow it.
        /// </summary>
        public static bool IsUWPDesktop { get; set; }
        /// <summary>
        /// Results of the storage read and write checks. Both start as Denied,
        /// RequestStoragePermission overwrites them, and they keep their last values between
        /// navigations.
        /// </summary>
        PermissionStatus status = PermissionStatus.Denied;
        PermissionStatus status1 = PermissionStatus.Denied;
        public MasterPage()
        {
            // SplitOnPortrait keeps the menu beside the detail page in portrait instead of as an
            // overlay.
            if (IsUWPDesktop)
                this.MasterBehavior = MasterBehavior.SplitOnPortrait;

            this.Pages = new Dictionary<int, NavigationPage>();


            Master = new MenuPage(this);
            BindingContext = new ViewModels.BaseViewModel { Title = GlobalClass.Retailer_name, Icon = "slideout.png" };

            // Enables the experimental CarouselView and IndicatorView controls before HomeView,
            // the first page built below, is constructed.
            Device.SetFlags(new string[] { "CarouselView_Experimental", "IndicatorView_Experimental" });
            // The dashboard is built eagerly rather than on demand, so the back button can always
            // fall back to it through Pages.
            Pages.Add((int)MenuPage.MenuItemType.Dashboard, new Controls.MasterNavigationPage(new HomeView()));
            Detail = Pages[(int)MenuPage.MenuItemType.Dashboard];

            // The "as" cast yields null if the detail is not a MasterNavigationPage.
            App.CurrentDetailPage = Detail as MasterNavigationPage;
            InvalidateMeasure();
        }
        public async Task NavigateAsync(int id)
        {
            if (Detail != null)
            {
                // After a selection the menu closes on phones and on UWP desktop. On other tablets
                // it is left as it was.
                if (IsUWPDesktop || Device.Idiom != TargetIdiom.Tablet)
                    IsPresented = false;
            }


            bool IsBlankPage = false;
            // Only an id not yet cached builds a page. A cached id skips the switch and reuses its
            // stored page.
            if (!Pages.ContainsKey(id))
            {
                switch (id)
                {
                    case (int)MenuPage.MenuItemType.Dashboard:
                        Pages.Add(id, new Controls.MasterNavigationPage(new HomeView()));
                        break;
                    case (int)MenuPage.MenuItemType.NewsLetter:
                        Pages.Add(id, new Controls.MasterNavigationPage(new BRILERELNewsLetter()));
                        break;
                    case (int)MenuPage.MenuItemType.New_Launches:
                        Pages.Add(id, new Controls.MasterNavigationPage(new CatalogueListView()));
                        break;
                    case (int)MenuPage.MenuItemType.Product_Update:
                        Pages.Add(id, new Controls.MasterNavigationPage(new frmdailyUpdate()));
                        break;
                    case (int)MenuPage.MenuItemType.Earned_Points:
                        Pages.Add(id, new Controls.MasterNavigationPage(new frmEarnedPoints()));
                        break;
                    case (int)MenuPage.MenuItemType.Redeem_Rewards:
                        Pages.Add(id, new Controls.MasterNavigationPage(new Views.RedeemGiftsView()));
                        break;
                    case (int)MenuPage.MenuItemType.Service_Request:
                        Pages.Add(id, new Controls.MasterNavigationPage(new ServiceRequestCreateView()));
                        break;
                    case (int)MenuPage.MenuItemType.Service_Tracker:
                        Pages.Add(id, new Controls.MasterNavigationPage(new Views.ServiceRequestView()));
                        break;
                    case (int)MenuPage.MenuItemType.My_Consumers:
                        Pages.Add(id, new Controls.MasterNavigationPage(new MyConsumerView())); break;
                    case (int)MenuPage.MenuItemType.Track_Your_Complaint:
                        Pages.Add(id, new MasterNavigationPage(new Views.TrackComplaintView()));
                        break;
                    case (int)MenuPage.MenuItemType.Track_Gifts:
                        Pages.Add(id, new Controls.MasterNavigationPage(new frmTrackGifts()));
                        break;
                    case (int)MenuPage.MenuItemType.My_Profile:
                        Pages.Add(id, new Controls.MasterNavigationPage(new ProfileView())); break;
                    case (int)MenuPage.MenuItemType.Incentive_Scheme:
                        Pages.Add(id, new Controls.MasterNavigationPage(new OneTimeAppreciationView()));
                        break;
                    case (int)MenuPage.MenuItemType.Cataloge_List:
                        Pages.Add(id, new MasterNavigationPage(new Views.ProductVideoListView()));
                        break;
                    case (int)MenuPage.MenuItemType.My_Diwali_List:
                        Pages.Add(id, new MasterNavigationPage(new Views.FocusedProductView()));
                        break;
                    case (int)MenuPage.MenuItemType.Logout:
                        // Logout caches a Login page in a plain NavigationPage.
                        // OnBackButtonPressed does not treat it as a MasterNavigationPage, so back
                        // presses there go to the base handler. Selecting Logout again shows the
                        // same Login instance.
                        Pages.Add(id, new NavigationPage(new Login()));
                        break;
                    case (int)MenuPage.MenuItemType.PriceList:
                        Pages.Add(id, new MasterNavigationPage(new Views.frmPriceList()));
                        break;
                    case (int)MenuPage.MenuItemType.Outstanding:
                        Pages.Add(id, new MasterNavigationPage(new Views.OutstandingTabPage()));
                        break;
                    case (int)MenuPage.MenuItemType.Stock:
                        Pages.Add(id, new MasterNavigationPage(new Views.OrdersPage("DistributorStock")));
                        break;
                    case (int)MenuPage.MenuItemType.Report:
                        Pages.Add(id, new MasterNavigationPage(new Views.DailySalesOrderReport()));
                        break;
                    case (int)MenuPage.MenuItemType.SubStockist_Order:
                        Pages.Add(id, new MasterNavigationPage(new Views.SubStockiestOrderPage()));
                        break;
                    case (int)MenuPage.MenuItemType.CollectionEntry:
                        Pages.Add(id, new MasterNavigationPage(new Views.CollectionPage()));
                        break;
                    case (int)MenuPage.MenuItemType.RetailerKYC:
                        Pages.Add(id, new MasterNavigationPage(new Views.KYCPage()));
                        break;
                    case (int)MenuPage.MenuItemType.NotificationEmail:
                        Pages.Add(id, new MasterNavigationPage(new Views.NotificationPage()));
                        break;
                    case (int)MenuPage.MenuItemType.RetailerKYCWithEditProfile:
                        // This id gets its own KYCPage instance, separate from the RetailerKYC
                        // entry.
                        Pages.Add(id, new MasterNavigationPage(new Views.KYCPage()));
                        break;
                    case (int)MenuPage.MenuItemType.ProductVideo:
                        Pages.Add(id, new MasterNavigationPage(new Views.OfflineVideosPage()));
                        break;
                    case (int)MenuPage.MenuItemType.OmniDelivery:
                        Pages.Add(id, new MasterNavigationPage(new Views.OmniOrderListPage("Delivery")));
                        break;
                    case (int)MenuPage.MenuItemType.OmniDeclaration:
                        Pages.Add(id, new MasterNavigationPage(new Views.OmniDeclarationPage()));
                        break;
                    case (int)MenuPage.MenuItemType.MR_Scheme_Report:
                        Pages.Add(id, new MasterNavigationPage(new Views.MRSchemeReportPage()));
                        break;
                    case (int)MenuPage.MenuItemType.OmniDeclarationEdit:
                        Pages.Add(id, new MasterNavigationPage(new Views.EditOmniOrderListPage()));
                        break;
                    case (int)MenuPage.MenuItemType.NPGScheme:
                        Pages.Add(id, new MasterNavigationPage(new Views.NPGSchemePage()));
                        break;
                    case (int)MenuPage.MenuItemType.NPGProgressCard:
                        Pages.Add(id, new MasterNavigationPage(new Views.NPGProgressCardPage()));
                        break;
                    case (int)MenuPage.MenuItemType.NewLaunchScheme:
                        Pages.Add(id, new MasterNavigationPage(new Views.SchemeNewLaunchPage()));
                        break;
                    case (int)MenuPage.MenuItemType.UpdateStocks:
                        Pages.Add(id, new MasterNavigationPage(new Views.UpdateStocksPage()));
                        break;
                    case (int)MenuPage.MenuItemType.DiwaliDhamaka:
                        Pages.Add(id, new MasterNavigationPage(new Views.DiwaliDhamakaPage()));
                        break;
                    case (int)MenuPage.MenuItemType.Contact_Us:
                        Pages.Add(id, new MasterNavigationPage(new Views.ContactUsPage()));
                        break;
                    case (int)MenuPage.MenuItemType.Inactive_Retailer_Draft:
                        // Permissions are requested every time this item is chosen until its page
                        // is cached. If either is not granted, no page is added, NavigateAsync
                        // returns below with Detail unchanged, and the next selection tries again.
                        await RequestStoragePermission();
                        if (status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                        {
                            clsCommonDA objcommon = new clsCommonDA();
                            Models.InactiveRetDraftModel inactiveRetDetails = await objcommon.Get_Inactive_Ret_Draft_Detail(GlobalClass.Retailer_code);
                            // A new Guid names the saved file, so each attempt writes a distinct
                            // file. The cached page keeps the path from the attempt that
                            // succeeded.
                            string filePath = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), inactiveRetDetails.Draft_Url);
                            inactiveRetDetails.Draft_File_Path = filePath;
                            Pages.Add(id, new MasterNavigationPage(new Views.InactiveRetDraftPage(inactiveRetDetails,true)));
                        }
                        break;
                    default:
                        // An id with no case yields no page, and navigation ends without changing
                        // Detail.
                        IsBlankPage = true;
                        break;
                }
            }

            // Null here covers both the blank-page case and the draft case where permission was
            // refused.
            var newPage = IsBlankPage || !Pages.ContainsKey(id) ? null : Pages[id];
            if (newPage == null)
                return;





            // This stores the page being left, before Detail is replaced, not the new page.
            App.CurrentDetailPage = Detail as MasterNavigationPage;

            Detail = newPage;




        }

        /// <summary>
        /// Checks storage read and then storage write, prompting for each only when its check is
        /// not Granted. The outcome is left in the status fields for the caller to test.
        /// </summary>
        async Task RequestStoragePermission()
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
        /// Returning true consumes the back press, while the base handler keeps the platform's
        /// default behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            var mc = Detail as MasterNavigationPage;
            // Pages that are not a MasterNavigationPage, such as the Logout Login page, get
            // default back handling.
            if (mc == null)
                return base.OnBackButtonPressed();
            App.CurrentDetailPage = mc;

            // With pages pushed above the root, the base handler pops one of them.
            if (mc.Navigation.NavigationStack.Count > 1)
            {
                return base.OnBackButtonPressed();
            }
            else if (mc.Navigation.NavigationStack.Count == 1)
            {
                // At a root page, the title is compared to the literal "Home" to choose between
                // asking to exit and returning to the dashboard.
                if (mc.CurrentPage.Title == "Home")
                {
                    ConfirmConfig objconfirm = new ConfirmConfig();
                    objconfirm.UseYesNo();
                    objconfirm.SetTitle("Retailer Loyalty Club");
                    objconfirm.Message = "Are you sure you want to exit the application?";
                    objconfirm.OnAction = ConfirmExit;
                    // Confirm does not block. True is returned at once, and whether the app closes
                    // is decided later in ConfirmExit.
                    Acr.UserDialogs.UserDialogs.Instance.Confirm(objconfirm);

                    return true;
                }
                else
                {
                    // Any other root page returns to the cached dashboard instead of leaving the
                    // app, and App.CurrentDetailPage is left as it was.
                    Detail = Pages[(int)MenuPage.MenuItemType.Dashboard];
                    return true;
                }
            }

            // Reached only when the navigation stack is empty, letting the platform handle the
            // press.
            return false;
        }

        /// <summary>
        /// Callback for the exit dialog. Declining does nothing, which leaves the app where it was.
        /// </summary>
        void ConfirmExit(bool IsConfirmed)
        {
            if (IsConfirmed)
            {
                // The analytics event runs on the thread pool, and CloseApp is called right after
                // without waiting for it.
                Task.Run(() =>
                {
                    // Only Exit Time is filled, with local time formatted month/day/year and
                    // 24-hour clock, for example 03/07/2024 18:05:09. Login Time and Logout Time
                    // are sent as empty strings.
                    Analytics.TrackEvent("User Login", new Dictionary<string, string> {
                            { "Login Time", "" },
                            { "Logout Time", "" },
                            { "Exit Time", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss")}
                        }); ;
                });
                DependencyService.Get<ICloseApplication>().CloseApp();
            }
        }
    }
}
