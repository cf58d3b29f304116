/*
 * A page for accepting an e-declaration. On appearing, it loads declaration data and a scheme
 * list, then chooses which panel to show from the global enrollment status. The user flow runs in
 * order. Ticking the checkbox enables submit. Submit requests an OTP and stores the returned code
 * in the view model. Typing in the OTP entry enables confirm. Confirm compares the typed text with
 * that stored code, saves, and may reset the main page. AcceptBtn_Clicked is a separate path: it
 * saves through the view model and then pops the top popup.
 */
using Acr.UserDialogs;
using FenraRen.Services;
using FenraRen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OmniDeclarationPage : ContentPage
	{
        /// <summary>
        /// Casts BindingContext on each read, so this is null whenever the context is not an
        /// OmniDeclarationViewModel.
        /// </summary>
        OmniDeclarationViewModel m_viewModel => this.BindingContext as OmniDeclarationViewModel;
        public OmniDeclarationPage ()
		{
			InitializeComponent ();
            m_viewModel.IsAccepted = true;
            
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (m_viewModel != null)
            {
                // Clearing the checkbox on every appearance means the user must tick it again. If
                // the value actually changes, AcceptBtn_CheckedChanged also disables submit.
                acceptBtn.IsChecked = false;

                await m_viewModel.GetDeclarationData();
                m_viewModel.GetGSTSchemeList();
                // A null enrollment record hides both panels. A record with a blank STATUS changes
                // neither panel's visibility.
                if (GlobalClass.Retailer_Enrollment_data != null)
                {
                    if (!string.IsNullOrWhiteSpace(GlobalClass.Retailer_Enrollment_data.STATUS))
                    {
                        // "Y" shows the pending panel. Any other non-blank status shows the
                        // enrolled panel, and only the label text differs between "L" and the
                        // rest.
                        if (GlobalClass.Retailer_Enrollment_data.STATUS == "Y")
                        {
                            enrollPending.IsVisible = true;
                            enrolledDoc.IsVisible = false;
                        }
                        else
                        {
                            if (GlobalClass.Retailer_Enrollment_data.STATUS == "L")
                            {
                                enrolledLbl.Text = "You are not eligible for Omni channel E-declaration";
                            }
                            else
                            {
                                enrolledLbl.Text = "You have already accepted the E-Declaration";
                            }
                            
                            enrollPending.IsVisible = false;
                            enrolledDoc.IsVisible = true;
                        }
                    }
                }
                else
                {
                    enrollPending.IsVisible = false;
                    enrolledDoc.IsVisible = false;
                }
            }
        }

        private async void AcceptBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                string result = await m_viewModel.SaveOmniDeclarationData();
                // Only the exact string "S" counts as success. Any other value, including null or
                // blank, is shown to the user as-is.
                if (!string.IsNullOrWhiteSpace(result) && result == "S")
                {
                    await DisplayAlert("Alert", "You are successfully enrolled.", "Ok");
                }
                else
                {
                    await DisplayAlert("Alert", result, "Ok");
                }
                UserDialogs.Instance.HideLoading();
                // The popup is popped only after the alert is dismissed. On an exception, only the
                // loading indicator is hidden, with no alert and no pop.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
            }
            
        }

        private async void SubmitBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // The loading indicator is already shown at this point, so this early return must
                // hide it itself.
                if (!acceptBtn.IsChecked)
                {
                    await DisplayAlert("Alert", "You have to accept the declaration before proceeding.", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                //get otp for validation
                string dbResult = await new clsCommonDA().Save_BRILEREL_Omni_declaration_OTP();
                // For a result such as "S-1234", splitting on '-' gives "1234" at index 1, and
                // that becomes the code the user must type.
                if (dbResult.Contains("S-"))
                {
                    m_viewModel.DBOTP = dbResult.Split('-')[1];
                    await DisplayAlert("Alert", "An OTP has been sent to your registered mobile number. Please check", "Ok");

                    // Disabling both controls stops a second OTP request. With the checkbox
                    // locked, its CheckedChanged handler cannot re-enable submit.
                    submitBtn.IsEnabled = false;
                    acceptBtn.IsEnabled = false;
                }
                else
                {
                    await DisplayAlert("Alert", "Error while sending OTP. Please try again", "Ok");
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                await DisplayAlert("Alert", "Error while sending OTP. Please try again", "Ok");

                UserDialogs.Instance.HideLoading();
            }
        }

        private async void ConfirmOTPBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // This is a plain string comparison against the code stored by SubmitBtn_Clicked.
                // No server call happens here.
                if (m_viewModel.DBOTP != otpEntry.Text)
                {
                    await DisplayAlert("Alert", "Please enter valid OTP", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // This save goes straight through clsCommonDA rather than through the view model
                // used in AcceptBtn_Clicked.
                string result = await new clsCommonDA().SaveOmniDeclarationData();
                if (result == "S")
                {
                    await DisplayAlert("Alert", "You have successfully accepted the E-declaration", "Ok");
                    var navStack = Navigation.NavigationStack;
                    // Looks at the top of the navigation stack and swaps the whole main page for a
                    // new MasterPage unless a HomeView is already on top.
                    if (navStack[navStack.Count - 1].GetType() != typeof(HomeView))
                    {
                        Application.Current.MainPage = new MasterPage();
                    }
                }
                else
                {
                    await DisplayAlert("Alert", result, "Ok");
                }

                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
                await DisplayAlert("Alert", "Error while saving data", "Ok");

                UserDialogs.Instance.HideLoading();
            }
        }

        private void AcceptBtn_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Submit is enabled exactly while the checkbox is ticked.
            if (((CheckBox)sender).IsChecked)
            { 
                submitBtn.IsEnabled = true;
            }
            else
            {
                submitBtn.IsEnabled = false;
            }
        }

        private void OtpEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Confirm is enabled for any non-blank entry. Whitespace-only text leaves it disabled.
            if (!string.IsNullOrWhiteSpace(otpEntry.Text))
            {
                confirmOTPBtn.IsEnabled = true;
            }
            else
            {
                confirmOTPBtn.IsEnabled = false;
            }
        }

        private void Homebtn_Clicked(object sender, EventArgs e)
        {
            // Uses the same top-of-stack check as the successful confirm path.
            var navStack = Navigation.NavigationStack;
            if (navStack[navStack.Count - 1].GetType() != typeof(HomeView))
            {
                Application.Current.MainPage = new MasterPage();
            }
        }
    }
}
