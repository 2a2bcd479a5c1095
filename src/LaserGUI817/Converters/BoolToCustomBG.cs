/*
 * Turns a bool binding value into one of two stored background brushes for WPF: red-tinted for
 * true and green-tinted for false, unless the constructor that takes colours is used. Any non-bool
 * value passes through unchanged, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace LaserGUI817.Converters
{
	/// <summary>
	/// Converter from a bool to an on/off background brush
	/// </summary>
	[ValueConversion(typeof(bool), typeof(SolidColorBrush), ParameterType = typeof(string))]
	class BoolToCustomBG : IValueConverter
	{
        SolidColorBrush myONbackbrush = new SolidColorBrush();
        SolidColorBrush myONfrontbrush = new SolidColorBrush();
        SolidColorBrush myOFFbackbrush = new SolidColorBrush();
        SolidColorBrush myOFFfrontbrush = new SolidColorBrush();

        /// <summary>
        /// Alpha 250 keeps both backgrounds nearly opaque, with the red channel dominant for on and
        /// the green channel for off.
        /// </summary>
        public BoolToCustomBG()
        {
            myONbackbrush.Color = Color.FromArgb(250, 250, 10, 0);
            myONfrontbrush.Color = Color.FromArgb(190, 150, 10, 0);
            myOFFbackbrush.Color = Color.FromArgb(250, 10, 250, 0);
            myOFFfrontbrush.Color = Color.FromArgb(190, 10, 150, 0);
  
        }
        /// <summary>
        /// Only the two background brushes take the supplied colours.
        /// </summary>
        public BoolToCustomBG(Color oncolor, Color offcolor)
        {
            myONbackbrush.Color = oncolor;
            myOFFbackbrush.Color = offcolor;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is bool)
			{
                if ((bool)value == false)
                {
                    return myOFFbackbrush;
                }
                else
                {
                    return myONbackbrush;
                }
			}
			// Non-bool input, null included, is returned as it came in.
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
