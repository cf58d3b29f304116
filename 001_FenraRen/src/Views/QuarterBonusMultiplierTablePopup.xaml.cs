/*
 * Shows a popup holding a quarter bonus multiplier table for one retailer club. The constructor
 * stores the club, and OnAppearing fetches that club's multipliers and copies the growth value and
 * a two-by-two grid of cells into text fields. Tapping closes the popup.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace FenraRen.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuarterBonusMultiplierTablePopup : Rg.Plugins.Popup.Pages.PopupPage
	{	
		public string retailerClub;
		clsCommonDA clsCommon = new clsCommonDA();
		clsMultipler Multiplers = new clsMultipler();
		public QuarterBonusMultiplierTablePopup (string club)
		{
			InitializeComponent ();
			retailerClub = club;
		}


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
				Multiplers = await clsCommon.GetQuaterMultipliers(retailerClub);
                if (Multiplers != null)
                {
                    txtMinGrowth.Text = Multiplers.Growth;
                    // This expects at least two rows; fewer throws an index error, which is caught
                    // below and shown as an alert.
                    txtRow1Column1.Text = Multiplers.multiplierRows[0].Column1;
                    txtRow1Column2.Text = Multiplers.multiplierRows[0].Column2;
                    txtRow2Column1.Text = Multiplers.multiplierRows[1].Column1;
                    txtRow2Column2.Text = Multiplers.multiplierRows[1].Column2;
                }
            }
            catch(Exception ex)
            {
                UserDialogs.Instance.Alert(ex.Message, "Unable to load multiplier table", "OK");
            }
            // This runs whether the load succeeded or failed, so the loading indicator is hidden
            // in both cases.
            UserDialogs.Instance.HideLoading();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // This closes the topmost popup with animation.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
