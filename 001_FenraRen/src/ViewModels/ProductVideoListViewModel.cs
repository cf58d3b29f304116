/*
 * Loads product videos for the current retailer into ProductVideoList. GetProductVideosData first
 * logs an App Center event, then, only with internet, fetches the list and replaces the whole
 * collection so bound views get one property change. Offline it does nothing, shows no message and
 * keeps the old list. Failures surface as an alert carrying the exception message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class ProductVideoListViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty rather than null so bindings have a collection before the first load.
        /// </summary>
        ObservableCollection<clsProduct_video> _productVideoList= new ObservableCollection<clsProduct_video>();
        private string _sKUCode;
        private string _description;

        public ProductVideoListViewModel()
        {
        }
        public string SKUCode { get { return _sKUCode; } set { SetProperty(ref _sKUCode, value); } }
            public string Description { get { return _description; } set { SetProperty(ref _description, value); } }

            public ObservableCollection<clsProduct_video> ProductVideoList { get { return _productVideoList; } set { SetProperty(ref _productVideoList, value); } }

            public async Task GetProductVideosData()
            {
                // The event is sent before the connectivity check, so it is logged even offline;
                // Start Time uses the local clock in its default string format.
                Analytics.TrackEvent("Create Service Request", new Dictionary<string, string> {
                { "UserName", GlobalClass.Retailer_code },
                { "Start Time", DateTime.Now.ToString() },
                { "Titel", "Init Service Request" },
                { "Remarks",   string.Empty},
                { "End Time",  string.Empty}
                });
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        clsCommonDA objclsCommonDA = new clsCommonDA();
                        var tmpList = await objclsCommonDA.Get_Product_Videos(GlobalClass.Retailer_code.ToString());
                        // A null result makes the ObservableCollection constructor throw
                        // ArgumentNullException, which is caught below and shown as an alert.
                        ProductVideoList = new ObservableCollection<clsProduct_video>(tmpList);
                    }
                    catch (Exception ex)
                    {
                        // Needs Application.Current.MainPage to be set when the load fails.
                        await Application.Current.MainPage.DisplayAlert("Error", "Unable to load product videos. " + ex.Message, "OK");
                    }
                }
            }
    }
}
