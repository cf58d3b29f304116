namespace BRILEREL.JSONRootObjects
{
  public  class clsAuthenticate_Retailer
    {
        public string Obritia_retailer_cd { get; set; }
        /// <summary>
        /// set or get Retailer_nm
        /// </summary>
        public string Retailer_nm { get; set; }
        /// <summary>
        /// set or get FIRSTTIMEFLG
        /// </summary>
        public string FIRSTTIMEFLG { get; set; }
        public string passwd { get; set; }
        public string BR_CD { get; set; }
    }
}
