/*
 * Shows a confirmation popup for a chosen club and its target. The constructor sets the target
 * from the club code. Yes saves the preference through the view model in BindingContext, reloads
 * quarter targets into App state, sends "DataSubmitted", then replaces itself with the exit
 * screen. Back closes the popup and reopens the previous popup for that club.
 */
using FenraRen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoldScreen3Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string selectedTarget;
        public string selectedClub;

        /// <summary>
        /// Is null when BindingContext is not a BRILEREL3ClubViewModel, so both the save call and
        /// the target reload would then throw.
        /// </summary>
        private BRILEREL3ClubViewModel m_viewModel
        {
            get { return BindingContext as BRILEREL3ClubViewModel; }
        }

        public GoldScreen3Popup(string club)
        {
            InitializeComponent();
            selectedClub = club;
            // Any club other than "G" or "S" leaves selectedTarget null, and that null is passed
            // to the save call.
            if (selectedClub == "G")
            {
                this.selectedTarget = "GG"; 
            }else if (selectedClub == "S")
            {
                this.selectedTarget = " "; 
            }
        }

        async void OnYesButtonClicked(object sender, EventArgs e)//call service for save
        {
            #region call service for save
            var saveRetailerResponse = await m_viewModel.SaveRetailerClubPreference(selectedClub, selectedTarget);
            // The comparison includes literal quote characters, so it matches a response of S
            // wrapped in quotes.
            if (saveRetailerResponse == "\"S\"")
            {               
                await m_viewModel.GetQuaterTargets();
                App.QuaterTargets = m_viewModel.QuarterTargetsModel;
                App.SelectedTarget = selectedTarget;
                // Subscribers receive the saved target here; on failure they receive an empty
                // string instead.
                MessagingCenter.Send<GoldScreen3Popup, string>(this, "DataSubmitted", App.SelectedTarget);
                // The pop comes before the push, so the exit screen replaces this popup instead of
                // stacking on it.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ClubExitScreen(), true);
            }
            else
            {
                await DisplayAlert("Alert", "Unable to save", "Ok");
                MessagingCenter.Send<GoldScreen3Popup, string>(
    this, "DataSubmitted", string.Empty);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
          
            #endregion
        }

        async void OnBackButtonClicked(object sender, EventArgs e)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            // For club values other than "G" or "S" this only closes the popup.
            if (selectedClub == "G")
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance
                        .PushAsync(new ContinueWithGoldScreen2Popup(), true);
            }else if (selectedClub == "S") {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance
                        .PushAsync(new SilverScreen1Popup(), true);
            }
            
          
           
        }
    }
}
