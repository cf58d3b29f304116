/*
 * Popup page whose Okay button swaps itself for the next scheme popup, while its info taps stack
 * multiplier-table popups above it on the shared popup navigation stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlatinumSchemePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PlatinumSchemePopup()
        {
            // The experimental flag is set before InitializeComponent so that an Expander in the
            // XAML can be built without Xamarin.Forms rejecting it as an unenabled experimental
            // feature.
            Device.SetFlags(new[]{"Expander_Experimental"});
            InitializeComponent();
        }
        async void OnOkayButtonClicked(object sender, System.EventArgs e)
        {
            // Popping first and then pushing keeps this popup from staying underneath the second
            // screen.
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new PlatinumSchemeScreen2Popup(), true);
        }
        async void QuarterBonusInfoCicked(object sender, EventArgs e)
        {
            // Pushed without popping, so closing the table returns to this popup.
            await PopupNavigation.Instance.PushAsync(new QuarterBonusMultiplierTablePopup("P"), true);
        }

        async void AnnualBonusInfoCicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new AnnualBonusMultiplierTablePopup("P"), true);
        }
        async void RangeBonusInfoCicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new RangeAndFrequencyBonusMultiplierTablePopup("P"), true);
        }

        void viewBRILERELBrochureTapped(object sender, EventArgs e)
        {
        }
    }
}
