/*
 * Loads and acts on one omni-channel order. The caller sets Order_Data, and Type for OTP requests,
 * before calling anything. GetOrderDetails fetches the header, lines, OTP and retailer details,
 * copies them into bindable properties and fields, and builds InvoiceCopy when an invoice URL
 * exists. RegenerateOTP and SaveDeliveryOrder post a BORequest, including the device id, to
 * OmniChannel endpoints under GlobalClass.DMSServicePath. Every method returns a status string
 * instead of throwing: either "S", a server message, or error text.
 */
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class OmniOrderDetailViewModel : BaseViewModel
    {
        #region Properties

        private string _remainTime;
        public string RemainTime
        {
            get { return _remainTime; }
            set
            {
                _remainTime = value;
                OnPropertyChanged("RemainTime");
            }
        }

        private string _deliveryInvoiceNo;
        public string DeliveryInvoiceNo
        {
            get { return _deliveryInvoiceNo; }
            set
            {
                _deliveryInvoiceNo = value;
                OnPropertyChanged("DeliveryInvoiceNo");
            }
        }

        private string _titleText;
        public string TitleText
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        private clsBRILERELOmni_Order_hdr _orderDetails;
        public clsBRILERELOmni_Order_hdr OrderDetails
        {
            get { return _orderDetails; }
            set
            {
                _orderDetails = value;
                OnPropertyChanged("OrderDetails");
            }
        }

        private ObservableCollection<clsBRILERELOmni_order_dtl> _productList;
        public ObservableCollection<clsBRILERELOmni_order_dtl> ProductList
        {
            get { return _productList; }
            set
            {
                _productList = value;
                OnPropertyChanged("ProductList");
            }
        }

        private string _deliverySecretCode;
        public string DeliverySecretCode
        {
            get { return _deliverySecretCode; }
            set
            {
                _deliverySecretCode = value;
                OnPropertyChanged("DeliverySecretCode");
            }
        }

        #endregion

        public clsOmni_Order_Detail_Join OrderDetailsJoin = new clsOmni_Order_Detail_Join();
        public clsOmni_Order_List_Model Order_Data = new clsOmni_Order_List_Model();
        public clsBRILEREL_Cust_Data Retailer_Details = new clsBRILEREL_Cust_Data();
        public string Type = string.Empty;
        public string ButtonType = string.Empty;
        public string DBOTP = string.Empty;
        public InvoiceCopy InvoiceCopy = new InvoiceCopy();

        #region Methods

        public async Task<string> GetOrderDetails()
        {
            string strError = "E";
            try
            {
                // Only the part before the first '/' is sent, so "ORD123/1" becomes "ORD123", and
                // a number without '/' goes as is. A null Order_number throws, and the message is
                // returned from the catch.
                clsOmni_Order_Detail_Join lst = await new clsCommonDA().GetOmniOrderDetails(Order_Data.Order_number.Split('/')[0], Order_Data.Delivery_Pincode);
                if (lst != null)
                {
                    OrderDetailsJoin = lst;
                    // Assigned before any null check. If Order_Hdr is null, the invoice check
                    // below throws, and its message is returned while the properties already set
                    // stay set.
                    OrderDetails = OrderDetailsJoin.Order_Hdr;
                    // A null Order_Dtl makes this constructor throw, which ends up as the returned
                    // error message.
                    ProductList = new ObservableCollection<clsBRILERELOmni_order_dtl>(OrderDetailsJoin.Order_Dtl);
                    // The order's OTP is kept locally, or an empty string when there are no OTP
                    // details.
                    DBOTP = OrderDetailsJoin.OTP_Details != null ? OrderDetailsJoin.OTP_Details.OTP : string.Empty;
                    Retailer_Details = OrderDetailsJoin.Retailer_Details;
                    // InvoiceCopy is replaced only when the header has an invoice URL. Otherwise
                    // it keeps its earlier value, which at first is an empty InvoiceCopy.
                    if (!string.IsNullOrWhiteSpace(OrderDetails.invoice_doc_url))
                    {
                        InvoiceCopy = new InvoiceCopy()
                        {
                            DocName = OrderDetails.invoice_doc_name,
                            DocUrl = OrderDetails.invoice_doc_url
                        };
                    }
                    // "S" is the only value this method uses to mean success. Every other return
                    // is an error message.
                    strError = "S";
                }
                else
                    strError = "Error while fetching orders";
            }
            catch (Exception ex)
            {
                strError = ex.Message;
            }
            return strError;
        }

        /// <summary>
        /// Sends the customer code, order number, device id and Type. If GetOrderDetails has not
        /// filled Retailer_Details, Cust_Cd comes from the default empty object created with the
        /// field.
        /// </summary>
        public async Task<string> RegenerateOTP()
        {
            string strError = "E";
            try
            {
                BORequest oPara = new BORequest();
                oPara.Input1 = Retailer_Details != null ? Retailer_Details.Cust_Cd : string.Empty;
                oPara.Input2 = Order_Data.Order_number.Split('/')[0];
                oPara.Input3 = CrossDeviceInfo.Current.Id;
                oPara.Input4 = Type;

                // The response body is deserialized into the standard wrapper. A null result, as
                // from an empty body, produces the "E-" error text below.
                ApiRequest<clsOutput> Result = JsonConvert.DeserializeObject<ApiRequest<clsOutput>>((await WebService.PostData(oPara, GlobalClass.DMSServicePath + "OmniChannel/RegenerateOrderOTP", false)).response_body);
                if (Result != null)
                {
                    // Both outcomes return the server message, so the string alone tells the
                    // caller what happened. Errors raised locally in this method start with "E-".
                    if (Result.success)
                        strError = Result.message;
                    else
                        strError = Result.message;
                }
                else
                    strError = "E-Error while fetching orders";
            }
            catch (Exception ex)
            {
                strError = "E-" + ex.Message;
            }
            return strError;
        }

        /// <summary>
        /// Posts a delivery update for the order, including invoice details from DeliveryInvoiceNo
        /// and InvoiceCopy. The action string from the caller goes in Input10, and the server
        /// message or error text is returned.
        /// </summary>
        public async Task<string> SaveDeliveryOrder(DateTime invoiceDtTime, string action)
        {
            string strError = "E";
            try
            {
                BORequest oPara = new BORequest();
                oPara.Input1 = Order_Data.Order_number.Split('/')[0];
                // Input2 is always "-1" for this request.
                oPara.Input2 = "-1";
                // Uses the device's local time and current culture, so month abbreviations follow
                // the device language.
                oPara.Input3 = DateTime.Now.ToString("dd-MMM-yyyy");
                oPara.Input4 = string.IsNullOrWhiteSpace(DeliveryInvoiceNo) ? string.Empty : DeliveryInvoiceNo;
                oPara.Input5 = "Delivery";
                oPara.Input6 = CrossDeviceInfo.Current.Id;
                // In a custom .NET format, "/" stands for the culture's date separator, so the
                // separator can differ from '/'. "hh" and "tt" give a 12-hour clock with an AM/PM
                // marker.
                oPara.Input7 = invoiceDtTime.ToString("dd/MMM/yyyy hh:mm tt");
                // Invoice name and URL are sent as empty strings when GetOrderDetails found no
                // invoice URL.
                oPara.Input8 = InvoiceCopy != null && !string.IsNullOrWhiteSpace(InvoiceCopy.DocName) ? InvoiceCopy.DocName : string.Empty;
                oPara.Input9 = InvoiceCopy != null && !string.IsNullOrWhiteSpace(InvoiceCopy.DocUrl) ? InvoiceCopy.DocUrl : string.Empty;
                oPara.Input10 = action;
                ApiRequest<clsOutput> Result = JsonConvert.DeserializeObject<ApiRequest<clsOutput>>((await WebService.PostData(oPara, GlobalClass.DMSServicePath + "OmniChannel/SaveOmniOrder", false)).response_body);
                if (Result != null)
                {
                    if (Result.success)
                    {
                        // Both branches return the same message, so "Success" and other server
                        // replies both come back as they are.
                        if (Result.message == "Success")
                            strError = Result.message;
                        else
                            strError = Result.message;
                    }
                    else
                        strError = Result.message;
                }
                else
                    strError = "Error while updating order";
            }
            catch (Exception ex)
            {
                strError = ex.Message.ToString();
            }
            return strError;
        }

        #endregion
    }

    /// <summary>
    /// Carries one invoice document. In this file only DocName and DocUrl are set, from the order
    /// header, and sent with the delivery save; the other properties are not read here.
    /// </summary>
    public class InvoiceCopy
    {
        public byte[] DocArray { get; set; }
        public string DocName { get; set; }
        public string DocType { get; set; }
        public string DocUrl { get; set; }
        public string FilePath { get; set; }
    }
}
