/*
 * Holds the bindable state for the PDC collection page: the retailer name, the DSO_Pdc_details
 * rows and a total amount as text, each raising a change notification when set. Nothing in this
 * class fills them, so another caller must assign each value.
 */
using FenraRen.Models;
using System.Collections.ObjectModel;

namespace FenraRen.ViewModels
{
   public class PDCCollectionPageViewModel : BaseViewModel
    {
        #region private Variable

        private string _retailerName;
        private ObservableCollection<DSO_Pdc_details> _pDCList;
      
        private string _totalPDCAmt;

        #endregion
        #region Public Variable

        public string RetailerName
        {
            get { return _retailerName; }
            set
            {
                _retailerName = value;
                OnPropertyChanged(nameof(RetailerName));
            }
        }

      /// <summary>
      /// Replacing the collection raises a notification here, while adding to the existing
      /// collection relies on ObservableCollection's own change events.
      /// </summary>
      public  ObservableCollection<DSO_Pdc_details> PDCList
        {
            get { return _pDCList; }
            set
            {
                _pDCList = value;
                OnPropertyChanged(nameof(PDCList));
            }
        }

        /// <summary>
        /// Not computed from PDCList in this class; it shows whatever text was last assigned.
        /// </summary>
        public string TotalPDCAmt
        {
            get { return _totalPDCAmt; }
            set
            {
                _totalPDCAmt = value;
                OnPropertyChanged(nameof(TotalPDCAmt));
            }
        }
        #endregion
    }
}
