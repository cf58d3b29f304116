/*
 * Shows the view model's list of scheme entries and, when a row is tapped, makes sure storage read
 * and write permissions are granted, gets a local copy of the entry's PDF and pushes
 * CatalogueDisplay with it. OpenFile looks for an entry with the same Scheme_Name in
 * App.settingModel.NPGSchemeList and reuses its FilePath. When there is no path, SavePdfLocal
 * downloads the PDF through ISavePdf, records the path on the entry and saves the whole settings
 * model as JSON in Settings.GeneralSettings. App.settingModel is shared state, and SavePdfLocal
 * replaces it with a new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenraRen.Helpers;
using FenraRen.Models;
using FenraRen.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NPGSchemePage : ContentPage
    {
        /// <summary>
        /// This is null when BindingContext is not an NPGSchemeViewModel, and OnAppearing then
        /// loads nothing.
        /// </summary>
        private NPGSchemeViewModel m_viewModel => BindingContext as NPGSchemeViewModel;

        /// <summary>
        /// Holds the last StorageRead and StorageWrite results across taps, so permissions are
        /// checked again only while one of them is not Granted.
        /// </summary>
        PermissionStatus status = PermissionStatus.Unknown;
        PermissionStatus status1 = PermissionStatus.Unknown;

        public NPGSchemePage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The overlay covers the data fetch, and it is hidden at the end whether or not a view
            // model is present.
            UserDialogs.Instance.ShowLoading();

            if (m_viewModel != null)
            {
                await m_viewModel.GetNPGSchemeData();
                // Clearing ItemsSource first makes the list rebind even when the view model
                // returns the same collection instance.
                npgSchemeListView.ItemsSource = null;
                npgSchemeListView.ItemsSource = m_viewModel.NPGSchemeList;
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Each permission is requested only if its check does not return Granted, so the system
        /// prompt appears only for the missing one.
        /// </summary>
        async Task RequestStoragePermission()
        {
            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.StorageRead>();

            status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status1 != PermissionStatus.Granted)
                status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();
        }

        async void npgSchemeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (npgSchemeListView.SelectedItem != null)
                {
                    var cat_model = npgSchemeListView.SelectedItem as NPG_Scheme_Data;

                    if (status != PermissionStatus.Granted || status1 != PermissionStatus.Granted)
                        await RequestStoragePermission();

                    // When a permission is still not granted, the else branch prompts again and
                    // opens nothing, so the user has to tap the row again.
                    if (status == PermissionStatus.Granted && status1 == PermissionStatus.Granted)
                    {
                        var pdf = await OpenFile(cat_model);

                        if (pdf != null)
                        {

                            await Navigation.PushAsync(new CatalogueDisplay(pdf));
                        }
                    }
                    else
                        await RequestStoragePermission();
                }
            }
            catch (Exception)
            {
                // Any failure is swallowed, and hiding the overlay keeps the page from staying
                // blocked.
                UserDialogs.Instance.HideLoading();
            }
            // Clearing the selection lets the same row be tapped again, and the null check above
            // ignores the event that this assignment raises.
            npgSchemeListView.SelectedItem = null;

        }

        /// <summary>
        /// Returns an entry whose FilePath names a local PDF, or null when the URL is missing or an
        /// exception occurs. For example, if "A" is tapped and the stored "A" already has a
        /// FilePath, that entry is returned and nothing is downloaded.
        /// </summary>
        async Task<NPG_Scheme_Data> OpenFile(NPG_Scheme_Data cat_model)
        {
            var temp_model = new NPG_Scheme_Data();
            try
            {
                if (cat_model.Scheme_URL != null)
                {
                    if (App.settingModel != null)
                    {
                        if (App.settingModel.NPGSchemeList != null && App.settingModel.NPGSchemeList.Count > 0)
                        {
                            var param = App.settingModel.NPGSchemeList.Where(x => x.Scheme_Name == cat_model.Scheme_Name).FirstOrDefault();
                            if (param != null)
                                temp_model = param;
                            else
                                temp_model = cat_model;
                        }
                        else
                            temp_model = cat_model;

                        // An empty FilePath means the PDF has not been downloaded yet. After the
                        // download the entry is read again from App.settingModel, because
                        // SavePdfLocal swaps in a new settings object.
                        if (string.IsNullOrEmpty(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Catalogue is Downloading, Please wait..");
                            await SavePdfLocal(cat_model);
                            temp_model = App.settingModel.NPGSchemeList.Where(x => x.Scheme_Name == cat_model.Scheme_Name).FirstOrDefault();
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        temp_model = cat_model;
                        if (string.IsNullOrEmpty(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Catalogue is Downloading, Please wait..");
                            await SavePdfLocal(cat_model);
                            temp_model = App.settingModel.NPGSchemeList.Where(x => x.Scheme_Name == cat_model.Scheme_Name).FirstOrDefault();
                        }
                        UserDialogs.Instance.HideLoading();
                        // A null entry or an empty path means the download produced no usable
                        // file.
                        if (temp_model == null || string.IsNullOrEmpty(temp_model.FilePath))
                            await DisplayAlert("Warning", "Server Issue, Please Try After Some Time!", "OK");
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await DisplayAlert("Warning", "Doc url not Found!", "OK");
                    temp_model = null;
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                temp_model = null;
            }
            // The overlay is hidden again on every exit path, including after the alerts.
            UserDialogs.Instance.HideLoading();
            return temp_model;
        }

        async Task SavePdfLocal(NPG_Scheme_Data cat_model)
        {
            if (App.settingModel != null)
            {
                // The file name is a new GUID, so each download gets a new name.
                var local_cat_path = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), cat_model.Scheme_URL);

                var cat_list = App.settingModel.NPGSchemeList;

                // Uses the stored entry with the same name, or the tapped entry if none exists. It
                // is removed and then added back with the new path, so the list holds one entry
                // for that name.
                var selected_cat = (cat_list != null && cat_list.Count > 0) ? cat_list.Where(x => x.Scheme_Name == cat_model.Scheme_Name).FirstOrDefault() ?? cat_model : cat_model;
                if (cat_list != null && cat_list.Count > 0)
                    cat_list.Remove(selected_cat);

                selected_cat.FilePath = local_cat_path;
                cat_list.Add(selected_cat);

                // Copies the other sections into a new model, sorts the list by Scheme_Name, saves
                // it and then makes it the shared settings.
                var sett_model = new SettingModel() { CatalougeList = App.settingModel.CatalougeList, KYCAddressProof = App.settingModel.KYCAddressProof, OmniInvoiceCopy = App.settingModel.OmniInvoiceCopy };
                sett_model.NPGSchemeList = cat_list.OrderBy(x => x.Scheme_Name).ToList();
                Settings.GeneralSettings = Newtonsoft.Json.JsonConvert.SerializeObject(sett_model);
                App.settingModel = sett_model;
            }
            else
            {
                var local_cat_path = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), cat_model.Scheme_URL);
                App.settingModel = new SettingModel();
                cat_model.FilePath = local_cat_path;

                // With no settings yet, a fresh model with empty sections is saved that holds only
                // this entry.
                var sett_model = new SettingModel() { CatalougeList = new System.Collections.ObjectModel.ObservableCollection<Catalogue_Category>(), KYCAddressProof = new AddressProof(), OmniInvoiceCopy = new InvoiceCopy() };
                sett_model.NPGSchemeList.Add(cat_model);
                Settings.GeneralSettings = Newtonsoft.Json.JsonConvert.SerializeObject(sett_model);
                App.settingModel = sett_model;
            }
        }


    }
}
