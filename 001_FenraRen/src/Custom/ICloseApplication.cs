/*
 * Declares two parameterless actions with no result, left for platform code to implement.
 */
using Xamarin.Forms;

namespace FenraRen.Custom
{
    public interface ICloseApplication
    {
        void CloseApp();

        void ShowPopup();
    }
}
