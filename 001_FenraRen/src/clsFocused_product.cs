/*
 * Record of a focused product for a retailer and beat, with minimum order quantity, rate, MRP and
 * a video link.
 */
using System;

namespace FenraRen
{
    public class clsFocused_product
    {
        public string Beat_id { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Minimum_ord_qty { get; set; }
        public double Rate { get; set; }
        /// <summary>
        /// The last-sync time is typed as DateTime here, unlike the string in the V2 record.
        /// </summary>
        public DateTime Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public string Retailer_cd { get; set; }
        public string Video_URL { get; set; }

        public clsFocused_product()
        {

        }
    }
}
