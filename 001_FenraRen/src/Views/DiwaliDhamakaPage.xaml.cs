/*
 * Each time the page appears, it fetches the offer details for GlobalClass.Retailer_code, fills
 * the PIN and link labels, and keeps the link in uri so that tapping the link label opens it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FenraRen.Models;
using FenraRen.Services;

namespace FenraRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiwaliDhamakaPage : ContentPage
	{
        clsDiwaliDhamkaDetails diwaliDhamkaDetails;
        /// <summary>
        /// Set only by GetDataAsync; GoToUrl reads it.
        /// </summary>
        string uri;
        public DiwaliDhamakaPage ()
		{
			InitializeComponent ();
		}

        async Task GetDataAsync()
        {
            diwaliDhamkaDetails = await new clsCommonDA().GET_DIWALI_DHAMAKA_DETAILS(GlobalClass.Retailer_code);

            // If no details come back, the labels keep their previous text.
            if(diwaliDhamkaDetails != null)
            {
                DiwaliDhamakaPin.Text = diwaliDhamkaDetails.PIN;
                uri = diwaliDhamkaDetails.URL;
                DiwaliDhamakaUrl.Text = uri;

            }

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so the offer is fetched again each time the page is
            // shown.
            try
            {
                await GetDataAsync();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "OK");
            }
        }

        [System.Obsolete]
        void GoToUrl(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri(uri));
        }
    }
}
