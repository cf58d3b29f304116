using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RangeAndFrequencyBonusMultiplierTablePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Club key passed to both multiplier fetches; it is set by the constructor before
        /// OnAppearing runs.
        /// </summary>
        public string retailerClub;
        Services.clsCommonDA clsCommon = new Services.clsCommonDA();
        /// <summary>
        /// Each table starts as an empty instance and is replaced by the fetch result, which may be
        /// null.
        /// </summary>
        Models.clsMultipler RangeMultiplers = new Models.clsMultipler();
        Models.clsMultipler FrequncyMultiplers = new Models.clsMultipler();
        public RangeAndFrequencyBonusMultiplierTablePopup(string club)
        {
            InitializeComponent();
            retailerClub = club;
        }
        /// <summary>
        /// Loads the range table and then the frequency table, each in its own try block, so a
        /// failure in the first still lets the second load and fill its labels.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                RangeMultiplers = await clsCommon.GetRangeMultipler(retailerClub);
                // A null result leaves the labels unchanged and shows no alert.
                if (RangeMultiplers != null)
                {
                    // Needs at least three rows. With fewer rows, or a null row list, the
                    // exception goes to the catch below, and any labels already set keep their new
                    // text.
                    txtRangeRow1Column1.Text = RangeMultiplers.multiplierRows[0].Column1;
                    txtRangeRow1Column2.Text = RangeMultiplers.multiplierRows[0].Column2;
                    txtRangeRow2Column1.Text = RangeMultiplers.multiplierRows[1].Column1;
                    txtRangeRow2Column2.Text = RangeMultiplers.multiplierRows[1].Column2;
                    txtRangeRow3Column1.Text = RangeMultiplers.multiplierRows[2].Column1;
                    txtRangeRow3Column2.Text = RangeMultiplers.multiplierRows[2].Column2;
                }
            }
            catch (Exception)
            {
                // Catches every exception from the fetch or the label writes, so the frequency
                // load below still runs.
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load the range multiplier table.");
            }
            try
            {
                FrequncyMultiplers = await clsCommon.GetFrequencyMultipler(retailerClub);
                if (FrequncyMultiplers != null)
                {
                    txtFreqRow1Column1.Text = FrequncyMultiplers.multiplierRows[0].Column1;
                    txtFreqRow1Column2.Text = FrequncyMultiplers.multiplierRows[0].Column2;
                    txtFreqRow2Column1.Text = FrequncyMultiplers.multiplierRows[1].Column1;
                    txtFreqRow2Column2.Text = FrequncyMultiplers.multiplierRows[1].Column2;
                    txtFreqRow3Column1.Text = FrequncyMultiplers.multiplierRows[2].Column1;
                    txtFreqRow3Column2.Text = FrequncyMultiplers.multiplierRows[2].Column2;
                }
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load the frequency multiplier table.");
            }
            // Reached whether or not either load failed, so the loading indicator is hidden on
            // every path through this method.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Closes the topmost popup with animation.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
