/*
 * Drives a cascading address lookup and an address-change save. Selections are kept as display
 * text: each Get*Data method maps the chosen text back to an id through the matching list, calls
 * the data service and rebuilds the next list. So GetCityData, GetAreaData and GetPincodeData must
 * run in that order, and only after stateList has been filled. Save_KYC_Change_Address first reads
 * the retailer's current KYC status to decide which header id to send. Load failures show up as
 * alerts, and save failures as a null result.
 */
using System;
using System.Collections.Generic;
using FenraRen.Models;
using System.Threading.Tasks;
using FenraRen.Services;
using System.Linq;
using FenraRen.Views;

namespace FenraRen.ViewModels
{
    public class KYCChangeAddViewModel : BaseViewModel
    {
        public KYCChangeAddViewModel()
        {
        }

        #region PROPERTIES________________


        public string MobileNo = string.Empty;
        /// <summary>
        /// Each lookup list holds Value (id) and Text (display name) pairs. The Selected*
        /// properties store Text only, so ids can be resolved only while these lists match what the
        /// user picked from.
        /// </summary>
        public List<FilterListData> stateList = new List<FilterListData>();
        public List<FilterListData> cityList = new List<FilterListData>();
        public List<FilterListData> areaList = new List<FilterListData>();
        public List<FilterListData> pincodeList = new List<FilterListData>();
        public AddressProof addressProof = new AddressProof();
        /// <summary>
        /// Null until Save_KYC_Change_Address runs; after that it holds the status returned by the
        /// most recent save attempt.
        /// </summary>
        public clsKYC_Details KycStatus;

        /// <summary>
        /// Created with an empty category list and empty shop data, so code reading
        /// marketData.Category_List or Shop_Data before any load does not hit null members.
        /// </summary>
        public clsMarket_Mapping_Join marketData = new clsMarket_Mapping_Join
        {
            Category_List = new List<clsMarket_Mapping_Category_Data>(),
            Shop_Data = new clsMarket_Mapping_Shop_Data()
        };

        /// <summary>
        /// Holds placeholder empty address data and state list until GetKYCChangeData replaces the
        /// whole object with what the service returns.
        /// </summary>
        public cls_KYC_Join Kyc_Change_data = new cls_KYC_Join()
        {
            Address_Data = new clsKYC_Details(),
            State_List = new List<clsCityStatePincode>()
        };

        string _proprietor_nm;
        public string Proprietor_nm
        {
            get { return _proprietor_nm; }
            set
            {
                _proprietor_nm = value;
                OnPropertyChanged("Proprietor_nm");
            }
        }
        string _address1;
        public string Address1
        {
            get { return _address1; }
            set
            {
                _address1 = value;
                OnPropertyChanged("Address1");
            }
        }
        string _address2;
        public string Address2
        {
            get { return _address2; }
            set
            {
                _address2 = value;
                OnPropertyChanged("Address2");
            }
        }
        string _address3;
        public string Address3
        {
            get { return _address3; }
            set
            {
                _address3 = value;
                OnPropertyChanged("Address3");
            }
        }
        /// <summary>
        /// Display text of the chosen state, not its id; the Get*Data methods look the id up in
        /// stateList by this text.
        /// </summary>
        string _selectedState;
        public string SelectedState
        {
            get { return _selectedState; }
            set
            {
                _selectedState = value;
                OnPropertyChanged("SelectedState");
            }
        }
        string _selectedCity;
        public string SelectedCity
        {
            get { return _selectedCity; }
            set
            {
                _selectedCity = value;
                OnPropertyChanged("SelectedCity");
            }
        }
        string _selectedArea;
        public string SelectedArea
        {
            get { return _selectedArea; }
            set
            {
                _selectedArea = value;
                OnPropertyChanged("SelectedArea");
            }
        }
        string _selectedPincode;
        public string SelectedPincode
        {
            get { return _selectedPincode; }
            set
            {
                _selectedPincode = value;
                OnPropertyChanged("SelectedPincode");
            }
        }

