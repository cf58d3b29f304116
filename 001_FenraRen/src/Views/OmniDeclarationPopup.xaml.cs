/*
 * Shows a popup where the user accepts a declaration, requests an OTP and then confirms it.
 * OnAppearing loads the declaration and scheme data through the view model and picks which panel
 * to show from the retailer's enrollment STATUS. Ticking the checkbox enables Submit, which asks
 * the server for an OTP and keeps it in the view model's DBOTP. Typing in the OTP entry enables
 * Confirm, which compares the entry with DBOTP before saving and closing the popup. A separate
 * accept handler saves through the view model, and Home and Close leave the popup.
 */
using FenraRen.Services;
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OmniDeclarationPopup
    {
        /// <summary>
        /// Reads BindingContext again on each access, so it is null whenever the context is not an
        /// OmniDeclarationViewModel.
        /// </summary>
        private OmniDeclarationViewModel m_viewModel => BindingContext as OmniDeclarationViewModel;
        public OmniDeclarationPopup()
        {
            InitializeComponent();
            m_viewModel.IsAccepted = true;
            CloseWhenBackgroundIsClicked = false;
            // Sizes the grid from the device screen: on an 800 by 400 screen the grid requests 640
            // high and 360 wide.
            mainGrid.HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.8;
            mainGrid.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.9;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (m_viewModel != null)
            {
                // Clears the checkbox on each appearance, so the user must tick it again before
                // Submit is enabled.
                acceptBtn.IsChecked = false;
                await m_viewModel.GetDeclarationData();
                m_viewModel.GetGSTSchemeList();
                if (GlobalClass.Retailer_Enrollment_data != null && !string.IsNullOrWhiteSpace(GlobalClass.Retailer_Enrollment_data.STATUS))
                {
                    // STATUS "Y" shows the enrollPending panel; any other non-blank value shows
                    // enrolledDoc. A null record or blank STATUS leaves both panels as they are.
                    if (GlobalClass.Retailer_Enrollment_data.STATUS == "Y")
                    {
                        enrollPending.IsVisible = true;
                        enrolledDoc.IsVisible = false;
                    }
                    else
                    {
                        enrollPending.IsVisible = false;
                        enrolledDoc.IsVisible = true;
                    }
                }

            }
        }

        private async void AcceptBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();

                var response = await m_viewModel.SaveOmniDeclarationData();
                // Only the exact string "S" counts as success; any other response is shown to the
                // user as the alert text.
                if (!string.IsNullOrWhiteSpace(response) && response == "S")
                {
                    await DisplayAlert("Alert", "You are successfully enrolled.", "Ok");
                }
                else
                {
                    await DisplayAlert("Alert", response, "Ok");
                }
                // The loading indicator is hidden before the popup closes, and the popup closes
                // whether or not the save succeeded.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Error while saving data", "Ok");
            }
        }

        private async void SubmitBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Checks the box again here even though unticking it also disables Submit.
                if (!acceptBtn.IsChecked)
                {
                    await DisplayAlert("Alert", "You have to accept the declaration before proceeding.", "Ok");
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    return;
                }
                var otpResponse = await new clsCommonDA().Save_BRILEREL_Omni_declaration_OTP();
                if (otpResponse.Contains("S-"))
                {
                    // Keeps the text after the first '-': a response of "S-4821" stores "4821" as
                    // the OTP to compare against.
                    m_viewModel.DBOTP = otpResponse.Split('-')[1];
                    await DisplayAlert("Alert", "An OTP has been sent to your registered mobile number. Please check", "Ok");
                    // Locking Submit and the checkbox stops a second request from replacing the
                    // stored OTP.
                    submitBtn.IsEnabled = false;
                    acceptBtn.IsEnabled = false;
                }
                else
                {
                    await DisplayAlert("Alert", "Error while sending OTP. Please try again", "Ok");
                }
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error while sending OTP. Please try again", "Ok");
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        private async void ConfirmOTPBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                // Compares strings exactly, so surrounding spaces in the entry make the OTP fail.
                if (m_viewModel.DBOTP != otpEntry.Text)
                {
                    await DisplayAlert("Alert", "Please enter valid OTP", "Ok");
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    return;
                }
                // This save goes through clsCommonDA, not through the view model's
                // SaveOmniDeclarationData.
                var response = await new clsCommonDA().SaveOmniDeclarationData();
                if (response == "S")
                {
                    await DisplayAlert("Alert", "You have successfully accepted the E-declaration", "Ok");
                    await PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    await DisplayAlert("Alert", response, "Ok");
                }
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error while saving data", "Ok");
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Keeps Submit enabled only while the declaration box is ticked.
        /// </summary>
        private void AcceptBtn_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked)
            {
                submitBtn.IsEnabled = true;
            }
            else
            {
                submitBtn.IsEnabled = false;
            }
        }

        /// <summary>
        /// Confirm is enabled only when the entry holds non-whitespace text.
        /// </summary>
        private void OtpEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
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
            var Stacklist = Navigation.NavigationStack;
            // Looks at the top page of the navigation stack; if that page is HomeView, nothing
            // happens.
            var page = Stacklist[Stacklist.Count - 1];
            if (page.GetType() != typeof(HomeView))
            {
                // Replacing MainPage discards the whole navigation stack and starts again from a
                // new MasterPage.
                Application.Current.MainPage = new MasterPage();
            }
        }

        private async void CloseBtn_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
