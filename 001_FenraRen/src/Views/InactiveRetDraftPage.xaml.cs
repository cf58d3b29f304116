/*
 * Shows an inactive-ret draft, with its generation date in a text field and its file path loaded
 * into a web view. The page chrome is set by a flag and by the platform. The OK button asks
 * clsCommonDA to save the draft detail and then pops the page off the navigation stack. The
 * loading indicator is hidden when construction ends and again after every save attempt.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InactiveRetDraftPage : ContentPage
    {
        bool _isMainMenu;
        public InactiveRetDraftPage(InactiveRetDraftModel draftModel, bool isMainMenu)
        {
            InitializeComponent();

            // When not opened from the main menu, the page hides the navigation bar and shows its
            // own title strip and OK button instead. From the main menu the bar is shown and both
            // are hidden.
            if (!isMainMenu)
            {

                NavigationPage.SetHasNavigationBar(this, false);
                OkBtn.IsVisible = true;
                titleStk.IsVisible = true;
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, true);
                OkBtn.IsVisible = false;
                titleStk.IsVisible = false;
            }
            // iOS gets a taller 100-unit title strip with the label at its bottom end, while other
            // platforms get 50 units with the label centred.
            if (Device.RuntimePlatform == Device.iOS)
            {
                titleStk.HeightRequest = 100;
                titleLbl.VerticalOptions = LayoutOptions.EndAndExpand;


            }
            else
            {
                titleStk.HeightRequest = 50;
                titleLbl.VerticalOptions = LayoutOptions.CenterAndExpand;
            }

            currDateTxt.Text = draftModel.Generation_Dt;

            draftWebView.Uri = draftModel.Draft_File_Path;
            
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// This constructor always hides the navigation bar but loads no draft, so the date field,
        /// web view and OK button keep their XAML defaults.
        /// </summary>
        public InactiveRetDraftPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == Device.iOS)
            {
                titleStk.HeightRequest = 100;
                titleLbl.VerticalOptions = LayoutOptions.EndAndExpand;


            }
            else
            {
                titleStk.HeightRequest = 50;
                titleLbl.VerticalOptions = LayoutOptions.CenterAndExpand;
            }
            UserDialogs.Instance.HideLoading();
        }

        private async void OkBtn_Clicked(object sender, EventArgs e)
        {

            try
            {
                UserDialogs.Instance.ShowLoading();
                var res = await new clsCommonDA().SaveInactiveRetDraftDetail();
                // The page is popped whether the save returns "Success" or any other string. Only
                // a thrown exception keeps the user here, with an error alert.
                if (res == "Success")
                {

                    await Navigation.PopAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }

            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Error", "The draft could not be saved. Please try again.", "OK");
            }
            finally
            {
                // This runs after both paths, so the indicator shown before the save is always
                // hidden, even when the catch has already hidden it.
                UserDialogs.Instance.HideLoading();

            }
           
            

        }
    }
}
