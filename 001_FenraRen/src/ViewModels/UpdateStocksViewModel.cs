/*
 * Loads stock for one division code and exposes it as a bindable stock list plus a product list.
 * GetStocks fetches a joined result of stock rows and product rows, keeps every stock row in
 * completeStockList, then filters the rows whose pg equals the requested code into that code's
 * list field and into StockList. Only five codes select a list; any other code leaves StockList
 * and the per-code lists unchanged. Errors end in an alert carrying the exception message.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class UpdateStocksViewModel : BaseViewModel
    {
        #region Global Declaration

        /// <summary>
        /// Each per-code list keeps its last filtered result across calls, since a call reassigns
        /// only the list matching its code.
        /// </summary>
        public List<clsStockModel> kapList = new List<clsStockModel>();
        public List<clsStockModel> dapList = new List<clsStockModel>();
        public List<clsStockModel> fanList = new List<clsStockModel>();
        public List<clsStockModel> lightList = new List<clsStockModel>();
        public List<clsStockModel> mrList = new List<clsStockModel>();
        public List<clsStockModel> otherList = new List<clsStockModel>();
        public List<clsStockModel> completeStockList = new List<clsStockModel>();
        /// <summary>
        /// Starts as an empty join object and is replaced by each fetch result, which can be null.
        /// </summary>
        public clsStockModel_Join stocks = new clsStockModel_Join();
        public List<clsStockModel> updatedStockList = new List<clsStockModel>();

        ObservableCollection<clsStockModel> _stockList;
        public ObservableCollection<clsStockModel> StockList
        {
            get { return _stockList; }
            set
            {
                _stockList = value;
                OnPropertyChanged(nameof(StockList));
            }
        }

        ObservableCollection<clsStockModel> _itemList;
        public ObservableCollection<clsStockModel> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                OnPropertyChanged(nameof(ItemList));
            }
        }

        clsStockModel _selectedProduct;
        public clsStockModel SelectedProduct
        {
            get { return _selectedProduct; }
            set
            {
                SetProperty(ref _selectedProduct, value);
            }
        }

        #endregion

        #region Constructor and other method

        public async Task GetStocks(string dvsn_cd)
        {
            try
            {
                stocks = await new clsCommonDA().GetStocks_Substockiest(GlobalClass.Retailer_code, GlobalClass.Tally_Retailer_code, dvsn_cd);
                if (stocks != null)
                {
                    // Stock rows are used only when the list is non-empty and its first row has a
                    // non-blank itm_cd; otherwise completeStockList and StockList keep their
                    // earlier values.
                    if (stocks.stockList != null && stocks.stockList.Count > 0 && !string.IsNullOrWhiteSpace(stocks.stockList.FirstOrDefault().itm_cd))
                    {
                        completeStockList = stocks.stockList;

                        // Example: code "005" with rows whose pg is "005", "005" and "001" gives
                        // fanList and StockList two rows, while completeStockList keeps all three.
                        if (dvsn_cd == "010")
                        {
                            kapList = stocks.stockList.Where(x => x.pg == "010").ToList();
                            StockList = new ObservableCollection<clsStockModel>(kapList);
                        }

                        if (dvsn_cd == "004")
                        {
                            dapList = stocks.stockList.Where(x => x.pg == "004").ToList();
                            StockList = new ObservableCollection<clsStockModel>(dapList);
                        }

                        if (dvsn_cd == "005")
                        {
                            fanList = stocks.stockList.Where(x => x.pg == "005").ToList();
                            StockList = new ObservableCollection<clsStockModel>(fanList);
                        }

                        if (dvsn_cd == "001")
                        {
                            lightList = stocks.stockList.Where(x => x.pg == "001").ToList();
                            StockList = new ObservableCollection<clsStockModel>(lightList);
                        }

                        if (dvsn_cd == "007")
                        {
                            mrList = stocks.stockList.Where(x => x.pg == "007").ToList();
                            StockList = new ObservableCollection<clsStockModel>(mrList);
                        }
                    }

                    // ItemList is replaced only when products come back, independently of the
                    // stock check, so an empty product list leaves the earlier ItemList in place.
                    if (stocks.productList != null && stocks.productList.Count > 0)
                    {
                        ItemList = new ObservableCollection<clsStockModel>(stocks.productList);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the returned task completes normally even when
                // loading failed.
                UserDialogs.Instance.Alert("Unable to load stocks. " + ex.Message);
            }
        } 
        #endregion
    }
}
