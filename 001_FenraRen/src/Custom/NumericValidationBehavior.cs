/*
 * Strips every non-digit from an Entry's text as it changes, so "12a3" becomes "123". The handler
 * is subscribed on attach and removed on detach. Rewriting Text fires TextChanged again with
 * all-digit text, which the check lets through, so it stops there.
 */
using System.Linq;
using Xamarin.Forms;

namespace FenraRen.Custom
{
    /// <summary>Keeps only the digits of what is typed into the entry.</summary>
    public class NumericValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.NewTextValue) && !args.NewTextValue.All(char.IsDigit))
                ((Entry)sender).Text = new string(args.NewTextValue.Where(char.IsDigit).ToArray());
        }
    }
}
