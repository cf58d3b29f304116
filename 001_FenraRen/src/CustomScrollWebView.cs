/*
 * Defines a WebView subclass that adds no members or behaviour beyond the base control.
 */
using Xamarin.Forms;

namespace FenraRen
{
    public class CustomScrollWebView:WebView
    {
        public CustomScrollWebView()
        {
        }
    }
}
