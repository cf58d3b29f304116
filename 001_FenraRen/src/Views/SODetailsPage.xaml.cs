/*
 * Builds the order detail list from the item lines passed in: it groups them by division code and
 * titles each group with its rounded value total. The groups go to the view model, and the list
 * shows that model's ExpandedItemList. Tapping a group header flips that group's Expanded flag and
 * rebinds the list.
 */
using FenraRen.Models;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SODetailsPage : ContentPage
    {

        public SODetailsPage()
        {
            InitializeComponent();
        }

        public SODetailsPage(List<DSO_Retailer_so_dtl_int_V2> itemList)
        {
            InitializeComponent();

            // The view model comes from the BindingContext declared in the page markup, so it is
            // available only after InitializeComponent has run.
            if (m_viewModel != null)
            {
                m_viewModel.TempItemList = itemList;
                m_viewModel.ItemList = new System.Collections.ObjectModel.ObservableCollection<DSO_RetailerSODtl_V2_Group>();

                foreach (var item in m_viewModel.TempItemList.GroupBy(x => x.dvsn_cd).ToList())
                {
                    // For two lines in division D1 with values 12.5 and 20.25, the title reads "D1
                    // (Total Value: 32.75)".
                    var drivers = new DSO_RetailerSODtl_V2_Group(
                        item.Key + $" (Total Value: {Convert.ToString (Math.Round(item.ToList().Sum(x => x.sales_value), 2))})", true);
                    foreach (var eachItem in item.ToList())
                    {
                        drivers.Add(eachItem);

                    }
                    m_viewModel.ItemList.Add(drivers);


                }

                // ExpandedItemList is read only after UpdateListContent has run over the full set
                // of groups.
                m_viewModel.UpdateListContent();
                // Clearing ItemsSource first makes the list rebind even when the same collection
                // instance is assigned again.
                this.itemListView.ItemsSource = null;
                this.itemListView.ItemsSource = m_viewModel.ExpandedItemList;
            }
           
            
        }

        private SODetailsViewModel m_viewModel
        {
            get => BindingContext as SODetailsViewModel;
        }

        private void HeaderBtnTap_Tapped(object sender, EventArgs e)
        {
            // The tapped header's binding context is its group object.
            int index1 = m_viewModel.ExpandedItemList.IndexOf(((StackLayout)sender).BindingContext as DSO_RetailerSODtl_V2_Group);
            m_viewModel.ItemList[index1].Expanded = !m_viewModel.ItemList[index1].Expanded;

            //Update The Content of the Expanded item list
            m_viewModel.UpdateListContent();

            this.itemListView.ItemsSource = m_viewModel.ExpandedItemList;
        }

}
}
