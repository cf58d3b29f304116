/*
 * Checks a typed code against the one handed to the constructor and, on a match, reports the
 * confirmation for the shared App.KYC_HDR_ID before returning to the root page. A loading
 * indicator is shown for the whole check and hidden on each exit path. The entry is limited to
 * four characters as the user types.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCConfirmOTPPage : ContentPage
    {
        string _otp = string.Empty;

        public KYCConfirmOTPPage(string mobileNo,string Otp)
        {
            InitializeComponent();
            _otp = Otp;
            // Shows only the last four characters when the number is longer than three; for
            // example "9876543210" becomes "XXXXXX3210", while "987" is shown whole.
            headerLbl.Text = "OTP sent to XXXXXX" + (mobileNo.Length > 3 ? mobileNo.Substring(mobileNo.Length - 4, 4) : mobileNo); 
        }

        #region Event
        private async void BtnConfirm_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (string.IsNullOrWhiteSpace(otpEntry.Text))
                {
                    await DisplayAlert("Alert", "OTP cannot be blank", "Ok");
                   
                    UserDialogs.Instance.HideLoading();
                    return;

                }
                else
                {
                    // Exact string comparison: a leading space or any other difference counts as a
                    // wrong code and clears the entry.
                    if (otpEntry.Text != _otp)
                    {
                        await DisplayAlert("Alert", "Please enter valid OTP", "Ok");
                        otpEntry.Text = string.Empty;
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                    else
                    {
                        var result = await new clsCommonDA().Confirmed_KYC_OTP(App.KYC_HDR_ID);

                        if (result.Output1 == "S")
                        {
                            // Cleared only on an "S" result; on any other result the header id is
                            // left as it was.
                            App.KYC_HDR_ID = string.Empty;

                            await DisplayAlert("Alert", "Your address details are sent to Contoso Appliances, Head Office for updation", "Ok");
                            await Navigation.PopToRootAsync();
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                        else
                        {
                            // Any result other than "S" has its Output1 text shown as the message.
                            await DisplayAlert("Alert", result.Output1, "Ok");
                            await Navigation.PopToRootAsync();
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                    }
                }

                

            }
            catch (Exception)
            {
                // Any exception from the dialogs, the service call or navigation ends here.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Unable to confirm KYC. Please try again.", "Ok");
            }


        }

        private async void OtpEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var maxIntegerLength = 4;
            var entry = (Entry)sender;
            if (entry.Text != null)
            {
                if (entry.Text.Length > maxIntegerLength)
                {
                    // Trims one character per change, so a fifth typed digit turns "12345" back
                    // into "1234".
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                }

                if (entry.Text.Contains("."))
                {
                    // Drops the last character, which is the dot when it was just typed.
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                }
                if (entry.Text.Contains("-"))
                {
                    await DisplayAlert("Alert", "Cannot enter negative QTY", "Ok");
                    // A minus sign clears the whole entry rather than just the sign.
                    entry.Text = string.Empty;
                }

            }
        }
        #endregion
    }
}
