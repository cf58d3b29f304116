/*
 * Lets a user set a new password. The click handler checks that both entry fields are filled and
 * match, then sends the confirmed value with GlobalClass.Retailer_code to objCommonDA.ResetPasswd.
 * When the reply carries a retailer code, it copies the returned retailer details into GlobalClass
 * and replaces the app's root page. The button stays disabled and a loading overlay stays up for
 * the whole attempt, and the finally block undoes both on every exit path. Every alert text is
 * looked up in the app's resource strings for the culture named by App.LanguagePreference.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using System.Net.Http;
using System.Net;
using BRILEREL.JSONRootObjects;
using Newtonsoft.Json;
using Acr.UserDialogs;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.AppCenter.Analytics;
using System.Globalization;
using FenraRen.Services;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmResetForgetPasswd : ContentPage
    {
        public frmResetForgetPasswd()
        {
            // This must run first, because it builds the XAML-declared btnChangePw and imgForgot
            // that the next lines write to.
            InitializeComponent();
            // Builds the button look in code (font size 14, white text, fixed background) instead
            // of taking it from the XAML.
            var btnsyncStyle = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = Button.FontSizeProperty, Value=14},
                    new Setter { Property = Button.TextColorProperty, Value = Color.White },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#0075BE") },
                    new Setter { Property = Button.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand},
                }
            };
            btnChangePw.Style = btnsyncStyle;
            // Loads the image from an embedded resource by its manifest name, which must match the
            // resource path compiled into the assembly exactly.
            imgForgot.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.ForgotImage1.jpg");
        }

        /// <summary>
        /// Holds the reply from the last ResetPasswd call; each online attempt overwrites it.
        /// </summary>
        BRILEREL.JSONRootObjects.clsAuthenticate_Retailer LoginDtl = new BRILEREL.JSONRootObjects.clsAuthenticate_Retailer();
        /// <summary>
        /// Collects one copy of the retailer details per successful change, so it grows if the page
        /// handles more than one success.
        /// </summary>
        List<BRILEREL.JSONRootObjects.clsAuthenticate_Retailer> myList = new List<BRILEREL.JSONRootObjects.clsAuthenticate_Retailer>();
        int str;
        /// <summary>
        /// This single data-access instance serves every click on this page.
        /// </summary>
        clsCommonDA objCommonDA = new clsCommonDA();

        public async void btnChangePw_Clicked(object sender, EventArgs e)
        {
            Analytics.TrackEvent("frmResetForgetPasswd btnChangePw_Clicked", null);
            // Disabling the button before any await keeps repeated taps from starting a second
            // request while one is still pending.
            this.btnChangePw.IsEnabled = false;
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                // Stays 0 only when every check below passes. Just the first failing check shows
                // an alert, because the checks form an else-if chain.
                int errorFlag = 0;
                if (string.IsNullOrWhiteSpace(txtNewPasswd.Text))
                {
                    await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Warning", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                FenraRen.Resx.AppResources.ResourceManager.GetString("Pleaseenternewpassword", new System.Globalization.CultureInfo(App.LanguagePreference)),
                            FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    errorFlag = 1;

                }
                else if (string.IsNullOrWhiteSpace(txtConfirmPasswd.Text))
                {
                    await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("ReEnterNewPassword", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                            FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    errorFlag = 1;
                }
                else if (txtNewPasswd.Text != txtConfirmPasswd.Text)
                {
                    await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("NewPasswordandConfirm", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                            FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    errorFlag = 1;
                }
                // A nonzero flag means an alert was already shown, so the method returns without
                // calling the server.
                if (errorFlag == 0)
                {
                    try
                    {
                        
                         // Only checks that the device reports internet access; the server itself
                         // may still be unreachable, which is why HttpRequestException is handled
                         // below.
                         if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                         {
                             // Sends the confirm field. It equals the new-password field at this
                             // point because the mismatch check has already passed.
                             LoginDtl = await objCommonDA.ResetPasswd(GlobalClass.Retailer_code, txtConfirmPasswd.Text);
                         }
                         else 
                         {
                             await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                    FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                             // Returning from inside the try still runs the outer finally, so the
                             // overlay is hidden and the button re-enabled.
                             return;
                         }
                         if (LoginDtl != null)
                         {
                             // Convert.ToString turns a null code into an empty string, so both a
                             // missing and a blank code count as a failed update.
                             if (string.IsNullOrWhiteSpace(Convert.ToString(LoginDtl.Obritia_retailer_cd)))
                             {
                                 await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Error", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                                                 FenraRen.Resx.AppResources.ResourceManager.GetString("Unabletoupdatepassword", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                                             FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                             }
                             else
                             {
                                 // Copies only the code, name and branch from the reply into a
                                 // fresh object.
                                 var retailer = new clsAuthenticate_Retailer
                          {
                              Obritia_retailer_cd = LoginDtl.Obritia_retailer_cd,
                              Retailer_nm = LoginDtl.Retailer_nm.ToString(),
                              BR_CD= LoginDtl.BR_CD
                 };
                                 myList.Add(retailer);
                                 // Overwrites the session-wide retailer identity with the values
                                 // the server returned, so later pages read these.
                                 GlobalClass.Retailer_code = retailer.Obritia_retailer_cd.ToString();
                                 GlobalClass.Retailer_name = retailer.Retailer_nm.ToString();
                                GlobalClass.Br_cd = retailer.BR_CD;
                                await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Notification", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("Passwordchangedsuccessfully", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                                             FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                                // Replacing MainPage makes MasterPage the root and discards this
                                // page, so there is no back navigation to it.
                                Application.Current.MainPage = new MasterPage();
                             }
                         }
                         else
                         {
                             await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Error", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("Unabletoupdatepassword", new System.Globalization.CultureInfo(App.LanguagePreference)),
                                                        FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                             errorFlag = 1;

                         }
                     }
                    catch (HttpRequestException)
                    {
                        // Network-level failures get the same connection alert as the offline case
                        // and are not logged.
                        await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Alert", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new System.Globalization.CultureInfo(App.LanguagePreference)),
                               FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    }
                    catch (Exception ex)
                    {
                        // Any other failure from the call or from handling its result is recorded
                        // through ErrorHandle with the current retailer code and then reported as
                        // a failed update.
                        ErrorHandle eh = new ErrorHandle();
                        eh.addError(ex.Source, ex.Message, "Error in frmResetForgetPasswd Class in btnChangePw_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code,"I");
                        await DisplayAlert(FenraRen.Resx.AppResources.ResourceManager.GetString("Error", new System.Globalization.CultureInfo(App.LanguagePreference)), FenraRen.Resx.AppResources.ResourceManager.GetString("Unabletoupdatepassword", new System.Globalization.CultureInfo(App.LanguagePreference)),
                               FenraRen.Resx.AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                    }
                }
                else
                    return;
            }
            catch (Exception)
            {
            }
             finally
            {
                // Runs on success, failure and the early returns alike. The overlay shown at the
                // start stays visible under every alert until this point.
                UserDialogs.Instance.HideLoading();           
                this.btnChangePw.IsEnabled =true;
                str = 0;
            }
        }
}
}
