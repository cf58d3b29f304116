/*
 * A popup that loads quarter-wise platinum targets through the view model taken from
 * BindingContext and shows them for quarters 2 to 4 plus a total row. Loading runs on every
 * appearance, only when the view model is present and the device has internet access. On submit,
 * the first radio option replaces this popup with PlatinumSchemeScreen3Popup. The second saves the
 * preference, then stores the targets on App, broadcasts "DataSubmitted" and opens ClubExitScreen.
 */
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatinumSchemeScreen2Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Re-evaluated on each access; the cast yields null when BindingContext is unset or of
        /// another type, and OnAppearing then skips loading.
        /// </summary>
        private BRILEREL3ClubViewModel m_viewModel => this.BindingContext as BRILEREL3ClubViewModel;
        public PlatinumSchemeScreen2Popup()
        {
            // Enable RadioButton control
            Device.SetFlags(new string[] { "RadioButton_Experimental" });
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The indicator is hidden after the try/catch on every path, so the catch hides it
                // twice before its alert.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    // When offline, nothing is fetched and no alert is shown, so the labels keep
                    // their XAML values.
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                    {
                        // SetTargets reads RetailersQuarterWiseTargets and QuartersTotalRow, so it
                        // is awaited only after this fetch finishes.
                        await m_viewModel.GetQuaterTargets();
                        await SetTargets();
                    }
                }
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await this.DisplayAlert("Alert", "Unable to load targets", "Ok");

            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }

        private async Task SetTargets()
        {
            // Filter the QTR values and set the corresponding labels
            try
            {
                if (m_viewModel.RetailersQuarterWiseTargets != null)
                {
                    // QTR is compared as a string, and the first match wins. If no row has QTR
                    // "2", quarterTwo is null, the year label is cleared and both targets read
                    // just "Rs.".
                    var quarterTwo = m_viewModel.RetailersQuarterWiseTargets
                                        .FirstOrDefault(q => q.QTR == "2");
                    txtYear2.Text = quarterTwo?.Yr;
                    txtQuarter2BaseTarget.Text = $"Rs.{quarterTwo?.plat_growth}";
                    txtQuarter2StretchTarget.Text = $"Rs.{quarterTwo?.plat_strech}";

                    var quarterThree = m_viewModel.RetailersQuarterWiseTargets
                                        .FirstOrDefault(q => q.QTR == "3");
                    txtYear3.Text = quarterThree?.Yr;
                    txtQuarter3BaseTarget.Text = $"Rs.{quarterThree?.plat_growth}";
                    txtQuarter3StretchTarget.Text = $"Rs.{quarterThree?.plat_strech}";

                    var quarterFour = m_viewModel.RetailersQuarterWiseTargets
                                        .FirstOrDefault(q => q.QTR == "4");
                    txtYear4.Text = quarterFour?.Yr;
                    txtQuarter4BaseTarget.Text = $"Rs.{quarterFour?.plat_growth}";
                    txtQuarter4StretchTarget.Text = $"Rs.{quarterFour?.plat_strech}";
                    
                }
                if (m_viewModel.QuartersTotalRow != null)
                {
                    txtTotalBaseTarget.Text = $"Rs.{m_viewModel.QuartersTotalRow.plat_growth}";
                    txtTotalStretchTarget.Text = $"Rs.{m_viewModel.QuartersTotalRow.plat_strech}";
                }
            }
            catch (Exception ex)
            {
                // Rethrowing hands the error to the catch in OnAppearing, which shows "Unable to
                // load targets".
                throw;
                
            }
        }

        private async void OnRemindLaterButtonClicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            // Sends an empty payload, the same message the failed-save path sends.
            MessagingCenter.Send(this, "DataSubmitted", "");
        }

        public async void OnSubmitButtonClicked(object sender, EventArgs e)
        {
            // IsChecked is compared with true, so only a checked option counts.
            if (radioButton25.IsChecked == true)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PlatinumSchemeScreen3Popup("P"));
            }
            else if (radioButton50.IsChecked == true)
            {

                var result = await m_viewModel.SaveRetailerClubPreference("P", "PS");
                // The result must equal S wrapped in double-quote characters; any other value,
                // including unquoted S, takes the failure branch.
                if (result == "\"S\"")
                {
                    App.QuaterTargets = m_viewModel.QuarterTargetsModel;
                    // The chained assignment sets App.SelectedTarget and the message payload to
                    // the same "PS".
                    string data = App.SelectedTarget = "PS";
                    MessagingCenter.Send(this, "DataSubmitted", data);
                    // The message is sent before this popup is popped and the exit screen is
                    // pushed.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ClubExitScreen());

                }
                else
                {
                    await this.DisplayAlert("Alert", "Unable to save", "Ok");
                    MessagingCenter.Send(this, "DataSubmitted", "");
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            else
            {
                await this.DisplayAlert("Alert", "Please select one target", "Ok");
            }
        }

        /// <summary>
        /// These handlers run on any checked change, including unchecking, and always show their
        /// own frame while hiding the other.
        /// </summary>
        private void On25CheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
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
    }
}
