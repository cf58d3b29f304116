/*
 * Two views of a scheme for acceptance. The general one carries start and end dates. The
 * per-retailer one adds Obritia_Retailer_Cd, dynamic content, and file paths beside the docket and
 * slab URLs. Both hold Forceful as a string rather than a bool, so checks must compare text.
 */
namespace FenraRen.Models
{
    public class Scheme_Acceptance_Model
    {
        public string Header_Id { get; set; }
        public string Scheme_Desc { get; set; }
        public string Scheme_Docket_URL { get; set; }
        public string Scheme_Slab_URL { get; set; }
        public string Start_dt { get; set; }
        public string End_dt { get; set; }
        public string Forceful { get; set; }
    }

    public class Scheme_Retailer_Acceptance_Model
    {
        public string Header_Id { get; set; }
        public string Obritia_Retailer_Cd { get; set; }
        public string Scheme_Desc { get; set; }
        public string Scheme_Docket_URL { get; set; }
        public string Scheme_Slab_URL { get; set; }
        public string Forceful { get; set; }
        public string Scheme_Dynamic_Content { get; set; }

        public string Scheme_Docket_File_Path { get; set; }
        public string Scheme_Slab_File_Path { get; set; }
    }

    

}
