/*
 * Loads this member's quarter targets through the BRILEREL3ClubViewModel binding context and fills the
 * labels for quarters 2, 3 and 4 and the total. OnAppearing fetches the data only when a view
 * model is present and the device has internet, then SetTargets writes each row's Yr and
 * gold_strech into the labels. Both buttons send a DataSubmitted message and close the popup.
 * Submit sends GS only after a successful save, and then opens ClubExitScreen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using FenraRen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradetoGoldPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// This reads BindingContext on every access, so it is null whenever the context is not an
        /// BRILEREL3ClubViewModel.
        /// </summary>
        FenraRen.ViewModels.BRILEREL3ClubViewModel m_viewModel => BindingContext as FenraRen.ViewModels.BRILEREL3ClubViewModel;
        public UpgradetoGoldPopup()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null &&
                    Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // SetTargets reads lists held on the view model, so it must run after this
                    // fetch.
                    await m_viewModel.GetQuaterTargets();
                    await SetTargets();
                }
            }
            catch (System.Exception)
            {

            }
            UserDialogs.Instance.HideLoading();
        }

        private async Task SetTargets()
        {
            try
            {
                if (m_viewModel.RetailersQuarterWiseTargets != null)
                {
                    // Rows are matched by their QTR string. For example, the row with QTR "3"
                    // fills txtYear3 and txtQuarter3Target, which the layout labels Oct-Dec.
                    clsRetailersQuarterWiseTarget q2data = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "2");
                    if (q2data != null)
                    {
                        txtYear2.Text = q2data.Yr;
                        txtQuarter2Target.Text = "Rs." + q2data.gold_strech;
                    }

                    clsRetailersQuarterWiseTarget q3data = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "3");
                    if (q3data != null)
                    {
                        txtYear3.Text = q3data.Yr;
                        txtQuarter3Target.Text = "Rs." + q3data.gold_strech;
                    }

                    clsRetailersQuarterWiseTarget q4data = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "4");
                    if (q4data != null)
                    {
                        txtYear4.Text = q4data.Yr;
                        txtQuarter4Target.Text = "Rs." + q4data.gold_strech;
                    }
                }


                // The total is checked apart from the quarter list, so it is still shown when that
                // list is null.
                if (m_viewModel.QuartersTotalRow != null)
                {
                    txtTotalTarget.Text = "Rs." + m_viewModel.QuartersTotalRow.gold_strech;
                }
            }
            catch (System.Exception exceptionObj)
            {

            }
        }

        private async void OnRemindLaterButtonClicked(object sender, EventArgs e)
        {
            // This is the same message Submit sends, but with an empty payload, so subscribers
            // tell the outcomes apart by the string.
            MessagingCenter.Send<UpgradetoGoldPopup, string>(this, "DataSubmitted", "");
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        private async void OnSubmitButtonClicked(object sender, EventArgs e)
        {

            // A reply counts as saved only if it equals S wrapped in double quotes. Any other
            // reply takes the alert branch.
            if (await m_viewModel.SaveRetailerClubPreference("G", "GS") == "\"S\"")
            {
                App.QuaterTargets = m_viewModel.QuarterTargetsModel;
                string finaldata = App.SelectedTarget = "GS";
                MessagingCenter.Send<UpgradetoGoldPopup, string>(this, "DataSubmitted", finaldata);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                // The popup is popped first, so ClubExitScreen takes its place on the popup stack.
                await PopupNavigation.Instance.PushAsync(new ClubExitScreen(), true);
            }
            else
            {
                await DisplayAlert("Alert", "Unable to save", "Ok");
                MessagingCenter.Send<UpgradetoGoldPopup, string>(this, "DataSubmitted", "");
                UserDialogs.Instance.HideLoading();
                await PopupNavigation.Instance.PopAsync(true);
            }
        }
    }
}
