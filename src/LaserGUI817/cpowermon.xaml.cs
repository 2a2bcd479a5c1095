/*
 * A WPF user control that loads its XAML layout when constructed and exposes enable and disable
 * calls for its power-switch on and off controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace LaserGUI817
{
    public partial class CPowerMon : UserControl
    {
        public CPowerMon()
        {
            // Builds the element tree defined in XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }

        public void Enable_Power_Switch_On_Controls()
        {
        }
        public void Disable_Power_Switch_On_Controls()
        {
        }

        public void Enable_Power_Switch_Off_Controls()
        {
        }
        public void Disable_Power_Switch_Off_Controls()
        {
        }
    }
}
