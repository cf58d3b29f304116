// Stands in for Plugin.DeviceInfo: this machine's values. Id is a GUID made from the machine's name (stable on
// one machine), Version the operating system's version, AppVersion the app's version (settable by the host).
using System;
using System.Security.Cryptography;
using System.Text;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        string Id { get; }
        string Version { get; }
        string AppVersion { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        /// <summary>The app's version name, as the package would report it.</summary>
        public static string AppVersionName { get; set; } = "1.0";

        public string Id { get; } = new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString();

        public string Version => Environment.OSVersion.Version.ToString();

        public string AppVersion => AppVersionName;
    }
}
