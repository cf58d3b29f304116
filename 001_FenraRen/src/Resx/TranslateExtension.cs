/*
 * A XAML markup extension that turns its Text key into the string localized for
 * App.LanguagePreference.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Resx
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        /// <summary>
        /// A null Text yields an empty string, and a key missing from the resources yields the key
        /// itself.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider) =>
            Text == null ? "" : AppResources.ResourceManager.GetString(Text, new CultureInfo(App.LanguagePreference)) ?? Text;
    }
}
