/*
 * Displays a summary of one retailer order. The markup sets an SOSummaryViewModel as the binding
 * context, and the constructor then fills it with the order and a distributor label.
 */
using FenraRen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SOSummaryPage : ContentPage
    {
        public SOSummaryPage()
        {
            InitializeComponent();
        }
        public SOSummaryPage(DSO_Retailer_so_hdr_int_V2 so_Details)
        {
            InitializeComponent();
            // InitializeComponent must run first because it creates the view model; the cast gives
            // null for any other binding context.
            if (m_viewModel != null)
            {
                m_viewModel.OrderData = so_Details;
                // Uses only the first customer entry, e.g. name A and code 7 give "A (7)", or
                // empty text when there is no entry.
                m_viewModel.Cust_nm = App.Cust_Data != null && App.Cust_Data.Count > 0 ? App.Cust_Data[0].Cust_Nm + " (" + App.Cust_Data[0].Cust_Cd + ")" : string.Empty;
            }
        }
        private ViewModels.SOSummaryViewModel m_viewModel => this.BindingContext as ViewModels.SOSummaryViewModel;
    }
}
