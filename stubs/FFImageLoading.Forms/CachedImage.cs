// Stands in for FFImageLoading: CachedImage is a Xamarin.Forms Image (the platform loads and caches its source).
// The app also imports FFImageLoading, .Cache, .Transformations and .Svg.Forms and calls nothing in them.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static bool FixedOnMeasureBehavior { get; set; } = true;
        public static bool FixedAndroidMotionEventHandler { get; set; } = true;
        public bool DownsampleToViewSize { get; set; }
        public int RetryCount { get; set; } = 3;
    }
}

namespace FFImageLoading { internal static class NamespaceMarker { } }
namespace FFImageLoading.Cache { internal static class NamespaceMarker { } }
namespace FFImageLoading.Transformations { internal static class NamespaceMarker { } }
namespace FFImageLoading.Svg.Forms { internal static class NamespaceMarker { } }
