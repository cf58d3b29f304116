/*
 * Code-behind for a popup that lets the user pick one entry from a list. The constructor loads the
 * list and a filter type into the view model that the XAML creates as the binding context. Typing
 * in the search box narrows the list, and tapping an entry sends it through MessagingCenter and
 * closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using FenraRen.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using FenraRen.ViewModels;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCPickerPopup : PopupPage
    {
        /// <summary>
        /// Reads BindingContext on each access, so it yields null if the context is not a
        /// KYCPickerViewModel.
        /// </summary>
        private KYCPickerViewModel m_viewModel => BindingContext as KYCPickerViewModel; 
        public KYCPickerPopup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// filterType decides which message a tapped item is sent under.
        /// </summary>
        public KYCPickerPopup(List<FilterListData> data, string filterType)
        {
            InitializeComponent();
            UserDialogs.Instance.ShowLoading();
            if (m_viewModel != null)
            {
                m_viewModel.ItemList = data;
                m_viewModel.FilterType = filterType;
            }
            UserDialogs.Instance.HideLoading();
        }
        private async void BtnClose_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
        private void SearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank or whitespace-only text restores the full list.
            if (string.IsNullOrWhiteSpace(searchText.Text))
            {
                itemPicker.ItemsSource = m_viewModel.ItemList;
            }
            else
            {
                // This is a case-insensitive substring match on Value or Text, so typing "ab"
                // matches "ABC" or "Cab".
                m_viewModel.TempItemList = new List<FilterListData>(m_viewModel.ItemList.Where(x => x.Value.ToUpper().Contains(searchText.Text.ToUpper()) || x.Text.ToUpper().Contains(searchText.Text.ToUpper())));
                // Setting ItemsSource directly replaces the XAML binding to ItemList.
                itemPicker.ItemsSource = m_viewModel.TempItemList;
            }
        }
        private async void ItemPicker_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Only the exact strings "State", "City", "Area" and "Pincode" send a message. Any
            // other filter type just closes the popup.
            if (m_viewModel.FilterType == "State")
            {
                MessagingCenter.Send((FilterListData)e.Item, "SelectedState");
            }
            if (m_viewModel.FilterType == "City")
            {
                MessagingCenter.Send((FilterListData)e.Item, "SelectedCity");
            }
            if (m_viewModel.FilterType == "Area")
            {
                MessagingCenter.Send((FilterListData)e.Item, "SelectedArea");
            }
            if (m_viewModel.FilterType == "Pincode")
            {
                MessagingCenter.Send((FilterListData)e.Item, "SelectedPincode");
            }
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
