/*
 * Shows the retailer's shop photo and map pin, then routes them into the address-correction page
 * or the address-change page. OnAppearing loads address, customer and market-mapping data through
 * the view model whenever the page shows. Both tap handlers fetch the KYC status first: status "P"
 * ends the flow back at the root page, while "I" stores the header id in App.KYC_HDR_ID for the
 * next page. The correction path also requires WhatsApp number, birth date and mother or spouse
 * name before it continues.
 */
using Acr.UserDialogs;
using Plugin.XamJam.Screen;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KYCPage : ContentPage
	{
		/// <summary>
		/// Read from BindingContext on every access, so it is null until the page is bound to a
		/// KYCViewModel.
		/// </summary>
		private KYCViewModel m_viewModel
		{
			get { return this.BindingContext as KYCViewModel; }
		}
		public KYCPage()
		{
			InitializeComponent();
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			try
			{
				UserDialogs.Instance.ShowLoading();
				// Both options start unselected each time the page appears.
				filledSORadioBtn.IsVisible = filledManualRadioBtn.IsVisible = false;
				emptySORadioBtn.IsVisible = emptyManualRadioBtn.IsVisible = true;
				if (m_viewModel != null)
				{
					if (Connectivity.NetworkAccess == NetworkAccess.Internet)
					{
						await m_viewModel.GetAddressDetails();
						await new clsCommonDA().Get_BRILEREL_Cust_data(GlobalClass.Retailer_code);
						await m_viewModel.GetMarketMappingData();
						byte[] shopImage = (m_viewModel.marketData != null && m_viewModel.marketData.Shop_Data != null) ? await AzureStorage.GetFileAsync(AzureStorage.ContainerType.dsoretailershopphoto, m_viewModel.marketData.Shop_Data.PHOTO_ID) : null;
						if (shopImage != null)
						{
							imgShopPhoto.IsVisible = true;
							// The factory builds a fresh MemoryStream over the same bytes whenever
							// the image source is read.
							imgShopPhoto.Source = ImageSource.FromStream(() => new MemoryStream(shopImage));
							imgShopPhoto.WidthRequest = CrossScreen.Current.Size.Width;
						}
						else
							imgShopPhoto.IsVisible = false;
						// A latitude or longitude of "0" counts as no saved location, so the map
						// section is hidden.
						if (m_viewModel.marketData != null && m_viewModel.marketData.Shop_Data != null && m_viewModel.marketData.Shop_Data.LATITUDE != "0" && m_viewModel.marketData.Shop_Data.LONGITUDE != "0")
						{
							Position position = new Position(Convert.ToDouble(m_viewModel.marketData.Shop_Data.LATITUDE), Convert.ToDouble(m_viewModel.marketData.Shop_Data.LONGITUDE));
							Pin pin = new Pin
							{
								Address = m_viewModel.AddressData.ADDRESS1,
								Label = "Address",
								Position = position,
								Type = PinType.Place
							};
							customMap.Pins.Clear();
							customMap.Pins.Add(pin);
							// Centres the map on the shop pin with a 600 metre radius.
							customMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Convert.ToDouble(m_viewModel.marketData.Shop_Data.LATITUDE), Convert.ToDouble(m_viewModel.marketData.Shop_Data.LONGITUDE)), Distance.FromMeters(600)));
							mapStk.IsVisible = true;
						}
						else
							mapStk.IsVisible = false;
					}
					else
						await DisplayAlert("Alert", "No Internet available", "Ok");
				}
			}
			catch (Exception)
			{

			}
			// Runs after the try/catch, so the loading indicator is dismissed even when loading
			// throws.
			UserDialogs.Instance.HideLoading();
		}

		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				// The SO option flips, then both manual indicators are set from the SO one, so
				// manual never shows as filled alongside SO.
				filledSORadioBtn.IsVisible = !filledSORadioBtn.IsVisible;
				emptySORadioBtn.IsVisible = !emptySORadioBtn.IsVisible;
				filledManualRadioBtn.IsVisible = !filledSORadioBtn.IsVisible;
				emptyManualRadioBtn.IsVisible = filledSORadioBtn.IsVisible;
				clsKYC_Details kyc_status = await m_viewModel.Get_Retailer_KYC_Status();
				// A "P" status ends the flow here, before any validation or confirmation.
				if (kyc_status != null && !string.IsNullOrWhiteSpace(kyc_status.KYC_HDR_ID) && kyc_status.STATUS == "P")
				{
					await DisplayAlert("Alert", "Your address update is in progress, hence you are not allowed to change the address", "Ok");
					await Navigation.PopToRootAsync();
				}
				else
				{
					// Change data is fetched only after validation passes.
					if (await CheckValidation())
					{
						await m_viewModel.GetKYCChangeData();
						if (await DisplayAlert("Alert", "Are you sure you want to proceed?", "Ok", "Cancel"))
						{
							// Only an "I" status carries its header id forward; any other status
							// clears App.KYC_HDR_ID.
							if (kyc_status != null && !string.IsNullOrWhiteSpace(kyc_status.KYC_HDR_ID) && kyc_status.STATUS == "I")
								App.KYC_HDR_ID = kyc_status.KYC_HDR_ID;
							else
								App.KYC_HDR_ID = string.Empty;
							await Navigation.PushAsync(new KYCCorrectAddPage(m_viewModel.Kyc_Change_data.Address_Data,m_viewModel.marketData));
						}
					}
				}
			}
			catch (Exception)
			{
				await DisplayAlert("Alert", "Something went wrong, please try again", "Ok");
			}
		}

		/// <summary>
		/// Checks stop at the first missing field, so at most one alert is shown and the result is
		/// false.
		/// </summary>
		private async Task<bool> CheckValidation()
		{
			bool retVal = true;
			if (string.IsNullOrWhiteSpace(m_viewModel.AddressData.WHATSAPP_NO))
			{
				await DisplayAlert("Alert", "Please update your Whatsapp number", "Ok");
				retVal = false;
			}
			else if (string.IsNullOrWhiteSpace(m_viewModel.AddressData.BIRTH_DT))
			{
				await DisplayAlert("Alert", "Please update your correct Birth date", "Ok");
				retVal = false;
			}
			else if (string.IsNullOrWhiteSpace(m_viewModel.AddressData.MOTHER_SPOUSE_NM))
			{
				await DisplayAlert("Alert", "Please update your Mother/Spouse name", "Ok");
				retVal = false;
			}
			return retVal;
		}

		private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
		{
			UserDialogs.Instance.ShowLoading();
			try
			{
				// Mirror of the SO handler: the manual option flips and both SO indicators are set
				// from it.
				emptyManualRadioBtn.IsVisible = !emptyManualRadioBtn.IsVisible;
				filledManualRadioBtn.IsVisible = !filledManualRadioBtn.IsVisible;
				filledSORadioBtn.IsVisible = !filledManualRadioBtn.IsVisible;
				emptySORadioBtn.IsVisible = filledManualRadioBtn.IsVisible;
				clsKYC_Details kyc_status = await m_viewModel.Get_Retailer_KYC_Status();
				// A status with a blank header id is passed on as null.
				if (kyc_status != null && !string.IsNullOrWhiteSpace(kyc_status.KYC_HDR_ID))
					await DecideKYCChangeData(kyc_status);
				else
					await DecideKYCChangeData(null);
			}
			catch (Exception)
			{
				UserDialogs.Instance.HideLoading();
				await DisplayAlert("Alert", "Something went wrong, please try again", "Ok");
			}
			UserDialogs.Instance.HideLoading();
		}

		private async Task DecideKYCChangeData(clsKYC_Details kycStatus)
		{
			// "P" blocks the change; "I" reuses the header id, otherwise App.KYC_HDR_ID is
			// cleared.
			if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID) && kycStatus.STATUS == "P")
			{
				await DisplayAlert("Alert", "Your address update is in progress, hence you are not allowed to change the address", "Ok");
				await Navigation.PopToRootAsync();
			}
			else
			{
				if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID) && kycStatus.STATUS == "I")
					App.KYC_HDR_ID = kycStatus.KYC_HDR_ID;
				else
					App.KYC_HDR_ID = string.Empty;
				await m_viewModel.GetKYCChangeData();
				// The accept button returns true, so "Modify Existing Address" opens the change
				// page in "Modify" mode and "New Address" opens it in "New" mode.
				if (await DisplayAlert("Alert", "Are you sure you want to proceed?", "Modify Existing Address", "New Address"))
					await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, m_viewModel.AddressData.CONTACT_MOBILE_NO, m_viewModel.Kyc_Change_data,m_viewModel.marketData,"Modify"));
				else
					await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, m_viewModel.AddressData.CONTACT_MOBILE_NO, m_viewModel.Kyc_Change_data, m_viewModel.marketData, "New"));
			}
		}
	}
}
