/*
 * Loads and shows collection records for the two picker dates. When the page appears, it first
 * awaits a customer-data load for GlobalClass.Retailer_code, then asks the view model for
 * collections between the dates and rebinds the list. Both date handlers run the same fetch and
 * rebind, after checking that the range is not inverted. A loading dialog covers each fetch.
 */
using System;
using System.Collections.ObjectModel;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.UtilityServices;
using FenraRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionPage : ContentPage
    {
        /// <summary>
        /// Re-reads the XAML-declared binding context on every access and yields null if that
        /// context is not a CollectionViewModel.
        /// </summary>
        private CollectionViewModel m_viewModel
        {
            get { return this.BindingContext as CollectionViewModel; }
        }


        public CollectionPage()
        {
            InitializeComponent();
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
            if (m_viewModel != null)
            {
               
               await new clsCommonDA().Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
                await m_viewModel.GetCollectionList(fromDate.Date,toDate.Date);
                // Clearing first and then assigning a fresh copy of OSList makes the ListView
                // rebuild its rows even if OSList is the same instance as before.
                OSListView.ItemsSource = null;
                OSListView.ItemsSource = new ObservableCollection<clsRetailerCollection>(m_viewModel.OSList);
            }
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();
        }

    

    

        private async void FromDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Equal dates pass because the check is strict; after the alert the previous list
            // stays on screen.
            if(fromDate.Date > toDate.Date)
            {
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                await m_viewModel.GetCollectionList(fromDate.Date, toDate.Date);

                OSListView.ItemsSource = null;
                OSListView.ItemsSource = new ObservableCollection<clsRetailerCollection>(m_viewModel.OSList);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Repeats the check because changing either picker can invert the range.
        /// </summary>
        private async void ToDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (fromDate.Date > toDate.Date)
            {
                await DisplayAlert("Alert", "From date cannot be greater than To date", "Ok");
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading();
                await m_viewModel.GetCollectionList(fromDate.Date, toDate.Date);

                OSListView.ItemsSource = null;
                OSListView.ItemsSource = new ObservableCollection<clsRetailerCollection>(m_viewModel.OSList);
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
            }
        }
    }
}
