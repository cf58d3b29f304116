/*
 * Reviews a sales order gathered earlier in the app and submits it. The constructor merges three
 * order lists from App.SalesOrderData into one product list on the view model and sets SKU count,
 * total quantity and total amount as strings. The confirm handler keeps the lines with a nonzero
 * quantity. It builds one header from customer data, location and device id, plus one detail per
 * kept line, and hands them to the view model's SaveOrder. The search handlers filter the shown
 * list by item name, and a text handler limits quantity input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.ViewModels;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Services.DAO;
using FenraRen.Services.Model;
using FenraRen.Services.Helpers.Interface;
using FenraRen.Services.Helpers;
using System.Net.NetworkInformation;
using System.Data;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using static FenraRen.GlobalClass;
using ZXing.Net.Mobile.Forms;
using System.Net.Http;
using Newtonsoft.Json;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FenraRen.Resx;
using Plugin.XamJam.Screen.Abstractions;
using FFImageLoading.Forms;
using System.Net.Http.Headers;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using FenraRen.Services.APIService;
using Rg.Plugins.Popup.Services;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmOrdersPage : ContentPage
    {
        /// <summary>
        /// Merged order lines; this same list instance becomes the view model's ProductList.
        /// </summary>
        private List<focusedjoinlist> _tempOrderList = new List<focusedjoinlist>();

        /// <summary>
        /// Re-read from BindingContext on every access; it is null when the binding context is not
        /// a ConfirmOrdersPageViewModel, and the constructor then skips all setup.
        /// </summary>
        ConfirmOrdersPageViewModel m_viewModel => BindingContext as ConfirmOrdersPageViewModel;

        public ConfirmOrdersPage()
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading();
            if (m_viewModel != null)
            {
                // Only the first customer record is used, here and when the order is built.
                m_viewModel.Cust_Nm = App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Cust_Nm : string.Empty;
                _tempOrderList = new List<focusedjoinlist>();
                m_viewModel.ProductList = new List<focusedjoinlist>();
                if (App.SalesOrderData != null)
                {
                    // Lists are appended in this order: focused, retailer trend, distributor
                    // stock. An item present in two lists appears twice and counts as two SKUs.
                    if (App.SalesOrderData.FocusedOrderList != null && App.SalesOrderData.FocusedOrderList.Count > 0)
                        _tempOrderList.AddRange(App.SalesOrderData.FocusedOrderList);
                    if (App.SalesOrderData.RetailerTrendOrderList != null && App.SalesOrderData.RetailerTrendOrderList.Count > 0)
                        _tempOrderList.AddRange(App.SalesOrderData.RetailerTrendOrderList);
                    if (App.SalesOrderData.DistStockOrderList != null && App.SalesOrderData.DistStockOrderList.Count > 0)
                        _tempOrderList.AddRange(App.SalesOrderData.DistStockOrderList);
                }
                m_viewModel.ProductList = _tempOrderList;
                if (_tempOrderList != null && _tempOrderList.Count > 0)
                {
                    // Example: lines with qty 3 at rate 10 and qty 2 at rate 5 give "2" SKUs,
                    // quantity "5" and amount "40".
                    m_viewModel.TotalNoOfSKU = Convert.ToString(_tempOrderList.Count());
                    m_viewModel.TotalOrderedQty = Convert.ToString(_tempOrderList.Sum(x => x.Ord_Qty));
                    m_viewModel.TotalAmt = Convert.ToString(_tempOrderList.Sum(x => x.Ord_Qty * x.rate));
                }
                else
                {
                    m_viewModel.TotalNoOfSKU = "0";
                    m_viewModel.TotalOrderedQty = "0";
                    m_viewModel.TotalAmt = "0";
                }
                // Shown as name followed by code in parentheses, e.g. "Shop (R1)".
                m_viewModel.RetailerName = GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";
            }
            UserDialogs.Instance.HideLoading();
        }

        private async void BtnConfirm_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                Xamarin.Essentials.Location objCoOrdinates = new Xamarin.Essentials.Location();
                List<DSO_Retailer_so_dtl_int> newsodtl = new List<DSO_Retailer_so_dtl_int>();
                DSO_Retailer_so_hdr_int newsohdr = new DSO_Retailer_so_hdr_int();
                List<focusedjoinlist> finalOrderList = new List<focusedjoinlist>();
                if (m_viewModel.ProductList != null && m_viewModel.ProductList.Count > 0)
                {
                    // Lines left at zero quantity are not sent with the order.
                    finalOrderList = m_viewModel.ProductList.Where(c => c.Ord_Qty != 0.0 && c.Ord_Qty != 0).ToList();
                    var count = finalOrderList.Count;
                    // Awaited before the header is built; a null location gives "0" for both
                    // latitude and longitude.
                    objCoOrdinates = await LocationUtils.GetCurrentLocation();
                    newsohdr = new DSO_Retailer_so_hdr_int
                    {
                        So_Hdr_id = 1,
                        Party_number = Convert.ToDouble(App.Cust_Data?.Count > 0 ? (App.Cust_Data[0].Party_Number) : string.Empty),
                        Cust_cd = App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Cust_Cd : string.Empty,
                        Ship_to = Convert.ToDouble(App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Ship_To : string.Empty),
                        Br_cd = Convert.ToDouble(App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Br_Cd : string.Empty),
                        Retailer_cd = App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Retailer_Cd : string.Empty,
                        Ord_no = null,
                        Ord_dt = DateTime.Now,
                        Latitude = objCoOrdinates != null ? objCoOrdinates.Latitude.ToString() : "0",
                        Logitude = objCoOrdinates != null ? objCoOrdinates.Longitude.ToString() : "0",
                        Status = "C",
                        Last_upd_dt = DateTime.Now,
                        Last_upd_by = App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Cust_Cd : string.Empty,
                        Ip = CrossDeviceInfo.Current.Id,
                        Order_Type = null,
                        Channel_Type = 3,
                    };
                    // One detail per kept line, copying item code, quantity and rate; cancelled
                    // and shipped quantities start at zero.
                    for (int i = 0; i < finalOrderList.Count; i++)
                    {
                        var newsodtls = new DSO_Retailer_so_dtl_int
                        {
                            So_Hdr_id = 1,
                            Itm_cd = finalOrderList[i].Itm_cd,
                            Ord_Qty = finalOrderList[i].Ord_Qty,
                            Cancelled_qty = 0,
                            Shipped_qty = 0,
                            rate = finalOrderList[i].rate,
                            Last_upd_dt = DateTime.Now,
                            Last_upd_by = App.Cust_Data?.Count > 0 ? App.Cust_Data[0].Cust_Cd : string.Empty,
                            Ip = CrossDeviceInfo.Current.Id
                        };
                        newsodtl.Add(newsodtls);
                    }
                    // SaveOrder returns "S" on success; any other value is treated as a message
                    // for the user.
                    string status = await m_viewModel.SaveOrder(newsohdr, newsodtl);
                    if (status == "S")
                    {
                        await DisplayAlert("Confirmation", "Order Created Successfully", "Ok");
                        // Returns to the first page of the navigation stack, so the order pages
                        // are left after a successful save.
                        await this.Navigation.PopToRootAsync();
                    }
                    else
                    {
                        await DisplayAlert("Alert", status, "Ok");
                        UserDialogs.Instance.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                // Hidden before the alert so the spinner does not cover it.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
            // Also covers the path where ProductList is empty and nothing is submitted.
            UserDialogs.Instance.HideLoading();
        }

        private async void BtnPrevious_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }

        /// <summary>
        /// Limits a quantity entry to at most 5 characters, with no "." and no "-".
        /// </summary>
        private async void LastPayAmtTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            int count = 5;
            if (sender is Xamarin.Forms.Entry list)
            {
                // if input is longer than 5 digits, drop the last one.
                if (list.Text != null)
                {
                    if (list.Text.Length > count)
                    {
                        // Assigning Text raises TextChanged again, so the checks rerun on the
                        // shortened text; typing "123456" ends as "12345".
                        list.Text = list.Text.Remove(list.Text.Length - 1);
                    }
                    //if input is .numeric char
                    if (list.Text.Contains("."))
                    {
                        // Drops the last character whenever a "." is present; typing "1." leaves
                        // "1".
                        list.Text = list.Text.Remove(list.Text.Length - 1);
                    }
                    //if input is -numeric char
                    if (list.Text.Contains("-"))
                    {
                        // The alert is awaited before the entry is cleared, so the user sees it
                        // first.
                        await DisplayAlert("Alert", "Cannot enter negative QTY", "Ok");
                        list.Text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Filters on every keystroke; the search button below runs the same filter.
        /// </summary>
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
        /// Case-insensitive substring match on Itm_nm; empty or whitespace text restores the full
        /// product list. Any exception is caught and ignored.
        /// </summary>
        private void FilterData(SearchBar search)
        {
            try
            {
                // BeginRefresh and EndRefresh wrap the ItemsSource swap.
                productListView.BeginRefresh();
                if (string.IsNullOrWhiteSpace(search.Text))
                {
                    productListView.ItemsSource = m_viewModel.ProductList;
                }
                else
                {
                    // Where is lazy, so the match runs when the list view enumerates the source;
                    // e.g. "soap" matches "Bath SOAP".
                    productListView.ItemsSource = m_viewModel.ProductList.Where(x => x.Itm_nm.ToLower().Contains((search.Text).ToLower()));
                }
                productListView.EndRefresh();
            }
            catch (Exception ex)
            {

            }
        }
    }
}
