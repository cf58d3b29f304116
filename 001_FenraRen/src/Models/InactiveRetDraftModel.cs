/*
 * Describes a draft tied to a retailer's inactive date. It holds ids, dates, a URL and file path
 * for the draft, and a read flag and read date, all as strings.
 */
namespace FenraRen.Models
{
    public class InactiveRetDraftModel
    {
        public string Obritia_Retailer_Cd { get; set; }
        public string Gen_Id { get; set; }
        public string Effective_Inactive_Dt { get; set; }
        public string Generation_Dt { get; set; }
        public string Draft_Url { get; set; }
        public string Draft_File_Path { get; set; }
        public string Draft_Read_Flag { get; set; }
        public string Draft_Read_Dt { get; set; }
    }
}
