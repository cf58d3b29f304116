/*
 * Carries the same fields as clsFocused_product, but holds Lst_sync_dt as a string.
 */
namespace FenraRen
{
    public class clsFocused_product_V2
    {
        public string Beat_id { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Minimum_ord_qty { get; set; }
        public double Rate { get; set; }
        /// <summary>
        /// The sync time stays as unparsed text, so callers must convert it before comparing dates.
        /// </summary>
        public string Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public string Retailer_cd { get; set; }
        public string Video_URL { get; set; }

        public clsFocused_product_V2()
        {

        }
    }
}
