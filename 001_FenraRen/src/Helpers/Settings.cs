using System;
using System.IO;

namespace FenraRen.Helpers
{
    /// <summary>The app's settings, kept in a file of the local data folder so they last across restarts.</summary>
    public static class Settings
    {
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GeneralSettings.json");

        public static string GeneralSettings
        {
            get => File.Exists(FilePath) ? File.ReadAllText(FilePath) : "";
            set { if (value == null) File.Delete(FilePath); else File.WriteAllText(FilePath, value); }
        }
    }
}
