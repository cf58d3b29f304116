// Shared by the device stand-ins in stubs/ (linked into each): the page on top of the app's screen, and a question asked there.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace StandIns
{
    internal static class TopPage
    {
        internal static Page Get()
        {
            Page p = PopupNavigation.Instance.PopupStack.LastOrDefault();
            if (p != null) return p;
            p = Application.Current.MainPage;
            p = p.Navigation.ModalStack.LastOrDefault() ?? p;
            while (true)
            {
                if (p is FlyoutPage f) p = f.Detail;
                else if (p is NavigationPage n && n.CurrentPage != null) p = n.CurrentPage;
                else if (p is TabbedPage t && t.CurrentPage != null) p = t.CurrentPage;
                else return p;
            }
        }

        /// <summary>Asks on the top page; null when the answer is empty or cancelled.</summary>
        internal static Task<string> Ask(string title, string message) =>
            Device.InvokeOnMainThreadAsync(async () =>
            {
                var answer = await Get().DisplayPromptAsync(title, message);
                return string.IsNullOrEmpty(answer) ? null : answer;
            });

        /// <summary>Asks for the path of an existing file until one is given; null when cancelled.</summary>
        internal static async Task<string> AskFile(string title, string message, string[] types = null)
        {
            while (true)
            {
                var path = await Ask(title, message);
                if (path == null || System.IO.File.Exists(path) && (types == null || types.Any(t => path.EndsWith(t, System.StringComparison.OrdinalIgnoreCase))))
                    return path;
            }
        }
    }
}
