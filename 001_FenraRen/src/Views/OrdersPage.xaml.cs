/*
 * Shows a retailer's order products in a list that can be filtered by category or item name, and
 * captures order quantities step by step. On each appearance, OnAppearing resets shared item data
 * on App, loads data through the view model in a fixed order and rebuilds the category picker from
 * the loaded products. Page_Name selects the step: "RetailerTrend" saves its lines and moves on to
 * a "DistributorStock" instance of the same page when distributor stock exists, and that step
 * saves its own lines and opens the confirmation page. The steps pass selected lines forward
 * through App.SalesOrderData.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdersPage : ContentPage
    {
        /// <summary>
        /// Null whenever BindingContext is not an OrdersPageViewModel, so every use below is either
        /// guarded or assumes the XAML has set it.
        /// </summary>
        private OrdersPageViewModel m_viewModel => BindingContext as OrdersPageViewModel;
        /// <summary>
        /// Chooses the branch in OnAppearing and BtnNext_Clicked, and stays empty for the
        /// parameterless constructor, in which case the Next button does nothing.
        /// </summary>
        public string Page_Name = string.Empty;
        public OrdersPage()
        {
            InitializeComponent();
        }
        public OrdersPage(string page_name)
        {
            InitializeComponent();
            // Page_Name and the retailer caption are set only when a view model is already bound
            // after InitializeComponent.
            if (m_viewModel != null)
            {
                Page_Name = page_name;
                m_viewModel.RetailerName = GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    // Existing order data is kept so that lines saved by an earlier step survive,
                    // while the beat map and item master below are reset on every appearance.
                    if (App.SalesOrderData == null)
                        App.SalesOrderData = new DSO_Retailer_so_join() { OrderList = new System.Collections.Generic.List<focusedjoinlist>(), FocusedOrderList = new System.Collections.Generic.List<focusedjoinlist>(), RetailerTrendOrderList = new System.Collections.Generic.List<focusedjoinlist>(), DistStockOrderList = new System.Collections.Generic.List<focusedjoinlist>() };
                    App.Retailer_Beat_Map = new System.Collections.Generic.List<DSO_retailer_master>();
                    App.Dso_Item_Master = new DSO_ITEM_MASTER_JOIN_V2() { DSO_Beat_trend = new System.Collections.Generic.List<DSO_Beat_trend_V2>(), DSO_Distributor_Stock = new System.Collections.Generic.List<DSO_distributer_stock_V2>(), DSO_Retailer_trend = new System.Collections.Generic.List<DSO_retailer_trend_V2>(), ListDSO_Focused_Product = new System.Collections.Generic.List<DSO_focused_product_V2>(), ListDSO_ITEM_BEAT_TREND = new System.Collections.Generic.List<clsDSO_ITEM_BEAT_TREND>(), ListDSO_ITEM_MASTER = new System.Collections.Generic.List<clsDSO_ITEM_MASTER_V2>(), ListDSO_ITEM_Retailer_trend = new System.Collections.Generic.List<clsDSO_ITEM_Retailer_trend>(), Price_List = new System.Collections.Generic.List<DSO_SSV_PriceListPIVOT_V2>() };

                    // These loads are awaited one after another, so each finishes before the next
                    // starts and before the category list is built from FocusedProductList.
                    await m_viewModel.Get_BRILEREL_Cust_data();
                    await m_viewModel.GetOrderDetails();
                    await m_viewModel.GetRetailerBeatMapping();

                    searchBar.Text = string.Empty;

                    if (Page_Name == "DistributorStock")
                    {
                        // The distributor stock step starts from empty lists so that it shows only
                        // what GetDistributorStockList loads, not the previous step's products.
                        App.SalesOrderData.DistStockOrderList = new System.Collections.Generic.List<focusedjoinlist>();
                        m_viewModel.FocusedProductList = new System.Collections.Generic.List<focusedjoinlist>();
                        await m_viewModel.GetDistributorStockList();
                        this.Title = "Catalogue";
                    }
                    // The list begins with an "All" entry whose id is "-1", followed by one entry
                    // per distinct product category in order of first appearance, numbered from 0;
                    // for example, categories A, B, A give All(-1), A(0), B(1).
                    m_viewModel.CategoryList = new System.Collections.Generic.List<DSO_Category>();
                    m_viewModel.CategoryList.Add(new DSO_Category()
                    {
                        Category_Id = "-1",
                        Category_Desc = "All"
                    });
                    int Category_Id = 0;
                    foreach (var FocusedProduct in m_viewModel.FocusedProductList.GroupBy(x => x.Category).ToList())
                    {
                        m_viewModel.CategoryList.Add(new DSO_Category()
                        {
                            Category_Id = Convert.ToString(Category_Id++),
                            Category_Desc = FocusedProduct.Key
                        });

                    }


                    categoryPicker.ItemsSource = m_viewModel.CategoryList;
                    categoryPicker.ItemDisplayBinding = new Binding("Category_Desc");
                    // Index 0 is the "All" entry, which the selection handler treats as showing
                    // every product.
                    categoryPicker.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Unable to load order details. Please try again.", "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }

        private async void BtnNext_Clicked(object sender, EventArgs e)
        {
            if (Page_Name == "RetailerTrend")
            {

                // Only lines with a non-zero order quantity are kept, and if there are none,
                // App.SalesOrderData is left as it was.
                var _DataQty = m_viewModel.FocusedProductList.Where(c => c.Ord_Qty != 0 && c.Ord_Qty != 0).ToList();
                if (_DataQty.Count > 0)
                {
                    System.Collections.Generic.List<focusedjoinlist> QqtyList = new System.Collections.Generic.List<focusedjoinlist>();
                    QqtyList.AddRange(_DataQty);
                    // A new object replaces the shared order data, and only FocusedOrderList is
                    // carried over alongside the new retailer trend lines.
                    App.SalesOrderData = new DSO_Retailer_so_join()
                    {
                        FocusedOrderList = App.SalesOrderData.FocusedOrderList,
                        RetailerTrendOrderList = QqtyList
                    };
                }
                // The distributor stock step is shown only when the item master loaded distributor
                // stock; otherwise the order goes straight to confirmation.
                if (App.Dso_Item_Master.DSO_Distributor_Stock.Count > 0)
                {
                    await this.Navigation.PushAsync(new OrdersPage("DistributorStock"));
                }
                else
                {
                    await Navigation.PushAsync(new ConfirmOrdersPage());
                }

            }
            else if (Page_Name == "DistributorStock")
            {
                var _DataQty = m_viewModel.FocusedProductList.Where(c => c.Ord_Qty != 0 && c.Ord_Qty != 0).ToList();
                if (_DataQty.Count > 0)
                {
                    System.Collections.Generic.List<focusedjoinlist> QqtyList = new System.Collections.Generic.List<focusedjoinlist>();
                    QqtyList.AddRange(_DataQty);
                    // FocusedOrderList and RetailerTrendOrderList are carried forward from the
                    // earlier steps, and the lines from this step are added as DistStockOrderList.
                    App.SalesOrderData = new DSO_Retailer_so_join()
                    {
                        FocusedOrderList = App.SalesOrderData.FocusedOrderList,
                        RetailerTrendOrderList = App.SalesOrderData.RetailerTrendOrderList,
                        DistStockOrderList = QqtyList
                    };
                }
                await Navigation.PushAsync(new ConfirmOrdersPage());
            }

        }
        private async void BtnPrevious_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private void SearchTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var search = (SearchBar)sender;
            FilterData(search);
        }

        private void SearchTxt_SearchButtonPressed(object sender, EventArgs e)
        {
            var search = (SearchBar)sender;
            FilterData(search);
        }

        /// <summary>
        /// The search always runs over the full FocusedProductList, so it ignores the category
        /// chosen in the picker, and a blank query restores the full list.
        /// </summary>
        private void FilterData(SearchBar search)
        {
            try
            {
                productListView.BeginRefresh();

                if (string.IsNullOrWhiteSpace(search.Text))
                {
                    productListView.ItemsSource = m_viewModel.FocusedProductList;
                }
                else
                {
                    // Both sides are lower-cased, so "Tea" matches "green tea".
                    productListView.ItemsSource = m_viewModel.FocusedProductList.Where(x => x.Itm_nm.ToLower().Contains(search.Text.ToLower()));
                }

                productListView.EndRefresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each assignment to entry.Text raises this handler again, so trimming repeats until the
        /// text fits; for example, typing "123456" becomes "12345".
        /// </summary>
        private async void LastPayAmtTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            int maxLenth = 5;
            var entry = (Entry)sender;
            if (entry.Text != null)
            {
                if (entry.Text.Length > maxLenth)
                {
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                }
                // Dropping the last character assumes the dot was just typed, so "12." becomes
                // "12".
                if (entry.Text.Contains("."))
                {
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1);
                }
                if (entry.Text.Contains("-"))
                {
                    await DisplayAlert("Alert", "Cannot enter negative QTY", "Ok");
                    entry.Text = string.Empty;
                }
            }
        }
        private async void TapDemo_Tapped(object sender, EventArgs e)
        {
            var V_Label = (Label)sender;
            // The label's BindingContext is the product row it sits in, and that row supplies the
            // video address.
            await Navigation.PushAsync(new VideoPage((((focusedjoinlist)V_Label.BindingContext).VideoURL)));
        }

        private void CategoryPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (Picker)sender;
            if (picker.SelectedItem != null)
            {
                if (((DSO_Category)picker.SelectedItem).Category_Desc != "All")
                {
                    // Products are matched by the category description, not by Category_Id.
                    var filtered = m_viewModel.FocusedProductList?.Where(x => x.Category == ((DSO_Category)picker.SelectedItem).Category_Desc);
                    // A new list is built from the results so that the ListView gets a finished
                    // collection, and an empty one when there are no products.
                    productListView.ItemsSource = filtered == null ? new System.Collections.Generic.List<focusedjoinlist>() : new System.Collections.Generic.List<focusedjoinlist>(filtered);
                }else
                {
                    var allProducts = m_viewModel.FocusedProductList;
                    productListView.ItemsSource = allProducts == null ? new System.Collections.Generic.List<focusedjoinlist>() : new System.Collections.Generic.List<focusedjoinlist>(allProducts);
                }
            }
        }
    }
}
