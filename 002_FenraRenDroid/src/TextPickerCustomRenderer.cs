/*
 * Styles the Android native control behind CustomTextPicker, registered by the assembly attribute
 * above. When an element attaches, it applies the element's text color, a gray hint and a rounded
 * white background; afterwards only TextColor changes are re-applied.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using FenraRen;
using FenraRen.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
[assembly: ExportRenderer(typeof(CustomTextPicker), typeof(TextPickerCustomRenderer))]
namespace FenraRen.Droid
{
    public class TextPickerCustomRenderer : PickerRenderer
    {
        public TextPickerCustomRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Element is null while the renderer is detaching, so styling is skipped then.
            CustomTextPicker textPicker = (CustomTextPicker)Element;

            if (textPicker != null)
            {
                SetTextColor(textPicker);

                Control.SetHintTextColor(Android.Graphics.Color.Gray);

                // Android takes the corner radius and stroke width in raw pixels, so the border
                // looks thinner on denser screens.
                GradientDrawable gradientDrawable = new GradientDrawable();
                gradientDrawable.SetColor(Android.Graphics.Color.White);
                gradientDrawable.SetCornerRadius(10);
                gradientDrawable.SetStroke(2, Android.Graphics.Color.LightGray);
                Control.SetBackgroundDrawable(gradientDrawable);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Property changes can arrive before the native control exists or after it is gone.
            if (Control == null)
            {
                return;
            }

            CustomTextPicker textPicker = (CustomTextPicker)Element;

            // Other property changes are left to the base renderer.
            if (e.PropertyName == CustomTextPicker.TextColorProperty.PropertyName)
            {
                Control.SetTextColor(textPicker.TextColor.ToAndroid());
            }
        }

        void SetTextColor(CustomTextPicker textPicker)
        {
            Control.SetTextColor(textPicker.TextColor.ToAndroid());
        }
    }
}
