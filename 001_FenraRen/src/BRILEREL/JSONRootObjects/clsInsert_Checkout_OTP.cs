/*
 * Holds one checkout OTP record; every property, including OTP, CREATION_DT and STATUS, is a
 * string, so leading zeros in OTP are kept.
 */
namespace BRILEREL.JSONRootObjects
{
 public   class clsInsert_Checkout_OTP
    {
        public string SR_NO { get; set; }
        public string REDEMPTION_HDR_ID { get; set; }
        public string MOBILE_NO { get; set; }
        public string OTP { get; set; }

        public string CREATION_DT { get; set; }
        public string STATUS { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UP_DT { get; set; }
        public string IP { get; set; }
    }
}
