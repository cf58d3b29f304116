/*
 * Loads a retailer's KYC-related data through one shared clsCommonDA instance. GetAddressDetails
 * keeps the previous AddressData when the service returns null or throws, and
 * Get_Retailer_KYC_Status returns null in both cases. The market-mapping and change-address
 * loaders instead rethrow, so callers must handle their errors. They also replace the public
 * fields outright, so a null service result leaves the field null.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class KYCViewModel : BaseViewModel
    {
        clsCommonDA clsCommon = new clsCommonDA();

        /// <summary>
        /// Both join objects start with empty members, so readers find non-null data before the
        /// matching Get call replaces them.
        /// </summary>
        public clsMarket_Mapping_Join marketData = new clsMarket_Mapping_Join { Category_List = new List<clsMarket_Mapping_Category_Data>(), Shop_Data = new clsMarket_Mapping_Shop_Data() };
        public cls_KYC_Join Kyc_Change_data = new cls_KYC_Join() { Address_Data = new clsKYC_Details(), State_List = new List<clsCityStatePincode>() };

        private clsKYC_Details _addressData;

        public clsKYC_Details AddressData
        {
            get { return _addressData; }
            set
            {
                _addressData = value;
                OnPropertyChanged("AddressData");
            }
        }

        public async Task GetAddressDetails()
        {
            try
            {
                var details = await clsCommon.Get_Retailer_Addr();

                if (details != null)
                {
                    AddressData = details;
                }
            }
            catch (Exception)
            {
            }
        }

        public async Task GetMarketMappingData()
        {
            try
            {
                this.marketData = await clsCommon.Get_Market_Mapping_Data();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task GetKYCChangeData()
        {
            try
            {
                this.Kyc_Change_data = await clsCommon.Get_Change_Addr_Details();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the service result unchanged, or null when the result is null or any exception
        /// is raised.
        /// </summary>
        public async Task<clsKYC_Details> Get_Retailer_KYC_Status()
        {
            try
            {
                var details = await clsCommon.Get_Retailer_KYC_Status();

                if (details != null)
                {
                    return details;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
