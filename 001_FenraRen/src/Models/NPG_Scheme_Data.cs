/*
 * One scheme entry: id, name, description, from and to dates, status, tenure, a Scheme_URL and a
 * FilePath, all kept as text.
 */
namespace FenraRen.Models
{
    public class NPG_Scheme_Data
    {
        public string Scheme_Id { get; set; }
        public string Scheme_Name { get; set; }
        public string Scheme_Desc { get; set; }
        public string Scheme_From_Dt { get; set; }
        public string Scheme_To_Dt { get; set; }
        public string Status { get; set; }
        public string Scheme_URL { get; set; }
        public string Tenure { get; set; }
        public string FilePath { get; set; }
    }
}
