using FenraRen.ViewModels;
using Xamarin.Forms;

namespace FenraRen.Views
{
    /// <summary>Plays the product video at url (a web address or a downloaded file's path).</summary>
    public class VideoPage : ContentPage
    {
        public VideoPage(string url)
        {
            Title = "Product Video";
            BindingContext = new VideoViewModel();
            Content = new WebView { Source = url, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
        }
    }
}
