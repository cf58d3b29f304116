/*
 * Holds the retailer's web orders for the edit list. GetOrderList loads them for a status code
 * into both TempOrderList and OrderList, and GetSearchResults filters the full TempOrderList into
 * OrderList. Each search therefore starts from the last loaded set, not from earlier results.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class EditOmniOrderListViewModel : BaseViewModel
    {
        private ObservableCollection<clsOmni_Order_List_Model> _orderList;
        public ObservableCollection<clsOmni_Order_List_Model> OrderList { get => _orderList; set => SetProperty(ref _orderList, value); }

        public ObservableCollection<clsOmni_Order_List_Model> TempOrderList = new ObservableCollection<clsOmni_Order_List_Model>();

        public ObservableCollection<clsOmni_Order_List_Model> GetSearchResults(string searchedText)
        {
            // The fields are upper-cased but searchedText is not, so callers pass it in upper
            // case. For example, "AB12" matches order number "ab12". A null field throws.
            OrderList = new ObservableCollection<clsOmni_Order_List_Model>(TempOrderList.Where(x => x.Order_number.ToUpper().Contains(searchedText) || x.Status.ToUpper().Contains(searchedText) || x.Delivery_Pincode.ToUpper().Contains(searchedText) || x.Area.ToUpper().Contains(searchedText)));
            return OrderList;
        }

        /// <summary>The web orders of the retailer with that status code ("0" all, "E" open, "A"/"D" delivered without/with invoice copy, "C" cancelled).</summary>
        public async Task<string> GetOrderList(string status)
        {
            try
            {
                List<clsOmni_Order_List_Model> lst = await new clsCommonDA().GetEditOmniOrderList(status);
                // The same collection instance goes to both properties. A null result loads an
                // empty list.
                OrderList = TempOrderList = new ObservableCollection<clsOmni_Order_List_Model>(lst ?? new List<clsOmni_Order_List_Model>());
                return "S";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }

    public class StatusModel
    {
        public string StatusId { get; set; }
        public string StatusDesc { get; set; }
    }
}
