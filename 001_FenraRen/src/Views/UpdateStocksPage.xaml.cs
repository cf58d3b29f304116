/*
 * Drives a stock-count screen with two list views sharing one grid row: a group list bound to
 * StockList and an "other" list bound to ItemList, with only one visible at a time. Each group
 * button awaits GetStocks with its group code, merges pending edits from updatedStockList into
 * that group's list, rebinds the list and highlights its own button. Typing in any row's entry
 * goes through Entry_TextChanged into updatedStockList, the shared state that survives group
 * switches and is the only data sent on save. OnAppearing creates that list, and Entry_TextChanged
 * reads it without a null check, so it must run first.
 */
using FenraRen.Models;
using FenraRen.ViewModels;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateStocksPage : ContentPage
    {
        /// <summary>
        /// Casts the BindingContext that the XAML sets to a new UpdateStocksViewModel; it yields
        /// null if the context is ever replaced by another type, and only OnAppearing checks for
        /// that.
        /// </summary>
        UpdateStocksViewModel m_viewModel => BindingContext as UpdateStocksViewModel;
        public UpdateStocksPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the first group each time the page appears, shows the group list, and marks the
        /// first button with the darker "selected" colour while the others get the lighter one.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
           
          Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
            if (m_viewModel != null)
            {
                // Replaces the pending-edit list with an empty one, so edits typed before the page
                // last disappeared are dropped rather than carried into the next save.
                m_viewModel.updatedStockList = new List<clsStockModel>();
                await m_viewModel.GetStocks("010");
                listviewStock.IsVisible = true;
                otherlistviewStock.IsVisible = false;
                btnKAP.BackgroundColor = Color.FromHex("#d9501c");
                btnMR.BackgroundColor = btnOther.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");
            }
           
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }


        /// <summary>
        /// Shows the "other" list without calling GetStocks, so it works on whatever ItemList
        /// already holds, overlaid with the pending edits.
        /// </summary>
        private void btnOther_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = false;
            otherlistviewStock.IsVisible = true;
            // Merge step, repeated in every group handler: each pending edit whose item code is
            // found is removed and re-added as a new model. The new model keeps stock from the
            // listed item and puts the pending text in updatedstock, so the entry shows the
            // unsaved value. Re-added items go to the end of the collection.
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {   
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.ItemList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {
                        m_viewModel.ItemList.Remove(data);
                        // The pending record keeps the typed text in its stock field, which is why
                        // item.stock feeds updatedstock here while data.stock keeps the existing
                        // count.
                        m_viewModel.ItemList.Add(new clsStockModel { obritia_retailer_cd= item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });
                    }
                }
            }
            // Clearing ItemsSource before assigning makes the ListView drop its old binding and
            // rebuild rows from the merged list.
            otherlistviewStock.ItemsSource = null;
            // Orders by the stock field, which holds text, so the sort follows string comparison
            // rather than numeric size.
            otherlistviewStock.ItemsSource = m_viewModel.ItemList.OrderBy(x => x.stock);
            btnOther.BackgroundColor = Color.FromHex("#d9501c");
            btnMR.BackgroundColor = btnKAP.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");

        }

        /// <summary>
        /// Same flow as the other group buttons: show the group list, await GetStocks with the
        /// group code, merge pending edits into kapList, then rebind.
        /// </summary>
        private async void btnKAP_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = true;
            otherlistviewStock.IsVisible = false;
            await m_viewModel.GetStocks("010");
            // The merge runs only after the await, so it applies to whatever kapList holds once
            // GetStocks completes.
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.kapList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {
                        m_viewModel.kapList.Remove(data);
                        m_viewModel.kapList.Add(new clsStockModel { obritia_retailer_cd = item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });
                    }
                }
            }
            listviewStock.ItemsSource = null;
            // Wraps the merged list in a new ObservableCollection and stores it in StockList as
            // well as ItemsSource, because FilterData filters StockList and would otherwise search
            // stale rows.
            listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.kapList);
            btnKAP.BackgroundColor = Color.FromHex("#d9501c");
            btnMR.BackgroundColor = btnOther.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");

        }

        /// <summary>
        /// Identical to the KAP handler but with its own group code and dapList.
        /// </summary>
        private async void btnDAP_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = true;
            otherlistviewStock.IsVisible = false;
            await m_viewModel.GetStocks("004");
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.dapList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {
                        m_viewModel.dapList.Remove(data);
                        m_viewModel.dapList.Add(new clsStockModel { obritia_retailer_cd = item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });
                    }
                }
            }
            listviewStock.ItemsSource = null;
            listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.dapList);
            btnDAP.BackgroundColor = Color.FromHex("#d9501c");
            btnMR.BackgroundColor = btnOther.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnKAP.BackgroundColor = Color.FromHex("#f47a4c");

        }

        /// <summary>
        /// Identical to the KAP handler but with its own group code and fanList.
        /// </summary>
        private async void btnFAN_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = true;
            otherlistviewStock.IsVisible = false;
            await m_viewModel.GetStocks("005");
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.fanList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {
                        m_viewModel.fanList.Remove(data);
                        m_viewModel.fanList.Add(new clsStockModel { obritia_retailer_cd = item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });
                    }
                }
            }
            listviewStock.ItemsSource = null;
            listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.fanList);
            btnFAN.BackgroundColor = Color.FromHex("#d9501c");
            btnMR.BackgroundColor = btnOther.BackgroundColor = btnLight.BackgroundColor = btnKAP.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");

        }

        /// <summary>
        /// Identical to the KAP handler but with its own group code and lightList.
        /// </summary>
        private async void btnLight_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = true;
            otherlistviewStock.IsVisible = false;
            await m_viewModel.GetStocks("001");
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.lightList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {

                        m_viewModel.lightList.Remove(data);
                        m_viewModel.lightList.Add(new clsStockModel { obritia_retailer_cd = item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });

                    }
                }
            }
            listviewStock.ItemsSource = null;
            listviewStock.ItemsSource = null;
            listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.lightList);
            btnLight.BackgroundColor = Color.FromHex("#d9501c");
            btnMR.BackgroundColor = btnOther.BackgroundColor = btnKAP.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");

        }

        /// <summary>
        /// Identical to the KAP handler but with its own group code and mrList; the colour line
        /// leaves btnMR dark and lightens the rest.
        /// </summary>
        private async void btnMR_Clicked(object sender, EventArgs e)
        {
            listviewStock.IsVisible = true;
            otherlistviewStock.IsVisible = false;
            await m_viewModel.GetStocks("007");
            if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count() > 0)
            {
                foreach (var item in m_viewModel.updatedStockList)
                {
                    var data = m_viewModel.mrList.Where(x => x.itm_cd == item.itm_cd).FirstOrDefault();
                    if (data != null)
                    {
                        m_viewModel.mrList.Remove(data);
                        m_viewModel.mrList.Add(new clsStockModel { obritia_retailer_cd = item.obritia_retailer_cd, itm_cd = item.itm_cd, itm_nm = item.itm_nm, pg = item.pg, stock = data.stock, updatedstock = item.stock });
                    }
                }
            }
            listviewStock.ItemsSource = null;

            listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.mrList);
            btnMR.BackgroundColor = Color.FromHex("#d9501c");
            btnOther.BackgroundColor = btnKAP.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");
      }

        /// <summary>
        /// Sends every pending edit in one call and treats only the exact string "Success" as
        /// success; any other returned text is shown to the user as is. With no pending edits
        /// nothing is sent, and the loading indicator is still hidden by the finally block.
        /// </summary>
        async void BtnSave_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                if (m_viewModel.updatedStockList != null && m_viewModel.updatedStockList.Count > 0)
                {
                    string result = await new clsCommonDA().SaveSubstockiest(m_viewModel.updatedStockList);
                    if (result == "Success")
                    {
                        m_viewModel.updatedStockList.Clear();
                        await DisplayAlert("Alert", "Stocks updated successfully", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Alert", result, "Ok");
                    }
                    // After either outcome the view is reset to the first group: it is reloaded,
                    // the "other" list is rebound to ItemList and hidden, and the first button is
                    // highlighted.
                    await m_viewModel.GetStocks("010");
                    listviewStock.ItemsSource = null;
                    listviewStock.ItemsSource = m_viewModel.StockList = new System.Collections.ObjectModel.ObservableCollection<clsStockModel>(m_viewModel.kapList);
                    listviewStock.IsVisible = true;
                    otherlistviewStock.ItemsSource = null;
                    otherlistviewStock.ItemsSource = m_viewModel.ItemList;
                    otherlistviewStock.IsVisible = false;
                    btnKAP.BackgroundColor = Color.FromHex("#d9501c");
                    btnMR.BackgroundColor = btnOther.BackgroundColor = btnLight.BackgroundColor = btnFAN.BackgroundColor = btnDAP.BackgroundColor = Color.FromHex("#f47a4c");
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Error occurred while updating stocks", "Ok");
            }
            finally
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Keeps updatedStockList in step with what is typed, one record per item code. Assigning
        /// entry.Text inside the handler raises TextChanged again, so a trimmed value passes
        /// through this method a second time.
        /// </summary>
        async void Entry_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var maxLength = 5;
            var entry = (Entry)sender;
            var clsStock = (clsStockModel)entry.BindingContext;
            if (!string.IsNullOrWhiteSpace(entry.Text))
            {
                // With MaxLength 5 on the entry this rarely fires; if pasted text is longer, one
                // character is dropped per pass until the length is 5.
                if (entry.Text.Length > maxLength)
                {
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1); // remove last char
                }
                // Drops the last character whenever the text contains a dot, so typing "12."
                // becomes "12"; a dot in any other position still removes only the final
                // character.
                if (entry.Text.Contains("."))
                {
                    entry.Text = entry.Text.Remove(entry.Text.Length - 1); // remove last char
                }
                // Shows an alert and drops the item's pending edit; the text is left as it is.
                if (entry.Text.Contains("-"))
                {
                    if (clsStock != null)
                        m_viewModel.updatedStockList.RemoveAll(x => x.itm_cd == clsStock.itm_cd);
                    await DisplayAlert("Alert", "Stocks cannot be negative", "Ok");  
                    return;
                }
                if (clsStock != null)
                {
                    // Rebuilds the record from the row's item and the current text. Trace: typing
                    // "5" adds {stock "5"}, typing "0" makes "50" and replaces it, and clearing
                    // the field removes it in the else branch below.
                    var isdata = m_viewModel.updatedStockList.Where(x => x.itm_cd == clsStock.itm_cd).FirstOrDefault();
                    var data = new clsStockModel { itm_cd = clsStock.itm_cd, itm_nm = clsStock.itm_nm, pg = clsStock.pg, stock = entry.Text,obritia_retailer_cd=clsStock.obritia_retailer_cd };
                    if (isdata == null)
                    {
                        m_viewModel.updatedStockList.Add(data);
                    }
                    else
                    {
                        m_viewModel.updatedStockList.RemoveAll(x => x.itm_cd == clsStock.itm_cd);
                        m_viewModel.updatedStockList.Add(data);
                    }

                }
            }
            else
            {
                // Empty or whitespace text withdraws the item's pending edit, so clearing a field
                // cancels its update.
                var data=m_viewModel.updatedStockList.Where(x => x.itm_cd == clsStock.itm_cd).FirstOrDefault();
                if (data != null)
                    m_viewModel.updatedStockList.RemoveAll(x => x.itm_cd == clsStock.itm_cd);
            }
        }

        /// <summary>
        /// Typing and the search button both call FilterData, so results update on every keystroke.
        /// </summary>
        void searchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var search = (SearchBar)sender;
            FilterData(search);
        }

        void searchBar_SearchButtonPressed(System.Object sender, System.EventArgs e)
        {
            var search = (SearchBar)sender;
            FilterData(search);
        }

        /// <summary>
        /// Filters whichever list is visible by a case-insensitive substring match on item code or
        /// item name, for example "fan" matches a name containing "FAN". Blank text restores the
        /// full StockList or ItemList, and any exception is swallowed, so the list keeps its
        /// previous source.
        /// </summary>
        private void FilterData(SearchBar search)
        {
            try
            {
                if (listviewStock.IsVisible)
                {
                    listviewStock.BeginRefresh();

                    if (string.IsNullOrWhiteSpace(search.Text))
                    {
                        listviewStock.ItemsSource = m_viewModel.StockList;
                    }
                    else
                    {
                        listviewStock.ItemsSource = m_viewModel.StockList.Where(x => x.itm_cd.ToLower().Contains(search.Text.ToLower()) || x.itm_nm.ToLower().Contains(search.Text.ToLower()));
                    }

                    listviewStock.EndRefresh();
                }
                else
                {
                    otherlistviewStock.BeginRefresh();

                    if (string.IsNullOrWhiteSpace(search.Text))
                    {
                        otherlistviewStock.ItemsSource = m_viewModel.ItemList;
                    }
                    else
                    {
                        otherlistviewStock.ItemsSource = m_viewModel.ItemList.Where(x => x.itm_cd.ToLower().Contains(search.Text.ToLower()) || x.itm_nm.ToLower().Contains(search.Text.ToLower()));
                    }

                    otherlistviewStock.EndRefresh();
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
