/*
 * Code-behind for a contact page that loads the retailer's contact details when shown and lets the
 * user call or email the listed gift and points contacts. On appearing it shows a loading overlay,
 * asks the bound ContactUsViewModel to fetch contacts for GlobalClass.Retailer_code, then hides
 * the overlay. Phone taps dial numbers held on the view model through PlacePhoneCall. Email taps
 * open the device's mail composer through SendEmail, addressed to the text shown in the email
 * labels.
 */
using Acr.UserDialogs;
using FenraRen.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        /// <summary>
        /// Re-read from BindingContext on every access, so it is null whenever the context is not a
        /// ContactUsViewModel.
        /// </summary>
        private ContactUsViewModel m_viewModel => this.BindingContext as ContactUsViewModel;

        string _contactParam = string.Empty;

        public ContactUsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Being async void, the page finishes appearing while the contact list is still loading.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            UserDialogs.Instance.ShowLoading();

            // With no view model bound, only the loading overlay is shown and hidden.
            if (m_viewModel != null)
            {
                await m_viewModel.Get_Contact_List(GlobalClass.Retailer_code);
            }

            UserDialogs.Instance.HideLoading();

            
        }
        private void SearchTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            var search = (SearchBar)sender;
            FilterData(search);
            
        }

        private void SearchTxt_SearchButtonPressed(object sender, EventArgs e)
        {
            var search = (SearchBar)sender;

            FilterData(search);
        }

        void FilterData(SearchBar search)
        {
            
        }

        /// <summary>
        /// Turns dialer failures into user alerts: a null number raises ArgumentNullException, a
        /// device without telephony raises FeatureNotSupportedException, and anything else gets a
        /// generic message.
        /// </summary>
        public void PlacePhoneCall(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException anEx)
            {
                UserDialogs.Instance.Alert("No phone number is available.");
            }
            catch (FeatureNotSupportedException ex)
            {
                UserDialogs.Instance.Alert("Phone calls are not supported on this device.");
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("Unable to place the call.");
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Gift-contact number, while the next handler dials the points-contact number.
            PlacePhoneCall(m_viewModel.GiftPhone);
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            PlacePhoneCall(m_viewModel.PointsPhone);
        }

        /// <summary>
        /// Only opens the platform composer with these fields filled in; the user still sends the
        /// message there.
        /// </summary>
        public async Task SendEmail(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients
                };
                await Xamarin.Essentials.Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Email is not supported on this device
                UserDialogs.Instance.Alert("Email is not supported on this device.");
            }
            catch (Exception ex)
            {
                // Some other exception occurred
                UserDialogs.Instance.Alert("Unable to send the email.");
            }
        }

        private async void TapGestureRecognizer_Tapped_2(object sender, EventArgs e)
        {
            List<string> _recepients = new List<string>();
            // Takes the address from the label's displayed text rather than from the view model.
            _recepients.Add(giftEmailLbl.Text);

            // Subject and body are left empty for the user to fill in the composer.
            await this.SendEmail("", "", _recepients);
        }

        private async void TapGestureRecognizer_Tapped_3(object sender, EventArgs e)
        {
            List<string> _recepients = new List<string>();
            _recepients.Add(pointsEmailLbl.Text);

            await this.SendEmail("", "", _recepients);
        }
    }
}
