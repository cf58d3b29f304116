using Xamarin.Forms;

namespace FenraRen
{
    /// <summary>A Picker whose text the platform renderer (TextPickerCustomRenderer) draws in TextColor.</summary>
    public class CustomTextPicker : Picker
    {
    }
}
