/*
 * Plain record of a retailer's complaint token with its status and complaint code, all held as
 * strings.
 */
namespace FenraRen
{
    public class clsComplaint_Token_Dtls
    {
        public string Retailer_Cd { get; set; }
        public string Token { get; set; }
        public string Status { get; set; }
        public string Complaint_Code { get; set; }

        public clsComplaint_Token_Dtls()
        {
        }
    }
}
