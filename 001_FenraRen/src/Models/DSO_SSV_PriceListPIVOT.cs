/*
 * Describes one price-list row per distributor and SKU, with a separate rate for rural, urban,
 * city, hill and default areas. The V2 form matches field for field, except that Lst_Updt_Date is
 * a string rather than a DateTime.
 */
using System;

namespace FenraRen.Models
{
    public class DSO_SSV_PriceListPIVOT
    {
        public string Distributer_Code { get; set; }
        public string Distributer_Name { get; set; }
        public string Price_List_Name { get; set; }
        public DateTime Lst_Updt_Date { get; set; }
        public string SKU_Code { get; set; }
        /// <summary>
        /// Each area rate is its own double. Nothing here falls back to DefaultRate when another
        /// rate is zero.
        /// </summary>
        public double RuralRate { get; set; }
        public double UrbanRate { get; set; }
        public double CityRate { get; set; }
        public double DefaultRate { get; set; }
        public string status_flg { get; set; }
        /// <summary>
        /// sync_seqid is a double in both forms, not an integer.
        /// </summary>
        public double sync_seqid { get; set; }
        public double HillRate { get; set; }
    }

    public class DSO_SSV_PriceListPIVOT_V2
    {
        public string Distributer_Code { get; set; }
        public string Distributer_Name { get; set; }
        public string Price_List_Name { get; set; }
        public string Lst_Updt_Date { get; set; }
        public string SKU_Code { get; set; }
        public double RuralRate { get; set; }
        public double UrbanRate { get; set; }
        public double CityRate { get; set; }
        public double DefaultRate { get; set; }
        public string status_flg { get; set; }
        public double sync_seqid { get; set; }
        public double HillRate { get; set; }
    }
}
