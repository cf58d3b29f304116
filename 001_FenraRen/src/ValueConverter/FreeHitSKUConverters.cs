using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenraRen.ValueConverters
{
    /// <summary>A free-hit SKU's IS_PURCHASED ("Y" once the retailer bought it) to its cell colour.</summary>
    public class FreeHitSKUConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.Equals(value as string, "Y", StringComparison.OrdinalIgnoreCase) ? Color.LightGreen : Color.White;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>The card's Free_Hit_Sku to the visibility of its free-hit block: shown when the quarter has one.</summary>
    public class FreeHitSKUVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrWhiteSpace(value as string);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>The card's ShowFreeHitSKU to the height of its free-hit block (none when hidden, else as tall as it needs).</summary>
    public class FreeHitSKUSpaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool show && show ? -1d : 0d;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
