/*
 * Second step of a KYC address change: the shop photo, its coordinates and the product categories
 * of a retailer. The constructor passes the KYC header id, mobile number and market data to the
 * view model, then downloads the stored shop photo, shows it, keeps it as both current and
 * original image, reads the stored coordinates and loads the categories. Either camera handler
 * replaces the photo bytes, and tapping a category image toggles it. Proceed checks internet and
 * location, fetches fresh GPS only if the photo changed, uploads the photo, saves the checked
 * categories and opens OTP confirmation on success.
 */
using Acr.UserDialogs;
using FFImageLoading;
using FFImageLoading.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.XamJam.Screen;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCChangeAddr2Page : ContentPage
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type; only the constructor checks for
        /// null, and every other handler dereferences it directly.
        /// </summary>
        KYCChangeAddr2ViewModel m_viewModel => BindingContext as KYCChangeAddr2ViewModel;
        public KYCChangeAddr2Page(string kyc_hdr_id, string mobileno, clsMarket_Mapping_Join marketData)
        {
            InitializeComponent();
            // This loader is hidden at the end of the constructor, right after the main-thread
            // work is queued, so the queued block shows and hides its own loader.
            UserDialogs.Instance.ShowLoading();

            try
            {
                Title = GlobalClass.Retailer_name;

                if (m_viewModel != null)
                {
                    m_viewModel.MarketData = marketData;
                    m_viewModel.KYC_HDR_ID = kyc_hdr_id;
                    m_viewModel.MobileNo = mobileno;

                    // The lambda runs after the constructor returns, so the surrounding try/catch
                    // does not cover exceptions thrown during the download or the category load.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        UserDialogs.Instance.ShowLoading();
                        // The blob is looked up by the PHOTO_ID stored in the market data; a null
                        // result means no photo is shown.
                        byte[] shopImage = await AzureStorage.GetFileAsync(AzureStorage.ContainerType.dsoretailershopphoto, m_viewModel.MarketData.Shop_Data.PHOTO_ID);
                        
                        if (shopImage != null)
                        {
                            imgShopPhoto.IsVisible = true;
                            imgShopPhoto.Source = ImageSource.FromStream(() => new MemoryStream(shopImage));
                            imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;
                            m_viewModel.ShopImage = shopImage;

                            // The same array reference goes into both properties. Proceed compares
                            // them with != (reference equality for byte[]), so coordinates are
                            // only re-fetched after a camera capture assigns a new array.
                            m_viewModel.OriginalShopImage = shopImage;
                            m_viewModel.ShopLatitude = !String.IsNullOrWhiteSpace(m_viewModel.MarketData.Shop_Data.LATITUDE) ? Convert.ToDouble(m_viewModel.MarketData.Shop_Data.LATITUDE) : 0;
                            m_viewModel.ShopLongitude = !String.IsNullOrWhiteSpace(m_viewModel.MarketData.Shop_Data.LONGITUDE) ? Convert.ToDouble(m_viewModel.MarketData.Shop_Data.LONGITUDE) : 0;
                        }
                        else
                        {
                            imgShopPhoto.IsVisible = false;
                        }

                        // Runs whether or not a photo was found, so the category list always
                        // loads.
                        await m_viewModel.GetCategoryData();

                        UserDialogs.Instance.HideLoading();
                    });
                }
            }
            catch (Exception)
            {
            }
            UserDialogs.Instance.HideLoading();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Takes a rear-camera photo at compression quality 50, scaled to 15 percent of full size,
        /// and makes it the shop photo. Cancelling leaves the current photo unchanged.
        /// </summary>
        private async void ImgCamera_Clicked(object sender, EventArgs e)
        {
            try
            {
                MediaFile file = null;
                if (CrossMedia.Current.IsCameraAvailable)
                {
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        Directory = "temp",
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Custom,
                        CustomPhotoSize = 15,
                        DefaultCamera = CameraDevice.Rear
                    });

                }
                else
                {
                    // The alert is raised through the parent page, which this cast assumes is a
                    // Page.
                    await ((Page)this.Parent).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The media plugin returns null when the user cancels the capture.
                if (file == null)
                {
                    return;
                }

                // The bytes are copied out before the file is disposed, because the ImageSource
                // factory below opens a new MemoryStream each time it is called.
                byte[] imageData;
                using (file)
                using (var stream = file.GetStream())
                using (var memStream = new MemoryStream())
                {
                    stream.CopyTo(memStream);
                    imageData = memStream.ToArray();
                }

                // Clearing the source first makes the image control drop the previous picture
                // before the new stream is assigned.
                imgShopPhoto.Source = null;
                imgShopPhoto.Source = ImageSource.FromStream(() => new MemoryStream(imageData));
                imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;
                // A fresh array, so it no longer matches OriginalShopImage by reference and
                // Proceed will fetch the current GPS position.
                m_viewModel.ShopImage = imageData;
                imgShopPhoto.IsVisible = true;

            }
            catch(Exception)
            {
            }
            finally
            {
                // Runs after success, cancel or error to release the large image buffers.
                GC.Collect();
            }
        }

        /// <summary>
        /// Reads the category id from the CommandParameter of the image's first gesture recognizer,
        /// assumed to be a DSO_Category. With no recognizers, an empty id is passed to
        /// UpdateCheckBox.
        /// </summary>
        private void TapImage_Tapped(object sender, EventArgs e)
        {
            string category = String.Empty;
            var s = (Image)sender;

            if (s.GestureRecognizers.Count > 0)
            {
                category = ((DSO_Category)((TapGestureRecognizer)s.GestureRecognizers[0]).CommandParameter).Category_Id;
            }

            m_viewModel.UpdateCheckBox(category);
        }

        /// <summary>
        /// Validates connectivity and location, uploads the photo, then saves the shop data and
        /// checked categories. Every blocking condition returns early, so the user must tap Proceed
        /// again once it is resolved.
        /// </summary>
        private async void ProceedBtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                String retailer_shopphoto = null;
                var shopdata = new clsMarket_Mapping_Shop_Data();
                var checkedCategories = new List<clsMarket_Mapping_Category_Data>();

                // With no image source, the handler does nothing.
                if (imgShopPhoto.Source != null)
                {
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        await DisplayAlert("Alert", "Kindly enable internet to fetch location of retailer.", "Ok");
                        return;
                    }
                    else
                    {
                        // When this reports false, every branch below returns without saving,
                        // after prompting for a permission or opening settings.
                        var status = DependencyService.Get<ISettingsService>().GetGPSLocationStatusSettings();

                        if (!status)
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                var locPermission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationPermission>();

                                // Android without location permission: the permission is requested
                                // and the handler returns. Saving needs another tap.
                                if (locPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                                {
                                    await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Location });
                                    return;
                                }
                                else
                                {
                                    // Both buttons open settings. The 5-second delay lets the user
                                    // switch away before the loader is hidden.
                                    if (await DisplayAlert("Alert", "Please enable location services to save data", "Open Settings", "Enable Location"))
                                    {
                                        DependencyService.Get<ISettingsService>().OpenSettings();
                                    }
                                    else
                                    {
                                        DependencyService.Get<ISettingsService>().OpenSettings();
                                    }
                                    await System.Threading.Tasks.Task.Delay(5000);
                                    UserDialogs.Instance.HideLoading();
                                    return;
                                }
                            }
                            else
                            {
                                var locPermission = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.LocationPermission>();

                                // Non-Android: Disabled means location services are off for the
                                // whole device, so manual steps are shown. Any other status except
                                // Granted opens app settings. Granted, Disabled and other statuses
                                // all end in the same return.
                                if (locPermission == Plugin.Permissions.Abstractions.PermissionStatus.Disabled)
                                {
                                    await DisplayAlert("Alert", "Please enable location services in phone settings to save data. Follow the below steps: \nGo to Settings => Tap on Privacy => Location Services => Tap on the radio button to enable Location Services", "Ok");
                                    UserDialogs.Instance.HideLoading();
                                    return;
                                }
                                else if (locPermission != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                                {
                                    if (await DisplayAlert("Alert", "Please enable app location permission to save data", "Open App Settings", "Enable Location"))
                                    {
                                        DependencyService.Get<ISettingsService>().OpenSettings();
                                    }
                                    else
                                    {
                                        DependencyService.Get<ISettingsService>().OpenSettings();
                                    }
                                }
                                await System.Threading.Tasks.Task.Delay(5000);
                                UserDialogs.Instance.HideLoading();
                                return;
                            }
                        }
                        else
                        {
                            // Fetch location
                            var currentLocation = new Location();

                            // Reference comparison: an untouched downloaded photo keeps the stored
                            // coordinates, while a new capture triggers App.GetLocation.
                            if (m_viewModel.ShopImage != m_viewModel.OriginalShopImage)
                            {
                                Location coordinates = await App.GetLocation();

                                m_viewModel.ShopLatitude = coordinates.Latitude;
                                m_viewModel.ShopLongitude = coordinates.Longitude;
                            }

                            // Only the latitude is checked, using its text form: 0, -1 and
                            // anything containing '-' are rejected. For example 12.97 passes, but
                            // -33.86 fails because it contains '-'.
                            if (String.IsNullOrWhiteSpace(m_viewModel.ShopLatitude.ToString()) || m_viewModel.ShopLatitude.ToString() == "-1" || m_viewModel.ShopLatitude.ToString() == "0" || m_viewModel.ShopLatitude.ToString().Contains('-'))
                            {
                                await DisplayAlert("Alert", "Cannot save data. Unable to fetch location details. Please try again.", "Ok");
                                return;
                            }
                        }

                        // The blob name matches the PHOTO_ID saved below, so the constructor
                        // downloads this same file next time. The return value is stored as
                        // IMG_URL.
                        retailer_shopphoto = await AzureStorage.UploadFileAsync(AzureStorage.ContainerType.dsoretailershopphoto, new MemoryStream(m_viewModel.ShopImage), "ShopImage-" + App.Cust_Data[0].Retailer_Cd);

                        shopdata = new clsMarket_Mapping_Shop_Data
                        {
                            IMG_URL = retailer_shopphoto,
                            PHOTO_ID = "ShopImage-" + App.Cust_Data[0].Retailer_Cd,
                            RETAILER_CD = App.Cust_Data[0].Retailer_Cd,
                            LATITUDE = Convert.ToString(m_viewModel.ShopLatitude),
                            LONGITUDE = Convert.ToString(m_viewModel.ShopLongitude)
                        };

                        // Only checked categories are sent, each tagged with the retailer code of
                        // the first Cust_Data entry.
                        if (m_viewModel.CategoryList != null && m_viewModel.CategoryList.Count > 0)
                        {
                            foreach (DSO_Category c in m_viewModel.CategoryList.Where(x => x.IsChecked == true).ToList())
                            {
                                checkedCategories.Add(new clsMarket_Mapping_Category_Data
                                {
                                    RETAILER_CD = App.Cust_Data[0].Retailer_Cd,
                                    CATEGORY_ID = c.Category_Id
                                });
                            }
                        }

                        // Output1 is parsed by its dash-separated text below.
                        clsOutput output = await m_viewModel.Save_KYC_Chng_2_Address("U", checkedCategories, shopdata);

                        if (String.IsNullOrWhiteSpace(output.Output1))
                        {
                            await DisplayAlert("Alert", "Error while saving data", "Ok");
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            // Success needs "S-" and at least one dash. For "S-4821",
                            // Split('-')[1] is "4821", which goes to the OTP page with the mobile
                            // number.
                            if (output.Output1.Contains("S-") && (output.Output1.Split('-').Count() > 1))
                            {
                                await Navigation.PushAsync(new KYCConfirmOTPPage(m_viewModel.MobileNo, output.Output1.Split('-')[1]));
                            }
                            else
                            {
                                // Otherwise the second dash-separated segment is shown: "E-Invalid
                                // data" gives "Invalid data", and "E-a-b" gives only "a". Text
                                // without a dash is shown as is.
                                await DisplayAlert("Alert", output.Output1.Contains("-") ? output.Output1.Split('-')[1] : output.Output1, "Ok");
                                UserDialogs.Instance.HideLoading();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including a failed upload or location fetch, ends with the same
                // generic error.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Error while saving data", "Ok");
            }
        }

        /// <summary>
        /// Same capture flow as ImgCamera_Clicked, wired to a tap gesture. Both update the same
        /// image control and ShopImage.
        /// </summary>
        private async void CameraGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                MediaFile file = null;
                if (CrossMedia.Current.IsCameraAvailable)
                {
                    file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                    {
                        Directory = "temp",
                        CompressionQuality = 50,
                        PhotoSize = PhotoSize.Custom,
                        CustomPhotoSize = 15,
                        DefaultCamera = CameraDevice.Rear
                    });

                }
                else
                {
                    await ((Page)this.Parent).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                if (file == null)
                {
                    return;
                }

                byte[] imageData;
                using (file)
                using (var stream = file.GetStream())
                using (var memStream = new MemoryStream())
                {
                    stream.CopyTo(memStream);
                    imageData = memStream.ToArray();
                }

                // As in ImgCamera_Clicked, the new array invalidates the original-image reference
                // so Proceed re-fetches the location.
                imgShopPhoto.Source = null;
                imgShopPhoto.Source = ImageSource.FromStream(() => new MemoryStream(imageData));
                imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;
                m_viewModel.ShopImage = imageData;
                imgShopPhoto.IsVisible = true;

            }
            catch (Exception)
            {
            }
            finally
            {
                // Releases image buffers whether the capture succeeded, was cancelled or failed.
                GC.Collect();
            }
        }
    }
}
