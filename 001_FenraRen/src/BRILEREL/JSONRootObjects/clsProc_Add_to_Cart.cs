/*
 * Carries one add-to-cart line and an ALERTMSG text; all ten properties are strings and nothing
 * here computes TOTAL_PT, so QTY "2" at PER_UNIT_PT "50" leaves it unset.
 */
namespace BRILEREL.JSONRootObjects
{
   public class clsProc_Add_to_Cart
    {
        public string REDEMPTION_HDR_ID { get; set; }
        public string REDEMPTION_DTL_ID { get; set; }
        public string ITM_CD { get; set; }
        public string QTY { get; set; }
        public string PER_UNIT_PT { get; set; }
        public string TOTAL_PT { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UP_DT { get; set; }
        public string IP { get; set; }
        public string ALERTMSG { get; set; }
    }
}
