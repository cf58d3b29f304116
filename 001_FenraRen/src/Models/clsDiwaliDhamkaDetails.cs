/*
 * A plain data holder of three settable strings: FLAG, URL and PIN.
 */
namespace FenraRen.Models
{
    public class clsDiwaliDhamkaDetails
    {
        public string FLAG { get; set; }
        public string URL { get; set; }
        public string PIN { get; set; }
    }
}
