/*
 * Shows the quarterly upgrade targets and records the retailer's choice. The view model comes from
 * BindingContext, which the XAML sets to a new BRILEREL3ClubViewModel. When the page appears and the
 * device is online, it fetches the targets and fills the labels for quarters 2 to 4 and the total.
 * Submit saves the preference and, on success, stores it in App, sends "DataSubmitted" and swaps
 * this popup for ClubExitScreen. Remind Later just closes the popup.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Plugin.Settings;
using Xamarin.Essentials;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradetoPlatinumPopup : PopupPage
    {
        /// <summary>
        /// Read from BindingContext on every access, so it is null whenever the context is not an
        /// BRILEREL3ClubViewModel.
        /// </summary>
        private BRILEREL3ClubViewModel m_viewModel
        {
            get { return BindingContext as BRILEREL3ClubViewModel; }
        }
        public UpgradetoPlatinumPopup()
        {
            InitializeComponent();

        }

        protected override async  void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    // When offline nothing is fetched and the labels stay empty, but the loading
                    // indicator is still hidden below.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        await m_viewModel.GetQuaterTargets();
                        await SetTargets();
                    }
                }
            }
            catch (Exception err)
            {
            }
            // This sits after the try/catch, so the indicator is hidden even if fetching or
            // filling threw.
            UserDialogs.Instance.HideLoading();
        }
        async System.Threading.Tasks.Task SetTargets()
        {
            try
            {
                //Q2
                if (m_viewModel.RetailersQuarterWiseTargets != null)
                {
                    // Each quarter is matched by its QTR string. If a quarter is absent, only
                    // its own labels stay blank.
                    var quarter2 = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "2");
                    if (quarter2 != null)
                    {
                        txtYear2.Text = quarter2.Yr;
                        // This is plain string concatenation, so a plat_strech of 50000 displays as
                        // "Rs.50000".
                        txtQuarter2Target.Text = "Rs." + quarter2.plat_strech;
                    }

                    //Q3
                    var quarter3 = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "3");
                    if (quarter3 != null)
                    {
                        txtYear3.Text = quarter3.Yr;
                        txtQuarter3Target.Text = "Rs." + quarter3.plat_strech;
                    }

                    //Q4
                    var quarter4 = m_viewModel.RetailersQuarterWiseTargets.FirstOrDefault(q => q.QTR == "4");
                    if (quarter4 != null)
                    {
                        txtYear4.Text = quarter4.Yr;
                        txtQuarter4Target.Text = "Rs." + quarter4.plat_strech;
                    }

                }

                // The total is filled independently of the quarter rows.
                if (m_viewModel.QuartersTotalRow != null)
                {
                    txtTotalTarget.Text = "Rs." + m_viewModel.QuartersTotalRow.plat_strech;
                }
            }
            catch(Exception ex)
            {
            }
 
        }
        async void OnRemindLaterButtonClicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // The payload is empty here, unlike the "PS" payload that Submit sends.
            MessagingCenter.Send(this, "DataSubmitted", "");
        }

        async void OnSubmitButtonClicked(object sender, EventArgs e)

        {
            var result = await m_viewModel.SaveRetailerClubPreference("P", "PS");
            // The result is compared with a literal that includes the quotes, so a bare S would
            // take the failure branch.
            if (result == "\"S\"")
            {
                // App state is set before the synchronous Send, so the stored values are already
                // in place when the message goes out.
                App.QuaterTargets = m_viewModel.QuarterTargetsModel;
				string data = App.SelectedTarget = "PS";
				MessagingCenter.Send(this, "DataSubmitted", data);
				// This popup is removed before ClubExitScreen is pushed, so the exit screen is not
				// stacked above it.
				await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ClubExitScreen(), true);

            }
            else
            {
                await this.DisplayAlert("Alert", "Unable to save", "Ok");
                MessagingCenter.Send(this, "DataSubmitted", "");
                UserDialogs.Instance.HideLoading();
                await PopupNavigation.Instance.PopAsync(true);

            }

        }

        void OnCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
        }
    }

}
