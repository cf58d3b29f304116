/*
 * Holds process-wide mutable state as public static fields: service base addresses and a port,
 * plus retailer, item, terms and points values. Any code can read or overwrite them at any time,
 * nothing here synchronises access, and the values live only as long as the process.
 */
namespace FenraRen
{
    public class GlobalClass
    {
        public GlobalClass()
        {
        }

        public static string servicePath = "https://rbpservice.example/BRILEREL_Services.svc/JSON";
        public static string MvcServicePath = "https://rbpmvcservice.example/api/";
        public static string serviceHost = "http://vpn.example";
        public static string DMSServicePath = "https://dmsapi.example:443/DMSMobileApi/";
        /// <summary>
        /// The port is kept separately from serviceHost rather than inside the address string.
        /// </summary>
        public static int servicePort = 1985;
        public static string DSOservicePath = "https://dsoservice.example/DSOWebService.svc/JSON";
        public static string Retailer_code = "";
        public static string Tally_Retailer_code = "";
        public static string Br_cd = string.Empty;
        /// <summary>
        /// Starts as a fresh instance rather than null, so reads before enrollment data is set do
        /// not hit a null reference.
        /// </summary>
        public static Models.clsKYC_Details Retailer_Enrollment_data = new Models.clsKYC_Details();
        public static string Itm_cd = "";
        public static string Tnc = "";
        public static string TncDetails = "";
        public static bool IsGiftEnabled = true;
        /// <summary>
        /// Points are held as strings, with a default of "0" here and an empty string for
        /// EarnedPoints, so callers must parse them.
        /// </summary>
        public static string PointsNeededForGift = "0";
        public static string EarnedPoints = "";
        public static string REDEMPTION_HDR_ID = "";
        public static string Retailer_name = "";
        /// <summary>
        /// ConsumerID is also a string, defaulting to "0" rather than empty.
        /// </summary>
        public static string ConsumerID = "0";
        public static string PasswordChangeRetailerCode = "";
        public static string deviceType = "M";         //M- MOBILE, T- TABLET
        public static string AreaCode = "";
    }
}
