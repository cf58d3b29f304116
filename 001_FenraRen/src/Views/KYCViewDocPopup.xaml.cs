/*
 * A popup page, sized to 80% of the screen, shows a document either as an image built from a byte
 * array or in a web view. The first constructor picks the view from the type argument and fills it
 * before returning. The second saves the remote file through a platform service on the main thread
 * and points the web view at the returned path. Tapping the background does not close the popup;
 * the tap handler dismisses it instead.
 */
using System;
using System.IO;
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Cache;
using Plugin.XamJam.Screen;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCViewDocPopup : PopupPage
    {
        public KYCViewDocPopup(string url, byte[] imgArray, string type, string fileName)
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading();
            CloseWhenBackgroundIsClicked = false;
            HeightRequest =CrossScreen.Current.Size.Height * 0.8;
            WidthRequest = CrossScreen.Current.Size.Width * 0.8;
            // Any other type, null included, takes the web view branch and ignores imgArray, while
            // the image branch ignores url.
            if (type == "image")
            {
                fileImg.IsVisible = true;
                // The factory opens a new MemoryStream over the same array each time the source is
                // read.
                fileImg.Source = ImageSource.FromStream(() => new MemoryStream(imgArray));
                fileWebView.IsVisible = false;
                fileImg.HeightRequest = CrossScreen.Current.Size.Height * 0.7;
                fileImg.WidthRequest = CrossScreen.Current.Size.Width * 0.9;
            }
            else
            {
                fileWebView.Uri = url;
                fileImg.IsVisible = false;
                fileWebView.IsVisible = true;
                fileWebView.HeightRequest = CrossScreen.Current.Size.Height * 0.7;
                fileWebView.WidthRequest = CrossScreen.Current.Size.Width * 0.9;
            }
            UserDialogs.Instance.HideLoading();
        }

        public KYCViewDocPopup(string url)
        {
            InitializeComponent();
            CloseWhenBackgroundIsClicked = false;
            HeightRequest = CrossScreen.Current.Size.Height * 0.8;
            WidthRequest = CrossScreen.Current.Size.Width * 0.8;

            // The queued save runs after the constructor returns, so until it finishes the views
            // keep their XAML state.
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    // A new GUID name is used, so each popup saves its own copy.
                    var temp = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), url);
                    fileWebView.Uri = temp;
                    fileImg.IsVisible = false;
                    fileWebView.IsVisible = true;
                    fileWebView.HeightRequest = CrossScreen.Current.Size.Height * 0.7;
                    fileWebView.WidthRequest = CrossScreen.Current.Size.Width * 0.9;
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The indicator is hidden whether the save succeeds or throws; a thrown error
                    // leaves the web view unset.
                    UserDialogs.Instance.HideLoading();
                }
            });
        }

        /// <summary>
        /// The returned task is not awaited.
        /// </summary>
        void CloseGesture_Tapped(System.Object sender, System.EventArgs e)
            => PopupNavigation.Instance.PopAsync();
    }
}
