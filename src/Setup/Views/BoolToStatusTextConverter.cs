/*
 * Turns a bound bool into display text: a fixed prefix followed by one of two status strings,
 * chosen by the value.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Setup.Views
{
    public sealed class BoolToStatusTextConverter : IValueConverter
    {
        public BoolToStatusTextConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                string status = boolValue ? StringLookup.GetString(1528221175) : StringLookup.GetString(1528221153);
                return StringLookup.GetString(1528221083) + status;
            }
            // Non-bool input, including null, returns UnsetValue, so the binding uses its fallback
            // value instead of showing any text.
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
