/*
 * Manages product videos kept for offline viewing in the app's external Downloads folder. It
 * downloads a video to a file named after the item code, checks for and deletes saved files, lists
 * them back as Offline_Prd_Video records, and opens a file in an outside viewer app. CompressVideo
 * writes a re-encoded copy under a new GUID name through IntentHelper. HandleActivity is a static
 * hook for activity results: it clears the shared busy flag and completes the shared pending task
 * with null when request 105 does not return Ok. All instances share the static fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Webkit;
using AndroidX.Core.Content;
using Java.IO;
using FenraRen.Models;
using FenraRen.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(VideoCompress))]
namespace FenraRen.Droid
{
    class VideoCompress : IVideoCompress
    {
        /// <summary>
        /// Resolves to null when the Forms context is not a MainActivity.
        /// </summary>
        static Activity CurrentActivity => Xamarin.Forms.Forms.Context as MainActivity;
        /// <summary>
        /// HandleActivity completes this with null when a request 105 is cancelled, if a source
        /// is held when that result arrives.
        /// </summary>
        private static TaskCompletionSource<String> _tcsVideo;
        private static bool isBusy;
        private static int duration;

        public static void HandleActivity(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            isBusy = false;
            // Only a non-Ok result for request 105 completes the task. An Ok result or any other
            // request code leaves the task untouched.
            if (requestCode == 105 && resultCode != Result.Ok)
                _tcsVideo?.TrySetResult(null);
        }

        public async Task<bool> CompressVideo(string path,string path2)
        {
            var tcs = new TaskCompletionSource<bool>();
            try
            {
                string externalStorageDirectory = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

                // Output goes to the app-specific external Downloads folder, the same folder that
                // GetAllDownloadedVideos scans.
                externalStorageDirectory = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                // A fresh GUID name means the compressed copy never overwrites an existing file,
                // and it never contains "rbpapp", so the listing method never picks it up.
                var videoPath = System.IO.Path.Combine(externalStorageDirectory.ToString(), System.Guid.NewGuid().ToString() + ".mp4");

                // The callback marks tcs as true when IntentHelper reports that it has finished.
                await IntentHelper.CompressVideo(path,videoPath, (msg) =>
                {
                    tcs.SetResult(true);
                });
            }
            catch (Exception ex)
            {
                tcs.SetResult(false);
                return false;
            }

            return true;
        }

        public async Task<String> SaveVideoToDisk(Offline_Prd_Video data,string url)
        {
            try
            {
                string externalStorageDirectory = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

                externalStorageDirectory = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                // For Itm_cd "A1" the path becomes .../A1.mp4, and a later download of the same
                // item overwrites it. The listing method only finds the file if the item code
                // contains "rbpapp".
                var videoPath = System.IO.Path.Combine(externalStorageDirectory.ToString(), data.Itm_cd + ".mp4");


                System.Net.WebClient wc = new System.Net.WebClient();
                // The whole video is downloaded into memory synchronously before anything is
                // written to disk.
                byte[] videoBytes = wc.DownloadData(url);

                System.IO.File.WriteAllBytes(videoPath, videoBytes);
                // Updates the passed record so the caller sees the local path. If the download or
                // write fails, the record is left unchanged and null is returned.
                data.Video_Url = videoPath;

                // returns the path to the file on the disk
                return videoPath;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public bool VerifyVideoFileExists(string url)
        {
            try
            {
                // File.Exists returns false for null or invalid paths rather than throwing.
                bool isExists = System.IO.File.Exists(url);
                return isExists;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works the same way as SavePdf.OpenPdf apart from the toast text and the MIME type: for
        /// "x.mp4" it is "video/mp4".
        /// </summary>
        public void OpenPdf(string FilePath)
        {
            try //to open the file in a viewer app
            {
                string extension = MimeTypeMap.GetFileExtensionFromUrl(FilePath);
                Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Application.Context, "com.obvimex.brilerel.fileprovider", new Java.IO.File(FilePath));
                Application.Context.GrantUriPermission(Application.Context.PackageName, uri, ActivityFlags.GrantReadUriPermission);

                Intent intent = new Intent();
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndType(uri, "video/" + extension);

                Application.Context.StartActivity(intent);
            }
            catch (Exception ex) //if no app is available to open the file
            {
                Android.Widget.Toast.MakeText(Application.Context, "No Application Available to View Video", Android.Widget.ToastLength.Short).Show();
            }

        }

        public string DeleteVideo(string filepath)
        {
            // Returns "Ok" after a deletion, or a message when the file is missing. File.Delete
            // can still throw if it is denied access.
            var isExists = System.IO.File.Exists(filepath);
            if (isExists)
            {
                System.IO.File.Delete(filepath);
                return "Ok";
            }

            return "The selected file does not exist";
        }

        public void ShowToast(string message)
        {
            Android.Widget.Toast toast = new Android.Widget.Toast(Android.App.Application.Context);
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Long).Show();
        }

        public List<Offline_Prd_Video> GetAllDownloadedVideos()
        {
            List<Offline_Prd_Video> videoResultWrapperList = new List<Offline_Prd_Video>();

            DirectoryInfo info = new DirectoryInfo(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath);
            // Searches every subfolder of the Downloads folder, not only the top level.
            FileInfo[] Files = info.GetFiles("*.*", SearchOption.AllDirectories);
            // A name matches if it contains "rbpapp" anywhere, and the match is case-sensitive.
            var filerecords = Files.Where(x => x.Name.Contains("rbpapp"));

            if (filerecords != null && filerecords.Count() > 0)
            {
                foreach (var o in filerecords)
                {
                    // For "rbpapp-1001.mp4", Split('-')[1] gives "1001.mp4" and Split('.')[0]
                    // gives "1001", so Itm_cd is "1001" and Video_Url is rebuilt as
                    // .../rbpapp-1001.mp4. A matching name with no '-' makes index 1 throw, and
                    // nothing here catches it. Every record shares the current retailer code and
                    // the device id.
                    videoResultWrapperList.Add(new Offline_Prd_Video
                    {
                        Dso_Cd = GlobalClass.Retailer_code,
                        Itm_cd = !string.IsNullOrWhiteSpace(o.Name.Split('-')[1].Split('.')[0]) ? o.Name.Split('-')[1].Split('.')[0] : string.Empty,
                        Itm_nm = string.Empty,
                        Video_Url = System.IO.Path.Combine(Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDownloads).AbsolutePath, "rbpapp-" + o.Name.Split('-')[1].Split('.')[0] + ".mp4"),
                        Device_Id = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id
                    });
                }
            }

            return videoResultWrapperList;
        }

    }
}
