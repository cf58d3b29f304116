/*
 * Three fetchers for the retailer's running-cycle and SKU data, each checking network access
 * before calling a new clsCommonDA with GlobalClass.Retailer_code. Without internet they show an
 * alert and return null, so callers must handle null as well as a list. Service exceptions are not
 * caught here and surface through the returned task.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace FenraRen.ViewModels
{
    public class BRILERELPointsPageViewModel : BaseViewModel
    {
        public async Task<List<clsRunning_cycle_dtl_sum>> GetRunningCycleDetails(string dvsn_cd)
        {
            // Only full internet access counts; constrained or local-only access takes the offline
            // branch.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await new clsCommonDA().Getrunning_cycle_dtlV2(GlobalClass.Retailer_code, dvsn_cd);
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
                return null;
            }
        }

        public async Task<List<clsConsistentRetailer>> GetCurrCycleSKUDetails(string dvsn_cd)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                return await new clsCommonDA().getCurrCycleSKUDtlV2(GlobalClass.Retailer_code, dvsn_cd);
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
                return null;
            }
        }

        public async Task<List<clsRunning_cycle_sum>> GetRetailerWeeklyData()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Unlike the other two, this call takes no division code and passes the retailer
                // code as a string.
                return await new clsCommonDA().Getrunning_cycle_sumV2(GlobalClass.Retailer_code.ToString());
            }
            else
            {
                UserDialogs.Instance.Alert("No Internet available");
                return null;
            }
        }
    }
}
