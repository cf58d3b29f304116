// Stand-ins for the Android head's platform services (002_FenraRenDroid/src: SavePdf.cs, VideoCompress.cs,
// Services/SettingsServiceAndroid.cs, CloseApplication.cs), doing the same work on this machine's disk; what the
// phone would show outside the app (a viewer, a toast, a settings screen) becomes a notice on the text screen.
using Acr.UserDialogs;
using FenraRen.Custom;
using FenraRen.Models;
using FenraRen.Services;

namespace FenraRen.Host
{
    /// <summary>The phone's state that the app reads through the platform services, and what it showed outside the app.</summary>
    public static class Phone
    {
        /// <summary>The local data folder (the app's files; HOME is set to it, so SpecialFolder.Personal is its Documents).</summary>
        public static string DataDir;
        public static bool GpsOn = true;
        /// <summary>The position the GPS reports while on (the --location setting).</summary>
        public static Xamarin.Essentials.Location Location;
        public static void Gps(bool on)
        {
            GpsOn = on;
            Xamarin.Essentials.Geolocation.CurrentLocation = on ? Location : null;
        }
        public static bool AutoTime = true;
        public static readonly List<string> Notices = new();
        public static void Notice(string text) { lock (Notices) Notices.Add(text); }
    }

    /// <summary>Stands in for SavePdf.cs: downloads to the data folder's files/ (a document of a fixed *.example host from
    /// DocsUrl/path), opening shows the path.</summary>
    public class SavePdfStandIn : ISavePdf
    {
        public static string DocsUrl;

        public async Task<string> SavePdfToDisk(string Id, string url)
        {
            try
            {
                if (Uri.TryCreate(url, UriKind.Absolute, out var u) && u.Host.EndsWith(".example")) url = DocsUrl + u.PathAndQuery;
                using var client = new HttpClient();
                var data = await client.GetByteArrayAsync(url);
                var folder = Directory.CreateDirectory(Path.Combine(Phone.DataDir, "files")).FullName;
                var path = Path.Combine(folder, Id + ".pdf");
                File.WriteAllBytes(path, data);
                return path;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void OpenPdf(string filepath) => Phone.Notice(File.Exists(filepath) ? "PDF viewer opened " + filepath : "No Application Available to View PDF");
    }

    /// <summary>Stands in for VideoCompress.cs: videos kept in the data folder's Download/.</summary>
    public class VideoCompressStandIn : IVideoCompress
    {
        static string Folder => Directory.CreateDirectory(Path.Combine(Phone.DataDir, "Download")).FullName;

        public Task<bool> CompressVideo(string inputPath, string outputPath)
        {
            try { File.Copy(inputPath, Path.Combine(Folder, Guid.NewGuid() + ".mp4")); }
            catch (Exception) { }
            return Task.FromResult(true);
        }

        public async Task<string> SaveVideoToDisk(Offline_Prd_Video data, string url)
        {
            try
            {
                var path = Path.Combine(Folder, data.Itm_cd + ".mp4");
                using var client = new HttpClient();
                File.WriteAllBytes(path, await client.GetByteArrayAsync(url));
                data.Video_Url = path;
                return path;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public bool VerifyVideoFileExists(string url) => File.Exists(url);

        public string DeleteVideo(string filepath)
        {
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
                return "Ok";
            }
            return "The selected file does not exist";
        }

        public void ShowToast(string message) => Phone.Notice("toast: " + message);

        public List<Offline_Prd_Video> GetAllDownloadedVideos() =>
            new DirectoryInfo(Folder).GetFiles("*.*", SearchOption.AllDirectories).Where(f => f.Name.Contains("rbpapp")).Select(f => new Offline_Prd_Video
            {
                Dso_Cd = GlobalClass.Retailer_code,
                Itm_cd = f.Name.Split('-')[1].Split('.')[0],
                Itm_nm = string.Empty,
                Video_Url = Path.Combine(Folder, "rbpapp-" + f.Name.Split('-')[1].Split('.')[0] + ".mp4"),
                Device_Id = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id
            }).ToList();
    }

    /// <summary>Stands in for SettingsServiceAndroid.cs: GPS and automatic time are the Phone's switches.</summary>
    public class SettingsStandIn : ISettingsService
    {
        public void OpenSettings()
        {
            if (!Phone.GpsOn) Phone.Notice("location settings opened");
        }

        public async Task<bool> OpenDateTimeSetting()
        {
            if (Phone.AutoTime) return true;
            await UserDialogs.Instance.AlertAsync("Please Set Auto Date Time!");
            Phone.Notice("date settings opened");
            return false;
        }

        public int GetGPSLocationModeSettings() => Phone.GpsOn ? 3 : -1;

        public bool OpenGPSSettings()
        {
            Phone.Notice("location settings opened");
            return Phone.GpsOn;
        }

        public bool GetGPSLocationStatusSettings() => Phone.GpsOn;

        public void OpenAppSettings() => Phone.Notice("app settings opened");
    }

    /// <summary>Stands in for CloseApplication.cs: CloseApp ends the program.</summary>
    public class CloseApplicationStandIn : ICloseApplication
    {
        public void CloseApp() => AppDriver.Current?.Close("the app closed itself");

        public void ShowPopup() => Phone.Notice("image popup shown");
    }
}
