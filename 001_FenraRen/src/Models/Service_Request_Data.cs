/*
 * Service_Request_Data holds one service request row. Only complaint code, assign date and status
 * are typed as string. The rest are object, so they take whatever type they are given and need
 * conversion before use. Search_SR_Data has the same field names, all as strings, and is the type
 * ServiceRequest carries in Search_Detail.
 */
namespace FenraRen.Models
{
    public class Service_Request_Data
    {
        public string strassignDt { get; set; }
        public object strbccdID { get; set; }
        public object strbranch { get; set; }
        public object strcallDt { get; set; }
        public string strcomplaintCd { get; set; }
        public object strcustName { get; set; }
        public object strfrmDt { get; set; }
        public object strip { get; set; }
        public object strmobileNo { get; set; }
        public object strpincode { get; set; }
        public string strstatus { get; set; }
        public object strtechId { get; set; }
        public object strtoDt { get; set; }
    }

    public class Search_SR_Data
    {
        public string strcomplaintCd { get; set; }
        public string strcustName { get; set; }
        public string strcallDt { get; set; }
        public string strmobileNo { get; set; }
        public string strtechId { get; set; }
        public string strassignDt { get; set; }
        public string strfrmDt { get; set; }
        public string strtoDt { get; set; }
        public string strstatus { get; set; }
        public string strbccdID { get; set; }
        public string strbranch { get; set; }
        public string strpincode { get; set; }
        public string strip { get; set; }
    }


}
