/*
 * Exposes one sales-order header and a customer name as bindable properties, each setter raising a
 * change notification under its own property name; nothing here loads or checks them.
 */
using FenraRen.Models;

namespace FenraRen.ViewModels
{
    public class SOSummaryViewModel : BaseViewModel
    {
        #region Global Declaration

        private DSO_Retailer_so_hdr_int_V2 _orderData;
        public DSO_Retailer_so_hdr_int_V2 OrderData
        {
            get { return _orderData; }
            // Notifies on every assignment, even when the same value is assigned again.
            set
            {
                _orderData = value;
                OnPropertyChanged(nameof(OrderData));
            }
        }

        private string _cust_nm;
        public string Cust_nm
        {
            get { return _cust_nm; }
            set
            {
                _cust_nm = value;
                OnPropertyChanged(nameof(Cust_nm));
            }
        }

        #endregion

        #region Constructor and other method

        public SOSummaryViewModel()
        {
            
        }

        #endregion
    }
}
