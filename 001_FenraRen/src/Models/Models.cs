/*
 * Declares plain data classes with public auto-properties for items, stock, beat and retailer
 * trends, KYC addresses, market-mapping photos, orders and their OTPs, schemes, QR scans,
 * quarterly targets and ledger data. Only two members compute anything: clsQRInfo.PRODUCT_Name and
 * DSO_Category.ImageCheckBox. The join classes gather a header object and several lists into one
 * instance, so a single object can carry a combined result. Their list properties start out null,
 * not empty. Paired V2 classes hold the same data but keep dates as strings where the earlier
 * classes use DateTime.
 */
using System;
using System.Collections.Generic;

namespace FenraRen.Models
{
    /// <summary>
    /// One item row tied to both a beat and a retailer. Quantities and prices are doubles, while
    /// the sync date and the IsBilled flag are plain text with no conversion or checking here.
    /// </summary>
    public class DSO_focused_product_V2
    {
        public string Beat_id { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Minimum_ord_qty { get; set; }
        public double Rate { get; set; }
        public string Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public string VideoURL { get; set; }
        public string Retailer_cd { get; set; }
        public string IsBilled { get; set; }
        public string Category { get; set; }

    }
    /// <summary>
    /// Item master row that carries three separate rates (RurbanRate, UrbanRate, HillRate) next to
    /// MRP. Nothing in this class picks which rate applies. sync_Seqid is a double, so a sequence
    /// number above 2^53 cannot be held exactly.
    /// </summary>
    public class clsDSO_ITEM_MASTER_V2
    {
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Qty { get; set; }
        public double RurbanRate { get; set; }
        public double UrbanRate { get; set; }
        public string Stock_refresh_dt { get; set; }
        public string Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public double sync_Seqid { get; set; }
        public string status_flg { get; set; }
        public string FocusProduct { get; set; }
        public double HillRate { get; set; }
    }
    /// <summary>
    /// Pairs an item's ordered quantity Ord_Qty with its Minimum_ord_qty. The class does not
    /// enforce that Ord_Qty reaches the minimum. Its rate property is lower-case, where
    /// DSO_focused_product_V2 names the same kind of value Rate.
    /// </summary>
    public class focusedjoinlist
    {
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Ord_Qty { get; set; }
        public double Minimum_ord_qty { get; set; }
        public double rate { get; set; }
        public double MRP { get; set; }
        public string VideoURL { get; set; }
        public string Retailer_cd { get; set; }
        public string IsBilled { get; set; }
        public string Category { get; set; }

    }
    /// <summary>
    /// Links a retailer code, an item code and a category id, all held as text.
    /// </summary>
    public class clsDSO_ITEM_Retailer_trend
    {
        public string Retailer_cd { get; set; }
        public string Itm_cd { get; set; }
        public string Category_Id { get; set; }
    }
    /// <summary>
    /// One OTP record keyed to a mobile number. CONFIRMED and LAST_UP_DT are strings, and no expiry
    /// or confirmation logic lives here.
    /// </summary>
    public class clsForgetPw
    {
        public string SR_NO { get; set; }
        public string MOBILE_NO { get; set; }
        public string OTP { get; set; }
        public string CONFIRMED { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UP_DT { get; set; }
        public string IP { get; set; }

    }
    /// <summary>
    /// Price list entry in which RLP and MRP are strings, unlike the double MRP in the item and
    /// stock classes. Arithmetic on them needs a conversion first.
    /// </summary>
    public class clsItemPricelist
    {
        public string PRICE_LST_NM { get; set; }
        public string itm_nm { get; set; }
        public string RLP { get; set; }
        public string MRP { get; set; }
        public string cust_Cd { get; set; }
        public string RREP_ROLLOUT_DATE { get; set; }
    }
    /// <summary>
    /// Address and identity record for a retailer. City, state and area appear both as names and as
    /// ids (CITY/CITY_ID, STATE/STATE_ID, AREA_NM/AREA_ID), and nothing here keeps each pair
    /// consistent. LATITUDE and LONGITUDE are strings, not numbers.
    /// </summary>
    public class clsKYC_Details
    {
        public string KYC_HDR_ID { get; set; }
        public string OBRITIA_RETAILER_CD { get; set; }
        public string RETAILER_CD { get; set; }
        public string CUST_CD { get; set; }
        public string BR_CD { get; set; }
        public string ADDRESS1 { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string CITY { get; set; }
        public string STATE { get; set; }
        public string PINCODE { get; set; }
        public string CITY_ID { get; set; }
        public string STATE_ID { get; set; }
        public string AREA_ID { get; set; }
        public string AREA_NM { get; set; }
        public string COUNTRY { get; set; }
        public string CONTACT_PERSON { get; set; }
        public string CONTACT_MOBILE_NO { get; set; }
        public string SHOP_URL { get; set; }
        public string SHOP_NAME { get; set; }
        public string LATITUDE { get; set; }
        public string LONGITUDE { get; set; }
        public string IP { get; set; }
        public string UPLOADED_DOC_ID { get; set; }
        public string UPLOADED_DOC_TYPE { get; set; }
        public string UPLOADED_DOC_URL { get; set; }
        public string STATUS { get; set; }
        public string WHATSAPP_NO { get; set; }
        public string EMAIL { get; set; }
        public string BIRTH_DT { get; set; }
        public string MOTHER_SPOUSE_NM { get; set; }
        public string PAN { get; set; }
        public string GST { get; set; }

    }
    /// <summary>
    /// Bundles one clsKYC_Details with four lists, all of the same clsCityStatePincode type, for
    /// state, city, area and pincode choices. Each list is null until assigned.
    /// </summary>
    public class cls_KYC_Join
    {
        public clsKYC_Details Address_Data { get; set; }
        public List<clsCityStatePincode> State_List { get; set; }
        public List<clsCityStatePincode> City_List { get; set; }
        public List<clsCityStatePincode> Area_List { get; set; }
        public List<clsCityStatePincode> Pincode_List { get; set; }
    }
    /// <summary>
    /// One shop photo for a retailer, with the image URL and the coordinates as text.
    /// </summary>
    public class clsMarket_Mapping_Shop_Data
    {
        public string RETAILER_CD { get; set; }
        public string PHOTO_ID { get; set; }
        public string IMG_URL { get; set; }
        public string LATITUDE { get; set; }
        public string LONGITUDE { get; set; }
    }
    /// <summary>
    /// One retailer-to-category link. Several instances can share a RETAILER_CD.
    /// </summary>
    public class clsMarket_Mapping_Category_Data
    {
        public string RETAILER_CD { get; set; }
        public string CATEGORY_ID { get; set; }
    }
    /// <summary>
    /// Combines one shop record with its category links. Category_List starts null, so readers must
    /// check before iterating.
    /// </summary>
    public class clsMarket_Mapping_Join
    {
        public clsMarket_Mapping_Shop_Data Shop_Data { get; set; }
        public List<clsMarket_Mapping_Category_Data> Category_List { get; set; }
    }
    /// <summary>
    /// Order header in which every field is a string, including order_amt, order_dt and invoice_dt.
    /// The address appears both split (consumer_address, consumer_address2, consumer_address3,
    /// state, city, pincode) and as full_address, and the class does not build one from the other.
    /// </summary>
    public class clsBRILERELOmni_Order_hdr
    {
        public string order_number { get; set; }
        public string order_dt { get; set; }
        public string order_type { get; set; }
        public string order_status { get; set; }
        public string consumer_id { get; set; }
        public string consumer_nm { get; set; }
        public string mobile_number { get; set; }
        public string consumer_email { get; set; }
        public string consumer_address { get; set; }
        public string consumer_address2 { get; set; }
        public string consumer_address3 { get; set; }
        public string state { get; set; }
        public string city { get; set; }
        public string pincode { get; set; }
        public string created_by { get; set; }
        public string last_upd_by { get; set; }
        public string ip { get; set; }
        public string order_amt { get; set; }
        public string full_address { get; set; }
        public string gstn_number { get; set; }
        public string company_name { get; set; }
        public string invoice_no { get; set; }
        public string invoice_dt { get; set; }
        public string invoice_doc_url { get; set; }
        public string invoice_doc_name { get; set; }

    }
    /// <summary>
    /// One order line in which qty, rate, tax and totals are all text. Nothing here checks that
    /// total_price_incl_tax equals total_price_exlud_tax plus tax_amt, or that a total equals qty
    /// times rate.
    /// </summary>
    public class clsBRILERELOmni_order_dtl
    {
        public string itm_cd { get; set; }
        public string qty { get; set; }
        public string rate { get; set; }
        public string tax_percent { get; set; }
        public string tax_amt { get; set; }
        public string total_price_exlud_tax { get; set; }
        public string total_price_incl_tax { get; set; }
        public string created_by { get; set; }
        public string last_upd_by { get; set; }

