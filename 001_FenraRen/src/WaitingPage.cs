/*
 * An empty content page with no layout or behaviour of its own.
 */
using Xamarin.Forms;

namespace FenraRen
{
    public class WaitingPage : ContentPage
    {
    }
}
