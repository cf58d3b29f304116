/*
 * Holds one retailer master record as flat text fields. These cover identity codes, five address
 * lines, contacts, tax and identity numbers, location, pricing and status, plus update and
 * integration stamps. Every field is a string except CHANGE_REQUEST_ID, which is object.
 */
namespace FenraRen.Models
{
    public class Retailer_Master
    {
        public string ACTIVE_DT { get; set; }
        public string ADDRESS { get; set; }
        public string ADDRESS2 { get; set; }
        public string ADDRESS3 { get; set; }
        public string ADDRESS4 { get; set; }
        public string ADDRESS5 { get; set; }
        public string ADHAR_NO { get; set; }
        public string ALT_CONTACT_NO { get; set; }
        public string ALT_PERSON_NM { get; set; }
        public string ANNIVERSARY_DT { get; set; }
        public string AREA_CD { get; set; }
        /// <summary>
        /// OBRITIA_OLD_CODE, OBRITIA_RETAILER_CD, TALLAREN_RETAILER_CD and RETAILER_CD are separate
        /// codes. Nothing here links them, so callers must pick the one their data uses.
        /// </summary>
        public string OBRITIA_OLD_CODE { get; set; }
        public string OBRITIA_RETAILER_CD { get; set; }
        public string TALLAREN_RETAILER_CD { get; set; }
        public string BEAT_ID { get; set; }
        public string BIRTH_DT { get; set; }
        public string BR_CD { get; set; }
        /// <summary>
        /// As an object, CHANGE_REQUEST_ID can hold any type it is given, so reading it as a number
        /// or text needs a type check or conversion.
        /// </summary>
        public object CHANGE_REQUEST_ID { get; set; }
        public string CITY { get; set; }
        public string CLASS_CD { get; set; }
        public string CONTACT_NO { get; set; }
        public string CONTACT_PERSON { get; set; }
        public string CUST_CD { get; set; }
        public string DSO_CD { get; set; }
        public string EMAIL { get; set; }
        public string GST_NO { get; set; }
        /// <summary>
        /// Dates such as INTEGRATION_DT and LAST_UPD_DT are strings, so their format is set by
        /// whoever fills them.
        /// </summary>
        public string INTEGRATION_DT { get; set; }
        public string INTEGRATION_FLAG { get; set; }
        public string IP { get; set; }
        public string LAST_UPD_BY { get; set; }
        public string LAST_UPD_DT { get; set; }
        /// <summary>
        /// LATITUDE and LONGITUDINAL are strings and must be parsed before any distance or map
        /// calculation.
        /// </summary>
        public string LATITUDE { get; set; }
        public string LONGITUDINAL { get; set; }
        public string MOBILE { get; set; }
        public string OWNER_FATHER { get; set; }
        public string PAN { get; set; }
        public string PARTY_NUMBER { get; set; }
        public string PAYMENT_TERMS { get; set; }
        public string PIN_CODE { get; set; }
        public string PRICE_LST_ID { get; set; }
        public string PRODUCT_DEALT { get; set; }
        public string RBPENROLLDT { get; set; }
        public string RETAILER_CD { get; set; }
        public string RETAILER_NM { get; set; }
        public string RETAILER_PRICELIST { get; set; }
        public string RETAILER_TYP { get; set; }
        public string SHIP_TO { get; set; }
        public string SHOWROOMCODE { get; set; }
        public string STATE { get; set; }
        public string STATUS { get; set; }
        public string TALLY_MASTER_ID { get; set; }
        public string VAT_TIN_NUMBER { get; set; }
    }
}
