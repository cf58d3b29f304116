/*
 * Shows a retailer's KYC details in a popup that the background cannot dismiss, and offers a later
 * or update choice. The constructor copies each field of the given record into its label. The
 * button handlers either record the popup status through the common data-access class or push the
 * KYC page. The tap handlers broadcast a PopupClosed message whose string sender names the choice.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.Services;


namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MandatoryKYCPopupPage : PopupPage
    {
        #region "Init"
        public MandatoryKYCPopupPage(Models.clsKYC_Details clsKYC)
        {
            InitializeComponent();

            // Tapping outside does not close the popup, so it stays until one of the choices is
            // handled.
            CloseWhenBackgroundIsClicked = false;

            // The size follows the current screen; an 800 by 400 screen gives a 320 high, 280 wide
            // popup.
            HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.4;
            WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.7;

            // clsKYC must not be null, since every field is read from it without a check.
            retailerLbl.Text = clsKYC.OBRITIA_RETAILER_CD;
            contactPersonLbl.Text= clsKYC.CONTACT_PERSON;
            address1Lbl.Text= clsKYC.ADDRESS1;
            stateLbl.Text= clsKYC.STATE;
            cityLbl.Text= clsKYC.CITY;
            pincodeLbl.Text= clsKYC.PINCODE;
            mobileNoLbl.Text= clsKYC.CONTACT_MOBILE_NO;
            whatsappNoLbl.Text= clsKYC.WHATSAPP_NO;
            emailLbl.Text= clsKYC.EMAIL;
            birthDtLbl.Text= clsKYC.BIRTH_DT;
            motherOrSpouseNmLbl.Text= clsKYC.MOTHER_SPOUSE_NM;
            panLbl.Text= clsKYC.PAN;
            gstLbl.Text = clsKYC.GST;
        }


        #endregion

        private async void LaterBtn_Clicked(object sender, EventArgs e)
        {
            clsCommonDA DA = new clsCommonDA();
            await DA.Update_KYC_Popup_Status();
        }

        private async void UpdateBtn_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new KYCPage());
        }

        private void LaterGesture_Tapped(object sender, EventArgs e)
        {
            // The string is passed as the sender, so PopupClosed subscribers on string senders get
            // "Later" or "RedirectKYC" as the argument that tells the choices apart.
            MessagingCenter.Send("Later", "PopupClosed");
        }

        private void UpdateGesture_Tapped(object sender, EventArgs e)
        {
            MessagingCenter.Send("RedirectKYC", "PopupClosed");
        }
    }
}
