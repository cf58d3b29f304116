/*
 * Holds per-retailer, per-item order history: total ordered quantity, order frequency, current
 * stock, rate and MRP. Rows are labelled by division and product group text. The V2 form matches
 * field for field, except Lst_sync_dt, which is a string instead of a DateTime.
 */
using System;

namespace FenraRen.Models
{
    public class DSO_retailer_trend
    {
        public string Retailer_cd { get; set; }
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }

        public double Total_Ord_qty { get; set; }

        /// <summary>
        /// Frequncy is a double, like the quantity, stock and price fields around it.
        /// </summary>
        public double Frequncy { get; set; }

        public double Cur_stk { get; set; }

        public double Rate { get; set; }

        public DateTime Lst_sync_dt { get; set; }


        public double MRP { get; set; }
        public string Category_Id { get; set; }


    }

    public class DSO_retailer_trend_V2
    {
        public string Retailer_cd { get; set; }
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }

        public double Total_Ord_qty { get; set; }

        public double Frequncy { get; set; }

        public double Cur_stk { get; set; }

        public double Rate { get; set; }

        public string Lst_sync_dt { get; set; }


        public double MRP { get; set; }
        public string Category_Id { get; set; }


    }
}
