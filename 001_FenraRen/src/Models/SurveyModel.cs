/*
 * Describes one survey by id, subject, description, and start and end dates, all as strings.
 */
namespace FenraRen.Models
{
    public class SurveyModel
    {
       public string Survey_Id { get; set; }
       public string Survey_Subject { get; set; }
       public string Survey_Desc { get; set; }
       public string Survey_Start_Dt { get; set; }
       public string Survey_End_Dt { get; set; }
    }
}
