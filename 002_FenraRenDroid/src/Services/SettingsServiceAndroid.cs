/*
 * Lets shared code check and change the device settings the app relies on: GPS provider state,
 * location mode, automatic date-time and the app's own settings page. The checks read
 * LocationManager and the global and secure settings tables. The open methods launch system
 * settings screens as intents and return at once, not when the user comes back.
 */
using System;
using Android.App;
using Android.Content;
using FenraRen.Services;
using Android.Net;
using Xamarin.Forms;
using static System.Environment;
using Plugin.CurrentActivity;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.Provider;
using FenraRen.Droid.Services;
using Android.Locations;

[assembly: Dependency(typeof(SettingsServiceAndroid))]
namespace FenraRen.Droid.Services
{
    public class SettingsServiceAndroid : ISettingsService
    {
        /// <summary>
        /// Opens the location settings screen only when GPS is off. NewTask is required because the
        /// intent starts from the application context, not from an activity.
        /// </summary>
        public void OpenSettings()
        {
            LocationManager mgr = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            if (!mgr.IsProviderEnabled(LocationManager.GpsProvider))
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.MultipleTask);
                Application.Context.StartActivity(intent);
            }
        }

        public async Task<bool> OpenDateTimeSetting()
        {
            var result = false;
            // Uses the foreground activity so the settings screen opens in the current task. The
            // alert is awaited, so the screen opens only after the user dismisses it.
            var context = CrossCurrentActivity.Current.Activity;
            int autoTime = Settings.Global.GetInt(context.ContentResolver, Settings.Global.AutoTime);
            // AutoTime is 1 when automatic time is on. The value 0 means manual time, and it is
            // the only case that returns false.
            if (autoTime == 0)
            {
                await UserDialogs.Instance.AlertAsync("Please Set Auto Date Time!");
                context.StartActivity(new Intent(Android.Provider.Settings.ActionDateSettings));
            }
            else
            {
                result = true;
            }
            return result;
        }

        public bool OpenGPSSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            var context = CrossCurrentActivity.Current.Activity;
            context.StartActivity(intent);

            // GPS state is read right after StartActivity returns, before the user can act on the
            // settings screen, so the result reflects the state at call time.
            LocationManager mgr = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            var returnValue = mgr.IsProviderEnabled(LocationManager.GpsProvider);
            return returnValue;
        }

        public bool GetGPSLocationStatusSettings()
        {
            var manager = (LocationManager)Android.App.Application.Context.
                GetSystemService(Context.LocationService);

            var enabled = manager.IsProviderEnabled(LocationManager.GpsProvider);

            return enabled;
        }
        public int GetGPSLocationModeSettings()
        {
            LocationManager lm = (LocationManager)Android.App.Application.Context.GetSystemService(Context.LocationService);

            bool gps_enabled = lm.IsProviderEnabled(LocationManager.GpsProvider);

            if (gps_enabled)
            {
                // Returns the secure LocationMode value only while GPS is enabled. The value -1
                // marks GPS as off, so callers can tell it apart from every mode value.
                return Settings.Secure.GetInt(Android.App.Application.Context.ContentResolver, Settings.Secure.LocationMode);
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// As an explicit interface implementation, this is reachable only through an
        /// ISettingsService reference. The package URI makes the screen show this app's details, so
        /// the package name must match the installed app id.
        /// </summary>
        void ISettingsService.OpenAppSettings()
        {
            Intent i = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);

            i.AddFlags(ActivityFlags.NewTask);
            string packageName = "com.obvimex.brilerel";
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", packageName, null);
            i.SetData(uri);
            Android.App.Application.Context.StartActivity(i);
        }
    }
}
