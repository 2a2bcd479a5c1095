/*
 * Shows and edits two diode drivers' set currents, maximum currents, simmer currents, pulse width
 * and temperature setpoints. Values are read from shared data objects on CMD_CTRL through OneWay
 * bindings, and edits go out through the driver function objects. A 4-second DispatcherTimer polls
 * the device while power is on, and the bound data objects feed the controls. Each editable box
 * drops its binding on GotFocus so polled values cannot overwrite typing, sends a clamped value
 * when Return is pressed, and rebinds on LostFocus. The set-current sliders send through 2-second
 * debounce timers, and the init flag keeps binding-driven slider moves from starting a send.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Common;
using System.Windows;
using System.Windows.Threading;
using Diode1_Functions = LaserGUI817.ControlClasses._Controller.Diode1_Functions;
using Diode2_Functions = LaserGUI817.ControlClasses._Controller.Diode2_Functions;
using static LaserGUI817.ControlClasses._Controller;

namespace ComTalk
{
    /// <summary>Interaction logic for DiodeSettingsPage.xaml</summary>
    public partial class DiodeSettingsPage : Page
    {
        /// <summary>
        /// Both function objects are read once from CMD_CTRL when the page is built. Every send and
        /// poll on this page goes through them, and BindData binds to their D1_Data and D2_Data.
        /// </summary>
        private Diode1_Functions d1_functions = CMD_CTRL.D1_Functions;
        private Diode2_Functions d2_functions = CMD_CTRL.D2_Functions;

        /// <summary>
        /// Polling timer: every 4 seconds timer_Status_Error requests current, voltage, pulse and
        /// temperature values while the page is loaded.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// One-shot 500 ms timer whose tick sets init to true; it is started on load and after a
        /// set-current box loses focus.
        /// </summary>
        private DispatcherTimer delaytimer;
        /// <summary>
        /// Debounce timers for the two set-current sliders: each slider change restarts its timer,
        /// so only the value left after 2 seconds without movement is sent.
        /// </summary>
        private DispatcherTimer slider1_timer;
        private DispatcherTimer slider2_timer;
        /// <summary>
        /// Gate for the slider and ldd1Fake/ldd2Fake handlers. While false, value changes that come
        /// from bindings or rebinding neither move the sliders nor restart the debounce timers.
        /// </summary>
        private bool init;

        /// <summary>
        /// Status words cached by InitializeScreen; the poll reads their bits to decide whether
        /// pulse width and LDD2 values are requested.
        /// </summary>
        private StatusWord PulseSettings;
        private StatusWord OptionSettings;

        public DiodeSettingsPage()
        {
            InitializeComponent();
            // InitializeScreen runs before the timers exist, so PulseSettings and OptionSettings
            // are set before the first poll can read them; Page_Loaded repeats both
            // InitializeScreen and BindData each time the page is shown.
            InitializeScreen();
            // Lets the page itself take focus, which the LDD1 KeyDown handlers and
            // mainGrid_MouseDown use to end editing in a text box.
            page.Focusable = true;
			BindData();
            timer = new DispatcherTimer();
            timer.Tick += timer_Status_Error;
            timer.Interval = new TimeSpan(0, 0, 4);
            slider1_timer = new DispatcherTimer();
            slider1_timer.Interval = new TimeSpan(0, 0, 2);
            slider1_timer.Tick += slider1_timer_tick;
            slider2_timer = new DispatcherTimer();
            slider2_timer.Interval = new TimeSpan(0, 0, 2);
            slider2_timer.Tick += slider2_timer_tick;
            delaytimer = new DispatcherTimer();
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += delaytimer_Tick;
        }

        /// <summary>
        /// Stopping first makes the timer fire once per Start; because init is raised only here,
        /// binding updates in the first 500 ms after a Start do not move the slider or start a
        /// send.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            delaytimer.Stop();
            init = true;
        }

        /// <summary>
        /// Sends the text box value rather than the slider value; ValueChanged has already written
        /// the rounded slider value into Ldd1SetCurrent.Text.
        /// </summary>
        private void slider1_timer_tick(object sender, EventArgs e)
        {
            slider1_timer.Stop();
            d1_functions.D1_Set_Current(Ldd1SetCurrent.Text);
        }
        private void slider2_timer_tick(object sender, EventArgs e)
        {
            slider2_timer.Stop();
            d2_functions.D2_Set_Current(Ldd2SetCurrent.Text);
        }

        /// <summary>
        /// Skips the whole poll while BLOCK_SENDING is set or the power switch is off; the timer
        /// keeps ticking and the queries resume on the first tick where both conditions allow.
        /// </summary>
        private void timer_Status_Error(object sender, EventArgs e)
        {
            if (!CMD_CTRL.SYS_Functions.BLOCK_SENDING)
            {
                if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
                {
                    d1_functions.D1_Get_Current();
                    d1_functions.D1_Get_Act_Cur();
                    d1_functions.D1_Get_Hi_Current();
                    d1_functions.D1_Get_Hi_Volts();
                    d1_functions.D1_Get_Simmer_Current();

                    // Pulse width is requested only when the LDD1 pulse pump bit is set;
                    // Ldd2Iwidth displays the same PULSE_WIDTH value.
                    if (PulseSettings.GetBit("LDD1 Pulse Pump"))
                    {
                        CMD_CTRL.PULSE_Funtions.Pulse_Get_Width();
                    }

                    // LDD2 values are polled only when the option word reports LDD2 settings, the
                    // same bit that makes LDD2Grid visible.
                    if (OptionSettings.GetBit("LDD2 Settings"))
                    {
                        d2_functions.D2_Get_Current();
                        d2_functions.D2_Get_Act_Cur();
                        d2_functions.D2_Get_Hi_Volts();
                        d2_functions.D2_Get_Hi_Current();
                    }

                    // Temperatures are requested once per tick and serve both rows: the Diode_*
                    // values for LDD1 and the Laser_* values for LDD2.
                    CMD_CTRL.TEMP_Functions.Temp_Get_Actual();
                    CMD_CTRL.TEMP_Functions.Temp_Get_Norm();
                }
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // init goes false before rebinding, so the slider updates caused by BindData do not
            // start debounced sends; delaytimer raises it again after 500 ms.
            init = false;
            InitializeScreen();
            // Lets ldd1Fake take focus, which mainGrid_MouseDown uses to pull focus out of an
            // edited box.
            ldd1Fake.Focusable = true;

            // Must run before BindData, which reads UserLimitEnabled to choose whether each
            // slider's Maximum follows High_Current or UserCurrentLimit.
            d1_functions.D1_Data.UserLimitEnabled = d2_functions.D2_Data.UserLimitEnabled =
                DataLister.GuiOverallStatusWord.GetBit("Diode Max Limits");

            BindData();

            // The timers start only after the bindings exist, so the first polled values reach
            // bound controls.
            timer.Start();
            delaytimer.Start();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping the slider timers cancels any debounced send still pending when the page is
            // left.
            timer.Stop();
            slider1_timer.Stop();
            slider2_timer.Stop();
        }

        private void InitializeScreen()
        {
            Visibility Hide = Visibility.Collapsed;
            Visibility Show = Visibility.Visible;

            // The pulse and option words are kept in fields because the poll reads them on every
            // tick.
            PulseSettings = DataLister.GuiPulseStatusWord;
            StatusWord MotorSettings = DataLister.GuiMotorStatusWord;
            OptionSettings = DataLister.GuiOptionStatusWord;

            // Rows for LDD2 and for each pulse pump are collapsed rather than hidden, so they take
            // no layout space when their option bit is off.
            LDD2Grid.Visibility = OptionSettings.GetBit("LDD2 Settings") ? Show : Hide;
            PulsePump1Grid.Visibility = PulseSettings.GetBit("LDD1 Pulse Pump") ? Show : Hide;
            PulsePump2Grid.Visibility = PulseSettings.GetBit("LDD2 Pulse Pump") ? Show : Hide;

            // Limit, temperature, pulse width and simmer boxes are editable only in advanced user
            // mode; the set-current controls are governed separately by the ConstantPowerEnabled
            // binding in BindData.
            Ldd1MaxCurrent.IsEnabled
                = Ldd2MaxCurrent.IsEnabled
                = Ldd1TSet.IsEnabled = Ldd2TSet.IsEnabled = DataLister.AdvancedUserMode;

            Ldd1Iwidth.IsEnabled = Ldd1Isimmer.IsEnabled = Ldd2Isimmer.IsEnabled = 
                Ldd2Iwidth.IsEnabled = DataLister.AdvancedUserMode;
        }

        /// <summary>
        /// Sends zero at once instead of waiting for the debounce. Setting the slider to 0 also
        /// runs its ValueChanged handler, which, once init is true and the value actually changed,
        /// restarts slider1_timer, so "0" is sent again 2 seconds later.
        /// </summary>
        private void Ldd1Button_Click(object sender, RoutedEventArgs e)
        {
            Ldd1SetCurrent.Text = "0";
            Ldd1SetCurrentSlider.Value = 0;
            d1_functions.D1_Set_Current(Ldd1SetCurrent.Text);
        }

        /// <summary>
        /// Same as Ldd1Button_Click for the second driver, with the follow-up send coming from
        /// slider2_timer.
        /// </summary>
        private void Ldd2Button_Click(object sender, RoutedEventArgs e)
        {
            Ldd2SetCurrent.Text = "0";
            Ldd2SetCurrentSlider.Value = 0;
            d2_functions.D2_Set_Current(Ldd2SetCurrent.Text);
        }

        private void Ldd2SetCurrentSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Ignores changes while init is false or while the user is typing in the text box, so
            // only drags and post-init ldd2Fake updates reach the debounce.
            if (!init || Ldd2SetCurrent.IsFocused) return;

            double temp;
            // Proceeds only when High_Current parses as a number; the parsed value itself is not
            // used, only the check that a maximum is known.
            if (double.TryParse(d2_functions.D2_Data.High_Current, out temp))
            {
                // Stop then Start resets the 2-second interval, so a continuous drag produces one
                // send, 2 seconds after the last movement.
                if (slider2_timer != null)
                {
                    slider2_timer.Stop();
                    slider2_timer.Start();
                }
                // Rounds to two decimals, e.g. 3.14159 becomes 3.14. Assigning a different rounded
                // value raises ValueChanged once more, which only restarts the timer and writes
                // the same text.
                Ldd2SetCurrentSlider.Value = Math.Round(Ldd2SetCurrentSlider.Value, 2);
                Ldd2SetCurrent.Text = "" + Ldd2SetCurrentSlider.Value;
            }
        }

        private void Ldd1SetCurrentSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Mirror of Ldd2SetCurrentSlider_ValueChanged for the first driver, using
            // slider1_timer and D1_Data.High_Current.
            if (!init || Ldd1SetCurrent.IsFocused) return;

            double temp;
            if (double.TryParse(d1_functions.D1_Data.High_Current, out temp))
            {
                if (slider1_timer != null)
                {
                    slider1_timer.Stop();
                    slider1_timer.Start();
                }
                Ldd1SetCurrentSlider.Value = Math.Round(Ldd1SetCurrentSlider.Value, 2);
                Ldd1SetCurrent.Text = "" + Ldd1SetCurrentSlider.Value;
            }
        }

        private void Ldd1SetCurrent_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// On release of Return, asks the Text binding expression to write the box's text to its
        /// source; the matching KeyDown handler has already sent the value to the device.
        /// </summary>
        private void Ldd1MaxCurrent_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
               var bindings = Ldd1MaxCurrent.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd2TSet_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd2TSet.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd1TSet_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd1TSet.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd1Isimmer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd1Isimmer.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd2SetCurrent_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void Ldd2MaxCurrent_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd2MaxCurrent.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd2Iwidth_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd2Iwidth.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        private void Ldd2Isimmer_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var bindings = Ldd2Isimmer.GetBindingExpression(TextBox.TextProperty);
                bindings.UpdateSource();
            }
        }

        /// <summary>
        /// Applies limits in a fixed order: the user limit first when enabled, then the driver's
        /// High_Current maximum, then a floor of zero. For example, 12.345 with user limit 10 and
        /// High_Current 8 becomes 10, then 8, and "8" is sent.
        /// </summary>
        private void Ldd1SetCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            double new_value;
            if (e.Key != Key.Return) return;

            // Unparsable text is replaced with ERROR and nothing is sent; because the binding was
            // cleared on focus, ERROR stays in the box until it loses focus.
            if (double.TryParse(Ldd1SetCurrent.Text, out new_value))
            {
                double user_limit;
                // If UserCurrentLimit does not parse, user_limit stays 0, so with the limit
                // enabled any positive entry is reduced to 0.
                double.TryParse(d1_functions.D1_Data.UserCurrentLimit, out user_limit);
                if (d1_functions.D1_Data.UserLimitEnabled && new_value > user_limit)
                {
                    new_value = user_limit;
                }

                //Verify new value is within acceptable range
                double current = double.Parse(d1_functions.D1_Data.High_Current);
                if (new_value > current) new_value = current;
                else if (new_value < 0) new_value = 0;

                // Rounded to two decimals before display and sending, so the box, the slider and
                // the device all get the same value, e.g. 2.456 becomes 2.46.
                new_value = Math.Round(new_value, 2);
                Ldd1SetCurrent.Text = new_value.ToString();
                // The bindings on this box and slider were removed in Ldd1SetCurrent_GotFocus, so
                // these writes stick until Ldd1SetCurrent_LostFocus rebinds them.
                Ldd1SetCurrentSlider.Value = new_value;

                d1_functions.D1_Set_Current(Ldd1SetCurrent.Text);
                // Moving focus to the page ends editing, which runs Ldd1SetCurrent_LostFocus to
                // rebind the controls and restart delaytimer.
                page.Focus();
            }
            else { Ldd1SetCurrent.Text = "ERROR"; }
        }

        /// <summary>
        /// Clamps the entered maximum to 0..Int32.MaxValue and rounds to two decimals, e.g. -5
        /// becomes 0 and 7.126 becomes 7.13, then sends it with D1_Set_Hi_Current; ERROR is shown
        /// for unparsable text.
        /// </summary>
        private void Ldd1MaxCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            double temp;
            if (e.Key != Key.Return) return;

            if (double.TryParse(Ldd1MaxCurrent.Text, out temp))
            {
                if (temp > Int32.MaxValue)
                {
                    temp = Int32.MaxValue;
                }
                else if (temp < 0)
                {
                    temp = 0;
                }

                temp = Math.Round(temp, 2);
                Ldd1MaxCurrent.Text = temp.ToString();
                d1_functions.D1_Set_Hi_Current(Ldd1MaxCurrent.Text);
                page.Focus();
            }
            else
            {
                Ldd1MaxCurrent.Text = "ERROR";
            }
        }

		/// <summary>
		/// Same clamp and rounding as Ldd1MaxCurrent_KeyDown; the setpoint is sent through
		/// d1_functions.Temp_Set_Norm and shown again through Diode_Normal once LostFocus rebinds
		/// the box.
		/// </summary>
		private void Ldd1TSet_KeyDown(object sender, KeyEventArgs e)
		{
		    double temp;
			if (e.Key != Key.Return) return;
			
			if (double.TryParse(Ldd1TSet.Text, out temp))
			{
				if (temp > Int32.MaxValue)
				{
					temp = Int32.MaxValue;
				}
				else if (temp < 0)
				{
					temp = 0;
				}
				
				temp = Math.Round(temp, 2);
				Ldd1TSet.Text = temp.ToString();
				d1_functions.Temp_Set_Norm(Ldd1TSet.Text);
				page.Focus();
			}
			else
			{
				Ldd1TSet.Text = "ERROR";
			}
		}
		/// <summary>
		/// Pulse width is rounded to one decimal, unlike the two used for currents, e.g. 2.46
		/// becomes 2.5.
		/// </summary>
		private void Ldd1Iwidth_KeyDown(object sender, KeyEventArgs e)
		{
		    double temp;
			if (e.Key != Key.Return) return;
			
			if (double.TryParse(Ldd1Iwidth.Text, out temp))
			{
				if (temp > Int32.MaxValue)
				{
					temp = Int32.MaxValue;
				}
				else if (temp < 0)
				{
					temp = 0;
				}
				
				temp = Math.Round(temp, 1);
				Ldd1Iwidth.Text = temp.ToString();
				// Sent through d1_functions.Set_Pulse_Width; Ldd1Iwidth and Ldd2Iwidth both
				// display the single PULSE_WIDTH value from PULSE_DATA.
				d1_functions.Set_Pulse_Width(Ldd1Iwidth.Text);
				page.Focus();
			}
			else
			{
				Ldd1Iwidth.Text = "ERROR";
			}
		}
		
		/// <summary>
		/// Same clamp and two-decimal rounding as the other LDD1 boxes, sent as simmer current with
		/// D1_Set_Simmer_Current.
		/// </summary>
		private void Ldd1Isimmer_KeyDown(object sender, KeyEventArgs e)
		{
            double temp;
			if (e.Key != Key.Return) return;
			
			if (double.TryParse(Ldd1Isimmer.Text, out temp))
			{
				if (temp > Int32.MaxValue)
				{
					temp = Int32.MaxValue;
				}
				else if (temp < 0)
				{
					temp = 0;
				}
				
				temp = Math.Round(temp, 2);
				Ldd1Isimmer.Text = temp.ToString();
				d1_functions.D1_Set_Simmer_Current(Ldd1Isimmer.Text);
				page.Focus();
			}
			else
			{
				Ldd1Isimmer.Text = "ERROR";
			}
		}
		
			        
        /// <summary>
        /// Display bindings are OneWay from the shared data objects, so the controls show device
        /// state and edits reach the device only through the KeyDown handlers and slider timers.
        /// The GotFocus/LostFocus handlers clear and recreate several of these same bindings, so a
        /// change here must be matched there.
        /// </summary>
        private void BindData()
        {
            //IsEnabled flags
            var binding = new Binding();
            // The whole grid is disabled while the power switch is off; the poll checks the same
            // PWR_SW_ON flag.
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            mainGrid.SetBinding(IsEnabledProperty, binding);

            //BIND DATA TO CONTROLS
            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Measure_Volts");
            Ldd1Voltage.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Actual_Current");
            Ldd1MeasCurrent.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Current");
            Ldd1SetCurrent.SetBinding(TextBox.TextProperty, binding);
            // ldd1Fake shares the Current binding, and its TextChanged handler moves the slider
            // when the device value changes.
            ldd1Fake.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Current");
            binding.Mode = BindingMode.OneWay;
            Ldd1SetCurrentSlider.SetBinding(Slider.ValueProperty, binding);

            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Simmer_Current");
            Ldd1Isimmer.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d1_functions.D1_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("High_Current");
            // High_Current drives both the displayed maximum and the slider's Maximum, so the
            // slider cannot be dragged past the driver's maximum current.
            Ldd1MaxCurrent.SetBinding(TextBox.TextProperty, binding);
            Ldd1SetCurrentSlider.SetBinding(Slider.MaximumProperty, binding);

            // With the user limit enabled and below High_Current, the slider's Maximum is rebound
            // to UserCurrentLimit. For example, limit 5 with High_Current 8 gives a range up to 5,
            // while limit 9 keeps the High_Current binding. The choice is made per BindData call,
            // that is, when the page loads.
            if (d1_functions.D1_Data.UserLimitEnabled)
            {
                double user_limit,max;
                // Unparsable strings leave 0, so an unparsable High_Current with a positive limit
                // keeps the High_Current binding.
                double.TryParse(d1_functions.D1_Data.UserCurrentLimit,out user_limit);
                double.TryParse(d1_functions.D1_Data.High_Current,out max);
                if (user_limit < max)
                {
                    binding = new Binding("UserCurrentLimit");
                    binding.Source = d1_functions.D1_Data;
                    binding.Mode = BindingMode.OneWay;
                    Ldd1SetCurrentSlider.SetBinding(Slider.MaximumProperty, binding);
                }
            }


            binding = new Binding();
            binding.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("PULSE_WIDTH");
            Ldd1Iwidth.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            // LDD1 rows show the Diode_* temperatures; the LDD2 rows below use the Laser_* pair
            // from the same Temp_Data.
            binding.Path = new PropertyPath("Diode_Normal");
            Ldd1TSet.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_Actual");
            Ldd1TActual.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d2_functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Measure_Volts");
            Ldd2Voltage.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d2_functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Actual_Current");
            Ldd2MeasCurrent.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d2_functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Current");
            Ldd2SetCurrent.SetBinding(TextBox.TextProperty, binding);
            Ldd2SetCurrentSlider.SetBinding(Slider.ValueProperty, binding);
            ldd2Fake.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d2_functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Simmer_Current");
            Ldd2Isimmer.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = d2_functions.D2_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("High_Current");
            Ldd2MaxCurrent.SetBinding(TextBox.TextProperty, binding);
            Ldd2SetCurrentSlider.SetBinding(Slider.MaximumProperty, binding);

            // Same user-limit choice as for LDD1, using D2_Data.
            if (d2_functions.D2_Data.UserLimitEnabled)
            {
                double user_limit, max;
                double.TryParse(d2_functions.D2_Data.UserCurrentLimit, out user_limit);
                double.TryParse(d2_functions.D2_Data.High_Current, out max);
                if (user_limit < max)
                {
                    binding = new Binding("UserCurrentLimit");
                    binding.Source = d2_functions.D2_Data;
                    binding.Mode = BindingMode.OneWay;
                    Ldd2SetCurrentSlider.SetBinding(Slider.MaximumProperty, binding);
                }
            }


            binding = new Binding();
            binding.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("PULSE_WIDTH");
            // Ldd2Iwidth is bound to the same PULSE_WIDTH as Ldd1Iwidth, so both boxes show one
            // value.
            Ldd2Iwidth.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Mode = BindingMode.OneWay;
            binding.Path = new PropertyPath("Laser_Normal");
            Ldd2TSet.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_Actual");
            Ldd2TActual.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("LDD_ON");
            binding.Converter = new BooleanToVisibilityConverter();
            // Measured currents are shown only while LDD_ON is true; the inverse converter below
            // shows the ldd1Off_TxtBx and ldd2Off_TxtBx boxes in their place otherwise.
            Ldd1MeasCurrent.SetBinding(VisibilityProperty, binding);
            Ldd2MeasCurrent.SetBinding(VisibilityProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Mode = BindingMode.OneWay;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("LDD_ON");
            binding.Converter = new LaserGUI817.Converters.InverseBooleanToVisibility();
            ldd1Off_TxtBx.SetBinding(VisibilityProperty, binding);
            ldd2Off_TxtBx.SetBinding(VisibilityProperty, binding);

            // ConstantPowerEnabled is inverted, so both set-current boxes and both sliders are
            // disabled while constant power is enabled.
            binding = new Binding("ConstantPowerEnabled");
            binding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
            binding.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            Ldd1SetCurrent.SetBinding(IsEnabledProperty, binding);
            Ldd1SetCurrentSlider.SetBinding(IsEnabledProperty, binding);
            Ldd2SetCurrent.SetBinding(IsEnabledProperty, binding);
            Ldd2SetCurrentSlider.SetBinding(IsEnabledProperty, binding);
        }

        /// <summary>
        /// Same clamping order as Ldd1SetCurrent_KeyDown but against D2_Data; focus is sent to
        /// mainGrid rather than page afterwards.
        /// </summary>
        private void Ldd2SetCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            double new_value;
            if (e.Key != Key.Return) return;

            if (double.TryParse(Ldd2SetCurrent.Text, out new_value))
            {
                double user_limit;
                double.TryParse(d2_functions.D2_Data.UserCurrentLimit, out user_limit);
                if (d2_functions.D2_Data.UserLimitEnabled && new_value > user_limit)
                {
                    new_value = user_limit;
                }

                //Verify new value is within acceptable range
                double current = double.Parse(d2_functions.D2_Data.High_Current);
                if (new_value > current) new_value = current;
                else if (new_value < 0) new_value = 0;

                new_value = Math.Round(new_value, 2);
                Ldd2SetCurrent.Text = new_value.ToString();
                Ldd2SetCurrentSlider.Value = new_value;

                d2_functions.D2_Set_Current(Ldd2SetCurrent.Text);
                mainGrid.Focus();
            }
            else { Ldd2SetCurrent.Text = "ERROR"; }
        }

        /// <summary>
        /// Same 0..Int32.MaxValue clamp and two-decimal rounding as Ldd1MaxCurrent_KeyDown, sent
        /// with D2_Set_Hi_Current.
        /// </summary>
        private void Ldd2MaxCurrent_KeyDown(object sender, KeyEventArgs e)
        {
            double temp;
            if (e.Key != Key.Return) return;

            if (double.TryParse(Ldd2MaxCurrent.Text, out temp))
            {
                if (temp > Int32.MaxValue)
                {
                    temp = Int32.MaxValue;
                }
                else if (temp < 0)
                {
                    temp = 0;
                }

                temp = Math.Round(temp, 2);
                Ldd2MaxCurrent.Text = temp.ToString();
                d2_functions.D2_Set_Hi_Current(Ldd2MaxCurrent.Text);
                mainGrid.Focus();
            }
            else
            {
                Ldd2MaxCurrent.Text = "ERROR";
            }
        }
		
		/// <summary>
		/// Same handling as Ldd1TSet_KeyDown, sent through d2_functions.Temp_Set_Norm; the box
		/// shows Laser_Normal again once rebound.
		/// </summary>
		private void Ldd2TSet_KeyDown(object sender, KeyEventArgs e)
		{
		    double temp;
			if (e.Key != Key.Return) return;
			
			if (double.TryParse(Ldd2TSet.Text, out temp))
			{
				if (temp > Int32.MaxValue)
				{
					temp = Int32.MaxValue;
				}
				else if (temp < 0)
				{
					temp = 0;
				}
				
				temp = Math.Round(temp, 2);
				Ldd2TSet.Text = temp.ToString();
				d2_functions.Temp_Set_Norm(Ldd2TSet.Text);
				mainGrid.Focus();
			}
			else
			{
				Ldd2TSet.Text = "ERROR";
			}
		}
		
		private void Ldd2Iwidth_KeyDown(object sender, KeyEventArgs e)
		{
		}
		
		private void Ldd2Isimmer_KeyDown(object sender, KeyEventArgs e)
		{
		}

		/// <summary>
		/// ldd1Fake follows D1_Data.Current through its binding. When the value changes after init
		/// and the user is not typing, the slider is moved to match, which in turn runs
		/// Ldd1SetCurrentSlider_ValueChanged.
		/// </summary>
		private void ldd1Fake_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
            if (!init || Ldd1SetCurrent.IsFocused) return;
			Ldd1SetCurrentSlider.Value = double.Parse(ldd1Fake.Text);
		}
		
		/// <summary>
		/// Second-driver counterpart of ldd1Fake_TextChanged.
		/// </summary>
		private void ldd2Fake_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
            if (!init || Ldd2SetCurrent.IsFocused) return;
			Ldd2SetCurrentSlider.Value = double.Parse(ldd2Fake.Text);
		}
		
		/// <summary>
		/// Clicking empty grid space moves focus to the page and then to ldd1Fake, so a box being
		/// edited loses focus and its LostFocus handler rebinds it.
		/// </summary>
		private void mainGrid_MouseDown(object sender, MouseButtonEventArgs e)
		{
			page.Focus();
			ldd1Fake.Focus();
		}
		
		
		/// <summary>
		/// Clearing the Text binding while the box has focus stops polled Diode_Normal updates from
		/// overwriting what the user is typing; LostFocus recreates the binding that BindData made.
		/// </summary>
		private void Ldd1TSet_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd1TSet, TextBox.TextProperty);
		}
		
		private void Ldd1TSet_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Diode_Normal");
			Ldd1TSet.SetBinding(TextBox.TextProperty, binding);
		}
		
		/// <summary>
		/// Besides the text box, the slider and ldd1Fake bindings are cleared and init is set
		/// false, so polled Current updates cannot move the slider or restart slider1_timer while
		/// the user types.
		/// </summary>
		private void Ldd1SetCurrent_GotFocus(object sender, RoutedEventArgs e)
		{
			init = false;
			BindingOperations.ClearBinding(Ldd1SetCurrent, TextBox.TextProperty);
			BindingOperations.ClearBinding(ldd1Fake, TextBox.TextProperty);
			BindingOperations.ClearBinding(Ldd1SetCurrentSlider, Slider.ValueProperty);
		}
		
		/// <summary>
		/// Recreates the three Current bindings from BindData. Rebinding pushes the present value
		/// into the controls, and delaytimer keeps init false for 500 ms so those pushes do not
		/// start a debounced send.
		/// </summary>
		private void Ldd1SetCurrent_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d1_functions.D1_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Current");
			Ldd1SetCurrent.SetBinding(TextBox.TextProperty, binding);
			ldd1Fake.SetBinding(TextBox.TextProperty, binding);
			
			binding = new Binding();
			binding.Source = d1_functions.D1_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Path = new PropertyPath("Current");
			binding.Mode = BindingMode.OneWay;
			Ldd1SetCurrentSlider.SetBinding(Slider.ValueProperty, binding);

		    delaytimer.Start();
		}
		
		/// <summary>
		/// The GotFocus/LostFocus pairs below follow one pattern: drop the OneWay Text binding
		/// while editing, then recreate it unchanged afterwards.
		/// </summary>
		private void Ldd1MaxCurrent_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd1MaxCurrent, TextBox.TextProperty);
		}
		
		/// <summary>
		/// Rebinds Text only; the slider Maximum binding set by BindData is not touched here.
		/// </summary>
		private void Ldd1MaxCurrent_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d1_functions.D1_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("High_Current");
			Ldd1MaxCurrent.SetBinding(TextBox.TextProperty, binding);
		}
		
		private void Ldd1Iwidth_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd1Iwidth, TextBox.TextProperty);
		}
		
		private void Ldd1Iwidth_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("PULSE_WIDTH");
			Ldd1Iwidth.SetBinding(TextBox.TextProperty, binding);
		}
		
		private void Ldd1Isimmer_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd1Isimmer, TextBox.TextProperty);
		}
		
		private void Ldd1Isimmer_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d1_functions.D1_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Simmer_Current");
			Ldd1Isimmer.SetBinding(TextBox.TextProperty, binding);
		}
		
		/// <summary>
		/// Same as Ldd1SetCurrent_GotFocus for the second driver.
		/// </summary>
		private void Ldd2SetCurrent_GotFocus(object sender, RoutedEventArgs e)
		{
			init = false;
			BindingOperations.ClearBinding(Ldd2SetCurrent, TextBox.TextProperty);
			BindingOperations.ClearBinding(Ldd2SetCurrentSlider, Slider.ValueProperty);
			BindingOperations.ClearBinding(ldd2Fake, TextBox.TextProperty);
		}
		
		/// <summary>
		/// Unlike the LDD1 version, one Binding instance serves the text box, the slider and
		/// ldd2Fake; delaytimer then restores init after 500 ms.
		/// </summary>
		private void Ldd2SetCurrent_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d2_functions.D2_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Current");
			Ldd2SetCurrent.SetBinding(TextBox.TextProperty, binding);
			Ldd2SetCurrentSlider.SetBinding(Slider.ValueProperty, binding);
			ldd2Fake.SetBinding(TextBox.TextProperty, binding);

            delaytimer.Start();
		}
		
		private void Ldd2MaxCurrent_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd2MaxCurrent, TextBox.TextProperty);
		}
		
		private void Ldd2MaxCurrent_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d2_functions.D2_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("High_Current");
			Ldd2MaxCurrent.SetBinding(TextBox.TextProperty, binding);
		}
		
		private void Ldd2TSet_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd2TSet, TextBox.TextProperty);
		}
		
		/// <summary>
		/// Restores the Laser_Normal binding that BindData gave the LDD2 temperature setpoint.
		/// </summary>
		private void Ldd2TSet_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Laser_Normal");
			Ldd2TSet.SetBinding(TextBox.TextProperty, binding);
		}
		
		private void Ldd2Iwidth_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd2Iwidth, TextBox.TextProperty);
		}
		
		/// <summary>
		/// Rebinds Ldd2Iwidth to the shared PULSE_WIDTH, the same source Ldd1Iwidth uses.
		/// </summary>
		private void Ldd2Iwidth_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("PULSE_WIDTH");
			Ldd2Iwidth.SetBinding(TextBox.TextProperty, binding);
		}
		
		private void Ldd2Isimmer_GotFocus(object sender, RoutedEventArgs e)
		{
			BindingOperations.ClearBinding(Ldd2Isimmer, TextBox.TextProperty);
		}
		
		private void Ldd2Isimmer_LostFocus(object sender, RoutedEventArgs e)
		{
			var binding = new Binding();
			binding.Source = d2_functions.D2_Data;
			binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			binding.Mode = BindingMode.OneWay;
			binding.Path = new PropertyPath("Simmer_Current");
			Ldd2Isimmer.SetBinding(TextBox.TextProperty, binding);
		}
    }
}
