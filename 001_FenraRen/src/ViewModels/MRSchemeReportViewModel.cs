/*
 * Supplies data for a scheme report: a fixed list of scheme-type filters, the schemes for a chosen
 * type, and the milestones of a chosen scheme. Both fetch methods return a status string instead
 * of throwing. It is "S" on success, a fixed message when the service returns null, or the
 * exception's message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FenraRen.Models;
using FenraRen.Services;

namespace FenraRen.ViewModels
{
    public class MRSchemeReportViewModel : BaseViewModel
    {
        private ObservableCollection<ClsBRILERELSchemeHeader> _schemeList;
        private ObservableCollection<clsSchemeType> _schemeTypeList;

        public ObservableCollection<ClsBRILERELSchemeHeader> SchemeList
        {
            get => _schemeList;
            set
            {
                _schemeList = value;
                OnPropertyChanged("SchemeList");
            }
        }

        public ObservableCollection<clsSchemeType> SchemeTypeList
        {
            get => _schemeTypeList;
            set
            {
                _schemeTypeList = value;
                OnPropertyChanged("SchemeTypeList");
            }
        }

        public List<CLsBRILERELSchemeDetail> Milestones = new List<CLsBRILERELSchemeDetail>();

        /// <summary>
        /// Replaces SchemeTypeList with three fixed entries; the "All" entry carries the id "-1",
        /// the others "C" and "O".
        /// </summary>
        public void GetSchemeTypes()
        {
            SchemeTypeList = new ObservableCollection<clsSchemeType>()
            {
                new clsSchemeType()
                {
                    SchemeTypeId = "-1",
                    SchemeType = "All"
                },
                new clsSchemeType()
                {
                    SchemeTypeId = "C",
                    SchemeType = "Closed Ended"
                },
                new clsSchemeType()
                {
                    SchemeTypeId = "O",
                    SchemeType = "Open Ended"
                }
            };
        }

        public async Task<string> GetSchemeData(string scheme_type)
        {
            string status = "E";
            try
            {
                var result = await new clsCommonDA().GetMRSchemes(scheme_type);
                if (result == null)
                {
                    status = "Error while fetching report data";
                    return status;
                }

                // Schemes with a null or empty scheme_docket get a fixed default document address,
                // so every row has one to open.
                foreach (var scheme in result)
                {
                    if (string.IsNullOrEmpty(scheme.scheme_docket))
                        scheme.scheme_docket = "https://catalogue-storage.example/product-catalouge/FoodPreparation.pdf";
                }

                // SchemeList is replaced only on success; on a null result or an exception the
                // previous list stays.
                SchemeList = new ObservableCollection<ClsBRILERELSchemeHeader>(result);
                status = "S";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
            return status;
        }

        public async Task<string> GetMilestones(string selectedScheme)
        {
            string status = "E";
            try
            {
                var result = await new clsCommonDA().GetMRSchemeMilestones(selectedScheme);
                if (result == null)
                {
                    status = "Error while fetching report data";
                    return status;
                }
                // Milestones is a plain field without change notification, so views read it after
                // a status of "S"; on failure it keeps its previous contents.
                Milestones = result;

                status = "S";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
            return status;
        }
    }
}
