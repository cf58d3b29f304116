/*
 * Builds the list of product videos already downloaded on the device and labels each one with the
 * product description from the server. GetProductVideosData clears ProductVideoList and checks
 * storage read and write permissions, asking for each one that is not granted. Only when both are
 * granted does it fetch the server video list for GlobalClass.Retailer_code and read local
 * downloads through the platform's IVideoCompress service. It then matches Itm_cd to Product_Id to
 * fill Itm_nm. Any exception is shown to the user as an alert.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class OfflineVideoViewModel:BaseViewModel
    {

        #region Field

        private string _sKUCode;
        private string _description;

        #endregion

        #region Property

        public string SKUCode
        {
            get { return _sKUCode; }
            set => SetProperty(ref _sKUCode, value);
        }

        public string Description
        {
            get { return _description; }
            set => SetProperty(ref _description, value);
        }

        public ObservableCollection<Offline_Prd_Video> ProductVideoList
        {
            get { return _productVideoList; }
            set => SetProperty(ref _productVideoList, value);
        }

        #endregion

        public async Task GetProductVideosData()
        {
            try
            {
                ProductVideoList = new ObservableCollection<Offline_Prd_Video>();
                // The request runs only when the check did not return Granted. Its result
                // overwrites status, and that value is used by the check further down.
                var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.StorageRead>();

                }

                var status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
                if (status1 != PermissionStatus.Granted)
                {
                    status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();

                }


                // If either permission is still not granted, ProductVideoList stays as the empty
                // collection assigned at the start.
                if (status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                {
                    ObservableCollection<clsProduct_video> _jsonData = new ObservableCollection<clsProduct_video>();

                    // The server list is fetched before local downloads are read. It is fetched
                    // even when the device has no downloaded videos.
                    _jsonData = new ObservableCollection<clsProduct_video>(await new clsCommonDA().Get_Product_Videos(GlobalClass.Retailer_code.ToString()));

                    ProductVideoList = new ObservableCollection<Offline_Prd_Video>(DependencyService.Get<IVideoCompress>().GetAllDownloadedVideos());

                    foreach (var item in ProductVideoList)
                    {
                        // The first matching server row wins. For example, a local video with
                        // Itm_cd "A1" and two server rows with Product_Id "A1" takes the first
                        // row's Product_Desc. A video with no match keeps the Itm_nm returned by
                        // GetAllDownloadedVideos.
                        List<clsProduct_video> _tempData = _jsonData.Where(x => x.Product_Id == item.Itm_cd).ToList();
                        if (_tempData != null && _tempData.Count > 0 && _tempData.FirstOrDefault() != null)
                        {
                            item.Itm_nm = _tempData.FirstOrDefault().Product_Desc;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // The alert is sent to the main thread because, after the awaits, this code may be
                // running off the UI thread.
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Error", e.Message, "OK"));
            }



        }

        /// <summary>
        /// Starts as an empty collection, so ProductVideoList is non-null before the first load.
        /// </summary>
        private ObservableCollection<Offline_Prd_Video> _productVideoList = new ObservableCollection<Offline_Prd_Video>();

    }
}
