/*
 * Fetches the service requests tied to the retailer's mobile number from a web service and exposes
 * them with two flags that mark whether a list or an empty state applies. GetData checks
 * connectivity, shows a loading dialog, posts a search request and then unwraps two layers: the
 * HTTP-level response and a JSON envelope whose message holds the serialized list. A failure at
 * each layer ends in an alert, analytics events are logged at start and end, and the finally block
 * hides the loading dialog on every exit, including early returns.
 */
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenraRen.ViewModels
{
    public class ServiceRequestViewModel : BaseViewModel
    {
        #region Global Declaration

        bool _isData;
        public bool IsData
        {
            get { return _isData; }
            set
            {
                SetProperty(ref _isData, value);
            }
        }

        bool _isNoData;
        public bool IsNoData
        {
            get { return _isNoData; }
            set
            {
                SetProperty(ref _isNoData, value);
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings see a non-null list before GetData replaces
        /// it.
        /// </summary>
        ObservableCollection<Service_Request_Data> _sRList = new ObservableCollection<Service_Request_Data>();
        public ObservableCollection<Service_Request_Data> SRList
        {
            get
            {
                return _sRList;
            }
            set
            {
                SetProperty(ref _sRList, value);
            }
        }

        #endregion

        #region Constructor and other method

        public ServiceRequestViewModel()
        {
            // Both flags start false, so neither the list state nor the empty state is flagged
            // before the first load.
            IsNoData = false;
            IsData = false;
        }

        public async Task GetData()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Analytics.TrackEvent("Service Request View", new Dictionary<string, string>
            {
                { "UserName", GlobalClass.Retailer_code },
                { "Start Time", DateTime.Now.ToString() },
                { "Titel", "GetData" },
                { "Remarks", string.Empty },
                { "End Time", string.Empty }
            });

                    // The loading dialog is shown before the mobile-number check; the return there
                    // still runs the finally block, which hides the dialog and logs the end event.
                    UserDialogs.Instance.ShowLoading();

                    if (string.IsNullOrWhiteSpace(App.Retailer_Detail.MOBILE))
                    {
                        UserDialogs.Instance.Alert("Kindly update Mobile Number!");
                        return;
                    }

                    // The search filters only by mobile number; every other filter is sent as an
                    // empty string.
                    Search_SR_Data search = new Search_SR_Data();
                    search.strassignDt = "";
                    search.strbccdID = "";
                    search.strbranch = "";
                    search.strcallDt = "";
                    search.strcomplaintCd = "";
                    search.strcustName = "";
                    search.strfrmDt = "";
                    search.strip = "";
                    search.strmobileNo = App.Retailer_Detail.MOBILE;
                    search.strpincode = "";
                    search.strstatus = "";
                    search.strtechId = "";
                    search.strtoDt = "";

                    ServiceRequest sR_Data = new ServiceRequest();
                    sR_Data.Search_Detail = search;

                    string path = GlobalClass.MvcServicePath + @"ServiceRequest/GetServiceRequest";

                    Rest_Response response = await WebService.PostData(sR_Data, path, false);
                    // A null response is treated as a network failure, and a non-200 HTTP status
                    // shows the response's ErrorMessage.
                    if (response != null)
                    {
                        if (response.status_code == 200)
                        {
                            // The body is an envelope with its own StatusCode, checked apart from
                            // the HTTP status. On success its ResponseMessage is itself a JSON
                            // string holding the list, so it is deserialized a second time; on
                            // failure the same ResponseMessage is shown as the alert text.
                            SR_Response sR_Response = JsonConvert.DeserializeObject<SR_Response>(response.response_body);
                            if (sR_Response.StatusCode == 200)
                            {
                                ObservableCollection<Service_Request_Data> data_List = JsonConvert.DeserializeObject<ObservableCollection<Service_Request_Data>>(sR_Response.ResponseMessage);
                                // If the inner list deserializes to null, SRList and both flags
                                // keep their earlier values.
                                if (data_List != null)
                                {
                                    // An empty list switches the flags to the no-data state but
                                    // leaves SRList holding whatever it held before.
                                    if (data_List.Count == 0)
                                    {
                                        IsData = false;
                                        IsNoData = true;
                                        return;
                                    }

                                    SRList = data_List;
                                    IsData = true;
                                    IsNoData = false;
                                }
                            }
                            else
                            {
                                Analytics.TrackEvent("Get Service Request", new Dictionary<string, string>
                {
                    { "UserName", GlobalClass.Retailer_code },
                    { "Start Time", string.Empty },
                    { "Titel", "Submit Product Command" },
                    { "Remarks", "Error - " + sR_Response.ResponseMessage },
                    { "End Time", string.Empty }
                });

                                UserDialogs.Instance.Alert(sR_Response.ResponseMessage);
                            }
                        }
                        else
                        {
                            Analytics.TrackEvent("Service Request View", new Dictionary<string, string>
                    {
                        { "UserName", GlobalClass.Retailer_code },
                        { "Start Time", string.Empty },
                        { "Titel", "GetData" },
                        { "Remarks", "Error - " + response.ErrorMessage },
                        { "End Time", string.Empty }
                    });

                            UserDialogs.Instance.Alert("Error - " + response.ErrorMessage);
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("Network Error!");
                    }
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet Connection!");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a deserialization error, is reported with this tag,
                // moves the flags to the no-data state and shows the exception message.
                Dictionary<string, string> dic = new Dictionary<string, string>
                {
                    { "Service Request View", "GetData" }
                };
                Crashes.TrackError(ex, dic);
                IsData = false;
                IsNoData = true;
                UserDialogs.Instance.Alert("Error - " + ex.Message);
            }
            finally
            {
                // Runs on every path, so the end event with its end time is logged whether the
                // load succeeded, failed or returned early.
                Analytics.TrackEvent("Service Request View", new Dictionary<string, string>
    {
        { "UserName", GlobalClass.Retailer_code },
        { "Start Time", string.Empty },
        { "Titel", "GetData" },
        { "Remarks", string.Empty },
        { "End Time", DateTime.Now.ToString() }
    });

                UserDialogs.Instance.HideLoading();
            }
        } 

        #endregion
    }
}
