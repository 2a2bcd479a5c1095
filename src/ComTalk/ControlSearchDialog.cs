/*
 * A WPF window whose code only loads its XAML content through InitializeComponent.
 */
namespace ComTalk
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    public partial class ControlSearchDialog : Window
    {
        public ControlSearchDialog()
        {
            this.InitializeComponent();
        }
    }
}
