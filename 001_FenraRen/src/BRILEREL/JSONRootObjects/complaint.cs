/*
 * Nests complaint data: ComplaintDetail wraps one Complaint, which holds a list of
 * ComplaintHistory entries; the list is null until assigned, and an unset UPDATEDATE reads
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace BRILEREL.JSONRootObjects
{
    public class Complaint
    {
        public string COMPLAINTCODE { get; set; }
        public string CUSTOMERNAME { get; set; }
        public string BCCDID { get; set; }
        public string BCMNAME { get; set; }
        public List<ComplaintHistory> ListComplaintHistory { get; set; }
    }

    public class ComplaintHistory
    {
        public DateTime UPDATEDATE { get; set; }
        public string HISTORY_REMARK { get; set; }
    }

    public class ComplaintDetail
    {
        public Complaint getComplaintDtlResult { get; set; }
    }
}
