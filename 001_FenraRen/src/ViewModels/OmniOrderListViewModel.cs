/*
 * Keeps the omni-channel order list for one status and filters it in memory. GetOrderList fetches
 * the orders and points both OrderList and TempOrderList at the same new collection.
 * GetSearchResults filters TempOrderList into a new OrderList, so TempOrderList keeps the full set
 * for later searches. GetOrderList returns "S" on success and the exception message on failure. If
 * the fetched list is null it returns "E" and both lists are left unchanged.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenraRen.ViewModels
{
    public class OmniOrderListViewModel : BaseViewModel
    {
        #region Properties

        private ObservableCollection<clsOmni_Order_List_Model> _orderList;
        public ObservableCollection<clsOmni_Order_List_Model> OrderList
        {
            get { return _orderList; }
            set
            {
                _orderList = value;
                OnPropertyChanged("OrderList");
            }
        }

        #endregion

        /// <summary>
        /// Full result of the last GetOrderList, used as the source for every search.
        /// </summary>
        public ObservableCollection<clsOmni_Order_List_Model> TempOrderList = new ObservableCollection<clsOmni_Order_List_Model>();
        public string Type = string.Empty;
        public string PageType = string.Empty;

        #region Methods

        public ObservableCollection<clsOmni_Order_List_Model> GetSearchResults(string searchedText)
        {
            // Field values are upper-cased but searchedText is not, so the caller must pass
            // upper-case text: "ord" never matches and "ORD" does. An empty string matches every
            // order. A null field throws, and no catch exists here.
            OrderList = new ObservableCollection<clsOmni_Order_List_Model>(TempOrderList.Where(x => x.Order_number.ToUpper().Contains(searchedText) || x.Status.ToUpper().Contains(searchedText) || x.Delivery_Pincode.ToUpper().Contains(searchedText) || x.Area.ToUpper().Contains(searchedText)));
            return OrderList;
        }

        public async Task<string> GetOrderList(string status)
        {
            string strError = "E";
            try
            {
                List<clsOmni_Order_List_Model> lst = await new clsCommonDA().GetOmniOrderList(status);
                if (lst != null)
                {
                    OrderList = new ObservableCollection<clsOmni_Order_List_Model>(lst);
                    // Same instance as OrderList at this point. A later search assigns a new
                    // OrderList, so TempOrderList keeps the full list.
                    TempOrderList = OrderList;
                    strError = "S";
                }
            }
            catch (Exception ex)
            {
                strError = ex.Message;
            }
            return strError;
        }

        #endregion
    }
}
