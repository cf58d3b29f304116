/*
 * Holds a retailer's personal and tax profile with no logic; all twenty-two properties are
 * strings, so Birth_dt and ANNIVERSARY_DT carry no enforced format, and longitudinal and LATITUDE
 * must be parsed before any numeric use.
 */
namespace BRILEREL.JSONRootObjects
{
   public class clsRetailerProfilePersonalInfo
    {
        public string obritia_retailer_cd { get; set; }
        public string Retailer_nm { get; set; }
        public string longitudinal { get; set; }
        public string LATITUDE { get; set; }
        public string email { get; set; }
        public string MOBILE { get; set; }
        public string Birth_dt { get; set; }

        public string ANNIVERSARY_DT { get; set; }
        public string Address { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string Vat_tin_Number { get; set; }
      
        public string PAN { get; set; }
      
        /// <summary>
        /// Kept as text, so any leading zeros in the number are preserved.
        /// </summary>
        public string Adhar_no { get; set; }

        public string GST_No { get; set; }
        public string Contact_person { get; set; }
        public string Contact_no { get; set; }
        public string Alt_person_nm { get; set; }
        public string Alt_contact_no { get; set; }
        
        public string Retailer_typ { get; set; }
        public string passwd { get; set; }
        public string STATE { get; set; }

    }
}
