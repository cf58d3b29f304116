/*
 * Lists saved product videos from the view model that the XAML sets as binding context, refetching
 * them whenever the page appears. A row tap opens VideoPage with the row's video path, and a bin
 * tap deletes that video through a platform service, then refetches and rebinds the list.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfflineVideosPage : ContentPage
    {
        /// <summary>
        /// The as-cast gives null if the binding context is ever replaced by another type.
        /// </summary>
        OfflineVideoViewModel m_viewModel => BindingContext as OfflineVideoViewModel;
        public OfflineVideosPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            UserDialogs.Instance.ShowLoading();

            await m_viewModel.GetProductVideosData();
            ProductList.ItemsSource = m_viewModel.ProductVideoList;

            UserDialogs.Instance.HideLoading();
        }

        private async void TxtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            SearchBar _txtSearch = (SearchBar)sender;

            ProductList.ItemsSource = m_viewModel.ProductVideoList.Where(x => (x.Itm_cd + " " + x.Itm_nm).ToLower().Contains((_txtSearch.Text ?? "").Trim().ToLower()));
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            StackLayout StkView = (StackLayout)sender;

            // ClassId is bound to the row's Video_Url in the XAML.
            await Navigation.PushAsync(new VideoPage(StkView.ClassId));
        }

        private async void DeleteTap_Tapped(object sender, System.EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Deleting video");
            Image ImgDelete = (Image)sender;

            using (var db = new CreateNewDB())
            {
                // The image's binding context is the row's Offline_Prd_Video item, and any status
                // other than "Ok" is shown as the message.
                string Status = DependencyService.Get<IVideoCompress>().DeleteVideo(((Offline_Prd_Video)ImgDelete.BindingContext).Video_Url);

                if(Status == "Ok")
                {
                    await DisplayAlert("Alert", "Video deleted successfully", "Ok");

                    await m_viewModel.GetProductVideosData();
                    // Clearing first makes the ListView rebuild even if the same list instance
                    // comes back.
                    ProductList.ItemsSource = null;
                    ProductList.ItemsSource = m_viewModel.ProductVideoList;
                }
                else
                {
                    await DisplayAlert("Alert", Status , "Ok");
                }
            }
            UserDialogs.Instance.HideLoading();
        }
    }
}
