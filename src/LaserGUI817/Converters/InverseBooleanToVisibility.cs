/*
 * Converts a bool to WPF Visibility with the sense inverted: true hides the element and false
 * shows it.
 */
namespace LaserGUI817.Converters
{
    using System;
    using System.Windows.Data;
    using System.Windows;

    class InverseBooleanToVisibility : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Hidden keeps the element's layout space; values that are not bool, null included,
            // pass through unchanged.
            if (value is bool)
                return (bool)value ? Visibility.Hidden : Visibility.Visible;

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();

        }
    }
}
