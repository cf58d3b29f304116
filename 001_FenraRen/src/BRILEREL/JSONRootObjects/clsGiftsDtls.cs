/*
 * Holds one history entry; Histdate is text, not a DateTime.
 */
namespace BRILEREL.JSONRootObjects
{
  public  class clsGiftsDtls
    {
        public string Histdate { get; set; }
        public string status { get; set; }
        public string ReMarks { get; set; }
    }
}
