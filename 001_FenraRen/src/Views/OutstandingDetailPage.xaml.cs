/*
 * Shows one retailer's invoice rows by passing them and a retailer label to the view model that
 * the XAML creates as this page's binding context.
 */
using FenraRen.ViewModels;

using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.Models;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutstandingDetailPage : ContentPage
    {
        /// <summary>
        /// Null when BindingContext is not this view model type.
        /// </summary>
        private OutstandingDetailPageViewModel m_viewModel { get => BindingContext as OutstandingDetailPageViewModel ; }
        public OutstandingDetailPage()
        {
          
            InitializeComponent();
        }

        public OutstandingDetailPage(List<DSO_retailer_OS_Dtl> dsoRetailerOSDtls)
        {
            InitializeComponent();

            // The view model exists only after InitializeComponent builds it from the XAML, so
            // moving this check earlier would skip the whole block.
            if (m_viewModel != null)
            {
                m_viewModel.GetOSList(dsoRetailerOSDtls);

                // E.g. name "Shop" and code "R1" give "Shop (R1)".
                m_viewModel.RetailerName = GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";
            }
        }
    }
}
