/*
 * Replaces the renderer for every Xamarin.Forms ListView on Android so that each native list takes
 * part in nested scrolling and can scroll inside, and together with, an enclosing scrolling
 * parent.
 */
using Android.Content;
using FenraRen.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ListView), typeof(CustomListViewRenderer))]
namespace FenraRen.Droid.Renderers
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        public CustomListViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);


            // NewElement is null when the renderer is being detached, so the setting is applied
            // only when an element is attached.
            if (e.NewElement != null)
            {
                var nativeListView = Control;
                nativeListView.NestedScrollingEnabled = true;
            }
        }
    }
}
