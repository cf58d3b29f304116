/*
 * Confirms a club choice by saving it with a target derived from the club, then on success
 * refreshes quarter targets into app-wide state, broadcasts the target and replaces itself with an
 * exit screen. The back button instead returns to the earlier screen for that club.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.ViewModels;
using Acr.UserDialogs;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;
using Rg.Plugins.Popup.Services;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatinumSchemeScreen3Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
		/// <summary>
		/// Null unless BindingContext is a BRILEREL3ClubViewModel, which the Yes handler requires.
		/// </summary>
		private BRILEREL3ClubViewModel m_viewModel => this.BindingContext as BRILEREL3ClubViewModel;
		public string selectedTarget;
		public string selectedClub;

		public PlatinumSchemeScreen3Popup (string club)
		{
			InitializeComponent ();

			selectedClub = club;
			// "P" gives target "PG", "G" gives "GS"; any other club leaves selectedTarget null.
			if (selectedClub == "P")
			{
                selectedTarget = "PG";
			}
			else if(selectedClub == "G")
			{
               selectedTarget = "GS";
			}
        }

		private async void OnYesButtonClicked(object sender, EventArgs e)
		{
            string retialerclubResult = await m_viewModel.SaveRetailerClubPreference(selectedClub, selectedTarget);

            // Only this exact quoted text counts as success.
            if( retialerclubResult == "\"S\"")
            {
                // Targets are fetched before copying to App.QuaterTargets, so DataSubmitted
                // listeners see fresh data.
                await m_viewModel.GetQuaterTargets();
                App.QuaterTargets = m_viewModel.QuarterTargetsModel;
				string message = App.SelectedTarget = selectedTarget;
                MessagingCenter.Send(this, "DataSubmitted", message);
                // Popping first lets the exit screen replace this popup.
                await PopupNavigation.Instance.PopAsync(true);
                await PopupNavigation.Instance.PushAsync(new ClubExitScreen(), true);
            }
            else
            {
                await DisplayAlert("Alert", "Unable to save", "Ok");
                // Listeners get an empty message on failure instead of a target.
                MessagingCenter.Send(this, "DataSubmitted", "");
                UserDialogs.Instance.HideLoading();
                await PopupNavigation.Instance.PopAsync(true);
            }
        }

		private async void OnBackButtonClicked(object sender, EventArgs e)
		{
			await PopupNavigation.Instance.PopAsync(true);

			// Other club values only pop, pushing nothing.
			if (selectedClub == "P")
			{
				await PopupNavigation.Instance.PushAsync(new PlatinumSchemeScreen2Popup(), true);
			}
			else if(selectedClub == "G")
			{
				await PopupNavigation.Instance.PushAsync(new ContinueWithGoldScreen2Popup(), true);
			}
		}
	}
}