        string _selectedWhatsAppNo;
        public string SelectedWhatsAppNo
        {
            get { return _selectedWhatsAppNo; }
            set
            {
                _selectedWhatsAppNo = value;
                OnPropertyChanged("SelectedWhatsAppNo");
            }
        }
		string _selectedEmail;
		public string SelectedEmail
		{
			get { return _selectedEmail; }
			set
			{
				_selectedEmail = value;
				OnPropertyChanged("SelectedEmail");
			}
		}
		/// <summary>
		/// A DateTime, so it reads as DateTime.MinValue until a value is assigned.
		/// </summary>
		DateTime _selectedBirthDt;
		public DateTime SelectedBirthDt
		{
			get { return _selectedBirthDt; }
			set
			{
				_selectedBirthDt = value;
				OnPropertyChanged("SelectedBirthDt");
			}
		}

		string _selectedSpouseName;
		public string SelectedSpouseName
		{
			get { return _selectedSpouseName; }
			set
			{
				_selectedSpouseName = value;
				OnPropertyChanged("SelectedSpouseName");
			}
		}
		#endregion

		#region FUNCTIONS__________________

		/// <summary>
		/// Resolves SelectedState to an id, fetches that state's cities and replaces cityList with
		/// them. For example, with SelectedState "North" and a stateList entry {Value "7", Text
		/// "North"}, state_id becomes "7". If no entry matches, an empty id is sent to the service.
		/// </summary>
		public async Task GetCityData()
        {
            try
            {
                string state_id = string.Empty;

                // The Count > 0 test already guarantees a match, so the null branch below never
                // supplies the value. When several entries share the same text, the first entry's
                // Value wins.
                if (stateList != null && stateList.Count > 0
                    && stateList.Where(x => x.Text == SelectedState).ToList().Count > 0)
                {
                    state_id = stateList.Where(x => x.Text == SelectedState).FirstOrDefault() == null ? string.Empty : stateList.Where(x => x.Text == SelectedState).FirstOrDefault().Value;
                }

                var res = await new clsCommonDA().Get_City_Data(state_id);

                // The list is replaced before the result is checked, so an empty or null result
                // leaves cityList empty. If the service call throws, the old list is kept, because
                // this line is never reached.
                cityList = new List<FilterListData>();

                if (res != null && res.Count > 0)
                {
                    foreach (var item in res)
                    {
                        // Both fields are trimmed, so padded ids from the service still compare
                        // cleanly later. A null CITYID or CITYNAME throws here, and cityList keeps
                        // only the items added before that point.
                        cityList.Add(new FilterListData
                        {
                            Value = item.CITYID.Trim(),
                            Text = item.CITYNAME.Trim()
                        });
                    }
                }
            }
            catch (Exception)
            {
                // Every failure ends in this alert and is not rethrown, so the returned Task
                // completes normally and callers cannot tell that the load failed.
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load cities.");
            }
        }


        /// <summary>
        /// Resolves both the state and the city from their display text, then rebuilds areaList.
        /// GetCityData must have filled cityList for the current state first; otherwise city_id
        /// stays empty and the service receives an empty city.
        /// </summary>
        public async Task GetAreaData()
        {
            try
            {
                string state_id = string.Empty;
                string city_id = string.Empty;

                if (stateList != null && stateList.Count > 0
                    && stateList.Where(x => x.Text == SelectedState).ToList().Count > 0)
                {
                    state_id = stateList.Where(x => x.Text == SelectedState).FirstOrDefault() == null ? string.Empty : stateList.Where(x => x.Text == SelectedState).FirstOrDefault().Value;
                }

                if (cityList != null && cityList.Count > 0
                    && cityList.Where(x => x.Text == SelectedCity).ToList().Count > 0)
                {
                    city_id = cityList.Where(x => x.Text == SelectedCity).FirstOrDefault() == null ? string.Empty : cityList.Where(x => x.Text == SelectedCity).FirstOrDefault().Value;
                }

                var res = await new clsCommonDA().Get_Area_Data(state_id, city_id);

                areaList = new List<FilterListData>();

                if (res != null && res.Count > 0)
                {
                    foreach (var item in res)
                    {
                        areaList.Add(new FilterListData
                        {
                            Value = item.AREA_ID.Trim(),
                            Text = item.AREA.Trim()
                        });
                    }
                }
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load areas.");
            }
        }

