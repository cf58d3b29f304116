/*
 * Loads product videos from the view model when the page appears, behind a loading indicator.
 * Tapping a row opens a video page for that row, and typing in the search bar filters the shown
 * list by product id or description, ignoring case.
 */
namespace FenraRen.Views {
    using System;
    using System.Linq;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProductVideoListView : ContentPage {
        
        /// <summary>
        /// Read from BindingContext on each access, so it follows whatever context is currently
        /// set.
        /// </summary>
        private ViewModels.ProductVideoListViewModel m_viewModel {
            get { return BindingContext as ViewModels.ProductVideoListViewModel; }
        }
        
        public ProductVideoListView() {
            this.InitializeComponent();
            txtSearch.Placeholder = Resx.AppResources.ResourceManager.GetString("SearchProductItem", new System.Globalization.CultureInfo(App.LanguagePreference));
        }
        
        protected async override void OnAppearing() {
            base.OnAppearing();
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading(null);
            // The indicator stays up until the fetch completes.
            await m_viewModel.GetProductVideosData();
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }
        
        private async void Tap_Tapped(object sender, EventArgs e) {
            StackLayout _stk = (StackLayout)sender;
            // The tapped layout's ClassId is passed to VideoPage.
            await Navigation.PushAsync(new VideoPage(_stk.ClassId));
        }
        
        private void TxtSearch_TextChanged(object sender, TextChangedEventArgs e) {
            SearchBar _txtSearch = (SearchBar)sender;
            if(m_viewModel.ProductVideoList != null && m_viewModel.ProductVideoList.Count > 0)
            {
                // Always filters the full list, so deleting text widens the results again. For
                // example, " Ab " becomes "ab" and matches id "AB12". Empty text matches every
                // item.
                ProductList.ItemsSource = m_viewModel.ProductVideoList.Where(x => x.Product_Id.ToLower().Contains(_txtSearch.Text.Trim().ToLower()) || x.Product_Desc.ToLower().Contains(_txtSearch.Text.Trim().ToLower()));
            }
        }
    }
}
