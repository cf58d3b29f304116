/*
 * Holds one user-activity entry: module type and name, who made the last update and when, and the
 * Ip value, all as strings.
 */
namespace FenraRen.Models
{
    public class BRILEREL_user_log
    {
        public string Module_type { get; set; }
        public string Module_nm { get; set; }

        public string Last_upd_by { get; set; }
        public string Last_upd_dt { get; set; }

        public string Ip { get; set; }
    }
}