        /// <summary>
        /// A third total, kept apart from the tax-exclusive and tax-inclusive ones and set
        /// independently of them.
        /// </summary>
        public string total_price { get; set; }

        /// <summary>
        /// Stock figure carried on the order line itself, as text.
        /// </summary>
        public string curr_stock { get; set; }
    }
    /// <summary>
    /// One SLA entry per order id and SLA type, with its date and status as strings.
    /// </summary>
    public class clsOmni_order_SLA
    {
        public string Order_id { get; set; }
        public string SLA_id { get; set; }
        public string SLA_type_id { get; set; }
        public string SLA_Dt { get; set; }
        public string Status { get; set; }
    }
    /// <summary>
    /// Row for an order list view. RemainingTime is a string, and nothing in this class derives it
    /// from SLA_Date.
    /// </summary>
    public class clsOmni_Order_List_Model
    {
        public string Order_number { get; set; }
        public string Order_Dt { get; set; }
        public string Order_Amt { get; set; }
        public string Delivery_Pincode { get; set; }
        public string Area { get; set; }
        public string Status { get; set; }
        public string SLA_Date { get; set; }
        public string RemainingTime { get; set; }
        public string Order_Status { get; set; }
        public string Gstn_Number { get; set; }
    }
    /// <summary>
    /// OTP attached to an order and to a customer and branch code pair.
    /// </summary>
    public class clsOmni_Order_Otp
    {
        public string Order_Number { get; set; }
        public string Cust_cd { get; set; }
        public string Br_cd { get; set; }
        public string OTP { get; set; }
    }
    /// <summary>
    /// Gathers everything for one order: the header, the detail lines, the OTP record and the
    /// retailer data. Order_Dtl starts null.
    /// </summary>
    public class clsOmni_Order_Detail_Join
    {
        public clsBRILERELOmni_Order_hdr Order_Hdr { get; set; }
        public List<clsBRILERELOmni_order_dtl> Order_Dtl { get; set; }
        public clsOmni_Order_Otp OTP_Details { get; set; }
        public clsBRILEREL_Cust_Data Retailer_Details { get; set; }
    }
    /// <summary>
    /// Generic pair of string results, with no fixed meaning set by this class.
    /// </summary>
    public class clsOutput
    {
        public string Output1 { get; set; }
        public string Output2 { get; set; }
    }
    /// <summary>
    /// Holds a single message string.
    /// </summary>
    public class clsPANCard_Details
    {
        public string msg { get; set; }
    }
    /// <summary>
    /// Links a GSTIN, a PAN and the PAN holder name to a retailer code, with a text STATUS.
    /// </summary>
    public class clsPanGSTN
    {
        public string GSTIN { get; set; }
        public string PAN { get; set; }
        public string PAN_HOLDER { get; set; }
        public string Retailer_cd { get; set; }
        public string STATUS { get; set; }
    }
    /// <summary>
    /// Item and manufacturing details read for one QR code. All fields are text.
    /// </summary>
    public class clsQRInfo
    {
        public string QR_CD { get; set; }
        public string MFG_NO { get; set; }
        public string MFG_YYMM { get; set; }
        public string ITM_CD { get; set; }
        public string ITM_NM { get; set; }
        public string PG_CD { get; set; }
        public string PRODUCT_TYPE { get; set; }
        public string DVSN_CD { get; set; }
        public string VEDOR_CODE { get; set; }
        public string SERIAL_NUMBER { get; set; }
        public string PRODUCT_ISSUE { get; set; }
        /// <summary>
        /// Images for the product. The list is null unless set.
        /// </summary>
        public List<ProductImage> Pr_Image { get; set; }

