/*
 * Shows the details of one gift redemption order: a header with the order number and date, the
 * ordered items, a dated history list and the delivery address. The constructor reads the retailer
 * code and the order id from GlobalClass, which the order list page sets when a row is tapped. It
 * then queues the page build onto the main thread. The header, the item rows and the history rows
 * come from three separate clsCommonDA calls, each made only while the device reports internet
 * access. The page content is set only after all three return, and a user activity entry is logged
 * afterwards.
 */
using FenraRen.Resx;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenraRen.Services;
using Acr.UserDialogs;
using Plugin.XamJam.Screen;
using BRILEREL.JSONRootObjects;
using Xamarin.Essentials;
using System.Net.Http;
using System.Globalization;
using FenraRen.Views;
using Plugin.DeviceInfo;
using Microsoft.AppCenter.Analytics;

namespace FenraRen
{
    /// <summary>
    /// Built through its constructor alone, with no OnAppearing override, so the data is fetched
    /// once for each page instance.
    /// </summary>
    public class frmTrackGiftDtls : WaitingPage
    {
        #region Variables
        /// <summary>
        /// Data access object shared by the three fetches and the activity log call in the
        /// constructor.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        #endregion

        #region Lists
        List<clsGet_retailer_cart_dtls> ItemList = new List<clsGet_retailer_cart_dtls>();

        #endregion

        #region Label
        Label lbladress = new Label();
        Label lblMobile = new Label();
        #endregion

        #region Constructor
        /// <summary>
        /// Returns before any data arrives, because all fetching work is queued to run later on the
        /// main thread.
        /// </summary>
        public frmTrackGiftDtls()
        {

            // Without a retailer code the app root is replaced by Login and the constructor stops,
            // so this page is never given content.
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
                return;
            }
            Analytics.TrackEvent("frmTrackGiftDtls Constructor");
            // The title and every other text on the page come from the resource strings for
            // App.LanguagePreference.
            Title = AppResources.ResourceManager.GetString("GiftTrackingdetails", new CultureInfo(App.LanguagePreference));
            this.BackgroundColor = Color.FromHex("#dee7ff");

            // The outer layout is created on a pool thread, but every fetch and every change to
            // the page is posted back through BeginInvokeOnMainThread, where UI work and dialogs
            // run.
            Task.Run(() =>
            {
                StackLayout stkMain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                stkMain.BackgroundColor = Color.White;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The loading dialog stays up through all three fetches, and every exit path,
                    // including the offline returns, passes through the finally block that hides
                    // it.
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                    try
                    {
                        #region Fill Header Details

                        List<clsGet_retailer_cart_hdr> objGet_retailer_cart_hdr = new List<clsGet_retailer_cart_hdr>();

                        // Each fetch checks connectivity first; when offline it shows the warning
                        // and returns, and since Content is assigned only after all three fetches,
                        // the page then stays empty.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // The header, detail and history calls are all keyed by the same
                            // retailer code and REDEMPTION_HDR_ID pair, the id having been stored
                            // in GlobalClass by the order list before this page was pushed.
                            objGet_retailer_cart_hdr = await objclsCommonDA.fillHeader(GlobalClass.Retailer_code.ToString(), GlobalClass.REDEMPTION_HDR_ID.ToString());
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        Label lblOrderID = new Label();
                        // Only the first header row is used; if the fetch gave no rows, the order
                        // id prefix is followed by "0" instead of an id.
                        lblOrderID.Text = AppResources.ResourceManager.GetString("OrderID", new CultureInfo(App.LanguagePreference)) + (objGet_retailer_cart_hdr?.ToString() != null && objGet_retailer_cart_hdr.Count > 0 ? objGet_retailer_cart_hdr[0].REDEMPTION_HDR_ID.ToString() : "0");
                        lblOrderID.Style = (Style)Xamarin.Forms.Application.Current.Resources["ListLabelHeader"];
                        stkMain.Children.Add(lblOrderID);
                        Label lblDt = new Label();
                        // Same rule for the order date: the first row's REDEMPTION_DT as text, or
                        // "0" when the list is empty.
                        lblDt.Text = AppResources.ResourceManager.GetString("Placedon", new CultureInfo(App.LanguagePreference)) + (objGet_retailer_cart_hdr?.ToString() != null && objGet_retailer_cart_hdr.Count > 0 ? objGet_retailer_cart_hdr[0].REDEMPTION_DT.ToString() : "0");
                        lblDt.Style = (Style)Xamarin.Forms.Application.Current.Resources["ListLabelHeader"];
                        stkMain.Children.Add(lblDt);
                        #endregion

                        #region Fill Details

                        List<clsGet_retailer_cart_dtls> objGet_retailer_cart_dtls = new List<clsGet_retailer_cart_dtls>();

                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            objGet_retailer_cart_dtls = await objclsCommonDA.fillDetail(GlobalClass.Retailer_code.ToString(), GlobalClass.REDEMPTION_HDR_ID.ToString());
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        // Item rows use CartItemCell with uneven heights, so each cell sizes to
                        // its own content.
                        ListView listview = new ListView
                        {
                            HasUnevenRows = true,
                            ItemsSource = objGet_retailer_cart_dtls,
                            ItemTemplate = new DataTemplate(typeof(CartItemCell))
                        };
                        #endregion

                        #region Track Gifts History 
                        List<clsGiftsDtls> objGetclsGiftsDtls = new List<clsGiftsDtls>();
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            objGetclsGiftsDtls = await objclsCommonDA.fillTrackGiftsHist(GlobalClass.Retailer_code.ToString(), GlobalClass.REDEMPTION_HDR_ID.ToString());
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        // History rows are drawn by TrackGiftHistoryCell and appear under the
                        // three-column header row built next.
                        ListView listview1 = new ListView
                        {
                            HasUnevenRows = true,
                            ItemsSource = objGetclsGiftsDtls,
                            ItemTemplate = new DataTemplate(typeof(TrackGiftHistoryCell))
                        };
                        StackLayout stkHeaderDt = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Start,
                            Orientation = StackOrientation.Horizontal,
                            BackgroundColor = Color.White
                        };
                        var screenSize = CrossScreen.Current.Size;
                        // Splits the screen width into three equal header columns; on a width of
                        // 360, each column requests 120.
                        var historyItemWidth = screenSize.Width / 3;
                        StackLayout sktProductName = new StackLayout { WidthRequest = historyItemWidth };
                        sktProductName.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;
                        StackLayout stkOrderQty = new StackLayout { WidthRequest = historyItemWidth };
                        stkOrderQty.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;
                        StackLayout stkPoints = new StackLayout { WidthRequest = historyItemWidth };
                        stkPoints.Style = Xamarin.Forms.Application.Current.Resources["GridStack"] as Style;

                        Label lblItemName = new Label() { Text = AppResources.ResourceManager.GetString("Date", new CultureInfo(App.LanguagePreference)) };
                        lblItemName.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];
                        Label lblOrderQty = new Label() { Text = AppResources.ResourceManager.GetString("Date", new CultureInfo(App.LanguagePreference)) };
                        lblOrderQty.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];
                        Label lblPoints = new Label() { Text = AppResources.ResourceManager.GetString("Remarks", new CultureInfo(App.LanguagePreference)) };
                        lblPoints.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridHeaderLabel"];

