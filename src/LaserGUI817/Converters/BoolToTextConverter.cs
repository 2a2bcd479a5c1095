/*
 * A WPF value converter that maps a bool to one of two strings fixed at construction: false gives
 * falseText and true gives trueText. Anything that is not a bool, null included, throws
 * ArgumentException. ConvertBack always throws, so bindings that use it must be one-way.
 */
using System;
using System.Windows.Data;

namespace LaserGUI817.Converters
{
    class BoolToTextConverter : IValueConverter
    {
        private string trueText;
        private string falseText;

        public BoolToTextConverter(string trueText, string falseText)
        {
            this.trueText = trueText;
            this.falseText = falseText;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool)
            {
                return ((bool)value == false) ? falseText : trueText;
            }

            throw new ArgumentException("Value should be boolean type.");

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
