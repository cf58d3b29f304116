/*
 * Fetches scheme lists, SKU data, acceptance details, NPG launches and progress cards, and MR
 * scheme headers with their milestones. All are GETs through Get except
 * SaveSchemeAcceptanceDetail, which posts the acceptance model as JSON. The NPG and MR calls take
 * the retailer from GlobalClass.Retailer_code.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        public Task<List<SchemeModel>> GET_SCHEME_LIST(string retailerCd) =>
            Get<List<SchemeModel>>(Path("GET_SCHEME_LIST", retailerCd));

        public Task<List<SKUModel>> GET_SCHEME_SKU_DATA(string retailerCd, string schemeId, string cycleId) =>
            Get<List<SKUModel>>(Path("GET_SCHEME_SKU_DATA", retailerCd, schemeId, cycleId));

        public Task<Scheme_Retailer_Acceptance_Model> Get_Scheme_Acceptance_Details(string retailerCd) =>
            Get<Scheme_Retailer_Acceptance_Model>(Path("Get_Scheme_Acceptance_Details", retailerCd));

        /// <summary>
        /// Post throws on a non-success status before deserializing, so a failed save surfaces as
        /// an exception instead of a string.
        /// </summary>
        public Task<string> SaveSchemeAcceptanceDetail(Scheme_Retailer_Acceptance_Model acceptance) =>
            Post<string>(GlobalClass.servicePath + "/SaveSchemeAcceptanceDetail", acceptance);

        public Task<string> Send_Scheme_Accept_Email(string retailerCd, string headerId) =>
            Get<string>(Path("Send_Scheme_Accept_Email", retailerCd, headerId));

        public Task<List<SCHEME_FREE_HIT_SKU>> Get_NPG_New_Launches() =>
            Get<List<SCHEME_FREE_HIT_SKU>>(Path("Get_NPG_New_Launches", GlobalClass.Retailer_code));

        public Task<List<NPG_Scheme_Data>> Get_NPG_Schemes() =>
            Get<List<NPG_Scheme_Data>>(Path("Get_NPG_Schemes", GlobalClass.Retailer_code));

        public Task<NPG_PROGRESS_CARD_JOIN> Get_NPG_Progress_Card() =>
            Get<NPG_PROGRESS_CARD_JOIN>(Path("Get_NPG_Progress_Card", GlobalClass.Retailer_code));

        public Task<List<ClsBRILERELSchemeHeader>> GetMRSchemes(string schemeType) =>
            Get<List<ClsBRILERELSchemeHeader>>(Path("GetMRSchemes", GlobalClass.Retailer_code, schemeType));

        /// <summary>
        /// schemeId follows the signed-in retailer's code, for example
        /// "/GetMRSchemeMilestones/R01/S5".
        /// </summary>
        public Task<List<CLsBRILERELSchemeDetail>> GetMRSchemeMilestones(string schemeId) =>
            Get<List<CLsBRILERELSchemeDetail>>(Path("GetMRSchemeMilestones", GlobalClass.Retailer_code, schemeId));
    }
}
