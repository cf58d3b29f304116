/*
 * Loads the bound view model's quarterly gold targets and shows them, then sends the user onward
 * based on the selected radio option. When the popup appears, it shows a loading indicator, asks
 * the view model to fetch quarter targets if the device is online, and copies quarters 2, 3 and 4
 * plus a totals row into labels. Submit closes this popup and pushes either the gold or the
 * platinum third screen with "G". The remind-later handler closes it and sends a "DataSubmitted"
 * message.
 */
using Plugin.Settings;
using FenraRen.Models;
using FenraRen.Popups;
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContinueWithGoldScreen2Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Null whenever BindingContext is not a BRILEREL3ClubViewModel, so the loading path checks
        /// it before use.
        /// </summary>
        private BRILEREL3ClubViewModel m_viewModel => BindingContext as BRILEREL3ClubViewModel;
        public ContinueWithGoldScreen2Popup()
		{
            // Set before InitializeComponent, because the XAML with its radio buttons is built
            // there.
            Device.SetFlags(new List<string> { "RadioButton_Experimental" });
			InitializeComponent ();
		}
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                // With no view model or no internet access, nothing is fetched and the labels keep
                // their XAML values.
                if(m_viewModel != null && Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await m_viewModel.GetQuaterTargets();
                    await SetTargets();
                }    
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("Unable to load targets. Please try again.", "Alert", "Ok");
            }
            // Runs after both success and the caught failure, so the indicator is dismissed either
            // way.
            UserDialogs.Instance.HideLoading();
        }

        async Task SetTargets()
        {
            try
            {
                if (m_viewModel.RetailersQuarterWiseTargets != null)
                {
                    // Quarters are matched on the string QTR; a missing quarter gives null, so its
                    // year label is cleared and both targets read just "Rs.".
                    var q2 = this.m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "2");
                    txtYear2.Text = q2?.Yr;
                    txtQuarter2BaseTarget.Text = "Rs." + q2?.gold_growth;
                    txtQuarter2StretchTarget.Text = "Rs." + q2?.gold_strech;

                    var q3 = this.m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "3");
                    txtYear3.Text = q3?.Yr;
                    txtQuarter3BaseTarget.Text = "Rs." + q3?.gold_growth;
                    txtQuarter3StretchTarget.Text = "Rs." + q3?.gold_strech;

                    var q4 = this.m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "4");
                    txtYear4.Text = q4?.Yr;
                    txtQuarter4BaseTarget.Text = "Rs." + q4?.gold_growth;
                    txtQuarter4StretchTarget.Text = "Rs." + q4?.gold_strech;
                }

                // Checked separately from the quarter list, so totals can still show when the list
                // is null.
                if (this.m_viewModel.QuartersTotalRow != null)
                {
                    txtTotalBaseTarget.Text = "Rs." + m_viewModel.QuartersTotalRow.gold_growth;
                    txtTotalStretchTarget.Text = "Rs." + m_viewModel.QuartersTotalRow.gold_strech;
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void On25CheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Only the frame for the selected option stays visible.
            Frame25.IsVisible = true;
            Frame50.IsVisible = false;
        }

        private void On50CheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            Frame50.IsVisible = true;
            Frame25.IsVisible = false;
        }
        private void OnCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {

        }        

        private async void OnRemindLaterButtonClicked(object sender, EventArgs e)
        {
            // The popup is removed first, then the message goes out with an empty payload.
            await PopupNavigation.Instance.PopAsync(true);
            MessagingCenter.Send(this, "DataSubmitted", "");
        }

        private async void OnSubmitButtonClicked(object sender, EventArgs e)
        {
            // This popup is popped before the next is pushed, so it is replaced rather than left
            // underneath.
            if (radioButton25.IsChecked)
            {
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new GoldScreen3Popup("G"), true);
            }
            else if(radioButton50.IsChecked)
            {
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new PlatinumSchemeScreen3Popup("G"), true);
            }
            else
            {
                // With neither option checked, the popup stays open.
                await DisplayAlert("Alert", "Please select one target", "Ok");
            }
        }
    }
}
