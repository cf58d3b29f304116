/*
 * Models survey questions, answers and results, linked by Survey_Id and Question_Id. SurveyQAModel
 * nests a question's answers under it. SurveyQAModel_Join carries flat question and answer lists
 * beside those nested entries. SurveyResultQAModel records one chosen answer per question, with a
 * dissatisfaction reason and remark.
 */
using System.Collections.Generic;

namespace FenraRen.Models
{
    public class SurveyQuestionModel
    {
       public string Question_Id { get; set; }
       public string Question_Number { get; set; }
       public string Question_desc { get; set; }
       public string Survey_Id { get; set; }
    }

    public class SurveyAnswerModel
    {
        public string Answer_Id { get; set; }
        public string Answer_Number { get; set; }
        public string Answer_desc { get; set; }
        public string Question_Id { get; set; }
        /// <summary>
        /// IsChecked is a string that defaults to the text "false", so checks must compare text,
        /// not a bool.
        /// </summary>
        public string IsChecked { get; set; } = "false";
    }

    public class SurveyResultQAModel
    {
       public string Survey_Id { get; set; }
        public string Question_Id { get; set; }
        public string Answer_Id { get; set; }
        public string Dissatisfaction_Reason { get; set; }
        public string Dissatisfaction_Remark { get; set; }
    }

    public class SurveyQAModel
    {
        public string Survey_Id { get; set; }
        public string Question_Id { get; set; }
        public string Question_nm { get; set; }
        public string Question_Number { get; set; }
        /// <summary>
        /// AnswerList is not created here, so it stays null until filled.
        /// </summary>
        public List<SurveyAnswerModel> AnswerList { get; set; }
    }

    public class SurveyQAModel_Join
    {
        public List<SurveyQuestionModel> QuestionList { get; set; }
        public List<SurveyQAModel> QAList { get; set; }
        public List<SurveyAnswerModel> AnswerList { get; set; }
    }
}
