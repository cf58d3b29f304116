/*
 * Loads the catalogue categories and opens a category's PDF, downloading it only when no saved
 * local path exists for that name. Each download is written back into App.settingModel and saved
 * as JSON in Settings.GeneralSettings, so later calls reuse the file.
 */
using Acr.UserDialogs;
using FenraRen.Helpers;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    /// <summary>The product catalogue categories; a category's PDF is downloaded once and its local path kept in the settings.</summary>
    public class CatalogueViewModel : BaseViewModel
    {
        private ObservableCollection<Catalogue_Category> _catalogueList;
        public ObservableCollection<Catalogue_Category> CatalogueList
        {
            get { return _catalogueList; }
            set
            {
                _catalogueList = value;
                OnPropertyChanged("CatalogueList");
            }
        }

        public async Task GetData()
        {
            try
            {
                // Any failure is swallowed, leaving CatalogueList as it was, which is null before
                // the first success.
                CatalogueList = new ObservableCollection<Catalogue_Category>(await new clsCommonDA().Get_Catalogue_Category());
            }
            catch (Exception)
            {
            }
        }

        public async Task<Catalogue_Category> OpenFile(Catalogue_Category cat_model)
        {
            // Saved entries are matched by Cat_Name. A match with a non-empty FilePath is returned
            // at once without downloading.
            var saved = App.settingModel?.CatalougeList?.FirstOrDefault(x => x.Cat_Name == cat_model.Cat_Name);
            if (saved != null && !string.IsNullOrEmpty(saved.FilePath))
                return saved;
            UserDialogs.Instance.ShowLoading("Catalogue is Downloading, Please wait..");
            try
            {
                // Each download is saved under a new GUID file name. The loading dialog is hidden
                // in finally even if this throws, and the exception then reaches the caller.
                cat_model.FilePath = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), cat_model.Cat_URL);
                var sett_model = App.settingModel ?? new SettingModel();
                if (saved != null)
                    sett_model.CatalougeList.Remove(saved);
                sett_model.CatalougeList.Add(cat_model);
                Settings.GeneralSettings = Newtonsoft.Json.JsonConvert.SerializeObject(sett_model);
                App.settingModel = sett_model;
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
            return cat_model;
        }
    }
}
