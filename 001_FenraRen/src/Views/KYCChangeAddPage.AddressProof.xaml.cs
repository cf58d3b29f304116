/*
 * Lets the user attach an address-proof document by picking a file or taking a photo. The
 * extension is checked, the bytes go into the view model's addressProof, and the page shows either
 * a tappable name for a PDF or a thumbnail for an image. SelectDocument and TakePhoto both pass
 * their bytes to SetAddressProof, which builds a DocName whose last extension later decides which
 * tap handler acts. Tapping a PDF name uploads the bytes to Azure storage and opens a viewer
 * popup. On iOS, OpenFile and SavePdfLocal first download the uploaded URL to a local file, cache
 * that path in App.settingModel and persist the whole settings object as JSON.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker;
using FenraRen.Services;
using Plugin.FilePicker.Abstractions;
using FenraRen.Models;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace FenraRen.Views
{
    public partial class KYCChangeAddPage : ContentPage
    {
        /// <summary>
        /// Acts only when DocName's text after the last dot is exactly "pdf", compared
        /// case-sensitively. A name ending ".pdf" passes; ".PDF" never reaches here because
        /// SelectDocument lowercases the extension. Any exception from upload, download or the
        /// popup shows a generic alert.
        /// </summary>
        private async void DocNameGesture_Tapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();
            try
            {
            if (m_viewModel.addressProof != null &&
                   !string.IsNullOrWhiteSpace(m_viewModel.addressProof.DocName))
            {
                string[] file3 = m_viewModel.addressProof.DocName.Split(new char[] { '.' });
                if (file3 != null && file3.Count() > 1)
                {
                    // Each tap uploads the bytes again under the same DocName before showing them.
                    if (file3.Last() == "pdf")
                    {
                        // iOS gets a local file path, so the URL must be stored on addressProof
                        // first: OpenFile reads DocUrl and alerts if it is null.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            string Url = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.rbpretaileraddressproof, new MemoryStream(m_viewModel.addressProof.DocArray), m_viewModel.addressProof.DocName);
                            m_viewModel.addressProof.DocUrl = Url;
                            var model = await OpenFile(m_viewModel.addressProof);
                            await PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(model.FilePath, m_viewModel.addressProof.DocArray, "pdf", m_viewModel.addressProof.DocName));
                        }
                        else
                        {
                            // Other platforms pass the remote URL straight to the popup, with no
                            // local download.
                            string Url = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.rbpretaileraddressproof, new MemoryStream(m_viewModel.addressProof.DocArray), m_viewModel.addressProof.DocName);
                            await PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(Url, m_viewModel.addressProof.DocArray, "pdf", m_viewModel.addressProof.DocName));
                        }
                    }
                }
            }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Something went wrong. Please try again", "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Counterpart of DocNameGesture_Tapped for images: any extension other than "pdf" opens
        /// the popup from the in-memory bytes, with no URL. A DocName without a dot does nothing.
        /// </summary>
        private async void DocPhotoGesture_Tapped(object sender, EventArgs e)
        {
            if (m_viewModel.addressProof != null &&
                !string.IsNullOrWhiteSpace(m_viewModel.addressProof.DocName))
            {
                string[] file1 = m_viewModel.addressProof.DocName.Split(new char[] { '.' });
                if (file1 != null && file1.Count() > 1)
                {
                    if (file1.Last() != "pdf")
                    {
                        await PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(null, m_viewModel.addressProof.DocArray, "image", m_viewModel.addressProof.DocName));
                    }
                }
            }
        }
        /// <summary>
        /// The file name is prefixed with Id, and its extension is the text after the last dot,
        /// lowercased. For "Bill.PDF" it becomes ".pdf", which is accepted. A name with no dot
        /// yields ".", which is rejected. Only the extension and Id reach SetAddressProof; the
        /// picked file name is dropped. Cancelling the picker hides the loading indicator and
        /// returns quietly.
        /// </summary>
        private async Task SelectDocument(string Id)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                var file = await CrossFilePicker.Current.PickFile();
                if (file == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                var newFileName = Id + "-" + file.FileName;
                byte[] bts1;
                using (MemoryStream ms = new MemoryStream(file.DataArray))
                {
                    ms.ToArray();
                    bts1 = ms.ToArray();
                }

                string doctFormat1;
                // Splitting on '.' and taking the last piece keeps only the final extension, so
                // "scan.front.jpg" gives "jpg".
                string imgExt = newFileName.Split(new char[] { '.' }).Count() > 1 ? newFileName.Split(new char[] { '.' })[newFileName.Split(new char[] { '.' }).Length - 1] : string.Empty;
                doctFormat1 = "." + imgExt.ToLowerInvariant();
                // PDF is allowed here, unlike in TakePhoto, because a picked file may be a
                // document rather than an image.
                if (doctFormat1 != ".tif" && doctFormat1 != ".tiff" && doctFormat1 != ".bmp" &&
                    doctFormat1 != ".jpg" && doctFormat1 != ".jpeg" && doctFormat1 != ".gif" && doctFormat1 != ".png" &&
                    doctFormat1 != ".eps" && doctFormat1 != ".raw" && doctFormat1 != ".cr2" && doctFormat1 != ".nef" &&
                    doctFormat1 != ".orf" && doctFormat1 != ".sr2" && doctFormat1 != ".pdf")
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                if (bts1 != null)
                {
                    SetAddressProof(bts1, Id, doctFormat1);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    UserDialogs.Instance.HideLoading();
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Something went wrong. Please try again", "Ok");
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// Takes a rear-camera photo saved under a "temp" directory, at CompressionQuality 50 and
        /// CustomPhotoSize 15. Its stream is copied into a byte array before the MediaFile is
        /// disposed. The extension is fixed at ".jpg", which is in the allowed list, so the format
        /// check never rejects it. The alert for a missing camera goes through the parent page, so
        /// Parent must be a Page.
        /// </summary>
        private async Task TakePhoto(string Id)
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    await ((Page)Parent).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    PhotoSize = PhotoSize.Custom,
                    CompressionQuality = 50,
                    CustomPhotoSize = 15,
                    DefaultCamera = CameraDevice.Rear
                });
                if (file == null)
                    return;
                byte[] bts1;
                // Disposing the MediaFile and its stream after copying leaves only the byte array
                // referenced.
                using (file)
                using (var FileStreamForUpload1 = file.GetStream())
                using (MemoryStream ms = new MemoryStream())
                {
                    FileStreamForUpload1.CopyTo(ms);
                    ms.ToArray();
                    bts1 = ms.ToArray();
                }
                string doctFormat1;
                string imgExt = ".jpg";
                doctFormat1 = imgExt;
                if (doctFormat1 != ".tif" && doctFormat1 != ".tiff" && doctFormat1 != ".bmp" &&
                    doctFormat1 != ".jpg" && doctFormat1 != ".jpeg" && doctFormat1 != ".gif" && doctFormat1 != ".png" &&
                    doctFormat1 != ".eps" && doctFormat1 != ".raw" && doctFormat1 != ".cr2" && doctFormat1 != ".nef" &&
                    doctFormat1 != ".orf" && doctFormat1 != ".sr2")
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    return;
                }
                if (bts1 != null)
                {
                    SetAddressProof(bts1, Id, imgExt);
                }
                else
                {
                    await DisplayAlert("Alert", "Something went wrong. Please try again", "Ok");
                    return;
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", "Something went wrong. Please try again", "Ok");
            }
            finally
            {
                // Runs after every path through the method, including the early returns, to force
                // a collection after the photo buffers are released.
                System.GC.Collect();
            }
        }
        /// <summary>
        /// imgName receives the extension with its dot, not a file name. DocName becomes
        /// "Address-", the retailer code, "-", the current year and that extension. Id is kept only
        /// as DocType. The DocName extension then picks the view: a PDF shows its name in the link
        /// label, anything else shows a thumbnail.
        /// </summary>
        private void SetAddressProof(byte[] imgArray, string Id, string imgName)
        {
            m_viewModel.addressProof = new AddressProof();
            m_viewModel.addressProof = new AddressProof
            {
                DocArray = imgArray,
                DocType = Id,
                DocName = "Address-" + GlobalClass.Retailer_code + "-" + DateTime.Now.Year.ToString() + imgName,
            };
            if (m_viewModel.addressProof != null && m_viewModel.addressProof.DocArray != null)
            {
                if (m_viewModel.addressProof.DocName.Split(new char[] { '.' }).Last() == "pdf")
                {
                    imgDocName.IsVisible = true;
                    imgDocName.Text = m_viewModel.addressProof.DocName;
                    imgDocPhoto.IsVisible = false;
                }
                else
                {
                    imgDocPhoto.IsVisible = true;
                    imgDocName.IsVisible = false;
                    // The stream factory creates a fresh MemoryStream over DocArray each time the
                    // image loads, so the source can be read more than once.
                    imgDocPhoto.Source = m_viewModel.addressProof != null ? m_viewModel.addressProof.DocArray != null ? ImageSource.FromStream(() => { return new MemoryStream(m_viewModel.addressProof.DocArray); }) : string.Empty : string.Empty;
                }
            }
        }
        /// <summary>
        /// Returns an AddressProof with a local FilePath for the PDF viewer. It reuses the cached
        /// App.settingModel.KYCAddressProof when that has the same DocName, and otherwise uses
        /// cat_model. It downloads only when FilePath is blank. If DocUrl is null it alerts and
        /// returns a new, empty AddressProof. Exceptions hide the loading indicator and are
        /// rethrown to the caller.
        /// </summary>
        public async Task<AddressProof> OpenFile(AddressProof cat_model)
        {
            AddressProof temp_model = new AddressProof();
            try
            {
                if (cat_model.DocUrl != null)
                {
                    if (App.settingModel != null)
                    {
                        if (App.settingModel.KYCAddressProof != null &&
                                        App.settingModel.KYCAddressProof.DocName == cat_model.DocName)
                        {
                            temp_model = App.settingModel.KYCAddressProof;
                        }
                        else { temp_model = cat_model; }
                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");
                            if (await SavePdfLocal(cat_model))
                            {
                                // After a successful save, App.settingModel has been replaced by
                                // SavePdfLocal, so its KYCAddressProof holds the new FilePath.
                                temp_model = App.settingModel.KYCAddressProof;
                            }                            
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        temp_model = cat_model;
                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");
                            if (await SavePdfLocal(cat_model))
                            {
                                temp_model = App.settingModel.KYCAddressProof;
                            }
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync("Doc url not Found!", "Warning", "OK");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                throw;
            }
            UserDialogs.Instance.HideLoading();
            return temp_model;
        }

        /// <summary>
        /// Downloads DocUrl through the platform ISavePdf service into a file named by a new GUID.
        /// It sets FilePath on the cached proof when DocNames match, otherwise on cat_model itself.
        /// It then builds a new SettingModel that carries over the other cached lists, or empty
        /// ones when no settings exist. That object is serialized into GeneralSettings and becomes
        /// App.settingModel. It returns true on every path that completes.
        /// </summary>
        private async Task<bool> SavePdfLocal(AddressProof cat_model)
        {
            
            var path = await DependencyService.Get<ISavePdf>().SavePdfToDisk($"{Guid.NewGuid().ToString()}", cat_model.DocUrl);
            var tempAddressProof = App.settingModel != null && App.settingModel.KYCAddressProof != null && App.settingModel.KYCAddressProof.DocName == cat_model.DocName ? App.settingModel.KYCAddressProof : cat_model;
            tempAddressProof.FilePath = path;
            var settingModel = new SettingModel
            {
                KYCAddressProof = tempAddressProof,
                OmniInvoiceCopy = App.settingModel != null ? App.settingModel.OmniInvoiceCopy : new InvoiceCopy(),
                NPGSchemeList = App.settingModel != null ? App.settingModel.NPGSchemeList : new List<NPG_Scheme_Data>(),
                CatalougeList = App.settingModel != null ? App.settingModel.CatalougeList : new System.Collections.ObjectModel.ObservableCollection<Catalogue_Category>()
            };
            // The local path is also kept in docUrl for other code on this page.
            docUrl = settingModel.KYCAddressProof.FilePath;
            Helpers.Settings.GeneralSettings = JsonConvert.SerializeObject(settingModel);
            App.settingModel = settingModel;
            return true;
        }


        /// <summary>
        /// Empty focus handler, attached to whatsappEntry; emailEntry_Focused is shared by the
        /// email and spouse entries.
        /// </summary>
        private void whatsappEntry_Focused(object sender, FocusEventArgs e)
        {
        }

        private void emailEntry_Focused(object sender, FocusEventArgs e)
        {
        }
    }
}
