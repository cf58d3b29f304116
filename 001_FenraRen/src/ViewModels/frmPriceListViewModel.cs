/*
 * Loads the retailer's price list for display. Init shows a loader and fetches the list only when
 * internet access is available. On a 200 response it deserializes the JSON body into ItemList and
 * takes the distributor and price-list names from the first row. It also builds a localized
 * retailer label. Every other outcome shows an alert, and the finally block always hides the
 * loader.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using FenraRen.Models;
using FenraRen.Resx;
using FenraRen.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenraRen.ViewModels
{
    public class frmPriceListViewModel : BaseViewModel
    {
        public frmPriceListViewModel()
        {
        }

        #region PROPERTIES____________________

        ObservableCollection<clsItemPricelist> _itemList;
        public ObservableCollection<clsItemPricelist> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                OnPropertyChanged("ItemList");
            }
        }
        
        string _distName;
        public string DistName
        {
            get { return _distName; }
            set
            {
                _distName = value;
                OnPropertyChanged("DistName");
            }
        }

        string _priceListName;
        public string PriceListName
        {
            get { return _priceListName; }
            set
            {
                _priceListName = value;
                OnPropertyChanged("PriceListName");
            }
        }

		string _retailerName;
		public string Retailername
		{
			get { return _retailerName; }
			set
			{
				_retailerName = value;
				OnPropertyChanged("Retailername");
			}
		}

		#endregion

		#region FUNCTIONS_____________________

		/// <summary>
		/// Without internet access nothing is fetched and no alert is shown; the loader is simply
		/// hidden by the finally block.
		/// </summary>
		public async Task Init()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Rest_Response restResponse = await clsCommonDA.getPriceList(GlobalClass.Retailer_code.ToString());

                    if (restResponse != null)
                    {
                        // Only status 200 counts as success; any other code, including other 2xx
                        // codes, shows the response's ErrorMessage.
                        if (restResponse.status_code == 200)
                        {
                            ObservableCollection<clsItemPricelist> priceListdata = JsonConvert.DeserializeObject<ObservableCollection<clsItemPricelist>>(restResponse.response_body);

                            if (priceListdata != null && priceListdata.Count > 0)
                            {
                                // Copied into a new collection, so ItemList does not share a
                                // collection instance with the deserialized result.
                                ItemList = new ObservableCollection<clsItemPricelist>(priceListdata);
                                // The first row's values label the whole list, because the rows
                                // are not checked for differing customer codes or price-list
                                // names.
                                DistName = priceListdata.Select(x => x.cust_Cd).FirstOrDefault();
                                PriceListName = priceListdata.Select(x => x.PRICE_LST_NM).FirstOrDefault();
								// The prefix comes from the RetailerName resource in the
								// App.LanguagePreference culture. For example, with the prefix
								// "Retailer: ", the name "Ravi Stores" and the code 1042, the
								// result is "Retailer: Ravi Stores (1042)".
								Retailername = AppResources.ResourceManager.GetString("RetailerName", new System.Globalization.CultureInfo(App.LanguagePreference)) + GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";

							}
							else
                            {
                                // The loader is hidden before the alert so the alert is not shown
                                // beneath it; the finally block calls HideLoading again
                                // afterwards.
                                UserDialogs.Instance.HideLoading();
                                UserDialogs.Instance.Alert("No pricelist found");
                            }
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Error - " + restResponse.ErrorMessage);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Network Error");
                    }
                }
            }
            catch (Exception ex)
            {
                // This covers deserialization errors and a failing CultureInfo lookup as well as
                // service errors, showing the exception message.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Error - " + ex.Message);

            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

		#endregion
	}
}
