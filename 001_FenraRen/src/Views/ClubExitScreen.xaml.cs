/*
 * Code-behind for a popup page whose XAML wires the button's Clicked event to the handler below,
 * which closes the popup by popping the popup stack.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ClubExitScreen : PopupPage
    {
        public ClubExitScreen()
        {
            InitializeComponent();
        }
        
        async void OnThanksButtonClicked (System.Object sender, System.EventArgs e)
        {
            // Pops whichever popup is topmost, with animation, so this closes the screen only
            // while it is the last popup pushed.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
