/*
 * Holds one consumer's contact record with no behaviour; every property is a string except
 * Last_upd_dt, which is a DateTime and reads DateTime.MinValue until assigned.
 */
using System;

namespace BRILEREL.JSONRootObjects
{
  public  class ClsConsumerDtl
    {
        public string Consumer_id { get; set; }
        public string Consumer_nm { get; set; }
        public string Consumer_area { get; set; }
        public string Consumer_pincode { get; set; }
        public string Mobile { get; set; }
        public string Tel_no { get; set; }
        public string Email { get; set; }
        public string Last_upd_by { get; set; }
        public DateTime Last_upd_dt { get; set; }
        public string Ip { get; set; }
    }
}
