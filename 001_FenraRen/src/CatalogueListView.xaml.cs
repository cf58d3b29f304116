/*
 * Shows a list of catalogue categories and opens the selected one in a display page. When the page
 * appears, it checks for storage read and write permission and asks for any that are missing,
 * storing each result in a field. Selecting an item opens the catalogue only if both stored
 * results are granted; otherwise it asks for permission again. Errors end in an alert, and the
 * selection is always cleared so the same item can be picked again.
 */
using FenraRen.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing.Mobile;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FenraRen.ViewModels;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace FenraRen
{
    public partial class CatalogueListView : ContentPage
    {

        /// <summary>
        /// Both start as Denied, so a selection made before the permission checks finish is
        /// refused.
        /// </summary>
        private PermissionStatus status = PermissionStatus.Denied;
        private PermissionStatus status1 = PermissionStatus.Denied;

        /// <summary>
        /// Null when the BindingContext is not a CatalogueViewModel.
        /// </summary>
        private CatalogueViewModel m_viewModel => BindingContext as
        CatalogueViewModel;
        public CatalogueListView()
        {
            InitializeComponent();
            // GetData runs only if a view model is already bound once InitializeComponent has run.
            if (m_viewModel != null)
            {
                m_viewModel.GetData();
            }
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await RequestStoragePermission();
        }

        /// <summary>
        /// Read permission is checked first and then write, and each is requested only when it is
        /// not already granted.
        /// </summary>
        private async Task RequestStoragePermission() {

            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
           
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            
            }
           
            status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
            if (status1 != PermissionStatus.Granted)
            {
                status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();

            }

            return;
        }
        private async void CatalogueList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {       
                try     
                {
                    // Clearing the selection at the end fires this handler again, and this check
                    // makes that call do nothing.
                    if (CatalogueList.SelectedItem != null)
                    {
                        Catalogue_Category catalogue = CatalogueList.SelectedItem as
                        Catalogue_Category;

                        // Check Permissions
                        if (status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                        {
                            // OpenFile runs on a worker thread so the UI thread stays free.
                            var catalogueLinks = await Task.Run(() =>
                            {
                                return m_viewModel.OpenFile(catalogue);
                            });
                            // A null result means there is nothing to show, so the page stays
                            // where it is.
                            if (catalogueLinks != null)
                            {
                                await Navigation.PushAsync(new
                                Views.CatalogueDisplay(catalogueLinks));
                            }
                        }
                        else
                        {
                            // Re-request storage permission if not grant
                            await RequestStoragePermission();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Closes any loading indicator that may still be open before the alert
                    // appears.
                    UserDialogs.Instance.HideLoading();
                    System.Diagnostics.Debug.WriteLine(ex);
                    await DisplayAlert("Error", "Unable to open the catalogue.", "OK");
                }
                // Deselect the Catalogue Category
                CatalogueList.SelectedItem = null;
        }
    }
}
