/*
 * Describes one gift catalogue item with no logic of its own; all twenty properties are strings,
 * including points, value, dates and delivery days, so callers must parse them before doing
 * arithmetic or date comparisons.
 */
namespace BRILEREL.JSONRootObjects
{
  public  class clsBRILEREL_gift_master
    {
        public string ITM_CD { get; set; }
        public string ITM_NM { get; set; }
        public string ITM_DESC { get; set; }
        public string GIFT_SPECIFICATIONS { get; set; }
        /// <summary>
        /// Stored as text, so an ordinal sort puts "10" before "9"; parse it to a number before
        /// ordering by it.
        /// </summary>
        public string DISPLAY_SEQ { get; set; }
        public string POINTS { get; set; }
        public string VALUE { get; set; }
        public string ITM_IMG { get; set; }
        public string START_DT { get; set; }
        public string END_DT { get; set; }
        public string EXPECTED_DELIVERY_DAYS { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string STATUS { get; set; }
        public string ITM_TYPE { get; set; }
        public string LAST_UPD_DT { get; set; }
        public string IP { get; set; }
        public string temp_tot { get; set; }
        public string trx_type { get; set; }
        public string TNC { get; set; }
        public string TNCDetails { get; set; }
    }
}
