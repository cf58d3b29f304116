/*
 * Wraps the service calls behind the home and club screens: retailer club, quarter target and
 * current quarter, the four club multipliers, running-cycle and SKU summaries per division,
 * announcements, app version and the scheme status flags. Each method builds an escaped path with
 * Path. The scheme status and club preference calls return the raw body from Rest. Every other
 * call deserializes its reply through Get.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        // The service answers these three with a JSON text ("F", "S"), which the callers compare quotes included.
        public async Task<clsBRILEREL_Scheme_Details> Get_BRILERELScheme_Status(string retailerCd) =>
            new clsBRILEREL_Scheme_Details { status = (await Rest(Path("Get_BRILERELScheme_Status", retailerCd))).response_body };

        /// <summary>
        /// The response argument travels as one escaped path segment, so a value such as "a/b"
        /// arrives as "a%2Fb" and does not split the path.
        /// </summary>
        public async Task<clsBRILEREL_Scheme_Details> UPDATE_BRILERELScheme_DETAILS(string retailerCd, string response) =>
            new clsBRILEREL_Scheme_Details { status = (await Rest(Path("UPDATE_BRILERELScheme_DETAILS", retailerCd, response))).response_body };

        public async Task<string> SaveRetailerClubPreference(string retailerCd, string club, string target) =>
            (await Rest(Path("SaveRetailerClubPreference", retailerCd, club, target))).response_body;

        /// <summary>
        /// Get deserializes the JSON text, so a quoted reply of "Y" comes back as Y without quotes,
        /// unlike the Rest-based methods above.
        /// </summary>
        public Task<string> Check_Inactive_Retailer_Status(string retailerCd) =>
            Get<string>(Path("Check_Inactive_Retailer_Status", retailerCd));

        public Task<List<clsAnnouncement_Image>> Get_Announcement_Image() =>
            Get<List<clsAnnouncement_Image>>(Path("Get_Announcement_Image"));

        public Task<string> GetBRILERELVersion(string platform) =>
            Get<string>(Path("GetBRILERELVersion", platform));

        public Task<clsRetailerClub> GET_RETAILER_CLUB(string retailerCd) =>
            Get<clsRetailerClub>(Path("GET_RETAILER_CLUB", retailerCd));

        public Task<clsQuarterTargetModel> GET_RETAILER_QUARTER_TARGET(string retailerCd) =>
            Get<clsQuarterTargetModel>(Path("GET_RETAILER_QUARTER_TARGET", retailerCd));

        public Task<string> GET_CURRENT_QUARTER() =>
            Get<string>(Path("GET_CURRENT_QUARTER"));

        public Task<clsMultipler> GetQuaterMultipliers(string club) =>
            Get<clsMultipler>(Path("GetQuaterMultipliers", club));

        public Task<clsMultipler> GetAnnualMultipliers(string club) =>
            Get<clsMultipler>(Path("GetAnnualMultipliers", club));

        public Task<clsMultipler> GetRangeMultipler(string club) =>
            Get<clsMultipler>(Path("GetRangeMultipler", club));

        public Task<clsMultipler> GetFrequencyMultipler(string club) =>
            Get<clsMultipler>(Path("GetFrequencyMultipler", club));

        /// <summary>
        /// dvsnCd narrows the detail to one division. A null division is sent as an empty segment,
        /// giving "/Getrunning_cycle_dtlV2/R01/".
        /// </summary>
        public Task<List<clsRunning_cycle_dtl_sum>> Getrunning_cycle_dtlV2(string retailerCd, string dvsnCd) =>
            Get<List<clsRunning_cycle_dtl_sum>>(Path("Getrunning_cycle_dtlV2", retailerCd, dvsnCd));

        public Task<List<clsConsistentRetailer>> getCurrCycleSKUDtlV2(string retailerCd, string dvsnCd) =>
            Get<List<clsConsistentRetailer>>(Path("getCurrCycleSKUDtlV2", retailerCd, dvsnCd));
    }
}
