/*
 * Loads sub-stockist sales orders for a date range, splits each joined record into a header list
 * and a flat detail list, and totals the header amounts as a string. The three lists are replaced
 * with empty lists before the fetch, so a run with no customer data or no orders leaves them empty
 * and TotalAmt as "0".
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
    public class SubstockiestOrderViewModel : BaseViewModel
    {

        #region Global Declaration

        private List<DSO_Retailer_so_join_V2> _orderData;
        public List<DSO_Retailer_so_join_V2> OrderData
        {
            get { return _orderData; }
            set
            {
                _orderData = value;
                OnPropertyChanged(nameof(OrderData));
            }
        }

        private List<DSO_Retailer_so_dtl_int_V2> _orderDetailsData;
        public List<DSO_Retailer_so_dtl_int_V2> OrderDetailsData
        {
            get { return _orderDetailsData; }
            set
            {
                _orderDetailsData = value;
                OnPropertyChanged(nameof(OrderDetailsData));
            }
        }

        private List<DSO_Retailer_so_hdr_int_V2> _orderList;
        public List<DSO_Retailer_so_hdr_int_V2> OrderList
        {
            get { return _orderList; }
            set
            {
                _orderList = value;
                OnPropertyChanged(nameof(OrderList));
            }
        }


        private string _totalAmt;
        public string TotalAmt
        {
            get { return _totalAmt; }
            set
            {
                _totalAmt = value;
                OnPropertyChanged(nameof(TotalAmt));
            }
        }

        #endregion

        #region Constructor and other method

        public async Task GetOrderList(DateTime fromdate, DateTime todate)
        {
            // Without internet the lists and total keep their earlier values and only an alert is
            // shown.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                OrderData = new List<DSO_Retailer_so_join_V2>();
                OrderList = new List<DSO_Retailer_so_hdr_int_V2>();
                OrderDetailsData = new List<DSO_Retailer_so_dtl_int_V2>();

                // Only the first entry of App.Cust_Data supplies the customer, branch and retailer
                // codes; both dates are sent as text in dd-MMM-yyyy form.
                if (App.Cust_Data != null && App.Cust_Data.Count > 0)
                {
                    OrderData = await new clsCommonDA().GetSubStockiestSalesOrder(App.Cust_Data[0].Cust_Cd, App.Cust_Data[0].Br_Cd, App.Cust_Data[0].Retailer_Cd, fromdate.ToString("dd-MMM-yyyy"), todate.ToString("dd-MMM-yyyy"));
                }

                if (OrderData != null && OrderData.Count > 0)
                {
                    //Getting all retailer sales order
                    foreach (var order in OrderData)
                    {
                        // Records with a null header are skipped, so OrderList can be shorter than
                        // OrderData and headers are not matched to details by index.
                        if (order.Header_data != null)
                            OrderList.Add(order.Header_data);

                        if (order.Detail_List != null && order.Detail_List.Count > 0)
                            OrderDetailsData.AddRange(order.Detail_List); ;
                    }
                }
                // Each header's Ord_Amt is converted to double and summed; example: amounts 100.5
                // and 49.5 give 150, so TotalAmt becomes "150".
                TotalAmt = Convert.ToString(OrderList.Sum(x => Convert.ToDouble(x.Ord_Amt)));
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
            }
        }
        #endregion
    }
}
