/*
 * Carries complaint tokens, surveys and product videos. SaveSurveyDetails reads its answer from
 * App.SurveyResult, so that list must exist and be filled before saving.
 */
using FenraRen.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    public partial class clsCommonDA
    {
        /// <summary>
        /// The posted body and the reply share the type clsComplaint_Token_Dtls. Retailer_Cd is
        /// filled from GlobalClass.
        /// </summary>
        public Task<clsComplaint_Token_Dtls> Generate_Complaint_Token(string token, string status, string complaintCode) =>
            Post<clsComplaint_Token_Dtls>(GlobalClass.servicePath + "/Generate_Complaint_Token",
                new clsComplaint_Token_Dtls { Retailer_Cd = GlobalClass.Retailer_code, Token = token, Status = status, Complaint_Code = complaintCode });

        public Task<List<SurveyModel>> GetSurveyList() =>
            Get<List<SurveyModel>>(Path("GetSurveyList"));

        public Task<string> Check_Survey_Status(string retailerCd, string surveyId) =>
            Get<string>(Path("Check_Survey_Status", retailerCd, surveyId));

        public Task<SurveyQAModel_Join> GetSurveyQAData(string surveyId) =>
            Get<SurveyQAModel_Join>(Path("GetSurveyQAData", surveyId));

        /// <summary>
        /// Only the first entry of App.SurveyResult is sent and later entries are ignored. An empty
        /// list sends null Question_Id and Answer_Id.
        /// </summary>
        public Task<string> SaveSurveyDetails(string retailerCd, string surveyId, string remark, string reason) =>
            Post<string>(GlobalClass.servicePath + "/SaveSurveyDetails",
                new { Retailer_Cd = retailerCd, Survey_Id = surveyId, Dissatisfaction_Remark = remark, Dissatisfaction_Reason = reason,
                    Question_Id = App.SurveyResult.FirstOrDefault()?.Question_Id, Answer_Id = App.SurveyResult.FirstOrDefault()?.Answer_Id });

        public Task<List<clsProduct_video>> Get_Product_Videos(string retailerCd) =>
            Get<List<clsProduct_video>>(Path("Get_Product_Videos", retailerCd));
    }
}
