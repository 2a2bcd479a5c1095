/*
 * Code-behind for a WPF page where the user edits calibration limits for two diode drivers and a
 * system current ramp rate. BindData ties each text box to a property of the shared data objects
 * reached through CMD_CTRL, and disables the limit boxes while PWR_SW_ON is true. Each Enter-key
 * handler parses the box, clamps the number, rewrites the box with two decimals, sends the
 * matching set command and then requests the value back. The calculate buttons scale a stored
 * maximum by the ratio of a user-entered target to the present reading, and only display the
 * result.
 */
namespace ComTalk
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using static LaserGUI817.ControlClasses._Controller;
    using LaserGUI817.Converters;
    using LaserGUI817.DataModels;

    public partial class DiodeCalibrationPage
    {
        /// <summary>
        /// References captured once, when the page is constructed; the key and button handlers talk
        /// to the device through these, while BindData reads CMD_CTRL directly each time it runs.
        /// </summary>
        Diode1_Functions ldd1_control = CMD_CTRL.D1_Functions;
        Diode2_Functions ldd2_control = CMD_CTRL.D2_Functions;
        public DiodeCalibrationPage()
        {
            InitializeComponent();
            // WPF's Focus() does nothing on a non-focusable element, so this is what lets the
            // handlers move keyboard focus off a text box by focusing the page.
            page.Focusable = true;


            // The comparison is textual, not numeric: "1.5" counts as newer than "1.4B", but
            // "1.10" counts as older because '1' sorts before '4'. A null version compares as less
            // than any string, so the ramp grid is hidden.
            if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4B") >= 0)
            {
                this.CurrentRampGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden keeps the grid's layout space reserved, unlike Collapsed, so the rest of
                // the page does not shift between firmware versions.
                this.CurrentRampGrid.Visibility = Visibility.Hidden;
            }

            BindData();
        }

        /// <summary>
        /// Runs once from the constructor. A fresh Binding is created for each box because WPF
        /// forbids changing a Binding's Source or Path after it has been applied.
        /// </summary>
        void BindData()
        {
            Binding binding;

            // Diode 1
            binding = new Binding();
            // PropertyChanged pushes every keystroke into the data object right away, so it holds
            // the typed text before Enter is pressed and before anything is sent to the device.
            binding.Source = CMD_CTRL.D1_Functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Measure_Current");
            this.Ldd1MaxMeas.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D1_Functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Set_Current");
            this.Ldd1MaxSet.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D1_Functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Voltage");
            this.Ldd1maxV.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D1_Functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Low_Current_Limit");
            this.shtLowlimt_D1_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D1_Functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("High_Current_Limit");
            this.shtHilimt_D1_TxtBx.SetBinding(TextBox.TextProperty, binding);

            // Diode 2
            binding = new Binding();
            // Same five bindings as for diode 1, pointed at the diode 2 data object; the property
            // names are identical on both.
            binding.Source = CMD_CTRL.D2_Functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Measure_Current");
            this.Ldd2MaxMeas.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D2_Functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Set_Current");
            this.Ldd2MaxSet.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D2_Functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Max_Voltage");
            this.Ldd2maxV.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D2_Functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Low_Current_Limit");
            this.shtLowlimt_D2_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.D2_Functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("High_Current_Limit");
            this.shtHilimt_D2_TxtBx.SetBinding(TextBox.TextProperty, binding);

            // Current Ramp rate
            binding = new Binding("RampCurrent");
            // OneWay means typing in this box never writes back to RampCurrent; the only route to
            // the device is CurrentRampRate_KeyDown.
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Mode = BindingMode.OneWay;
            this.CurrentRampRate.SetBinding(TextBox.TextProperty, binding);

            // Disable controls when Power is ON
            binding = new Binding();
            // One Binding instance is shared by the ten limit boxes below, which is allowed
            // because it is not modified after the first SetBinding.
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            // Inverts the flag, so a box is enabled only while PWR_SW_ON is false. The ramp rate
            // box is not bound here and stays editable with power on.
            binding.Converter = new InverseBoolConverter();
            // Diode 1
            this.Ldd1MaxMeas.SetBinding(TextBox.IsEnabledProperty, binding);
            this.Ldd1MaxSet.SetBinding(TextBox.IsEnabledProperty, binding);
            this.Ldd1maxV.SetBinding(TextBox.IsEnabledProperty, binding);
            // Diode 2, current limits
            this.Ldd2MaxMeas.SetBinding(TextBox.IsEnabledProperty, binding);
            this.Ldd2MaxSet.SetBinding(TextBox.IsEnabledProperty, binding);
            this.Ldd2maxV.SetBinding(TextBox.IsEnabledProperty, binding);
            this.shtHilimt_D1_TxtBx.SetBinding(TextBox.IsEnabledProperty, binding);
            this.shtHilimt_D2_TxtBx.SetBinding(TextBox.IsEnabledProperty, binding);
            this.shtLowlimt_D1_TxtBx.SetBinding(TextBox.IsEnabledProperty, binding);
            this.shtLowlimt_D2_TxtBx.SetBinding(TextBox.IsEnabledProperty, binding);

        }

        /// <summary>
        /// Reacts only to Return. Parsing and formatting use the current culture. Examples: "700"
        /// becomes 655.35 and the box shows "655.35"; "-3" becomes "0.00"; "12.3" becomes "12.30".
        /// </summary>
        private void Ldd1MaxMeas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd1MaxMeas.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    // The formatted text, not the double, is what gets sent. Writing Text also
                    // updates the bound data property through the two-way binding.
                    Ldd1MaxMeas.Text = String.Format("{0:0.00}", val);
                    ldd1_control.D1_Set_Meas_Current_Max(Ldd1MaxMeas.Text);
                    // Focus leaves the box only on success, so after a parse failure the user
                    // stays in the box to retype.
                    this.page.Focus();
                }
                else
                {
                    // No set command is sent in this case. Because of the PropertyChanged trigger,
                    // "ERROR" is also written into the bound data property.
                    Ldd1MaxMeas.Text = "ERROR";
                }

                // The read request runs after both branches, whether or not a value was sent.
                ldd1_control.D1_Get_Max_Meas_Current();
            }
        }

        /// <summary>
        /// Same pattern as Ldd1MaxMeas_KeyDown, applied to diode 1's maximum set current.
        /// </summary>
        private void Ldd1MaxSet_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd1MaxSet.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    Ldd1MaxSet.Text = String.Format("{0:0.00}", val);
                    ldd1_control.D1_Set_Current_Max(Ldd1MaxSet.Text);
                    this.page.Focus();
                }
                else
                {
                    Ldd1MaxSet.Text = "ERROR";
                }

                ldd1_control.D1_Get_Max_Set_Current();

            }
        }

        /// <summary>
        /// Same pattern, applied to diode 1's maximum voltage. The voltage uses the same 0 to
        /// 655.35 clamp as the currents.
        /// </summary>
        private void Ldd1maxV_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd1maxV.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    Ldd1maxV.Text = String.Format("{0:0.00}", val);
                    ldd1_control.D1_Set_Max_Volts(Ldd1maxV.Text);
                    this.page.Focus();
                }
                else
                {
                    Ldd1maxV.Text = "ERROR";
                }

                ldd1_control.D1_Get_Max_Volts();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 2 through ldd2_control.
        /// </summary>
        private void Ldd2MaxMeas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd2MaxMeas.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    Ldd2MaxMeas.Text = String.Format("{0:0.00}", val);
                    ldd2_control.D2_Set_Meas_Current_Max(Ldd2MaxMeas.Text);
                    this.page.Focus();
                }
                else
                {
                    Ldd2MaxMeas.Text = "ERROR";
                }

                ldd2_control.D2_Get_Max_Meas_Current();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 2's maximum set current.
        /// </summary>
        private void Ldd2MaxSet_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd2MaxSet.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    Ldd2MaxSet.Text = String.Format("{0:0.00}", val);
                    ldd2_control.D2_Set_Current_Max(Ldd2MaxSet.Text);
                    this.page.Focus();
                }
                else
                {
                    Ldd2MaxSet.Text = "ERROR";
                }

                ldd2_control.D2_Get_Max_Set_Current();

            }
        }

        /// <summary>
        /// Same pattern, applied to diode 2's maximum voltage.
        /// </summary>
        private void Ldd2maxV_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(Ldd2maxV.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    Ldd2maxV.Text = String.Format("{0:0.00}", val);
                    ldd2_control.D2_Set_Max_Volts(Ldd2maxV.Text);
                    this.page.Focus();
                }
                else
                {
                    Ldd2maxV.Text = "ERROR";
                }

                ldd2_control.D2_Get_Max_Volts();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 1's low current limit. Nothing checks the low limit
        /// against the high limit, so each is clamped only to 0 to 655.35 on its own.
        /// </summary>
        private void shtLowlimt_D1_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(shtLowlimt_D1_TxtBx.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    shtLowlimt_D1_TxtBx.Text = String.Format("{0:0.00}", val);
                    ldd1_control.D1_Set_Low_Current_Limit(shtLowlimt_D1_TxtBx.Text);
                    this.page.Focus();
                }
                else
                {
                    shtLowlimt_D1_TxtBx.Text = "ERROR";
                }

                ldd1_control.D1_Get_Low_Current_Limit();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 1's high current limit.
        /// </summary>
        private void shtHilimt_D1_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(shtHilimt_D1_TxtBx.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    shtHilimt_D1_TxtBx.Text = String.Format("{0:0.00}", val);
                    ldd1_control.D1_Set_High_Current_Limit(shtHilimt_D1_TxtBx.Text);
                    this.page.Focus();
                }
                else
                {
                    shtHilimt_D1_TxtBx.Text = "ERROR";
                }

                ldd1_control.D1_Get_High_Current_Limit();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 2's low current limit.
        /// </summary>
        private void shtLowlimt_D2_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(shtLowlimt_D2_TxtBx.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    shtLowlimt_D2_TxtBx.Text = String.Format("{0:0.00}", val);
                    ldd2_control.D2_Set_Low_Current_Limit(shtLowlimt_D2_TxtBx.Text);
                    this.page.Focus();
                }
                else
                {
                    shtLowlimt_D2_TxtBx.Text = "ERROR";
                }
                ldd2_control.D2_Get_Low_Current_Limit();
            }
        }

        /// <summary>
        /// Same pattern, applied to diode 2's high current limit.
        /// </summary>
        private void shtHilimt_D2_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(shtHilimt_D2_TxtBx.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > 655.35)
                    {
                        val = 655.35;
                    }
                    else if (val < 0)
                    {
                        val = 0;
                    }

                    shtHilimt_D2_TxtBx.Text = String.Format("{0:0.00}", val);
                    ldd2_control.D2_Set_High_Current_Limit(shtHilimt_D2_TxtBx.Text);
                    this.page.Focus();
                }
                else
                {
                    shtHilimt_D2_TxtBx.Text = "ERROR";
                }

                ldd2_control.D2_Get_High_Current_Limit();
            }
        }

        /// <summary>
        /// Each result is storedMax times target over reading. For example, Max_Measure_Current
        /// 100, Actual_Current 4 and a target of 5 give 125.00 in Ldd1IaCal. Results only fill the
        /// display boxes; no command is sent and no stored value changes.
        /// </summary>
        private void CalculatedFillButton1_Click(object sender, RoutedEventArgs e)
        {
            //Calculated fill buttons

            double setValue;
            double actValue;
            double maxValue;
            double tempValue;
            double VaToDisplay;

            //Does the input set value have a valid value for calculations?
            if (double.TryParse(Ldd1ValueToSet.Text, out setValue))
            {
                //DIODE 1
                //Calculate for the Max Measure Current
                if (double.TryParse(ldd1_control.D1_Data.Actual_Current, out actValue))
                {
                    //Does the current actual value have a valid value?
                    if (actValue != 0) //not equal to zero
                    {
                        // The parse result is ignored: if the stored maximum is not a number,
                        // maxValue is 0 and the box shows "0.00".
                        double.TryParse(ldd1_control.D1_Data.Max_Measure_Current, out maxValue);
                        maxValue *= setValue / actValue;
                        Ldd1IaCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd1IaCal.Text = ("Error");
                    }
                }

                //Calculate for the Max Set Current
                if (double.TryParse(ldd1_control.D1_Data.Current, out tempValue))
                {
                    //Does the current value have a valid value?
                    if (tempValue != 0) //not equal to zero
                    {
                        double.TryParse(ldd1_control.D1_Data.Max_Set_Current, out maxValue);
                        maxValue *= setValue / tempValue;
                        Ldd1IsCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd1IsCal.Text = ("Error");
                    }
                }
            }
            else
            {
                // Overwrites the user's own input with "Error", so they must retype the target.
                Ldd1ValueToSet.Text = "Error";
            }

            //Does the input VaToDisplay have a valid value for calculations?
            if (double.TryParse(Ldd1VaToDisplay.Text, out VaToDisplay))
            {
                //Calculate for the Max Voltage
                if (double.TryParse(ldd1_control.D1_Data.Measure_Volts, out tempValue))
                {
                    //Does the current value have a valid value?
                    if (tempValue != 0) //not equal to zero
                    {
                        double.TryParse(ldd1_control.D1_Data.Max_Voltage, out maxValue);
                        maxValue *= VaToDisplay / tempValue;
                        Ldd1VaCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd1VaCal.Text = ("Error");
                    }
                }
            }
            else
            {
                Ldd1VaToDisplay.Text = "Error";
            }
        }

        /// <summary>
        /// Same calculation as CalculatedFillButton1_Click, using diode 2's data object and display
        /// boxes.
        /// </summary>
        private void CalculateFillButton2_Click(object sender, RoutedEventArgs e)
        {
           //Calculated fill buttons

            double setValue;
            double actValue;
            double maxValue;
            double tempValue;
            double VaToDisplay;

            //Does the input set value have a valid value for calculations?
            if (double.TryParse(Ldd2ValueToSet.Text, out setValue))
            {
                //DIODE 2
                //Calculate for the Max Measure Current
                if (double.TryParse(ldd2_control.D2_Data.Actual_Current, out actValue))
                {
                    //Does the current actual value have a valid value?
                    if (actValue != 0) //not equal to zero
                    {
                        double.TryParse(ldd2_control.D2_Data.Max_Measure_Current, out maxValue);
                        maxValue *= setValue / actValue;
                        Ldd2IaCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd2IaCal.Text = ("Error"); 
                    }

                }

                //Calculate for the Max Set Current
                if (double.TryParse(ldd2_control.D2_Data.Current, out tempValue))
                {
                    //Does the current value have a valid value?
                    if (tempValue != 0)//not equal to zero
                    {
                        double.TryParse(ldd2_control.D2_Data.Max_Set_Current, out maxValue);
                        maxValue *= setValue / tempValue;
                        Ldd2IsCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd2IsCal.Text = ("Error");
                    }
                }
            }
            else
            {
                Ldd2ValueToSet.Text = "Error";
            }

            //Does the input VaToDisplay have a valid value for calculations?
            if (double.TryParse(Ldd2VaToDisplay.Text, out VaToDisplay))
            {
                //Calculate for the Max Voltage
                if (double.TryParse(ldd2_control.D2_Data.Measure_Volts, out tempValue))
                {
                    //Does the current value have a valid value?
                    if (tempValue != 0)
                    {
                        double.TryParse(ldd2_control.D2_Data.Max_Voltage, out maxValue);
                        maxValue *= VaToDisplay / tempValue;
                        Ldd2VaCal.Text = String.Format("{0:0.00}", maxValue);
                    }
                    else
                    {
                        Ldd2VaCal.Text = ("Error");
                    }
                }
            }
            else
            {
                Ldd2VaToDisplay.Text = "Error";
            }
        }

        /// <summary>
        /// Clicking the grid background takes keyboard focus away from any text box. The typed text
        /// is not sent, though the binding has already stored it in the data object.
        /// </summary>
        private void mainGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.page.Focus();
        }

        /// <summary>
        /// Unlike the limit handlers, the range is 0.10 to 10.00 and the box is not reformatted.
        /// For example, 0.05 is raised to 0.1 and sent as "0.1" through the current culture's
        /// ToString.
        /// </summary>
        private void CurrentRampRate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                double maxRampCurrent = 10.00;
                double minRampCurrent = 0.10;
                if (double.TryParse(CurrentRampRate.Text, out val))
                {
                    // clamp the input value between extremes.
                    if (val > maxRampCurrent)
                    {
                        val = maxRampCurrent;
                    }
                    else if (val < minRampCurrent)
                    {
                        val = minRampCurrent;
                    }

                    CMD_CTRL.SYS_Functions.Sys_Set_RampingCurrent(val.ToString());
                    // Here the read request follows only a successful send; a parse failure sends
                    // and requests nothing.
                    CMD_CTRL.SYS_Functions.Sys_Get_RampingCurernt();
                }
                else
                {
                    // SetCurrentValue changes the displayed text without replacing the OneWay
                    // binding. Assigning Text directly would drop it, and later RampCurrent
                    // updates would no longer appear.
                    CurrentRampRate.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }

               
            }
        }
    }
}