        /// <summary>
        /// Built fresh on every read from ITM_NM and ITM_CD. For example, ITM_NM "Fan" and ITM_CD
        /// "F100" give "Fan (F100)". A null part concatenates as empty, so a null ITM_NM gives "
        /// (F100)" and both null give " ()".
        /// </summary>
        public string PRODUCT_Name => ITM_NM + " (" + ITM_CD + ")";
    }
    /// <summary>
    /// One image of a product. ImageTypeID is a byte, so type ids range from 0 to 255, and
    /// ImageData holds the image as a string.
    /// </summary>
    public class ProductImage
    {
        public byte ImageTypeID { get; set; }
        public string ImageData { get; set; }
    }
    
    /// <summary>
    /// Scanned item line. Quantity and point values are strings, and totbasepoint is not computed
    /// here from basepoint and QTY.
    /// </summary>
    public class clsQRItemDtl
    {
        public string QRCODE { get; set; }
        public string ItemID { get; set; }
        public string ItemNM { get; set; }
        public string QTY { get; set; }
        public string salepoint { get; set; }
        public string basepoint { get; set; }
        public string totbasepoint { get; set; }
    }
    /// <summary>
    /// Target result that keeps a separate TotalRow next to the per-row list. The total row is a
    /// distinct object, not an element of clsRetailers.
    /// </summary>
    public class clsQuarterTargetModel
    {
        public string STATUS { get; set; }
        public clsRetailersQuarterWiseTarget TotalRow { get; set; }
        public List<clsRetailersQuarterWiseTarget> clsRetailers { get; set; }
    }
    /// <summary>
    /// One quarter's target row. Dates, sales and the gold and platinum growth and stretch values
    /// are all text.
    /// </summary>
    public class clsRetailersQuarterWiseTarget
    {
        public string BUSN_CLUB { get; set; }
        public string End_dt { get; set; }
        public string Last_yr_sale { get; set; }
        public string QTR { get; set; }
        public string STATUS { get; set; }
        public string Start_dt { get; set; }
        public string Yr { get; set; }
        public string gold_growth { get; set; }
        public string gold_strech { get; set; }
        public string plat_growth { get; set; }
        public string plat_strech { get; set; }
    }
    /// <summary>
    /// Scheme header with its date range, total milestones and achieved incentive as strings.
    /// </summary>
    public class ClsBRILERELSchemeHeader
    {
        public string scheme_id { get; set; }
        public string scheme_description { get; set; }
        public string scheme_type { get; set; }
        public string scheme_start_dt { get; set; }
        public string scheme_end_dt { get; set; }
        public string incentive_achieve { get; set; }
        public string tot_milestone { get; set; }
        public string scheme_docket { get; set; }

    }
    /// <summary>
    /// One milestone of a scheme, holding target, actual, achievement and percentage as text. The
    /// percentage is stored, not computed from the other fields.
    /// </summary>
    public class CLsBRILERELSchemeDetail
    {
	    public string  milestone   { get; set; }
        public string  period   { get; set; }
        public string  value_target   { get; set; }
        public string  value_actual   { get; set; }
        public string  value_achievement   { get; set; }
        public string  percentage_achieve   { get; set; }
        public string  incentive_achieve { get; set; }
    }
    /// <summary>
    /// Id and label pair for a scheme type.
    /// </summary>
    public class clsSchemeType
    {
        public string SchemeTypeId { get; set; }
        public string SchemeType { get; set; }
    }
    /// <summary>
    /// Retailer identity codes held as strings. Br_Cd and Party_Number are text here but doubles in
    /// DSO_retailer_master.
    /// </summary>
    public class clsBRILEREL_Cust_Data
    {
        public string Obritia_Retailer_Cd { get; set; }
        public string Retailer_Cd { get; set; }
        public string Cust_Cd { get; set; }
        public string Cust_Nm { get; set; }
        public string Br_Cd { get; set; }
        public string Party_Number { get; set; }
        public string Ship_To { get; set; }
        public string RREP_Rollout_Date { get; set; }
    }
    /// <summary>
    /// Support image for a gift item. DISPLAY_SEQ is a string, so if it is sorted as text, "10"
    /// comes before "2".
    /// </summary>
    public class clsBRILEREL_GIFT_SUPPORT_IMG
    {
        public string ITM_CD { get; set; }
        public string SUP_IMG_CD { get; set; }
        public string SUP_IMG { get; set; }
        public string DISPLAY_SEQ { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UPD_DT { get; set; }
        public string IP { get; set; }
    }
    /// <summary>
    /// Holds only a status string.
    /// </summary>
    public class clsBRILEREL_Scheme_Details
    {
        public string status { get; set; }
    }
    /// <summary>
    /// Retailer club standing for a financial year, with the declared club and the calculated club
    /// held separately.
    /// </summary>
    public class clsRetailerClub
    {
        public string Busn_Club { get; set; }
        public string Calc_Club { get; set; }
        public string FinYear { get; set; }
        public string Last_yr_sale { get; set; }
        public string Ret_Club { get; set; }
        public string STATUS { get; set; }
        public string TARGET_TYP { get; set; }
    }
    /// <summary>
    /// A growth value together with rows of a two-column table.
    /// </summary>
    public class clsMultipler
    {
        public string Growth { get; set; }
        public List<clsmultiplierRows> multiplierRows { get; set; }
    }
    /// <summary>
    /// Two generic text columns, with no fixed meaning set here.
    /// </summary>
    public class clsmultiplierRows
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
    }
    /// <summary>
    /// One collection receipt from a retailer. The amount and the receipt date are strings.
    /// </summary>
    public class clsRetailerCollection
    {
        public string retailer_cd { get; set; }
        public string retailer_nm { get; set; }
        public string payment_method { get; set; }
        public string coll_amt { get; set; }
        public string remarks { get; set; }
        public string rcpt_id { get; set; }
        public string rcpt_dt { get; set; }
    }
    /// <summary>
    /// Four weekly values for a cycle, all text.
    /// </summary>
    public class clsRunning_cycle_dtl
    {
        public string WK1 { get; set; }
        public string WK2 { get; set; }
        public string WK3 { get; set; }
        public string WK4 { get; set; }
    }
    /// <summary>
    /// Summary line for a cycle with four future values and a nested list of weekly details.
    /// DetailList starts null.
    /// </summary>
    public class clsRunning_cycle_dtl_sum
    {
        public string REMARK { get; set; }
        public string DESCRIPTION { get; set; }
        public string FUT1 { get; set; }
        public string FUT2 { get; set; }
        public string FUT3 { get; set; }
        public string FUT4 { get; set; }
        public List<clsRunning_cycle_dtl> DetailList { get; set; }
    }
    /// <summary>
    /// Running cycle totals with the start and end dates and the points to date, all as strings.
    /// </summary>
    public class clsRunning_cycle_sum
    {
        public string CYCLE_ID { get; set; }
        public string cycle_start_dt { get; set; }
        public string cycle_end_dt { get; set; }
        public string Pts_up_to_dt { get; set; }
        public string sls_value { get; set; }
        public string BRILERELSalesValues { get; set; }
        public string PurCurrQtr { get; set; }
    }
    /// <summary>
    /// Item looked up by scan, carrying case quantity and per-unit points as text.
    /// </summary>
    public class clsScanItem
    {
        public string itm_cd { get; set; }
        public string ITM_NM { get; set; }
        public string QTY_PER_CASE { get; set; }
        public string PER_UNIT_PT { get; set; }
        public string QR_UNIT_ID { get; set; }
    }
    /// <summary>
    /// Stock line for a retailer. stock and updatedstock sit side by side as strings, so the
    /// current and the edited value are kept apart.
    /// </summary>
    public class clsStockModel
    {
        public string itm_cd { get; set; }
        public string itm_nm { get; set; }
        public string stock { get; set; }
        public string pg { get; set; }
        public string obritia_retailer_cd { get; set; }
        public string updatedstock { get; set; }
    }
    /// <summary>
    /// Two lists of the same clsStockModel type, stockList and productList. Both are null until
    /// set.
    /// </summary>
    public class clsStockModel_Join
    {
        public List<clsStockModel> stockList { get; set; }
        public List<clsStockModel> productList { get; set; }
    }
    /// <summary>
    /// Retailer code with a text flag for stock availability.
    /// </summary>
    public class clsRetailerStockModel
    {
        public string tally_retailer_cd { get; set; }
        public string isStockAvailable { get; set; }
    }
    /// <summary>
    /// Item trend for a beat, with total ordered quantity and frequency as doubles and Lst_sync_dt
    /// as a DateTime.
    /// </summary>
    public class DSO_Beat_trend
    {
        public string Beat_id { get; set; }
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Total_Ord_qty { get; set; }
        public double Frequncy { get; set; }
        public double Cur_stk { get; set; }
        public double Rate { get; set; }
        public DateTime Lst_sync_dt { get; set; }
        public double MRP { get; set; }
    }
    /// <summary>
    /// Same fields as DSO_Beat_trend, except that Lst_sync_dt is a string, so no date parsing
    /// happens when it is filled.
    /// </summary>
    public class DSO_Beat_trend_V2
    {
        public string Beat_id { get; set; }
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
    }
    /// <summary>
    /// Category option that can be ticked. Setting IsChecked changes what ImageCheckBox returns.
    /// </summary>
    public class DSO_Category
    {
        public string Category_Id { get; set; }
        public string Category_Desc { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Read-only and computed on each read: it returns "checked_box.png" when IsChecked is true
        /// and "unchecked_box.png" otherwise. The class raises no change notifications, so a
        /// display only sees the new image when it reads the property again.
        /// </summary>
        public string ImageCheckBox { get { if (IsChecked) { return "checked_box.png"; } else { return "unchecked_box.png"; } }  }
    }
    /// <summary>
    /// Distributor stock row with refresh and sync times as DateTime.
    /// </summary>
    public class DSO_distributer_stock
    {
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Qty { get; set; }
        public double Rate { get; set; }
        public DateTime Stock_refresh_dt { get; set; }
        public DateTime Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public double sync_Seqid { get; set; }
        public string status_flg { get; set; }
        public string Category { get; set; }
    }
    /// <summary>
    /// Same fields as DSO_distributer_stock, except that Stock_refresh_dt and Lst_sync_dt are
    /// strings.
    /// </summary>
    public class DSO_distributer_stock_V2
    {
        public string Dvsn_nm { get; set; }
        public string Pg_desc { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public double Qty { get; set; }
        public double Rate { get; set; }
        public string Stock_refresh_dt { get; set; }
        public string Lst_sync_dt { get; set; }
        public double MRP { get; set; }
        public double sync_Seqid { get; set; }
        public string status_flg { get; set; }
        public string Category { get; set; }
    }
    /// <summary>
    /// Bundles item master, trends, distributor stock, price list and focused products into one
    /// object. Every list starts null.
    /// </summary>
    public class DSO_ITEM_MASTER_JOIN
    {
        public List<clsDso_item_master> ListDSO_ITEM_MASTER { get; set; }
        public List<clsDSO_ITEM_Retailer_trend> ListDSO_ITEM_Retailer_trend { get; set; }
        public List<clsDSO_ITEM_BEAT_TREND> ListDSO_ITEM_BEAT_TREND { get; set; }
        public List<DSO_retailer_trend> DSO_Retailer_trend { get; set; }
        public List<DSO_Beat_trend> DSO_Beat_trend { get; set; }
        public List<DSO_distributer_stock> DSO_Distributor_Stock { get; set; }
        public List<DSO_SSV_PriceListPIVOT> Price_List { get; set; }
        public List<DSO_focused_product> ListDSO_Focused_Product { get; set; }
    }
    /// <summary>
    /// V2 counterpart of DSO_ITEM_MASTER_JOIN that uses the V2 row types, whose dates are strings.
    /// Its lists also start null.
    /// </summary>
    public class DSO_ITEM_MASTER_JOIN_V2
    {
        public List<clsDSO_ITEM_MASTER_V2> ListDSO_ITEM_MASTER { get; set; }
        public List<clsDSO_ITEM_Retailer_trend> ListDSO_ITEM_Retailer_trend { get; set; }
        public List<clsDSO_ITEM_BEAT_TREND> ListDSO_ITEM_BEAT_TREND { get; set; }
        public List<DSO_retailer_trend_V2> DSO_Retailer_trend { get; set; }
        public List<DSO_Beat_trend_V2> DSO_Beat_trend { get; set; }
        public List<DSO_distributer_stock_V2> DSO_Distributor_Stock { get; set; }
        public List<DSO_SSV_PriceListPIVOT_V2> Price_List { get; set; }
        public List<DSO_focused_product_V2> ListDSO_Focused_Product { get; set; }
    }
    /// <summary>
    /// Another grouping of stock, trend, focused product and price list collections, using the
    /// non-V2 row types.
    /// </summary>
    public class BRILEREL_FOCUSED_PRODUCT_JOIN
    {
        public List<DSO_distributer_stock> ListDSO_distributor_stock { get; set; }
        public List<DSO_retailer_trend> ListDSO_Retailer_trend { get; set; }
        public List<clsFocused_product> ListDSO_Focused_product { get; set; }
        public List<DSO_Beat_trend> ListDSO_Beat_trend { get; set; }
        public List<DSO_SSV_PriceListPIVOT> ListDSO_SSV_PriceListPIVOT { get; set; }
    }
    /// <summary>
    /// Full retailer record. Party_number, Ship_to and Br_cd are doubles while Cust_cd and
    /// Retailer_cd are strings, so any leading zeros in those numeric codes cannot be kept.
    /// </summary>
    public class DSO_retailer_master
    {
        public double Party_number { get; set; }
        public string Cust_cd { get; set; }
        public double Ship_to { get; set; }
        public double Br_cd { get; set; }
        public string Retailer_cd { get; set; }
        public string Retailer_nm { get; set; }
        public string Active_dt { get; set; }
        public string Address { get; set; }
        public string Vat_tin_Number { get; set; }
        public string Contact_person { get; set; }
        public string Contact_no { get; set; }
        public string Alt_person_nm { get; set; }
        public string Alt_contact_no { get; set; }
        public string Retailer_typ { get; set; }
        public string Birth_dt { get; set; }
        public string Anniversary_dt { get; set; }
        public string Payment_terms { get; set; }
        public string longitudinal { get; set; }
        public string latitude { get; set; }
        public string Price_lst_id { get; set; }
        public string Email { get; set; }
        public string Last_upd_dt { get; set; }
        public string Last_upd_by { get; set; }
        public string Ip { get; set; }
        public string Integration_flag { get; set; }
        public string Integration_dt { get; set; }
        public string Obritia_OLD_Code { get; set; }
        public string ShowroomCode { get; set; }
        public string RETAILER_PRICELIST { get; set; }
        public string cycle_start_dt { get; set; }
        public string cycle_end_dt { get; set; }
        public string BRILEREL_points { get; set; }
    }
    /// <summary>
    /// One retailer's ledger view: an outstanding summary, the last pending order, outstanding
    /// documents and post-dated cheques. The two lists start null.
    /// </summary>
    public class DSO_Ledger_Details
    {
        public DSO_retailer_OS_summary OS_Data { get; set; }
        public DSO_pending_SO_hdr Order_data { get; set; }
        public List<DSO_retailer_OS_Dtl> OS_Detail { get; set; }
        public List<DSO_Pdc_details> PDC_Detail { get; set; }
    }
    /// <summary>
    /// Outstanding summary with Total_OS and Overdue_amt as doubles. Nothing here checks that the
    /// overdue amount does not exceed the total.
    /// </summary>
    public class DSO_retailer_OS_summary
    {
        public string DSO_Cd { get; set; }
        public string Retailer_cd { get; set; }
        public double Total_OS { get; set; }
        public string Last_payment_dt { get; set; }
        public double Last_payment_amt { get; set; }
        public double Overdue_amt { get; set; }
        public string Lst_Sync_dt { get; set; }
    }
    /// <summary>
    /// Date and amount of the last order. The date is text and the amount is a double.
    /// </summary>
    public class DSO_pending_SO_hdr
    {
        public string Retailer_cd { get; set; }
        public string Last_so_dt { get; set; }
        public double Last_so_amt { get; set; }
        public string Lst_sync_dt { get; set; }
    }

