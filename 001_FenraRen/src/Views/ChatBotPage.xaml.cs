/*
 * Shows a full-screen page with a web chat embedded in a WebView, passing the current retailer's
 * code and name as query values. The constructor builds the iframe HTML, then sizes the container
 * and WebView to the device screen. OnAppearing clears the app-wide notification flag, and a tap
 * returns to the previous page.
 */
using Plugin.XamJam.Screen;
using FenraRen.Services;
using FenraRen.Utils;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBotPage : ContentPage
    {
        public ChatBotPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            BackgroundColor = Color.White;

            Xamarin.Forms.HtmlWebViewSource source = new HtmlWebViewSource();
            // Code and name pass through UrlPart so spaces or ampersands can't break the query,
            // e.g. "A & B" becomes "A%20%26%20B".
            source.Html = @"<iframe src='https://webchat.botframework.com/embed/RetailerHelpBot?s=YOUR_WEBCHAT_SECRET&userid=" + UrlPart(GlobalClass.Retailer_code) + "&username=" + UrlPart(GlobalClass.Retailer_name) + "' style='width: 100%; min-height: 500px; height: 100%; '></iframe>";
            txtwebView.Source = source;

            // The container and WebView both take the full screen size, giving the iframe's
            // percentage sizing room to fill.
            webStack.WidthRequest = txtwebView.WidthRequest = CrossScreen.Current.Size.Width;
            webStack.HeightRequest = txtwebView.HeightRequest = CrossScreen.Current.Size.Height;

        }

        private static string UrlPart(object value)
        {
            // Null input ends up as an empty string, because EscapeDataString throws on null.
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
           
            // Once cleared, the flag stays false on later appearances unless something sets it
            // again.
            if (App.FromNotification)
            {
                App.FromNotification = false;
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
          
            // Removes this page from the navigation stack.
            await Navigation.PopAsync();
        }
    }
}
