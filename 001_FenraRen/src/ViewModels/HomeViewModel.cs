/*
 * Holds one retailer quarter-wise target object for binding, and raises a property change
 * notification every time it is assigned, even when the same value is set again.
 */
using FenraRen.Models;

namespace FenraRen.ViewModels
{
    public class HomeViewModel : BaseViewModel
    {
        public HomeViewModel()
        {
        }

        #region PROPERTIES_____________________________

        clsRetailersQuarterWiseTarget _currentQuarterModel;
        public clsRetailersQuarterWiseTarget currentQuarterModel
        {
            get { return _currentQuarterModel; }
            set
            {
                _currentQuarterModel = value;
                OnPropertyChanged(nameof(currentQuarterModel));
            }
        }

        #endregion
    }
}
