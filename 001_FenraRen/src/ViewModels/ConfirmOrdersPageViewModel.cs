/*
 * Holds the bindable summary of the confirm screen (retailer, customer, SKU count, quantity,
 * amount and product lines) and saves the order. SaveOrder wraps the header and its lines into one
 * DSO_Retailer_so_join and hands both to SaveSalesOrder in a single call.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class ConfirmOrdersPageViewModel : BaseViewModel
    {
        private string _retailerName, _cust_Nm, _totalNoOfSKU, _totalOrderedQty, _totalAmt;
        private List<focusedjoinlist> _productList;

        public string RetailerName { get => _retailerName; set => SetProperty(ref _retailerName, value); }
        public string Cust_Nm { get => _cust_Nm; set => SetProperty(ref _cust_Nm, value); }
        public string TotalNoOfSKU { get => _totalNoOfSKU; set => SetProperty(ref _totalNoOfSKU, value); }
        public string TotalOrderedQty { get => _totalOrderedQty; set => SetProperty(ref _totalOrderedQty, value); }
        public string TotalAmt { get => _totalAmt; set => SetProperty(ref _totalAmt, value); }
        public List<focusedjoinlist> ProductList { get => _productList; set => SetProperty(ref _productList, value); }

        /// <summary>Stores the order with its lines; "S" when saved, else the reason it was not.</summary>
        public async Task<string> SaveOrder(DSO_Retailer_so_hdr_int header, List<DSO_Retailer_so_dtl_int> details)
        {
            try
            {
                // An exception is not rethrown. Its message is returned in place of a status, so
                // callers can tell success only by comparing the result against "S".
                return await new clsCommonDA().SaveSalesOrder(new DSO_Retailer_so_join { Header_data = header, Detail_List = details });
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
