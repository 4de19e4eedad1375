/*
 * Turns a window height into a scale factor relative to 768 units, never below 1: a height of 1536
 * gives 2.0, while 600 gives 1. ConvertBack multiplies by 768.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Oracle.GDPR.Convertes
{
    public class WindowHeightToScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scale = ((double)value / 768d);
            if (scale < 1d)
                return 1;
            return scale;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value * 768d;
        }
    }
}
