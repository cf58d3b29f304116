/*
 * Holds one pending redemption row; all seven properties are strings, so TOTAL_PT and
 * ISVALIDFORCANCEL must be parsed or compared as text.
 */
namespace BRILEREL.JSONRootObjects
{
 public   class clsPendingNOC
    {
        public string OBRITIA_RETAILER_CD { get; set; }
        public string RETAILER_CD { get; set; }
        public string RETAILER_NM { get; set; }
        public string REDEMPTION_HDR_ID { get; set; }
        public string REDEMPTION_DT { get; set; }
        public string TOTAL_PT { get; set; }
        public string ISVALIDFORCANCEL { get; set; }
       }
}
