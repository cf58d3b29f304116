/*
 * A plain data holder of six settable strings that pair state, city and area ids with their names,
 * with no validation.
 */
namespace FenraRen.Models
{
    public class clsCityStatePincode
    {
        public string STATEID { get; set; }
        public string STATENM { get; set; }
        public string CITYID { get; set; }
        public string CITYNAME { get; set; }
        public string AREA_ID { get; set; }
        public string AREA { get; set; }
    }
}
