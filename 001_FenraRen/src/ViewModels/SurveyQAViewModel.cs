/*
 * Holds the state for answering a survey: the chosen survey, its questions, answer options and
 * question-answer rows, the IsEntryOption and IsChoiceOption flags, and three answer description
 * and id pairs. The async methods are thin wrappers over a data-access class, and two of them go
 * through static state on App rather than this object. GetSurveyQAData stores its result in
 * App.SurveyQAData_Join, SaveSurveyDetails reads App.SurveyResult, and Check_Survey_Status reads
 * SurveyData, so each of those must be filled before the call that uses it.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class SurveyQAViewModel : BaseViewModel
    {
        #region Global Declaration

        private bool _isEntryOption;
        public bool IsEntryOption
        {
            get { return _isEntryOption; }
            set
            {
                _isEntryOption = value;
                OnPropertyChanged(nameof(IsEntryOption));
            }
        }

        private bool _isChoiceOption;
        public bool IsChoiceOption
        {
            get { return _isChoiceOption; }
            set
            {
                _isChoiceOption = value;
                OnPropertyChanged(nameof(IsChoiceOption));
            }
        }

        /// <summary>
        /// An auto-property, so unlike the others it raises no change notification when set.
        /// </summary>
        public string QuestionNo { get; set; }

        private SurveyModel _surveyData;
        public SurveyModel SurveyData
        {
            get { return _surveyData; }
            set
            {
                _surveyData = value;
                OnPropertyChanged(nameof(SurveyData));
            }
        }
        private ObservableCollection<SurveyAnswerModel> _surveyAnswerList;
        public ObservableCollection<SurveyAnswerModel> SurveyAnswerList
        {
            get { return _surveyAnswerList; }
            set
            {
                _surveyAnswerList = value;
                OnPropertyChanged(nameof(SurveyAnswerList));
            }
        }
        private List<SurveyQuestionModel> _surveyQuestionList;
        public List<SurveyQuestionModel> SurveyQuestionList
        {
            get { return _surveyQuestionList; }
            set
            {
                _surveyQuestionList = value;
                OnPropertyChanged(nameof(SurveyQuestionList));
            }
        }

        private List<SurveyQAModel> _surveyQAList;
        public List<SurveyQAModel> SurveyQAList
        {
            get { return _surveyQAList; }
            set
            {
                _surveyQAList = value;
                OnPropertyChanged(nameof(SurveyQAList));
            }
        }

        /// <summary>
        /// The three description and id pairs only store values and notify; no method in this class
        /// reads them.
        /// </summary>
        private string _answer_desc1;
        public string Answer_desc1
        {
            get { return _answer_desc1; }
            set
            {
                _answer_desc1 = value;
                OnPropertyChanged(nameof(Answer_desc1));
            }
        }

        private string _answer_desc2;
        public string Answer_desc2
        {
            get { return _answer_desc2; }
            set
            {
                _answer_desc2 = value;
                OnPropertyChanged(nameof(Answer_desc2));
            }
        }

        private string _answer_desc3;
        public string Answer_desc3
        {
            get { return _answer_desc3; }
            set
            {
                _answer_desc3 = value;
                OnPropertyChanged(nameof(Answer_desc3));
            }
        }

        private string _answer_Id1;
        public string Answer_Id1
        {
            get { return _answer_Id1; }
            set
            {
                _answer_Id1 = value;
                OnPropertyChanged(nameof(Answer_Id1));
            }
        }

        private string _answer_Id2;
        public string Answer_Id2
        {
            get { return _answer_Id2; }
            set
            {
                _answer_Id2 = value;
                OnPropertyChanged(nameof(Answer_Id2));
            }
        }

        private string _answer_Id3;
        public string Answer_Id3
        {
            get { return _answer_Id3; }
            set
            {
                _answer_Id3 = value;
                OnPropertyChanged(nameof(Answer_Id3));
            }
        }

        #endregion

        #region Constructor and other method

        /// <summary>
        /// Copies the result into a new list; if the data-access call returns null, the List
        /// constructor throws ArgumentNullException.
        /// </summary>
        public async Task<List<SurveyModel>> GetSurveyList()
        {
            return new List<SurveyModel>(await new clsCommonDA().GetSurveyList());
        }

        /// <summary>
        /// The result goes to the static App.SurveyQAData_Join, not to a property here, so no
        /// change notification is raised and it stays available to any other code reading App.
        /// </summary>
        public async Task GetSurveyQAData(string survey_id)
        {
            App.SurveyQAData_Join = await new clsCommonDA().GetSurveyQAData(survey_id);
        }

        /// <summary>
        /// Uses SurveyData.Survey_Id, so SurveyData must be set first or the call throws a
        /// NullReferenceException.
        /// </summary>
        public async Task<string> Check_Survey_Status()
        {
            return await new clsCommonDA().Check_Survey_Status(GlobalClass.Retailer_code.ToString(), SurveyData.Survey_Id);
        }
        /// <summary>
        /// Reads only the first entry of App.SurveyResult for the survey id, remark and reason; the
        /// list must hold at least one entry, since FirstOrDefault on an empty list yields null and
        /// the member access then throws.
        /// </summary>
        public async Task<string> SaveSurveyDetails()
        {
            return await new clsCommonDA().SaveSurveyDetails(GlobalClass.Retailer_code.ToString(), App.SurveyResult.FirstOrDefault().Survey_Id, App.SurveyResult.FirstOrDefault().Dissatisfaction_Remark, App.SurveyResult.FirstOrDefault().Dissatisfaction_Reason);
        } 
        #endregion
    }
}
