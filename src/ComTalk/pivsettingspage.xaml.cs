/*
 * Lets the user view and edit the laser's twin-pulse settings by binding WPF controls one-way to
 * shared device data objects and sending typed or scrolled values back through command objects.
 * These settings are the energy split, first-pulse delay, pulse separation, two offtimes,
 * delay-formula coefficients, and the first diode's current and PIV maximum. Page_Loaded fills the
 * screen, binds the controls and starts a refresh timer that re-reads device values while power is
 * on. Text boxes send on Enter after clamping, while scroll bars and the slider write text and
 * restart a two-second timer so only the last position is sent. The init flag is cleared on load
 * and whenever an edited box takes focus, and is re-armed 500 ms after rebinding, so
 * binding-driven value changes are not sent back. The first offtime is sent only after passing
 * through a delay formula that adds PRF-based polynomial terms.
 */
using static LaserGUI817.ControlClasses._Controller;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using LaserGUI817.Converters;
using Common;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for pivsettingspage.xaml
    /// </summary>
    public partial class PIVSettingsPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Visibility values used by InitializeScreen; hide collapses an element so it takes no
        /// layout space.
        /// </summary>
        Visibility show = Visibility.Visible;
        Visibility hide = Visibility.Collapsed;
        /// <summary>
        /// Command objects taken from CMD_CTRL when the page is constructed. The page reads their
        /// data objects for bindings and calls their Get and Set methods; some calls go through
        /// CMD_CTRL directly instead.
        /// </summary>
        PIV_Functions piv_controls = CMD_CTRL.PIV_FUNCTIONS;
        System_Functions sys_control = CMD_CTRL.SYS_Functions;
        Diode1_Functions d1_functions = CMD_CTRL.D1_Functions;
        /// <summary>
        /// Gate for the value-changed handlers that send to the device. It is false during load,
        /// while a bound text box has focus and right after a checkbox change, and delaytimer_Tick
        /// sets it true once bindings have settled, so values pushed in by bindings are not echoed
        /// back as user edits.
        /// </summary>
        Boolean init = false;
        /// <summary>
        /// Marks a newly chosen first offtime; DelayDisplay_TextChanged clears it and sends the
        /// formula result once per setting.
        /// </summary>
        Boolean setupOfftime = false;

        // create timers for scroll bars
        DispatcherTimer perscroll_timer;
        /// <summary>
        /// Debounce timers, one per scroll bar. Each ValueChanged handler stops and restarts its
        /// timer, so a value is sent only two seconds after the last movement.
        /// </summary>
        DispatcherTimer pivoffSrlBr_Timer;
        DispatcherTimer fpdSrlBr_Timer;
        DispatcherTimer psSrlBr_Timer;
        DispatcherTimer pivoff2SrlBr_Timer;
        // create timer for refreshing readings
        DispatcherTimer refresh_timer;
        /// <summary>
        /// Debounce timer for the diode-current slider, using the same two-second scheme as the
        /// scroll bars.
        /// </summary>
        DispatcherTimer slider1_timer;
        /// <summary>
        /// One-shot timer that turns init back on; it is restarted after each rebinding and each
        /// checkbox change.
        /// </summary>
        DispatcherTimer delaytimer;

        /// <summary>
        /// Checkbox last changed by the user; delaytimer_Tick sets it enabled when init is
        /// restored.
        /// </summary>
        CheckBox activeCheckBox;

        /// <summary>
        /// Creates every timer without starting it: the debounce timers start on the first edit,
        /// and refresh_timer and delaytimer start in Page_Loaded. The page is made focusable so
        /// page.Focus() in the key handlers can pull focus out of a text box, which raises that
        /// box's LostFocus and rebinds it.
        /// </summary>
        public PIVSettingsPage()
        {
            InitializeComponent();
            page.Focusable = true;

            // initialize timers
            perscroll_timer = new DispatcherTimer();   //External Scrollbar Timer
            perscroll_timer.Tick += new EventHandler(perscrolltimer_tick);
            perscroll_timer.Interval = new TimeSpan(0, 0, 2);

            psSrlBr_Timer = new DispatcherTimer();         //Pulse Separation Scrollbar Timer
            psSrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            psSrlBr_Timer.Tick += psSrlBr_Timer_Tick;

            fpdSrlBr_Timer = new DispatcherTimer();        //FP Delay Scrollbar Timer
            fpdSrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            fpdSrlBr_Timer.Tick += fpdSrlBr_Timer_Tick;

            pivoffSrlBr_Timer = new DispatcherTimer();     //PIV Offtime Scrollbar Timer
            pivoffSrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pivoffSrlBr_Timer.Tick += pivoffSrlBr_Timer_Tick;

            pivoff2SrlBr_Timer = new DispatcherTimer();    //Second Scrollbar Timer
            pivoff2SrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pivoff2SrlBr_Timer.Tick += pivoff2SrlBr_Timer_Tick;

            // timer for refreshing readings
            refresh_timer = new DispatcherTimer();
            // The three-argument TimeSpan reads MainWindow.Log_RefreshTime as whole seconds.
            refresh_timer.Interval = new TimeSpan(0, 0, MainWindow.Log_RefreshTime);
            refresh_timer.Tick += refresh_timer_Tick;     //Refresh_Timer

            slider1_timer = new DispatcherTimer();         //Slider Timer
            slider1_timer.Interval = new TimeSpan(0, 0, 2);
            slider1_timer.Tick += new EventHandler(slider1_timer_tick);

            //Delay timer to allow time for the screen to refresh before setting init to true
            delaytimer = new DispatcherTimer();
            // The five-argument TimeSpan is days, hours, minutes, seconds and milliseconds, so
            // this is half a second.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);
        }

        #region Timers and Event Handlers

        /// <summary>
        /// Fires two seconds after the last pulse-separation scroll. Stopping first makes it
        /// one-shot, and it sends the text that PSscrollBar_ValueChanged last wrote.
        /// </summary>
        void psSrlBr_Timer_Tick(object sender, EventArgs e)
        {
            psSrlBr_Timer.Stop();
            piv_controls.PIV_Set_Pulse_Sep_Time(PulseSep.Text);
        }

        /// <summary>
        /// Sends the rounded delay text written by FPDscrollBar_ValueChanged, once per burst of
        /// scrolling.
        /// </summary>
        void fpdSrlBr_Timer_Tick(object sender, EventArgs e)
        {
            fpdSrlBr_Timer.Stop();
            piv_controls.PIV_Set_Delay_Time(FPdelay.Text);
        }

        /// <summary>
        /// Unlike the other scroll timers, this one sends nothing directly. It marks a pending
        /// offtime and copies the scrolled value into DelayDisplay, whose TextChanged handler runs
        /// the delay formula and sends its result as the first offtime. Example: scrolling to 1200
        /// with offset and coefficients all 0 sends 1200.
        /// </summary>
        void pivoffSrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pivoffSrlBr_Timer.Stop();
            setupOfftime = true;
            DelayDisplay.Text = PIVOfftime.Text;
        }

        /// <summary>
        /// Sends the second offtime directly, without the delay formula.
        /// </summary>
        void pivoff2SrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pivoff2SrlBr_Timer.Stop();
            piv_controls.PIV_Set_Offtime2(PIVOfftime2.Text);
        }

        /// <summary>
        /// Stopping here makes the timer one-shot. Each restart by a LostFocus or checkbox handler
        /// gives another 500 ms before edits are accepted.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            // now the bindings should be done so it is safe to turn on property changing events
            init = true;
            if (activeCheckBox!=null) activeCheckBox.IsEnabled = true;
            delaytimer.Stop();
        }

        /// <summary>
        /// Order matters: init is cleared before the screen is filled and the bindings are made,
        /// because binding pushes device values into the scroll bars, slider and text boxes, and
        /// their handlers would otherwise send them back. delaytimer re-enables handling 500 ms
        /// later.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            init = false;
            InitializeScreen();
            BindData();   //Bind using the values from the data class retreived 
            refresh_timer.Start();
            delaytimer.Start();
        }

        /// <summary>
        /// Stops the periodic device reads while the page is not shown; Page_Loaded starts them
        /// again.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            refresh_timer.Stop();
        }

        /// <summary>
        /// Polls the device only while the power switch reads on. Each Get updates a data object
        /// whose properties the bindings display; with power off nothing is read and the controls
        /// keep their last values.
        /// </summary>
        void refresh_timer_Tick(object sender, EventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                piv_controls.PIV_Get_Energy();     // doesn't seem to matter right now - possible irrelevant with new Autoparse in 4.23
                piv_controls.PIV_Get_Off_Time();   // Needed so that variable PIV Offtime slider refreshes its value
                piv_controls.PIV_Get_Delay_Pulse();    // needed so that Fprimary Delay slider refreshes its value
                d1_functions.D1_Get_Current();     // started using this in v4.21 to update target current
                d1_functions.D1_Get_Hi_Current();  // in v4.21 - needed for maximum slider value eg the limit
                d1_functions.D1_Get_Act_Cur();     // needed to display laser diode actual current

                CMD_CTRL.PULSE_Funtions.Pulse_Get_Internal_Freq();  //needed to display the internal PRF for the delay formula
            }
        }

        void slider1_timer_tick(object sender, EventArgs e)
        {
            slider1_timer.Stop();
            d1_functions.D1_Set_Current(Ldd1Current.Text);
        }

        void perscrolltimer_tick(object sender, EventArgs e)
        {
            perscroll_timer.Stop();
            piv_controls.PIV_Set_Energy(FPenergy.Text);
        }

        #endregion

        #region Data Binding
        //method that initializes the display
        private void InitializeScreen()
        {
            // Runs with init false, so setting pivLimitEnable_ChkBx.IsChecked below does not reach
            // the status-word writes in the Checked and Unchecked handlers. Visibility follows the
            // user-mode flags in DataLister.
            StatusWord spw = DataLister.GuiPulseStatusWord;
            StatusWord swc = DataLister.GuiMotorStatusWord;
            StatusWord owc = DataLister.GuiOptionStatusWord;

            // visibility changes based on mode
            PIVenable.Visibility = DataLister.DeveloperMode ? show : hide;
            // Using & on two bools evaluates both sides, and the result is true only when the
            // option bit is set and factory mode is on.
            PIVScalingFactorGrid.Visibility = owc.GetBit(@"PIV Scaling") & DataLister.FactoryMode ? show : hide;
            PIV_CalibrationButton.Visibility = DataLister.AdvancedUserMode ? show : hide;
            PIVmaxCurrentGrid.Visibility = DataLister.FactoryMode ? show : hide;
            PIVofftimeGrid.Visibility = DataLister.AdvancedUserMode ? show : hide;
            // Visibility and Enablility of LDD1 based on PIV limits of LaserDiode
            d1_functions.D1_Data.UserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Diode Max Limits");
            d1_functions.D1_Data.PIVLimitsEnabled = DataLister.GuiOptionStatusWord.GetBit("PIV Limits");
            // The checkbox starts from the option bit as read; later user changes flow back
            // through the Checked and Unchecked handlers.
            pivLimitEnable_ChkBx.IsChecked = d1_functions.D1_Data.PIVLimitsEnabled;
            // determine if PIV scaling factors are enabled
            piv_controls.PIV_DATA.PIVScalingEnabled = owc.GetBit("PIV Scaling");

            // initialize delay display
            DelayDisplay.Text = piv_controls.PIV_DATA.UserDisplayedOfftime;
        }
        #endregion

        #region Text Box Event Handlers
        #region User Input

        /// <summary>
        /// Enter sends the first-pulse energy share. Input is clamped to 1..99 and rounded to two
        /// places, and the second-pulse box shows the remainder. Example: 30.456 becomes 30.46, the
        /// scroll bar goes to 69.54 and SPenergy shows "69.54". Moving the scroll bar also restarts
        /// perscroll_timer when init is true, which sends FPenergy again two seconds later.
        /// Unparsable text becomes "ERROR" and nothing is sent.
        /// </summary>
        private void FPenergy_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(FPenergy.Text, out temp))
                {
                    double limit = 99;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 1)
                    {
                        temp = 1;
                    }
                    temp = System.Math.Round((temp), 2);
                    FPenergy.Text = temp.ToString();
                    piv_controls.PIV_Set_Energy(FPenergy.Text);
                    PERscrollBar.Value = 100 - temp;
                    SPenergy.Text = String.Format("{0:0.00}", PERscrollBar.Value);
                    page.Focus();
                }
                else
                    FPenergy.Text = "ERROR";
            }
        }

        /// <summary>
        /// Uses the same 1..99 clamp as FPenergy_KeyDown, but the value typed here is the
        /// second-pulse share and goes to the scroll bar directly. Example: 25 gives FPenergy
        /// "75.00" sent to the device and the scroll bar at 25. In both handlers the scroll bar
        /// holds the second-pulse share.
        /// </summary>
        private void SPenergy_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(SPenergy.Text, out temp))
                {
                    double limit = 99;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 1)
                    {
                        temp = 1;
                    }
                    temp = System.Math.Round((temp), 2);
                    SPenergy.Text = temp.ToString();
                    // The first-pulse share (100 minus the second) is sent through PIV_Set_Energy.
                    FPenergy.Text = String.Format("{0:0.00}", 100 - temp);
                    piv_controls.PIV_Set_Energy(FPenergy.Text);
                    PERscrollBar.Value = temp;
                    page.Focus();
                }
                else
                    SPenergy.Text = "ERROR";
            }
        }

        /// <summary>
        /// Parses as an unsigned 16-bit value, so negatives, decimals and values over 65535 show
        /// "ERROR". Accepted values are clamped to 100..2800, so 50 becomes 100 and 3000 becomes
        /// 2800. PIVOfftime.Text itself is not rewritten here.
        /// </summary>
        private void PIVOfftime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort temp;
                if (System.UInt16.TryParse(PIVOfftime.Text, out temp))
                {
                    ushort limit = 2800;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 100)
                    {
                        temp = 100;
                    }
                    setupOfftime = true;
                    // The offtime is not sent directly. It is written to DelayDisplay, and its
                    // TextChanged runs the delay formula with the new value and sends the result.
                    DelayDisplay.Text = temp.ToString();
                    page.Focus();
                }
                else
                    PIVOfftime.Text = "ERROR";
            }
        }

        /// <summary>
        /// Clamps to 0.1..1000 and rounds to one place, so 0.04 becomes 0.1 and 12.34 becomes 12.3,
        /// then writes the value back and sends it. page.Focus() runs on both paths, so even after
        /// "ERROR" the box loses focus and its LostFocus handler rebinds it.
        /// </summary>
        private void FPdelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(FPdelay.Text, out temp))
                {
                    double limit = 1000;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 0.1)
                    {
                        temp = 0.1;
                    }
                    temp = System.Math.Round((temp), 1);
                    FPdelay.Text = temp.ToString();
                    piv_controls.PIV_Set_Delay_Time(FPdelay.Text);
                    page.Focus();
                }
                else
                    FPdelay.Text = "ERROR";
                page.Focus();
            }
        }

        /// <summary>
        /// Clamps to 100..2800 and rounds to two places before sending. The offtime read at the end
        /// runs whether or not the text parsed.
        /// </summary>
        private void PIVOfftime2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(PIVOfftime2.Text, out temp))
                {
                    double limit = 2800;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 100)
                    {
                        temp = 100;
                    }
                    temp = System.Math.Round((temp), 2);
                    PIVOfftime2.Text = temp.ToString();
                    piv_controls.PIV_Set_Offtime2(PIVOfftime2.Text);
                    page.Focus();
                }
                else
                    PIVOfftime2.Text = "ERROR";
                piv_controls.PIV_Get_Off_Time(); // needed to asign delay values properly.
            }
        }

        /// <summary>
        /// Clamps to 1..500, so 0.5 becomes 1 and 812 becomes 500, then rounds to two places and
        /// sends. The delay read at the end runs on both paths.
        /// </summary>
        private void PulseSep_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(PulseSep.Text, out temp))
                {
                    double limit = 500;
                    if (temp > limit)
                    {
                        temp = limit;
                    }
                    else if (temp < 1)
                    {
                        temp = 1;
                    }
                    temp = System.Math.Round((temp), 2);
                    PulseSep.Text = temp.ToString();
                    piv_controls.PIV_Set_Pulse_Sep_Time(PulseSep.Text);
                    page.Focus();
                }
                else
                    PulseSep.Text = "ERROR";
                piv_controls.PIV_Get_Delay_Pulse(); // needed to program delay values properly.
            }
        }

        private void FormulaDelaySet_KeyDown(object sender, KeyEventArgs e)
        {
            mainGrid.Focus();  //Currently there is no userinput for this textbox and focusing on it seems to hinder clicking on other controls
        }

        #endregion
        #endregion
        #region Scroll Bar Event Handlers

        /// <summary>
        /// When the timer fires, it sends FPenergy's text as it stands then, not the scroll bar
        /// value; nothing in this handler updates that text.
        /// </summary>
        private void PERscrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init)
            {
                // restart timer on each UI change - will eventually execute apply if idle for 
                // timer interval time - this avoids reconfiguring from each scroll motion
                perscroll_timer.Stop();
                perscroll_timer.Start();
            }
        }

        /// <summary>
        /// Skipped while the box has focus, so scrolling cannot overwrite typing. The value is
        /// rounded to a whole number for display, so 12.6 shows "13", and that text is what the
        /// timer sends.
        /// </summary>
        private void FPDscrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!init || FPdelay.IsFocused) return;//if scrollbar is being calculated, do not adjust
            double temp = Math.Round(FPDscrollBar.Value);
            FPdelay.Text = String.Format("{0:0}", temp);
            fpdSrlBr_Timer.Stop();
            fpdSrlBr_Timer.Start();

        }

        /// <summary>
        /// Same scheme as the delay scroll bar: the rounded whole-number text is what
        /// psSrlBr_Timer_Tick sends.
        /// </summary>
        private void PSscrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            if (!init || PulseSep.IsFocused) return; //if scrollbar is being calculated, do not adjust
            double temp = Math.Round(PSscrollBar.Value);
            PulseSep.Text = String.Format("{0:0}", temp);
            psSrlBr_Timer.Stop();
            psSrlBr_Timer.Start();


        }

        /// <summary>
        /// The rounded text feeds pivoffSrlBr_Timer_Tick, which routes it through the delay formula
        /// instead of sending it.
        /// </summary>
        private void PIVoffscrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!init || PIVOfftime.IsFocused) return; //if scrollbar is being calculated, do not adjust
            double temp = Math.Round(PIVoffscrollBar.Value);
            PIVOfftime.Text = String.Format("{0:0}", temp);
            pivoffSrlBr_Timer.Stop();
            pivoffSrlBr_Timer.Start();
        }

        /// <summary>
        /// The rounded text is sent as the second offtime by pivoff2SrlBr_Timer_Tick.
        /// </summary>
        private void Pivoff2scrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!init || PIVOfftime2.IsFocused) return; //if scrollbar is being calculated, do not adjust
            double temp = Math.Round(Pivoff2scrollBar.Value);
            PIVOfftime2.Text = String.Format("{0:0}", temp);
            pivoff2SrlBr_Timer.Stop();
            pivoff2SrlBr_Timer.Start();
        }
        #endregion
        #region Bindings

        /// <summary>
        /// None of these bindings writes back to its source, so controls show data-object values
        /// and user edits reach the device only through the handlers. Power on enables the value
        /// controls, while InverseBoolConverter makes the twin-pulse button and the two save
        /// buttons usable only with power off.
        /// </summary>
        void BindData()
        {
            // Bindings for enablement based on modes.
            Binding myBinding = new Binding();
            myBinding.Source = sys_control.SYS_DATA;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Path = new PropertyPath("PWR_SW_ON");
            pe_ratio_GrpBx.SetBinding(IsEnabledProperty, myBinding);
            FPdelay.SetBinding(IsEnabledProperty, myBinding);
            FPDscrollBar.SetBinding(IsEnabledProperty, myBinding);
            PulseSep.SetBinding(IsEnabledProperty, myBinding);
            PSscrollBar.SetBinding(IsEnabledProperty, myBinding);
            Pivoff2scrollBar.SetBinding(IsEnabledProperty, myBinding);
            PIVOfftime2.SetBinding(IsEnabledProperty, myBinding);
            PIVOfftime.SetBinding(IsEnabledProperty, myBinding);
            PIVoffscrollBar.SetBinding(IsEnabledProperty, myBinding);
            DiodeCurrentGroupBox.SetBinding(IsEnabledProperty, myBinding);

            // A fresh Binding is needed because a binding cannot be changed once it is in use, and
            // this one adds a converter.
            myBinding = new Binding();
            myBinding.Source = sys_control.SYS_DATA;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Path = new PropertyPath("PWR_SW_ON");
            myBinding.Converter = new InverseBoolConverter();
            pivDisableButton.SetBinding(IsEnabledProperty, myBinding);

            maxPIVSave_Btn.SetBinding(IsEnabledProperty, myBinding);
            formulaParamSave_Btn.SetBinding(IsEnabledProperty, myBinding);

            // binding on the pivMode button's content to the TwinPulse status
            myBinding = new Binding();
            myBinding.Source = sys_control.SYS_DATA;
            myBinding.Path = new PropertyPath("TwinPulseEnabled");
            myBinding.Mode = BindingMode.OneWay;
            // The caption switches between "Disable" and "Enable" with TwinPulseEnabled;
            // pivDisableButton_Click toggles that same state.
            myBinding.Converter = new BoolToTextConverter("Disable", "Enable");
            pivDisableButton.SetBinding(ContentProperty, myBinding);

            #region PIV Enable Controls
            // PIV Enable controls
            myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Path = new PropertyPath("Energy_Ratio");
            myBinding.Mode = BindingMode.OneWay;
            PERscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Off_Time1");
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            offTimeActual_TxtBx.SetBinding(TextBox.TextProperty, myBinding);

            // The offtime box and its scroll bar show UserDisplayedOfftime rather than Off_Time1;
            // the offtime actually set through the formula appears in offTimeActual_TxtBx.
            myBinding = new Binding(@"UserDisplayedOfftime");
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Mode = BindingMode.OneWay;
            PIVOfftime.SetBinding(TextBox.TextProperty, myBinding);
            PIVoffscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);

            // The coefficient boxes bound here are read by DelayDisplay_TextChanged and by the
            // formula save button.
            myBinding = new Binding(@"FormulaOffset");
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Mode = BindingMode.OneWay;
            DelayOffset.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding(@"Formula_A");
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Mode = BindingMode.OneWay;
            ParameterA.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding(@"Formula_B");
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Mode = BindingMode.OneWay;
            ParameterB.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding(@"Formula_C");
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Mode = BindingMode.OneWay;
            ParameterC.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Off_Time2");
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            PIVOfftime2.SetBinding(TextBox.TextProperty, myBinding);
            Pivoff2scrollBar.SetBinding(RangeBase.ValueProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Pulse_Sep_Time");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PulseSep.SetBinding(TextBox.TextProperty, myBinding);
            PSscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Delay");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            FPdelay.SetBinding(TextBox.TextProperty, myBinding);
            FPDscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);

            myBinding = new Binding();
            // Internal PRF text; PRFtextBox_TextChanged copies each new value into
            // UserDisplayedOfftime.
            myBinding.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            myBinding.Path = new PropertyPath("INTERNAL_FREQ");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PRFtextBox.SetBinding(TextBox.TextProperty, myBinding);
            #endregion
            #region Pivmax_Controls
            // Max PIV Wavelength Controls

            myBinding = new Binding();
            myBinding.Source = d1_functions.D1_Data;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Path = new PropertyPath("Actual_Current");
            D1_Actual.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = d1_functions.D1_Data;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Path = new PropertyPath("Current");
            Ldd1Current.SetBinding(TextBox.TextProperty, myBinding);
            // ldd1Fake receives the same Current value; its TextChanged handler copies it into the
            // slider.
            ldd1Fake.SetBinding(TextBox.TextProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = d1_functions.D1_Data;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Path = new PropertyPath("Current");
            LDD1Slider.SetBinding(Slider.ValueProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = d1_functions.D1_Data;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Path = new PropertyPath("High_Current");
            D1_Cur_Max.SetBinding(TextBox.TextProperty, myBinding);
            // The slider maximum defaults to High_Current and may be replaced just below.
            LDD1Slider.SetBinding(Slider.MaximumProperty, myBinding);


            // A user limit below the hardware high current replaces it as the slider maximum.
            // Example: UserCurrentLimit "40" and High_Current "50" give a maximum of 40, while
            // "60" leaves it at 50. The comparison runs once here, so later changes to either
            // limit do not switch the binding.
            if (d1_functions.D1_Data.UserLimitEnabled)
            {
                Double user = 0;
                Double.TryParse(d1_functions.D1_Data.UserCurrentLimit, out user);
                Double high = 0;
                Double.TryParse(d1_functions.D1_Data.High_Current, out high);
                if (user < high)
                {
                    myBinding = new Binding(@"UserCurrentLimit");
                    myBinding.Source = d1_functions.D1_Data;
                    myBinding.Mode = BindingMode.OneWay;
                    LDD1Slider.SetBinding(Slider.MaximumProperty, myBinding);
                }
            }

            // The energy-ratio grid is disabled while PIVLimitsAtMax is true.
            myBinding = new Binding("PIVLimitsAtMax");
            myBinding.Source = d1_functions.D1_Data;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Converter = new InverseBoolConverter();
            pivRatio_Grid.SetBinding(Slider.IsEnabledProperty, myBinding);

            myBinding = new Binding(@"MaxPIVLimit");
            myBinding.Source = d1_functions.D1_Data;
            myBinding.Mode = BindingMode.OneWay;
            PIVmaxCurrent.SetBinding(TextBox.TextProperty, myBinding);

            #endregion
            #region Binding for Visibility
            // The actual-current box is visible only while LDD_ON is true; ldd1Off_txtBx uses the
            // inverse converter on the same flag.
            myBinding = new Binding();
            myBinding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Path = new PropertyPath("LDD_ON");
            myBinding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            D1_Actual.SetBinding(TextBox.VisibilityProperty, myBinding);

            myBinding = new Binding();
            myBinding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Path = new PropertyPath("LDD_ON");
            myBinding.Converter = new InverseBooleanToVisibility();
            ldd1Off_txtBx.SetBinding(TextBox.VisibilityProperty, myBinding);


            // With constant power enabled, the current box and slider are disabled.
            myBinding = new Binding(@"ConstantPowerEnabled");
            myBinding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
            myBinding.Converter = new InverseBoolConverter();
            Ldd1Current.SetBinding(IsEnabledProperty, myBinding);
            LDD1Slider.SetBinding(IsEnabledProperty, myBinding);



            #endregion


        }

        #endregion

        #region textChanged
        /// <summary>
        /// Recomputes the first offtime whenever DelayDisplay changes while init is true. Each
        /// input that does not parse is blanked and left at -1, and a field that really holds -1 is
        /// treated the same way. Any -1, or a PRF that does not parse, gives "ERROR" with nothing
        /// stored or sent. Otherwise the four coefficients are written back to PIV_DATA as
        /// four-decimal strings and the formula result is shown in FormulaDelaySet.
        /// </summary>
        private void DelayDisplay_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!init) return;  //don't do anything until after intialization
            double delay = -1;
            double offset = -1;
            double paramA = -1;
            double paramB = -1;
            double paramC = -1;
            double prf = -1;

            if (!double.TryParse(DelayDisplay.Text, out delay))
            {
                DelayDisplay.Text = "";
                delay = -1; //reset to none selected
            }
            if (!double.TryParse(DelayOffset.Text, out offset))
            {
                DelayOffset.Text = "";
                offset = -1; //reset to none selected
            }
            if (!double.TryParse(ParameterA.Text, out paramA))
            {
                ParameterA.Text = "";
                paramA = -1; //reset to none selected
            }
            if (!double.TryParse(ParameterB.Text, out paramB))
                {
                ParameterB.Text = "";
                paramB = -1; //reset to none selected
            }
            if (!double.TryParse(ParameterC.Text, out paramC))
                {
                ParameterC.Text = "";
                paramC = -1; //reset to none selected
            }
            // PRF is read straight from the pulse data object, not from PRFtextBox, and is divided
            // by 1000 before use, so "5000" becomes 5.
            if (double.TryParse(CMD_CTRL.PULSE_Funtions.PULSE_DATA.INTERNAL_FREQ, out prf))
            {
                if (delay == -1 || offset == -1 || paramA == -1 || paramB == -1 || paramC == -1) { FormulaDelaySet.Text = "ERROR"; return; }
                piv_controls.PIV_DATA.FormulaOffset = $"{offset:0.0000}";
                piv_controls.PIV_DATA.Formula_A = $"{paramA:0.0000}";
                piv_controls.PIV_DATA.Formula_B = $"{paramB:0.0000}";
                piv_controls.PIV_DATA.Formula_C = $"{paramC:0.0000}";
                // Example: delay 500, offset 1, A 2, B 0.5 and C 0.1 at a PRF of 5 give 500 + 1 +
                // 10 + 12.5 + 12.5 = 536, shown as "536".
                string delaystring = delayformula(prf / 1000F, delay, offset, paramA, paramB, paramC);
                FormulaDelaySet.Text = delaystring;
                // setupOfftime is set only by the offtime scroll timer and by Enter in the offtime
                // box. The offtime is sent and re-read only after one successful formula pass
                // following such an edit.
                if (setupOfftime)
                {
                    setupOfftime = false;
                    piv_controls.PIV_Set_Offtime1(delaystring);
                    piv_controls.PIV_Get_Off_Time();
                }
            }
            else FormulaDelaySet.Text = "ERROR";
        }

        #endregion textChanged

        #region Formula
        /// <summary>
        /// Calculated the new delay to use based on the formula coefficients and internal PRF
        /// </summary>
        /// <param name="prf">PRF in kHz</param>
        /// <param name="delay">Delay programmed</param>
        /// <param name="offset">Offset programmed</param>
        /// <param name="paramA">Linear coefficient</param>
        /// <param name="paramB">Squared coeffieicent</param>
        /// <param name="paramC">Cubic coefficient</param>
        private string delayformula(double prf, double delay, double offset, double paramA, double paramB, double paramC)
        {
            // The offset and a cubic in PRF are added to the delay. Negative totals become 0, and
            // the cast truncates toward zero, so 536.9 gives "536".
            double output = (delay + offset + paramA * prf + paramB * Math.Pow(prf, 2) + paramC * Math.Pow(prf, 3));
            if (output < 0)
            {
                output = 0;
            }
            else if (output > 10000)
            {
                output = 2800;
            }
            return ((int)output).ToString();
        }
        #endregion formula

        #region ButtonClick
        /// <summary>
        /// Toggles twin-pulse mode. The pulse menu status word is set to "DM" when twin pulse is on
        /// and to "Twin Pulse" when it is off, then the whole word is sent and requested again.
        /// </summary>
        void pivDisableButton_Click(object sender, RoutedEventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.TwinPulseEnabled)
                DataLister.SetPulseMenustatusWord("DM");
            else
                DataLister.SetPulseMenustatusWord("Twin Pulse");

            sys_control.Sys_Set_Pulse_Menu(DataLister.PulseMenuStatusWord.statusword());
            sys_control.Sys_Get_Pulse_Menu();
        }

        /// <summary>
        /// Opens a new calibration page through this page's NavigationService; the local name page
        /// hides the page field inside this method.
        /// </summary>
        void PIV_CalibrationButton_Click(object sender, RoutedEventArgs e)
        {
            PIVCalibrationPage page = new PIVCalibrationPage();
            NavigationService.Navigate(page);
        }


        /// <summary>
        /// Keeps the Diode 1 current slider and text field the same
        /// </summary>
        private void ldd1Fake_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Setting the slider raises LDD1Slider_ValueChanged, which, with init true and the
            // current box unfocused, writes the text and restarts slider1_timer, so the value is
            // sent after two seconds.
            if (!init) return; // don't do anything event until after intialization
            if (Ldd1Current.IsFocused) return; // don't do anything because the text box is taking input
            LDD1Slider.Value = Double.Parse(ldd1Fake.Text);
        }
        /// <summary>
        /// On slider change set the current
        /// </summary>
        private void LDD1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The handler acts only when High_Current parses as a number.
            if (!init) return; // don't do anything event until after intialization
            if (Ldd1Current.IsFocused) return; // don't do anything because the text box is taking input
            double temp;
            if (Double.TryParse(d1_functions.D1_Data.High_Current, out temp))
            {
                if (slider1_timer != null)
                {
                    slider1_timer.Stop();     //Restart Timer
                    slider1_timer.Start();
                }
                // Rounding re-raises this handler with the rounded value, so 12.3456 becomes
                // 12.35, the timer restarts once more and the same text is written.
                LDD1Slider.Value = System.Math.Round((LDD1Slider.Value), 2);
                Ldd1Current.Text = "" + LDD1Slider.Value; //New position in slider is written to text box
            }
        }

        /// <summary>
        /// Clamps in order: first to the user limit when it is enabled, then to High_Current, then
        /// to zero. Example: with the user limit 40 enabled and High_Current 50, input 45 gives
        /// "40.00" sent and the slider at 40, and -3 gives "0.00". A user limit that does not parse
        /// counts as 0. The slider change here starts no timer because this box still has focus;
        /// the send is direct.
        /// </summary>
        private void Ldd1Current_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(Ldd1Current.Text, out temp))
                {
                    double user_limit = 0;
                    double.TryParse(d1_functions.D1_Data.UserCurrentLimit, out user_limit);
                    if (d1_functions.D1_Data.UserLimitEnabled && temp > user_limit)
                        temp = user_limit;
                    double high = double.Parse(d1_functions.D1_Data.High_Current);
                    if (temp > high)
                    {
                        temp = high;
                    }
                    else if (temp < 0)
                    {
                        temp = 0;
                    }
                    Ldd1Current.Text = String.Format("{0:0.00}", temp);
                    temp = System.Math.Round((temp), 2);
                    LDD1Slider.Value = temp;
                    d1_functions.D1_Set_Current(Ldd1Current.Text);
                    page.Focus();
                }
                else
                    Ldd1Current.Text = "ERROR";
            }
        }

        /// <summary>
        /// Only updates MaxPIVLimit locally, and the bound box shows it to two places; nothing is
        /// sent until maxPIVSave_Btn_Click. Example: 700 becomes "655.35" and -5 becomes "0.00".
        /// Unparsable text is left as typed.
        /// </summary>
        private void PIVmaxCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double temp;
                if (System.Double.TryParse(PIVmaxCurrent.Text, out temp))
                {
                    double limit = 655.35;
                    if (temp > limit) //max current limit from data sheet
                    {
                        temp = limit;
                    }
                    else if (temp < 0)
                    {
                        temp = 0;
                    }
                    d1_functions.D1_Data.MaxPIVLimit = $"{temp:0.00}";
                    page.Focus();
                }
            }
        }

        /// <summary>
        /// Sends the box's number unformatted or, if it does not parse, the last MaxPIVLimit value
        /// (0 when that fails too), then reads the limit back.
        /// </summary>
        private void maxPIVSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            double preValue = 0;
            double.TryParse(d1_functions.D1_Data.MaxPIVLimit, out preValue);
            double temp;
            if (Double.TryParse(PIVmaxCurrent.Text, out temp))
            {
                d1_functions.Set_PivMaxCurrent($"{temp}");

            }
            else d1_functions.Set_PivMaxCurrent($"{preValue}");
            d1_functions.Get_PivMaxCurrent();
        }

        /// <summary>
        /// Updates the option bit and the data flag, then holds init false for 500 ms through
        /// delaytimer so changes caused by the new limit state are not sent. delaytimer_Tick then
        /// enables this checkbox again.
        /// </summary>
        private void pivLimitEnable_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return; // only react to user input
            DataLister.GuiOptionStatusWord.SetBit("PIV Limits", true);
            d1_functions.D1_Data.PIVLimitsEnabled = true;
            init = false;
            activeCheckBox = pivLimitEnable_ChkBx; 
            delaytimer.Start();
        }

        /// <summary>
        /// Same steps as the Checked handler, with the bit and flag cleared.
        /// </summary>
        private void pivLimitEnable_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init) return; // only react to user input
            DataLister.GuiOptionStatusWord.SetBit("PIV Limits", false);
            d1_functions.D1_Data.PIVLimitsEnabled = false;
            init = false;
            activeCheckBox = pivLimitEnable_ChkBx;
            delaytimer.Start();
        }

        /// <summary>
        /// Each field is rounded to four places and clamped to 0..6.5535. A field that does not
        /// parse is sent as 0, because TryParse sets its output to 0 on failure. Example: "7.12345"
        /// becomes 6.5535, "-0.2" becomes 0 and "0.123456" becomes 0.1235. All four sets go out
        /// before the four reads.
        /// </summary>
        private void formulaParamSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            double offsetval = 0;
            double paramAval = 0;
            double paramBval = 0;
            double paramCval = 0;
            double FloorLimit = 0;
            double CeilingLimit = 6.5535;
            if (Double.TryParse(DelayOffset.Text, out offsetval))
            {
                offsetval = System.Math.Round((offsetval), 4);
                if (offsetval > CeilingLimit)
                {
                    offsetval = CeilingLimit;
                }
                else if (offsetval < FloorLimit)
                {
                    offsetval = FloorLimit;
                }
            }
            if (Double.TryParse(ParameterA.Text, out paramAval))
            {
                paramAval = System.Math.Round((paramAval), 4);
                if (paramAval > CeilingLimit)
                {
                    paramAval = CeilingLimit;
                }
                else if (paramAval < FloorLimit)
                {
                    paramAval = FloorLimit;
                }
            }
            if (Double.TryParse(ParameterB.Text, out paramBval))
            {
                paramBval = System.Math.Round((paramBval), 4);
                if (paramBval > CeilingLimit)
                {
                    paramBval = CeilingLimit;
                }
                else if (paramBval < FloorLimit)
                {
                    paramBval = FloorLimit;
                }
            }
            if (Double.TryParse(ParameterC.Text, out paramCval))
            {
                paramCval = System.Math.Round((paramCval), 4);
                if (paramCval > CeilingLimit)
                {
                    paramCval = CeilingLimit;
                }
                else if (paramCval < FloorLimit)
                {
                    paramCval = FloorLimit;
                }
            }
            piv_controls.PIV_Set_Formula_Offset($"{offsetval}");
            piv_controls.PIV_Set_Formula_ParamA($"{paramAval}");
            piv_controls.PIV_Set_Formula_ParamB($"{paramBval}");
            piv_controls.PIV_Set_Formula_ParamC($"{paramCval}");
            piv_controls.PIV_Get_Formula_Offset();
            piv_controls.PIV_Get_Formula_ParamA();
            piv_controls.PIV_Get_Formula_ParamB();
            piv_controls.PIV_Get_Formula_ParamC();
        }

        /// <summary>
        /// Skipped while the offtime box has focus; otherwise each new PRF text is copied into
        /// UserDisplayedOfftime, which the offtime box and its scroll bar are bound to.
        /// </summary>
        private void PRFtextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (PIVOfftime.IsFocused) return;
            piv_controls.PIV_DATA.UserDisplayedOfftime = PRFtextBox.Text;
        }

        #endregion button click

        #region Mouse Click

        void PIVScalingFactorGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Moving focus to the page ends editing in any focused text box, whose LostFocus
            // handler then rebinds it.
            page.Focus();
        }

        #endregion
        #region GotFocus LostFocus

        /// <summary>
        /// Taking focus clears init and the current bindings, so refresh reads cannot overwrite the
        /// typed value and slider changes are not sent while typing.
        /// </summary>
        private void Ldd1Current_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(Ldd1Current, TextBox.TextProperty);
            // clear all bindings
            BindingOperations.ClearBinding(ldd1Fake, TextBox.TextProperty);
            BindingOperations.ClearBinding(LDD1Slider, Slider.ValueProperty);
        }

        /// <summary>
        /// Restores the same three Current bindings made in BindData, then restarts delaytimer so
        /// the values those bindings push in arrive while init is still false.
        /// </summary>
        private void Ldd1Current_LostFocus(object sender, RoutedEventArgs e)
        {
            // Rebind
            Binding bndg = new Binding();
            bndg.Source = d1_functions.D1_Data;
            bndg.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bndg.Mode = BindingMode.OneWay;
            bndg.Path = new PropertyPath("Current");
            Ldd1Current.SetBinding(TextBox.TextProperty, bndg);
            ldd1Fake.SetBinding(TextBox.TextProperty, bndg);

            bndg = new Binding();
            bndg.Source = d1_functions.D1_Data;
            bndg.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bndg.Path = new PropertyPath("Current");
            bndg.Mode = BindingMode.OneWay;
            LDD1Slider.SetBinding(Slider.ValueProperty, bndg);

            delaytimer.Start();
        }

        /// <summary>
        /// Same scheme for the offtime box. While it has focus, init is false, so any DelayDisplay
        /// change leaves the formula unrun and setupOfftime stays set until DelayDisplay next
        /// changes with init true.
        /// </summary>
        private void PIVOfftime_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            // clear all bindings from piv_offtime text boxes
            BindingOperations.ClearBinding(PIVOfftime, TextBox.TextProperty);
            BindingOperations.ClearBinding(PIVoffscrollBar, RangeBase.ValueProperty);
        }

        /// <summary>
        /// Rebinds to UserDisplayedOfftime as in BindData; delaytimer re-arms init 500 ms later.
        /// </summary>
        private void PIVOfftime_LostFocus(object sender, RoutedEventArgs e)
        {
            // Rebind
            Binding bndg = new Binding(@"UserDisplayedOfftime");
            bndg.Source = piv_controls.PIV_DATA;
            bndg.Mode = BindingMode.OneWay;
            PIVOfftime.SetBinding(TextBox.TextProperty, bndg);
            PIVoffscrollBar.SetBinding(RangeBase.ValueProperty, bndg);
            delaytimer.Start();
        }

        /// <summary>
        /// While the delay box has focus, refresh reads cannot change it and the scroll bar handler
        /// ignores changes.
        /// </summary>
        private void FPdelay_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(FPdelay, TextBox.TextProperty);
            BindingOperations.ClearBinding(FPDscrollBar, RangeBase.ValueProperty);
        }

        private void FPdelay_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Delay");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            FPdelay.SetBinding(TextBox.TextProperty, myBinding);
            FPDscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);
            delaytimer.Start();
        }

        /// <summary>
        /// Same focus scheme for pulse separation: bindings are cleared and sends are blocked until
        /// LostFocus rebinds and delaytimer fires.
        /// </summary>
        private void PulseSep_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PulseSep, TextBox.TextProperty);
            BindingOperations.ClearBinding(PSscrollBar, RangeBase.ValueProperty);
        }

        private void PulseSep_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Pulse_Sep_Time");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PulseSep.SetBinding(TextBox.TextProperty, myBinding);
            PSscrollBar.SetBinding(RangeBase.ValueProperty, myBinding);
            delaytimer.Start();
        }

        /// <summary>
        /// Same focus scheme for the second offtime box and its scroll bar.
        /// </summary>
        private void PIVOfftime2_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PIVOfftime2, TextBox.TextProperty);
            BindingOperations.ClearBinding(Pivoff2scrollBar, RangeBase.ValueProperty);
        }

        /// <summary>
        /// Rebinds both controls to Off_Time2 as in BindData, then re-arms init after 500 ms.
        /// </summary>
        private void PIVOfftime2_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding myBinding = new Binding();
            myBinding.Source = piv_controls.PIV_DATA;
            myBinding.Path = new PropertyPath("Off_Time2");
            myBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            myBinding.Mode = BindingMode.OneWay;
            PIVOfftime2.SetBinding(TextBox.TextProperty, myBinding);
            Pivoff2scrollBar.SetBinding(RangeBase.ValueProperty, myBinding);
            delaytimer.Start();
        }
        #endregion

        
    }
}
