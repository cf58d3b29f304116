/*
 * Links an item code and name to a video URL, together with a Dso_Cd and a Device_Id.
 */
namespace FenraRen.Models
{
    public class Offline_Prd_Video
    {
        public string Dso_Cd { get; set; }
        public string Itm_cd { get; set; }
        public string Itm_nm { get; set; }
        public string Video_Url { get; set; }
        public string Device_Id { get; set; }

    }
}