        /// <summary>
        /// Same cascade one level deeper: the state, city and area ids are resolved in turn, and
        /// each level that has no text match is sent as an empty string. The result replaces
        /// pincodeList.
        /// </summary>
        public async Task GetPincodeData()
        {
            try
            {
                string state_id = string.Empty;
                string city_id = string.Empty;
                string area_id = string.Empty;


                if (stateList != null && stateList.Count > 0
                    && stateList.Where(x => x.Text == SelectedState).ToList().Count > 0)
                {
                    state_id = stateList.Where(x => x.Text == SelectedState).FirstOrDefault() == null ? string.Empty : stateList.Where(x => x.Text == SelectedState).FirstOrDefault().Value;
                }

                if (cityList != null && cityList.Count > 0
                    && cityList.Where(x => x.Text == SelectedCity).ToList().Count > 0)
                {
                    city_id = cityList.Where(x => x.Text == SelectedCity).FirstOrDefault() == null ? string.Empty : cityList.Where(x => x.Text == SelectedCity).FirstOrDefault().Value;
                }

                if (areaList != null && areaList.Count > 0
                    && areaList.Where(x => x.Text == SelectedArea).ToList().Count > 0)
                {
                    area_id = areaList.Where(x => x.Text == SelectedArea).FirstOrDefault() == null ? string.Empty : areaList.Where(x => x.Text == SelectedArea).FirstOrDefault().Value;
                }

                var res = await new clsCommonDA().Get_Pincode_Data(state_id, city_id, area_id);

                pincodeList = new List<FilterListData>();

                if (res != null && res.Count > 0)
                {
                    foreach (var item in res)
                    {
                        pincodeList.Add(new FilterListData
                        {
                            Value = item.AREA_ID.Trim(),
                            Text = item.AREA.Trim()
                        });
                    }
                }
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load pincodes.");
            }
        }

        /// <summary>
        /// Mutates the passed kyc_details by setting its KYC_HDR_ID before forwarding it to the
        /// service. On any exception, including a failed status fetch, the method returns null, so
        /// callers must null-check the result.
        /// </summary>
        public async Task<clsOutput> Save_KYC_Change_Address(clsKYC_Details kyc_details)
        {
            try
            {
                KycStatus = await new clsCommonDA().Get_Retailer_KYC_Status();
                if (KycStatus != null && !string.IsNullOrWhiteSpace(KycStatus.KYC_HDR_ID))
                {
                    // The existing header id is reused only when the status is exactly "I" and the
                    // id is not blank. For example, {KYC_HDR_ID "H1", STATUS "I"} sends "H1",
                    // while STATUS "A" or a null status sends an empty id.
                    if (KycStatus.STATUS == "I")
                    {
                        kyc_details.KYC_HDR_ID = KycStatus.KYC_HDR_ID;
                    }
                    else
                    {
                        kyc_details.KYC_HDR_ID = string.Empty;
                    }
                }
                else
                {
                    kyc_details.KYC_HDR_ID = string.Empty;
                }


                return await new clsCommonDA().Save_KYC_Change_Address(kyc_details);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Overwrites Kyc_Change_data on success. If the call fails, the previous object, initially
        /// the empty placeholder, stays in place and an alert is shown.
        /// </summary>
        public async Task GetKYCChangeData()
        {
            try
            {
                Kyc_Change_data = await new clsCommonDA().Get_Change_Addr_Details();
            }
            catch (Exception)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load the address details.");
            }
        }
        #endregion
	}
}
