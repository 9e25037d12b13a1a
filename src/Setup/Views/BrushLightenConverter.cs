/*
 * Produces a lighter copy of a bound SolidColorBrush and passes every other value through
 * unchanged.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;

namespace Setup.Views
{
    public sealed class BrushLightenConverter : IValueConverter
    {
        public BrushLightenConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is SolidColorBrush originalBrush)
            {
                Color originalColor = originalBrush.Color;

                // Each channel gains 30 and is capped at 255, so (240, 100, 0) becomes (255, 130,
                // 30). FromRgb sets alpha to 255, so a translucent brush comes back opaque.
                byte r = (byte)Math.Min(originalColor.R + 30, 255);
                byte g = (byte)Math.Min(originalColor.G + 30, 255);
                byte b = (byte)Math.Min(originalColor.B + 30, 255);

                return new SolidColorBrush(Color.FromRgb(r, g, b));
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
