// Stands in for the Android head's start: runs the app with a text screen on standard input/output.
// Options (or environment variables): --server URL (FENRAREN_SERVER), --platform Android|iOS (FENRAREN_PLATFORM),
// --data DIR (FENRAREN_DATA, default ./.fenraren-data), --azure CONNECTION|none (FENRAREN_AZURE), --docs URL (FENRAREN_DOCS,
// default <server>/files: where the app's fixed *.example documents come from), --location LAT,LON (FENRAREN_LOCATION,
// default 18.5204,73.8567: the phone's GPS position; none: no fix). Commands: see AppDriver.cs.
namespace FenraRen.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string Opt(string name, string env, string dflt)
            {
                var i = Array.IndexOf(args, "--" + name);
                return i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env) is { Length: > 0 } v ? v : dflt;
            }
            var settings = new Settings
            {
                Server = Opt("server", "FENRAREN_SERVER", null),
                Platform = Opt("platform", "FENRAREN_PLATFORM", "Android"),
                DataDir = Path.GetFullPath(Opt("data", "FENRAREN_DATA", ".fenraren-data")),
                Azure = Opt("azure", "FENRAREN_AZURE", null),
                Docs = Opt("docs", "FENRAREN_DOCS", null),
                Location = Opt("location", "FENRAREN_LOCATION", "18.5204,73.8567")
            };
            // the screen goes to standard output; what the app logs (logcat on a phone) to standard error
            var screen = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            Console.SetOut(Console.Error);
            AppDriver app;
            string failed = null;
            try { app = AppDriver.Start(settings); }
            catch (Exception e) when (AppDriver.Current?.App != null) { app = AppDriver.Current; failed = "!! the app failed: " + e; }
            screen.WriteLine("FenraRen on " + settings.Platform + ", server " + app.ServerUrl + ", data " + app.DataDir + (app.AzureConnection != null ? ", blob storage " + app.AzureConnection.Split("BlobEndpoint=")[^1] : ""));
            if (failed != null) screen.WriteLine(failed);
            screen.WriteLine(app.Screen());
            string line;
            while (app.Closed == null && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected) screen.WriteLine("> " + line);
                try { app.Do(line); }
                catch (Exception e) { screen.WriteLine("!! " + (e is ArgumentException or InvalidOperationException ? e.Message : "the app failed: " + e)); }
                screen.WriteLine(app.Closed == null ? app.Screen() : "(the app ended: " + app.Closed + ")");
            }
            app.Dispose();
            Azurite.Stop();
            return 0;
        }
    }
}
