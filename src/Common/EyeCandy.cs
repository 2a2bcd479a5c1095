/*
 * Registers an attached WPF property "Image" of type ImageSource, with a default of null, so an
 * image can be stored on any DependencyObject through GetImage and SetImage.
 */
using System.Windows;
using System.Windows.Media;

namespace Common
{
    public class EyeCandy
    {
        public static readonly DependencyProperty ImageProperty;
        public static ImageSource GetImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(ImageProperty);
        }
        public static void SetImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(ImageProperty, value);
        }
        /// <summary>
        /// This runs before the first use of GetImage or SetImage, so ImageProperty is never null
        /// there.
        /// </summary>
        static EyeCandy()
        {
            FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(null);
            ImageProperty = DependencyProperty.RegisterAttached("Image", typeof(ImageSource), typeof(EyeCandy), metadata);
        }

    }
}
