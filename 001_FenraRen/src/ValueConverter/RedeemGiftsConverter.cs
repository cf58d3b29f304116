/*
 * Appends " Points" to the gift's points value to make its label text. A null value gives just "
 * Points", and converting back is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenraRen.ValueConverters
{
    /// <summary>A gift's POINTS as the label under its name.</summary>
    public class RedeemGiftsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value + " Points";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
