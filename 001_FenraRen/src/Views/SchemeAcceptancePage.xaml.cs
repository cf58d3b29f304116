/*
 * Shows a scheme acceptance screen built from the model passed in: its HTML content, a docket
 * document whose path is read from App.schemeDocs, and its description. A checkbox gates the
 * Submit button. Submitting saves the acceptance through clsCommonDA, sends an email only on an
 * exact success string, shows the returned message and pops the page. When the model's Forceful
 * value is "Yes", Cancel and the hardware back button are blocked with an alert, so leaving the
 * page needs a successful acceptance. OpenFile and SavePdfLocal download a document to disk and
 * store its path in App.schemeDocs as either the docket or the slab file.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using FenraRen.Models;
using FenraRen.Services;
using Xamarin.Essentials;
using Acr.UserDialogs;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchemeAcceptancePage : ContentPage
    {
        /// <summary>
        /// Starts as an empty model and is replaced by the constructor argument. Submit, Cancel and
        /// back handling all read Forceful, Header_Id and Obritia_Retailer_Cd from it.
        /// </summary>
        private Scheme_Retailer_Acceptance_Model _schemeDetails = new Scheme_Retailer_Acceptance_Model();
        /// <summary>
        /// Holds the read and write storage permission results set by RequestStoragePermission.
        /// Both stay Denied until that method runs.
        /// </summary>
        PermissionStatus status = PermissionStatus.Denied;
        PermissionStatus status1 = PermissionStatus.Denied;
        public SchemeAcceptancePage(Scheme_Retailer_Acceptance_Model schemeDetails)
        {
            InitializeComponent();
            try
            {
                _schemeDetails = schemeDetails;
                NavigationPage.SetHasNavigationBar(this, false);
                // iOS gets a 100-unit title stack with the label aligned to its end. Other
                // platforms get 50 units with the label centred.
                if (Device.RuntimePlatform == "iOS")
                {
                    titleStk.HeightRequest = 100;
                    titleLbl.VerticalOptions = LayoutOptions.EndAndExpand;
                }
                else
                {
                    titleStk.HeightRequest = 50;
                    titleLbl.VerticalOptions = LayoutOptions.CenterAndExpand;
                }
                // The scheme HTML comes straight from the model string. The docket viewer, by
                // contrast, uses a file path already stored in App.schemeDocs.
                dynamicWebView.Source = new HtmlWebViewSource()
                {
                    Html = schemeDetails.Scheme_Dynamic_Content
                };
                docketWebView.Uri = App.schemeDocs.Scheme_Docket_File_Path;
                schemeTxt.Text = schemeDetails.Scheme_Desc;
                // Hides the shared loading indicator once content is assigned. An exception
                // earlier in the try skips this call, because the empty catch swallows it.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Submit is enabled only while the box is checked; unchecking disables it again.
        /// </summary>
        private void acceptBtn_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (acceptBtn.IsChecked)
                SubmitBtn.IsEnabled = true;
            else
                SubmitBtn.IsEnabled = false;
        }

        /// <summary>
        /// If Forceful is "Yes", the box must be checked, and if it is unchecked the user gets an
        /// alert and stays on the page. Any other non-blank Forceful saves when checked, or else
        /// alerts "later" and pops. A null model or blank Forceful alerts and pops without saving.
        /// </summary>
        async void Submit_Clicked(object sender, EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (_schemeDetails != null && !string.IsNullOrWhiteSpace(_schemeDetails.Forceful))
                {
                    if (_schemeDetails.Forceful == "Yes")
                    {
                        if (acceptBtn.IsChecked)
                        {
                            // Only Header_Id and Obritia_Retailer_Cd are sent. The returned string
                            // serves both as the status check and as the message shown to the
                            // user.
                            string Flag = await new clsCommonDA().SaveSchemeAcceptanceDetail(new Scheme_Retailer_Acceptance_Model
                            {
                                Header_Id = _schemeDetails.Header_Id,
                                Obritia_Retailer_Cd = _schemeDetails.Obritia_Retailer_Cd
                            });
                            // The email goes out only when the returned text matches exactly. Any
                            // other text, even with different casing, is shown as-is and leaves
                            // the page open.
                            if (Flag == "Scheme Accepted Successfully")
                            {
                                await new clsCommonDA().Send_Scheme_Accept_Email(_schemeDetails.Obritia_Retailer_Cd, _schemeDetails.Header_Id);
                            }
                            await DisplayAlert("Alert", Flag, "Ok");
                            if (Flag == "Scheme Accepted Successfully")
                            {
                                // Disabling Submit before popping stops a second tap from saving
                                // again while navigation runs.
                                SubmitBtn.IsEnabled = false;
                                await Navigation.PopAsync();
                            }
                        }
                        else
                            await DisplayAlert("Alert", "You have to accept the Scheme Policy before Submit", "Ok");
                    }
                    else
                    {
                        if (acceptBtn.IsChecked)
                        {
                            string Flag = await new clsCommonDA().SaveSchemeAcceptanceDetail(new Scheme_Retailer_Acceptance_Model
                            {
                                Header_Id = _schemeDetails.Header_Id,
                                Obritia_Retailer_Cd = _schemeDetails.Obritia_Retailer_Cd
                            });
                            if (Flag == "Scheme Accepted Successfully")
                            {
                                await new clsCommonDA().Send_Scheme_Accept_Email(_schemeDetails.Obritia_Retailer_Cd, _schemeDetails.Header_Id);
                            }
                            await DisplayAlert("Alert", Flag, "Ok");
                            if (Flag == "Scheme Accepted Successfully")
                            {
                                SubmitBtn.IsEnabled = false;
                                await Navigation.PopAsync();
                            }
                        }
                        else
                        {
                            await DisplayAlert("Alert", "You can accept the Scheme policy later", "Ok");
                            await Navigation.PopAsync();
                        }
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "You can accept the Scheme policy later", "Ok");
                    await Navigation.PopAsync();
                }
            }
            catch (Exception)
            {
                // Catches exceptions from saving, emailing, the alert or navigation. The finally
                // block hides the loading indicator on every path, including early alerts.
                await DisplayAlert("Alert", "Error occurred while submitting data", "Ok");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }

        /// <summary>
        /// With Forceful "Yes" the page stays put. Any other value, a blank value or a null model
        /// pops the page.
        /// </summary>
        async void CancelBtn_Clicked(object sender, EventArgs e)
        {
            if (_schemeDetails != null && !string.IsNullOrWhiteSpace(_schemeDetails.Forceful))
            {
                if (_schemeDetails.Forceful == "Yes")
                {
                    await DisplayAlert("Alert", "You have to accept the Scheme Policy before proceeding", "Ok");
                    return;
                }
                else
                    await Navigation.PopAsync();
            }
            else
                await Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press is handled, so the page stays;
        /// returning false allows default back navigation. The alert is not awaited because this
        /// override is synchronous.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_schemeDetails != null && !string.IsNullOrWhiteSpace(_schemeDetails.Forceful))
            {
                if (_schemeDetails.Forceful == "Yes")
                {
                    DisplayAlert("Alert", "You have to accept the Scheme Policy before proceeding", "Ok");
                    return true;
                }
                else
                {
                    base.OnBackButtonPressed();
                    return false;
                }
            }
            else
            {
                base.OnBackButtonPressed();
                return false;
            }
        }

        /// <summary>
        /// A blank URL shows a server warning without downloading, and a download exception shows a
        /// different warning. The finally block hides the indicator in all cases.
        /// </summary>
        public async Task OpenFile(string doc_url)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(doc_url))
                {
                    UserDialogs.Instance.ShowLoading("Scheme Policy is Downloading, Please wait..");
                    await SavePdfLocal(doc_url);
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("Server Issue, Please Try After Some Time!", "Warning", "OK");
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("Unable to download Scheme Policy, Please Try After Some Time!", "Warning", "OK");
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }
        }
        /// <summary>
        /// Each file gets a fresh GUID name, so repeated downloads create separate files. The path
        /// is stored as the docket file only when doc_url equals Scheme_Docket_URL exactly; any
        /// other URL is stored as the slab file.
        /// </summary>
        async Task SavePdfLocal(string doc_url)
        {
            var filePath = await DependencyService.Get<ISavePdf>().SavePdfToDisk(Guid.NewGuid().ToString(), doc_url);
            var app_sch_doc = App.schemeDocs;
            if (doc_url == app_sch_doc.Scheme_Docket_URL)
                app_sch_doc.Scheme_Docket_File_Path = filePath;
            else
                app_sch_doc.Scheme_Slab_File_Path = filePath;
            // Writes the object back so App.schemeDocs holds the updated path for the docket
            // viewer and other readers.
            App.schemeDocs = app_sch_doc;
        }
        /// <summary>
        /// Each permission is checked first and requested only if not already granted. The final
        /// results stay in status and status1.
        /// </summary>
        async Task RequestStoragePermission()
        {
            status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageRead>();
            }


            status1 = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status1 != PermissionStatus.Granted)
            {
                status1 = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }
        }
    }
}