                        sktProductName.Children.Add(lblItemName);
                        stkOrderQty.Children.Add(lblOrderQty);
                        stkPoints.Children.Add(lblPoints);

                        stkHeaderDt.Children.Add(sktProductName);
                        stkHeaderDt.Children.Add(stkOrderQty);
                        stkHeaderDt.Children.Add(stkPoints);

                        // The chained assignment gives the GridStack style to both the header row
                        // and its third column; the height of 40 set after it is a local value,
                        // which in Xamarin.Forms takes precedence over a style setter.
                        stkHeaderDt.Style = stkPoints.Style = (Style)Xamarin.Forms.Application.Current.Resources["GridStack"]; ;
                        stkHeaderDt.HeightRequest = 40;
                        #endregion

                        Label lblAdrHed = new Label() { Text = AppResources.ResourceManager.GetString("Address", new CultureInfo(App.LanguagePreference)) };
                        lblAdrHed.Style = (Style)Xamarin.Forms.Application.Current.Resources["ListLabelHeader"];
                        Label lblLocation = new Label();
                        lblLocation.Style = (Style)Xamarin.Forms.Application.Current.Resources["MediumLabel"];
                        // The address comes from the first header row only, one part per line in
                        // the order address, city, pincode, state; with no header row the label is
                        // still added, without text.
                        if (objGet_retailer_cart_hdr !=null && objGet_retailer_cart_hdr.Count > 0)
                        {
                            lblLocation.Text = objGet_retailer_cart_hdr[0].ADDRESS1 + Environment.NewLine + objGet_retailer_cart_hdr[0].CITY + Environment.NewLine + objGet_retailer_cart_hdr[0].PINCODE + Environment.NewLine + objGet_retailer_cart_hdr[0].STATE;
                        }
                        // The order of children fixes the layout: order id and date, item list,
                        // history header, history list, then the address heading and the address.
                        stkMain.Children.Add(listview);
                        stkMain.Children.Add(stkHeaderDt);
                        stkMain.Children.Add(listview1);
                        stkMain.Children.Add(lblAdrHed);
                        stkMain.Children.Add(lblLocation);                      
                        
                        // The page becomes visible only here, once all three fetches have
                        // returned.
                        this.Content = stkMain;

                        #region Track User actitvity log
                        // Logging runs after the content is shown and is skipped without a message
                        // when offline, so it never holds back the display.
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Track Gifts Dtls", GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);
                        }
                        #endregion

                    }
                    catch (HttpRequestException)
                    {
                        // A failed request shows the same warning as being offline; if it happens
                        // during a fetch, Content is still unset and the page stays empty.
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Other errors are recorded through ErrorHandle with the retailer code and
                        // the page name, and the user sees no message.
                        ErrorHandle eh = new ErrorHandle();
                        eh.addError(ex.Source, ex.Message, "Error in frmTrackGiftDtls page in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                    UserDialogs.Instance.HideLoading();
                });
             
            });
        }
        #endregion

    }
}
