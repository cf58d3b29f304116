/*
 * Handles the delivery step of an order: regenerating and checking a secret code, capturing an
 * invoice copy, previewing it and saving the delivery. An invoice copy enters through
 * SelectDocument or TakePhoto, which pass bytes and an extension to SetInvoiceCopy; it stores a
 * new InvoiceCopy on the view model and switches the preview between a name label for PDFs and an
 * image. Preview taps and ConfirmBtn_Clicked upload the bytes through AzureStorage when no DocUrl
 * is set yet and write the URL back. On iOS, PDFs are downloaded through OpenFile and
 * SavePdfLocal, which cache the local path in App.settingModel.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FenraRen.Views
{
    public partial class OmniOrderDetailPage : ContentPage
    {
        /// <summary>
        /// Asks the view model for a new secret code and reads the reply as prefix, dash, text; a
        /// reply containing "S-" counts as success, so "S-4821" stores "4821" as DBOTP, the value
        /// ConfirmBtn_Clicked later compares against.
        /// </summary>
        private async void SecretBtn_Clicked(object sender, System.EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();
            try
            {
                string _regenOtp = await m_viewModel.RegenerateOTP();

                if (_regenOtp.Contains("S-"))
                {
                    m_viewModel.DBOTP = _regenOtp.Split('-').Count() > 1 ? _regenOtp.Split('-')[1] : string.Empty;
                    await DisplayAlert("Alert", "Secret code regenerated succesfully.", "Ok");
                }
                else
                {
                    // Any other reply shows only the text between the first and second dash, and a
                    // reply with no dash shows nothing at all.
                    if (_regenOtp.Split('-').Count() > 1)
                    {
                        await DisplayAlert("Alert", _regenOtp.Split('-')[1], "Ok");
                    }
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message.ToString(), "Ok");
            }
            // Reached after success or a caught exception, so the loading overlay is dismissed in
            // both cases.
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Checks the secret code and invoice number, uploads a newly captured invoice copy if
        /// needed, then saves the delivery and returns to the root page on success.
        /// </summary>
        private async void ConfirmBtn_Clicked(object sender, System.EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();
            try
            {

                // Only the "Main" page type checks the secret code; other page types skip it and
                // send "Update" instead of "Save" below.
                if (pageType == "Main" && m_viewModel.DeliverySecretCode != m_viewModel.DBOTP)
                {
                    await DisplayAlert("Alert", "Invalid secret code", "Ok");
                    secretEntry.Text = string.Empty;
                    // Early returns hide the overlay themselves because the call at the end of the
                    // method is skipped on these paths.
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (string.IsNullOrWhiteSpace(m_viewModel.DeliveryInvoiceNo))
                {
                    await DisplayAlert("Alert", "Invoice number cannot be blank", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                // A missing copy, or one with neither URL nor bytes, only produces a warning;
                // saving still goes ahead without it.
                if (m_viewModel.InvoiceCopy == null)
                {
                    await this.DisplayAlert("Alert", "Invoice copy is mandatory for CN release. You can upload it later also.", "Ok");
                }
                else if (m_viewModel.InvoiceCopy != null && string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocUrl) && m_viewModel.InvoiceCopy.DocArray == null)
                {
                    await this.DisplayAlert("Alert", "Invoice copy is mandatory for CN release. You can upload it later also.", "Ok");
                }
                else if (string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocUrl) && m_viewModel.InvoiceCopy.DocArray != null)
                {
                    // Bytes not yet uploaded are sent now and the returned URL is written back so
                    // the saved order carries it; a copy that already has a URL is not uploaded
                    // again.
                    string _uploadResult = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.dmsomniinvoicecopy, new MemoryStream(m_viewModel.InvoiceCopy.DocArray), m_viewModel.InvoiceCopy.DocName);
                    m_viewModel.InvoiceCopy.DocUrl = _uploadResult;
                }

                // DatePicker.Date is midnight of the chosen day and the time picker holds a
                // TimeSpan, so adding their ticks gives the combined moment: midnight plus 14:30
                // yields 14:30 on that day.
                var dt = new DateTime(invoiceDtPicker.Date.Ticks + invoiceTimePicker.Time.Ticks);

                string _result = await m_viewModel.SaveDeliveryOrder(dt, pageType == "Main" ? "Save" : "Update");

                // Any reply other than the exact string "Success" is treated as an error message
                // and shown as it is.
                if (_result == "Success")
                {
                    await DisplayAlert("Alert", "Order delivered successfully", "Ok");
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    await DisplayAlert("Alert", _result, "Ok");
                }

            }
            catch (Exception ex)
            {
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }

        private void InvoiceDtPicker_DateSelected(object sender, DateChangedEventArgs e)
        {

        }

        private void Btn_Clicked(object sender, EventArgs e)
        {
            // Replaces the whole main page with a new MasterPage instead of pushing onto the
            // navigation stack, so the current stack is discarded.
            Application.Current.MainPage = new MasterPage();
        }

        /// <summary>
        /// Lets the user pick the source of the invoice copy and hides the preview widget of the
        /// other kind first; choosing Cancel matches neither branch and changes nothing.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            string _slectedAction = await DisplayActionSheet("Upload Invoice Copy: ", "Cancel", "", "Select Document", "Take Photo");

            if (_slectedAction == "Select Document")
            {
                imgDocPhoto.IsVisible = false;
                await SelectDocument();
            }
            else if (_slectedAction == "Take Photo")
            {
                imgDocName.IsVisible = false;
                await TakePhoto();
            }
        }

        private async Task SelectDocument()
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // PickFile returns null when the user cancels, which ends the method without any
                // alert.
                var fileData = await CrossFilePicker.Current.PickFile();
                if (fileData == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return; // user canceled file picking
                }

                // This name is used only to find the extension; the stored document name is built
                // later in SetInvoiceCopy from the order number and the extension.
                string _fileName = this.Id + "-" + fileData.FileName;
                string data = System.Text.Encoding.UTF8.GetString(fileData.DataArray);
                var _bytes = fileData.DataArray;

                // The extension is the text after the last dot, lowercased: "Scan.v2.PDF" gives
                // ".pdf", while a name with no dot gives "." and is rejected. Lowercasing matters
                // because later code recognises PDFs by an exact "pdf" suffix.
                var ext = "." + (_fileName.Split('.').Count() > 1 ? _fileName.Split('.')[_fileName.Split('.').Length - 1] : string.Empty);
                ext = ext.ToLowerInvariant();
                if (ext != ".tif" && ext != ".tiff" && ext != ".bmp" && ext != ".jpg" && ext != ".jpeg" && ext != ".gif" && ext != ".png" && ext != ".eps" && ext != ".raw" && ext != ".cr2" && ext != ".nef" && ext != ".orf" && ext != ".sr2" && ext != ".pdf")
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

                if (_bytes != null)
                {
                    SetInvoiceCopy(_bytes, ext);
                }
                else
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }



            }
            catch (Exception ex)
            {
                // Any failure is reported with a generic message and the overlay is hidden below;
                // the current invoice copy stays as it was.
                await DisplayAlert("Alert", "Something went wrong. Please try again", "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Captures a photo with the rear camera and stores it as the invoice copy with a ".jpg"
        /// extension, which routes it to the image preview rather than the PDF path.
        /// </summary>
        private async Task TakePhoto()
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    // The alert is shown through the parent page, so this path expects the page's
                    // Parent to be a Page.
                    await ((Page)Parent).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // PhotoSize.Custom with CustomPhotoSize 15 scales the picture to 15 percent of
                // full size, and quality 50 compresses it further, keeping the bytes held in
                // memory and later uploaded small.
                var _file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    CompressionQuality = 50,
                    PhotoSize = PhotoSize.Custom,
                    CustomPhotoSize = 15,
                    DefaultCamera = CameraDevice.Rear
                });

                // Null means the user closed the camera without taking a picture.
                if (_file == null)
                    return;

                byte[] _bytes;
                // The media file, its stream and the buffer are disposed once the bytes are copied
                // out, so only the byte array outlives this block.
                using (_file)
                using (var _stream = _file.GetStream())
                using (MemoryStream _memoryStream = new MemoryStream())
                {
                    _stream.CopyTo(_memoryStream);
                    _bytes = _memoryStream.ToArray();
                }

                var ext = ".jpg";
                if (ext != ".tif" && ext != ".tiff" && ext != ".bmp" && ext != ".jpg" && ext != ".jpeg" && ext != ".gif" && ext != ".png" && ext != ".eps" && ext != ".raw" && ext != ".cr2" && ext != ".nef" && ext != ".orf" && ext != ".sr2")
                {
                    await DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                    return;
                }

                if (_bytes != null)
                {
                    SetInvoiceCopy(_bytes, ext);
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
                // Runs on every exit path, including the early returns, forcing a collection after
                // the photo buffers are released.
                GC.Collect();
            }
        }

        /// <summary>
        /// Opens a preview for a PDF invoice copy, uploading the bytes first when the copy has no
        /// URL yet and storing the URL so the next tap skips the upload.
        /// </summary>
        private async void docNameGesture_Tapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading();

            try
            {
            if (m_viewModel.InvoiceCopy != null && !string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocName))
            {
                string[] _splittedDocName;
                _splittedDocName = m_viewModel.InvoiceCopy.DocName.Split('.');
                // The check is case-sensitive and needs at least one dot; names built by
                // SetInvoiceCopy end in a lowercase extension, so they match.
                if (_splittedDocName != null && _splittedDocName.Count() > 1 && _splittedDocName.Last() == "pdf")
                {
                    // On iOS the PDF is downloaded to a local file through OpenFile and the popup
                    // gets that path; other platforms pass the URL to the popup directly.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        string _imageURl = string.Empty;

                        if (m_viewModel.InvoiceCopy != null && !string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocUrl))
                        {
                            _imageURl = m_viewModel.InvoiceCopy.DocUrl;
                        }
                        else
                        {
                            _imageURl = m_viewModel.InvoiceCopy.DocUrl = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.dmsomniinvoicecopy, new MemoryStream(m_viewModel.InvoiceCopy.DocArray), m_viewModel.InvoiceCopy.DocName);
                        }
                        m_viewModel.InvoiceCopy.DocUrl = _imageURl;

                        // OpenFile may return the cached copy from App.settingModel, whose
                        // FilePath came from an earlier download of a document with the same name.
                        var cat_model_new = await OpenFile(m_viewModel.InvoiceCopy);

                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(cat_model_new.FilePath, m_viewModel.InvoiceCopy.DocArray, "pdf", m_viewModel.InvoiceCopy.DocName), true);
                    }
                    else
                    {
                        if (m_viewModel.InvoiceCopy != null && !string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocUrl))
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(m_viewModel.InvoiceCopy.DocUrl, null, "pdf", m_viewModel.InvoiceCopy.DocName), true);
                        }
                        else
                        {
                            var _upResult = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.dmsomniinvoicecopy, new MemoryStream(m_viewModel.InvoiceCopy.DocArray), m_viewModel.InvoiceCopy.DocName);
                            m_viewModel.InvoiceCopy.DocUrl = _upResult;

                            // Here the popup gets both the freshly returned URL and the bytes.
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(_upResult, m_viewModel.InvoiceCopy.DocArray, "pdf", m_viewModel.InvoiceCopy.DocName), true);
                        }
                    }
                }
            }
            }
            catch (Exception ex)
            {
                // Upload or download errors, including those rethrown by OpenFile, are shown here
                // before the overlay is hidden.
                await DisplayAlert("Alert", ex.Message, "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Previews a non-PDF copy straight from the bytes in memory, with no URL and no upload.
        /// </summary>
        private async void docPhotoGesture_Tapped(object sender, EventArgs e)
        {
            if (m_viewModel.InvoiceCopy != null && !string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocName))
            {
                string[] _splittedDocName;
                _splittedDocName = m_viewModel.InvoiceCopy.DocName.Split('.');
                if (_splittedDocName != null && _splittedDocName.Count() > 1 && _splittedDocName.Last() != "pdf")
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new KYCViewDocPopup(null, m_viewModel.InvoiceCopy.DocArray, "image", m_viewModel.InvoiceCopy.DocName), true);
                }
            }
        }

        /// <summary>
        /// imgName is the extension, not a file name: for order number "ORD7/2" and ".png" the
        /// stored name is "Invoice-ORD7.png", so every copy of one order with the same extension
        /// gets the same name.
        /// </summary>
        private void SetInvoiceCopy(byte[] imgArray, string imgName)
        {
            m_viewModel.InvoiceCopy = new InvoiceCopy();
            m_viewModel.InvoiceCopy = new InvoiceCopy
            {
                DocArray = imgArray,
                DocName = "Invoice-" + m_viewModel.Order_Data.Order_number.Split('/')[0] + imgName,
            };
            // Because names repeat per order, a cached copy with this name would point to the
            // previous file's download; clearing it makes OpenFile download the new one instead of
            // reusing the old local path.
            if (App.settingModel != null && App.settingModel.OmniInvoiceCopy != null && App.settingModel.OmniInvoiceCopy.DocName == m_viewModel.InvoiceCopy.DocName)
            {
                App.settingModel.OmniInvoiceCopy = null;
            }

            if (m_viewModel.InvoiceCopy != null && m_viewModel.InvoiceCopy.DocArray != null)
            {
                // PDFs show their name in a label; anything else shows the image decoded from the
                // bytes.
                if (m_viewModel.InvoiceCopy.DocName.Split('.').Last() == "pdf")
                {
                    imgDocName.IsVisible = true;

                    imgDocName.Text = m_viewModel.InvoiceCopy.DocName;
                    imgDocPhoto.IsVisible = false;
                }
                else
                {
                    imgDocPhoto.IsVisible = true;
                    imgDocName.IsVisible = false;
                    // FromStream calls the lambda each time it needs data, so each load gets a
                    // fresh MemoryStream over the current DocArray.
                    imgDocPhoto.Source = m_viewModel.InvoiceCopy != null ? m_viewModel.InvoiceCopy.DocArray != null ? ImageSource.FromStream(() => { return new MemoryStream(m_viewModel.InvoiceCopy.DocArray); }) : string.Empty : string.Empty;
                }


            }
        }

        /// <summary>
        /// Resolves a local file path for a copy that has a URL: it reuses the cached copy in
        /// App.settingModel when the names match and it already has a FilePath, otherwise it
        /// downloads through SavePdfLocal and returns the copy cached there. Without a URL it warns
        /// and returns an empty InvoiceCopy.
        /// </summary>
        public async Task<InvoiceCopy> OpenFile(InvoiceCopy cat_model)
        {
            InvoiceCopy temp_model = new InvoiceCopy();

            try
            {
                // Only null is checked here; an empty URL goes on to the download.
                if (cat_model.DocUrl != null)
                {
                    if (App.settingModel != null)
                    {
                        if (App.settingModel.OmniInvoiceCopy != null && App.settingModel.OmniInvoiceCopy.DocName == cat_model.DocName)
                        {
                            temp_model = App.settingModel.OmniInvoiceCopy;
                        }
                        else
                        {
                            temp_model = cat_model;
                        }
                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");
                            if (await SavePdfLocal(cat_model))
                            {
                                temp_model = App.settingModel.OmniInvoiceCopy;
                            }
                        }
                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // With no settings yet, SavePdfLocal creates App.settingModel, so the read
                        // after a successful save finds a value.
                        temp_model = cat_model;
                        if (string.IsNullOrWhiteSpace(temp_model.FilePath))
                        {
                            UserDialogs.Instance.ShowLoading("Document is Downloading, Please wait..");
                            if (await SavePdfLocal(cat_model))
                            {
                                temp_model = App.settingModel.OmniInvoiceCopy;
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
                // Rethrowing lets the caller report the error; the overlay is hidden first because
                // the caller hides it only after its own catch.
                throw;
            }
            UserDialogs.Instance.HideLoading();

            return temp_model;
        }

        /// <summary>
        /// Downloads the document at DocUrl to disk under a new GUID name through the platform
        /// ISavePdf service, and records the path on the cached copy with the same name or else on
        /// the given copy, changing that object in place. It then builds a new SettingModel keeping
        /// the other cached values or empty defaults, stores the path in docUrl, saves the model as
        /// JSON in GeneralSettings and makes it App.settingModel. Every path that finishes returns
        /// true; failures surface as exceptions.
        /// </summary>
        private async Task<bool> SavePdfLocal(InvoiceCopy cat_model)
        {
            var filepath = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), cat_model.DocUrl);
            InvoiceCopy docModel = App.settingModel != null && App.settingModel.OmniInvoiceCopy != null && App.settingModel.OmniInvoiceCopy.DocName == cat_model.DocName ? App.settingModel.OmniInvoiceCopy : cat_model;
            docModel.FilePath = filepath;
            SettingModel _settingModel = new SettingModel
            {
                OmniInvoiceCopy = docModel,
                NPGSchemeList = App.settingModel != null ? App.settingModel.NPGSchemeList : new System.Collections.Generic.List<Models.NPG_Scheme_Data>(),
                KYCAddressProof = App.settingModel != null ? App.settingModel.KYCAddressProof : new AddressProof(),
                CatalougeList = App.settingModel != null ? App.settingModel.CatalougeList : new System.Collections.ObjectModel.ObservableCollection<Models.Catalogue_Category>()
            };
            docUrl = _settingModel.OmniInvoiceCopy.FilePath;
            Helpers.Settings.GeneralSettings = JsonConvert.SerializeObject(_settingModel);
            App.settingModel = _settingModel;


            return true;
        }
    }
}
