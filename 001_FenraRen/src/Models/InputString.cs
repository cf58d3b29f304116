/*
 * BORequest is a general request carrier with twenty-one string slots, Input1 through Input21.
 * This class gives no slot a fixed meaning, so sender and receiver must agree on what each
 * position holds. Slots that are never set stay null.
 */
namespace FenraRen.Models
{
    public class BORequest
    {
        
        
        public  string Input1 { get; set; }
        public  string Input2 { get; set; }
        public  string Input3 { get; set; }
        public  string Input4 { get; set; }
        public  string Input5 { get; set; }
        public  string Input6 { get; set; }
        public  string Input7 { get; set; }
        public  string Input8 { get; set; }
        public  string Input9 { get; set; }
        public  string Input10 { get; set; }
        public  string Input11 { get; set; }
        public  string Input12 { get; set; }
        public  string Input13 { get; set; }
        public  string Input14 { get; set; }
        public  string Input15 { get; set; }
        public  string Input16 { get; set; }
        public  string Input17 { get; set; }
        public  string Input18 { get; set; }
        public  string Input19 { get; set; }
        public  string Input20 { get; set; }
        public  string Input21 { get; set; }
    }
}
