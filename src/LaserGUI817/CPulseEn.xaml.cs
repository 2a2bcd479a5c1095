/*
 * WPF user control for editing a pulse energy table of five entries, labelled 10, 25, 50, 75 and
 * 100 percent. BindData binds the text of each text box to a matching property of the controller's
 * PE_DATA, and binds its enabled state to PWR_SW_ON through InverseBoolConverter. On Return, the
 * KeyDown handler checks that all five boxes hold integers, clamps each one to 0 through 255,
 * sends the five texts to the controller and then asks for the table back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LaserGUI817.Converters;
using static LaserGUI817.ControlClasses._Controller;

namespace LaserGUI817
{
    /// <summary>
    /// Interaction logic for CPulseEn.xaml
    /// </summary>
    public partial class CPulseEn : UserControl
    {
        /// <summary>
        /// Field initializers run before the constructor, so this controller from the shared
        /// CMD_CTRL is already set when BindData runs; the bindings and the Return handler both use
        /// this same instance.
        /// </summary>
        private Pulse_Energy_Functions pe_cali_controller = CMD_CTRL.PE_Functions;

        public CPulseEn()
        {
            InitializeComponent();

            // Must come after InitializeComponent, which creates the text boxes that BindData
            // binds.
            BindData();
        }
        private void txtBxPercent10_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Return sends anything; other keys just edit the text.
            if (e.Key == Key.Return)
            {
                int percent10 = 0, percent25 = 0, percent50 = 0, percent75 = 0, percent100 = 0;

                // Every box must parse as an integer; if any one fails, the && chain stops and
                // nothing is clamped or sent. int.TryParse accepts surrounding whitespace and a
                // sign, so " -5 " passes here and is then clamped to 0.
                if (int.TryParse(txtBxPercent10.Text, out percent10) && 
                    int.TryParse(txtBxPercent25.Text, out percent25) &&
                    int.TryParse(txtBxPercent50.Text, out percent50) && 
                    int.TryParse(txtBxPercent75.Text, out percent75) && 
                    int.TryParse(txtBxPercent100.Text, out percent100))
                {
                    //check range[0,255]
                    if (percent10 > 255)
                    {
                        // A clamped value is written back into its box because the call below
                        // sends the box texts, not these ints; for example, 300 is sent as "255".
                        percent10 = 255;
                        txtBxPercent10.Text = percent10.ToString();
                    }
                    else if (percent10 < 0)
                    {
                        percent10 = 0;
                        txtBxPercent10.Text = percent10.ToString();
                    }

                    if (percent25 > 255)
                    {
                        percent25 = 255;
                        txtBxPercent25.Text = percent25.ToString();
                    }
                    else if (percent25 < 0)
                    {
                        percent25 = 0;
                        txtBxPercent25.Text = percent25.ToString();
                    }

                    if (percent50 > 255)
                    {
                        percent50 = 255;
                        txtBxPercent50.Text = percent50.ToString();
                    }
                    else if (percent50 < 0)
                    {
                        percent50 = 0;
                        txtBxPercent50.Text = percent50.ToString();
                    }

                    if (percent75 > 255)
                    {
                        percent75 = 255;
                        txtBxPercent75.Text = percent75.ToString();
                    }
                    else if (percent75 < 0)
                    {
                        percent75 = 0;
                        txtBxPercent75.Text = percent75.ToString();
                    }

                    if (percent100 > 255)
                    {
                        percent100 = 255;
                        txtBxPercent100.Text = percent100.ToString();
                    }
                    else if (percent100 < 0)
                    {
                        percent100 = 0;
                        txtBxPercent100.Text = percent100.ToString();
                    }


                    // A text that was not clamped is sent as typed, so "007" goes out as "007" and
                    // not as "7".
                    pe_cali_controller.PE_Set_Energy_Table(txtBxPercent10.Text, txtBxPercent25.Text, txtBxPercent50.Text, txtBxPercent75.Text, txtBxPercent100.Text);
                    // Reads the table back straight after writing it.
                    pe_cali_controller.PE_Get_Energy_Table();
                }
            }
        }

        #region BindingControls
        private void BindData()
        {
            //SW on/off
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            // One Binding object serves the IsEnabled property of all five boxes, so all five are
            // enabled or disabled together from PWR_SW_ON of SYS_DATA.
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Converter = new InverseBoolConverter();
            binding.Path = new System.Windows.PropertyPath("PWR_SW_ON");
            //SW on/off binding
            txtBxPercent10.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxPercent100.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxPercent25.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxPercent50.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxPercent75.SetBinding(TextBox.IsEnabledProperty, binding);

            //pulse energy binding
            binding = new System.Windows.Data.Binding();
            // Each box needs its own Binding because each has a different Path. The
            // PropertyChanged trigger makes every keystroke update PE_DATA, rather than the
            // TextBox default of updating when focus is lost.
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Source = this.pe_cali_controller.PE_DATA;
            binding.Path = new System.Windows.PropertyPath("_10PERCENT");
            txtBxPercent10.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Source = this.pe_cali_controller.PE_DATA;
            binding.Path = new System.Windows.PropertyPath("_25PERCENT");
            txtBxPercent25.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Source = this.pe_cali_controller.PE_DATA;
            binding.Path = new System.Windows.PropertyPath("_50PERCENT");
            txtBxPercent50.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Source = this.pe_cali_controller.PE_DATA;
            binding.Path = new System.Windows.PropertyPath("_75PERCENT");
            txtBxPercent75.SetBinding(TextBox.TextProperty, binding);

            binding = new System.Windows.Data.Binding();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Source = this.pe_cali_controller.PE_DATA;
            binding.Path = new System.Windows.PropertyPath("_100PERCENT");
            txtBxPercent100.SetBinding(TextBox.TextProperty, binding);
        }
        #endregion
    }
}
