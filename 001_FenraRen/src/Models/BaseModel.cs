/*
 * A plain model with one settable Title string and nothing else.
 */
namespace FenraRen.Models
{
    public class BaseModel
    {
        public string Title { get; set; }
    }
}
