/*
 * Loads the retailer's sales orders for a date range and splits them into one flat list of headers
 * and one flat list of all their lines, then totals Ord_Amt across the headers. It runs only with
 * internet access; otherwise it shows an alert and keeps the previous lists.
 */
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenraRen.ViewModels
{
    public class DailySalesOrderReportViewModel : BaseViewModel
    {
        private List<DSO_Retailer_so_hdr_int_V2> _orderList = new List<DSO_Retailer_so_hdr_int_V2>();
        private List<DSO_Retailer_so_dtl_int_V2> _orderDetailsData = new List<DSO_Retailer_so_dtl_int_V2>();
        private string _totalAmt;

        public List<DSO_Retailer_so_hdr_int_V2> OrderList { get => _orderList; set => SetProperty(ref _orderList, value); }
        public List<DSO_Retailer_so_dtl_int_V2> OrderDetailsData { get => _orderDetailsData; set => SetProperty(ref _orderDetailsData, value); }
        public string TotalAmt { get => _totalAmt; set => SetProperty(ref _totalAmt, value); }

        /// <summary>The retailer's own sales orders dated from fromdate to todate, with their lines and total amount.</summary>
        public async Task GetOrderList(DateTime fromdate, DateTime todate)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var orders = new List<DSO_Retailer_so_join_V2>();
                // Without customer data, orders stays an empty list, so both lists come out empty
                // and TotalAmt is "0".
                if (App.Cust_Data != null && App.Cust_Data.Count > 0)
                    orders = await new clsCommonDA().GetRetailerSalesOrder(App.Cust_Data[0].Cust_Cd, App.Cust_Data[0].Br_Cd, App.Cust_Data[0].Retailer_Cd, fromdate.ToString("dd-MMM-yyyy"), todate.ToString("dd-MMM-yyyy"));
                // Entries with a null header or a null detail list are skipped only on that side,
                // so OrderDetailsData is not grouped by order. A null reply yields empty lists.
                OrderList = orders?.Where(x => x.Header_data != null).Select(x => x.Header_data).ToList() ?? new List<DSO_Retailer_so_hdr_int_V2>();
                OrderDetailsData = orders?.Where(x => x.Detail_List != null).SelectMany(x => x.Detail_List).ToList() ?? new List<DSO_Retailer_so_dtl_int_V2>();
                TotalAmt = Convert.ToString(OrderList.Sum(x => Convert.ToDouble(x.Ord_Amt)));
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
            }
        }
    }
}
