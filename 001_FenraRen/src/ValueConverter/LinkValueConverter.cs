using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenraRen.ValueConverter
{
    /// <summary>True when the bound link (a URL, a number) is not blank, so its tap target shows.</summary>
    public class LinkValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrWhiteSpace(value?.ToString());

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
