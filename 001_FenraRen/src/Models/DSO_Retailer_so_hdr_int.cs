/*
 * Defines retailer sales-order shapes in two pairs. The first header and detail pair holds dates
 * as DateTime. The V2 pair carries the same dates as strings. DSO_Retailer_so_join_V2 bundles one
 * V2 header with a list of V2 detail lines. Both levels carry a So_Hdr_id field. V2 also adds
 * Address on the header and sales_value on each line.
 */
using System;
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class DSO_Retailer_so_hdr_int
    {
        /// <summary>
        /// So_Hdr_id, Party_number, Ship_to and Br_cd are doubles, so they hold whole numbers
        /// exactly only within a double's integer precision.
        /// </summary>
        public double So_Hdr_id { get; set; }

        public double Party_number { get; set; }
        public string Cust_cd { get; set; }
        public double Ship_to { get; set; }
        public double Br_cd { get; set; }
        public string Retailer_cd { get; set; }
        public string Ord_no { get; set; }
        public DateTime Ord_dt { get; set; }
        public string Latitude { get; set; }
        public string Logitude { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Ord_Amt and NoOfItems are strings, so totals or counts must be parsed before any
        /// arithmetic.
        /// </summary>
        public string Ord_Amt { get; set; }

        public string NoOfItems { get; set; }


        public DateTime Last_upd_dt { get; set; }
        public string Last_upd_by { get; set; }
        public string Ip { get; set; }
        public string Order_Type { get; set; }

        /// <summary>
        /// Channel_Type is the header's only int field and reads 0 when never set.
        /// </summary>
        public int Channel_Type { get; set; }
    
    }

    /// <summary>
    /// One ordered item. Ord_Qty, Cancelled_qty and Shipped_qty are stored separately, and none is
    /// computed from the others in this class.
    /// </summary>
    public class DSO_Retailer_so_dtl_int
    {
        public double So_Hdr_id { get; set; }
        public string Itm_cd { get; set; }
        public double Ord_Qty { get; set; }
        public double Cancelled_qty { get; set; }
        public double Shipped_qty { get; set; }
        public double rate { get; set; }
        public DateTime Last_upd_dt { get; set; }
        public string Last_upd_by { get; set; }
        public string Ip { get; set; }
        public string dvsn_cd { get; set; }
        public string Itm_nm { get; set; }

    }

    /// <summary>
    /// Detail_List is not created here, so it stays null until a caller assigns it.
    /// </summary>
    public class DSO_Retailer_so_join_V2
    {
        public DSO_Retailer_so_hdr_int_V2 Header_data { get; set; }
        public List<DSO_Retailer_so_dtl_int_V2> Detail_List { get; set; }
    }

    public class DSO_Retailer_so_hdr_int_V2
    {
        public double So_Hdr_id { get; set; }

        public double Party_number { get; set; }
        public string Cust_cd { get; set; }
        public double Ship_to { get; set; }
        public double Br_cd { get; set; }
        public string Retailer_cd { get; set; }
        public string Ord_no { get; set; }
        /// <summary>
        /// Unlike the first header, Ord_dt and Last_upd_dt are strings here, so their format is
        /// whatever the producer wrote.
        /// </summary>
        public string Ord_dt { get; set; }
        public string Latitude { get; set; }
        public string Logitude { get; set; }
        public string Status { get; set; }
        public string Ord_Amt { get; set; }

        public string NoOfItems { get; set; }


        public string Last_upd_dt { get; set; }
        public string Last_upd_by { get; set; }
        public string Ip { get; set; }
        public string Order_Type { get; set; }

        public int Channel_Type { get; set; }

        /// <summary>
        /// Address exists only on the V2 header.
        /// </summary>
        public string Address { get; set; }
        

    }

    public class DSO_Retailer_so_dtl_int_V2
    {
        public double So_Hdr_id { get; set; }
        public string Itm_cd { get; set; }
        public double Ord_Qty { get; set; }
        public double Cancelled_qty { get; set; }
        public double Shipped_qty { get; set; }
        public double rate { get; set; }
        public string Last_upd_dt { get; set; }
        public string Last_upd_by { get; set; }
        public string Ip { get; set; }
        public string dvsn_cd { get; set; }
        public string Itm_nm { get; set; }

        /// <summary>
        /// sales_value is a stored field. This class does not compute it from Ord_Qty and rate.
        /// </summary>
        public double sales_value { get; set; }

    }
}
