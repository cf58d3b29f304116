/*
 * Shows a popup page that displays the text passed to its constructor and closes when its tap
 * gesture fires.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SymbolExpansion : PopupPage
    {
        public SymbolExpansion(string expText)
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the XAML-named ExpansionText element;
            // before that call the field is null.
            ExpansionText.Text = expText;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Pops the topmost popup on the shared popup stack, not necessarily this page.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
        }
    }
}
