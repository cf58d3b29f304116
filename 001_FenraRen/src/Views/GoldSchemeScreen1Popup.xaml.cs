/*
 * Shows a popup whose handlers drive the shared Rg.Plugins.Popup stack. Bonus tables and symbol
 * explanations are pushed on top of this page, so closing them returns here. The two choice
 * buttons first pop the topmost popup and then push the next screen, so that screen replaces this
 * one.
 */
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoldSchemeScreen1Popup : PopupPage
    {
        /// <summary>
        /// Yields null whenever the binding context is missing or of another type, so any use must
        /// check for null first.
        /// </summary>
        private BRILEREL3ClubViewModel m_viewModel => BindingContext as BRILEREL3ClubViewModel;

        public GoldSchemeScreen1Popup()
        {
            InitializeComponent();
        }

        async void QuarterBonusInfoCicked(object sender, EventArgs e)
        {
            // The same "G" argument goes to both table popups, which decide what it selects.
            await PopupNavigation.Instance.PushAsync(new QuarterBonusMultiplierTablePopup("G"));
        }

        async void RangeBonusInfoCicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new RangeAndFrequencyBonusMultiplierTablePopup("G"));
        }

        private async void OnContinuewithGoldButtonClicked(object sender, EventArgs e)
        {
            // The pop must finish before the push; otherwise the new screen would be removed
            // instead of this one.
            await PopupNavigation.Instance.PopAsync();
            await PopupNavigation.Instance.PushAsync(new ContinueWithGoldScreen2Popup());
        }


        private async void OnUpgradetoPlatinumButtonClicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
            await PopupNavigation.Instance.PushAsync(new UpgradetoPlatinumPopup());
        }

        void viewBRILERELBrochureTapped(object sender, EventArgs e)
        {

        }

        async void HashtagCicked(object sender, EventArgs e)
        {
            // Each footnote handler only differs by the explanation text passed to
            // SymbolExpansion.
            await PopupNavigation.Instance.PushAsync(new SymbolExpansion("Subject to availability and Business Evaluation"));
        }

        async void at_signCicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new SymbolExpansion("Through Retailer Meets, Dealer Certificate, Birthday wishes etc."));
        }

        async void AsteriskCicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new SymbolExpansion("On achievement of Annual target"));
        }
    }
}
