/*
 * Code-behind for a page that collects products for a service request, either by QR code or by
 * typing vendor code, month, year and serial. The user can also photograph the product and its
 * serial, then submit. Taps, focus changes and clicks are forwarded to the
 * ServiceRequestCreateViewModel in BindingContext. The page itself toggles which input panel is
 * shown and holds the photo thumbnails. The constructor reads vm at once, so BindingContext must
 * already be that view model when InitializeComponent returns, or the subscriptions throw on null.
 */
using FenraRen.Custom;
using FenraRen.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using Xamarin.Forms;

namespace FenraRen
{
	public partial class ServiceRequestCreateView : ContentPage
	{
		ContentPage Page;
		Image imgSelect_Scan, imgUnselect_Scan, imgSelect_Manually, imgUnselect_Manually, imgAlertQRCode, imgAlertSKUCode, imgAlertSerialNo, imgPrMedia, imgPrSrMedia, viewAlert;
		StackLayout layoutScan, layoutManually, viewRadioButtonScan, viewQR, viewManual, btnUploadPrImg, btnUploadPrSerialImg, viewProductList, MainLayout;
		Entry txtEnterQRCode, entryVendorCD, txtVendorCd, txtMonth, txtYear, txtSerailNo;
		Grid viewPrSr, viewMain;
		Button btnAddProduct, btnSubmit, btnCloseAlert;
		CustomListView ItemsListView;
		ContentView popupImageView;
		ScrollView viewMainScroll;

		/// <summary>
		/// Null whenever BindingContext is not a ServiceRequestCreateViewModel.
		/// </summary>
		ServiceRequestCreateViewModel vm => BindingContext as ServiceRequestCreateViewModel;

		public ServiceRequestCreateView()
		{
			InitializeComponent();

			viewRadioButtonScan.IsVisible = true;
			viewRadioButtonScan.HeightRequest = -1;
			AddTap(layoutScan, (s, e) => SetManual(false));
			AddTap(layoutManually, (s, e) => SetManual(true));
			// TakePhoto returns null when there is no camera or the shot is cancelled, so only a
			// real photo replaces the stored image.
			AddTap(btnUploadPrImg, async (s, e) => { var data = await TakePhoto(imgPrMedia); if (data != null) vm.PrImage = data; });
			AddTap(btnUploadPrSerialImg, async (s, e) => { var data = await TakePhoto(imgPrSrMedia); if (data != null) vm.PrSrImage = data; });
			ItemsListView.ItemTapped += (s, e) => vm.DeleteProductCommand.Execute(e.Item);
			// Clears both thumbnails once the view model raises IsClear. It then resets the flag
			// so the next true is a fresh change; the false raised by that reset fails the check
			// and is ignored.
			vm.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(vm.IsClear) && vm.IsClear)
				{
					imgPrMedia.Source = imgPrSrMedia.Source = null;
					vm.IsClear = false;
				}
			};
			// The page opens in scan mode.
			SetManual(false);
		}

		static void AddTap(View view, EventHandler tapped)
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += tapped;
			view.GestureRecognizers.Add(tap);
		}

		/// <summary>
		/// Keeps the two radio images and the two input panels in step with vm.IsManual, so only
		/// one mode's panel is visible.
		/// </summary>
		void SetManual(bool manual)
		{
			vm.IsManual = manual;
			imgSelect_Scan.IsVisible = imgUnselect_Manually.IsVisible = viewQR.IsVisible = !manual;
			imgUnselect_Scan.IsVisible = imgSelect_Manually.IsVisible = viewManual.IsVisible = manual;
		}

		/// <summary>
		/// Returns the captured bytes and shows them in thumbnail, or null when no camera exists or
		/// nothing was taken.
		/// </summary>
		async System.Threading.Tasks.Task<byte[]> TakePhoto(Image thumbnail)
		{
			if (!CrossMedia.Current.IsCameraAvailable)
			{
				await DisplayAlert("No Camera", "No camera available.", "OK");
				return null;
			}

			var photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions { Directory = "temp", CompressionQuality = 50 });
			if (photo == null)
				return null;

			using (photo)
			using (var photoStream = photo.GetStream())
			using (var stream = new MemoryStream())
			{
				photoStream.CopyTo(stream);
				var data = stream.ToArray();
				// Each load builds a new MemoryStream over the copied bytes, because the streams
				// in this block are disposed on return.
				thumbnail.Source = ImageSource.FromStream(() => new MemoryStream(data));
				return data;
			}
		}

		async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			// Disabled while submitting to block repeat taps. It is re-enabled only if the submit
			// returns true.
			btnSubmit.IsEnabled = false;
			btnSubmit.IsEnabled = await vm.ExecuteSubmitProductCommand();
		}

		async void txtEnterQRCode_Unfocused(object sender, FocusEventArgs e)
		{
			// Stale product details are cleared before any lookup, so a blank code leaves nothing
			// from the previous product. For example, code ABC queries "/GET_QR_INFO/ABC".
			vm.PrInfo = null;
			vm.Pr_Name = vm.SerialNo = string.Empty;
			vm.IsShownPr_Name = false;
			if (!string.IsNullOrWhiteSpace(vm.QRCodeNumber))
				await vm.GetProductInfo(vm.QRCodeNumber, "/GET_QR_INFO/" + vm.QRCodeNumber);
		}

		void entryVendorCD_Unfocused(object sender, FocusEventArgs e)
		{
			vm.GetVendorInfoCommand.Execute(null);
		}

		void btnAddProduct_Clicked(object sender, EventArgs e)
		{
			// In manual mode the serial is rebuilt from its four parts. For example, V1, 05, 23
			// and 789 give "V1-05-23-789", and any blank part gives an empty serial. Scan mode
			// leaves vm.SerialNo as it is.
			if (vm.IsManual)
				vm.SerialNo = string.IsNullOrWhiteSpace(vm.lblVendorCd) || string.IsNullOrWhiteSpace(vm.lblMonth) || string.IsNullOrWhiteSpace(vm.lblYear) || string.IsNullOrWhiteSpace(vm.lblSerialNo)
					? string.Empty : string.Join("-", vm.lblVendorCd, vm.lblMonth, vm.lblYear, vm.lblSerialNo);

			vm.AddProductCommand.Execute(null);
		}

		void btnCloseAlert_Clicked(object sender, EventArgs e)
		{
			popupImageView.IsVisible = false;
		}
	}
}
