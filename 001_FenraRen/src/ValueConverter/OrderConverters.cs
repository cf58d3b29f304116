using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenraRen.ValueConverter
{
    /// <summary>A catalogue row's IsBilled ("1": the retailer has bought the item before) to its row colour.</summary>
    public class CellColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value as string == "1" ? Color.FromHex("#E3F2FD") : Color.White;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>An order's status text to its colour: cancelled red, delivered or approved green, anything else (pending) orange.</summary>
    public class StatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = (value as string ?? "").ToUpperInvariant();
            if (status.Contains("CANCEL") || status.Contains("REJECT")) return Color.Red;
            if (status.Contains("DELIVERED") || status.Contains("APPROVED") || status.Contains("DISPATCH")) return Color.Green;
            return Color.FromHex("#EC5925");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>A web order's Order_Status to whether its countdown to cancellation shows: while it waits for delivery ("A") or is open ("E").</summary>
    public class CountdownConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value as string == "A" || value as string == "E";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>In the edit list only open orders ("E") still count down; "A" there means delivered.</summary>
    public class EditCountdownConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value as string == "E";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>A web order with a GSTN number (to be billed to a business) gets a tinted card.</summary>
    public class GSTNOrderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            string.IsNullOrWhiteSpace(value as string) ? Color.White : Color.FromHex("#FFF8E1");

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
