/*
 * A popup page that collects a PAN holder name, PAN number and optional GSTN, checks them on the
 * device and sends them to a server update call. The constructor styles the fields and the submit
 * button. When the passed object already holds both a PAN and a holder name, it fills those two
 * fields and locks them. The Yes and No handlers show or hide the GSTN field, and No stores the
 * literal text "null" in it. Submit runs its checks one by one, stops at the first failure, and
 * closes the popup only when the server reports success.
 */
using Acr.UserDialogs;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using FenraRen.Models;
using FenraRen.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FenraRen

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PANDetailsPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Data-access object used by the submit handler to send the update.
        /// </summary>
        clsCommonDA objCommonDA = new clsCommonDA();

        public PANDetailsPage(clsPanGSTN clsPanGSTN)
        {
            // The flag is set before InitializeComponent, so it is already active while the
            // controls declared for this page are built.
            Device.SetFlags(new[] { "RadioButton_Experimental" });
            InitializeComponent();
            try
            {
              
                
                // The styles are created in code and assigned directly to the named controls
                // below. They are not put into a resource dictionary.
                Style StyleForButton = new Style(typeof(Button))
                {
                    Setters = {
                                new Setter { Property = Button.FontSizeProperty, Value = 14 },
                                new Setter { Property = Button.TextColorProperty, Value = Color.White },
                                new Setter { Property = Button.BackgroundColorProperty, Value = Color.FromHex("#0075BE") },
                                new Setter { Property = Button.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand }

                            }
                };
                Style ControlStyle = new Style(typeof(Entry))
                {
                    Setters = {
                                new Setter { Property = Entry.FontSizeProperty, Value = 14 },
                                new Setter { Property = Entry.TextColorProperty, Value = Color.Gray },
                                new Setter { Property = Entry.HorizontalTextAlignmentProperty, Value = "Start" },
                                new Setter { Property = Entry.VerticalOptionsProperty, Value = "Start" },
                                new Setter { Property = Entry.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand }
                            }
                };
                txtPanHoderName.Style = ControlStyle;
                txtPanCardNumber.Style = ControlStyle;
                txtGSTN.Style = ControlStyle;
                btnSUBMIT.Style = StyleForButton;
                btnSUBMIT.HeightRequest = 60;
                // The fields are pre-filled only when both values are present. A PAN without a
                // holder name leaves both fields empty and editable.
                if (clsPanGSTN!=null && !string.IsNullOrWhiteSpace(clsPanGSTN.PAN) && !string.IsNullOrWhiteSpace(clsPanGSTN.PAN_HOLDER))
                {
                    txtPanCardNumber.Text = clsPanGSTN.PAN;
                    txtPanHoderName.Text = clsPanGSTN.PAN_HOLDER;
                    txtPanCardNumber.IsReadOnly = true;
                    txtPanHoderName.IsReadOnly = true;
                }

                // Dismisses any loading dialog still on screen once the page has been set up.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                ErrorHandle objError = new ErrorHandle();
                // Constructor failures are logged. The user sees an alert only when the device
                // reports no internet access, and that alert is not awaited.
                objError.addError(ex.Source, ex.Message, "Error in PANDetailsPage Constructor", ex.HResult, null, null, "I");
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                { DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK"); }
            }

        }



        /// <summary>
        /// This is an async void event handler, so every failure must be caught here. The try/catch
        /// blocks below do that, and the finally block always hides the loading dialog.
        /// </summary>
        async public void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {

      
                // Connectivity is checked first, so an offline device never reaches validation or
                // the server call.
                if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
                {
                    await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
                    return;
                }
                  // The disclaimer must be ticked before any field is checked. Enabling the button
                  // alone does not let a submit through.
                  if (disclaimerCheckbox.IsChecked==false)
                    {
                      await DisplayAlert("Warning", "Please check the checkbox", "OK"); 
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(txtPanHoderName.Text))
                    {
                        await DisplayAlert("Warning", "Please Enter Pan Card Hoder's Name ", "OK");
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtPanCardNumber.Text))
                    {
                        await DisplayAlert("Warning", "Please Enter Pan Card Number", "OK");
                        return;
                    }


                     
                    try
                    {

                    // A PAN must be five uppercase letters, four digits and one uppercase letter,
                    // for example ABCDE1234F. A GSTN must be 15 characters: two digits, a
                    // PAN-shaped block, one character from 1-9 or A-Z, a literal Z, then one
                    // alphanumeric, for example 27ABCDE1234F1Z5.
                    Regex isValidpan = new Regex(@"^([A-Z]){5}([0-9]){4}([A-Z]){1}$");
                    Regex isValidGSTN = new Regex(@"^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z]{1}[1-9A-Z]{1}Z[0-9A-Z]{1}$");
                    if (radioButtonYes.IsChecked==true)
                    {
                        if (string.IsNullOrWhiteSpace(txtGSTN.Text))
                        {
                            await DisplayAlert("Warning", "Please Enter GSTN ", "OK");
                            return;
                        }
                        if (!isValidGSTN.IsMatch(txtGSTN.Text.Trim()))
                        {
                            await DisplayAlert("Warning", "Please Enter Valid GSTN", "OK");
                            return;
                        }
                        // Characters 2 to 11 of the GSTN are the embedded PAN. For 27ABCDE1234F1Z5
                        // this gives ABCDE1234F, which must exactly match the trimmed PAN entry,
                        // including case.
                        string pan = txtGSTN.Text.Trim().Substring(2, 10);
                        if (pan != txtPanCardNumber.Text.Trim())
                        {
                            await DisplayAlert("Warning", "Your PAN and GSTN does not match", "OK");
                            return;
                        }
                    }
                    else if (radioButtonNo.IsChecked==true)
                    {
                        // If neither option is checked, the GSTN field is left unchanged and sent
                        // without a format check.
                        txtGSTN.Text = "null";
                    }


                    // The PAN format is checked after the GSTN, so a GSTN mismatch warning can
                    // appear before an invalid-PAN warning.
                    if (!isValidpan.IsMatch(txtPanCardNumber.Text.Trim()))
                    {
                        await DisplayAlert("Warning", "Please Enter Valid Pan Card Number", "OK");
                        return;
                    }

                    var result = await objCommonDA.UPDATE_PANGSTN_DETAILS(GlobalClass.Retailer_code, txtPanHoderName.Text, txtPanCardNumber.Text, txtGSTN.Text);
                       // Success is a status equal to S wrapped in double quotes. A bare S takes
                       // the failure branch.
                       if (result.STATUS == "\"S\"")
                        {
                        await DisplayAlert(" ", "Saved Successfully", "OK");
                        // Removes the top page from the Rg popup stack, which is this page when it
                        // is the one showing.
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();


                    }
                    else
                    {
                        await DisplayAlert("Warning", "Unable to save details. Please try again", "OK");
                    }
                                     
                    }
                    catch (HttpRequestException )
                    {
                        // Request failures from the update call are reported as connectivity
                        // problems and are not logged.
                        await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
                        return;


                    }
                    catch (Exception ex)
                    {
                        // Any other failure in validation or saving is logged with the holder name
                        // and reported as a failed save.
                        ErrorHandle objError = new ErrorHandle();
                        objError.addError(ex.Source, ex.Message, "Error in Submit Button Event", ex.HResult, null, txtPanHoderName.Text, "I");
                        await DisplayAlert("Warning", "Unable to save details. Please try again", "OK");
                    }

            }
            catch (Exception ex)
            {
                ErrorHandle objError = new ErrorHandle();
                // Failures outside the inner block are only logged; no alert is shown.
                objError.addError(ex.Source, ex.Message, "Error in Submit Button Event", ex.HResult, null, txtPanHoderName.Text.ToString(), "I");
                return;
            }
            finally { UserDialogs.Instance.HideLoading(); }
        }

        private void OnCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Any change to the checkbox, including unticking it, enables the button. The
            // IsChecked test in the submit handler still blocks an unticked submit.
            btnSUBMIT.IsEnabled = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the hardware back button does not
            // dismiss this popup.
            return true;
        }


        void OnYesCheckBoxCheckedChanged(Object sender, CheckedChangedEventArgs e) {

            txtGSTN.IsVisible = true;
            // Clearing the field removes the "null" text set by the No handler, so the user starts
            // with an empty GSTN.
            txtGSTN.Text = string.Empty;

        }

        void OnNoCheckBoxCheckedChanged(Object sender, CheckedChangedEventArgs e)
        {

            txtGSTN.IsVisible = false;
            // The literal text "null" is what the update call receives as the GSTN when the user
            // has none.
            txtGSTN.Text = "null";

        }
    }
}
