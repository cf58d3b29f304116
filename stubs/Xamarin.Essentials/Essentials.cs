// Stands in for the device part of Xamarin.Essentials 1.8.1 (same namespaces, signatures and enum values, for the
// members the app calls). What the device would open (browser, launcher, dialer, e-mail) is kept in StandIn.Opened;
// the network state, app version and location are set by the host.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The host's view of the device (not part of Xamarin.Essentials).</summary>
    public static class StandIn
    {
        /// <summary>What was opened, oldest first: "browser URL", "launcher URI", "dialer NUMBER", "email TO | SUBJECT | BODY".</summary>
        public static List<string> Opened { get; } = new List<string>();

        internal static Task Open(string what)
        {
            lock (Opened) Opened.Add(what);
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess { Unknown = 0, None = 1, Local = 2, ConstrainedInternet = 3, Internet = 4 }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum PermissionStatus { Unknown = 0, Denied = 1, Disabled = 2, Granted = 3, Restricted = 4 }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        /// <summary>On this machine the app holds the permission.</summary>
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            public virtual Task<PermissionStatus> RequestAsync() => CheckStatusAsync();
        }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; set; } = "1.0";
        public static string CurrentBuild { get; set; } = "1";
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density) { Width = width; Height = height; Density = density; }
        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>A phone's screen in physical pixels: 1080 x 1920 at density 3.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, 3);
    }

    public enum BrowserLaunchMode { SystemPreferred = 0, External = 1 }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) => StandIn.Open("browser " + new Uri(uri).AbsoluteUri);
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri) => StandIn.Open("launcher " + uri.AbsoluteUri);
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            StandIn.Open("dialer " + number);
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) =>
            StandIn.Open("email " + string.Join(", ", message.To ?? new List<string>()) + " | " + message.Subject + " | " + message.Body);
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
        public FeatureNotSupportedException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class Location
    {
        public Location() { }
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum GeolocationAccuracy { Default = 0, Lowest = 1, Low = 2, Medium = 3, High = 4, Best = 5 }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) { DesiredAccuracy = accuracy; }
        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>The device's position, null while it has no fix (this machine has no GPS).</summary>
        public static Location CurrentLocation { get => current; set => current = value; }

        static Location current;

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(CurrentLocation);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(CurrentLocation);
    }
}
