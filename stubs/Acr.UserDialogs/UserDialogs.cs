// Stands in for Acr.UserDialogs: its dialogs are shown as Xamarin.Forms page dialogs on the page on top,
// and the loading indicator is the static LoadingText (null while hidden) that the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using StandIns;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType { Black, Gradient, Clear, None }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public Action<bool> OnAction { get; set; }

        public ConfirmConfig UseYesNo()
        {
            OkText = "Yes";
            CancelText = "No";
            return this;
        }

        public ConfirmConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }
    }

    public class ActionSheetOption
    {
        public ActionSheetOption(string text, Action action = null) { Text = text; Action = action; }
        public string Text { get; }
        public Action Action { get; }
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public IList<ActionSheetOption> Options { get; } = new List<ActionSheetOption>();

        /// <summary>
        /// The icon argument is ignored in this stub, unlike Acr.UserDialogs, which keeps it as the
        /// option's icon.
        /// </summary>
        public ActionSheetConfig Add(string text, Action action = null, string icon = null)
        {
            Options.Add(new ActionSheetOption(text, action));
            return this;
        }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        static string loadingText;

        /// <summary>The text of the loading indicator while it shows, else null.</summary>
        public static string LoadingText => loadingText;

        /// <summary>
        /// maskType is ignored here, unlike Acr.UserDialogs, which uses it to set the overlay
        /// behind the loading indicator.
        /// </summary>
        public void ShowLoading(string title = null, MaskType? maskType = null) => loadingText = title ?? "Loading";

        public void HideLoading() => loadingText = null;

        public void Alert(string message, string title = null, string okText = null) =>
            Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? "Ok" });

        public void Alert(AlertConfig config) => Device.BeginInvokeOnMainThread(async () =>
        {
            await TopPage.Get().DisplayAlert(config.Title, config.Message, config.OkText);
            config.OnAction?.Invoke();
        });

        /// <summary>
        /// cancelToken is ignored in this stub, while Acr.UserDialogs closes the alert when the
        /// token is cancelled.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null) =>
            Device.InvokeOnMainThreadAsync(() => TopPage.Get().DisplayAlert(title, message, okText ?? "Ok"));

        public void Confirm(ConfirmConfig config) => Device.BeginInvokeOnMainThread(async () =>
        {
            var ok = await TopPage.Get().DisplayAlert(config.Title, config.Message, config.OkText, config.CancelText);
            config.OnAction?.Invoke(ok);
        });

        public void ActionSheet(ActionSheetConfig config) => Device.BeginInvokeOnMainThread(async () =>
        {
            var picked = await TopPage.Get().DisplayActionSheet(config.Title, null, null, config.Options.Select(o => o.Text).ToArray());
            config.Options.FirstOrDefault(o => o.Text == picked)?.Action?.Invoke();
        });
    }
}
