/*
 * Declares a WebView subclass that carries a bindable Uri string, stored through the Forms
 * property system rather than in a field.
 */
using System;
using Xamarin.Forms;

namespace FenraRen
{
    public class CustomWebView : WebView
    {
        /// <summary>
        /// Registers Uri with a null default, so an unset Uri reads as null.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create<CustomWebView, string>(p => p.Uri, default(string));

        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        public CustomWebView()
        {

        }
    }
}
