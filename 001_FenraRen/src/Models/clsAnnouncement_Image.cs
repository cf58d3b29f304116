/*
 * A plain data holder of one settable string, Image_URL, with no logic.
 */
namespace FenraRen.Models
{
    public class clsAnnouncement_Image
    {
        public string Image_URL { get; set; }
    }
}
