// Stand-in for the backend web services that FenraRen calls (BRILEREL service, MVC service, DMS API, DSO service).
// It keeps its data in memory, loaded from Seed/*.json, and does the work each call implies on that data.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>The server's data: named tables of JSON rows, and the outbox of messages the real backend would send by SMS or e-mail.</summary>
    public class Db
    {
        public readonly Dictionary<string, List<JObject>> Tables = new();
        public readonly List<string> Outbox = new();
        public readonly object Lock = new();
        readonly Random random = new();

        public static Db Load(string folder)
        {
            var db = new Db();
            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
                foreach (var table in JObject.Parse(File.ReadAllText(file)).Properties())
                    db.Table(table.Name).AddRange(table.Value.Children<JObject>());
            return db;
        }

        public List<JObject> Table(string name)
        {
            if (!Tables.TryGetValue(name, out var rows)) Tables[name] = rows = new List<JObject>();
            return rows;
        }

        public IEnumerable<JObject> Where(string table, string field, string value) =>
            Table(table).Where(r => string.Equals((string)r[field], value, StringComparison.OrdinalIgnoreCase));

        public JObject Retailer(string code) => Where("retailers", "RETAILER_CD", code).FirstOrDefault();

        public string NewOtp() { lock (random) return random.Next(100000, 1000000).ToString(); }

        public void Send(string to, string message) { lock (Outbox) Outbox.Add("To " + to + ": " + message); }
    }

    /// <summary>The four base paths the app's GlobalClass names, each under its own prefix of this server.</summary>
    public class Api
    {
        public Db Db;
        public RouteGroupBuilder Svc, Mvc, Dms, Dso;

        /// <summary>A JSON reply as the WCF-JSON and Web API services send it.</summary>
        public static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

        /// <summary>A number field of a row (0 when absent or blank).</summary>
        public static decimal Num(JToken t) => t == null || (string)t == "" ? 0 : t.Value<decimal>();

        /// <summary>The address under which this server serves the document, video or image called name (a blank placeholder file).</summary>
        public static string FileUrl(HttpRequest request, string name) => $"{request.Scheme}://{request.Host}/files/{name}";

        /// <summary>A small blank placeholder of the kind the name's extension says.</summary>
        static IResult Placeholder(string name)
        {
            var ext = Path.GetExtension(name).ToLowerInvariant();
            if (ext == ".pdf")
                return Results.Bytes(Encoding.ASCII.GetBytes("%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj 2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj 3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 200]>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n"), "application/pdf");
            if (ext == ".png")
                return Results.Bytes(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="), "image/png");
            return Results.Bytes(new byte[16], ext == ".mp4" ? "video/mp4" : "application/octet-stream");
        }

        /// <summary>The documents of the app's fixed document addresses (docs.example, catalogue-storage.example).</summary>
        static readonly string[] FixedDocuments = { "rbpretaileraddressproof/BRILEREL2Doc.pdf", "product-catalouge/FoodPreparation.pdf" };

        /// <summary>Serves a document that the app's fixed addresses or the data name (a file name in a row, under the folder
        /// the server's addresses put it in); any other name is not found.</summary>
        internal static void MapFiles(WebApplication app, Db db) => app.MapGet("/files/{**name}", (string name) =>
        {
            var slash = name.LastIndexOf('/');
            string folder = slash < 0 ? "" : name[..slash], file = name[(slash + 1)..];
            bool named;
            lock (db.Lock)
                named = FixedDocuments.Contains(name) || file.Length > 0 && new[] { "", "gifts", "catalogue", "videos" }.Contains(folder)
                    && db.Tables.Values.Any(rows => rows.Any(r => r.Properties().Any(p => p.Value.Type == JTokenType.String && (string)p.Value == file)));
            return named ? Placeholder(name) : Results.NotFound();
        });

        public static async Task<JObject> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }
    }

    public static class Server
    {
        /// <summary>Starts the server on url (e.g. http://127.0.0.1:5080) with the seed in folder; the app's base paths are url + "/svc", "/mvc/", "/dms/", "/dso".</summary>
        public static WebApplication Start(string url, string seedFolder = null)
        {
            var builder = WebApplication.CreateSlimBuilder(new[] { "--hostBuilder:reloadConfigOnChange=false" });
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            var app = builder.Build();
            var api = new Api
            {
                Db = Db.Load(seedFolder ?? Path.Combine(AppContext.BaseDirectory, "Seed")),
                Svc = app.MapGroup("/svc"), Mvc = app.MapGroup("/mvc"), Dms = app.MapGroup("/dms"), Dso = app.MapGroup("/dso")
            };
            Current = api.Db;
            Api.MapFiles(app, api.Db);
            SignInCalls.Map(api); HomeClubCalls.Map(api); RewardsCalls.Map(api); KycConsumersCalls.Map(api); ServiceSurveyCalls.Map(api); SalesOrdersCalls.Map(api); SchemesCalls.Map(api);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The data of the last server started in this process.</summary>
        public static Db Current { get; private set; }
    }
}
