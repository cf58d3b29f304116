/*
 * Lets the user review and correct a retailer's shop record, then saves it. The constructor hands
 * the incoming KYC and market data to the view model, then loads the stored shop photo from Azure
 * storage and the category list. Category images toggle check boxes, and two camera handlers
 * replace the photo. Proceed checks internet and GPS, gets fresh coordinates when the photo has
 * changed, uploads the photo, and saves the mapping and KYC data in that order. The view model's
 * ShopImage, OriginalShopImage and coordinates are the state these handlers share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FenraRen.ViewModels;
using Plugin.XamJam.Screen;
using Plugin.Media.Abstractions;
using Plugin.Media;
using FenraRen.Models;
using FenraRen.Services;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Plugin.DeviceInfo;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCCorrectAddPage : ContentPage
    {
        /// <summary>
        /// Cast from BindingContext again on every access, so it follows any later change of
        /// context; it yields null when the context is another type, and only the constructor
        /// checks for that.
        /// </summary>
        KYCCorrectAddViewModel m_viewModel => BindingContext as KYCCorrectAddViewModel;
        public KYCCorrectAddPage(clsKYC_Details kYC_Details, clsMarket_Mapping_Join marketData)
        {
            // The named controls such as retailerNmTxt and imgShopPhoto are created here, so every
            // line below that touches them depends on this call coming first.
            InitializeComponent();

            // This indicator is hidden again at the end of the constructor, before the queued load
            // below has run; that load shows and hides its own indicator.
            UserDialogs.Instance.ShowLoading();
            retailerNmTxt.Text = GlobalClass.Retailer_name;
            
            if (m_viewModel != null)
            {
                m_viewModel.MarketData = marketData;
                m_viewModel.KYCData = kYC_Details;

                // Only queued on the main thread, so the constructor returns without waiting and
                // the photo and categories fill in after the page is built.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    UserDialogs.Instance.ShowLoading();

                    // Looks up the stored bytes by the shop's PHOTO_ID; a null result is treated
                    // as having no photo.
                    var shopImage = await AzureStorage.GetFileAsync(AzureStorage.ContainerType.dsoretailershopphoto, m_viewModel.MarketData.Shop_Data.PHOTO_ID);

                    if (shopImage != null)
                    {
                        // If shop photo is available
                        imgShopPhoto.IsVisible = true;
                        // The factory builds a new stream over the same bytes each time it is
                        // called, so the image can be read more than once.
                        imgShopPhoto.Source = ImageSource.FromStream(() => new MemoryStream(shopImage));
                        imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;

                        // Map to local properties
                        m_viewModel.ShopImage = shopImage;
                        // Both properties point at the same array; Proceed compares them by
                        // reference, so they count as unchanged until a camera handler assigns a
                        // new array.
                        m_viewModel.OriginalShopImage = shopImage;
                        // A blank value becomes 0, which Proceed later rejects; otherwise the text
                        // is parsed with the current culture, e.g. "12.97" gives 12.97.
                        m_viewModel.ShopLatitude = !string.IsNullOrWhiteSpace(m_viewModel.MarketData.Shop_Data.LATITUDE) ? Convert.ToDouble(m_viewModel.MarketData.Shop_Data.LATITUDE) : 0;
                        m_viewModel.ShopLongitude = !string.IsNullOrWhiteSpace(m_viewModel.MarketData.Shop_Data.LONGITUDE) ? Convert.ToDouble(m_viewModel.MarketData.Shop_Data.LONGITUDE) : 0;
                    }
                    else
                    {
                        // If shop photo is not available
                        imgShopPhoto.IsVisible = false;
                    }

                    // Runs after the photo step, so the loading indicator covers both loads.
                    await m_viewModel.GetCategoryData();
                    UserDialogs.Instance.HideLoading();
                });
            }

            UserDialogs.Instance.HideLoading();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }


        #region "TapGesture Event"
        /// <summary>
        /// Reads the category from the tapped image's first gesture recognizer, whose
        /// CommandParameter must be a DSO_Category; with no recognizers an empty id is passed on.
        /// </summary>
        private void TapImage_Tapped(object sender, EventArgs e)
        {
            string categoryId = string.Empty;
            Image img = (Image)sender;

            if(img.GestureRecognizers.Count > 0)
            {
                categoryId = ((DSO_Category)((TapGestureRecognizer)img.GestureRecognizers[0]).CommandParameter).Category_Id;
            }

            m_viewModel.UpdateCheckBox(categoryId);
        }
        #endregion "TapGesture Event"



        /// <summary>
        /// The whole save path runs only when the photo control has a source. Without a photo the
        /// click does nothing.
        /// </summary>
        async private void ProceedBtn_Clicked(object sender, EventArgs e)
        {
            string shopImageUploadedPath = null;
            clsMarket_Mapping_Shop_Data shopData = new clsMarket_Mapping_Shop_Data();
            List<clsMarket_Mapping_Category_Data> checkedCategories = new List<clsMarket_Mapping_Category_Data>();

            // Source is set only by the constructor's load or by a camera handler, so a shop with
            // no stored photo must first be photographed.
            if (imgShopPhoto.Source != null)
            {
                // An internet connection is required before any location or upload work starts.
                if(Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert("Alert", "Kindly enable internet to fetch location of retailer.", "Ok");
                    return;
                }

                // Platform-specific settings service resolved through DependencyService; false
                // means device location is switched off.
                var gps_status = DependencyService.Get<ISettingsService>().GetGPSLocationStatusSettings();

                if (!gps_status)
                {
                    // On Android a missing permission is only requested and the method returns, so
                    // the user must tap Proceed again afterwards.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                        if (status != PermissionStatus.Granted)
                        {
                            var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                            return;
                        }
                        else
                        {
                            // Display prompt to select option to either open app location settings or mobile location settings
                            if (await DisplayAlert("Alert", "Please enable location services to save data", "Open Settings", "Enable Location"))
                            {
                                // Both dialog buttons lead to the same OpenSettings call.
                                DependencyService.Get<ISettingsService>().OpenSettings();                                
                            }
                            else
                            {
                                DependencyService.Get<ISettingsService>().OpenSettings();
                            }

                            // Gives the user five seconds in settings, then returns without
                            // saving; the save needs another tap on Proceed.
                            await Task.Delay(5000);
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                    }
                    else
                    {
                        // On other platforms, Denied only shows instructions. Any other
                        // non-granted status opens settings. A granted status falls through to the
                        // delay below, so every path with GPS off ends without saving.
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

                        if (status == PermissionStatus.Denied)
                        {
                            // Ask user to enable location services in phone settings
                            await DisplayAlert("Alert", "Please enable location services in phone settings to save data. Follow the below steps: \nGo to Settings => Tap on Privacy => Location Services => Tap on the radio button to enable Location Services", "Ok");
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                        else if (status != PermissionStatus.Granted)
                        {
                            // Navigate user to app settings
                            if (await DisplayAlert("Alert", "Please enable app location permission to save data", "Open App Settings", "Enable Location"))
                            {
                                DependencyService.Get<ISettingsService>().OpenSettings();
                            }
                            else
                            {
                                DependencyService.Get<ISettingsService>().OpenSettings();
                            }
                        }

                        await Task.Delay(5000);
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                }

                // Check whether existing image is updated
                if (m_viewModel.ShopImage != m_viewModel.OriginalShopImage)
                {
                    // Reached only when a camera handler stored a new array. CameraGesture_Tapped
                    // sets no coordinates, so this is where its photo gets a location.
                    var newLocation = await App.GetLocation();

                    m_viewModel.ShopLatitude = newLocation.Latitude;
                    m_viewModel.ShopLongitude = newLocation.Longitude;
                }

                // Check whether values are empty
                if (string.IsNullOrWhiteSpace(m_viewModel.ShopLatitude.ToString()) || m_viewModel.ShopLatitude.ToString() == "-1" || m_viewModel.ShopLatitude.ToString() == "0" || m_viewModel.ShopLatitude.ToString().Contains('-'))
                {
                    // The test works on the latitude's string form. It rejects exactly 0 and -1
                    // and any text with a minus sign, which covers every negative latitude.
                    // Longitude is not checked.
                    await DisplayAlert("Alert", "Cannot save data. Unable to fetch location details. Please try again.", "Ok");
                    return;
                }

                // Save image to azure account
                shopImageUploadedPath = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.dsoretailershopphoto, new MemoryStream(m_viewModel.ShopImage), $"ShopImage-{App.Cust_Data[0].Retailer_Cd}");

                // PHOTO_ID repeats the blob name used for the upload, built from the first entry
                // of App.Cust_Data, so each retailer's upload uses one fixed name. The coordinates
                // are turned back into culture-formatted strings.
                shopData = new clsMarket_Mapping_Shop_Data()
                {
                    IMG_URL = shopImageUploadedPath,
                    PHOTO_ID = $"ShopImage-{App.Cust_Data[0].Retailer_Cd}",
                    RETAILER_CD = App.Cust_Data[0].Retailer_Cd,                   
                    LATITUDE = Convert.ToString(m_viewModel.ShopLatitude),
                    LONGITUDE = Convert.ToString(m_viewModel.ShopLongitude)                    
                };
                
                // Save checked categories
                if(m_viewModel.CategoryList != null && m_viewModel.CategoryList.Count > 0)
                {
                    // Only checked categories become rows, each tagged with the same retailer
                    // code; an empty or null list sends no category rows.
                    foreach(var dso in m_viewModel.CategoryList.Where(x => x.IsChecked).ToList())
                    {
                        checkedCategories.Add(new clsMarket_Mapping_Category_Data()
                        {
                            RETAILER_CD = App.Cust_Data[0].Retailer_Cd,
                            CATEGORY_ID = dso.Category_Id
                        });
                    }
                }

                // Copies the new coordinates and uploaded photo URL into the KYC record, and puts
                // the device Id from CrossDeviceInfo in its IP field, before either save runs.
                m_viewModel.KYCData.LATITUDE = shopData.LATITUDE.ToString();
                m_viewModel.KYCData.LONGITUDE = shopData.LONGITUDE.ToString();
                m_viewModel.KYCData.SHOP_URL = shopData.IMG_URL;
                m_viewModel.KYCData.IP = CrossDeviceInfo.Current.Id;

                // Add/Update data to server
                var output = await m_viewModel.Save_Market_Mapping_Data(shopData, checkedCategories);

                if(output != null)
                {
                    // Success needs Output1 equal to 1 and Output2 equal to the number of checked
                    // categories; with 3 categories ticked the server must return 3.
                    if (Convert.ToInt32(output.Output1) == 1 && Convert.ToInt32(output.Output2) == checkedCategories.Count)
                    {
                        // Save marketing data in kyc approvals table
                        var correctAddOutput = await m_viewModel.Save_KYC_Correct_Address(checkedCategories);

                        // A blank result shows a generic error and keeps the user on this page.
                        if(string.IsNullOrWhiteSpace(correctAddOutput.Output1))
                        {
                            await DisplayAlert("Alert", "Error while saving data", "Ok");
                            UserDialogs.Instance.HideLoading();
                            return;
                        }
                        else if(correctAddOutput.Output1.Contains("S-"))
                        {
                            // Shows only the segment after the first dash; "S-Saved" displays
                            // "Saved", and "S-Saved-ok" would also display just "Saved".
                            await DisplayAlert("Success", correctAddOutput.Output1.Split('-')[1], "Ok");

                            // The header id is cleared before returning to the root page.
                            App.KYC_HDR_ID = string.Empty;

                            // Navigate back to the first page
                            await Navigation.PopToRootAsync();
                        }
                        else
                        {
                            // Any other result is shown as the text after its first dash, or whole
                            // when it has no dash, and the user stays on this page.
                            await DisplayAlert("Alert", correctAddOutput.Output1.Contains("-") ? correctAddOutput.Output1.Split('-')[1] : correctAddOutput.Output1, "Ok");
                            UserDialogs.Instance.HideLoading();
                            return;
                        }

                    }
                    else
                    {
                        // Unlike a failed KYC save, a mismatch in the mapping save leaves the page
                        // and returns to the root.
                        await DisplayAlert("Alert", "Error while saving data", "Ok");

                        // Navigate back to the first page
                        await Navigation.PopToRootAsync();
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Error while saving data", "Ok");

                    // Navigate back to the first page
                    await Navigation.PopToRootAsync();
                }

            }
        }
        
        /// <summary>
        /// Takes a rear-camera photo, shows it, stores its bytes as a new array in the view model,
        /// then fetches the current location. Any exception from these steps ends in one generic
        /// alert.
        /// </summary>
        async private void ImgCamera_Clicked(object sender, EventArgs e)
        {
            try
            {
                MediaFile photo;
                MemoryStream ms;
                byte[] imageData;
                
                // Check whether camera is available
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    // This alert is shown through the parent page, while the other alerts in this
                    // class use this page.
                    await (Parent as Page).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // Capture the image
                var mediaOptions = new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    CompressionQuality = 50,
                    PhotoSize = PhotoSize.Custom,
                    CustomPhotoSize = 15,
                    DefaultCamera = CameraDevice.Rear
                };

                // A null photo means the capture was cancelled, and the method returns leaving the
                // old image and coordinates as they were.
                photo = await CrossMedia.Current.TakePhotoAsync(mediaOptions);

                if (photo == null)
                    return;

                // The photo and its stream are disposed when this block ends. The byte array
                // copied out of them remains usable.
                using (photo)
                using (Stream stream = photo.GetStream())
                {
                    ms = new MemoryStream();
                    stream.CopyTo(ms);
                    imageData = ms.ToArray();
                }

                imgShopPhoto.Source = null;

                // The factory wraps the copied array, so each read gets a fresh stream.
                imgShopPhoto.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(imageData);
                });

                imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;

                // Update local image data with new image
                m_viewModel.ShopImage = imageData;

                imgShopPhoto.IsVisible = true;


                // If this fails, the new photo is already shown but the old coordinates stay until
                // Proceed fetches new ones.
                var result = await LocationUtils.GetCurrentLocation();

                m_viewModel.ShopLatitude = result.Latitude;
                m_viewModel.ShopLongitude = result.Longitude;
            }
            catch (Exception)
            {
                await DisplayAlert("Alert", "Unable to capture photo or fetch location. Please try again.", "Ok");
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch path.
                GC.Collect();
            }

        }


        /// <summary>
        /// Same capture steps as ImgCamera_Clicked, but without the location fetch; the changed
        /// image reference makes Proceed get the coordinates instead.
        /// </summary>
        async private void CameraGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                MediaFile photo;
                MemoryStream ms;
                byte[] imageData;


                // Check whether camera is available
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    await (Parent as Page).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }


                // Capture the image
                var mediaOptions = new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    CompressionQuality = 50,
                    PhotoSize = PhotoSize.Custom,
                    CustomPhotoSize = 15,
                    DefaultCamera = CameraDevice.Rear
                };

                photo = await CrossMedia.Current.TakePhotoAsync(mediaOptions);

                if (photo == null)
                    return;

                using (photo)
                using (Stream stream = photo.GetStream())
                {
                    ms = new MemoryStream();
                    stream.CopyTo(ms);
                    imageData = ms.ToArray();
                }

                imgShopPhoto.Source = null;

                imgShopPhoto.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(imageData);
                });

                imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;

                // Update local image data with new image
                m_viewModel.ShopImage = imageData;

                imgShopPhoto.IsVisible = true;
            }
            catch (Exception)
            {
                // Catches failures from the availability check, the capture and the byte copy.
                await DisplayAlert("Alert", "Unable to capture photo. Please try again.", "Ok");
                return;
            }
            finally
            {
                GC.Collect();
            }
        }

    }
}
