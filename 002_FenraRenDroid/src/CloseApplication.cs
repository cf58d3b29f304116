/*
 * Gives shared Xamarin.Forms code two app-wide actions through the dependency service: ending the
 * app process and showing a dialog with no title bar. ShowPopup hands off to a new TempActivity
 * instance, which builds the dialog on the current Forms activity context and shows it.
 */
using FenraRen.Custom;
using Android.App;
using Android.Content;
using Android.Views;
using FenraRen.Droid;
using Xamarin.Forms;
using Android.OS;

[assembly: Dependency(typeof(CloseApplication))]
namespace FenraRen.Droid
{
    public class CloseApplication : ICloseApplication
    {
        /// <summary>
        /// Kills the current process by its own id, so the app ends at once without running any
        /// activity lifecycle callbacks.
        /// </summary>
        public void CloseApp()
        {
            // Close android application    
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        public void ShowPopup()
        {
            TempActivity tempActivity = new TempActivity();
            tempActivity.ShowPopup();

        }
    }

    public class TempActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        public void ShowPopup()
        {
            Context activityContext = Forms.Context;
            Dialog dialog = new Dialog(activityContext);
            // RequestFeature has to come before SetContentView, because Android rejects window
            // features that are requested after the content is set.
            dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            dialog.SetContentView(LayoutInflater.From(activityContext).Inflate(Resource.Layout.image_layout, null));

            dialog.Show();
        }
    }

}
