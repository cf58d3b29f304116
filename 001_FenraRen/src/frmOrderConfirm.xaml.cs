/*
 * Builds an order confirmation page for the retailer in GlobalClass.Retailer_code, showing the
 * cart header and detail rows fetched for GlobalClass.REDEMPTION_HDR_ID. The constructor sends the
 * user to Login when no retailer code is set. Otherwise it queues the page build on the main
 * thread, so the constructor returns before any content exists. That async callback fetches the
 * header and then the details through one clsCommonDA instance, lays out labels and a list in a
 * StackLayout, assigns Content, and then logs the visit when online. A loading dialog covers the
 * whole build, and the single button pops back to the navigation root.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenraRen.Resx;
using FenraRen.Services;
using FenraRen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BRILEREL.JSONRootObjects;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Plugin.DeviceInfo;

namespace FenraRen
{
    public class frmOrderConfirm : WaitingPage
    {
        /// <summary>
        /// A single data-access instance serves the header fetch, the detail fetch and the activity
        /// log call.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        List<clsGet_retailer_cart_dtls> ItemList = new List<clsGet_retailer_cart_dtls>();
        /// <summary>
        /// Kept as fields rather than locals; the address text is filled in only after the label
        /// has already been added to the layout.
        /// </summary>
        Label lbladress = new Label();
        Label lblMobile = new Label();
        public frmOrderConfirm()
        {
              // With a blank retailer code the whole app root is replaced by Login and the
              // constructor stops before setting the title or queuing any build.
              if(string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
                return;
            }
            Analytics.TrackEvent("frmOrderConfirm Constructor");
            // Every localized string is looked up with a CultureInfo built from
            // App.LanguagePreference at the moment of the call.
            Title = AppResources.ResourceManager.GetString("OrderConfirmation", new System.Globalization.CultureInfo(App.LanguagePreference));
            BackgroundColor = Color.FromHex("#dee7ff");
            // Device.OnPlatform(10, 0, 0) gives a top padding of 10 on iOS and 0 on Android and
            // Windows Phone.
            Padding = new Thickness(5, Device.OnPlatform(10, 0, 0), 5, 5);
            // Task.Run only posts the work back to the main thread, where the views must be
            // created. The page therefore appears empty until Content is assigned near the end of
            // this callback.
            Task.Run(() => Device.BeginInvokeOnMainThread(async () =>
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                try
                {
                   StackLayout stkMain = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,                        
                        BackgroundColor = Color.White
                    };
                    Button btnCheckout = new Button
                    {
                        Text = AppResources.ResourceManager.GetString("GoToHome", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["DefaultButton"]
                    };
                    btnCheckout.Clicked += BtnCheckout_Clicked;
                    stkMain.Children.Add(btnCheckout);
                    
                    List<clsGet_retailer_cart_hdr> objGet_retailer_cart_hdr = new List<clsGet_retailer_cart_hdr>();
                    List<clsGet_retailer_cart_dtls> objGet_retailer_cart_dtls = new List<clsGet_retailer_cart_dtls>();
                    // Without Internet access the alert is shown and the callback returns; the
                    // finally block still hides the loading dialog, but Content is never set.
                    if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        // The fetches run one after the other, and both are keyed by the same
                        // retailer code and header id.
                        objGet_retailer_cart_hdr = await objclsCommonDA.fillHeader(GlobalClass.Retailer_code.ToString(), GlobalClass.REDEMPTION_HDR_ID.ToString());
                        objGet_retailer_cart_dtls = await objclsCommonDA.fillDetail(GlobalClass.Retailer_code.ToString(),  GlobalClass.REDEMPTION_HDR_ID.ToString());
                    }
                    else
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                        return;
                    }                  
                    // Only the first header row is used. When the list is null or empty the label
                    // shows the prefix followed by "0"; for example, a header id of 57 gives the
                    // OrderID text plus "57".
                    Label lblOrderId = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("OrderID", new System.Globalization.CultureInfo(App.LanguagePreference)) + (objGet_retailer_cart_hdr?.ToString() != null && objGet_retailer_cart_hdr.Count > 0 ? objGet_retailer_cart_hdr[0].REDEMPTION_HDR_ID.ToString() : "0"),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };
                    stkMain.Children.Add(lblOrderId);
                    Label lblOrderDate = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("OrderDate", new System.Globalization.CultureInfo(App.LanguagePreference)) + (objGet_retailer_cart_hdr?.ToString() != null && objGet_retailer_cart_hdr.Count > 0 ? objGet_retailer_cart_hdr[0].REDEMPTION_DT.ToString() : "0"),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };
                    stkMain.Children.Add(lblOrderDate);
                    // CONTACT_PERSON gets the same first-row / "0" fallback as the id and date
                    // labels above.
                    Label lblHello = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("Hello", new System.Globalization.CultureInfo(App.LanguagePreference)) + (objGet_retailer_cart_hdr?.ToString() != null && objGet_retailer_cart_hdr.Count > 0 ?  objGet_retailer_cart_hdr[0].CONTACT_PERSON.ToString() : "0"),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };
                    stkMain.Children.Add(lblHello);

                    Label lblNOC = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("NOC", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["MediumLabel"]
                    };
                    stkMain.Children.Add(lblNOC);
                    Label lblNoc1 = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("NOC1", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["MediumLabel"]
                    };
                    stkMain.Children.Add(lblNoc1);

                    Label lblGift = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("GiftInformation", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };
                    stkMain.Children.Add(lblGift);
                    
                    // Each detail row is rendered by CartItemCell, and HasUnevenRows lets those
                    // cells take different heights.
                    ListView list = new ListView
                    {
                        HasUnevenRows = true,
                        ItemsSource = objGet_retailer_cart_dtls,
                        ItemTemplate = new DataTemplate(typeof(FenraRen.Views.CartItemCell))
                    };
                    stkMain.Children.Add(list);

                    Label lblAdd = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("Address", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };

                    // The style is set here, and the text later, once the header has been checked;
                    // changing the text after the label is added still updates the view.
                    lbladress.Style = (Style)Application.Current.Resources["MediumLabel"];
                    stkMain.Children.Add(lblAdd);
                    stkMain.Children.Add(lbladress);

                    Label lblMobilenumberlbl = new Label
                    {
                        Text = AppResources.ResourceManager.GetString("mobilenumber", new System.Globalization.CultureInfo(App.LanguagePreference)),
                        Style = (Style)Application.Current.Resources["ListLabelHeader"]
                    };
                    if (objGet_retailer_cart_hdr != null && objGet_retailer_cart_hdr.Count > 0)
                    {
                        // ADDRESS1 sits on its own line, and CITY, PINCODE and STATE are joined
                        // with no separators. For example, "Town", "123456" and "State" give
                        // "Town123456State".
                        lbladress.Text = (objGet_retailer_cart_hdr[0].ADDRESS1) + Environment.NewLine + (objGet_retailer_cart_hdr[0].CITY) + (objGet_retailer_cart_hdr[0].PINCODE) + (objGet_retailer_cart_hdr[0].STATE);
                        lblMobile.Text = objGet_retailer_cart_hdr[0].CONTACT_MOBILE_NO.ToString();
                    }
                    // With no header row, the mobile label keeps its empty text but is still
                    // styled and shown.
                    lblMobile.Style = (Style)Application.Current.Resources["MediumLabel"];
                    stkMain.Children.Add(lblMobilenumberlbl);
                    stkMain.Children.Add(lblMobile);
                    // Content is assigned only once every child has been added, so the layout is
                    // never shown half built.
                    Content = stkMain;
                    // Connectivity is read again here instead of reusing the earlier check, so the
                    // log call is skipped if access dropped during the fetches.
                    if (Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Order Confirmation", GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);
                    }
                }
                catch (System.Net.Http.HttpRequestException ex)
                {
                    // An HttpRequestException from any of the awaited fetches or the log call
                    // shows the server alert. Content may or may not be set yet, depending on
                    // where it was thrown.
                    await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    return;
                }
                catch (Exception ex)
                {
                    // Any other exception is recorded through ErrorHandle with the retailer code,
                    // and the user sees no message.
                    ErrorHandle objError = new ErrorHandle();
                    objError.addError(ex.Source, ex.Message, "Error in frmOrderConfirm Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
                } 
                finally {
                    // The finally block runs on every exit from the try, including the returns
                    // after the connectivity and HTTP alerts.
                    UserDialogs.Instance.HideLoading();
                }
                UserDialogs.Instance.HideLoading();
            }));
        }
        private async void BtnCheckout_Clicked(object sender, EventArgs e)
        {
            // This returns to the first page of the navigation stack, discarding this page and any
            // pages pushed before it.
            await Navigation.PopToRootAsync();
        }
    }
}