    /// <summary>
    /// One outstanding document. ElapsedDays and Doc_date_Text are stored values, and nothing in
    /// this class derives them from doc_dt or due_dt.
    /// </summary>
    public class DSO_retailer_OS_Dtl
    {
        public string DSO_CD { get; set; }
        public string Retailer_cd { get; set; }
        public string doc_type { get; set; }
        public string doc_no { get; set; }
        public string doc_dt { get; set; }
        public double os_amt { get; set; }
        public string due_dt { get; set; }
        public string Lst_sync_dt { get; set; }
        public int ElapsedDays { get; set; }
        public string Doc_date_Text { get; set; }
    }

    /// <summary>
    /// Same fields as DSO_retailer_OS_Dtl without Doc_date_Text, so values copied across lose only
    /// that text field.
    /// </summary>
    public class LinqOutstandingList
    {
        public string DSO_CD { get; set; }
        public string Retailer_cd { get; set; }
        public string doc_type { get; set; }
        public string doc_no { get; set; }
        public string doc_dt { get; set; }
        public double os_amt { get; set; }
        public string due_dt { get; set; }
        public string Lst_sync_dt { get; set; }
        public int ElapsedDays { get; set; }
    }
    /// <summary>
    /// One post-dated cheque with its amount as a double and its dates as text.
    /// </summary>
    public class DSO_Pdc_details
    {
        public string Retailer_cd { get; set; }
        public string Cheque_no { get; set; }
        public string Cheque_dt { get; set; }
        public double Amount { get; set; }
        public string Remarks { get; set; }
        public string Entered_on { get; set; }
    }
    /// <summary>
    /// Order header and detail lines plus four lists that all share the focusedjoinlist row type,
    /// kept apart by the list they are placed in. Each list starts null.
    /// </summary>
    public class DSO_Retailer_so_join
    {
        public DSO_Retailer_so_hdr_int Header_data { get; set; }
        public List<DSO_Retailer_so_dtl_int> Detail_List { get; set; }
        public List<focusedjoinlist> OrderList { get; set; }
        public List<focusedjoinlist> FocusedOrderList { get; set; }
        public List<focusedjoinlist> RetailerTrendOrderList { get; set; }
        public List<focusedjoinlist> DistStockOrderList { get; set; }
    }
}
