/*
 * Runs a two-step username and password recovery screen: the user enters a mobile number, requests
 * a one-time code, then enters that code to have credentials sent to them. buttonLogin_Clicked
 * sends the number and device id to get_otp_un_pw, keeps the reply in objForgetPw and shows the
 * code entry area when the reply has a number. buttonSubmit_Clicked depends on that stored reply:
 * it checks the typed code against it, confirms with the server using the reply's SR_NO, requests
 * the message and opens Login. txtMobile_TextChanged keeps the number field to at most ten digits.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Plugin.DeviceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.Resx;
using FenraRen.Services;
using FenraRen.Models;
using System.Globalization;
using Stream = System.IO.Stream;

namespace FenraRen
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class frmForgetUnPw : ContentPage
	{
		/// <summary>
		/// Data-access object used for all three server calls on this page: requesting the code,
		/// confirming it and sending the message.
		/// </summary>
		clsCommonDA objCommonDA = new clsCommonDA();
        /// <summary>
        /// Last reply from get_otp_un_pw. It stays null until a code request returns, and
        /// buttonSubmit_Clicked reads its first entry for both the OTP and SR_NO.
        /// </summary>
        List<clsForgetPw> objForgetPw;
        /// <summary>
        /// Allows only digits. Because of the star it also matches the empty string, so clearing
        /// the field is accepted.
        /// </summary>
        Regex objMobile = new Regex("^[0-9]*$");
        int str;
        public frmForgetUnPw()
        {
            this.InitializeComponent();
            // A single style object is assigned to both buttons, so a change made here applies to
            // both.
            Style buttonStyle = new Style(typeof(Button))
            {
                Setters = {
                        new Setter
                        {
                            Property = Button.FontSizeProperty,
                            Value = 14
                        },
                        new Setter
                        {
                            Property = Button.TextColorProperty,
                            Value = Color.White
                        },
                        new Setter
                        {
                            Property=Button.BackgroundColorProperty,
                            Value = Color.FromHex("#0075BE")
                        },
                        new Setter
                        {
                            Property=Button.VerticalOptionsProperty,
                            Value = LayoutOptions.CenterAndExpand
                        }
                    }
            };
            buttonLogin.Style = buttonStyle;
            buttonSubmit.Style = buttonStyle;
            // The number entry section starts out visible. stkOTP is shown only after a successful
            // code request.
            stkForget.IsVisible = true;
            imgForgot.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.ForgotImage1.jpg");
        }
        //On forget password click generating OTP
        private async void buttonLogin_Clicked(object sender, EventArgs e)
        {
                // The button is disabled before the first await so repeated taps cannot start
                // overlapping requests. The finally block turns it back on on every path,
                // including the early return.
                buttonLogin.IsEnabled = false;
                Analytics.TrackEvent("frmForgetUnPw buttonLogin_Clicked");
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                // An empty or whitespace-only number skips the server call and goes straight to
                // the warning in the else branch.
                if (!string.IsNullOrWhiteSpace(txtMobile.Text))
                {
                    try
                    {
                        // A return here still runs the outer finally, so the overlay is hidden and
                        // the button is re-enabled.
                        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)),
                              AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)),
                              AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        else
                        {
                            // The device identifier is sent along with the typed number. Each tap
                            // replaces objForgetPw, so after a resend only the newest reply is
                            // checked on submit.
                            objForgetPw = await objCommonDA.get_otp_un_pw(txtMobile.Text.ToString(), CrossDeviceInfo.Current.Id.ToString());
                        }
                        if (objForgetPw != null && objForgetPw.Count() > 0)
                        {
                            // An empty MOBILE_NO in the reply is handled like an unknown number: a
                            // warning is shown and the field is cleared.
                            if (objForgetPw[0].MOBILE_NO != "")
                            {
                                stkOTP.IsVisible = true;
                                // Only the last four characters of the returned number are shown.
                                // For example, "9876543210" appears as "3210". A number shorter
                                // than four characters makes Substring throw, and the general
                                // catch below shows the invalid-number warning.
                                await DisplayAlert("Notification", AppResources.ResourceManager.GetString("OTPhasbeensent", new CultureInfo(App.LanguagePreference)) + objForgetPw[0].MOBILE_NO.Substring(objForgetPw[0].MOBILE_NO.Length - 4, 4), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                // Another tap on this button repeats the whole request with the
                                // current field value.
                                buttonLogin.Text = "Resend OTP";
                            }
                            else
                            {
                                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterValidMobileNumber", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                txtMobile.Text = "";
                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterValidMobileNumber", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            txtMobile.Text = "";
                        }
                    }
                    catch (HttpRequestException)
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)),
                                         AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)),
                                          AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    }
                    catch (Exception ex)
                    {
                        ErrorHandle error = new ErrorHandle();
                        // The exception is logged together with the retailer code. The user then
                        // sees the invalid-number warning, not a separate error message.
                        error.addError(ex.Source, ex.Message, "Error in frmForgetUnPw Class in buttonLogin_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterValidMobileNumber", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseEnterValidMobileNumber", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }              
            }
            catch (Exception)
            {
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                buttonLogin.IsEnabled = true;
                str = 0;
            }
        }
        //Submit button Clicked after validating OTP
        private async void buttonSubmit_Clicked(object sender, EventArgs e)
        {  
                // The button is disabled while the check runs and re-enabled in finally, the same
                // pattern used by the code request handler.
                buttonSubmit.IsEnabled = false;
                Analytics.TrackEvent("frmForgetUnPw buttonSubmit_Clicked");
            
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                List<clsForgetPw> objResult =new List<clsForgetPw>();
                // Both fields must be filled. Otherwise the insufficient-details warning is shown
                // and no server call is made.
                if (!string.IsNullOrWhiteSpace(txtOTP.Text) && !string.IsNullOrWhiteSpace(txtMobile.Text))
                {
                        // The typed code must match the OTP from the last code request exactly, as
                        // text. If no code has been requested yet, objForgetPw is null and the
                        // invalid-OTP warning is shown.
                        if (objForgetPw != null && objForgetPw.Count > 0 && Convert.ToString(objForgetPw[0].OTP) == txtOTP.Text.ToString())
                        {
                            // SR_NO from the same reply identifies the request that the server
                            // confirms in the next call.
                            string reqid = Convert.ToString(objForgetPw[0].SR_NO);
                            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                            {
                                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)),
                                 AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)),
                                  AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                return;
                            }
                            else
                            {
                               // The number is read from the field again at this point, so it is
                               // the current field text that is sent, not the number used when the
                               // code was requested.
                               objResult = await objCommonDA.confirm_otp_un_pw(txtMobile.Text.ToString(), CrossDeviceInfo.Current.Id.ToString(),Convert.ToString(reqid));
                            }
                            // An empty or null confirmation ends the handler with no message,
                            // apart from the overlay closing.
                            if (objResult != null && objResult.Count > 0)
                            {
                                // Connectivity is checked again before the second call, because it
                                // may have dropped during the confirmation request.
                                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                                {
                                    await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)),
                                     AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)),
                                      AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                    return;
                                }
                                else
                                {
                                    list_of_data data_inperted = await objCommonDA.send_un_pw_msg(txtMobile.Text);
                                    await DisplayAlert(AppResources.ResourceManager.GetString("Confirmation", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Usernameandpassword", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                                    // Login is pushed onto the navigation stack on top of this
                                    // page; this page is not removed.
                                    await Navigation.PushAsync(new Login());
                                }
                            } 
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseentervalidOTP", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        }
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Insufficientdetails", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }
            }
            catch (HttpRequestException)
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)),
                                 AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)),
                                  AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (Exception ex)
            {
                ErrorHandle error = new ErrorHandle();
                // Other exceptions are only logged. No alert is shown for them, and the finally
                // block still resets the button.
                error.addError(ex.Source, ex.Message, "Error in frmForgetUnPw Class in buttonSubmit_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
                buttonSubmit.IsEnabled = true;
                str = 0;
            }               
        }
        /// <summary>
        /// Rejected input is handled by removing characters at the end of the text. Each assignment
        /// to Text raises this event again, so the handler keeps trimming until the text is all
        /// digits and no longer than ten characters.
        /// </summary>
        private void txtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            // When the text contains any non-digit, the last character is removed, whichever
            // character broke the pattern. For example, typing "98a" becomes "98".
            if (!objMobile.IsMatch(txtMobile.Text.ToString()))
            {
                txtMobile.Text = txtMobile.Text.Remove(txtMobile.Text.Length - 1);
            }
            // This cap keeps the number at ten digits. An eleventh digit that is typed is dropped
            // at once.
            if (txtMobile.Text.ToString().Length > 10)
            {
                txtMobile.Text = txtMobile.Text.Remove(txtMobile.Text.Length - 1);
            }
        }
    }
}
