/*
 * Fetches the payments collected from the sub-stockiest's retailers for a date range when online,
 * exposes them as OSList and sums their coll_amt into TotalOSAmt. Offline it only shows an alert
 * and leaves both values untouched.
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
    public class CollectionViewModel : BaseViewModel
    {
        private IEnumerable<clsRetailerCollection> _osList = new List<clsRetailerCollection>();
        private string _totalOSAmt;

        public IEnumerable<clsRetailerCollection> OSList { get => _osList; set => SetProperty(ref _osList, value); }
        public string TotalOSAmt { get => _totalOSAmt; set => SetProperty(ref _totalOSAmt, value); }

        /// <summary>The payments collected from the sub-stockiest's retailers from fromdate to todate, and their total.</summary>
        public async Task GetCollectionList(DateTime fromdate, DateTime todate)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                List<clsRetailerCollection> list = null;
                // Without customer data no request is made, so OSList becomes empty and TotalOSAmt
                // becomes "0".
                if (App.Cust_Data != null && App.Cust_Data.Count > 0)
                    list = await new clsCommonDA().GetSubStockiestCollection(App.Cust_Data[0].Cust_Cd, App.Cust_Data[0].Br_Cd, App.Cust_Data[0].Retailer_Cd, fromdate.ToString("dd-MMM-yyyy"), todate.ToString("dd-MMM-yyyy"));
                OSList = list ?? new List<clsRetailerCollection>();
                TotalOSAmt = Convert.ToString(OSList.Sum(x => Convert.ToDouble(x.coll_amt)));
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
            }
        }
    }
}
