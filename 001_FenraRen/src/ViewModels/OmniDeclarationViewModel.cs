/*
 * Supplies the text and options for an omni-channel enrollment declaration screen.
 * GetGSTSchemeList fills Declaration, Terms and Undertaking with fixed text and fills
 * GSTSchemeList with three GST choices. GSTScheme, GST_Number and IsAccepted hold what the screen
 * sets. Loading and saving the declaration both go through clsCommonDA. SaveOmniDeclarationData
 * takes no arguments, so no values from this view model are passed to it here.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class OmniDeclarationViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// A plain List, so only replacing the whole list raises a notification. Adding to or
        /// removing from it would not update bindings.
        /// </summary>
        private List<FilterListData> _gstSchemeList;
        public List<FilterListData> GSTSchemeList
        {
            get { return _gstSchemeList; }
            set
            {
                _gstSchemeList = value;
                OnPropertyChanged("GSTSchemeList");
            }
        }

        /// <summary>
        /// Holds the chosen GST option. No code in this class sets it.
        /// </summary>
        private FilterListData _gstScheme;
        public FilterListData GSTScheme
        {
            get { return _gstScheme; }
            set
            {
                _gstScheme = value;
                OnPropertyChanged("GSTScheme");
            }
        }

        /// <summary>
        /// Entered GST number. No format or length check happens in this class.
        /// </summary>
        private string _gST_Number;
        public string GST_Number
        {
            get { return _gST_Number; }
            set
            {
                _gST_Number = value;
                OnPropertyChanged("GST_Number");
            }
        }

        /// <summary>
        /// Acceptance flag set by the screen. SaveOmniDeclarationData does not read it.
        /// </summary>
        private bool _isAccepted;
        public bool IsAccepted
        {
            get { return _isAccepted; }
            set
            {
                _isAccepted = value;
                OnPropertyChanged("IsAccepted");
            }
        }

        /// <summary>
        /// Enrollment declaration paragraphs. Only GetGSTSchemeList assigns them, and they are the
        /// only text that depends on retailer data.
        /// </summary>
        private string _declaration;
        public string Declaration
        {
            get { return _declaration; }
            set
            {
                _declaration = value;
                OnPropertyChanged("Declaration");
            }
        }

        /// <summary>
        /// Numbered terms clauses, assigned only by GetGSTSchemeList.
        /// </summary>
        private string _terms;
        public string Terms
        {
            get { return _terms; }
            set
            {
                _terms = value;
                OnPropertyChanged("Terms");
            }
        }

        /// <summary>
        /// Numbered undertaking clauses, assigned only by GetGSTSchemeList.
        /// </summary>
        private string _undertaking;
        public string Undertaking
        {
            get { return _undertaking; }
            set
            {
                _undertaking = value;
                OnPropertyChanged("Undertaking");
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Despite its name, this sets all three text properties as well as the GST list, so it
        /// must run before the screen can show any of them. The Declaration text embeds
        /// GlobalClass.Retailer_Enrollment_data.BR_CD. There is no try/catch, so a null
        /// Retailer_Enrollment_data throws to the caller before anything is assigned.
        /// </summary>
        public void GetGSTSchemeList()
        {
            //Set Declaration      
            Declaration =
              "I, hereby submit this application for my enrollment in the Obritia Omni Channel - Channel Partner scheme for Obritia Electricals Limited (“XEL”) at " + GlobalClass.Retailer_Enrollment_data.BR_CD + " \n\n" +
              "The Obritia Omni Channel – Channel Partner Scheme (“Scheme”) scheme introduced by Obritia Electricals Limited (“XEL”) enables the enrolled Retailers to execute online orders placed on shop.bajajelectricals.example and https://www.westbrookhome.example/ \n\n" +
              "I have read all the applicable terms and conditions in relation to Obritia Omni Channel – Channel Partner scheme and the requirement for Retailers to deliver products for orders placed online by customers. I hereby agree and undertake that all the terms and conditions are acceptable to me. \n\n" +
              "This document lays out all the timelines, action items, and specifics of the service being provided \n\n" +
              "Terms and condition document also explains the current offer / plans(and upcoming offers) related to the service \n\n" +
              "As this is treated as a legitimate document that is valid in the court of Law, the terms and conditions deed has to be detailed, definite, and authentic.It must also be written in easy - to - understand language.Here is a template for you to download.";

            // One string of numbered clauses separated by blank lines ("\n\n"). Sub-items sit on
            // single line breaks with tab or space indents, so the layout depends on the label
            // showing line breaks and tabs as they are. Clause 12 carries an extra "(i)" paragraph
            // before clause 13.
            Terms =
              "1. In the event that an Order is forwarded by the Distributor and accepted by the Retailer, the Retailer shall deliver the product to the customer within 48 hours from the time of acceptance of the order (at no extra charge to the consumer).  Further, the retailers shall ensure that the Order executed by them constitute authentic/ genuine products and are trustworthy in observing service standards. \n\n" +

              "2. In case \n" +
              "   (a) any manufacturing defect is identified; \n" +
              "   (b) the customer wishes to replace the product within 10 days of receipt of the product, the Retailer should ensure that the product is replaced without any additional charges. To initiate replacement of the Product, the customer shall call on the designated customer care number of XEL and XEL shall certify that the Product can be replaced. Only after such certification by XEL, the Distributor will replace the Product. \n\n" +

              "3.\tThe Retailer shall ensure that no damage is caused to the product being delivered to the customer during transit. All expenses incurred in the delivery of the products/transit shall be borne by the Retailer. The Retailer shall ensure to comply with directives issued by the appropriate authorities while executing deliveries. \n\n" +

              "4.\tIn case payment for the Product has already been received by XEL for a Product which has been supplied by the Retailer, the Distributor shall ensure a credit note is issued to the such retailer after receiving of  proof of delivery . \n\n" +

              "5.\tThe customer would receive a one-time password at the time of receiving of the Product which needs to be shared with the delivery associate of the Retailer. The delivery associate shall feed in the one-time password into the system and once XEL is able to confirm the successful delivery of the Product to the customer by verifying the one-time password, XEL shall initiate the process to credit an amount equivalent to the net amount of the invoice (after making necessary deduction as set out hereunder) to the Distributor. Upon receipt of payment from XEL, Distributor shall either issue a credit note of the requisite amount or make payment to the Retailer for the dispatch of the Product. Proof of delivery (i.e. satisfactory verification of the one-time password) is an essential condition to claim reimbursement. The process of reimbursement shall commence within 72 working hours from the time the receipt of proof of delivery by XEL. \n\n" +

              "6.\tThe Retailer shall issue standard tax compliant invoices  to the customers as prescribed under applicable law. \n\n" +

              "7.\tThe Retailer shall provide separate series of invoice numbers for online orders received via XEL online portal. The details of all invoices raised against delivery of products undertaken by the Retailer should be disclosed in GSTR1 which shall be made available on the XEL online portal. \n\n" +

              "8. The Retailer shall disclose all invoices/credit notes raised by it through XEL online portal as prescribed under applicable laws. Retailer must ensure to deposit the GST amount (i.e. amount collected from customers while making delivery against orders received from XEL online portal) within the prescribed time period as specified under law. \n\n" +

              "9.\tAll reimbursements shall be made to the Retailer after making the following deductions: \n" +
              "   a.\t2% (two percent) as payment gateway charges. \n" +
              "   b.\ttax at source (TDS) on the net value of invoice as per the provisions under the Income Tax Act, 1961, before payment of credit note. \n" +
              "   c.\tcollect tax at source (TCS) on a on net of invoice as per the provision of the Goods and Services Tax Act and the rules made thereunder, before payment of the credit note. \n\n" +

              "10. XEL solely reserves the right to cancel or transfer the assignment of online orders in the event of any deviation from the process specified above. XEL also reserves the right to terminate this arrangement at any time that they deem fit, at their own sole discretion. \n\n" +

              "11. XEL solely reserves the right to change, modify, reinstate, amend or delete any terms and conditions or/and undertaking with respect to Scheme, without prior notice, at any time and in its sole discretion. \n\n" +

              "12. Customer information / details provided to the Retailer must strictly be kept confidential at all times by the Retailer.The information/ details cannot be used for any purpose other than rendering delivery services and to sell or promote any product or service of XEL. \n\n" +
              "(i) The Retailer shall comply with all applicable COVID-19 guidelines imposed by the Centre/State/Municipal authorities with respect to delivery of products. \n\n" +

              "13. These terms and conditions and undertaking shall be governed by the laws of India and shall be subject to the jurisdiction of the courts situated in Mumbai. \n\n" +

              "14. The Retailer agrees to adhere to the terms of the undertaking provided in the overleaf and duly signed by it.";

            // Seventeen numbered clauses in the same blank-line format. Unlike Declaration,
            // nothing in this text depends on runtime data.
            Undertaking =
              "1. I declare that the information given in this application, and the documents submitted with this application are true, complete and correct to the best of my knowledge and belief, and I have not withheld any information. In any event that the aforementioned information / documents are found to be false / untrue / incorrect, my application shall be rejected immediately. \n\n" +

              "2.\tI undertake to abide by the terms and conditions as detailed in the application form. \n\n" +

              "3.\tI declare that I am competent to contract under the provisions of the Indian Contract Act, 1872. \n\n" +

              "4.\tI declare that there are no bankruptcy or criminal proceedings pending against me. \n\n" +

              "5.\tI understand and agree that I am neither an employee nor a partner of XEL. \n\n" +

              "6. I shall not be empowered to bind XEL, or contract on behalf of XEL, or create any obligations to be performed by XEL, by virtue of making this application. \n\n" +

              "7.\tI hereby authorize XEL to share my information within XEL and its associated entities. \n\n" +

              "8.\tI undertake to not engage in adverse publicity or any negative actions intentionally in any form or manner be it verbal or written, that shall damage the reputation of either XEL, Westbrook Home or Ironleaf brands. \n\n" +

              "9.\tI undertake to not use any promotional / marketing material, than as is authorized by XEL. I further undertake to not use any trademark, logo, or design owned or used by XEL, than as is expressly permitted by XEL. \n\n" +

              "10. I undertake to not use the customer’s personal details and other sensitive information to sell or promote any product or service other than Consumer Products of XEL’s, Westbrook Home Range and Ironleaf and maintain complete confidentiality of such information at all times. \n\n" +

              "11. I undertake to make best efforts to ensure that there shall be no unauthorized use of the customer’s personal details and other sensitive information. \n\n" +

              "12. I under take that I shall comply with all applicable laws, rules, regulations that affect the delivery of Products, under the terms and conditions. \n\n" +

              "13. I undertake that I shall comply with all central, state and local government guidelines imposed in view of spread of COVID- 19 pandemic. \n\n" +

              "14. I undertake that these terms and conditions and undertaking shall be governed by the laws of India and shall be subject to the jurisdiction of the courts situated at Mumbai. \n\n" +

              "15. I shall not assign my obligations under these terms and conditions to any other person. \n\n" +

              "16. I shall not use deceptive, misleading or unfair trade practices in conducting the business. \n\n" +

              "17. I undertake to perform my obligations as a Retailer, as per the terms and conditions provided by the Distributor from time to time, and only through the mechanism and manner provided by the Distributor. ";

            // Text holds the code and Value holds the label, for example choosing "Composite"
            // gives Text "2". The whole list is rebuilt on every call, so an earlier GSTScheme
            // selection no longer refers to an item in the new list.
            GSTSchemeList = new List<FilterListData>
            {
                new FilterListData{Text = "1", Value = "GST Compliant"},
                new FilterListData{Text = "2", Value = "Composite"},
                new FilterListData{Text = "3", Value = "No GST"},

            };
        }
        /// <summary>
        /// Starts as an empty object and is not assigned anywhere in this class.
        /// </summary>
        public clsOmni_Order_Detail_Join OrderDetailsJoin = new clsOmni_Order_Detail_Join();
        /// <summary>
        /// Starts as an empty string and no method in this class assigns it.
        /// </summary>
        public string DBOTP = string.Empty;

        /// <summary>
        /// Returns the stored declaration or KYC data as the data layer gives it. With no
        /// try/catch, failures reach the caller.
        /// </summary>
        public async Task<clsKYC_Details> GetDeclarationData()
        {
            return await new clsCommonDA().Get_BRILEREL_Omni_Declaration();
        }

        /// <summary>
        /// Returns the data layer's string result as is. Because it takes no arguments, GSTScheme,
        /// GST_Number and IsAccepted are not handed over from here.
        /// </summary>
        public async Task<string> SaveOmniDeclarationData()
        {
            return await new clsCommonDA().SaveOmniDeclarationData();
        }
        #endregion
    }
}
