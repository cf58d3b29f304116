using FenraRen.Models;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FenraRen.Services
{
    /// <summary>
    /// The app's data access: each method calls its operation of the BRILEREL service in the WCF-JSON form
    /// GlobalClass.servicePath + "/METHOD/arg/...", and returns the reply deserialized.
    /// </summary>
    public partial class clsCommonDA
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>"/METHOD/arg1/arg2..." with each argument escaped as one path segment.</summary>
        static string Path(string method, params object[] args) =>
            "/" + method + string.Concat(args.Select(a => "/" + Uri.EscapeDataString(Convert.ToString(a) ?? "")));

        /// <summary>GETs servicePath + path and deserializes the JSON reply.</summary>
        static async Task<T> Get<T>(string path) =>
            JsonConvert.DeserializeObject<T>(await client.GetStringAsync(GlobalClass.servicePath + path));

        /// <summary>POSTs body as JSON to the complete url and deserializes the JSON reply.</summary>
        static async Task<T> Post<T>(string url, object body)
        {
            var reply = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));
            reply.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<T>(await reply.Content.ReadAsStringAsync());
        }

        /// <summary>GETs servicePath + path and hands the reply back as it came.</summary>
        static Task<Rest_Response> Rest(string path) => WebService.GetData(path, true);
    }
}
