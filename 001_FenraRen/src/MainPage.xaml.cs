/*
 * Code-behind for the start page, whose constructor only loads its XAML layout.
 */
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using FenraRen.Util;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace FenraRen
{
    public partial class MainPage : Xamarin.Forms.ContentPage
    {
        public MainPage()
        {
            // Named elements such as imgBanner are null until this call runs.
            InitializeComponent();
        }
    }
}
