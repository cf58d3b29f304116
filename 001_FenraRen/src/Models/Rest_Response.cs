/*
 * Rest_Response captures an HTTP reply's content type, length, status code, body text and an error
 * message. SR_Response holds just a status code and a message.
 */
namespace FenraRen.Models
{
    public class Rest_Response
    {
        public string content_type { get; set; }
        public long content_length { get; set; }
        public int status_code { get; set; }
        public string response_body { get; set; }

        public string ErrorMessage { get; set; }
    }

    public class SR_Response
    {
        public int StatusCode { get; set; }
        public string ResponseMessage { get; set; }
    }

}
