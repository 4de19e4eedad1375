/*
 * Supplies a WPF binding converter that ignores the bound value and returns a new Image showing a
 * PNG resource packed in the executing assembly; converting back always throws.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Oracle.VsDevTools
{
    // Converts a row item into the arrow image that marks the current selected row
    public class ConvertItemToArrow : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                AssemblyName assemblyName = new AssemblyName(executingAssembly.FullName);
                string uriFormat = "pack://application:,,,/{0};component/src/OracleVsObjects/OracleVsResources/current_selected_row_2.png";
                // The assembly's simple name fills the pack URI, so the image is resolved from
                // this assembly's component resources.
                string uriString = string.Format(uriFormat, assemblyName.Name);

                Image arrowImage = new Image();
                BitmapImage bitmap = new BitmapImage();
                // UriSource has to be set between BeginInit and EndInit; EndInit starts the load.
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(uriString, UriKind.Absolute);
                bitmap.EndInit();
                arrowImage.Source = bitmap;
                return arrowImage;
            }
            catch (Exception e)
            {
                // Any failure is rethrown carrying only the message.
                throw new NotSupportedException(e.Message);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
