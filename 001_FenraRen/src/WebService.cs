using FenraRen.Models;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FenraRen
{
    /// <summary>
    /// Plain REST calls that hand the reply back as a Rest_Response. With addBasePath the url is a
    /// "/METHOD/arg" path under GlobalClass.servicePath; otherwise it is complete.
    /// </summary>
    public static class WebService
    {
        /// <summary>
        /// One HttpClient is created once and shared by every request instead of being made per
        /// call.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public static async Task<Rest_Response> GetData(string url, bool addBasePath) =>
            await Read(await client.GetAsync(addBasePath ? GlobalClass.servicePath + url : url));

        /// <summary>
        /// Behaves the same as GetData under a second name.
        /// </summary>
        public static Task<Rest_Response> GetRestData(string url, bool addBasePath) => GetData(url, addBasePath);

        /// <summary>
        /// The body is serialised to JSON with Newtonsoft and sent as UTF-8 with the
        /// application/json content type.
        /// </summary>
        public static async Task<Rest_Response> PostData(object body, string url, bool addBasePath) =>
            await Read(await client.PostAsync(addBasePath ? GlobalClass.servicePath + url : url,
                new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")));

        /// <summary>
        /// A non-success status does not throw, and the reply is still returned. ErrorMessage is
        /// null for a 2xx status; otherwise it holds the body, or the reason phrase when the body
        /// is empty. content_length counts characters of the decoded string, not bytes.
        /// </summary>
        static async Task<Rest_Response> Read(HttpResponseMessage reply)
        {
            string body = await reply.Content.ReadAsStringAsync();
            return new Rest_Response
            {
                status_code = (int)reply.StatusCode,
                content_type = reply.Content.Headers.ContentType?.MediaType,
                content_length = body.Length,
                response_body = body,
                ErrorMessage = reply.IsSuccessStatusCode ? null : (string.IsNullOrEmpty(body) ? reply.ReasonPhrase : body)
            };
        }
    }
}
