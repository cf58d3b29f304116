// Stands in for Plugin.Media: taking or picking a photo asks on the app's screen for the path of a photo file on this
// machine; an empty answer cancels (null).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using StandIns;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public enum CameraDevice { Rear, Front }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CustomPhotoSize { get; set; } = 100;
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public CameraDevice DefaultCamera { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStream() => File.OpenRead(Path);
        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        /// <summary>
        /// Always true here, unlike Plugin.Media, which reports what the device supports.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsPickPhotoSupported => true;

        /// <summary>
        /// Options are ignored: the chosen file comes back unchanged, with no compression, resizing
        /// or saving into Directory as Plugin.Media does.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Ask("Camera");

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Ask("Photos");

        static async Task<MediaFile> Ask(string title)
        {
            var path = await TopPage.AskFile(title, "Path of the photo file (empty to cancel)");
            return path == null ? null : new MediaFile(path);
        }
    }
}
