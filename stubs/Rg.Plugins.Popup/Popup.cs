// Stands in for Rg.Plugins.Popup: a popup is a page laid over the app's pages. PopupNavigation.Instance keeps the stack
// (PopupStack, read-only, last = on top); a push shows the popup (renders it and raises OnAppearing), a pop hides it
// (raises OnDisappearing).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
    }

    internal class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

        /// <summary>
        /// animate is ignored, unlike the library, which plays the popup's animation when it is
        /// true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true) => Device.InvokeOnMainThreadAsync(() =>
        {
            if (stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
            page.Parent = Application.Current.MainPage;
            stack.Add(page);
            Render(page);
            ((IPageController)page).SendAppearing();
        });

        public Task PopAsync(bool animate = true) => Device.InvokeOnMainThreadAsync(() =>
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            Remove(stack[stack.Count - 1]);
        });

        public Task PopAllAsync(bool animate = true) => Device.InvokeOnMainThreadAsync(() =>
        {
            if (stack.Count == 0)
                throw new IndexOutOfRangeException("No Page in PopupStack");
            while (stack.Count > 0)
                Remove(stack[stack.Count - 1]);
        });

        void Remove(PopupPage page)
        {
            ((IPageController)page).SendDisappearing();
            stack.Remove(page);
            page.Parent = null;
        }

        /// <summary>
        /// Only marks the page and its children platform-enabled, unlike the library, which creates
        /// native renderers and shows them over the app.
        /// </summary>
        static void Render(Element e)
        {
            if (e is VisualElement v)
                v.IsPlatformEnabled = true;
            foreach (var child in ((IElementController)e).LogicalChildren)
                Render(child);
        }
    }
}
