/*
 * Asks the retailer a yes/no question in a popup and saves the answer. Clicking No needs a
 * confirmation first. Either answer is put in user_response, and SaveUserResponse then sends it
 * with GlobalClass.Retailer_code through clsCommonDA. The popup closes only when the update
 * reports success.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using FenraRen.Models;
using FenraRen.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BRILERELSchemePopup : PopupPage
    {
        public string user_response;
        clsCommonDA objCommonDA = new clsCommonDA();
        public BRILERELSchemePopup()
        {
            // The experimental flag must be set before InitializeComponent builds any RadioButton.
            Device.SetFlags(new[] { "RadioButton_Experimental" });
            InitializeComponent();
        }
        private async void SaveUserResponse()
        {
            if (!string.IsNullOrEmpty(user_response))
            {
                clsBRILEREL_Scheme_Details objBRILEREL_Scheme_Details = await objCommonDA.UPDATE_BRILERELScheme_DETAILS(GlobalClass.Retailer_code, user_response);

                // The status must equal "S" including its literal double quotes. A null result or
                // any other status leaves the popup open and shows no message.
                if (objBRILEREL_Scheme_Details != null && objBRILEREL_Scheme_Details.status == "\"S\"") // Success
                {
                    await DisplayAlert(" ", "Thanks for your input.", "OK");
                    await PopupNavigation.Instance.PopAsync();
                }
            }
        }
        private void OnYesButtonClicked(object sender, EventArgs e)
        {
            user_response = "Yes";
            // SaveUserResponse is async void and is not awaited, so the handler returns before the
            // update finishes.
            SaveUserResponse();
        }
        private async void OnNoButtonClicked(object sender, EventArgs e)
        {
            bool answer = await DisplayAlert("Alert!", "Are you sure?", "Ok", "Cancel");
            if (answer)
            {
                user_response = "No";
                SaveUserResponse();
            }
        }
    }
}
