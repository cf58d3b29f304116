/*
 * Gathers setting data: catalogue categories, a KYC address proof, an invoice copy, the scheme
 * list and a second AddressProof in BRILEREL2Doc. The constructor creates every member except
 * BRILEREL2Doc, which stays null until set, so code reading it must check for null first.
 */
using FenraRen.Views;
using FenraRen.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FenraRen.Models
{
    public class SettingModel
    {
        public ObservableCollection<Catalogue_Category> CatalougeList { get; set; }


        public AddressProof KYCAddressProof { get; set; }
        public InvoiceCopy OmniInvoiceCopy { get; set; }
        public List<NPG_Scheme_Data> NPGSchemeList { get; set; }
        public AddressProof BRILEREL2Doc { get; set; }

        public SettingModel()
        {
            CatalougeList = new ObservableCollection<Catalogue_Category>();
            KYCAddressProof = new AddressProof();
            OmniInvoiceCopy = new InvoiceCopy();
            NPGSchemeList = new List<NPG_Scheme_Data>();
        }
    }
}
