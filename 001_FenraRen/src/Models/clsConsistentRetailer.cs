/*
 * A plain data holder of three generic string columns, COL1 to COL3.
 */
namespace FenraRen.Models
{
    public class clsConsistentRetailer
    {
        public string COL1 { get; set; }
        public string COL2 { get; set; }
        public string COL3 { get; set; }
    }
}
