/*
 * Lets a retailer change their password by checking the current one with the server and then
 * sending the new one. The button handler first validates the three password fields on the device,
 * stopping at the first failure with a localized alert. It then re-authenticates using the
 * retailer code held in GlobalClass and the current password. It copies the returned identity into
 * GlobalClass and calls the reset service with the new password. On success it replaces the app's
 * root page with a fresh Login page, while a loading overlay spans the whole attempt.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using BRILEREL.JSONRootObjects;
using FenraRen.Resx;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class frmChangePassword : ContentPage
    {
        /// <summary>
        /// Holds the authentication result, reassigned by every click that reaches the server call.
        /// </summary>
        clsAuthenticate_Retailer LoginDtl = new clsAuthenticate_Retailer();
        /// <summary>
        /// Each successful authentication appends one copied user, and the list lives as long as
        /// the page.
        /// </summary>
        List<clsAuthenticate_Retailer> myList = new List<clsAuthenticate_Retailer>();
        /// <summary>
        /// One data-access object serves both the authentication call and the reset call.
        /// </summary>
        clsCommonDA objCommonDA = new clsCommonDA();
        public frmChangePassword()
        {
            InitializeComponent();
            // The style comes from the application resource dictionary, so "DefaultButton" must be
            // defined before this page is constructed.
            btnChangePw.Style = (Style)Application.Current.Resources["DefaultButton"];
        }

        private async void btnChangePw_Clicked(object sender, EventArgs e)
        {
            Analytics.TrackEvent("frmChangePassword btnChangePw_Clicked");
            var flgConcurrentLogon = 0;
            try
            {
                // The overlay stays up while alerts are awaited, and the finally block hides it on
                // every exit, including the early returns inside the try.
                UserDialogs.Instance.ShowLoading("Please Wait..");

                // The checks run in order and only the first failing one is reported. For example,
                // new "abc" with confirm "abd" passes the two emptiness checks and stops at the
                // mismatch check. Whitespace-only input counts as empty.
                if (string.IsNullOrWhiteSpace(txtNewPasswd.Text))
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Pleaseenternewpassword", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    flgConcurrentLogon = 1;
                    return;
                }
                else if (string.IsNullOrWhiteSpace(txtConfirmPasswd.Text))
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("ReEnterNewPassword", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    flgConcurrentLogon = 1;
                    return;
                }
                else if (txtNewPasswd.Text != txtConfirmPasswd.Text)
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("NewPasswordandConfirm", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    flgConcurrentLogon = 1;
                    return;
                }
                else if (txtNewPasswd.Text == txtPasswd.Text)
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Existingpasswordnewpassword", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    flgConcurrentLogon = 1;
                    return;
                }

                // Reached only when every local check passed, because each failing branch returns
                // before this point.
                if (flgConcurrentLogon == 0)
                {

                    // Connectivity is checked before each server call. Being offline gives the
                    // same message as an HTTP failure, without any request being sent.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        // The current password is verified here by the server against the retailer
                        // code stored globally, and no local check is made on it beyond the
                        // comparison above.
                        LoginDtl = await objCommonDA.GET_AUTHENTICATE_RETAILER(GlobalClass.PasswordChangeRetailerCode, txtPasswd.Text);
                    }
                    else
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        return;
                    }

                    if (LoginDtl != null)
                    {
                        // A returned object with a blank retailer code is treated the same as a
                        // failed login.
                        if (string.IsNullOrWhiteSpace(Convert.ToString(LoginDtl.Obritia_retailer_cd)))
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseenterValidUserName", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        // If the returned name is null, its ToString call throws. That exception
                        // falls to the general catch, which logs it without showing the user an
                        // alert.
                        clsAuthenticate_Retailer loginUser = new clsAuthenticate_Retailer
                        {
                            Obritia_retailer_cd = LoginDtl.Obritia_retailer_cd.ToString(),
                            Retailer_nm = LoginDtl.Retailer_nm.ToString(),
                            BR_CD = LoginDtl.BR_CD
                        };

                        myList.Add(loginUser);
                        // The retailer code, name and branch code become global state that the
                        // rest of the app reads after login.
                        GlobalClass.Retailer_code = loginUser.Obritia_retailer_cd.ToString();
                        GlobalClass.Retailer_name = loginUser.Retailer_nm.ToString();
                        GlobalClass.Br_cd = loginUser.BR_CD;

                        clsAuthenticate_Retailer objRetailer = new clsAuthenticate_Retailer();
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            // The confirm text is sent, which equals the new password by the
                            // earlier check. The success alert follows whenever this call
                            // completes without throwing.
                            await objCommonDA.ResetPasswd(GlobalClass.PasswordChangeRetailerCode, txtConfirmPasswd.Text);
                        }
                        else
                        {
                            await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                            return;
                        }
                        await DisplayAlert(AppResources.ResourceManager.GetString("Notification", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("Passowrdchangedsuccessfully", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        // Replacing MainPage discards the whole navigation stack, so the user must
                        // sign in again with the new password.
                        Application.Current.MainPage = new NavigationPage(new Login());
                    }
                    else
                    {
                        // A null authentication result gets the same message as a blank retailer
                        // code.
                        await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("PleaseenterValidUserName", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                        flgConcurrentLogon = 1;
                        return;
                    }
                }
            }
            catch (HttpRequestException hre)
            {
                // An HTTP failure from either server call ends up here and shows the connection
                // message.
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (Exception ex)
            {
                ErrorHandle objerrorhandle = new ErrorHandle();
                // Any other exception is logged with the retailer code and the "I" marker, and no
                // alert is shown.
                objerrorhandle.addError(ex.Source, ex.Message, "Error in Change Password btnChangePw_Clicked Method", ex.HResult, null, GlobalClass.PasswordChangeRetailerCode, "I");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
