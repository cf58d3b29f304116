/*
 * Record linking a product id and its description to a video URL.
 */
namespace FenraRen
{
    public class clsProduct_video
    {
        public string Product_Id { get; set; }
        public string Product_Desc { get; set; }
        public string Video_URL { get; set; }

        public clsProduct_video()
        {

        }
    }
}
