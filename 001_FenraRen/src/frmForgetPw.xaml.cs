/*
 * Runs a two-step forgot-password screen: the user enters a username and requests a one-time code,
 * then enters that code to reach the password reset page. buttonLogin_Clicked sends the username
 * and device id to clsCommonDA.Forget_Pw_OTP, and keeps the returned records in objForgetPw and
 * the username in otpUserName. The submit handlers compare the typed code with objForgetPw[0].OTP
 * on the device. On a match they confirm with confirm_Forget_Pw_OTP using those same stored
 * values, so the request step has to succeed first. Each handler checks connectivity before
 * calling the server and hides the loading overlay in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using FenraRen.Models;
using FenraRen.Services;
using Plugin.DeviceInfo;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using System.Globalization;

namespace FenraRen
{
    public partial class frmForgetPw : ContentPage
    {
        clsCommonDA objCommonDA = new clsCommonDA();
        /// <summary>
        /// Records from the last successful OTP request. The submit handlers read the expected code
        /// and SR_NO from its first entry.
        /// </summary>
        List<clsForgetPw> objForgetPw;
        int str;
        /// <summary>
        /// Username the current OTP was issued for. Confirmation uses this value, not the text box,
        /// so editing the username field after the code is sent does not change which account is
        /// confirmed.
        /// </summary>
        string otpUserName;
        public frmForgetPw()
        {
            InitializeComponent();
            // One style instance is built in code and shared by both buttons: white 14-point text
            // on a blue background, centred vertically.
            var buttonStyle = new Xamarin.Forms.Style(typeof(Button))
            {
                Setters = {
                 new Setter {  Property = Button.FontSizeProperty,Value=14 },
                   new Setter {  Property = Button.TextColorProperty,Value=Color.White },
                    new Setter {  Property = Button.BackgroundColorProperty, Value = Color.FromHex("#0075BE") },
                      new Setter {  Property = Button.VerticalOptionsProperty,Value=LayoutOptions.CenterAndExpand  }
                }
            };
            this.buttonLogin.Style = buttonStyle;
            this.buttonSubmit.Style = buttonStyle;
            // Only the username panel is made visible here; stkOTP is shown once a code has been
            // sent.
            stkForget.IsVisible = true;
            // The image is loaded from an embedded resource, so this string must match the
            // assembly's manifest resource name exactly.
            this.imgForgot.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.ForgotImage1.jpg");

        }

        private async void buttonLogin_Clicked(object sender, EventArgs e)
        {
            Analytics.TrackEvent("frmForgetPw buttonLogin_Clicked");

            try
            {
                // The overlay stays up across every await below and is removed only in the finally
                // block, which also runs on each early return.
                UserDialogs.Instance.ShowLoading("Please Wait..");
                if (!string.IsNullOrWhiteSpace(txtUserName.Text))
                {
                    try
                    {
                        // Connectivity is checked before the request; when offline the method
                        // returns without touching objForgetPw or otpUserName.
                        if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                        {
                            string requestedUser = txtUserName.Text.ToString();
                            objForgetPw = await objCommonDA.Forget_Pw_OTP(requestedUser, CrossDeviceInfo.Current.Id.ToString());
                            // The username is saved only after the request returns without
                            // throwing, so it stays tied to the records just stored in
                            // objForgetPw.
                            otpUserName = requestedUser;
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        
                        // A null or empty result is treated as an unknown username: the field is
                        // cleared and the OTP panel stays hidden.
                        if (objForgetPw != null && objForgetPw.Count() > 0)
                        {
                             stkOTP.IsVisible = true;
                                     // After the first send this same button acts as resend. It
                                     // repeats the request and replaces objForgetPw and
                                     // otpUserName with the new result.
                                     buttonLogin.Text = Resx.AppResources.ResourceManager.GetString("ResendOTP", new CultureInfo(App.LanguagePreference));
                            // Only the last four characters of the mobile number are shown; for
                            // "9876543210" the start index is 10 - 4 = 6, giving "3210". A number
                            // shorter than four characters throws here and is handled by the
                            // general catch below.
                            await DisplayAlert("Notification", Resx.AppResources.ResourceManager.GetString("OTPhasbeensent", new CultureInfo(App.LanguagePreference)) + objForgetPw[0].MOBILE_NO.Substring((objForgetPw[0].MOBILE_NO.Length - 4), 4), "OK");

                        }
                        else
                        {
                            await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("Pleaseentervalidusername", new CultureInfo(App.LanguagePreference)), "OK");
                            txtUserName.Text = "";
                            return;
                        }
                    }
                    catch (System.Net.Http.HttpRequestException httpex)
                    {
                        await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged first. Connectivity is then re-checked to choose
                        // between the server message and the invalid-username message.
                        ErrorHandle objErs = new ErrorHandle();
                        objErs.addError(ex.Source, ex.Message, "Error in Get OTP Button Event", ex.HResult, null, null, "I");
                        if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                        {
                            await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                        }
                        await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("Pleaseentervalidusername", new CultureInfo(App.LanguagePreference)), "OK");
                        return;
                    }
                }
                else
                {
                    await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("Pleaseentervalidusername", new CultureInfo(App.LanguagePreference)), "OK");
                    return;
                }
            }
            catch (Exception ex) { return; }
            finally
            {
                UserDialogs.Instance.HideLoading();
                         str = 0;
                 buttonLogin.IsEnabled = true;

            }
        }

        private async void buttonSubmit_Clicked(object sender, EventArgs e)
        {
            Analytics.TrackEvent("frmForgetPw buttonSubmit_Clicked");
            // The button stays disabled for the whole handler, including the awaited server call,
            // and is re-enabled in finally.
            buttonSubmit.IsEnabled = false;
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                List<clsForgetPw> objLst = new List<clsForgetPw>();

                // Both the OTP and the username field must be non-blank; otherwise only the
                // invalid-OTP message is shown.
                if (!string.IsNullOrWhiteSpace(txtOTP.Text) && !string.IsNullOrWhiteSpace(txtUserName.Text))
                {
                    // Exact ordinal string comparison with no trimming, so a typed " 1234" does
                    // not match an expected "1234".
                    if (Convert.ToString(objForgetPw[0].OTP) == txtOTP.Text.ToString())
                    {
                        // SR_NO from the first returned record is passed as the third argument of
                        // the confirmation call.
                        string outletid = Convert.ToString(objForgetPw[0].SR_NO);

                        if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                        {
                            objLst = await objCommonDA.confirm_Forget_Pw_OTP(otpUserName, CrossDeviceInfo.Current.Id.ToString(), Convert.ToString(outletid));
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        // A null or empty confirmation result shows no message; the user simply
                        // stays on this page.
                        if (objLst != null && objLst.Count > 0)
                        {
                            // The confirmed username is handed over through this shared static,
                            // set before the reset page is created and pushed.
                            GlobalClass.Retailer_code = otpUserName;
                            await Navigation.PushAsync(new frmResetForgetPasswd());

                        }
                    }
                    else
                    {
                        await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("PleaseentervalidOTP", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                    }
                }
                else
                {
                    await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("PleaseentervalidOTP", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                }
            }
            catch (System.Net.Http.HttpRequestException httpex)
            {
                // As in the request handler, an HTTP failure is shown as being unable to reach the
                // server.
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
            }
            catch (Exception ex)
            {
                ErrorHandle objErs = new ErrorHandle();
                // Other exceptions are only logged, with the typed username attached, and no alert
                // is shown.
                objErs.addError(ex.Source, ex.Message, "Error in frmForgetPw Class in buttonSubmit_Clicked Method", ex.HResult, null, Convert.ToString(txtUserName.Text), "I");
            }
            finally
            {
                 UserDialogs.Instance.HideLoading();
                         str = 0;
                 buttonSubmit.IsEnabled = true;

            }
        }

    

         /// <summary>
         /// Runs the same flow as buttonSubmit_Clicked, with its own analytics event name and
         /// error-log label.
         /// </summary>
         private async void buttonSubmit_Clicked_1(object sender, EventArgs e)
         {
            buttonSubmit.IsEnabled = false;
            Analytics.TrackEvent("frmForgetPw buttonSubmit_Clicked_1");
            try
            {
                 UserDialogs.Instance.ShowLoading("Please Wait..");
                List<clsForgetPw> objLst = new List<clsForgetPw>();
               
                if (!string.IsNullOrWhiteSpace(txtOTP.Text) && !string.IsNullOrWhiteSpace(txtUserName.Text))
                {
                    // This comparison depends on objForgetPw already holding a record from a
                    // successful OTP request, just like the first submit handler.
                    if (Convert.ToString(objForgetPw[0].OTP) == txtOTP.Text.ToString())
                    {
                        string outletid = Convert.ToString(objForgetPw[0].SR_NO);
                        if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                        {
                            objLst = await objCommonDA.confirm_Forget_Pw_OTP(otpUserName, CrossDeviceInfo.Current.Id.ToString(), Convert.ToString(outletid));
                        }
                        else
                        {
                            await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }

                        if (objLst != null && objLst.Count > 0)
                        {
                            GlobalClass.Retailer_code = otpUserName;
                            await Navigation.PushAsync(new frmResetForgetPasswd());

                        }
                    }
                    else
                    {
                        await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("PleaseentervalidOTP", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                    }
                }
                else
                {
                    await DisplayAlert("Warning", Resx.AppResources.ResourceManager.GetString("PleaseentervalidOTP", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
                }
            }
            catch (System.Net.Http.HttpRequestException httpex)
            {
                await DisplayAlert(Resx.AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), Resx.AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference))); return;
            }
            catch (Exception ex)
            {
                ErrorHandle objErs = new ErrorHandle();
                objErs.addError(ex.Source, ex.Message, "Error in frmForgetPw Class in buttonSubmit_Clicked_1 Method", ex.HResult, null, Convert.ToString(txtUserName.Text), "I");
            }
            finally
            {
                 UserDialogs.Instance.HideLoading();
                         str = 0;
               buttonSubmit.IsEnabled = true;

            }
        }

        

        private void BtnSubmit_Clicked(object sender, EventArgs e)
        {
        }
    }
}
