/*
 * Holds one line of a retailer's redemption cart; apart from ShowOneTime, every property is a
 * string, so QTY, PER_UNIT_PT and TOTAL_PT need parsing for any arithmetic.
 */
namespace BRILEREL.JSONRootObjects
{
  public  class clsGet_retailer_cart_dtls
    {
        public string REDEMPTION_HDR_ID { get; set; }
        /// <summary>
        /// set or get REDEMPTION_DTL_ID
        /// </summary>
        public string REDEMPTION_DTL_ID { get; set; }
        public string ITM_CD { get; set; }
        public string QTY { get; set; }
        public string PER_UNIT_PT { get; set; }
        /// <summary>
        /// set or get TOTAL_PT
        /// </summary>
        public string TOTAL_PT { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UP_DT { get; set; }
        public string IP { get; set; }
        /// <summary>
        /// set or get ITM_NM
        /// </summary>
        public string ITM_NM { get; set; }
        public string ITM_DESC { get; set; }
        public string ITM_IMG { get; set; }
        public string IsOneTimeGift { get; set; }
        /// <summary>
        /// Defaults to false and is not derived from IsOneTimeGift here; whoever fills the object
        /// must set both.
        /// </summary>
        public bool ShowOneTime { get; set; }
        public string ITM_TYPE { get; set; }
    }
}
