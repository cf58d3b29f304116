/*
 * Shows a popup with a link and a PIN passed in by the caller. Tapping the link opens it with the
 * device, and close pops the topmost popup.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiwaliDhamakaPopup : PopupPage
    {
        public DiwaliDhamakaPopup(string url, string pin)
        {
            InitializeComponent();
            DiwaliDhamakaUrl.Text = url;
            DiwaliDhamakaPin.Text = pin;
        }

        void GoToUrl(object sender, EventArgs e)
        {
            // Text that is not an absolute URI makes new Uri throw.
            Device.OpenUri(new Uri(DiwaliDhamakaUrl.Text));
        }

        async void CloseTapped(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
