/*
 * Downloads a PDF from a URL into a fixed app folder, names the file after the given id, and opens
 * a saved file in whichever viewer app handles it. SavePdfToDisk returns the path it wrote, or
 * null if anything fails. That path is what OpenPdf expects: OpenPdf turns it into a content URI
 * through the FileProvider authority so that another app can read it.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using AndroidX.Core.Content;
using Java.IO;
using FenraRen.Droid;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(SavePdf))]
namespace FenraRen.Droid
{
    public class SavePdf : ISavePdf
    {
        public SavePdf()
        {
        }
        public async Task<string> SavePdfToDisk(string Id, string url)
		{
			try
			{
                WebClient wc = new WebClient();

                // The whole file is downloaded synchronously into memory before anything is
                // written to disk.
                byte[] data = wc.DownloadData(url);

                string externalStoragePath = string.Empty;
                externalStoragePath = "/storage/emulated/0/Android/data/com.obvimex.brilerel/files/";
                // For Id "123" the path becomes .../files/123.pdf, and WriteAllBytes overwrites
                // any existing file with that name.
                var pdfPath = System.IO.Path.Combine(externalStoragePath.ToString(), Id + ".pdf");

                System.IO.File.WriteAllBytes(pdfPath, data);

                // returns the path to the file on the disk
                return pdfPath;
            }
            catch (Exception ex)
			{
				// Any failure in the download or the write returns null, so callers must check for
				// null instead of catching exceptions.
				return null;
			}
        }

        public void OpenPdf(string FilePath)
        {
            try //to open the file in a viewer app
            {
                // For "/x/doc.pdf" the extension is "pdf", which gives the MIME type
                // "application/pdf".
                string extension = MimeTypeMap.GetFileExtensionFromUrl(FilePath);
                // The authority must match the provider declared in the manifest, and the file
                // must lie under a path that provider exposes; otherwise GetUriForFile throws and
                // the toast below is shown.
                Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Application.Context, "com.obvimex.brilerel.fileprovider", new Java.IO.File(FilePath));
                Application.Context.GrantUriPermission(Application.Context.PackageName, uri, ActivityFlags.GrantReadUriPermission);

                Intent intent = new Intent();
                intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
                intent.SetAction(Intent.ActionView);
                intent.SetDataAndType(uri, "application/" + extension);

                Application.Context.StartActivity(intent);
            }
            catch (Exception ex) //if no app is available to open the file
            {
                // This catch covers every exception in the block, including a missing viewer app
                // and a path the provider rejects.
                Android.Widget.Toast.MakeText(Application.Context, "No Application Available to View PDF", Android.Widget.ToastLength.Short).Show();
            }

        }
    }
}
