/*
 * Code-behind for a page that lists new product launches and opens each item's video link. Every
 * time the page appears it shows a loading indicator, awaits the view model's fetch, and rebinds
 * the list to the view model's collection. Tapping a row's video label checks connectivity first,
 * then hands that row's URL to the system launcher.
 */
using System;
using FenraRen.Models;
using FenraRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchemeNewLaunchPage : ContentPage
    {
        /// <summary>
        /// Re-read from BindingContext on each access, so it is null whenever the context is not
        /// this view model; the load is then skipped.
        /// </summary>
        private SchemeNewLaunchViewModel m_viewModel => BindingContext as SchemeNewLaunchViewModel;

        public SchemeNewLaunchPage()
        {
            InitializeComponent(); 
           
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            UserDialogs.Instance.ShowLoading();
            if (m_viewModel != null)
            {
                await m_viewModel.Get_NPG_New_Launches();
                // Clearing first forces the ListView to re-render even if the fetch left the same
                // collection instance in place.
                freehitListView.ItemsSource = null;
                freehitListView.ItemsSource = m_viewModel.FreeHitSKUList;
            }
            UserDialogs.Instance.HideLoading();
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Label tappedLabel = (Label)sender;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Alert", "No Internet Available", "Ok");
            }
            else
            {
                // The label's BindingContext is its row item; null, empty or whitespace URLs make
                // the tap do nothing.
                if ((tappedLabel.BindingContext != null)&&(!String.IsNullOrWhiteSpace(((SCHEME_FREE_HIT_SKU)tappedLabel.BindingContext).VIDEO_URL)))
                {
                    if (Uri.TryCreate(Convert.ToString(((SCHEME_FREE_HIT_SKU)tappedLabel.BindingContext).VIDEO_URL), UriKind.Absolute, out Uri videoUri))
                    {
                        await Launcher.OpenAsync(videoUri);
                    }
                }
            }
        }
    }
}
