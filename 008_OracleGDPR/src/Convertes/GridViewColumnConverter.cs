/*
 * WPF value converters for grid view columns: one maps a string cell value to display text through
 * a dictionary given at construction, and the other shows one fixed description whatever the bound
 * value is.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Oracle.GDPR.Convertes {
    public class GridViewColumnConverter : IValueConverter {
        private Dictionary<string, string> _dataSource;

        public GridViewColumnConverter(Dictionary<string, string> dataSource) {
            _dataSource = dataSource;
        }
        #region IValueConverter Members

        /// <summary>
        /// Only string values that are keys in the dictionary are translated; null, non-string
        /// values and unknown keys all yield an empty string instead of the raw value.
        /// </summary>
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture) {
            if (value != null && value is String) {
                var itemName = (string)value;
                if (_dataSource.ContainsKey(itemName)) {
                    return _dataSource[itemName];
                }
            }
            return "";
        }

        /// <summary>
        /// Converting back always returns null, so nothing is written back to the binding source.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture) {
            return null;
        }
        #endregion
    }

    public class GridViewDescriptionColumnConverter : IValueConverter {
        private string _itemDescription;

        public GridViewDescriptionColumnConverter(string itemDescription) {
            _itemDescription = itemDescription;
        }
        #region IValueConverter Members

        /// <summary>
        /// The bound value is ignored, so every row of the column shows the same text that was
        /// passed to the constructor.
        /// </summary>
        public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture) {
            return _itemDescription;
        }

        public object ConvertBack(object value, Type targetType,
                                  object parameter, CultureInfo culture) {
            return null;
        }
        #endregion
    }
}
