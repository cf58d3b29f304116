/*
 * A form page where a retailer adds or changes a KYC address. The constructor copies the passed-in
 * KYC data into the view model: the state list and, in "Modify" mode, the saved address fields. It
 * also subscribes to picker-popup messages that write the chosen state, city, area or pincode back
 * into the view model. OnAppearing reloads the lookup lists and shows any previously uploaded
 * proof as an image or a PDF name. Proceed validates the form, uploads the proof to Azure storage,
 * builds a clsKYC_Details from the view model, saves it, and opens the second step with the header
 * id returned by the save.
 */
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Plugin.Media;
using Plugin.FilePicker;
using Rg.Plugins.Popup.Services;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Threading.Tasks;
using System.IO;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCChangeAddPage : ContentPage
    {
        /// <summary>
        /// Resolves the view model from BindingContext each time it is read. It yields null when
        /// the binding context is not a KYCChangeAddViewModel.
        /// </summary>
        private ViewModels.KYCChangeAddViewModel m_viewModel
        {
            get { return BindingContext as ViewModels.KYCChangeAddViewModel; }
        }
        /// <summary>
        /// Holds the mode string passed to the constructor. OnAppearing compares it to "Modify" to
        /// decide whether to reload the dependent lists and the uploaded proof.
        /// </summary>
        string _isNewAddress = string.Empty;
        string docUrl = string.Empty;
        /// <summary>
        /// isNewAddress selects the mode: only the exact string "Modify" pre-fills the form from
        /// KYCData.Address_Data; any other value leaves the fields as the view model starts them.
        /// </summary>
        public KYCChangeAddPage(clsKYC_Details kycStatus, string mobileNo, cls_KYC_Join KYCData, clsMarket_Mapping_Join marketData, string isNewAddress)
        {
            InitializeComponent();
            // The loading indicator stays up while the fields are copied and the subscriptions are
            // made, and is hidden at the end of the constructor.
            UserDialogs.Instance.ShowLoading();

            if (m_viewModel != null)
            {
                m_viewModel.Kyc_Change_data = KYCData;
                m_viewModel.marketData = marketData;

                _isNewAddress = isNewAddress;
                m_viewModel.MobileNo = mobileNo;
                m_viewModel.KycStatus = kycStatus;

                // Each state becomes a FilterListData with trimmed id and name, so later lookups
                // match on the trimmed name. Proceed turns SelectedState back into STATE_ID by
                // finding the entry whose Text equals it.
                if (m_viewModel.Kyc_Change_data != null && m_viewModel.Kyc_Change_data.State_List != null && m_viewModel.Kyc_Change_data.State_List.Count > 0)
                {
                    foreach (var item in m_viewModel.Kyc_Change_data.State_List)
                    {
                        m_viewModel.stateList.Add(new FilterListData { Value = item.STATEID.Trim(), Text = item.STATENM.Trim() });
                    }
                }
                
                if(isNewAddress == "Modify" && m_viewModel.Kyc_Change_data != null && m_viewModel.Kyc_Change_data.Address_Data != null)
                {
                    m_viewModel.Address1 = m_viewModel.Kyc_Change_data.Address_Data.ADDRESS1;
                    m_viewModel.Address2 = m_viewModel.Kyc_Change_data.Address_Data.ADDRESS2;
                    m_viewModel.Address3 = m_viewModel.Kyc_Change_data.Address_Data.ADDRESS3;

                    // State, city and area are stored by display name, not by id; the ids are
                    // recovered from the lists only when Proceed builds the save record.
                    m_viewModel.SelectedState = m_viewModel.Kyc_Change_data.Address_Data.STATE;
                    m_viewModel.SelectedCity = m_viewModel.Kyc_Change_data.Address_Data.CITY;
                    m_viewModel.SelectedArea = m_viewModel.Kyc_Change_data.Address_Data.AREA_NM;
                    m_viewModel.SelectedPincode = m_viewModel.Kyc_Change_data.Address_Data.PINCODE;

                    // The manual pincode entry is filled directly as well, because
                    // PincodeManualEntry_Unfocused copies this entry's text back into
                    // SelectedPincode.
                    pincodeManualEntry.Text = m_viewModel.Kyc_Change_data.Address_Data.PINCODE;

                    m_viewModel.SelectedWhatsAppNo = m_viewModel.Kyc_Change_data.Address_Data.WHATSAPP_NO;
                    m_viewModel.SelectedEmail = m_viewModel.Kyc_Change_data.Address_Data.EMAIL;
                    // An empty birth date falls back to the current date, which passes the
                    // hundred-year check in CheckValidation. A non-empty value goes through
                    // Convert.ToDateTime and throws if it cannot be parsed.
                    m_viewModel.SelectedBirthDt = string.IsNullOrWhiteSpace(m_viewModel.Kyc_Change_data.Address_Data.BIRTH_DT) ? DateTime.Now : Convert.ToDateTime(m_viewModel.Kyc_Change_data.Address_Data.BIRTH_DT);
                    m_viewModel.SelectedSpouseName = m_viewModel.Kyc_Change_data.Address_Data.MOTHER_SPOUSE_NM;
                    m_viewModel.Proprietor_nm = m_viewModel.Kyc_Change_data.Address_Data.CONTACT_PERSON;
                }
                
            }
            // Each subscription keeps only the picked Text (the display name) of the
            // FilterListData sent by the picker popup; the Value id is looked up again when
            // saving.
            MessagingCenter.Subscribe<FilterListData>(this, "SelectedState", (value) =>
            {
                m_viewModel.SelectedState = value.Text;
            });

            MessagingCenter.Subscribe<FilterListData>(this, "SelectedCity", (value) =>
            {
                m_viewModel.SelectedCity = value.Text;
            });

            MessagingCenter.Subscribe<FilterListData>(this, "SelectedArea", (value) =>
            {
                m_viewModel.SelectedArea = value.Text;
            });

            MessagingCenter.Subscribe<FilterListData>(this, "SelectedPincode", (value) =>
            {
                m_viewModel.SelectedPincode = value.Text;
            });
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// async void override: the awaits run after the page is already shown, so the controls may
        /// fill in a moment later. Exceptions from these calls are not caught here.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if(m_viewModel != null)
            {
                await m_viewModel.GetKYCChangeData();

                // In Modify mode the city, area and pincode lists are loaded for the pre-filled
                // selections, so Proceed can map the saved names back to ids without the user
                // reopening each picker.
                if (_isNewAddress == "Modify")
                {
                    await m_viewModel.GetCityData();
                    await m_viewModel.GetAreaData();
                    await m_viewModel.GetPincodeData();

                    //Picture
                    if (m_viewModel.Kyc_Change_data != null && m_viewModel.Kyc_Change_data.Address_Data != null &&
                    !string.IsNullOrWhiteSpace(m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID))
                    {
                        // Downloads the stored proof by its document id from the address-proof
                        // container before deciding whether the view model already holds a proof.
                        byte[] imgArray = await AzureStorage.GetFileAsync(AzureStorage.ContainerType.rbpretaileraddressproof, m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID);

                        // An addressProof with a DocName is kept as it is, and only its preview is
                        // redrawn. Otherwise one is built from the downloaded bytes, so Proceed
                        // later re-uploads those bytes under the same name.
                        if (m_viewModel.addressProof == null || string.IsNullOrWhiteSpace(m_viewModel.addressProof.DocName))
                        {
                            m_viewModel.addressProof = new AddressProof
                            {
                                DocName = m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID,
                                DocType = m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_TYPE,
                                DocArray = imgArray
                            };

                            // A file counts as a PDF only when its last dot-separated part is
                            // exactly lowercase "pdf". "scan.pdf" shows the name label, while
                            // "scan.PDF" or a name with no dot is drawn as an image.
                            if (m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID.Split('.').Count() > 1 &&
                                (m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID.Split('.').Last() == "pdf"))
                            {
                                imgDocName.IsVisible = true;
                                imgDocName.Text = m_viewModel.Kyc_Change_data.Address_Data.UPLOADED_DOC_ID;
                                imgDocPhoto.IsVisible = false;
                            }
                            else
                            {
                                // The lambda captures imgArray, so each time the image source is
                                // opened it reads a fresh MemoryStream over the same bytes.
                                imgDocPhoto.Source = ImageSource.FromStream(() => new MemoryStream(imgArray));
                                imgDocPhoto.IsVisible = true;
                                imgDocName.IsVisible = false;
                            }
                        }
                        else
                        {
                            if (m_viewModel.addressProof.DocName.Split('.').Count() > 1 &&
                                (m_viewModel.addressProof.DocName.Split('.').Last() == "pdf"))
                            {
                                imgDocName.IsVisible = true;
                                imgDocName.Text = m_viewModel.addressProof.DocName;
                                imgDocPhoto.IsVisible = false;
                            }
                            else
                            {
                                imgDocPhoto.Source = ImageSource.FromStream(() => new MemoryStream(m_viewModel.addressProof.DocArray));
                                imgDocPhoto.IsVisible = true;
                                imgDocName.IsVisible = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every exit hides the loading indicator: the early returns hide it themselves, the catch
        /// hides it, and the success path reaches the final HideLoading after the next page is
        /// pushed.
        /// </summary>
        private async void ProceedBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                // When validation fails, nothing is uploaded or saved, and the final HideLoading
                // closes the indicator.
                if (await CheckValidation())
                {
                    string uploadDocUrl = string.Empty;

                    // The proof is uploaded before the save so its returned URL can go into
                    // UPLOADED_DOC_URL. Without DocArray the URL stays empty.
                    if(m_viewModel.addressProof != null && m_viewModel.addressProof.DocArray != null)
                    {
                        //Save Document
                        uploadDocUrl = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.rbpretaileraddressproof, new MemoryStream(m_viewModel.addressProof.DocArray), m_viewModel.addressProof.DocName);
                    }

                    // Every string field falls back to an empty string rather than null. Shop
                    // image and coordinates come from marketData.Shop_Data when present;
                    // m_viewModel.marketData itself must be non-null.
                    clsKYC_Details kycAddress = new clsKYC_Details
                    {
                        OBRITIA_RETAILER_CD = GlobalClass.Retailer_code,

                        SHOP_URL = m_viewModel.marketData.Shop_Data != null && !string.IsNullOrWhiteSpace(m_viewModel.marketData.Shop_Data.IMG_URL) ?
                            m_viewModel.marketData.Shop_Data.IMG_URL : string.Empty,
                        LATITUDE = m_viewModel.marketData.Shop_Data != null && !string.IsNullOrWhiteSpace(m_viewModel.marketData.Shop_Data.LATITUDE) ?
                            m_viewModel.marketData.Shop_Data.LATITUDE : string.Empty,
                        LONGITUDE = m_viewModel.marketData.Shop_Data != null && !string.IsNullOrWhiteSpace(m_viewModel.marketData.Shop_Data.LONGITUDE) ?
                            m_viewModel.marketData.Shop_Data.LONGITUDE : string.Empty,

                        ADDRESS1 = !string.IsNullOrWhiteSpace(m_viewModel.Address1) ? m_viewModel.Address1 : string.Empty,
                        ADDRESS2 = !string.IsNullOrWhiteSpace(m_viewModel.Address2) ? m_viewModel.Address2 : string.Empty,
                        ADDRESS3 = !string.IsNullOrWhiteSpace(m_viewModel.Address3) ? m_viewModel.Address3 : string.Empty,

                        STATE_ID = m_viewModel.stateList != null && m_viewModel.stateList.Count > 0 &&
                                        m_viewModel.stateList.Where(x => x.Text == m_viewModel.SelectedState).FirstOrDefault() != null ?
                                        m_viewModel.stateList.Where(x => x.Text == m_viewModel.SelectedState).FirstOrDefault().Value : string.Empty,

                        CITY_ID = m_viewModel.cityList != null && m_viewModel.cityList.Count > 0 &&
                                        m_viewModel.cityList.Where(x => x.Text == m_viewModel.SelectedCity).FirstOrDefault() != null ?
                                        m_viewModel.cityList.Where(x => x.Text == m_viewModel.SelectedCity).FirstOrDefault().Value : string.Empty,

                        AREA_ID = m_viewModel.areaList != null && m_viewModel.areaList.Count > 0 &&
                                        m_viewModel.areaList.Where(x => x.Text == m_viewModel.SelectedArea).FirstOrDefault() != null ?
                                        m_viewModel.areaList.Where(x => x.Text == m_viewModel.SelectedArea).FirstOrDefault().Value : string.Empty,
                        PINCODE = !string.IsNullOrWhiteSpace(m_viewModel.SelectedPincode) ? m_viewModel.SelectedPincode : string.Empty,

                        UPLOADED_DOC_ID = m_viewModel.addressProof != null && !string.IsNullOrWhiteSpace(m_viewModel.addressProof.DocName) ? m_viewModel.addressProof.DocName : string.Empty,
                        UPLOADED_DOC_TYPE = m_viewModel.addressProof != null && !string.IsNullOrWhiteSpace(m_viewModel.addressProof.DocName) ? m_viewModel.addressProof.DocType : string.Empty,
                        UPLOADED_DOC_URL = uploadDocUrl,

                        IP = CrossDeviceInfo.Current.Id,
                        WHATSAPP_NO = !string.IsNullOrWhiteSpace(m_viewModel.SelectedWhatsAppNo) ? m_viewModel.SelectedWhatsAppNo : string.Empty,
                        EMAIL = !string.IsNullOrWhiteSpace(m_viewModel.SelectedEmail) ? m_viewModel.SelectedEmail : string.Empty,
                        BIRTH_DT = m_viewModel.SelectedBirthDt.ToString("dd-MMM-yyyy"),
                        MOTHER_SPOUSE_NM = !string.IsNullOrWhiteSpace(m_viewModel.SelectedSpouseName) ? m_viewModel.SelectedSpouseName : string.Empty,
                        CONTACT_PERSON = !string.IsNullOrWhiteSpace(m_viewModel.Proprietor_nm) ? m_viewModel.Proprietor_nm : string.Empty

                    };

                    clsOutput op = await m_viewModel.Save_KYC_Change_Address(kycAddress);

                    // The save result is read from Output1. An empty or whitespace value is a
                    // failure, and the stored header id is cleared.
                    if (string.IsNullOrWhiteSpace(op.Output1))
                    {
                        await DisplayAlert("Alert", $"Error while saving address", "Ok");
                        App.KYC_HDR_ID = string.Empty;
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                    else if (op.Output1.Contains("S-") && op.Output1.Split('-').Count() > 1)
                    {
                        App.KYC_HDR_ID = op.Output1.Split('-')[1];
                        await Navigation.PushAsync(new KYCChangeAddr2Page(op.Output1.Split('-')[1], m_viewModel.MobileNo, m_viewModel.marketData));
                    }
                    else
                    {
                        // Any other result shows the part between the first and second hyphens, or
                        // the whole text if there is no hyphen. For example, "E-Invalid pincode"
                        // shows "Invalid pincode", while "E-Pin-code" shows only "Pin".
                        await DisplayAlert("Alert", $"{(op.Output1.Split('-').Count() > 1 ? op.Output1.Split('-')[1] : op.Output1)}", "Ok");
                        App.KYC_HDR_ID = string.Empty;
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", $"Error while saving address", "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Every rule is checked, so the user may see several alerts in a row; the method returns
        /// true only when none of them fired.
        /// </summary>
        private async Task<bool> CheckValidation()
        {
            bool isValid = true;
            if (string.IsNullOrWhiteSpace(m_viewModel.SelectedWhatsAppNo))
            {
                await DisplayAlert("Alert", $"Please enter your Whatsapp number", "Ok");
                isValid = false;
            }
            // Only the year is compared. If the current year is Y, a birth year of Y-101 fails and
            // Y-100 passes; future dates are not rejected here.
            if (m_viewModel.SelectedBirthDt.Year < DateTime.Now.Year - 100)
            {
                await DisplayAlert("Alert", $"Please enter your correct Birth date", "Ok");
                isValid = false;
            }
            if (string.IsNullOrWhiteSpace(m_viewModel.SelectedSpouseName))
            {
                await DisplayAlert("Alert", $"Please enter your Mother/Spouse name", "Ok");
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Opening a picker on focus, rather than typing, means the values come back through the
        /// MessagingCenter subscriptions set up in the constructor.
        /// </summary>
        private async void StateEntry_Focused(object sender, FocusEventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new KYCPickerPopup(m_viewModel.stateList, "State"), false);
        }

        /// <summary>
        /// Each picker needs the levels above it: city needs a state, area needs state and city,
        /// and pincode needs all three. The list is reloaded just before the popup opens.
        /// </summary>
        private async void CityEntry_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(m_viewModel.SelectedState))
            {
                await DisplayAlert("Alert", $"Please select valid State", "Ok");
                return;
            }

            await m_viewModel.GetCityData();
            await PopupNavigation.Instance.PushAsync(new KYCPickerPopup(m_viewModel.cityList, "City"), false);
        }

        private async void AreaEntry_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(m_viewModel.SelectedState) || string.IsNullOrWhiteSpace(m_viewModel.SelectedCity))
            {
                await DisplayAlert("Alert", $"Please select valid State or City", "Ok");
                return;
            }
            await m_viewModel.GetAreaData();
            await PopupNavigation.Instance.PushAsync(new KYCPickerPopup(m_viewModel.areaList, "Area"), false);
        }

        private async void PincodeEntry_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(m_viewModel.SelectedState) || string.IsNullOrWhiteSpace(m_viewModel.SelectedCity) || string.IsNullOrWhiteSpace(m_viewModel.SelectedArea))
            {
                await DisplayAlert("Alert", $"Please select valid State or City or Area", "Ok");
                return;
            }
            await m_viewModel.GetPincodeData();
            await PopupNavigation.Instance.PushAsync(new KYCPickerPopup(m_viewModel.pincodeList, "Pincode"), false);
        }

        private async void CameraGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The alert is shown through the parent page, so the cast assumes this page's
                // Parent is a Page.
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    await ((Page)this.Parent).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }
                // The photo is taken with the rear camera at compression quality 50, resized to 15
                // percent of full size, and stored under a "temp" directory.
                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "temp",
                    CompressionQuality = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom,
                    CustomPhotoSize = 15,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                });
                if (file == null)
                    return;
                // The media file, its stream and the memory stream are all disposed when the block
                // ends, and the picture's bytes are copied into a local array.
                using (file)
                using (var stream = file.GetStream())
                using (var ms = new System.IO.MemoryStream())
                {
                    stream.CopyTo(ms);
                    byte[] array = ms.ToArray();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block forces a garbage collection after each capture attempt,
                // including cancelled or failed ones.
                GC.Collect();
            }
        }
        private async void UploadGesture_Tapped(object sender, EventArgs e)
        {
            try
            {

                // Picking uses the same compression and 15 percent resize as the camera path, and
                // also disposes the file and streams after copying.
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await ((Page)this.Parent).DisplayAlert("Alert", "Upload functionality is not supported on this device", "OK");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                {
                    CompressionQuality = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom,
                    CustomPhotoSize = 15
                });
                if (file == null)
                    return;

                using (file)
                using (var stream = file.GetStream())
                using (var ms = new System.IO.MemoryStream())
                {
                    stream.CopyTo(ms);
                    byte[] array = ms.ToArray();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Typing a pincode by hand overrides the picker value once the entry loses focus. An empty
        /// entry clears SelectedPincode, and Proceed then sends an empty PINCODE.
        /// </summary>
        private void PincodeManualEntry_Unfocused(object sender, FocusEventArgs e)
        {
            m_viewModel.SelectedPincode = pincodeManualEntry.Text;
        }

        private async void DocGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The picker is limited to the ".pdf" extension. A cancelled pick returns null and
                // ends the handler.
                var file = await CrossFilePicker.Current.PickFile(new string[] { ".pdf" });
                if (file == null)
                    return;

                string fileName = file.FileName;
                // The chosen file's bytes are decoded as UTF-8 text and written to the console
                // together with the file name.
                string data = System.Text.Encoding.UTF8.GetString(file.DataArray);

                System.Console.WriteLine("File name chosen: " + fileName);
                System.Console.WriteLine("File data: " + data);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Exception choosing file: " + ex.ToString());
            }
        }

        private async void GstGesture_Tapped(object sender, EventArgs e)
        {
            // The sender must be a StackLayout; its ClassId is passed on to identify which proof
            // the chosen action is for.
            var stk = (StackLayout)sender;
            // The returned string is compared against the button labels, so Cancel or dismissing
            // the sheet matches neither branch and does nothing.
            string action = await DisplayActionSheet("Upload Proof: ", "Cancel", "", "Select Document", "Take Photo");

            if (action == "Select Document")
            {
                await SelectDocument(stk.ClassId);
            }
            else if (action == "Take Photo")
            {
                await TakePhoto(stk.ClassId);
            }
        }
    }
}
