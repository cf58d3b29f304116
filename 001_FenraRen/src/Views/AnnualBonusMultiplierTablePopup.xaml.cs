/*
 * Fetches the annual multipliers for the club given to the constructor each time the popup
 * appears, then shows the growth value and the first row's two columns; a tap closes the popup.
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
    public partial class AnnualBonusMultiplierTablePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public string retailerClub;
        clsCommonDA clsCommon = new clsCommonDA();
        clsMultipler Multiplers= new clsMultipler();
        public AnnualBonusMultiplierTablePopup(string club)
        {
            InitializeComponent();
            // Kept for OnAppearing, which passes it as the lookup key.
            retailerClub = club;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                Multiplers = await clsCommon.GetAnnualMultipliers(retailerClub);
                if (Multiplers != null)
                {
                    this.txtMinGrowth.Text = Multiplers.Growth;
                    // Only the first row is read; an empty row list throws here and ends in the
                    // alert below.
                    this.txtcolumn1.Text = Multiplers.multiplierRows[0].Column1;
                    this.txtcolumn2.Text = Multiplers.multiplierRows[0].Column2;

                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Unable to load the multiplier table. Please try again later.");
            }
            // Runs after both the success path and the handled failure, so the loading indicator
            // is hidden either way.
            UserDialogs.Instance.HideLoading();
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Passing true animates the close.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
