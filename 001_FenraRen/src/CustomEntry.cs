/*
 * Defines an Entry subclass that adds no members or behaviour beyond the base control.
 */
using Xamarin.Forms;

namespace FenraRen
{
    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }
    }
}
