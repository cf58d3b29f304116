/*
 * A NavigationPage that only passes its root page on to the base.
 */
using Xamarin.Forms;

namespace FenraRen.Controls
{
    public class MasterNavigationPage : NavigationPage
    {
        public MasterNavigationPage(Page root) : base(root)
        {
        }
    }
}
