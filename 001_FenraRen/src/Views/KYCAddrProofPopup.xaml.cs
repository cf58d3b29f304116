/*
 * Lets the user supply an address proof either by taking a rear-camera photo or by picking a file,
 * then sends it to subscribers and closes the popup. The two tap handlers fill the same two
 * fields, the byte array and the lowercase extension, so whichever source succeeded last wins. The
 * upload handler validates both fields before doing anything else. If they pass, it wraps them in
 * an AddressProof, publishes it through MessagingCenter under "AddressProof", and pops the popup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen;
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Microsoft.AppCenter.Crashes;
using System.IO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.XamJam.Screen;
using Rg.Plugins.Popup.Services;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KYCAddrProofPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the bytes of the latest picked file or photo. It stays null until one succeeds and
        /// is the upload handler's first check.
        /// </summary>
        byte[] imgArray = null;
        /// <summary>
        /// Holds only a dotted lowercase extension, not a file name; the upload appends it to the
        /// document name.
        /// </summary>
        string imgName = string.Empty;
        /// <summary>
        /// Set once by the constructor. It is prefixed to picked file names and sent as the
        /// DocType.
        /// </summary>
        string _proofType = string.Empty;
        public KYCAddrProofPopup(string proofType)
        {
            InitializeComponent();
            _proofType = proofType;
            // Sizes the popup to 75% of the screen height and 70% of its width, as reported by
            // CrossScreen.
            this.HeightRequest = CrossScreen.Current.Size.Height * 0.75;
            this.WidthRequest = CrossScreen.Current.Size.Width * 0.7;
        }

        async void CameraGesture_Tapped(object sender, EventArgs e)
        {
            await TakePhoto(_proofType);
        }

        async void DocGesture_Tapped(object sender, EventArgs e)
        {
            await SelectDocument(_proofType);
        }
        async Task SelectDocument(string Id)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                FileData fileData = await CrossFilePicker.Current.PickFile();
                // A cancelled pick returns null, so the loader is hidden and any earlier selection
                // is kept unchanged.
                if (fileData == null)
                {
                    UserDialogs.Instance.HideLoading();
                    return;
                }
                string file = Id + "-" + fileData.FileName;
                // The bytes are stored before the extension is checked, so an unsupported file
                // still replaces imgArray; the upload handler rejects it by re-checking imgName.
                imgArray = fileData.DataArray;
                string fileValues = System.Text.Encoding.UTF8.GetString(fileData.DataArray);
                // For example, Id "Utility" and file "scan.Bill.PDF" give "Utility-scan.Bill.PDF",
                // whose last dot-separated part "PDF" becomes ".pdf". A name with no dot yields
                // just ".", which fails the format list.
                imgName = "." + (file.Split('.').Count() > 1 ? file.Split('.')[file.Split('.').Length - 1] : string.Empty).ToLowerInvariant();
                // This allowed-extension list is repeated in UploadBtn_Clicked, so any change has
                // to be made in both places.
                if (imgName != ".tif" && imgName != ".tiff" && imgName != ".bmp" && imgName != ".jpg" && imgName != ".jpeg" && imgName != ".gif" && imgName != ".png" && imgName != ".eps" && imgName != ".raw" && imgName != ".cr2" && imgName != ".nef" && imgName != ".orf" && imgName != ".sr2" && imgName != ".pdf")
                {
                    successLBL.Text = "The selected file format is not supported";
                    successLBL.IsVisible = true;
                    successLBL.TextColor = Color.Red;
                }
                else
                {
                    if (imgArray != null)
                    {
                        successLBL.Text = "Click on upload button to upload your address proof";
                        successLBL.IsVisible = true;
                        successLBL.TextColor = Color.Green;
                    }
                    else
                    {
                        successLBL.Text = "Something went wrong. Please try again";
                        successLBL.IsVisible = true;
                        successLBL.TextColor = Color.Red;
                    }
                }
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // Any exception only shows the error text and hides the loader; fields assigned
                // before the failure keep their new values.
                successLBL.Text = "Something went wrong. Please try again";
                successLBL.IsVisible = true;
                successLBL.TextColor = Color.Red;
                UserDialogs.Instance.HideLoading();
            }
        }
        async Task TakePhoto(string Id)
        {
            try
            {
                // Without a camera, an alert is shown on the parent page and nothing is changed.
                if (!CrossMedia.Current.IsCameraAvailable)
                {
                    await (this.Parent as Page).DisplayAlert("No Camera", "No camera available.", "OK");
                    return;
                }

                // The photo goes to a "temp" directory at quality 50; CustomPhotoSize 15 is used
                // because PhotoSize is Custom.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    Directory = "temp",
                    CompressionQuality = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom,
                    CustomPhotoSize = 15,
                    DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
                });
                // A cancelled capture returns null and leaves the earlier selection in place.
                if (file == null)
                    return;
                // The media file and both streams are disposed here, while the copied byte array
                // lives on in imgArray.
                using (file)
                using (Stream stream = file.GetStream())
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    imgArray = ms.ToArray();
                }
                // Camera output is always labelled ".jpg", which is on the allowed list, so photos
                // pass the upload check.
                imgName = ".jpg";

                if (imgArray != null)
                {
                    successLBL.Text = "Click on upload button to upload your address proof";
                    successLBL.IsVisible = true;
                    successLBL.TextColor = Color.Green;
                }
                else
                {
                    successLBL.Text = "Something went wrong. Please try again";
                    successLBL.IsVisible = true;
                    successLBL.TextColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                successLBL.Text = "Something went wrong. Please try again";
                successLBL.IsVisible = true;
                successLBL.TextColor = Color.Red;
            }
            finally
            {
                GC.Collect();
            }
        }

        async void UploadBtn_Clicked(object sender, EventArgs e)
        {
            if(imgArray == null)
            {
                await this.DisplayAlert("Alert", "Please select a file to upload", "Ok");
                return;
            }
            // Needed because a picked unsupported file still sets imgArray, so the null check
            // alone would let it through.
            if (imgName != ".tif" && imgName != ".tiff" && imgName != ".bmp" && imgName != ".jpg" && imgName != ".jpeg" && imgName != ".gif" && imgName != ".png" && imgName != ".eps" && imgName != ".raw" && imgName != ".cr2" && imgName != ".nef" && imgName != ".orf" && imgName != ".sr2" && imgName != ".pdf")
            {
                await this.DisplayAlert("Alert", "The selected file format is not supported", "Ok");
                return;
            }
            // The original file name is not sent. With Retailer_code "R12" and imgName ".png",
            // DocName becomes "Address-R12.png".
            var userKYCAddrModel = new AddressProof()
            {
                DocType = _proofType,
                DocName = "Address-" + GlobalClass.Retailer_code + imgName,
                DocArray = imgArray
            };
            // The model reaches whoever subscribed to AddressProof messages with this key, and
            // only then is the popup closed with animation.
            MessagingCenter.Send<AddressProof>(userKYCAddrModel, "AddressProof");
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
