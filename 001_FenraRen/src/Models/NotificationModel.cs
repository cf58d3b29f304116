/*
 * One notification for a retailer: subject, content, an optional URL and App_Navigation value, and
 * status, color and date, all held as strings.
 */
namespace FenraRen.Models
{
    public class NotificationModel
    {
        public string Notification_Id { get; set; }
        public string Obritia_retailer_cd { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        public string URL { get; set; }
        public string App_Navigation { get; set; }
        public string Status { get; set; }
        public string Color { get; set; }
        public string Notification_Date { get; set; }


    }
}
