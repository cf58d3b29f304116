/*
 * Builds a Xamarin.Forms page that lists the focused products of the retailer held in GlobalClass,
 * each with a video URL, and filters the list as the user types. OnAppearing loads products and
 * videos through clsCommonDA, appends the item code to each name, and stores the result both as
 * allFocusedProducts and as the observable focusedProducts bound to the list.
 * Stksearch_TextChanged filters allFocusedProducts, while FilterLocations filters focusedProducts.
 * A property change named "delete" repeats the same load.
 */
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace FenraRen.Views
{
    public class FocusedProductView : ContentPage
    {
        SearchBar searchbar;
        ListView listview;
        ErrorHandle objerror = new ErrorHandle();
        clsCommonDA clsCommon = new clsCommonDA();
        /// <summary>
        /// Collection bound to the list when no filter is active; FilterLocations restores it or
        /// filters it by name.
        /// </summary>
        ObservableCollection<clsFocused_product> focusedProducts = new ObservableCollection<clsFocused_product>();
        /// <summary>
        /// Full loaded list searched by Stksearch_TextChanged; it can be null when the service
        /// result or its product list is null.
        /// </summary>
        List<clsFocused_product> allFocusedProducts = new List<clsFocused_product>();
    public FocusedProductView()
        {
            try
            {
                // The loading indicator shown here is hidden only at the end of OnAppearing.
                UserDialogs.Instance.ShowLoading();
                this.Title = Resx.AppResources.ResourceManager.GetString("FocusedProduct", new CultureInfo(App.LanguagePreference));
                this.BackgroundColor = Color.White;
                listview = new ListView();
                listview.HasUnevenRows = true;
                listview.ItemTemplate = new DataTemplate(typeof(FocusedProductCell));

                // Device.OnPlatform gives a top padding of 20 on iOS and 0 on Android and Windows
                // Phone.
                this.Padding = new Thickness(5, Device.OnPlatform(20, 0, 0), 5, 5);
                searchbar = new SearchBar
                {
                    Placeholder = Resx.AppResources.ResourceManager.GetString("SearchProductItem", new CultureInfo(App.LanguagePreference)),
                    TextColor = Device.OnPlatform(Color.Black, Color.White, Color.White),
                    BackgroundColor = Color.Gray,
                };
                // Exact string comparison, so a version string such as "7.0.1" does not get the
                // smaller height.
                if (CrossDeviceInfo.Current.Version.ToString() == "7.0")
                {
                    searchbar.HeightRequest = 35;
                }
                this.searchbar.TextChanged += (object sender, TextChangedEventArgs e) =>
                {
                    FilterLocations(this.searchbar.Text);
                };
                searchbar.SearchButtonPressed += (object sender, EventArgs e) =>
                {
                    FilterLocations(searchbar.Text);
                };
                var stkSearchBar = new SearchBar()
                {
                    Placeholder = Resx.AppResources.ResourceManager.GetString("SearchProductItem", new CultureInfo(App.LanguagePreference)),
                    FontSize = 14
                };
                // Header search bar: matches on code or name against the full list.
                stkSearchBar.TextChanged += Stksearch_TextChanged;

                // Creating Layout
                var stackLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 5, 0)
                };
                stackLayout.Orientation = StackOrientation.Horizontal;
                var lblretname = new Label
                {
                    TextColor = Color.FromHex("#0065a5"),
                    FontSize = Device.GetNamedSize(NamedSize.Small, this),
                    FontAttributes = FontAttributes.Bold,
                    Text = Resx.AppResources.ResourceManager.GetString("RetailerName", new CultureInfo(App.LanguagePreference))
                };
                var lblstore = new Label
                {
                    TextColor = Color.FromHex("#0065a5"),
                    Text = GlobalClass.Retailer_name.ToString(),
                    FontSize = Device.GetNamedSize(NamedSize.Small, this),

                };
                stackLayout.Children.Add(lblretname);
                stackLayout.Children.Add(lblstore);
                
                // The vertical main stack holds, in order, the retailer name row, the search bar
                // and the product list.
                StackLayout stkMain = new StackLayout();
                stkMain.Children.Add(stackLayout);
                stkMain.Children.Add(stkSearchBar);
                stkMain.Children.Add(listview);
                this.Content = stkMain;
            }
            catch (Exception objException)
            {

            }

        }
        private void Stksearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txtSearch = (SearchBar)sender;

            // Guards against the null list that OnAppearing stores when nothing is returned.
            if (allFocusedProducts == null)
            {
                return;
            }
            
            // Trimmed, lower-cased text is matched against code or name, so "ab " finds Itm_cd
            // "AB12". ItemsSource becomes a lazy query over allFocusedProducts rather than
            // focusedProducts.
            listview.ItemsSource = allFocusedProducts.Where(x => x.Itm_cd.ToLower().Contains(txtSearch.Text.Trim().ToLower()) || x.Itm_nm.ToLower().Contains(txtSearch.Text.Trim().ToLower()));
        }

        public void FilterLocations(string filter)
        {
            try
            {
                // BeginRefresh and EndRefresh bracket the source swap so the list shows a refresh
                // while it changes.
                this.listview.BeginRefresh();
                // Empty or whitespace text brings back the whole observable collection.
                if (string.IsNullOrWhiteSpace(filter))
                {
                    this.listview.ItemsSource = this.focusedProducts;

                }
                else
                {
                    // Only the name is searched and the filter is not trimmed; because names carry
                    // the code suffix, codes still match.
                    this.listview.ItemsSource = this.focusedProducts.Where(x => x.Itm_nm.ToLower().Contains(filter.ToLower()));
                }
                listview.EndRefresh();
            }
            catch (Exception objException)
            {

            }
        }
        /// <summary>
        /// Reloads products and videos when a property named "delete" is raised; exceptions from
        /// the load are swallowed.
        /// </summary>
        protected async override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            try
            {                
                if (propertyName == "delete")
                {
                    List<clsFocused_product> products = new List<clsFocused_product>();
                    var FocusedProduct = new BRILEREL_FOCUSED_PRODUCT_JOIN();
                    FocusedProduct = await clsCommon.GetFocusedProducts(GlobalClass.Retailer_code.ToString());
                    products = FocusedProduct.ListDSO_Focused_product;
                    var lstVideos = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code.ToString());
                    foreach (clsFocused_product cls in products)
                    {
                        // Appends the code, so name "Soap" with code "S1" becomes "Soap (S1)".
                        cls.Itm_nm = cls.Itm_nm + " (" + cls.Itm_cd + ")";
                        // Uses the Video_URL of the first video whose Product_Id equals the item
                        // code, or an empty string when there is no match or no video list.
                        cls.Video_URL = lstVideos != null && lstVideos.Count > 0 ? (lstVideos.Where(x => x.Product_Id == cls.Itm_cd).FirstOrDefault() != null ? lstVideos.Where(x => x.Product_Id == cls.Itm_cd).FirstOrDefault().Video_URL : string.Empty) : string.Empty;
                    }
                    // Both lists are replaced so the two search paths see the reloaded data.
                    allFocusedProducts = products;
                    focusedProducts = new ObservableCollection<clsFocused_product>(products);
                    listview.ItemsSource = focusedProducts;
                }
            }
            catch (Exception objException)
            {
                
            }
        }

        /// <summary>
        /// Runs each time the page is shown, so the list is reloaded on every return to this page.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            
            UserDialogs.Instance.ShowLoading();
            
            var FocusedProduct = new BRILEREL_FOCUSED_PRODUCT_JOIN();

            FocusedProduct = await clsCommon.GetFocusedProducts(GlobalClass.Retailer_code.ToString());
            var lstVideos = await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code.ToString());

            // The null-conditional keeps a null service result from throwing here.
            allFocusedProducts = FocusedProduct?.ListDSO_Focused_product;

            if (allFocusedProducts != null && allFocusedProducts.Count > 0)
            {
                foreach (var item in allFocusedProducts)
                {
                    item.Itm_nm = item.Itm_nm + " (" + item.Itm_cd + ")";
                    item.Video_URL = lstVideos != null && lstVideos.Count > 0 ? (lstVideos.Where(x => x.Product_Id == item.Itm_cd).FirstOrDefault() != null ? lstVideos.Where(x => x.Product_Id == item.Itm_cd).FirstOrDefault().Video_URL : string.Empty) : string.Empty;
                }
                // The observable collection is a new copy of the list, but it holds the same item
                // objects.
                focusedProducts = new ObservableCollection<clsFocused_product>(allFocusedProducts.ToList());
                listview.ItemsSource = focusedProducts;
            }
            else
            {
                // With no products, the list keeps whatever source it had before.
                UserDialogs.Instance.Alert("No focused product found");
            }
            // Hides the loading indicator in both branches, including the one shown by the
            // constructor.
            UserDialogs.Instance.HideLoading();

        }
    }
}
