/*
 * Code-behind for a consumer entry page that sends the user to the login page when no retailer
 * code is set, and otherwise wires input events to a view model. Tapping the pincode field opens a
 * search overlay that hides the detail, QR scan, product list and submit sections; picking an item
 * fills the pincode and restores them. The mobile field is capped at 10 characters, and the
 * customer lookup starts once 10 are entered. Submit saves through the view model, shows a
 * confirmation and may replace the main page.
 */
using BRILEREL.JSONRootObjects;
using FenraRen.Resx;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyConsumerView : ContentPage
    {
        TapGestureRecognizer btnClose_Tapped;

        /// <summary>
        /// Read from BindingContext on every access; it is null when BindingContext is not a
        /// MyConsumerViewModel.
        /// </summary>
        private MyConsumerViewModel m_viewModel => BindingContext as MyConsumerViewModel;
        public MyConsumerView()
        {
            // With no retailer code, InitializeComponent is skipped and no handlers are attached,
            // because the page is replaced by Login.
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
                Application.Current.MainPage = new Login();
            else
            {
                InitializeComponent();
                Title = AppResources.ResourceManager.GetString("MyConsumer", new System.Globalization.CultureInfo(App.LanguagePreference));
                viewSearch.IsVisible = false;
                txtPincode.Focused += TxtPincode_Focused;
                btnClose_Tapped = new TapGestureRecognizer();
                btnClose.GestureRecognizers.Add(btnClose_Tapped);
                btnClose_Tapped.Tapped += BtnClose_Tapped_Tapped;
                txtMobile.TextChanged += TxtMobile_TextChanged;
                searchText.TextChanged += SearchText_TextChanged;
                btnSubmit.Clicked += BtnSubmit_Clicked;
            }
        }

        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            if (await m_viewModel.ExecuteSubmitCommand())
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Confirmation", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("DataSavedSuccessfully", new System.Globalization.CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new System.Globalization.CultureInfo(App.LanguagePreference)));
                // If the top page on the navigation stack is not HomeView, a new MasterPage
                // becomes the main page and the current stack is dropped.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(HomeView))
                {
                    Application.Current.MainPage = new MasterPage();
                }
            }
        }

        private async void TxtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Removing the last character sets Text again and raises this event once more. For
            // example, an 11th digit is trimmed to 10 characters, and on that second pass the
            // lookup below runs.
            if (txtMobile.Text.Length > 10)
            {
                txtMobile.Text = txtMobile.Text.Remove(txtMobile.Text.Length - 1);
                Acr.UserDialogs.UserDialogs.Instance.Alert("Please Enter Only 10 digit Mobile No!");
            }
            else if (txtMobile.Text.Length > 9)
            {
                // Reached only at exactly 10 characters, since longer input takes the branch
                // above.
                await m_viewModel.GetCustomerData();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Back closes an open search overlay instead of leaving the page.
            if (viewSearch.IsVisible)
            {
                HideSearchView();
                return true;
            }
            else
                return base.OnBackButtonPressed();
        }

        private void ConfirmBack(bool obj)
        {
            if (obj)
                Navigation.PopAsync();
        }

        private void BtnClose_Tapped_Tapped(object sender, EventArgs e)
        {
            HideSearchView();
        }

        private void ShowSearchView()
        {
            viewConsumerDetail.IsVisible = false;
            viewScanQRCode.IsVisible = false;
            viewProductList.IsVisible = false;
            btnSubmit.IsVisible = false;
            viewSearch.IsVisible = true;
        }
        private void HideSearchView()
        {
            viewConsumerDetail.IsVisible = true;
            viewScanQRCode.IsVisible = true;
            viewProductList.IsVisible = true;
            btnSubmit.IsVisible = true;
            viewSearch.IsVisible = false;
        }

        private void TxtPincode_Focused(object sender, FocusEventArgs e)
        {
            // The unfocus is queued on the main thread so the entry is not edited directly; it is
            // filled only from the list selection.
            Device.BeginInvokeOnMainThread(() =>
            {
                txtPincode.Unfocus();

            });
            // Each time the overlay opens, the list is reset to the full App.PincodeList.
            m_viewModel.PincodeList = App.PincodeList;
            ShowSearchView();
        }

        private void SearchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Matching ignores case by upper-casing both sides. For example, typing "56" keeps
            // entries whose AreaPinCode contains "56".
            m_viewModel.PincodeList = new System.Collections.ObjectModel.ObservableCollection<clsAreaPincode>(App.PincodeList.Where(x => x.AreaPinCode.ToUpper().Contains(searchText.Text.ToUpper())));
        }

        void ItemsSearchListView_OnItemSelected(object sender,
            SelectedItemChangedEventArgs args)
        {
            // Clearing SelectedItem below raises this event again with null, and this check
            // ignores that call.
            if (ItemsSearchListView.SelectedItem != null)
            {
                var item = ItemsSearchListView.SelectedItem as clsAreaPincode;
                txtPincode.Text = item.AreaPinCode;
                // The selected area code is kept globally as a string, and the view model gets the
                // pincode text.
                GlobalClass.AreaCode = item.AreaCode.ToString();
                m_viewModel.Pincode = txtPincode.Text;
                ItemsSearchListView.SelectedItem = null;
                HideSearchView();
            }
        }
    }
}
