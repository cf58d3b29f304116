/*
 * Drives a scheme report screen whose view model comes from the page's BindingContext. On
 * appearing it loads the scheme types and selects the first one, which loads and binds that type's
 * scheme list. Tapping a row label either fetches that scheme's milestones and shows them in a
 * popup, or opens the scheme's document in a popup once storage permissions are in place. A
 * loading indicator is shown around the view model calls.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Acr.UserDialogs;
using FenraRen.Models;
using FenraRen.ViewModels;
using FenraRen.Views;
using Rg.Plugins.Popup.Services;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MRSchemeReportPage : ContentPage
    {
        /// <summary>
        /// Last known storage read and write permission results. They start as Denied so the first
        /// document tap asks for permission.
        /// </summary>
        Xamarin.Essentials.PermissionStatus status = Xamarin.Essentials.PermissionStatus.Denied;
        Xamarin.Essentials.PermissionStatus status1 = Xamarin.Essentials.PermissionStatus.Denied;

        /// <summary>
        /// Null when BindingContext holds some other type, which is why the handlers below check it
        /// before use.
        /// </summary>
        private MRSchemeReportViewModel m_viewModel => BindingContext as MRSchemeReportViewModel;
        public MRSchemeReportPage()
        {

            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    m_viewModel.GetSchemeTypes();
                    // Setting the index raises SelectedIndexChanged when the index actually
                    // changes, and that handler fetches and binds the scheme list.
                    schemeTypePicker.SelectedIndex = 0;
                }
            }
            catch (System.Exception)
            {
            }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var lbl = (Label)sender;
                // The label's BindingContext is the scheme row it belongs to, so its scheme_id
                // selects which milestones to fetch.
                var scheme_no = ((ClsBRILERELSchemeHeader)lbl.BindingContext).scheme_id;
                var result = await m_viewModel.GetMilestones(scheme_no);
                // "S" marks success; any other returned string is shown to the user as the alert
                // text.
                if (result == "S")
                {
                    await PopupNavigation.Instance.PushAsync(new MilestonesPopup(m_viewModel.Milestones), false);
                }
                else
                    await DisplayAlert("Alert", result, "Ok");
            }
            catch (System.Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        private async void schemeTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (m_viewModel != null)
                {
                    var schemetype = (clsSchemeType)schemeTypePicker.SelectedItem;
                    var SchemeResult = await m_viewModel.GetSchemeData(schemetype.SchemeType);
                    if(SchemeResult=="S")
                    {
                        // Clearing the source first makes the list rebind even when SchemeList is
                        // the same collection instance as before.
                        schemeListView.ItemsSource = null;
                        schemeListView.ItemsSource = m_viewModel.SchemeList;
                    }
                    else
                       await DisplayAlert("Alert", "Error while fetching data", "Ok");
                }
            }
            catch (System.Exception)
            {
                await DisplayAlert("Alert", "Error while fetching data", "Ok");
            }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Both read and write access must be granted. Otherwise this tap only requests
            // permission, and the user has to tap again to open the document.
            if (status == Xamarin.Essentials.PermissionStatus.Granted && status1 == Xamarin.Essentials.PermissionStatus.Granted)
            {
                UserDialogs.Instance.ShowLoading();
                var scheme = (ClsBRILERELSchemeHeader)((Label)sender).BindingContext;
                await PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(scheme.scheme_docket));
            }
            else
            {
                await RequestStoragePermission();
            }
        }
        private async Task RequestStoragePermission()
        {
            // Each permission is checked first and requested only when it is not granted, so
            // permissions that are already granted bring up no prompt.
            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != Xamarin.Essentials.PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }
            status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status1 != Xamarin.Essentials.PermissionStatus.Granted)
            {
                status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }


        }
    }
}
