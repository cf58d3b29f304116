/*
 * Fetches quarter targets for the retailer in GlobalClass.Retailer_code and splits the returned
 * model into a total row and a per-quarter list for binding. GetQuaterTargets sets
 * QuarterTargetsModel first and refreshes the two derived properties only when the result is
 * non-null, so a null reply leaves their earlier values in place. SaveRetailerClubPreference sends
 * the chosen club and target and returns the service's string reply.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class BRILEREL3ClubViewModel : BaseViewModel
    {
        /// <summary>
        /// Created once in the constructor and used by GetQuaterTargets; SaveRetailerClubPreference
        /// makes its own instance instead.
        /// </summary>
        clsCommonDA clsCommon;
        clsQuarterTargetModel _quarterTargets;
        List<clsRetailersQuarterWiseTarget> _retailersQuarterWiseTargets;
        clsRetailersQuarterWiseTarget _totalRow;

        public BRILEREL3ClubViewModel()
        {
            clsCommon = new clsCommonDA();
        }
        public clsQuarterTargetModel QuarterTargetsModel
        {
            get { return _quarterTargets; }
            set
            {
                _quarterTargets = value;
                OnPropertyChanged("QuarterTargetsModel");
            }
        }
        public List<clsRetailersQuarterWiseTarget> RetailersQuarterWiseTargets{
            get { return _retailersQuarterWiseTargets; }
            set
            {
                _retailersQuarterWiseTargets = value;
                OnPropertyChanged("RetailersQuarterWiseTargets");
            }
        }
        public clsRetailersQuarterWiseTarget QuartersTotalRow
        {
            get { return _totalRow; }
            set
            {
                _totalRow = value;
                OnPropertyChanged("QuartersTotalRow");
            }
        }
        public async Task GetQuaterTargets()
        {
           
            try
            {
                // Each setter raises its own change notification, so bound views update first for
                // the whole model and then for each part.
                QuarterTargetsModel = await clsCommon.GET_RETAILER_QUARTER_TARGET(GlobalClass.Retailer_code);
                if (QuarterTargetsModel != null)
                {
                    QuartersTotalRow = QuarterTargetsModel.TotalRow;
                    RetailersQuarterWiseTargets = QuarterTargetsModel.clsRetailers;
                }
            }
            catch (Exception)
            {
                // The exception is swallowed, so callers see the task complete normally and must
                // check for null properties themselves.
                Acr.UserDialogs.UserDialogs.Instance.Alert("Unable to load targets. Please try again.");
            }
         
        }

        public async Task<string> SaveRetailerClubPreference(string preferedClub, string target)
        {
            return await new clsCommonDA().SaveRetailerClubPreference(GlobalClass.Retailer_code.ToString(), preferedClub, target);
        }
    }
}
