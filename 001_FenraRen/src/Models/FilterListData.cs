/*
 * One choice in a filter list: shown Text, two values, and a Selected flag that starts false.
 */
namespace FenraRen.Models
{
    public class FilterListData
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public string Value1 { get; set; }
        public bool Selected { get; set; } = false;
    }
}
