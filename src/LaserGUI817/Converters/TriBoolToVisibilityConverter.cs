using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace LaserGUI817.Converters {
    /// <summary>
    /// Converts bool? type variable to visibility. <br/>
    /// True is Visible. <br/>
    /// False and Null is Collapsed
    /// </summary>
    class TriBoolToVisibilityConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // A boxed bool? is either null or a boxed bool, so this also matches plain bool
            // values; a null value is handled separately and yields Collapsed.
            if (value == null || value is bool?) {
                bool? v = (bool?)value;
                if (v.HasValue && v.Value)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            else
                return value;
        }

        /// <summary>
        /// One-way only; bindings using this converter must not be TwoWay or the UI will throw on
        /// write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

    } // class
} // namespace
