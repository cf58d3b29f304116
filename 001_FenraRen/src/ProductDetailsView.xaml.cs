/*
 * Shows one gift's details: an image carousel, its name, specifications, description and point
 * cost, optional terms to accept, and an add-to-cart action. The constructor queues the data load
 * onto the main thread and starts a two-second timer that advances the carousel once the load has
 * set _loadComplete. OnAppearing and OnDisappearing share _isShown and _timerRunning with that
 * timer, so it stops while the page is hidden and restarts when it returns. Adding to cart first
 * checks one-time-gift claims, points and the current cart, then Add_New_Item posts the item and
 * opens the cart page.
 */
using FenraRen.Resx;
using FenraRen.Services;
using BRILEREL.JSONRootObjects;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Common;
using Acr.UserDialogs;
using System.Net.Http;
using Plugin.DeviceInfo;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailsView : ContentPage
    {
        /// <summary>
        /// Chooses where the earned points come from in btnAddtoCart_Clicked and turns on the extra
        /// eligibility check for this kind of gift.
        /// </summary>
        bool _isIntlGift;
        /// <summary>
        /// One data-access instance is shared by the load, the add-to-cart checks and Add_New_Item.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        /// <summary>
        /// While true, the checkbox shows empty and the add-to-cart button stays disabled, so the
        /// button starts disabled until the terms row is tapped once.
        /// </summary>
        bool isAccepted = true;
        /// <summary>
        /// Set only after a load with no early return, so the timer leaves the carousel still if
        /// the details or connection failed.
        /// </summary>
        bool _loadComplete;
        /// <summary>
        /// Cleared by OnDisappearing; the timer returns this value, which ends the timer once the
        /// page is hidden.
        /// </summary>
        bool _isShown = true;
        /// <summary>
        /// Records whether the last tick kept the timer alive, so OnAppearing starts a new timer
        /// only after the old one has ended.
        /// </summary>
        bool _timerRunning = true;
        /// <summary>
        /// Holds the tick callback so OnAppearing can restart the same closure, keeping the
        /// captured slide position and image list.
        /// </summary>
        Func<bool> _slideTimer;

        public ProductDetailsView(bool isIntlGift = false)
        {
            InitializeComponent();
            _isIntlGift = isIntlGift;

            // Tapping anywhere in the terms row toggles acceptance through
            // TapGestureRecognizer_Tapped.
            var terms = new TapGestureRecognizer();
            terms.Tapped += TapGestureRecognizer_Tapped;
            layoutAcceptTermsAndConditions.GestureRecognizers.Add(terms);

            System.Collections.Generic.List<Models.clsBRILEREL_GIFT_SUPPORT_IMG> myList1 = new System.Collections.Generic.List<Models.clsBRILEREL_GIFT_SUPPORT_IMG>();
            System.Collections.Generic.List<Models.clsBRILEREL_GIFT_SUPPORT_IMG> myList = new System.Collections.Generic.List<Models.clsBRILEREL_GIFT_SUPPORT_IMG>();

            // Captured by the timer closure, so the position survives between ticks and across
            // timer restarts.
            int SlidePosition = 0;
            try
            {
                // The work is posted back to the main thread because it sets UI properties; the
                // inner try is needed because exceptions in the async lambda do not reach the
                // constructor's catch blocks.
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                        System.Collections.Generic.List<clsBRILEREL_gift_master> DtlsData = new System.Collections.Generic.List<clsBRILEREL_gift_master>();
                        if (Xamarin.Essentials.Connectivity.NetworkAccess.Equals(Xamarin.Essentials.NetworkAccess.Internet))
                        {
                            myList1 = await objclsCommonDA.GET_BRILEREL_GIFT_SUP_IMG(GlobalClass.Itm_cd.ToString());
                            if (myList1 != null)
                            {
                                // Copies each image record into the view model, rewriting one
                                // fixed URL prefix in SUP_IMG to another host and port before
                                // display.
                                myList = myList1.Select(c => new Models.clsBRILEREL_GIFT_SUPPORT_IMG
                                {
                                    DISPLAY_SEQ = c.DISPLAY_SEQ,
                                    IP = c.IP,
                                    ITM_CD = c.ITM_CD,
                                    LAST_UPD_BY = c.LAST_UPD_BY,
                                    LAST_UPD_DT = c.LAST_UPD_DT,
                                    SUP_IMG = c.SUP_IMG.ToString().Replace("https://connect.example", "http://vpn.example:1985"),
                                    SUP_IMG_CD = c.SUP_IMG_CD
                                }).ToList();
                            }

                            DtlsData = await objclsCommonDA.get_gift_dtls(GlobalClass.Itm_cd.ToString());

                            // Both carousels share one collection, so the indicator always lists
                            // the same items as the image carousel.
                            ObservableCollection<Models.clsBRILEREL_GIFT_SUPPORT_IMG> MyDataPass = new ObservableCollection<Models.clsBRILEREL_GIFT_SUPPORT_IMG>(myList);
                            CarouselZoos.ItemsSource = MyDataPass;
                            CarouselIndi.ItemsSource = MyDataPass;

                            // Only the first detail row is used; with no rows the page shows an
                            // alert and stops before the terms and enabled checks.
                            if (DtlsData != null && DtlsData.Count > 0)
                            {
                                prodName.Text = DtlsData[0].ITM_NM.ToString();
                                txtGiftSpecs.Text = DtlsData[0].GIFT_SPECIFICATIONS.ToString();
                                txtProdDesc.Text = DtlsData[0].ITM_DESC.ToString();
                                txtPoints.Text = DtlsData[0].POINTS.ToString();
                            }
                            else
                            {
                                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), "Unable to get gift details", AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                return;
                            }

                            // If T&C is Yes and Acceptance is No , Add to cart Button will be disabled
                            if (GlobalClass.Tnc == "Y")
                            {
                                termsWebView.Text = GlobalClass.TncDetails;
                                termsWebView.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width;
                                stkWebView.IsVisible = termsWebView.IsVisible = layoutAcceptTermsAndConditions.IsVisible = true;
                                // Uses the current acceptance flag, so the button is disabled here
                                // on first load until the user taps the terms row.
                                btnAddtoCart.IsEnabled = isAccepted == true ? false : true;
                            }
                            else
                            {
                                stkWebView.IsVisible = termsWebView.IsVisible = layoutAcceptTermsAndConditions.IsVisible = false;
                            }

                            // If Gift is Inactive, Add to cart Button will be disabled
                            if (GlobalClass.IsGiftEnabled == false)
                            {
                                btnAddtoCart.IsEnabled = false;
                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        // Reached only when details loaded and every early return was skipped; a
                        // caught exception also leaves it false.
                        _loadComplete = true;
                        }
                        catch (Exception ex)
                        {
                            ErrorHandle errobj = new ErrorHandle();
                            errobj.addError(ex.Source, ex.Message, "Error in clsProductDtls Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
                        }
                    });
                });

                // Device.StartTimer repeats while the callback returns true, so the returned
                // _isShown decides whether ticking continues.
                Device.StartTimer(TimeSpan.FromSeconds(2.0), _slideTimer = () =>
                {                  
                    if(_loadComplete)
                    {
                        // Wraps to the first image after the last: with 3 images the position runs
                        // 1, 2, 0, 1. With no images it stays 0.
                        SlidePosition++;
                        if (SlidePosition >= myList.Count)
                        {
                            SlidePosition = 0;
                        }
                        CarouselZoos.Position = SlidePosition;
                    }
                    // A tick while hidden returns false, ending the timer and storing false so
                    // OnAppearing knows to start a new one.
                    return _timerRunning = _isShown;
                });                 
            }
            catch (HttpRequestException)
            {
                DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }
            catch (Exception ex)
            {
                ErrorHandle errobj = new ErrorHandle();
                errobj.addError(ex.Source, ex.Message, "Error in clsProductDtls Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isShown = true;
            // If the page comes back before the old timer's next tick, _timerRunning is still true
            // and that timer keeps running, so no second timer is started.
            if (!_timerRunning && _slideTimer != null)
            {
                _timerRunning = true;
                Device.StartTimer(TimeSpan.FromSeconds(2.0), _slideTimer);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isShown = false;
        }

        /// <summary>
        /// Toggling is allowed only for an active gift; otherwise the one-time gift warning is
        /// shown and the state is left alone.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (GlobalClass.IsGiftEnabled == true)
            {
                isAccepted = !isAccepted;
                // The empty checkbox matches isAccepted being true, the state in which the button
                // is disabled.
                imgAcceptTermsAndConditions.Source = isAccepted == true ? "Checkbox_Empty" : "Checkbox_Full";

                btnAddtoCart.IsEnabled = isAccepted == true ? false : true;
            }
            else
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OneTimeGiftError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
        }


        /// <summary>
        /// Runs the checks in order: connection, one-time gift already claimed, points source,
        /// eligibility for this kind of gift, points against the gift's cost, then the current cart
        /// state.
        /// </summary>
        private async void btnAddtoCart_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Please Wait..");

            try
            {
                // Detaching the handler stops repeated taps from starting parallel requests while
                // this one awaits; the finally block reattaches it on every exit, early returns
                // included.
                btnAddtoCart.Clicked -= btnAddtoCart_Clicked;
                if (Xamarin.Essentials.Connectivity.NetworkAccess.Equals(Xamarin.Essentials.NetworkAccess.Internet))
                {
                    System.Collections.Generic.List<clsBRILEREL_gift_master> lstOfOneTimeGifts = await objclsCommonDA.VERIFY_ONE_TIME_GIFTS_CLAIMED(GlobalClass.Retailer_code.ToString());
                    if (lstOfOneTimeGifts != null && lstOfOneTimeGifts.Count > 0)
                    {
                        // A gift counts as claimed when any row returned for the retailer has the
                        // current item code.
                        if (lstOfOneTimeGifts.Find(x => x.ITM_CD == GlobalClass.Itm_cd) != null)
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OneTimeGiftError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                    }

                    // The stored global value is used for this kind of gift; otherwise the wallet
                    // balance is fetched from the service.
                    string EarnedPoints = _isIntlGift ? GlobalClass.EarnedPoints : await objclsCommonDA.GetWalletPointsData(GlobalClass.Retailer_code.ToString());
                    
                    // This happens only if it is an intl gift
                    if(_isIntlGift && Convert.ToDouble(GlobalClass.PointsNeededForGift) > 0)
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), string.Format(AppResources.ResourceManager.GetString("EligibilityErrorMsg", new CultureInfo(App.LanguagePreference)), GlobalClass.PointsNeededForGift), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        return;
                    }

                    if (Convert.ToDouble(EarnedPoints) >= Convert.ToDouble(string.IsNullOrWhiteSpace(txtPoints.Text) ? "0" : txtPoints.Text.ToString()))
                    {
                        System.Collections.Generic.List<clsProc_Add_to_Cart> DtlsData = await objclsCommonDA.Check_Cart_Itm_Available(GlobalClass.Retailer_code, GlobalClass.Itm_cd, GlobalClass.Br_cd);
                        if (DtlsData != null)
                        {
                            if (DtlsData.Count > 0)
                            {
                                // A null result, an empty list or a first row flagged "N" all add
                                // the item; any other flag opens the cart directly without adding.
                                if (DtlsData.FirstOrDefault().ALERTMSG == "N")
                                {
                                    await Add_New_Item(EarnedPoints);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new frmCartNew());
                                }
                            }
                            else
                            {
                                await Add_New_Item(EarnedPoints);
                            }
                        }
                        else
                        {
                            await Add_New_Item(EarnedPoints);
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("insufficientpoints", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        return;
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
            }
            catch (HttpRequestException)
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                return;
            }
            catch (Exception ex)
            {
                ErrorHandle errobj = new ErrorHandle();
                errobj.addError(ex.Source, ex.Message, "Error in clsProductDtls Class in btnAddtoCart_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {                
                // Also runs after the early returns above, so the loading dialog never stays open
                // and the button never stays detached.
                btnAddtoCart.Clicked += btnAddtoCart_Clicked;
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Posts a single-quantity entry for the current gift with zero header and detail ids, then
        /// opens the cart if the service accepts it.
        /// </summary>
        private async Task Add_New_Item(string EarnedPoints)
        {
            string APP_USER = GlobalClass.Retailer_code.ToString();
            string ACTION = "E";
            string QTY = "1";
            string REDEMPTION_HDR_ID = "0";
            string REDEMPTION_DTL_ID = "0";
            // Keeps only the part of the device id before its first hyphen; for example
            // "ab12-cd34" becomes "ab12", and an id with no hyphen is used whole.
            string imei_number = CrossDeviceInfo.Current.Id.Split('-')[0].ToString();

            System.Collections.Generic.List<clsProc_Add_to_Cart> DtlsData = await objclsCommonDA.PROC_ADD_TO_CARTV2(APP_USER, ACTION, EarnedPoints, GlobalClass.Itm_cd.ToString(),
                QTY, REDEMPTION_HDR_ID, REDEMPTION_DTL_ID, imei_number);
            if (DtlsData != null)
            {
                if (DtlsData.Count > 0)
                {
                    // A detail id of "-1" marks a rejection, and the message shown is taken from
                    // the REDEMPTION_HDR_ID field of that row.
                    if (DtlsData.FirstOrDefault().REDEMPTION_DTL_ID == "-1")
                    {
                        // With both accept and cancel labels, DisplayAlert returns the user's
                        // choice, which is not used here; the page stays put either way.
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), DtlsData.FirstOrDefault().REDEMPTION_HDR_ID, AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Cancel", new CultureInfo(App.LanguagePreference)));
                    }
                    else
                    {
                        await Navigation.PushAsync(new frmCartNew());
                    }
                }
            }
            else
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("insufficientpoints", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Cancel", new CultureInfo(App.LanguagePreference)));
            }
        }
    }
}
