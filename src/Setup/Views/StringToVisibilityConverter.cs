/*
 * Maps a bound value to Visibility so that only a non-empty string makes the element visible.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace Setup.Views
{
    public sealed class StringToVisibilityConverter : IValueConverter
    {
        public StringToVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, non-string values and "" give Collapsed, while whitespace such as " " counts
            // as non-empty and gives Visible.
            return value is string s ? (string.IsNullOrEmpty(s) ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
