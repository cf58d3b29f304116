/*
 * Fills the post-dated cheque screen: the XAML creates the view model as binding context, and the
 * list constructor copies the global retailer name and code, the cheques, and their summed amount
 * into it for the bindings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraRen.Models;
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PDCCollectionPage : ContentPage
	{
        private PDCCollectionPageViewModel m_viewModel
        {
            get => BindingContext as PDCCollectionPageViewModel;
        }

        public PDCCollectionPage()
		{
			InitializeComponent ();
		}
        public PDCCollectionPage(List<DSO_Pdc_details> pDC_Details)
        {
            this.InitializeComponent();
            // The view model exists only once InitializeComponent has built the XAML's
            // BindingContext, so this check must follow that call.
            if (m_viewModel != null)
            {
                m_viewModel.RetailerName = GlobalClass.Retailer_name + " (" + GlobalClass.Retailer_code + ")";
                m_viewModel.PDCList = new System.Collections.ObjectModel.ObservableCollection<DSO_Pdc_details>(pDC_Details);
                m_viewModel.TotalPDCAmt = Convert.ToString(m_viewModel.PDCList.Sum(x=>x.Amount));
            }
        }
    }
}
