/*
 * Builds the order's tabs: the parameterless constructor leaves the page with no tabs, while the
 * second adds a header summary tab followed by an items tab.
 */
using FenraRen.Models;
using FenraRen.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DailySalesReportDetails : TabbedPage
    {
        public DailySalesReportDetails()
        {
            InitializeComponent();
        }

        public DailySalesReportDetails(List<DSO_Retailer_so_dtl_int_V2> itemList, DSO_Retailer_so_hdr_int_V2 so_Details)
        {
            InitializeComponent();

            // Tabs appear in the order they are added, so the summary comes before the item list.
            Children.Add(new SOSummaryPage(so_Details));
            Children.Add(new SODetailsPage(itemList));

        }
    }
}
