// Stands in for Microsoft.AppCenter (+ .Analytics, .Crashes): what the app sends to App Center is kept, one line
// per event or error, in AppCenter.Sent, once AppCenter.Start has named the service and while it is enabled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public enum LogLevel { Verbose, Debug, Info, Warn, Error, Assert, None }

    public static class AppCenter
    {
        internal static readonly HashSet<Type> Started = new HashSet<Type>();
        internal static readonly HashSet<Type> Disabled = new HashSet<Type>();

        /// <summary>What was sent, oldest first.</summary>
        public static List<string> Sent { get; } = new List<string>();

        public static LogLevel LogLevel { get; set; } = LogLevel.Assert;

        /// <summary>
        /// The app secret is ignored and the services count as started whatever it is, unlike App
        /// Center, which uses the secret to send to the app's data on the service.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (Sent) Started.UnionWith(services);
        }

        internal static void Send(Type service, string what, IDictionary<string, string> properties)
        {
            // Properties are kept whole here, unlike App Center, which keeps at most 20 per event
            // and truncates long keys and values.
            lock (Sent)
                if (Started.Contains(service) && !Disabled.Contains(service))
                    Sent.Add(what + (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}"));
        }

        internal static Task SetEnabled(Type service, bool enabled)
        {
            lock (Sent) if (enabled) Disabled.Remove(service); else Disabled.Add(service);
            return Task.CompletedTask;
        }

        internal static Task<bool> IsEnabled(Type service)
        {
            lock (Sent) return Task.FromResult(Started.Contains(service) && !Disabled.Contains(service));
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null) =>
            AppCenter.Send(typeof(Analytics), "Event " + name, properties);

        public static Task SetEnabledAsync(bool enabled) => AppCenter.SetEnabled(typeof(Analytics), enabled);

        public static Task<bool> IsEnabledAsync() => AppCenter.IsEnabled(typeof(Analytics));
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null) =>
            AppCenter.Send(typeof(Crashes), "Error " + exception?.GetType().Name + ": " + exception?.Message, properties);

        public static Task SetEnabledAsync(bool enabled) => AppCenter.SetEnabled(typeof(Crashes), enabled);

        public static Task<bool> IsEnabledAsync() => AppCenter.IsEnabled(typeof(Crashes));
    }
}
