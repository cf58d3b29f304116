/*
 * Builds the delivery-address step of a retailer's checkout and runs a two-step OTP confirmation.
 * The constructor fetches three things: address types, personal-info entries and the stored
 * address record. It then builds the layout on the main thread. The picker's handler fills the
 * address and mobile labels from those entries. Two image-drawn radio options decide whether
 * checkout is enabled directly or whether the KYC change-address flow runs; that flow loads change
 * data, market mapping and KYC status before opening the change page. Checkout sends an OTP and
 * reveals an entry for it; submitting the OTP calls the checkout procedure and, on success, leaves
 * the order-confirm page directly above the root.
 */
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using BRILEREL.JSONRootObjects;
using FenraRen.Models;
using FenraRen.Resx;
using FenraRen.Services;
using FenraRen.Views;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Font = Xamarin.Forms.Font;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace FenraRen
{
    /// <summary>
    /// State passes between the constructor, the radio handlers and the buttons only through the
    /// fields below.
    /// </summary>
    public class frmCartAddress : WaitingPage
    {
        /// <summary>
        /// Data-access instance used by the constructor and both button handlers; the KYC helper
        /// methods create their own clsCommonDA instead.
        /// </summary>
        clsCommonDA objclsCommonDA = new clsCommonDA();
        /// <summary>
        /// Personal-info entries from GET_RTLR_PERSONAL_INFO; the picker handler reads entry
        /// SelectedIndex - 1, so picker position 1 shows entry 0.
        /// </summary>
        List<clsRetailerProfilePersonalInfo> ItemList = new List<clsRetailerProfilePersonalInfo>();
        CustomTextPicker picAddress;
        Label lbladress = new Label();
        Label lblMobile = new Label();
        Entry txtOTP;
        Button btnOTP = new Button();
        Button btnCheckout = new Button();
        /// <summary>
        /// Address types that label the picker; the handler also searches it by the picked text to
        /// read AddressTypeId, where "-1" clears the labels.
        /// </summary>
        private List<clsAddressType> addressList = new List<clsAddressType>();
        /// <summary>
        /// Each radio option is drawn as two images in one row, empty and filled, with one of the
        /// pair visible at a time; the tap handlers move the selection by flipping IsVisible.
        /// </summary>
        Image emptyConfirmedRadioBtn = new Image();
        Image filledConfirmedRadioBtn = new Image();
        Image emptyChangeRadioBtn = new Image();
        Image filledChangeRadioBtn = new Image();
        /// <summary>
        /// Starts with empty members; GetKYCChangeData overwrites it with the server result before
        /// DecideKYCChangeData passes it to the change page.
        /// </summary>
        cls_KYC_Join Kyc_Change_data = new cls_KYC_Join { Address_Data = new clsKYC_Details(), State_List = new List<clsCityStatePincode>(), };
        /// <summary>
        /// Stored address record from GetAddressDetails, kept as this instance when the service
        /// returns null. The change page receives its CONTACT_MOBILE_NO, and ConfirmedTapped_Tapped
        /// checks its WHATSAPP_NO, BIRTH_DT and MOTHER_SPOUSE_NM.
        /// </summary>
        clsKYC_Details AddressData = new clsKYC_Details();
        /// <summary>
        /// Overwritten by GetMarketMappingData; if that call throws, the previous value stays
        /// because the error is swallowed.
        /// </summary>
        clsMarket_Mapping_Join marketData = new clsMarket_Mapping_Join { Category_List = new List<clsMarket_Mapping_Category_Data>(), Shop_Data = new clsMarket_Mapping_Shop_Data(), };

        /// <summary>
        /// Row holding the two radio options; the picker handler hides it when the "-1" address
        /// type is picked.
        /// </summary>
        StackLayout radioStk = new StackLayout();
        public frmCartAddress()
        {
            // Without a retailer code nothing on this page can be loaded, so the main page is
            // swapped for Login and the constructor stops before building any content.
            if (string.IsNullOrWhiteSpace(GlobalClass.Retailer_code))
            {
                Application.Current.MainPage = new Login();
                return;
            }
            // Title and other page texts are looked up in the resource file for the culture in
            // App.LanguagePreference.
            Title = AppResources.ResourceManager.GetString("DeliveryAddress", new CultureInfo(App.LanguagePreference));
            BackgroundColor = Color.FromHex("#dee7ff");
            // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so only
            // iOS gets a 10-unit top inset.
            Padding = new Thickness(5, Device.OnPlatform(10, 0, 0), 5, 5);
           Microsoft.AppCenter.Analytics.Analytics.TrackEvent("frmCartAddress Constructor");
          

            // This try only catches exceptions thrown while queuing the work. Task.Run is not
            // awaited, so failures inside the UI-building callback reach the inner catch instead.
            try
            {
                // Work is queued and then marshalled back to the main thread, because every step
                // below touches views or shows dialogs. The constructor returns before the page
                // content exists.
                Task.Run(() =>
               {
                   Device.BeginInvokeOnMainThread(async () =>
                  {
                      try
                      {
                      // The loading dialog stays up through the network fetches and is closed on
                      // each exit path of this callback.
                      UserDialogs.Instance.ShowLoading("Please Wait..");
                      StackLayout stkMain = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand,
                          VerticalOptions = LayoutOptions.FillAndExpand,
                          BackgroundColor = Color.White,
                      };
                      StackLayout stkSupplier = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand,
                          Orientation = StackOrientation.Horizontal,
                      };

                      stkSupplier.Children.Add(new Label { Text = AppResources.ResourceManager.GetString("Selectdeliveryaddress", new CultureInfo(App.LanguagePreference)), Style = (Style)Application.Current.Resources["ListLabelHeader"] });
                     

                      stkMain.Children.Add(stkSupplier);

                      StackLayout stkPicker = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand
                      };
                      picAddress = new CustomTextPicker
                      {
                          TextColor = Color.FromHex("#37474F"),
                          HorizontalOptions = LayoutOptions.FillAndExpand,
                          Title = "Select Address Type"
                      };
                      // The three fetches run in sequence, and only when the device reports
                      // Internet access. GetAddressDetails fills AddressData for the radio
                      // handlers. Any fetch that throws sends control to the inner catch before
                      // Content is assigned.
                      addressList = new List<clsAddressType>();
                      if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                      {
                          addressList =await objclsCommonDA.Get_Address_Type(GlobalClass.Retailer_code.ToString());
                          ItemList = await objclsCommonDA.GET_RTLR_PERSONAL_INFO(GlobalClass.Retailer_code.ToString());
                          await GetAddressDetails();
                      }
                      else
                      {
                          // Offline, the loading dialog is closed before the alert, and the
                          // callback returns with Content never assigned.
                          UserDialogs.Instance.HideLoading();
                          await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                          return;
                      }


                      // A null list leaves the picker without items.
                      if (addressList != null)
                      {
                          foreach (var response in addressList)
                          {
                              picAddress.Items.Add(response.AddressType);
                          }
                      }

                      stkPicker.Children.Add(picAddress);
                      stkMain.Children.Add(stkPicker);
                      picAddress.SelectedIndexChanged += PicAddress_SelectedIndexChanged1;

                      StackLayout stkLabel = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand,
                          VerticalOptions = LayoutOptions.FillAndExpand

                      };
                      // The handler is already attached, so this assignment runs it once. When
                      // item 1's type is not "-1", that run fills the address and mobile labels
                      // from ItemList[0].
                      picAddress.SelectedIndex = 1;

                      Label lbladdress = new Label { Text = AppResources.ResourceManager.GetString("Address", new CultureInfo(App.LanguagePreference)), Style = (Style)Application.Current.Resources["ListLabelHeader"] };
                      StackLayout stkAddress = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand

                      };
                      stkAddress.Children.Add(lbladdress);
                      lbladress.Style = (Style)Application.Current.Resources["MediumLabel"];
                      stkAddress.Children.Add(lbladress);
                      stkMain.Children.Add(stkAddress);

                      Label lblmob = new Label { Text = AppResources.ResourceManager.GetString("Mobiles", new CultureInfo(App.LanguagePreference)), Style = (Style)Application.Current.Resources["ListLabelHeader"] };
                      StackLayout stkMobile = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand

                      };
                      stkMobile.Children.Add(lblmob);
                      lblMobile.Style = (Style)Application.Current.Resources["MediumLabel"];
                      stkMobile.Children.Add(lblMobile);
                      stkMain.Children.Add(stkMobile);

                      StackLayout stkCheckout = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand
                      };
                      btnCheckout.Text = AppResources.ResourceManager.GetString("DelivertothisAddress", new CultureInfo(App.LanguagePreference));
                      btnCheckout.Style = (Style)Application.Current.Resources["DefaultButton"];
                      btnCheckout.Clicked += BtnCheckout_Clicked;
                      // Stays disabled until a radio tap decides the address is usable; both tap
                      // handlers enable it only in their non-KYC branch.
                      btnCheckout.IsEnabled = false;
                      radioStk = new StackLayout { Orientation = StackOrientation.Horizontal };
                      StackLayout stk1 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
                      // Both empty images start visible, so neither option is selected and
                      // checkout stays disabled until one is tapped.
                      emptyConfirmedRadioBtn = new Image
                      {
                          HorizontalOptions = LayoutOptions.Start,
                          Source = ImageSource.FromFile("ic_empty_org_radio_btn.png"),
                          HeightRequest = 30,
                          WidthRequest = 30,
                          IsVisible = true,
                      };
                      filledConfirmedRadioBtn = new Image
                      {
                          HorizontalOptions = LayoutOptions.Start,
                          Source = ImageSource.FromFile("ic_filled_org_radio_btn.png"),
                          HeightRequest = 30,
                          WidthRequest = 30,
                          IsVisible = false
                      };
                      Label lblConfirmedAddress = new Label { Text = "Confirmed Address", VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };
                      stk1.Children.Add(emptyConfirmedRadioBtn);
                      stk1.Children.Add(filledConfirmedRadioBtn);
                      stk1.Children.Add(lblConfirmedAddress);
                      // The recognizer sits on the whole row, so the label and either image
                      // respond to a tap.
                      var ConfirmedTapped = new TapGestureRecognizer();
                      ConfirmedTapped.Tapped += ConfirmedTapped_Tapped;
                      stk1.GestureRecognizers.Add(ConfirmedTapped);

                      StackLayout stk2 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
                      emptyChangeRadioBtn = new Image
                      {
                          HorizontalOptions = LayoutOptions.Start,
                          Source = ImageSource.FromFile("ic_empty_org_radio_btn.png"),
                          HeightRequest = 30,
                          WidthRequest = 30,
                          IsVisible = true,
                      };
                      filledChangeRadioBtn = new Image
                      {
                          HorizontalOptions = LayoutOptions.Start,
                          Source = ImageSource.FromFile("ic_filled_org_radio_btn.png"),
                          HeightRequest = 30,
                          WidthRequest = 30,
                          IsVisible = false
                      };
                      Label lblChange = new Label { Text = "Change Address", VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };
                      stk2.Children.Add(emptyChangeRadioBtn);
                      stk2.Children.Add(filledChangeRadioBtn);
                      stk2.Children.Add(lblChange);
                      var ChangeTapped = new TapGestureRecognizer();
                      ChangeTapped.Tapped += ChangeTapped_Tapped;
                      stk2.GestureRecognizers.Add(ChangeTapped);
                      radioStk.Children.Add(stk1);
                      radioStk.Children.Add(stk2);
                      stkMain.Children.Add(radioStk);
                      stkCheckout.Children.Add(btnCheckout);
                      stkMain.Children.Add(stkCheckout);

                      // The OTP entry and its submit button start hidden; BtnCheckout_Clicked
                      // reveals them after an OTP is sent.
                      txtOTP = new Entry { Placeholder=AppResources.ResourceManager.GetString("EnterOTP", new CultureInfo(App.LanguagePreference)), TextColor = Color.Black,Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.Fill, InputTransparent = false, IsVisible=false};
                      txtOTP.Style = (Style)Application.Current.Resources["MeduimEntry"];
                      stkMain.Children.Add(txtOTP);
                      StackLayout stkOTP = new StackLayout
                      {
                          HorizontalOptions = LayoutOptions.FillAndExpand
                      };
                     btnOTP.Text = AppResources.ResourceManager.GetString("SUBMIT", new CultureInfo(App.LanguagePreference));
                      btnOTP.Clicked += BtnOTP_Clicked;
                      btnOTP.IsVisible = false;
                      btnOTP.Style = (Style)Application.Current.Resources["DefaultButton"];
                      stkOTP.Children.Add(btnOTP);
                      stkMain.Children.Add(stkOTP);
                      Content = stkMain;
                      // The activity log is written only when online, and it is awaited before the
                      // loading dialog closes.
                      if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                      {
                          await objclsCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Delivery Address", GlobalClass.Retailer_code, CrossDeviceInfo.Current.Id);
                      }
                      UserDialogs.Instance.HideLoading();
                      }
                      catch (System.Exception ex)
                      {
                          // Any failure while fetching or building is logged with the retailer
                          // code and shown as a server-connection warning.
                          UserDialogs.Instance.HideLoading();
                          ErrorHandle er = new ErrorHandle();
                          er.addError(ex.Source, ex.Message, "Error in frmCartAddress Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
                          await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                      }
                  });
               });
            }
            catch (HttpRequestException)
            {
                DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (System.Exception ex)
            {
                ErrorHandle er = new ErrorHandle();
                er.addError(ex.Source, ex.Message, "Error in frmCartAddress Class in Constructor", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
        }

        /// <summary>
        /// Toggles the change-address option and sets the confirmed option to the opposite state,
        /// so tapping an already selected option deselects it. Selecting it disables checkout and
        /// runs the KYC flow. Change data, market mapping and KYC status load in that order so
        /// DecideKYCChangeData has all three. Deselecting re-enables checkout.
        /// </summary>
        private async void ChangeTapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                emptyChangeRadioBtn.IsVisible = !emptyChangeRadioBtn.IsVisible;
                filledChangeRadioBtn.IsVisible = !filledChangeRadioBtn.IsVisible;
                // Confirmed is set from the new change state, so the pairs stay complementary:
                // change selected means confirmed empty, and the reverse.
                filledConfirmedRadioBtn.IsVisible = !filledChangeRadioBtn.IsVisible;
                emptyConfirmedRadioBtn.IsVisible = filledChangeRadioBtn.IsVisible;
                if (filledChangeRadioBtn.IsVisible)
                {
                    btnCheckout.IsEnabled = false;
                    await GetKYCChangeData();
                    await GetMarketMappingData();
                    // Get_Retailer_KYC_Status returns null on failure, which goes to the null
                    // branch and is handled like having no KYC header.
                    clsKYC_Details kycStatus = await Get_Retailer_KYC_Status();
                    if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID))
                    {
                        await DecideKYCChangeData(kycStatus);
                    }
                    else
                    {
                        await DecideKYCChangeData(null);
                    }
                }
                else
                {
                    btnCheckout.IsEnabled = true;
                }
            }
            catch (System.Exception)
            {
                // Failures from GetKYCChangeData or from navigation land here. HideLoading also
                // runs after the try, so it is called on every path, twice after a failure.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            UserDialogs.Instance.HideLoading();
        }
        /// <summary>
        /// Always selects the confirmed option. Checkout is enabled directly only when WHATSAPP_NO,
        /// BIRTH_DT and MOTHER_SPOUSE_NM on the stored address are all non-blank. If any is blank,
        /// checkout stays disabled and the same KYC flow as the change option runs.
        /// </summary>
        private async void ConfirmedTapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                filledConfirmedRadioBtn.IsVisible = true;
                emptyConfirmedRadioBtn.IsVisible = false;
                filledChangeRadioBtn.IsVisible = !filledConfirmedRadioBtn.IsVisible;
                emptyChangeRadioBtn.IsVisible = filledConfirmedRadioBtn.IsVisible;
                // Unlike the change handler, this one shows the loading dialog after the radio
                // images update.
                UserDialogs.Instance.ShowLoading();
                if (string.IsNullOrWhiteSpace(AddressData.WHATSAPP_NO) || string.IsNullOrWhiteSpace(AddressData.BIRTH_DT) || string.IsNullOrWhiteSpace(AddressData.MOTHER_SPOUSE_NM))
                {
                    btnCheckout.IsEnabled = false;
                    await GetKYCChangeData();
                    await GetMarketMappingData();
                    clsKYC_Details kycStatus = await Get_Retailer_KYC_Status();
                    if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID))
                    {
                        await DecideKYCChangeData(kycStatus);
                    }
                    else
                    {
                        await DecideKYCChangeData(null);
                    }
                }
                else
                {
                    btnCheckout.IsEnabled = true;
                }
            }
            catch (System.Exception)
            {
                UserDialogs.Instance.HideLoading();
                await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Routes on KYC status. "P" blocks the change with an alert and pops to the root page. "I"
        /// stores the header id in App.KYC_HDR_ID, while any other status, or null, clears it. In
        /// those two cases the accept button "Modify Existing Address" makes DisplayAlert return
        /// true and opens KYCChangeAddPage in "Modify" mode; "New Address" opens it in "New" mode.
        /// </summary>
        private async Task DecideKYCChangeData(clsKYC_Details kycStatus)
        {
            if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID) && kycStatus.STATUS == "P")
            {
                await DisplayAlert("Alert", "Your address update is in progress, hence you are not allowed to change the address", "Ok");
                await Navigation.PopToRootAsync();
            }
            else if (kycStatus != null && !string.IsNullOrWhiteSpace(kycStatus.KYC_HDR_ID) && kycStatus.STATUS == "I")
            {
                App.KYC_HDR_ID = kycStatus.KYC_HDR_ID;
                if (await DisplayAlert("Alert", "Are you sure you want to proceed?", "Modify Existing Address", "New Address"))
                {
                    await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, AddressData.CONTACT_MOBILE_NO, Kyc_Change_data, marketData, "Modify"));
                }
                else
                {
                    await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, AddressData.CONTACT_MOBILE_NO, Kyc_Change_data, marketData, "New"));
                }
            }
            else
            {
                // kycStatus may be null here and is passed to KYCChangeAddPage as it is.
                App.KYC_HDR_ID = string.Empty;
                if (await DisplayAlert("Alert", "Are you sure you want to proceed?", "Modify Existing Address", "New Address"))
                {
                    await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, AddressData.CONTACT_MOBILE_NO, Kyc_Change_data, marketData, "Modify"));
                }
                else
                {
                    await Navigation.PushAsync(new KYCChangeAddPage(kycStatus, AddressData.CONTACT_MOBILE_NO, Kyc_Change_data, marketData, "New"));
                }
            }
        }
        /// <summary>
        /// Replaces Kyc_Change_data with the server result; errors are rethrown, so the tap
        /// handlers stop before deciding and show their alert.
        /// </summary>
        public async Task GetKYCChangeData()
        {
            try
            {
                Kyc_Change_data = await new clsCommonDA().Get_Change_Addr_Details();
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Turns any failure into null, which the tap handlers treat as having no KYC record.
        /// </summary>
        public async Task<clsKYC_Details> Get_Retailer_KYC_Status()
        {
            try
            {
                return await new clsCommonDA().Get_Retailer_KYC_Status();
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Only a non-null response replaces AddressData; errors propagate to the constructor's
        /// inner catch.
        /// </summary>
        public async Task GetAddressDetails()
        {
            try
            {
                var response = await new clsCommonDA().Get_Retailer_Addr();
                if (response != null)
                {
                    AddressData = response;
                }

            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Errors are swallowed, so marketData keeps its previous value and the KYC flow continues.
        /// </summary>
        public async Task GetMarketMappingData()
        {
            try
            {
                marketData = await new clsCommonDA().Get_Market_Mapping_Data();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Second checkout step. Sends REDEMPTION_HDR_ID, the retailer code and the typed OTP to
        /// Proc_Checkout. The first element of the result is a status, and "S" means success with
        /// the second element as the new REDEMPTION_HDR_ID. Any other status, or an empty or null
        /// list, shows a try-again warning.
        /// </summary>
        private async void BtnOTP_Clicked(object sender, EventArgs e)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("BtnOTP_Clicked");
            try
            {
                // Checked before the loading dialog opens; the finally still calls HideLoading on
                // this path.
                if (string.IsNullOrWhiteSpace(txtOTP.Text))
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("EnterOTP", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
                UserDialogs.Instance.ShowLoading("Please Wait..");
                List<string> lstStr = new List<string>();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Offline, the alert shows and the method returns before any checkout call;
                    // the finally closes the loading dialog.
                    lstStr = await objclsCommonDA.Proc_Checkout(GlobalClass.REDEMPTION_HDR_ID.ToString(), GlobalClass.Retailer_code.ToString(), txtOTP.Text.ToString());
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
                if (lstStr != null && lstStr.Count > 0)
                {
                    // A success list needs at least two elements; with only one, lstStr[1] throws
                    // and the general catch logs it.
                    if (lstStr[0].ToString() == "S")
                    {
                        GlobalClass.REDEMPTION_HDR_ID = lstStr[1].ToString();
                        // The checkout button is relabelled as a resend-OTP button, so pressing it
                        // again requests a fresh OTP for the updated header id.
                        btnCheckout.Text = AppResources.ResourceManager.GetString("ClicktoResendOTP", new CultureInfo(App.LanguagePreference));


                        // The push is skipped when frmOrderConfirm is already on top, so a
                        // repeated success does not add a second copy.
                        if ((Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(frmOrderConfirm)))
                        {
                            await Navigation.PushAsync(new frmOrderConfirm());
                            IReadOnlyList<Page> stacks = Navigation.NavigationStack;
                            // Walks from the top down to index 1 and removes every page that is
                            // not frmOrderConfirm; index 0, the root, is never visited. Example:
                            // [Root, A, frmCartAddress, frmOrderConfirm] removes index 2, then
                            // index 1, leaving [Root, frmOrderConfirm]. Going downward means a
                            // removal never shifts an index still to be visited.
                            for (int i = stacks.Count - 1; i > 0; i--)
                            {
                                if (stacks[i].GetType() != typeof(frmOrderConfirm))
                                {
                                    Navigation.RemovePage(stacks[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OTPTryAgain", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    }
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OTPTryAgain", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }
            }
            catch (HttpRequestException)
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (System.Exception ex)
            {
                ErrorHandle er = new ErrorHandle();
                er.addError(ex.Source, ex.Message, "Error in frmCartAddress Class in BtnOTP_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// First checkout step. It requires both the address and mobile labels to be filled. It
        /// then asks Insert_Checkout_OTP for an OTP tied to the retailer, REDEMPTION_HDR_ID and
        /// device id, and shows the OTP entry and submit button. Early returns still pass through
        /// the finally, which closes the loading dialog.
        /// </summary>
        private async void BtnCheckout_Clicked(object sender, EventArgs e)
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("BtnCheckout_Clicked");
            try
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
                if (string.IsNullOrWhiteSpace(lbladress.Text) || string.IsNullOrWhiteSpace(lblMobile.Text))
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("BlankDeliveryAddress", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }

                List<clsInsert_Checkout_OTP> lstStr = new List<clsInsert_Checkout_OTP>();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    lstStr = await objclsCommonDA.Insert_Checkout_OTP(GlobalClass.Retailer_code.ToString(), GlobalClass.REDEMPTION_HDR_ID.ToString(), CrossDeviceInfo.Current.Id);
                }
                else
                {
                    await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    return;
                }
                if (lstStr != null && lstStr.Count > 0)
                {
                    // Only the last four characters of MOBILE_NO are shown, so a number ending in
                    // 3210 shows as 3210. A value shorter than four characters makes Substring
                    // throw, and the general catch logs it.
                    await DisplayAlert("Notification", AppResources.ResourceManager.GetString("OTPissentonMobile", new CultureInfo(App.LanguagePreference)) + lstStr[0].MOBILE_NO.Substring(lstStr[0].MOBILE_NO.Length - 4, 4), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                    txtOTP.IsVisible = true;
                    btnOTP.IsVisible = true;
                }
                else
                {
                    // A null or empty result means no OTP was sent, so the OTP controls stay
                    // hidden.
                    await DisplayAlert(AppResources.ResourceManager.GetString("Alert", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("RandomHttpError", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
                }
            }
            catch (HttpRequestException)
            {
                await DisplayAlert(AppResources.ResourceManager.GetString("Warning", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("UnabletoConnecttoServer", new CultureInfo(App.LanguagePreference)), AppResources.ResourceManager.GetString("OK", new CultureInfo(App.LanguagePreference)));
            }
            catch (System.Exception ex)
            {
                ErrorHandle er = new ErrorHandle();
                er.addError(ex.Source, ex.Message, "Error in frmCartAddress Class in BtnCheckout_Clicked Method", ex.HResult, null, GlobalClass.Retailer_code, "I");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Fills the address and mobile labels for the picked address type. The type is found by
        /// matching the picked text against addressList, and the first match wins. An AddressTypeId
        /// of "-1" clears both labels and hides the radio row. Any other type shows entry
        /// SelectedIndex - 1 of ItemList, provided ItemList has entries.
        /// </summary>
        private void PicAddress_SelectedIndexChanged1(object sender, EventArgs e)
        {
            CustomTextPicker picker = (CustomTextPicker)sender;
            var index = picAddress.SelectedIndex;
            clsAddressType selected1 = addressList.Find(x => x.AddressType == picker.SelectedItem.ToString());
            if (ItemList != null && ItemList.Count > 0 && selected1 != null && selected1.AddressTypeId != "-1")
            {
                // City, pincode and state are joined with no separator after the newline, so city
                // "City", pincode "123456" and state "ST" give "City123456ST".
                lbladress.Text= ItemList[picAddress.SelectedIndex-1].Address + System.Environment.NewLine + ItemList[picAddress.SelectedIndex - 1].city + ItemList[picAddress.SelectedIndex - 1].pincode +ItemList[picAddress.SelectedIndex - 1].STATE;
                lblMobile.Text= ItemList[picAddress.SelectedIndex - 1].MOBILE.ToString();
            }
            else if (selected1 != null && selected1.AddressTypeId == "-1")
            {
                // Blank labels make BtnCheckout_Clicked refuse to send an OTP.
                lbladress.Text = string.Empty;
                lblMobile.Text = string.Empty;
                radioStk.IsVisible = false;
            }
        }
      
    }
}
