/*
 * Handles the taps on the silver-tier pop-up by swapping pop-ups on the shared PopupNavigation
 * stack. Both choice buttons remove this page and then show the next one, while the info icon
 * stacks its table on top.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SilverScreen1Popup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Casts the BindingContext set in the XAML; gives null if it is replaced by another type.
        /// </summary>
        private ViewModels.BRILEREL3ClubViewModel m_viewModel => BindingContext as ViewModels.BRILEREL3ClubViewModel;
        public SilverScreen1Popup()
        {
            InitializeComponent();
        }

        private async void OnContinuewithSilverButtonClicked(object sender, System.EventArgs e)
        {
            // Popping before pushing means the next pop-up replaces this page, and awaiting each
            // step runs the animations one after another.
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new GoldScreen3Popup("S"), true);
        }
        private async void OnUpgradetoGoldButtonClicked(object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new UpgradetoGoldPopup(), true);
        }

        private void viewBRILERELBrochureTapped(object sender, System.EventArgs e)
        {
        }

        private async void RangeBonusInfoCicked(object sender, System.EventArgs e)
        {
            // With no pop here, closing the table returns to this page.
            await PopupNavigation.Instance.PushAsync(new RangeAndFrequencyBonusMultiplierTablePopup("S"), true);
        }
    }
}
