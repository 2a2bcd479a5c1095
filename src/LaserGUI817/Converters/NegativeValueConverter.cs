/*
 * Converts a numeric string to its distance from 100 for data binding, in both directions: "30"
 * becomes "70" and "70" becomes "30", so ConvertBack undoes Convert.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls.DataVisualization.Charting;

namespace LaserGUI817.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    class NegativeValueConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            double out_val;

            // Non-numeric text or a null value fails TryParse and yields null. A value that is not
            // a string throws at the cast.
            if (double.TryParse((string)value, out out_val))
            {
                // Returns a string, matching the required targetType.
                return (100 - out_val).ToString();
            }
            else
            {
                return null;
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(string))
            {
                throw new InvalidOperationException("The target must be a string");
            }

            double out_val;

            if (double.TryParse((string)value, out out_val))
            {
                // Same formula as Convert, because subtracting from 100 twice gives back the
                // original number.
                return (100 - out_val).ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
