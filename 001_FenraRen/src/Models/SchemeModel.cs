/*
 * A scheme cycle summary: range, frequency and total quantity achieved, and the SKU list behind
 * them. Each SKUModel row gives an item's quantity, range and points as strings.
 */
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class SchemeModel
    {
        public string scheme_id{ get; set; }
        public string scheme_name { get; set; }
        public string cycle_id { get; set; }
        public string start_cycle_dt { get; set; }
        public string end_cycle_dt { get; set; }
        /// <summary>
        /// current_cycle_applicable and current_cycle_id are separate fields from cycle_id and its
        /// start and end dates.
        /// </summary>
        public string current_cycle_applicable { get; set; }
        public string range_achieved { get; set; }
        public string frequency_achieved { get; set; }
        public string total_qty_sold { get; set; }
        public string current_cycle_id { get; set; }
        /// <summary>
        /// sku_list is not created here, so it stays null until assigned.
        /// </summary>
        public List<SKUModel> sku_list { get; set; }
    }
    public class SKUModel
    {
        public string itm_cd { get; set; }
        public string itm_nm { get; set; }
        public string qty { get; set; }
        public string range { get; set; }
        public string point { get; set; }
    }
}
