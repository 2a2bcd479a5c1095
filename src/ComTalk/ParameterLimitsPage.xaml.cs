/*
 * Shows the user limits for diode current, PRF, duty control, FPK ramp time and constant power,
 * lets the user edit them, and toggles whether each set of limits is enabled. On load, the page
 * copies the enable bits from DataLister.GuiOverallStatusWord into the controller data objects,
 * binds every text box and checkbox two-way to those objects, and starts a 500 ms timer that opens
 * the checkbox guard. A checkbox toggle sets one named bit and sends the whole status word to the
 * controller. Pressing Enter in a text box parses, clamps and reformats the value, then calls the
 * matching Set and Get on the controller. The init flag, activeCheckBox and delaytimer are shared
 * by the load code, the tick and every toggle handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.ControlClasses;
using System.Windows.Controls.DataVisualization.Charting;

namespace ComTalk
{
    public partial class ParameterLimitsPage : Page
    {
        /// <summary>
        /// These fields are filled once, when the page is built, from the function objects on
        /// CMD_CTRL. Every read and command on this page goes through them.
        /// </summary>
        System_Functions sys_control = CMD_CTRL.SYS_Functions;
        Diode1_Functions ldd1_control = CMD_CTRL.D1_Functions;
        Diode2_Functions ldd2_control = CMD_CTRL.D2_Functions;
        Pulse_Functions pulse_control = CMD_CTRL.PULSE_Funtions;
        Power_Functions power_control = CMD_CTRL.POWER_Functions;
        /// <summary>
        /// This one timer serves both the opening delay after load and the 500 ms window after each
        /// toggle; its Tick is the only place that reopens the guard.
        /// </summary>
        DispatcherTimer delaytimer;
        /// <summary>
        /// This is the guard for the checkbox handlers. While it is false, every Checked or
        /// Unchecked handler returns at once. It is set to true only in delaytimer_Tick.
        /// </summary>
        bool init;
        /// <summary>
        /// This holds the checkbox most recently toggled, so the tick can re-enable it. It stays
        /// null until the first toggle after construction.
        /// </summary>
        CheckBox activeCheckBox;
        

        public ParameterLimitsPage()
        {
            InitializeComponent();
            delaytimer = new DispatcherTimer();
            // 500 ms is the length of every guard window, both after load and after each toggle.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);
            // The page must be focusable so that the Enter handlers and the grid click can move
            // focus off the text box being edited.
            page.Focusable = true;
        }

        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // The guard is closed before the flags and bindings are applied. Any Checked or
            // Unchecked event raised while the checkboxes take their loaded values is then
            // ignored, and nothing is sent back to the controller.
            init = false;
            
            // Update the checkbox status for diodes limit
            ldd1_control.D1_Data.UserLimitEnabled =
                ldd2_control.D2_Data.UserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Diode Max Limits");
            pulse_control.PULSE_DATA.RampTimeUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("FPK Ramp Limits");
            pulse_control.PULSE_DATA.PRFUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("PRF Limits");
            pulse_control.PULSE_DATA.DutyUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Duty Control Limits");
            power_control.POW_DATA.UserConstantPowerLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Power Feedback Limits");

            // The enable flags are set first, so the checkboxes show the current status word as
            // soon as they are bound.
            BindData();
            // The guard opens 500 ms after the bindings are made, in delaytimer_Tick.
            delaytimer.Start();
            
            
        }
         /// <summary>
         /// Each binding names a property path, a source data object and TwoWay mode. Edits in a
         /// TextBox reach the source through WPF's default LostFocus trigger for Text, so moving
         /// focus to the page is what commits a typed value to the data object.
         /// </summary>
         private void BindData()
        {
            // Bind to Diode 1 and Diode 2 Max IMAX
            Binding BindingLDD1MaxImax = new Binding("UserCurrentLimit");

                BindingLDD1MaxImax.Source = ldd1_control.D1_Data;
                BindingLDD1MaxImax.Mode = BindingMode.TwoWay;
                this.LDD1_MaxImax.SetBinding(TextBox.TextProperty, BindingLDD1MaxImax);

            Binding BindingLDD1MaxImaxEnable = new Binding("UserLimitEnabled");
            BindingLDD1MaxImaxEnable.Source = ldd1_control.D1_Data;
            BindingLDD1MaxImaxEnable.Mode = BindingMode.TwoWay;
            // The single diode checkbox is bound only to diode 1's UserLimitEnabled.
            this.DiodeCurrentLimitsCheckBox.SetBinding(CheckBox.IsCheckedProperty, BindingLDD1MaxImaxEnable);

            Binding BindingLDD2MaxImax = new Binding("UserCurrentLimit");

            BindingLDD2MaxImax.Source = ldd2_control.D2_Data;
            BindingLDD2MaxImax.Mode = BindingMode.TwoWay;
            // Diode 2's current limit has its own text box, which is bound to D2_Data.
            this.LDD2_MaxImax.SetBinding(TextBox.TextProperty, BindingLDD2MaxImax);
            
            // Bind to PRF Lower Limit
            Binding BindingPRFLower = new Binding("PRFUserLimitMin");

            BindingPRFLower.Source = pulse_control.PULSE_DATA;
            BindingPRFLower.Mode = BindingMode.TwoWay;
            this.PRFlowLimit.SetBinding(TextBox.TextProperty, BindingPRFLower);

            // Bind to PRF Upper Limit
            Binding BindingPRFUpper = new Binding("PRFUserLimitMax");

            BindingPRFUpper.Source = pulse_control.PULSE_DATA;
            BindingPRFUpper.Mode = BindingMode.TwoWay;
            this.PRFhighLimit.SetBinding(TextBox.TextProperty, BindingPRFUpper);

            // Bind to PRF Limits enable
            Binding BindingPRFEnable = new Binding("PRFUserLimitEnabled");

            BindingPRFEnable.Source = pulse_control.PULSE_DATA;
            BindingPRFEnable.Mode = BindingMode.TwoWay;
            this.PRFlimitsCheckBox.SetBinding(CheckBox.IsCheckedProperty, BindingPRFEnable);

            // Bind to Duty Control Lower Limit
            Binding BindingDTYLower = new Binding("DutyUserMin");

            BindingDTYLower.Source = pulse_control.PULSE_DATA;
            BindingDTYLower.Mode = BindingMode.TwoWay;
            this.DutyControlLowLimit.SetBinding(TextBox.TextProperty, BindingDTYLower);

            // Bind to Duty Control Upper Limit
            Binding BindingDTYUpper = new Binding("DutyUserMax");

            BindingDTYUpper.Source = pulse_control.PULSE_DATA;
            BindingDTYUpper.Mode = BindingMode.TwoWay;
            this.DutyControlHighLimit.SetBinding(TextBox.TextProperty, BindingDTYUpper);

            // Bind to Duty Control Limits enable
            Binding BindingDTYEnable = new Binding("DutyUserLimitEnabled");

            BindingDTYEnable.Source = pulse_control.PULSE_DATA;
            BindingDTYEnable.Mode = BindingMode.TwoWay;
            this.DutyControlLimitsCheckBox.SetBinding(CheckBox.IsCheckedProperty, BindingDTYEnable);

            // Bind to FPK Ramp Lower Limit
            Binding BindingRampLower = new Binding("RampTimeUserMin");

            BindingRampLower.Source = pulse_control.PULSE_DATA;
            BindingRampLower.Mode = BindingMode.TwoWay;
            this.FPKrampLowLimit.SetBinding(TextBox.TextProperty, BindingRampLower);

            // Bind to FPK Ramp Upper Limit
            Binding BindingRampUpper = new Binding("RampTimeUserMax");

            BindingRampUpper.Source = pulse_control.PULSE_DATA;
            BindingRampUpper.Mode = BindingMode.TwoWay;
            this.FPKrampHighLimit.SetBinding(TextBox.TextProperty, BindingRampUpper);

            // Bind to FPK Ramp Limits enable
            Binding BindingRampEnable = new Binding("RampTimeUserLimitEnabled");

            BindingRampEnable.Source = pulse_control.PULSE_DATA;
            BindingRampEnable.Mode = BindingMode.TwoWay;
            this.FPKLimitsEnable.SetBinding(CheckBox.IsCheckedProperty, BindingRampEnable);

            // Bind to Constant Power Lower Limit
            Binding BindingConstantPowerLower = new Binding("UserConstantPowerLow");

            BindingConstantPowerLower.Source = power_control.POW_DATA;
            BindingConstantPowerLower.Mode = BindingMode.TwoWay;
            this.ConstantPowerLowLimit.SetBinding(TextBox.TextProperty, BindingConstantPowerLower);

            // Bind to Constant Power High Limit
            Binding BindingConstantPowerUpper = new Binding("UserConstantPowerHigh");

            BindingConstantPowerUpper.Source = power_control.POW_DATA;
            BindingConstantPowerUpper.Mode = BindingMode.TwoWay;
            this.ConstantPowerHighLimit.SetBinding(TextBox.TextProperty, BindingConstantPowerUpper);

            // Bind to Constant Power Limits enable
            Binding BindingCPEnable = new Binding("UserConstantPowerLimitEnabled");

            BindingCPEnable.Source = power_control.POW_DATA;
            BindingCPEnable.Mode = BindingMode.TwoWay;
            this.ConstantPowerLimitsCheckBox.SetBinding(CheckBox.IsCheckedProperty, BindingCPEnable);

            // The whole page's IsEnabled is the inverse of SYS_DATA.PWR_SW_ON, so every control
            // here is greyed out while that flag is true.
            Binding binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            binding.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            page.SetBinding(Page.IsEnabledProperty, binding);
        }

         /// <summary>
         /// One-shot tick: it reopens the checkbox handlers and re-enables the limit
         /// checkboxes.
         /// </summary>
         private void delaytimer_Tick(object sender, EventArgs e)
        {
            init = true;
            if (activeCheckBox != null) activeCheckBox.IsEnabled = true;
            // All five limit checkboxes are turned back on together, which includes the one just
            // toggled.
            SetLimitCheckBoxesEnabled(true);
            delaytimer.Stop();
        }

        /// <summary>
        /// The five limit checkboxes are switched on or off together. The text boxes are not
        /// affected.
        /// </summary>
        private void SetLimitCheckBoxesEnabled(bool enabled)
        {
            DiodeCurrentLimitsCheckBox.IsEnabled = enabled;
            FPKLimitsEnable.IsEnabled = enabled;
            PRFlimitsCheckBox.IsEnabled = enabled;
            DutyControlLimitsCheckBox.IsEnabled = enabled;
            ConstantPowerLimitsCheckBox.IsEnabled = enabled;
        }


        /// <summary>
        /// Each toggle handler follows the same order: close the guard, set the named bit, send the
        /// whole status word, then reopen the guard 500 ms later. The limit checkboxes are disabled
        /// during that window, and any checkbox event that arrives then is dropped.
        /// </summary>
        private void DiodeCurrentLimitsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // An event that arrives while the guard is closed, whether during load or within 500
            // ms of another toggle, is dropped without a command or a bit change.
            if (init == false) return;
            init = false;

            // Disabling the checkboxes keeps the user from toggling another limit before the guard
            // reopens.
            SetLimitCheckBoxesEnabled(false);
            DataLister.GuiOverallStatusWord.SetBit("Diode Max Limits", true);
            // statusword() sends the full word, so any bits already set in GuiOverallStatusWord go
            // out with this change.
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
          
            // The toggled checkbox is recorded so that delaytimer_Tick can re-enable it.
            activeCheckBox = DiodeCurrentLimitsCheckBox;
            delaytimer.Start();
            
        }

        private void FPKLimitsEnable_Checked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // This is the same bit page_Loaded reads into RampTimeUserLimitEnabled.
            DataLister.GuiOverallStatusWord.SetBit("FPK Ramp Limits", true);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword()); 
            
            activeCheckBox = FPKLimitsEnable;
            delaytimer.Start();
            
        }

        private void PRFlimitsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // This is the same bit page_Loaded reads into PRFUserLimitEnabled.
            DataLister.GuiOverallStatusWord.SetBit("PRF Limits", true);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());

            activeCheckBox = PRFlimitsCheckBox;
            delaytimer.Start();
          
        }

        private void DutyControlLimitsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // This is the same bit page_Loaded reads into DutyUserLimitEnabled.
            DataLister.GuiOverallStatusWord.SetBit("Duty Control Limits", true);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            
            activeCheckBox = DutyControlLimitsCheckBox;
            delaytimer.Start();
            
        }

        private void ConstantPowerLimitsCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // This is the same bit page_Loaded reads into UserConstantPowerLimitEnabled.
            DataLister.GuiOverallStatusWord.SetBit("Power Feedback Limits", true);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            
            activeCheckBox = ConstantPowerLimitsCheckBox;
            delaytimer.Start();
            
        }

        private void DiodeCurrentLimitsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // Clearing the bit changes both diodes' limit enable in the word that is sent, because
            // they share this bit.
            DataLister.GuiOverallStatusWord.SetBit("Diode Max Limits", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
           
            activeCheckBox = DiodeCurrentLimitsCheckBox;
            delaytimer.Start();
            
        }

        private void FPKLimitsEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // The clear mirrors FPKLimitsEnable_Checked; only the bit value differs.
            DataLister.GuiOverallStatusWord.SetBit("FPK Ramp Limits", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
          
            activeCheckBox = FPKLimitsEnable;
            delaytimer.Start();
            
        }

        private void PRFlimitsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            DataLister.GuiOverallStatusWord.SetBit("PRF Limits", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            
            activeCheckBox = PRFlimitsCheckBox;
            delaytimer.Start();
            
        }

        private void DutyControlLimitsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            DataLister.GuiOverallStatusWord.SetBit("Duty Control Limits", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
          
            activeCheckBox = DutyControlLimitsCheckBox;
            delaytimer.Start();
           
        }

        private void ConstantPowerLimitsCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (init == false) return;
            init = false;

            SetLimitCheckBoxesEnabled(false);
            // The clear mirrors ConstantPowerLimitsCheckBox_Checked; only the bit value differs.
            DataLister.GuiOverallStatusWord.SetBit("Power Feedback Limits", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
           
            activeCheckBox = ConstantPowerLimitsCheckBox;
            delaytimer.Start();
            
        }

        /// <summary>
        /// Only the Enter key is handled; other keys fall through to normal text editing. The value
        /// is parsed with the current culture, clamped to 0..655.35, written back with two
        /// decimals, and that text is what gets sent.
        /// </summary>
        private void LDD1_MaxImax_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(LDD1_MaxImax.Text, out number))
                {
                    // Out-of-range input is pinned to the nearest end: 700 becomes 655.35, and -3
                    // becomes 0.
                    if (number > 655.35) number = 655.35;
                    else if (number < 0) number = 0;

                    // Two fixed decimals make the shown and sent strings match: 12.3 becomes
                    // "12.30", and 0 becomes "0.00".
                    LDD1_MaxImax.Text = string.Format("{0:0.00}", number);

                    // The command is sent first, then the limit is read back, so the bound data
                    // can take the value the controller returns.
                    ldd1_control.Set_UserCurrentLimit(LDD1_MaxImax.Text);
                    ldd1_control.Get_UserCurrentLimit();
                    // Moving focus to the page takes it out of the text box, which also commits
                    // the text through the binding.
                    this.page.Focus();
                }
                else
                {
                    // Text that does not parse is replaced with ERROR, and no command is sent.
                    LDD1_MaxImax.Text = "ERROR";
                }

            }

        }

        /// <summary>
        /// This handler follows the same parse, clamp, format, Set then Get order as diode 1, but
        /// for the diode 2 controller.
        /// </summary>
        private void LDD2_MaxImax_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(LDD2_MaxImax.Text, out number))
                {
                    if (number > 655.35) number = 655.35;
                    else if (number < 0) number = 0;

                    LDD2_MaxImax.Text = string.Format("{0:0.00}", number);

                    ldd2_control.Set_UserCurrentLimit(LDD2_MaxImax.Text);
                    ldd2_control.Get_UserCurrentLimit();
                   this.page.Focus();
                }
                else
                {
                    LDD2_MaxImax.Text = "ERROR";
                }

            }

        }

        /// <summary>
        /// Parsing as uint rejects negatives and decimals, so "-1" or "10.5" shows ERROR. No range
        /// clamp is applied to the low PRF limit.
        /// </summary>
        private void PRFlowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
               uint number;

                if (uint.TryParse(PRFlowLimit.Text, out number))
                {
                    // Reprinting normalises the text, for example "007" becomes "7", before it is
                    // sent.
                    PRFlowLimit.Text = number.ToString();

                    pulse_control.Set_UserPRFLimit_Low(PRFlowLimit.Text);
                    pulse_control.Get_UserPRFLimit_Low();
                   this.page.Focus();
                }
                else
                {
                    PRFlowLimit.Text = "ERROR";
                }

            }
        }

        /// <summary>
        /// The high PRF limit is raised to the current low limit held in PULSE_DATA, not to the
        /// text in the low box.
        /// </summary>
        private void PRFhighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                 uint number;

                if (uint.TryParse(PRFhighLimit.Text, out number))
                {
                    uint min = Convert.ToUInt32(pulse_control.PULSE_DATA.PRFUserLimitMin);
                    // For example, if the low limit is 100 and the user enters 50, then 100 is
                    // shown and sent.
                    if (number < min) number = min;
                    
                    PRFhighLimit.Text = number.ToString();

                    pulse_control.Set_UserPRFLimit_High(PRFhighLimit.Text);
                    pulse_control.Get_UserPRFLimit_High();
                    this.page.Focus();
                }
                else
                {
                    PRFhighLimit.Text = "ERROR";
                }

            }
        }

        /// <summary>
        /// The duty low limit is rounded to two decimals but not clamped to any range.
        /// </summary>
        private void DutyControlLowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(DutyControlLowLimit.Text, out number))
                {
                    number = Math.Round(number, 2);

                    // ToString has no fixed format here, so 40 is sent as "40" and 33.337 is sent
                    // as "33.34".
                    DutyControlLowLimit.Text = number.ToString();

                    pulse_control.Set_UserDtyCtrlMin(DutyControlLowLimit.Text);
                    pulse_control.Get_UserDtyCtrlMin();
                    this.page.Focus();
                }
                else
                {
                    DutyControlLowLimit.Text = "ERROR";
                }

            }

        }

        /// <summary>
        /// The duty high limit is first raised to DutyUserMin and then rounded. With a minimum of
        /// 20 and an input of 15, the value sent is 20.
        /// </summary>
        private void DutyControlHighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(DutyControlHighLimit.Text, out number))
                {
                    double min = Convert.ToDouble(pulse_control.PULSE_DATA.DutyUserMin);
                    if (number < min) number = min;

                    number = Math.Round(number, 2);

                    DutyControlHighLimit.Text = number.ToString();

                    pulse_control.Set_UserDtyCtrlMax(DutyControlHighLimit.Text);
                    pulse_control.Get_UserDtyCtrlMax();
                    this.page.Focus();
                }
                else
                {
                    DutyControlHighLimit.Text = "ERROR";
                }

            }

        }

        /// <summary>
        /// This uses the same clamp to 0..655.35 and two-decimal formatting as the diode current
        /// fields.
        /// </summary>
        private void ConstantPowerLowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(ConstantPowerLowLimit.Text, out number))
                {
                    if (number > 655.35) number = 655.35;
                    else if (number < 0) number = 0;

                    ConstantPowerLowLimit.Text = string.Format("{0:0.00}", number);

                    power_control.Set_ConstantPowerUserLimitLow(ConstantPowerLowLimit.Text);
                    power_control.Get_ConstantPowerUserLimitLow();
                   this.page.Focus();
                }
                else
                {
                    ConstantPowerLowLimit.Text = "ERROR";
                }

            }
        }

        /// <summary>
        /// The high power limit is raised to the low limit first, and the 0..655.35 clamp comes
        /// after, so the clamp has the final word.
        /// </summary>
        private void ConstantPowerHighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(ConstantPowerHighLimit.Text, out number))
                {
                    // min test
                    double min = Convert.ToDouble(power_control.POW_DATA.UserConstantPowerLow);
                    // For example, with a low limit of 10 and an input of 5, the value becomes 10
                    // and is sent as "10.00".
                    if (number < min) number = min;



                    if (number > 655.35) number = 655.35;
                    else if (number < 0) number = 0;

                    ConstantPowerHighLimit.Text = string.Format("{0:0.00}", number);

                    power_control.Set_ConstantPowerUserLimitHigh(ConstantPowerHighLimit.Text);
                    power_control.Get_ConstantPowerUserLimitHigh();
                  this.page.Focus();
                }
                else
                {
                    ConstantPowerHighLimit.Text = "ERROR";
                }

            }

        }

        /// <summary>
        /// The ramp low limit is clamped to 3.5..3500 and then rounded to two decimals. An input of
        /// 2 becomes 3.5, and 4000 becomes 3500.
        /// </summary>
        private void FPKrampLowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (Double.TryParse(FPKrampLowLimit.Text, out number))
                {
                    if (number > 3500) number = 3500;
                    else if (number < 3.5) number = 3.5;
                    number = Math.Round(number, 2);
                    FPKrampLowLimit.Text = number.ToString();

                    pulse_control.Set_UserRampMin(FPKrampLowLimit.Text);
                    pulse_control.Get_UserRampMin();
                   this.page.Focus();
                }
                else
                {
                    FPKrampLowLimit.Text = "ERROR";
                }

            }
        }

        /// <summary>
        /// The ramp high limit is raised to RampTimeUserMin, then clamped to 3.5..3500, then
        /// rounded. With a minimum of 50 and an input of 20, the value sent is 50.
        /// </summary>
        private void FPKrampHighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if the enter key is pressed
            if (e.Key == Key.Return)
            {
                double number;

                if (double.TryParse(FPKrampHighLimit.Text, out number))
                {
                    double min = Convert.ToDouble(pulse_control.PULSE_DATA.RampTimeUserMin);
                    if (number < min) number = min;

                    if (number > 3500) number = 3500;
                    else if (number < 3.5) number = 3.5;
                    number = Math.Round(number, 2);
                    FPKrampHighLimit.Text = number.ToString();

                    pulse_control.Set_UserRampMax(FPKrampHighLimit.Text);
                    pulse_control.Get_UserRampMax();
                   this.page.Focus();
                }
                else
                {
                    FPKrampHighLimit.Text = "ERROR";
                }

            }
        }

        /// <summary>
        /// Clicking the grid background takes focus off any text box being edited. The Set and Get
        /// commands run only when Enter is pressed in a box.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.page.Focus();
        }

    
    }
}
