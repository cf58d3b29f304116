/*
 * Gathers a retailer's ledger view: customer records, outstanding summary, pending orders,
 * outstanding details, post-dated cheques and reward-cycle points. Get_BRILEREL_Cust_data has to
 * complete first. The order, beat-map and outstanding calls take customer, branch and retailer
 * codes from the first RetailerCustDetails entry and fall back to empty strings when it is
 * missing. The order, beat-map and weekly-update methods show an alert when there is no internet,
 * while GetOSSummary just returns.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.Views;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class LedgerDetailPageViewModel : BaseViewModel
    {
        public LedgerDetailPageViewModel()
        {

        }

        private List<clsBRILEREL_Cust_Data> _retailerCustDetails;
        private DSO_retailer_OS_summary _retailer_OS_Summary;
        private DSO_pending_SO_hdr _dso_pending_so;
        private DSO_Ledger_Details _dso_Ledger_Details;
		private string _retailerName;

        public List<clsBRILEREL_Cust_Data> RetailerCustDetails
        {
            get { return _retailerCustDetails; }
            set
            {
                _retailerCustDetails = value;
                OnPropertyChanged("RetailerCustDetails");
            }
        }

        public DSO_retailer_OS_summary Retailer_OS_Summary
        {
            get { return _retailer_OS_Summary; }
            set
            {
                _retailer_OS_Summary = value;
                OnPropertyChanged("Retailer_OS_Summary");
            }
        }

        public DSO_pending_SO_hdr DSO_Pending_SO
        {
            get { return _dso_pending_so; }
            set
            {
                _dso_pending_so = value;
                OnPropertyChanged("DSO_Pending_SO");
            }
        }

        public DSO_Ledger_Details Dso_Ledger_Details
        {
            get
            {
                return _dso_Ledger_Details;
            }

            set
            {
                _dso_Ledger_Details = value;
                OnPropertyChanged("Dso_Ledger_Details");
            }
        }

        /// <summary>
        /// Plain fields filled by GetOSSummary without change notification; a view must read them
        /// after that call completes.
        /// </summary>
        public List<DSO_retailer_OS_Dtl> Dso_Retailer_OS_Dtls = new List<DSO_retailer_OS_Dtl>();

        public List<DSO_Pdc_details> PDC_Details = new List<DSO_Pdc_details>();

		public string RetailerName
		{
			get { return _retailerName; }
			set
			{
				_retailerName = value;
				OnPropertyChanged("RetailerName");
			}
		}

        /// <summary>
        /// Looks up customer records by GlobalClass.Retailer_code; any exception shows an alert and
        /// leaves RetailerCustDetails as it was.
        /// </summary>
        public async System.Threading.Tasks.Task Get_BRILEREL_Cust_data()
        {
			try
			{
				var Cust_List = await new clsCommonDA().Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
				RetailerCustDetails = Cust_List;
			}
			catch (Exception ex)
			{
				UserDialogs.Instance.Alert("Unable to load customer details");
			}
        }

        /// <summary>
        /// Nothing returned by the service call is stored here, and any exception is caught and
        /// ignored, so callers see completion either way.
        /// </summary>
        public async System.Threading.Tasks.Task GetOrderDetails()
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    
                    // Argument order is customer code, branch code, retailer code, matching the
                    // beat-map call.
                    await new clsCommonDA().GetOrderDetails(RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Cust_Cd : string.Empty,
                                                            RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Br_Cd : string.Empty,
                                                            RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Retailer_Cd : string.Empty);

                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet available");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same pattern as GetOrderDetails for the beat map: no result is kept and exceptions are
        /// ignored.
        /// </summary>
        public async System.Threading.Tasks.Task GetRetailerBeatMapping()
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await new clsCommonDA().Get_Retailer_Beat_Map(RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Cust_Cd : string.Empty,
                                                            RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Br_Cd : string.Empty,
                                                            RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Retailer_Cd : string.Empty);
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet available");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Formats the first cycle as its start and end joined by " to ", so start S and end E give
        /// "S to E", and takes its points. With no cycles the period is empty and the points read
        /// "0".
        /// </summary>
        public async System.Threading.Tasks.Task GetRetailerWeeklyUpdate()
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    var cycles = await new clsCommonDA().Getrunning_cycle_sumV2(GlobalClass.Retailer_code.ToString());
                    Curr_cycle = cycles != null && cycles.Count > 0 ? cycles[0].cycle_start_dt + " to " + cycles[0].cycle_end_dt : String.Empty;
                    Earned_pts = cycles != null && cycles.Count > 0 ? cycles[0].Pts_up_to_dt : "0";
                }
                else
                {
                    UserDialogs.Instance.Alert("No Internet available");
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing when there is no internet; otherwise a null result or an exception shows
        /// the same alert.
        /// </summary>
        public async System.Threading.Tasks.Task GetOSSummary()
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    // Argument order here is customer, retailer, branch, unlike the customer,
                    // branch, retailer order used for orders and beat mapping.
                    var os_data = await new clsCommonDA().Get_OS_Summary_Data(RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Cust_Cd : string.Empty,
                                                                                RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Retailer_Cd : string.Empty,
                                                                                RetailerCustDetails != null && RetailerCustDetails.Count > 0 ? RetailerCustDetails[0].Br_Cd : string.Empty);

                    // Returns before touching any property, so values from an earlier load stay
                    // visible.
                    if (os_data == null)
                    {
                        UserDialogs.Instance.Alert("Unable to load outstanding summary");
                        return;
                    }
                    // Stores the whole record first, then copies its parts into the separate bound
                    // properties and the two plain detail lists.
                    this.Dso_Ledger_Details = os_data;
                    this.Retailer_OS_Summary = Dso_Ledger_Details.OS_Data;
                    this.DSO_Pending_SO = Dso_Ledger_Details.Order_data;
                    this.Dso_Retailer_OS_Dtls = Dso_Ledger_Details.OS_Detail;
                    this.PDC_Details = Dso_Ledger_Details.PDC_Detail;
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("Unable to load outstanding summary");
            }
        }

        /// <summary>
        /// Set only by GetRetailerWeeklyUpdate; empty when the cycle list is null or empty.
        /// </summary>
        private string _curr_cycle;
        public string Curr_cycle
        {
            get { return _curr_cycle; }
            set
            {
                _curr_cycle = value;
                OnPropertyChanged("Curr_cycle");
            }
        }

        /// <summary>
        /// Kept as text from the service; "0" when no cycle is returned.
        /// </summary>
        private string _earned_pts;
        public string Earned_pts
        {
            get { return _earned_pts; }
            set 
            {
                _earned_pts = value;
                OnPropertyChanged("Earned_pts");
            }
        }
    }
}
