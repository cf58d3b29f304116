/*
 * Defines a Label subclass that adds no members or behaviour beyond the base control.
 */
using Xamarin.Forms;

namespace FenraRen
{
    public class CustomLabel : Label
    {
        public CustomLabel()
        {

        }
    }
}
