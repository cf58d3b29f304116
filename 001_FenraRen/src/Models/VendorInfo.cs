/*
 * Pairs an item's name, division, type and product-group codes with a list of vendor strings,
 * which stays null until assigned.
 */
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class VendorInfo
    {
        public List<string> VendorList { get; set; }
       
        public string Itm_Nm { get; set; }
        public string dvsn_cd { get; set; }
        public string itm_type { get; set; }
        public string pg_cd { get; set; }
    }
}
