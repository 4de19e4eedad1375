/*
 * Turns a window width into a scale factor relative to 1024 units, never below 1: a width of 2048
 * gives 2.0, while 800 gives 1. ConvertBack multiplies by 1024.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Oracle.GDPR.Convertes
{
    public class WindowWidthToScaleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scale = ((double)value / 1024d);
            if (scale < 1d)
                return 1;
            return scale;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (double)value * 1024d;
        }
    }
}
