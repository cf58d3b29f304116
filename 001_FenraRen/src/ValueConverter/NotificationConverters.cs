/*
 * Maps a notification's colour name to the colour and icon its list item shows. Both converters
 * treat a blank or non-string value as absent.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenraRen.ValueConverter
{
    /// <summary>The notification's colour name (e.g. "Red") as a Color.</summary>
    public class NotificationColorConverter : IValueConverter
    {
        /// <summary>
        /// ColorTypeConverter accepts names such as "Red" and hex such as "#FF0000". A blank value
        /// gives Color.Default.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrWhiteSpace(value as string) ? Color.Default : new ColorTypeConverter().ConvertFromInvariantString((string)value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>The notification's colour name as its icon, e.g. "Red" -> notification_red.png.</summary>
    public class NotificationImageConverter : IValueConverter
    {
        /// <summary>
        /// Lowercasing with the invariant culture keeps the file name the same on any device
        /// locale. A blank value returns null, so no image is shown.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrWhiteSpace(value as string) ? null : ImageSource.FromFile("notification_" + ((string)value).ToLowerInvariant() + ".png");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
