/*
 * Shows one order's details, either from the order list (page type "Main") or from another caller
 * that passes its own page type, and sets which secret, confirm, invoice and GST controls are
 * shown or editable from the order's status codes. The constructors store the order on the view
 * model and may start a once-per-second SLA countdown. OnAppearing loads the details through the
 * view model and lays out the controls. The countdown is tied to a generation counter that
 * OnDisappearing bumps, so leaving the page stops the running timer and returning starts a fresh
 * one. An "ErrorMessage" broadcast shows an alert and pops back to the root page.
 */
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FenraRen.Models;
using FenraRen.Services;
using FenraRen.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OmniOrderDetailPage : ContentPage
    {
        /// <summary>
        /// Recomputed on every read from BindingContext, so it is null whenever the binding context
        /// is not an OmniOrderDetailViewModel.
        /// </summary>
        OmniOrderDetailViewModel m_viewModel
        {
            get
            {
                return BindingContext as OmniOrderDetailViewModel;
            }
        }

        string docUrl = string.Empty;
        string pageType = string.Empty;
        /// <summary>
        /// Set once a constructor starts the countdown; OnAppearing uses it to decide whether to
        /// restart the countdown after the page was hidden.
        /// </summary>
        bool slaTimerEnabled;
        /// <summary>
        /// Each timer callback captures the value current when it started and stops itself once
        /// this field moves on, so at most one countdown keeps updating the labels.
        /// </summary>
        int slaTimerGen;
        public OmniOrderDetailPage(clsOmni_Order_List_Model Order_Data)
        {
            
            InitializeComponent();
           
            if(m_viewModel!=null)
            {
                m_viewModel.Order_Data = Order_Data;
            }
            // "Main" makes OnAppearing use SetInitials instead of the status-based layout.
            pageType = "Main";
            SubscribeErrorMessage();
            // Only statuses "A" and "E" get a countdown here. Any other status hides the countdown
            // labels for good, because no timer will show them again.
            if (m_viewModel.Order_Data.Order_Status == "A" || m_viewModel.Order_Data.Order_Status == "E")
            {
                slaTimerEnabled = true;
                // Starts with generation 0. OnAppearing's restart needs slaTimerGen > 0, so the
                // first appearance does not start a second timer.
                StartSlaTimer(slaTimerGen);
            }
            else
            {
                cancelledLbl.IsVisible = false;
                orderSummLbl.IsVisible = false;
            }
        }
        public OmniOrderDetailPage(string pageType,clsOmni_Order_List_Model Order_Data)
        {
            
            InitializeComponent();
            this.pageType = pageType;
            if (m_viewModel != null)
            {
                m_viewModel.Order_Data = Order_Data;
            }
            SubscribeErrorMessage();
            // From this constructor only an "Edit" page with status "E" counts down. The labels
            // start hidden either way, and the first timer tick makes them visible.
            if (pageType == "Edit" && m_viewModel.Order_Data.Order_Status == "E")
            {
                slaTimerEnabled = true;
                StartSlaTimer(slaTimerGen);
            }
            cancelledLbl.IsVisible = orderSummLbl.IsVisible = false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Makes every timer started with the old generation return false on its next tick,
            // which stops the countdown while the page is off screen.
            slaTimerGen++;
            // Pairs with SubscribeErrorMessage so a hidden page no longer reacts to error
            // broadcasts.
            MessagingCenter.Unsubscribe<string>(this, "ErrorMessage");

            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                return false; // Return true to continue the timer or false to stop
            });
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            SubscribeErrorMessage();
            // slaTimerGen > 0 means the page has disappeared at least once, so the earlier timer
            // is stopped and a new one is started with the current generation.
            if (slaTimerEnabled && slaTimerGen > 0)
                StartSlaTimer(slaTimerGen);
            try
            {
                // HideLoading is called after the try/catch, so the spinner is dismissed whether
                // loading succeeds or throws.
                UserDialogs.Instance.ShowLoading();

                if (pageType == "Main")
                {
                    await SetInitials();
                }
                else
                {
                    // The details must be loaded before the branches below read OrderDetails,
                    // InvoiceCopy and ProductList.
                    await m_viewModel.GetOrderDetails();

                    // Status "E": the invoice fields are shown only when the status text contains
                    // "Assigned to You", and they are always read-only.
                    if (m_viewModel.Order_Data.Order_Status == "E")
                    {

                        secretLbl.IsVisible = false;
                        secretEntry.IsVisible = false;
                        secretBtn.IsVisible = false;
                        confirmBtn.IsVisible = false;
                        if (m_viewModel.Order_Data.Status.Contains("Assigned to You"))
                        {
                            invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                                invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = true;

                        }


                        invoiceNoLbl.IsEnabled = invoiceEntry.IsEnabled = invoiceDtLbl.IsEnabled = invoiceDtPicker.IsEnabled = invoiceTimePicker.IsEnabled =
                            invoiceDtTimePicker.IsEnabled = invoiceUploadLbl.IsEnabled = uploadNoteLbl.IsEnabled = invoiceUploadBtn.IsEnabled = imgDocName.IsEnabled = imgDocPhoto.IsEnabled = false;
                    }
                    else if (m_viewModel.Order_Data.Order_Status == "A")
                    {

                        secretLbl.IsVisible = false;
                        secretEntry.IsVisible = false;
                        secretBtn.IsVisible = false;
                        confirmBtn.IsVisible = true;

                        invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                        invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = true;
                        //Invoice copy

                        invoiceNoLbl.IsEnabled = invoiceEntry.IsEnabled = invoiceDtLbl.IsEnabled = invoiceDtPicker.IsEnabled = invoiceTimePicker.IsEnabled =
                            invoiceDtTimePicker.IsEnabled = false;

                        invoiceUploadLbl.IsEnabled = uploadNoteLbl.IsEnabled = invoiceUploadBtn.IsEnabled = imgDocName.IsEnabled = imgDocPhoto.IsEnabled = true;
                        invoiceEntry.Text = m_viewModel.OrderDetails.invoice_no;
                        // If the stored text does not parse, invoiceDc stays default(DateTime), so
                        // the pickers show the minimum date and a time of 00:00.
                        var result = DateTime.TryParse(m_viewModel.OrderDetails.invoice_dt, out DateTime invoiceDc);
                        invoiceDtPicker.Date = invoiceDc.Date;
                        invoiceTimePicker.Time = invoiceDc.TimeOfDay;
                    }
                    else if (m_viewModel.Order_Data.Order_Status == "D")
                    {

                        secretLbl.IsVisible = false;
                        secretEntry.IsVisible = false;
                        secretBtn.IsVisible = false;
                        confirmBtn.IsVisible = false;
                        invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                            invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = true;
                        //Invoice copy
                        invoiceNoLbl.IsEnabled = invoiceEntry.IsEnabled = invoiceDtLbl.IsEnabled = invoiceDtPicker.IsEnabled = invoiceTimePicker.IsEnabled =
                            invoiceDtTimePicker.IsEnabled = uploadNoteLbl.IsEnabled = invoiceUploadBtn.IsEnabled = invoiceUploadLbl.IsEnabled = false;

                        imgDocName.IsEnabled = imgDocPhoto.IsEnabled = true;
                        // A copy with a URL and a lowercase ".pdf" extension is shown by name
                        // only. Any other copy, including ".PDF" or one with an empty URL, goes to
                        // the image branch.
                        if (m_viewModel.InvoiceCopy != null && !string.IsNullOrWhiteSpace(m_viewModel.InvoiceCopy.DocUrl) && Path.GetExtension(m_viewModel.InvoiceCopy.DocName) == ".pdf")
                        {
                            imgDocName.IsVisible = true;
                            imgDocName.Text = m_viewModel.InvoiceCopy.DocName;
                            imgDocPhoto.IsVisible = false;
                        }
                        else if (m_viewModel.InvoiceCopy != null)
                        {
                            imgDocPhoto.IsVisible = true;
                            imgDocName.IsVisible = false;
                            // Downloads the file bytes by document name from the invoice-copy
                            // container. The bytes are kept on DocArray so they need not be
                            // fetched again for later use.
                            var invoice = await AzureStorage.GetFileAsync(AzureStorage.ContainerType.dmsomniinvoicecopy, m_viewModel.InvoiceCopy.DocName);

                            imgDocPhoto.Source = m_viewModel.InvoiceCopy != null ? ImageSource.FromStream(() => new MemoryStream(invoice)) : string.Empty;

                            m_viewModel.InvoiceCopy.DocArray = invoice;
                        }
                        invoiceEntry.Text = m_viewModel.OrderDetails.invoice_no;
                        var result = DateTime.TryParse(m_viewModel.OrderDetails.invoice_dt, out DateTime invoiceDc);
                        invoiceDtPicker.Date = invoiceDc.Date;
                        invoiceTimePicker.Time = invoiceDc.TimeOfDay;
                    }
                    else
                    {

                        secretLbl.IsVisible = false;
                        secretEntry.IsVisible = false;
                        secretBtn.IsVisible = false;
                        confirmBtn.IsVisible = false;
                        invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                            invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = false;
                        //Invoice copy

                        invoiceNoLbl.IsEnabled = invoiceEntry.IsEnabled = invoiceDtLbl.IsEnabled = invoiceDtPicker.IsEnabled = invoiceTimePicker.IsEnabled =
                            invoiceDtTimePicker.IsEnabled = invoiceUploadLbl.IsEnabled = uploadNoteLbl.IsEnabled = invoiceUploadBtn.IsEnabled = imgDocName.IsEnabled = imgDocPhoto.IsEnabled = false;
                    }

                    // The product section is shown only when at least one product came back.
                    // Clearing ItemsSource keeps an earlier list from staying on screen.
                    if(m_viewModel.ProductList!=null && m_viewModel.ProductList.Count>0)
                    {
                        orderDetailsLbl.IsVisible = true;
                        orderDetailsFrame.IsVisible = true;
                        ProductListView.ItemsSource = m_viewModel.ProductList;
                    }
                    else
                    {
                        orderDetailsLbl.IsVisible = false;
                        orderDetailsFrame.IsVisible = false;
                        ProductListView.ItemsSource = null;
                    }
                    // The GST labels follow whether the order carries a non-blank GSTN number.
                    if (string.IsNullOrWhiteSpace(m_viewModel.Order_Data.Gstn_Number))
                    {
                        gstnNotesLbl.IsVisible = false;
                        gstLbl.IsVisible = false;
                        gstTxt.IsVisible = false;
                    }
                    else
                    {
                        gstnNotesLbl.IsVisible = true;
                        gstLbl.IsVisible = true;
                        gstTxt.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while loading or laying out is shown as an alert instead of crashing
                // the page.
                await DisplayAlert("Error", ex.Message.ToString(), "Ok");
            }
            UserDialogs.Instance.HideLoading();
        }
        private void SubscribeErrorMessage()
        {
            // Unsubscribing first keeps the handler registered only once, even though both the
            // constructors and OnAppearing call this method.
            MessagingCenter.Unsubscribe<string>(this, "ErrorMessage");
            MessagingCenter.Subscribe<string>(this, "ErrorMessage", async (value) =>
            {
                try
                {
                    await DisplayAlert("Alert", value, "Ok");
                    // After the alert the user goes back to the root page; errors from the alert
                    // or the navigation are ignored.
                    await Navigation.PopToRootAsync();
                }
                catch (Exception)
                {
                }
            });
        }
        private void StartSlaTimer(int gen)
        {
            // The callback runs on each tick until it returns false: when its generation is stale
            // or when the SLA date cannot be parsed.
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                // runs every second
                if (gen != slaTimerGen) return false;
                // SLA_Date must match "dd-MMM-yyyy h:mm tt" in the invariant culture (for example
                // a time part like "3:30 PM"). Otherwise the countdown stops and the labels keep
                // their last state.
                if (!DateTime.TryParseExact(m_viewModel.Order_Data.SLA_Date, "dd-MMM-yyyy h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime slaDue)) return false;
                TimeSpan timeLeft = slaDue - DateTime.Now;

                // Formats as days:hours:minutes:seconds. For example, 1 day 2 h 3 min 4 s left
                // gives "01:02:03:04". Past the due time the parts turn negative, so 5 seconds
                // late gives "00:00:00:-05", and 100 or more days print three digits.
                m_viewModel.RemainTime = timeLeft.Days.ToString("00") + ":" + timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00") + ":" + timeLeft.Seconds.ToString("00");
                orderSummLbl.Text = m_viewModel.RemainTime;
                // The countdown labels become visible only from the first successful tick.
                cancelledLbl.IsVisible = true;
                orderSummLbl.IsVisible = true;
                return true; // Return true to continue the timer or false to stop
            });
        }
        /// <summary>
        /// Lays out the "Main" page type: secret entry, confirm and invoice controls are shown
        /// unless the order's status text is exactly "Cancelled", in which case all are hidden.
        /// Products are then loaded.
        /// </summary>
        async Task SetInitials()
        {

            if (m_viewModel != null)
            {

                secretLbl.IsVisible = true;
                secretEntry.IsVisible = true;
                secretBtn.IsVisible = true;
                confirmBtn.IsVisible = true;

                invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                    invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = true;

                

                if (m_viewModel.Order_Data.Status == "Cancelled")
                {
                    secretLbl.IsVisible = false;
                    secretEntry.IsVisible = false;
                    secretBtn.IsVisible = false;
                    confirmBtn.IsVisible = false;
                    invoiceNoLbl.IsVisible = invoiceEntry.IsVisible = invoiceDtLbl.IsVisible = invoiceDtTimePicker.IsVisible =
                        invoiceUploadLbl.IsVisible = uploadNoteLbl.IsVisible = invoiceUploadBtn.IsVisible = imgDocName.IsVisible = imgDocPhoto.IsVisible = false;
                }

                // GST visibility is decided from the order passed to the constructor, before the
                // details are fetched.
                if (string.IsNullOrWhiteSpace(m_viewModel.Order_Data.Gstn_Number))
                {
                    gstnNotesLbl.IsVisible = false;
                    gstLbl.IsVisible = false;
                    gstTxt.IsVisible = false;
                }
                else
                {
                    gstnNotesLbl.IsVisible = true;
                    gstLbl.IsVisible = true;
                    gstTxt.IsVisible = true;
                }

                // Product visibility is set only after this call returns, so it reflects the
                // freshly loaded list.
                await m_viewModel.GetOrderDetails();
                if (m_viewModel.ProductList != null && m_viewModel.ProductList.Count > 0)
                {
                    orderDetailsLbl.IsVisible = true;
                    orderDetailsFrame.IsVisible = true;
                    ProductListView.ItemsSource = m_viewModel.ProductList;
                }
                else
                {
                    orderDetailsLbl.IsVisible = false;
                    orderDetailsFrame.IsVisible = false;
                    ProductListView.ItemsSource = null;
                }
            }
        }
    }
}
