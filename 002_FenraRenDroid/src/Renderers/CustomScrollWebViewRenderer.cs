/*
 * Renders CustomScrollView elements as Android web views that keep every touch gesture for
 * themselves, so an enclosing scrolling container never takes over a drag that starts inside the
 * web content.
 */
using Android.Content;
using FenraRen.Custom;
using FenraRen.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomScrollView), typeof(CustomScrollWebViewRenderer))]
namespace FenraRen.Droid.Renderers
{
    class CustomScrollWebViewRenderer : WebViewRenderer
    {
        public CustomScrollWebViewRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        public override bool DispatchTouchEvent(Android.Views.MotionEvent e)
        {
            // This is asked for on every event, because the parent clears the disallow flag at the
            // start of each new gesture.
            Parent.RequestDisallowInterceptTouchEvent(true);
            return base.DispatchTouchEvent(e);
        }
    }
}
