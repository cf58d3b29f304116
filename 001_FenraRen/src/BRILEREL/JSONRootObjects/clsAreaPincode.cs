namespace BRILEREL.JSONRootObjects
{
   public class clsAreaPincode
    {
        public string AreaPinCode { get; set; }
        /// <summary>
        /// set or get AreaCode
        /// </summary>
        public string AreaCode { get; set; }
        /// <summary>
        /// set or get PinCode
        /// </summary>
        public string PinCode { get; set; }
    }
}
