/*
 * Looks up a complaint by number through SearchCommand and fills the call number, customer,
 * BCCD/BCM name and history list for display. IsData is cleared at the start of each search and
 * set only once a complaint is found, so the detail section stays hidden on any failure. Empty
 * input, no connection, no result and a non-200 status each show their own alert. Unexpected
 * exceptions are reported to App Center Crashes without an alert.
 */
using Acr.UserDialogs;
using BRILEREL.JSONRootObjects;
using FenraRen.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class TrackComplaintViewModel : BaseViewModel
    {
        string _complaintNo;
        public string ComplaintNo
        {
            get => _complaintNo;
            set => SetProperty(ref _complaintNo, value);
        }

        bool _isData;
        public bool IsData
        {
            get => _isData;
            set => SetProperty(ref _isData, value);
        }

        string _callNo;
        public string CallNo
        {
            get => _callNo;
            set => SetProperty(ref _callNo, value);
        }

        string _customerName;
        public string CustomerName
        {
            get => _customerName;
            set => SetProperty(ref _customerName, value);
        }

        string _bCCDName;
        public string BCCDName
        {
            get => _bCCDName;
            set => SetProperty(ref _bCCDName, value);
        }

        ObservableCollection<ComplaintHistory> _complaintHistoryList = new ObservableCollection<ComplaintHistory>();
        public ObservableCollection<ComplaintHistory> ComplaintHistoryList
        {
            get => _complaintHistoryList;
            set => SetProperty(ref _complaintHistoryList, value);
        }

        Command _searchCommand;
        /// <summary>
        /// The command is created on first read and reused after that.
        /// </summary>
        public Command SearchCommand => _searchCommand ?? (_searchCommand = new Command(() => ExecuteSearchCommand()));

        /// <summary>
        /// This is async void because it runs from a command. Nothing can await it, so exceptions
        /// inside the try are caught here.
        /// </summary>
        async void ExecuteSearchCommand()
        {
            IsData = false;

            if (string.IsNullOrWhiteSpace(ComplaintNo))
            {
                UserDialogs.Instance.Alert("Please Enter Complaint No!", null, null);
                return;
            }

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                UserDialogs.Instance.Alert("No Internet Connection!", null, null);
                return;
            }

            try
            {
                UserDialogs.Instance.ShowLoading();

                // The number is trimmed and escaped so that it travels as one path segment.
                var result = await WebService.GetData("/getComplaintDtl/" + Uri.EscapeDataString(ComplaintNo.Trim()), true);

                if (result == null)
                {
                    UserDialogs.Instance.Alert("Network Error!", null, null);
                }
                else if (result.status_code != 200)
                {
                    UserDialogs.Instance.Alert("Error - " + result.ErrorMessage, null, null);
                }
                else
                {
                    // A body that deserialises to null, or that has no getComplaintDtlResult,
                    // counts as not found. The return below still passes through finally, which
                    // hides the loading dialog.
                    var complaint = JsonConvert.DeserializeObject<ComplaintDetail>(result.response_body)?.getComplaintDtlResult;

                    if (complaint == null)
                    {
                        UserDialogs.Instance.Alert("Complaint not Found!", null, null);
                        return;
                    }

                    CallNo = complaint.COMPLAINTCODE;
                    CustomerName = complaint.CUSTOMERNAME;
                    // Shown as the ID and the name joined by a slash. A null part leaves that side
                    // empty.
                    BCCDName = complaint.BCCDID + "/" + complaint.BCMNAME;
                    // A null history list becomes an empty collection, so the bound list still
                    // renders.
                    ComplaintHistoryList = new ObservableCollection<ComplaintHistory>(complaint.ListComplaintHistory ?? new List<ComplaintHistory>());
                    IsData = true;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Track Complaint", "Search" } });
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
    }
}
