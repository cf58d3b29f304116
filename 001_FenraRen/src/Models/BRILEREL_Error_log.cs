/*
 * Row shape for a SQLite-mapped error log. Each record gets an integer key and keeps every other
 * detail as text, including its line and date.
 */
namespace FenraRen.Models

{
    public class BRILEREL_Error_log
    {
        /// <summary>
        /// With these two SQLite attributes, Error_id is the table key and is assigned on insert,
        /// so callers need not set it.
        /// </summary>
        [SQLite.PrimaryKeyAttribute]
        [SQLite.AutoIncrementAttribute]
        public int Error_id { get; set; }
        public string Error_type { get; set; }
        public string Error_msg { get; set; }
        public string Error_page { get; set; }
        public string Error_line { get; set; }
        public string Error_date { get; set; }
        public string Error_description { get; set; }
        public string DSO_Cd { get; set; }
        public string Integration_flag { get; set; }
    }
}
