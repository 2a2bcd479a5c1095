/*
 * Turns a bool into a green brush (true) or a red brush (false) for WPF bindings.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace LaserGUI817.Converters
{
    class BoolToBackGround : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is System.Boolean)
            {
                if((bool)value==true)
                return System.Windows.Media.Brushes.Green;
                else
                    return System.Windows.Media.Brushes.Red;
            }
            // Any value that is not a bool, including null, is returned unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only; a binding that tries to write back gets
            // NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
