/*
 * Lets the user edit six limits for two laser diode drivers: for each driver, maximum measured
 * current, maximum set current and maximum voltage. Each text box is bound to a property of its
 * driver's data object, and all six are enabled or disabled together from the PWR_SW_ON value of
 * the system data. Pressing Return in a box parses and clamps the entry, sends it with the
 * driver's set method and then calls the matching get method. The two controller objects are taken
 * from CMD_CTRL when the control is created and are used by every handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using LaserGUI817.ControlClasses;
using Common;
using static LaserGUI817.ControlClasses._Controller;
using System.Windows.Data;

namespace LaserGUI817
{
    /// <summary>
    /// Interaction logic for CLDD.xaml
    /// </summary>
    public partial class CLDD : UserControl
    {
        /// <summary>
        /// Field initializers run before the constructor, so CMD_CTRL's diode function objects must
        /// already exist when this control is created; the handlers use these fields, while
        /// BindData reads CMD_CTRL directly.
        /// </summary>
        private Diode1_Functions ldd1_control = CMD_CTRL.D1_Functions;
        private Diode2_Functions ldd2_control = CMD_CTRL.D2_Functions;

        public CLDD()
        {
            this.InitializeComponent();
            lblPower.Visibility = System.Windows.Visibility.Visible;
            BindData();

        }

     
      

        /// <summary>
        /// Acts only on Return with text that int.TryParse accepts; anything else, such as "12.5"
        /// or an empty box, sends nothing. Values are clamped to 0..65535, the unsigned 16-bit
        /// range, and written back into the box, so 70000 becomes "65535" and -3 becomes "0". The
        /// set call receives the box text rather than valueEntered, so an in-range entry such as
        /// "+5" is sent as typed.
        /// </summary>
        private void txtBxLDD1MaxMeas_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {
                if (int.TryParse(txtBxLDD1MaxMeas.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        // Writing Text also pushes the clamped value into the bound data property,
                        // because the binding updates its source on each text change.
                        txtBxLDD1MaxMeas.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD1MaxMeas.Text = valueEntered.ToString();
                    }
                    ldd1_control.D1_Set_Meas_Current_Max(this.txtBxLDD1MaxMeas.Text);
                    // Issued only after the set call, keeping set-then-get order for this limit.
                    ldd1_control.D1_Get_Max_Meas_Current();
                }
            }
        }

        /// <summary>
        /// Same parse, clamp and send steps as the measured-current handler, applied to the driver
        /// 1 maximum set current.
        /// </summary>
        private void txtBxLDD1MaxSet_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {

                if (int.TryParse(txtBxLDD1MaxSet.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        txtBxLDD1MaxSet.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD1MaxSet.Text = valueEntered.ToString();
                    }
                    ldd1_control.D1_Set_Current_Max(this.txtBxLDD1MaxSet.Text);
                    ldd1_control.D1_Get_Max_Set_Current();
                }
            }
        }

        /// <summary>
        /// Same steps for the driver 1 voltage limit, sent with D1_Set_Max_Volts and followed by
        /// D1_Get_Max_Volts.
        /// </summary>
        private void txtBxLDD1Vol_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {

                if (int.TryParse(txtBxLDD1Vol.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        txtBxLDD1Vol.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD1Vol.Text = valueEntered.ToString();
                    }
                    ldd1_control.D1_Set_Max_Volts(this.txtBxLDD1Vol.Text);
                    ldd1_control.D1_Get_Max_Volts();
                }
            }
        }

        /// <summary>
        /// Driver 2 counterpart of the measured-current handler, using ldd2_control and the D2
        /// calls.
        /// </summary>
        private void txtBxLDD2MaxMeas_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {

                if (int.TryParse(txtBxLDD2MaxMeas.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        txtBxLDD2MaxMeas.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD2MaxMeas.Text = valueEntered.ToString();
                    }
                    ldd2_control.D2_Set_Meas_Current_Max(this.txtBxLDD2MaxMeas.Text);
                    ldd2_control.D2_Get_Max_Meas_Current();
                }
            }
        }

        /// <summary>
        /// Driver 2 counterpart of the set-current handler, with the same 0..65535 clamp.
        /// </summary>
        private void txtBxLDD2MaxSet_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {

                if (int.TryParse(txtBxLDD2MaxSet.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        txtBxLDD2MaxSet.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD2MaxSet.Text = valueEntered.ToString();
                    }
                    ldd2_control.D2_Set_Current_Max(this.txtBxLDD2MaxSet.Text);
                    ldd2_control.D2_Get_Max_Set_Current();
                }
            }
        }

        /// <summary>
        /// Driver 2 counterpart of the voltage handler, with the same 0..65535 clamp.
        /// </summary>
        private void txtBxLDD2Vol_KeyDown(object sender, KeyEventArgs e)
        {
            int valueEntered;
            if (e.Key == Key.Return)
            {

                if (int.TryParse(txtBxLDD2Vol.Text, out valueEntered))
                {
                    if (valueEntered > 65535)
                    {
                        valueEntered = 65535;
                        txtBxLDD2Vol.Text = valueEntered.ToString();
                    }
                    else if (valueEntered < 0)
                    {
                        valueEntered = 0;
                        txtBxLDD2Vol.Text = valueEntered.ToString();
                    }
                    ldd2_control.D2_Set_Max_Volts(this.txtBxLDD2Vol.Text);
                    ldd2_control.D2_Get_Max_Volts();
                }
            }
        }

       

        /// <summary>
        /// Each box's Text is bound to one property of its driver's data object with
        /// UpdateSourceTrigger.PropertyChanged, so every keystroke is written to the source instead
        /// of waiting for focus loss. A new Binding is built for each box because each has its own
        /// source and Path.
        /// </summary>
        private void BindData()
        {
            Binding b;

            b = new Binding()
            {
                Source = CMD_CTRL.D1_Functions.D1_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Measure_Current")
            };
            txtBxLDD1MaxMeas.SetBinding(TextBox.TextProperty, b);
            b = new Binding()
            {
                Source = CMD_CTRL.D1_Functions.D1_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Set_Current")

            };
            txtBxLDD1MaxSet.SetBinding(TextBox.TextProperty, b);
            b = new Binding()
            {
                Source = CMD_CTRL.D1_Functions.D1_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Voltage")

            };
            txtBxLDD1Vol.SetBinding(TextBox.TextProperty, b);

            b = new Binding()
            {
                Source = CMD_CTRL.D2_Functions.D2_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Measure_Current")
            };
            txtBxLDD2MaxMeas.SetBinding(TextBox.TextProperty, b);
            b = new Binding()
            {
                Source = CMD_CTRL.D2_Functions.D2_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Set_Current")

            };
            txtBxLDD2MaxSet.SetBinding(TextBox.TextProperty, b);
            b = new Binding()
            {
                Source = CMD_CTRL.D2_Functions.D2_Data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("Max_Voltage")

            };
            txtBxLDD2Vol.SetBinding(TextBox.TextProperty, b);

            // The text boxes are enabled only as PWR_SW_ON passed through InverseBoolConverter
            // allows, which ties editing of the limits to the power switch state.
            b = new Binding()
            {
                Source = CMD_CTRL.SYS_Functions.SYS_DATA,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new System.Windows.PropertyPath("PWR_SW_ON"),
                Converter = new Converters.InverseBoolConverter()

            };
            // One Binding instance is reused for all six IsEnabled bindings, so the boxes share
            // one source and converter and change state together whenever PWR_SW_ON changes.
            txtBxLDD1MaxMeas.SetBinding(TextBox.IsEnabledProperty, b);
            txtBxLDD1MaxSet.SetBinding(TextBox.IsEnabledProperty, b);
            txtBxLDD1Vol.SetBinding(TextBox.IsEnabledProperty, b);
            txtBxLDD2MaxMeas.SetBinding(TextBox.IsEnabledProperty, b);
            txtBxLDD2MaxSet.SetBinding(TextBox.IsEnabledProperty, b);
            txtBxLDD2Vol.SetBinding(TextBox.IsEnabledProperty, b);
        }
    }
}
