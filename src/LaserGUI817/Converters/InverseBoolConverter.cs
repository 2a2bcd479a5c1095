/*
 * A WPF converter that negates a bool for targets of type bool or bool?. Any other target type
 * throws InvalidOperationException, and ConvertBack always throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LaserGUI817.Converters
{
    /// <summary>
    /// Returns the opposite Boolean value of the one passed to it.
    /// </summary>
    [ValueConversionAttribute(typeof(bool), typeof(bool))]
    class InverseBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(bool?))
            {
                // The value is unboxed as bool, so a null or non-bool value throws instead of
                // converting.
                return !((bool)value);
            }
            else if (targetType == typeof(bool))
                return !((bool)value);
            else
                throw new InvalidOperationException("The target must be a boolean");
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
