/*
 * Backs a page hosting a web view, sets its title, tint and padding in code, and clears the shared
 * notification flag whenever it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BRILERELNewsLetter : ContentPage
    {
        public BRILERELNewsLetter()
        {
            InitializeComponent();
            this.Title = "Notification";
            this.BackgroundColor = Color.FromHex("#dee7ff");
            // The top inset is 10 on iOS and 0 on Android and Windows Phone, following
            // OnPlatform's argument order.
            this.Padding = new Thickness(left: 5, top: Device.OnPlatform<int>(10, 0, 0), right: 5, bottom: 5);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag stays false after this until it is set again.
            if(App.FromNotification)
            {
                App.FromNotification = false;
            }
        }
    }
}
