/*
 * Holds a redemption's delivery header as nine strings; REDEMPTION_HDR_ID has the same name and
 * string type as in the cart detail and checkout OTP classes.
 */
namespace BRILEREL.JSONRootObjects
{
   public class clsGet_retailer_cart_hdr
    {
        public string REDEMPTION_HDR_ID { get; set; }
        public string REDEMPTION_DT { get; set; }
        public string ADDRESS1 { get; set; }
        public string CITY { get; set; }
        public string STATE { get; set; }
        public string PINCODE { get; set; }
        public string COUNTRY { get; set; }
        public string CONTACT_PERSON { get; set; }
        public string CONTACT_MOBILE_NO { get; set; }
    }
}
