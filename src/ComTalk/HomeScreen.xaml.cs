/*
 * Code-behind for the start page that shows and edits live device settings: diode currents, PRF,
 * PEC energy, P-C or QSW window and delay values, SHG/THG/FHG temperatures, power readout, flow
 * and humidity. Display data flows one way, from the shared data objects held by the CMD_CTRL
 * controllers into controls through the bindings built in BindData. User input flows back through
 * Return-key handlers, debounced slider and scroll-bar timers and radio-button handlers, which
 * clamp values and call the matching controller setter. A refresh timer polls the hardware while
 * the power switch flag is on, and named status-word bits from DataLister decide which panels are
 * shown, which queries run and which properties are bound. When an edit box gains focus its
 * bindings are cleared so polling cannot overwrite typing; on losing focus they are rebuilt, and
 * the shared init flag, set again by delaytimer 500 ms later, keeps binding-driven changes from
 * being sent back as commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Converters;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using LaserGUI817;
using LaserGUI817.Converters;
using LaserGUI817.ControlClasses;
using Common;
using static LaserGUI817.ControlClasses._Controller;
using System.Windows.Threading;
using System.Windows.Controls.DataVisualization.Charting;
using System.Threading;

namespace ComTalk
{
    /// <summary>
    /// This class handles logic behind the home screen. 
    /// </summary>
    public partial class HomeScreen : Page
    {
        /// <summary>
        /// Handle returned by MainWindow.BackEnd() when the page is constructed.
        /// </summary>
        DataCollector.DataLog backCom;
        /// <summary>
        /// show is never assigned, so it holds default(Visibility), which is Visibility.Visible;
        /// hide is Collapsed, so hidden panels also give up their layout space rather than leaving
        /// a gap.
        /// </summary>
        Visibility show, hide = Visibility.Collapsed;
        /// <summary>
        /// Status words taken by reference from DataLister in InitializeScreen. Their named bits
        /// gate panel visibility, the queries run by refresh_timer_Tick, the binding paths chosen
        /// in BindData and which setter the window/off-time controls call, so they must be assigned
        /// before BindData or any timer tick runs.
        /// </summary>
        StatusWord PulseSettings, OptionSettings, OverallSettings, Pow_Mon_Settings;

        /// <summary>
        /// Controller shortcuts read from CMD_CTRL once, when the page instance is created. The
        /// data objects they expose (D1_Data, D2_Data, PULSE_DATA, PE_DATA, PC_DATA, Temp_Data,
        /// POW_DATA) are the binding sources and limit sources used throughout the page.
        /// </summary>
        Diode1_Functions d1_functions = CMD_CTRL.D1_Functions;
        Diode2_Functions d2_functions = CMD_CTRL.D2_Functions;
        Pulse_Functions pulse_control = CMD_CTRL.PULSE_Funtions;
        Pulse_Energy_Functions pe_control = CMD_CTRL.PE_Functions;
        PC_Functions pc_control = CMD_CTRL.PCFunctions;
        Temperature_Functions temp_control = CMD_CTRL.TEMP_Functions;
        Power_Functions power_control = LaserGUI817.ControlClasses._Controller.CMD_CTRL.POWER_Functions;

        /// <summary>
        /// Two-second one-shot debounce timers. Each slider or scroll-bar ValueChanged handler
        /// stops and restarts its timer, so a drag of many steps leaves the timer running only
        /// after the last step; the tick then stops it and sends the text box value once.
        /// </summary>
        DispatcherTimer slider1_timer;
        DispatcherTimer slider2_timer;
        /// <summary>
        /// Polling timer for refresh_timer_Tick, started in Page_Loaded and stopped in
        /// Page_Unloaded.
        /// </summary>
        DispatcherTimer refresh_timer;
        DispatcherTimer pecScrlBr_Timer;
        DispatcherTimer pcDelay1ScrlBr_Timer, pcDelay2ScrlBr_Timer;
        DispatcherTimer pcWin1ScrlBr_Timer, pcWin2ScrlBr_Timer;
        /// <summary>
        /// 500 ms one-shot timer whose tick sets init back to true. It is started after each page
        /// load, after each edit box rebinds on losing focus, and after each radio-button command.
        /// </summary>
        DispatcherTimer delaytimer;

        /// <summary>
        /// Gate shared by every slider, scroll-bar, ldd1Fake/ldd2Fake and radio handler: while
        /// false they return at once, so values pushed into controls by bindings are not sent to
        /// the device. It starts false, is cleared on load, on focus of an edit box and before a
        /// radio command, and only delaytimer_Tick sets it true.
        /// </summary>
        bool init;

        /// <summary>
        /// Static, so it counts loads across every HomeScreen instance in the process, not per
        /// page.
        /// </summary>
        public static int loaded = 0;  
        public HomeScreen()
        {
            // InitializeComponent must run first so the named XAML elements exist before
            // InitializeScreen sets their visibility, enabled state and labels.
            InitializeComponent();
            backCom = MainWindow.BackEnd();
            // InitializeScreen runs before any timer field is created; that is harmless because it
            // only reads status words and sets control properties, and no timer is started before
            // Page_Loaded.
            InitializeScreen();

            // Making the page focusable lets the Return handlers and page_MouseDown call
            // page.Focus() to pull focus off an edit box, which raises that box's LostFocus
            // handler and restores its bindings.
            page.Focusable = true;

            slider1_timer = new DispatcherTimer();
            slider1_timer.Interval = new TimeSpan(0, 0, 2);
            slider1_timer.Tick += slider1_timer_tick;

            slider2_timer = new DispatcherTimer();
            slider2_timer.Interval = new TimeSpan(0, 0, 2);
            slider2_timer.Tick += slider2_timer_tick;


            pecScrlBr_Timer = new DispatcherTimer();
            pecScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pecScrlBr_Timer.Tick += pecScrlBr_Timer_Tick;

            pcDelay1ScrlBr_Timer = new DispatcherTimer();
            pcDelay1ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcDelay1ScrlBr_Timer.Tick += pcDelay1ScrlBr_Timer_Tick;

            pcDelay2ScrlBr_Timer = new DispatcherTimer();
            pcDelay2ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcDelay2ScrlBr_Timer.Tick += pcDelay2ScrlBr_Timer_Tick;


            refresh_timer = new DispatcherTimer();
            // Log_RefreshTime is taken as whole seconds; for example a value of 3 polls every 3
            // seconds.
            refresh_timer.Interval = new TimeSpan(0, 0, MainWindow.Log_RefreshTime);
            refresh_timer.Tick += refresh_timer_Tick;          
            

            delaytimer = new DispatcherTimer();
            // The five-argument TimeSpan constructor takes days, hours, minutes, seconds and
            // milliseconds, so this is 500 ms.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0,500);
            delaytimer.Tick += delaytimer_Tick;

            pcWin1ScrlBr_Timer = new DispatcherTimer();
            pcWin1ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcWin1ScrlBr_Timer.Tick += pcWin1ScrlBr_Timer_Tick;

            pcWin2ScrlBr_Timer = new DispatcherTimer();
            pcWin2ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcWin2ScrlBr_Timer.Tick += pcWin2ScrlBr_Timer_Tick;

            // Both global flags are cleared each time a HomeScreen is constructed, so commands may
            // be sent and navigation is allowed again whenever this page is created.
            CMD_CTRL.SYS_Functions.BLOCK_SENDING = false;
            CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = false;
        }

        /// <summary>
        /// Ends the quiet period that follows a load, a rebind or a radio command: handlers react
        /// again from here on. Stopping keeps it one-shot, so each Start yields a single tick.
        /// </summary>
        void delaytimer_Tick(object sender, EventArgs e)
        {
            init = true;
            delaytimer.Stop();
        }     

        /// <summary>
        /// Runs two seconds after the last pcWin2_ScrlBr move. Stopping first makes it one-shot; it
        /// then sends the text that the scroll-bar handler already formatted as a whole number.
        /// </summary>
        void pcWin2ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcWin2ScrlBr_Timer.Stop();
            pc_control.PC_Set_Window2(PCW2TextBox.Text);
        }

        /// <summary>
        /// One text box serves two roles chosen by the PC Settings bit: P-C window 1 when set, QSW
        /// off-time otherwise. This matches the source BindData chose for PCW1TextBox and
        /// pcWin1_ScrlBr, so the value sent is the one being displayed.
        /// </summary>
        void pcWin1ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcWin1ScrlBr_Timer.Stop();
            if (PulseSettings.GetBit("PC Settings"))
            {
                pc_control.PC_Set_Window1(PCW1TextBox.Text);
            }
            else
            {
                pulse_control.Pulse_Set_QSW_Offtime(PCW1TextBox.Text);
            }
        }

        /// <summary>
        /// Sends the delay-2 text written by pcDelay2_ScrlBr_ValueChanged, two seconds after the
        /// scroll bar stops moving.
        /// </summary>
        void pcDelay2ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcDelay2ScrlBr_Timer.Stop();
            pc_control.PC_Set_Delay2(PCD2TextBox.Text);
        }

        /// <summary>
        /// Sends the delay-1 text written by pcDelay1_ScrlBr_ValueChanged, two seconds after the
        /// scroll bar stops moving.
        /// </summary>
        void pcDelay1ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcDelay1ScrlBr_Timer.Stop();
            pc_control.PC_Set_Delay1(PCD1TextBox.Text);
        }

        /// <summary>
        /// Sends the energy text written by pec_ScrlBr_ValueChanged, which is formatted with one
        /// decimal.
        /// </summary>
        void pecScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pecScrlBr_Timer.Stop();
            pe_control.PE_Set_Energy(PECTextBox.Text);
        }

        /// <summary>
        /// One polling round per tick. Nothing is queried unless the system power switch flag is
        /// on. The method touches no control itself; whatever the getters store in the controller
        /// data objects reaches the screen through the bindings made in BindData.
        /// </summary>
        void refresh_timer_Tick(object sender, EventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                // Diode 1 set current, high limit and actual current are queried on every round;
                // diode 2 only when its option bit is set.
                d1_functions.D1_Get_Current();
                d1_functions.D1_Get_Hi_Current();
                d1_functions.D1_Get_Act_Cur();

                CMD_CTRL.SYS_Functions.Sys_Get_Flow_Rate_N_Humidity();

                // Power readings are queried only with the Power Monitor option, the same bit that
                // decides PowerBox visibility.
                if (OptionSettings.GetBit("Power Monitor"))
                {
                    power_control.Power_Get_Act();
                    power_control.Power_Get_DLS();
                    power_control.Power_Get_Ave();
                }

                // Diode 2 queries follow the LDD2 Settings bit, which also decides Ldd2Grid
                // visibility.
                if (OptionSettings.GetBit("LDD2 Settings"))
                {
                    d2_functions.D2_Get_Current();
                    d2_functions.D2_Get_Hi_Current();
                    d2_functions.D2_Get_Act_Cur();
                }

                // Pulse status words and frequency are polled only when pulse settings exist. The
                // PEC and QSW queries are nested inside, so without this bit they are skipped even
                // if their HomeScreen options are set.
                if (PulseSettings.GetBit("Pulse Settings"))
                {

                    pulse_control.Pulse_Get_Stat_28h();
                    pulse_control.Pulse_Get_Stat_38h();
                    pulse_control.Pulse_Get_Internal_Freq();

                    if (OptionSettings.GetBit("HomeScreen PEC"))
                    {
                        pe_control.PE_Get_Energy();
                    }

                    if (OptionSettings.GetBit("HomeScreen QSW"))
                    {
                        // The PC Settings bit picks which pair of values window 1 stands for: P-C
                        // window and delay, or QSW off-time.
                        if (PulseSettings.GetBit("PC Settings"))
                        {
                            pc_control.PC_Get_Window_Delay();
                        }
                        else
                        {
                            pulse_control.Pulse_Get_QSW_Offtime();
                        }
                    }

                } // End of Pulse Settings Bit

                /*********Temperature Queries************/

                temp_control.Temp_Get_Actual();
                // Actual and normal temperatures are queried on every powered round regardless of
                // option bits.
                temp_control.Temp_Get_Norm();

                // Oven data is fetched when any one of the three harmonics is off its standard
                // controller; for example SHG standard but THG not still leads to one
                // SHGOven_Get_Data call per round.
                if (!temp_control.Temp_Data.SHG_Standard || !temp_control.Temp_Data.FHG_Standard || !temp_control.Temp_Data.THG_Standard)
                {
                    temp_control.SHGOven_Get_Data();
                }
            }// End of Power on        
        }

        /// <summary>
        /// Two seconds after the last LDD1Slider movement, sends the Ldd1Current text that
        /// LDD1Slider_ValueChanged kept in step with the slider.
        /// </summary>
        void slider1_timer_tick(object sender, EventArgs e)
        {
            slider1_timer.Stop();
            d1_functions.D1_Set_Current(Ldd1Current.Text);
        }

        /// <summary>
        /// Two seconds after the last LDD2Slider movement, sends the Ldd2Current text kept in step
        /// by LDD2Slider_ValueChanged.
        /// </summary>
        void slider2_timer_tick(object sender, EventArgs e)
        {
            slider2_timer.Stop();
            d2_functions.D2_Set_Current(Ldd2Current.Text);
        }

        /// <summary>
        /// Runs each time the page is shown. init is cleared first so that the bindings created
        /// below, and the values they push into sliders, scroll bars and radio buttons, cannot
        /// raise commands before delaytimer sets init true 500 ms later.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            /********Clear History Log***********/
            init = false;
            // Only the first HomeScreen load in the process empties the navigation journal, so
            // Back cannot return to pages shown before it; later loads, including those of new
            // HomeScreen instances, keep their journal.
            if (loaded == 0)
            {
                loaded++;
                while (NavigationService.CanGoBack)
                {
                    NavigationService.RemoveBackEntry();
                }
            }

            /************Update Data Models*****************/
            d1_functions.D1_Data.UserLimitEnabled = d2_functions.D2_Data.UserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Diode Max Limits");
            // Limit flags are copied from the overall status word into the data models on every
            // load, so a change made on another page's settings is picked up when this page is
            // shown again.
            pulse_control.PULSE_DATA.RampTimeUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("FPK Ramp Limits");
            pulse_control.PULSE_DATA.PRFUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("PRF Limits");
            pulse_control.PULSE_DATA.DutyUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Duty Control Limits");
            power_control.POW_DATA.UserConstantPowerLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Power Feedback Limits");
            // Selects diode 1 as the power feedback source when the LDD1 Feedback bit is set.
            power_control.POW_DATA.Ldd1Selected = DataLister.GuiOverallStatusWord.GetBit("LDD1 Feedback");

            // BindData must follow the flag updates above: it reads UserLimitEnabled to decide
            // whether each slider maximum is bound to UserCurrentLimit or to High_Current.
            BindData();
            
            // Polling starts only after the bindings exist, and Page_Unloaded stops it when the
            // page is left.
            refresh_timer.Start();
            delaytimer.Start();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            refresh_timer.Stop();
        }

        /// <summary>
        /// Reads the GUI status words and shows, hides, enables or relabels panels. It is called
        /// only from the constructor, so bits changed later are seen only by a newly created
        /// HomeScreen.
        /// </summary>
        private void InitializeScreen()
        {
            /****** Get all StatusWords *****/

            OverallSettings = DataLister.GuiOverallStatusWord;
            PulseSettings = DataLister.GuiPulseStatusWord;
            // The motor status word is used only here, for the harmonic grids and the harmonic
            // group box, so it is kept as a local.
            StatusWord MotorSettings = DataLister.GuiMotorStatusWord;
            OptionSettings = DataLister.GuiOptionStatusWord;
            Pow_Mon_Settings = DataLister.PMSelectStatusWord;


            /*****Make sure HomeScreen elements are visible*******/

            if (PulseSettings.GetBit("Pulse Settings") && OptionSettings.GetBit("HomeScreen Pulse Settings"))
            {
                // The pulse panel needs both the Pulse Settings bit and the HomeScreen Pulse
                // Settings option; either one missing hides it.
                PulseSettingsGrid.Visibility = show;
            }
            else
            {
                PulseSettingsGrid.Visibility = hide;
            }

            HarmonicSettingsGrid.Visibility = OptionSettings.GetBit("HomeScreen Harmonics") ? show : hide;

            ChillerGrid.Visibility = OptionSettings.GetBit("Chiller Settings") ? show : hide;
            PowerBox.Visibility = OptionSettings.GetBit("Power Monitor") ? show : hide;
            Ldd2Grid.Visibility = OptionSettings.GetBit("LDD2 Settings") ? show : hide;
            PECBox.Visibility = OptionSettings.GetBit("HomeScreen PEC") ? show : hide;
            QSWgrid.Visibility = OptionSettings.GetBit("HomeScreen QSW") ? show : hide;

            // With the QSW panel shown, the single PulseSettingsButton gives way to PSButtonGrid;
            // one of the two is always visible and the other collapsed.
            if (OptionSettings.GetBit("HomeScreen QSW"))
            {
                PulseSettingsButton.Visibility = hide;
                PSButtonGrid.Visibility = show;
            }
            else
            {
                PulseSettingsButton.Visibility = show;
                PSButtonGrid.Visibility = hide;
            }


            // Each harmonic grid follows its own motor-status bit; BindData later also ties their
            // enabled state to the power switch flag.
            SHGgrid.Visibility = MotorSettings.GetBit("SHG Settings") ? show : hide;
            THGgrid.Visibility = MotorSettings.GetBit("THG Settings") ? show : hide;
            FHGgrid.Visibility = MotorSettings.GetBit("FHG Settings") ? show : hide;

            // PCD1PCWD2grid needs only the PC Settings bit, while PCWD2grid also depends on RGH
            // Pulse Settings, so the second window/delay pair can be hidden while the first stays
            // visible.
            PCD1PCWD2grid.Visibility = PulseSettings.GetBit("PC Settings") ? show : hide;
            PCWD2grid.Visibility = PulseSettings.GetBit("RGH Pulse Settings") ? show : hide;

            HumidityGrid.Visibility = OptionSettings.GetBit("Humidity Readout") ? show : hide;

            // The ternaries pass the bit through unchanged: off-time entry and SHG setpoint entry
            // are editable only when their option bits are set.
            PCW1TextBox.IsEnabled = OptionSettings.GetBit("Adjust Offtime") ? true : false;
            SHGset.IsEnabled = OptionSettings.GetBit("Adjustable Phasematch") ? true : false;

            // The grid follows the QSW Button bit for both enabled state and visibility, while the
            // qswBtn inside it is later bound to the power switch flag in BindData.
            qswBtn_Grid.IsEnabled = PulseSettings.GetBit("QSW Button") ? true : false;
            qswBtn_Grid.Visibility = PulseSettings.GetBit("QSW Button") ? show : hide;

            ConstantPowerButton.Visibility = (OverallSettings.GetBit("Power Feedback Enabled") ? show : hide);

            // Label text depends on three bits: PC Settings picks P-C or QSW wording, RGH Pulse
            // Settings adds the "1" suffix, and DP Delay Settings renames the second pair to diode
            // window and delay. For example PC and RGH set with DP clear gives "P-C Window 1",
            // "P-C Delay 1", "P-C Window 2", "P-C Delay 2".
            if (PulseSettings.GetBit("PC Settings"))
            {
                QSWSettings.Header = "P-C Settings";
                if (PulseSettings.GetBit("RGH Pulse Settings"))
                {
                    PCWlabel.Content = "P-C Window 1";
                    PCDlabel.Content = "P-C Delay 1";
                }
                else
                {
                    PCWlabel.Content = "P-C Window";
                    PCDlabel.Content = "P-C Delay";
                }
                if (OptionSettings.GetBit("DP Delay Settings"))
                {
                    PCW2label.Content = "Diode Window";
                    PCD2label.Content = "Diode Delay";
                }
                else
                {
                    PCW2label.Content = "P-C Window 2";
                    PCD2label.Content = "P-C Delay 2";
                }
            }
            else
            {
                // Without P-C settings only the header and the first window label change; the
                // delay and second-pair labels keep whatever content they already had.
                QSWSettings.Header = "QSW Settings";
                PCWlabel.Content = "Off-time";
            }

            // Sets an initial visibility from the radio state at construction time; BindData later
            // binds this label's visibility to STAT28_EXT_GATE, which replaces this value.
            GateWarningLabel.Visibility = (ExtGateRadioButton.IsChecked == true ? show : hide);

            HsGroupBox.Visibility = MotorSettings.GetBit("Harmonic Settings") ? show : hide;
        }

        /// <summary>
        /// Zeroes both diode currents at once: sliders and boxes go to 0, each driver is sent "0",
        /// then both set currents are queried back so the bound displays show what the drivers
        /// report. Setting the sliders raises their ValueChanged handlers, which, when init is
        /// true, restart the debounce timers so the box text is sent again two seconds later.
        /// </summary>
        private void LddButton_Click(object sender, RoutedEventArgs e)
        {
            LDD1Slider.Value = 0;
            Ldd1Current.Text = "0";
            d1_functions.D1_Set_Current(Ldd1Current.Text);

            LDD2Slider.Value = 0;
            Ldd2Current.Text = "0";
            d2_functions.D2_Set_Current(Ldd2Current.Text);

            d1_functions.D1_Get_Current();
            d2_functions.D2_Get_Current();
        }

        /// <summary>
        /// Each click creates a fresh settings page; navigating away raises Page_Unloaded, which
        /// stops polling here.
        /// </summary>
        private void DiodeSettings_Click(object sender, RoutedEventArgs e)
        {
            DiodeSettingsPage diodepage = new DiodeSettingsPage();
            this.NavigationService.Navigate(diodepage);
        }
       
        /// <summary>
        /// Opens a new pulse settings page; polling stops through Page_Unloaded when this page is
        /// left.
        /// </summary>
        private void PulseSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            PulseSettingsPage pulsepage = new PulseSettingsPage();
            this.NavigationService.Navigate(pulsepage);
        }
     
        /// <summary>
        /// Opens a new harmonic settings page; polling stops through Page_Unloaded when this page
        /// is left.
        /// </summary>
        private void HSButton_Click(object sender, RoutedEventArgs e)
        {
            HarmonicSettingsPage hspage = new HarmonicSettingsPage();
            this.NavigationService.Navigate(hspage);
        }
   
        /// <summary>
        /// Commits a typed diode 1 current on Return, using KeyUp where the other boxes use
        /// KeyDown. The value is clamped first to the user limit when enabled, then to
        /// High_Current, then to zero, written back with two decimals, copied to the slider and
        /// sent. Example: user limit 8 and High_Current 10 turn 9.5 into "8.00"; -2 passes the user
        /// check, is not above the maximum and becomes "0.00".
        /// </summary>
        private void Ldd1Current_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double CurrentVal;

                if (double.TryParse(Ldd1Current.Text, out CurrentVal))
                {
                    double userlimit;
                    // A user limit string that fails to parse leaves userlimit at 0, so with
                    // limits enabled any positive entry is cut to 0.
                    double.TryParse(d1_functions.D1_Data.UserCurrentLimit, out userlimit);
                    if (d1_functions.D1_Data.UserLimitEnabled && CurrentVal > userlimit)
                    {
                        CurrentVal = userlimit;
                    }

                    // The user-limit clamp runs first, so when the user limit is above
                    // High_Current the hardware maximum still decides; the else-if means the zero
                    // floor is checked only when the value is not above the maximum.
                    double Max_Current = Double.Parse(d1_functions.D1_Data.High_Current);


                    if (CurrentVal > Max_Current)
                    {
                        CurrentVal = Max_Current;
                    }
                    else if (CurrentVal < 0)
                    {
                        CurrentVal = 0;
                    }

                    // The box shows two decimals and the slider gets the same value rounded to two
                    // places, so both agree; for example 3.456 shows "3.46" and the slider becomes
                    // 3.46.
                    Ldd1Current.Text = string.Format("{0:0.00}", CurrentVal);

                    CurrentVal = Math.Round(CurrentVal, 2);
                    LDD1Slider.Value = CurrentVal;
                    // The command takes the formatted text, so the string sent is exactly what the
                    // box shows. Focusing the page then raises Ldd1Current_LostFocus, which
                    // rebinds the box and slider to D1_Data.Current.
                    d1_functions.D1_Set_Current(Ldd1Current.Text);
                    page.Focus();
                }
                else
                {
                    // Unparsable input is replaced by ERROR and nothing is sent; the box keeps
                    // focus, so its bindings stay cleared until the user leaves it.
                    Ldd1Current.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Same clamp, format and send sequence as Ldd1Current_KeyUp, applied to diode 2's limits,
        /// slider and setter. Example: user limit disabled and High_Current 6 turn 7.25 into
        /// "6.00".
        /// </summary>
        private void Ldd2Current_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double CurrentVal;

                if (double.TryParse(Ldd2Current.Text, out CurrentVal))
                {
                    double userlimit;
                    double.TryParse(d2_functions.D2_Data.UserCurrentLimit, out userlimit);
                    if (d2_functions.D2_Data.UserLimitEnabled && CurrentVal > userlimit)
                    {
                        CurrentVal = userlimit;
                    }

                    double Max_Current = Double.Parse(d2_functions.D2_Data.High_Current);

                    if (CurrentVal > Max_Current)
                    {
                        CurrentVal = Max_Current;
                    }
                    else if (CurrentVal < 0)
                    {
                        CurrentVal = 0;
                    }

                    Ldd2Current.Text = string.Format("{0:0.00}", CurrentVal);

                    CurrentVal = Math.Round(CurrentVal, 2);
                    LDD2Slider.Value = CurrentVal;
                    d2_functions.D2_Set_Current(Ldd2Current.Text);
                    page.Focus();
                }
                else
                {
                    Ldd2Current.Text = "ERROR";
                }
            }
        }

        #region Sliders        
        /// <summary>
        /// Runs for every slider value change, including those pushed by the Current binding, by
        /// ldd1Fake_TextChanged and by the local set below. It does nothing during the init quiet
        /// period, while the box is being typed in, or when High_Current does not parse; otherwise
        /// it restarts the debounce and shows the rounded value in the box, leaving the send to
        /// slider1_timer_tick.
        /// </summary>
        private void LDD1Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {  
            if ((!init) || Ldd1Current.IsFocused) { return; }

            double Max_Current;
            if (double.TryParse(d1_functions.D1_Data.High_Current, out Max_Current))
            {
                if (slider1_timer != null)
                {
                    // Stop then Start restarts the two-second interval, so continuous dragging
                    // sends nothing until the slider has been still for two seconds.
                    slider1_timer.Stop();
                    slider1_timer.Start();
                }

                // Writing the rounded value back raises ValueChanged once more; that nested call
                // finds the value already rounded, so setting it again changes nothing and no
                // further event follows. Example: 4.1234 becomes 4.12 and the box shows "4.12".
                LDD1Slider.Value = Math.Round(LDD1Slider.Value, 2);
                Ldd1Current.Text = Convert.ToString(LDD1Slider.Value);
            }
        }

        /// <summary>
        /// Diode 2 counterpart of LDD1Slider_ValueChanged, with the same guards, debounce restart
        /// and two-place rounding.
        /// </summary>
        private void LDD2Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || Ldd2Current.IsFocused) { return; }

            double Max_Current;
            if (double.TryParse(d2_functions.D2_Data.High_Current, out Max_Current))
            {
                if (slider2_timer != null)
                {
                    slider2_timer.Stop();
                    slider2_timer.Start();
                }

                LDD2Slider.Value = Math.Round(LDD2Slider.Value, 2);
                Ldd2Current.Text = Convert.ToString(LDD2Slider.Value);
            }
        }
        #endregion

        /// <summary>
        /// Wires controls to the controller data objects; it runs on every Page_Loaded. Bindings
        /// that set a Mode use OneWay, so controls only display model state and every change to the
        /// device goes through the event handlers. Some choices are fixed when it runs: harmonic
        /// temperature paths by the Standard flags and chosen oven, the window-1 source by the PC
        /// Settings bit, the power readout by the power-monitor selection bits, and slider maximums
        /// by the user-limit flags.
        /// </summary>
        private void BindData()
        {
            #region Bindings
            
            /***** Binding Converters ******/
            BoolToCustomBG custombg = new BoolToCustomBG();

            /*************************Begin New Bindings*************************/

            // IsEnabled
            Binding bind_ena_sys = new Binding();
            // One binding instance on PWR_SW_ON is reused for every target below, so all these
            // controls are enabled only while the power switch flag is true.
            bind_ena_sys.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_ena_sys.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_ena_sys.Path = new PropertyPath("PWR_SW_ON");


            {
                DiodesBox.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                LddButton.SetBinding(Button.IsEnabledProperty, bind_ena_sys);

                PECBox.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                grid2.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                PRFBox.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                triggerRad_Grid.SetBinding(Control.IsEnabledProperty, bind_ena_sys);

                QSWgrid.SetBinding(Control.IsEnabledProperty, bind_ena_sys);

                SHGgrid.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                THGgrid.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
                FHGgrid.SetBinding(Control.IsEnabledProperty, bind_ena_sys);

                qswBtn.SetBinding(Control.IsEnabledProperty, bind_ena_sys);
            }

            /***QSW Button***/
            {
                // QSW_ON drives both the button background, through BoolToCustomBG, and its
                // two-line caption, through BoolToTextConverter, so qswBtn_Click needs no code to
                // update the button's look.
                Binding bind_back_QSW = new Binding();
                bind_back_QSW.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
                bind_back_QSW.Path = new PropertyPath("QSW_ON");
                bind_back_QSW.Converter = custombg;
                

                Binding bind_cont_QSW = new Binding();
                bind_cont_QSW.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
                bind_cont_QSW.Path = new PropertyPath("QSW_ON");
                bind_cont_QSW.Converter = new BoolToTextConverter("QSW\n ON", "QSW\n OFF");

                qswBtn.SetBinding(Button.BackgroundProperty, bind_back_QSW);
                qswBtn.SetBinding(Button.ContentProperty, bind_cont_QSW);
            }
            
            /* 
             * Many of the edit boxes and sliders should be unbound when it is in focus.
             * The MODE should be a one way binding
             */
            /***Ldd1Current***/
            Binding bind_d1_cur = new Binding();
            {
                // D1_Actual shows the measured current and Ldd1Current the set Current. These
                // OneWay text bindings are the ones the focus handlers clear and rebuild.
                bind_d1_cur.Source         = d1_functions.D1_Data;
                bind_d1_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_d1_cur.Mode           = BindingMode.OneWay;
                bind_d1_cur.Path           = new PropertyPath("Actual_Current");
                D1_Actual.SetBinding(TextBox.TextProperty, bind_d1_cur);
            
                bind_d1_cur                = new Binding();
                bind_d1_cur.Source         = d1_functions.D1_Data;
                bind_d1_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_d1_cur.Mode           = BindingMode.OneWay;
                bind_d1_cur.Path           = new PropertyPath("Current");
                Ldd1Current.SetBinding(TextBox.TextProperty, bind_d1_cur);

                // ldd1Fake receives the same Current binding; its TextChanged handler copies each
                // new value into LDD1Slider.
                ldd1Fake.SetBinding(TextBox.TextProperty, bind_d1_cur);
            }
            /***LDD1Slider***/
            Binding bind_slide1 = new Binding();
            {
                bind_slide1.Source           = d1_functions.D1_Data;
                bind_slide1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_slide1.Mode             = BindingMode.OneWay;
                bind_slide1.Path             = new PropertyPath("Current");

                // The slider value follows D1_Data.Current while the box is not focused;
                // Ldd1Current_GotFocus clears this binding and Ldd1Current_LostFocus restores it.
                LDD1Slider.SetBinding(Slider.ValueProperty, (bind_slide1));
            
                //Max Selection
                Binding bind_D1_Hi_Cur = new Binding();
                bind_D1_Hi_Cur.Source           = d1_functions.D1_Data;
                bind_D1_Hi_Cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_D1_Hi_Cur.Mode             = BindingMode.OneWay;
                bind_D1_Hi_Cur.Path             = new PropertyPath("High_Current");

                D1_Cur_Max.SetBinding(TextBox.TextProperty, bind_D1_Hi_Cur);
            
                // The slider maximum starts bound to High_Current, the same value shown in
                // D1_Cur_Max.
                LDD1Slider.SetBinding(Slider.MaximumProperty, bind_D1_Hi_Cur);


                //Since I don't want to overwrite the Diode's maximum value while changing the user's maximum value
                if (d1_functions.D1_Data.UserLimitEnabled)
                {
                    // When a user limit is enabled and lower than the hardware maximum, the
                    // Maximum binding is replaced by one on UserCurrentLimit. For example
                    // High_Current 10 and a limit of 8 cap the slider at 8, while a limit of 12
                    // leaves it at 10. Either string that fails to parse counts as 0 in this
                    // comparison.
                    double userlimit, hardwarelimit;

                    double.TryParse(d1_functions.D1_Data.UserCurrentLimit, out userlimit);
                    double.TryParse(d1_functions.D1_Data.High_Current, out hardwarelimit);

                    if (userlimit < hardwarelimit)
                    {
                        bind_slide1                 = new Binding("UserCurrentLimit");
                        bind_slide1.Source            = d1_functions.D1_Data;
                        bind_slide1.Mode              = BindingMode.OneWay;

                        LDD1Slider.SetBinding(Slider.MaximumProperty, bind_slide1);
                    }
                }
            }
            /***Ldd2Current***/
            Binding bind_d2_cur                 = new Binding();
            // Diode 2 text, slider value and maximum bindings mirror the diode 1 block above,
            // using D2_Data.
            bind_d2_cur.Source                  = d2_functions.D2_Data;
            bind_d2_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_d2_cur.Mode                    = BindingMode.OneWay;
            bind_d2_cur.Path                    = new PropertyPath("Actual_Current");
            D2_Actual.SetBinding(TextBox.TextProperty, bind_d2_cur);

            bind_d2_cur                         = new Binding();
            bind_d2_cur.Source                  = d2_functions.D2_Data;
            bind_d2_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_d2_cur.Mode                    = BindingMode.OneWay;
            bind_d2_cur.Path                    = new PropertyPath("Current");
            Ldd2Current.SetBinding(TextBox.TextProperty, bind_d2_cur);

            // ldd2Fake gets the same Current binding, feeding ldd2Fake_TextChanged.
            ldd2Fake.SetBinding(TextBox.TextProperty, bind_d2_cur);

            /***LDD2Slider***/
            Binding bind_slide2                 = new Binding();
            bind_slide2.Source                  = d2_functions.D2_Data;
            bind_slide2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_slide2.Mode                    = BindingMode.OneWay;
            bind_slide2.Path                    = new PropertyPath("Current");

            LDD2Slider.SetBinding(Slider.ValueProperty, (bind_slide2));
            
            //Max Selection
            Binding bind_D2_Hi_Cur              = new Binding();
            bind_D2_Hi_Cur.Source               = d2_functions.D2_Data;
            bind_D2_Hi_Cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_D2_Hi_Cur.Mode                 = BindingMode.OneWay;
            bind_D2_Hi_Cur.Path                 = new PropertyPath("High_Current");

            D2_Cur_Max.SetBinding(TextBox.TextProperty, bind_D2_Hi_Cur);
            // The slider maximum starts on High_Current and may be replaced below by the user
            // limit.
            LDD2Slider.SetBinding(Slider.MaximumProperty, bind_D2_Hi_Cur);

            
            //Since I don't want to overwrite the Diode's maximum value while changing the user's maximum value
            if (d2_functions.D2_Data.UserLimitEnabled)
            {
                // Same user-limit comparison as diode 1: only a parsed user limit below the parsed
                // High_Current rebinds the slider maximum.
                double userlimit, hardwarelimit;

                double.TryParse(d2_functions.D2_Data.UserCurrentLimit, out userlimit);
                double.TryParse(d2_functions.D2_Data.High_Current, out hardwarelimit);

                if (userlimit < hardwarelimit)
                {
                    bind_slide2 = new Binding("UserCurrentLimit");
                    bind_slide2.Source = d2_functions.D2_Data;
                    bind_slide2.Mode = BindingMode.OneWay;

                    LDD2Slider.SetBinding(Slider.MaximumProperty, bind_slide2);
                }
            }

            /***Off Text Boxes***/
            Binding bind_dot = new Binding();
            // LDD_ON drives two overlay pairs: the actual-current boxes use the plain visibility
            // converter, and ldd1Off_txtBx and ldd2Off_TxtBx below use InverseBooleanToVisibility
            // on the same flag.
            bind_dot.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_dot.Mode = BindingMode.OneWay;
            bind_dot.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_dot.Path = new PropertyPath("LDD_ON");
            bind_dot.Converter = new BooleanToVisibilityConverter();
            {
                D1_Actual.SetBinding(Label.VisibilityProperty, bind_dot);
                D2_Actual.SetBinding(Label.VisibilityProperty, bind_dot);
            }

            bind_dot = new Binding();
            bind_dot.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_dot.Mode = BindingMode.OneWay;
            bind_dot.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_dot.Path = new PropertyPath("LDD_ON");
            bind_dot.Converter = new InverseBooleanToVisibility();
            {
                ldd1Off_txtBx.SetBinding(Label.VisibilityProperty, bind_dot);
                ldd2Off_TxtBx.SetBinding(Label.VisibilityProperty, bind_dot);
            }



            /***Flow and Humidity***/
            Binding bind_cool = new Binding();
            // Flow rate and humidity are read-only displays filled by Sys_Get_Flow_Rate_N_Humidity
            // during polling.
            bind_cool.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_cool.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_cool.Mode = BindingMode.OneWay;
            bind_cool.Path = new PropertyPath("FLOW_RATE");
            FlowText.SetBinding(TextBox.TextProperty, bind_cool);

            bind_cool = new Binding();
            bind_cool.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_cool.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_cool.Mode = BindingMode.OneWay;
            bind_cool.Path = new PropertyPath("HUMIDITY");
            HumidtyTextBox.SetBinding(TextBox.TextProperty, bind_cool);

            /***Body Temperature Readouts***/
            Binding bind_body_temp = new Binding();
            // Body temperature shows Diode_Actual, updated by Temp_Get_Actual during polling.
            bind_body_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_body_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_body_temp.Mode = BindingMode.OneWay;
            bind_body_temp.Path = new PropertyPath("Diode_Actual");

            BodyTempText.SetBinding(TextBox.TextProperty, bind_body_temp);

            /***SHG Temperatures***/
            Binding bind_SHG_temp = new Binding();
            // Each harmonic readout picks its property once, when BindData runs: a standard
            // controller uses its own actual or normal property, oven index 0 uses the SHG oven
            // properties, index -1 binds the Uninit property, and any other index leaves the Path
            // unset. THG and FHG in oven mode also read the SHG oven properties.
            bind_SHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_SHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_SHG_temp.Mode = BindingMode.OneWay;

            /***Actual***/
            if (temp_control.Temp_Data.SHG_Standard)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Actual");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == 0)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Oven_Act_Temp");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == -1)
            {
                bind_SHG_temp.Path = new PropertyPath("Uninit");
            }
            // SHGmeas is display only; its path is not rebuilt anywhere else, so a change of
            // Standard flag or chosen oven is seen only at the next BindData call.
            SHGmeas.SetBinding(TextBox.TextProperty, bind_SHG_temp);

            /***Target***/
            bind_SHG_temp = new Binding();
            bind_SHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_SHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_SHG_temp.Mode = BindingMode.OneWay;
            if (temp_control.Temp_Data.SHG_Standard)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Normal");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == 0)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == -1)
            {
                bind_SHG_temp.Path = new PropertyPath("Uninit");
            }
            // SHGset is the editable setpoint; SHGset_GotFocus clears this binding and
            // SHGset_LostFocus rebuilds it with the same path rules.
            SHGset.SetBinding(TextBox.TextProperty, bind_SHG_temp);

            /***THG Temperatures***/
            Binding bind_THG_temp = new Binding();
            // THG readout and setpoint follow the same Standard/oven rules as SHG, using the THG
            // flags.
            bind_THG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_THG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_THG_temp.Mode = BindingMode.OneWay;

            /***Actual***/
            if (temp_control.Temp_Data.THG_Standard)
            {
                bind_THG_temp.Path = new PropertyPath("THG_Actual");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == 0)
            {
                bind_THG_temp.Path = new PropertyPath("SHG_Oven_Act_Temp");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == -1)
            {
                bind_THG_temp.Path = new PropertyPath("Uninit");
            }
            THGmeas.SetBinding(TextBox.TextProperty, bind_THG_temp);

            /***Target***/
            bind_THG_temp = new Binding();
            bind_THG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_THG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_THG_temp.Mode = BindingMode.OneWay;
            if (temp_control.Temp_Data.THG_Standard)
            {
                bind_THG_temp.Path = new PropertyPath("THG_Normal");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == 0)
            {
                bind_THG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == -1)
            {
                bind_THG_temp.Path = new PropertyPath("Uninit");
            }
            // THGset is rebuilt by THGset_LostFocus with the same path choice.
            THGset.SetBinding(TextBox.TextProperty, bind_THG_temp);

            /***FHG Temperatures***/
            Binding bind_FHG_temp = new Binding();
            // FHG readout and setpoint use the _4HG properties when standard and the SHG oven
            // properties for oven index 0.
            bind_FHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_FHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_FHG_temp.Mode = BindingMode.OneWay;

            /***Actual***/
            if (temp_control.Temp_Data.FHG_Standard)
            {
                bind_FHG_temp.Path = new PropertyPath("_4HG_Actual");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == 0)
            {
                bind_FHG_temp.Path = new PropertyPath("SHG_Oven_Act_Temp");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == -1)
            {
                bind_FHG_temp.Path = new PropertyPath("Uninit");
            }
            FHGmeas.SetBinding(TextBox.TextProperty, bind_FHG_temp);

            /***Target***/
            bind_FHG_temp = new Binding();
            bind_FHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_FHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_FHG_temp.Mode = BindingMode.OneWay;
            if (temp_control.Temp_Data.FHG_Standard)
            {
                bind_FHG_temp.Path = new PropertyPath("_4HG_Normal");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == 0)
            {
                bind_FHG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == -1)
            {
                bind_FHG_temp.Path = new PropertyPath("Uninit");
            }
            FHGset.SetBinding(TextBox.TextProperty, bind_FHG_temp);

            /******PulseSettings*******/

            /***ExtTrigggerButton***/
            Binding bind_PulseData = new Binding();
            // Each internal/external radio pair is driven by one status flag: the Ext button is
            // bound to the flag directly and the Int button to the inverted flag. Bindings that
            // check a button raise its Checked handler, which ignores the event while init is
            // false.
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_FREQ");
            ExtTrigRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***IntTriggerButton***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_FREQ");
            bind_PulseData.Converter = new InverseBoolConverter();
            IntTrigRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***TriggerEnabledDisabled***/
            bind_PulseData = new Binding();
            // A single _Lock flag, inverted, sets the enabled state of both buttons of the trigger
            // pair.
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Converter = new InverseBoolConverter();
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_FREQ_Lock");
            ExtTrigRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);
            IntTrigRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);

            /***ExtGatetButton***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_GATE");
            ExtGateRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***IntGateButton***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_GATE");
            bind_PulseData.Converter = new InverseBoolConverter();
            IntGateRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***GateEnabledDisabled***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Converter = new InverseBoolConverter();
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_GATE_Lock");
            ExtGateRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);
            IntGateRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);

            /***GateWarningLabel***/

            bind_PulseData = new Binding();
            // The gate warning's visibility follows STAT28_EXT_GATE, replacing the value set in
            // InitializeScreen.
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Converter = new BooleanToVisibilityConverter();
            bind_PulseData.Path = new PropertyPath("STAT28_EXT_GATE");
            GateWarningLabel.SetBinding(TextBlock.VisibilityProperty, bind_PulseData);
            
            /***ExtPECButton***/
            bind_PulseData = new Binding();
            // PEC tracking radios follow STAT38_PULSE_TRACK in the same direct and inverted way,
            // locked by STAT38_PULSE_TRACK_Lock.
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT38_PULSE_TRACK");
            ExtPECRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***IntPECButton***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("STAT38_PULSE_TRACK");
            bind_PulseData.Converter = new InverseBoolConverter();
            IntPECRadioButton.SetBinding(ToggleButton.IsCheckedProperty, bind_PulseData);

            /***PECEnabledDisabled***/
            bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Converter = new InverseBoolConverter();
            bind_PulseData.Path = new PropertyPath("STAT38_PULSE_TRACK_Lock");
            ExtPECRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);
            IntPECRadioButton.SetBinding(ToggleButton.IsEnabledProperty, bind_PulseData);

            /***PRF***/
            bind_PulseData = new Binding();
            // PRFBox shows INTERNAL_FREQ; PRFBox_GotFocus clears this binding so polling does not
            // overwrite typing.
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("INTERNAL_FREQ");
            PRFBox.SetBinding(TextBox.TextProperty, bind_PulseData);

            /***PEC***/
            Binding bind_PEdata = new Binding();
            // The PEC text box and scroll bar share one PULSE_ENERGY binding, so both show the
            // same model value until the box takes focus.
            bind_PEdata.Source = pe_control.PE_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("PULSE_ENERGY");
            PECTextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pec_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);

            /***P-C Settings***/
            if (PulseSettings.GetBit("PC Settings"))
            {
                /***P-C Window 1***/
                bind_PEdata = new Binding("Win1LowLimit");
                // With P-C settings, window 1's range and value come from PC_DATA; otherwise the
                // same text box and scroll bar show the QSW off-time bounded by QSW_MIN and
                // QSW_MAX.
                bind_PEdata.Source = pc_control.PC_DATA;
                bind_PEdata.Mode = BindingMode.OneWay;

                pcWin1_ScrlBr.SetBinding(ScrollBar.MinimumProperty, bind_PEdata);

                bind_PEdata = new Binding("Win1HighLimit");
                bind_PEdata.Source = pc_control.PC_DATA;
                bind_PEdata.Mode = BindingMode.OneWay;

                pcWin1_ScrlBr.SetBinding(ScrollBar.MaximumProperty, bind_PEdata);

                bind_PEdata = new Binding();
                bind_PEdata.Source = pc_control.PC_DATA;
                bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_PEdata.Mode = BindingMode.OneWay;
                bind_PEdata.Path = new PropertyPath("WINDOW1");

                PCW1TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

                pcWin1_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);
            }
            else
            {
                bind_PEdata = new Binding("QSW_MIN");
                bind_PEdata.Source = pulse_control.PULSE_DATA;
                bind_PEdata.Mode = BindingMode.OneWay;

                pcWin1_ScrlBr.SetBinding(ScrollBar.MinimumProperty, bind_PEdata);

                bind_PEdata = new Binding("QSW_MAX");
                bind_PEdata.Source = pulse_control.PULSE_DATA;
                bind_PEdata.Mode = BindingMode.OneWay;

                pcWin1_ScrlBr.SetBinding(ScrollBar.MaximumProperty, bind_PEdata);

                bind_PEdata = new Binding();
                bind_PEdata.Source = pulse_control.PULSE_DATA;
                bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind_PEdata.Mode = BindingMode.OneWay;
                bind_PEdata.Path = new PropertyPath("QSW_OFFTIME");

                PCW1TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

                pcWin1_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);
            }
            /***P-C Window 2***/

            bind_PEdata = new Binding("Win2LowLimit");
            // Window 2 and both delays are always bound to PC_DATA, whatever the PC Settings bit
            // says.
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcWin2_ScrlBr.SetBinding(ScrollBar.MinimumProperty, bind_PEdata);

            bind_PEdata = new Binding("Win2HighLimit");
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcWin2_ScrlBr.SetBinding(ScrollBar.MaximumProperty, bind_PEdata);

            bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("WINDOW2");

            PCW2TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pcWin2_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);

            /***P-C Delay 1***/
            bind_PEdata = new Binding("Delay1LowLimit");
            // Delay 1 scroll bar range comes from Delay1LowLimit and Delay1HighLimit; its value
            // shares the DELAY1 binding with PCD1TextBox.
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcDelay1_ScrlBr.SetBinding(ScrollBar.MinimumProperty, bind_PEdata);

            bind_PEdata = new Binding("Delay1HighLimit");
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcDelay1_ScrlBr.SetBinding(ScrollBar.MaximumProperty, bind_PEdata);

            bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("DELAY1");

            PCD1TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pcDelay1_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);

            /***P-C Delay 2***/

            bind_PEdata = new Binding("Delay2LowLimit");
            // Delay 2 scroll bar range comes from Delay2LowLimit and Delay2HighLimit; its value
            // shares the DELAY2 binding with PCD2TextBox.
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcDelay2_ScrlBr.SetBinding(ScrollBar.MinimumProperty, bind_PEdata);

            bind_PEdata = new Binding("Delay2HighLimit");
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.Mode = BindingMode.OneWay;

            pcDelay2_ScrlBr.SetBinding(ScrollBar.MaximumProperty, bind_PEdata);

            bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("DELAY2");

            PCD2TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pcDelay2_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);

            /***PowerReadout***/
            Binding bind_Power = new Binding();
            // The power readout shows the first selected source in the order P1, P2, P3, P4, LP,
            // SP; with none of these bits set it falls back to ACT_POWER.
            bind_Power.Source = CMD_CTRL.POWER_Functions.POW_DATA;
            bind_Power.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_Power.Mode = BindingMode.OneWay;
            if (Pow_Mon_Settings.GetBit("P1"))
            {
                bind_Power.Path = new PropertyPath("DIODE_1_POWER");
            }
            else if (Pow_Mon_Settings.GetBit("P2"))
            {
                bind_Power.Path = new PropertyPath("DIODE_2_POWER");
            }
            else if (Pow_Mon_Settings.GetBit("P3"))
            {
                bind_Power.Path = new PropertyPath("DIODE_3_POWER");
            }
            else if (Pow_Mon_Settings.GetBit("P4"))
            {
                bind_Power.Path = new PropertyPath("DIODE_4_POWER");
            }
            else if (Pow_Mon_Settings.GetBit("LP"))
            {
                bind_Power.Path = new PropertyPath("LASER_POWER");
            }
            else if (Pow_Mon_Settings.GetBit("SP"))
            {
                bind_Power.Path = new PropertyPath("SHG_POWER");
            }
            else
            {
                bind_Power.Path = new PropertyPath("ACT_POWER");
            }
            PowerTextBox.SetBinding(TextBox.TextProperty, bind_Power);

            /***Constant Power***/
            Binding bind_ConstPower = new Binding("ConstantPowerEnabled");
            // ConstantPowerEnabled colours and labels the button; PowerWithinThreshold enables it
            // and, through the inverse visibility converter, shows constPwrErr_Lbl.
            bind_ConstPower.Source = power_control.POW_DATA;
            bind_ConstPower.Converter = custombg;
            ConstantPowerButton.SetBinding(Button.BackgroundProperty, bind_ConstPower);

            bind_ConstPower = new Binding("PowerWithinThreshold");
            bind_ConstPower.Source = power_control.POW_DATA;
            bind_ConstPower.Mode = BindingMode.OneWay;
            ConstantPowerButton.SetBinding(Button.IsEnabledProperty, bind_ConstPower);

            bind_ConstPower = new Binding("PowerWithinThreshold");
            bind_ConstPower.Source = power_control.POW_DATA;
            bind_ConstPower.Mode = BindingMode.OneWay;
            bind_ConstPower.Converter = new InverseBooleanToVisibility();
            constPwrErr_Lbl.SetBinding(Label.VisibilityProperty, bind_ConstPower);

            bind_ConstPower = new Binding("ConstantPowerEnabled");
            bind_ConstPower.Source = power_control.POW_DATA;
            bind_ConstPower.Converter = new BoolToTextConverter("Constant\n  Power\n   ON", "Constant\n  Power\n   OFF");
            ConstantPowerButton.SetBinding(Button.ContentProperty, bind_ConstPower);

            bind_ConstPower = new Binding("ConstantPowerEnabled");
            bind_ConstPower.Source = power_control.POW_DATA;
            bind_ConstPower.Converter = new InverseBoolConverter();
            // One inverted ConstantPowerEnabled binding drives the enabled state of both current
            // boxes and both sliders, so they cannot be edited while constant power is on.
            Ldd1Current.SetBinding(TextBox.IsEnabledProperty, bind_ConstPower);
            LDD1Slider.SetBinding(Slider.IsEnabledProperty, bind_ConstPower);
            Ldd2Current.SetBinding(TextBox.IsEnabledProperty, bind_ConstPower);
            LDD2Slider.SetBinding(Slider.IsEnabledProperty, bind_ConstPower);

            /*******************************End New Bindings**********************************/
            #endregion    
        }

        #region Focus
        /// <summary>
        /// Clicking any blank part of the page takes focus from the current edit box, which runs
        /// its LostFocus rebind.
        /// </summary>
        void page_MouseDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }

        /// <summary>
        /// Toggles the flag and starts or stops MainWindow.ConstantPowerTimer in step; the button's
        /// colour and caption and the diode controls' enabled state follow through the
        /// ConstantPowerEnabled bindings.
        /// </summary>
        private void ConstantPowerButton_Click(object sender, RoutedEventArgs e)
        {
            if (power_control.POW_DATA.ConstantPowerEnabled)
            {
                power_control.POW_DATA.ConstantPowerEnabled = false;
                MainWindow.ConstantPowerTimer.Stop();
            }
            else
            {
                power_control.POW_DATA.ConstantPowerEnabled = true;
                MainWindow.ConstantPowerTimer.Start();
            }
        }

        /// <summary>
        /// Entering the box suspends updates: init goes false and the text, ldd1Fake and
        /// slider-value bindings are cleared, so polling cannot overwrite typing and the slider
        /// cannot send a value while the user edits.
        /// </summary>
        private void Ldd1Current_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(Ldd1Current, TextBox.TextProperty);
            BindingOperations.ClearBinding(ldd1Fake, TextBox.TextProperty);
            BindingOperations.ClearBinding(LDD1Slider, Slider.ValueProperty);
        }

        /// <summary>
        /// Rebuilds the same OneWay Current bindings that BindData made, which at once replaces any
        /// typed or ERROR text with the model value, then restarts delaytimer so the handlers stay
        /// off for 500 ms while those values arrive.
        /// </summary>
        private void Ldd1Current_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_d1_cur = new Binding();
            bind_d1_cur.Source = d1_functions.D1_Data;
            bind_d1_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_d1_cur.Mode = BindingMode.OneWay;
            bind_d1_cur.Path = new PropertyPath("Current");
            Ldd1Current.SetBinding(TextBox.TextProperty, bind_d1_cur);
            ldd1Fake.SetBinding(TextBox.TextProperty, bind_d1_cur);

            bind_d1_cur = new Binding();
            bind_d1_cur.Source = d1_functions.D1_Data;
            bind_d1_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_d1_cur.Path = new PropertyPath("Current");
            bind_d1_cur.Mode = BindingMode.OneWay;
            LDD1Slider.SetBinding(Slider.ValueProperty, bind_d1_cur);

            delaytimer.Start();
        }

        /// <summary>
        /// Diode 2 counterpart of Ldd1Current_GotFocus: stops handlers and clears the box, slider
        /// and ldd2Fake bindings.
        /// </summary>
        private void Ldd2Current_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(Ldd2Current, TextBox.TextProperty);
            BindingOperations.ClearBinding(LDD2Slider, Slider.ValueProperty);
            BindingOperations.ClearBinding(ldd2Fake, TextBox.TextProperty);
        }

        /// <summary>
        /// Restores the diode 2 Current bindings on the box, slider and ldd2Fake, then re-arms the
        /// handlers after 500 ms.
        /// </summary>
        private void Ldd2Current_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_d2_cur = new Binding();
            bind_d2_cur.Source = d2_functions.D2_Data;
            bind_d2_cur.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_d2_cur.Mode = BindingMode.OneWay;
            bind_d2_cur.Path = new PropertyPath("Current");
            Ldd2Current.SetBinding(TextBox.TextProperty, bind_d2_cur);
            LDD2Slider.SetBinding(Slider.ValueProperty, bind_d2_cur);
            ldd2Fake.SetBinding(TextBox.TextProperty, bind_d2_cur);

            delaytimer.Start();
        }

        /// <summary>
        /// PRFBox has no slider, so only its text binding needs clearing.
        /// </summary>
        private void PRFBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PRFBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebinds PRFBox to INTERNAL_FREQ, dropping any uncommitted or ERROR text, and re-arms the
        /// handlers through delaytimer.
        /// </summary>
        private void PRFBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PulseData = new Binding();
            bind_PulseData.Source = pulse_control.PULSE_DATA;
            bind_PulseData.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PulseData.Mode = BindingMode.OneWay;
            bind_PulseData.Path = new PropertyPath("INTERNAL_FREQ");
            PRFBox.SetBinding(TextBox.TextProperty, bind_PulseData);

            delaytimer.Start();
        }

        /// <summary>
        /// Clears both the PEC text and scroll-bar value bindings so neither moves while the energy
        /// is typed.
        /// </summary>
        private void PECTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PECTextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(pec_ScrlBr, ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores the shared PULSE_ENERGY binding on text box and scroll bar, then re-arms the
        /// handlers after 500 ms.
        /// </summary>
        private void PECTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PEdata = new Binding();
            bind_PEdata.Source = pe_control.PE_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("PULSE_ENERGY");
            PECTextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pec_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);
            delaytimer.Start();
        }

        /// <summary>
        /// Only the text binding is cleared; pcWin1_ScrlBr keeps its value binding while the box
        /// has focus, and its handler does nothing then because init is false and the box is
        /// focused.
        /// </summary>
        private void PCW1TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PCW1TextBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebinds to the same source BindData chose by the PC Settings bit: WINDOW1 on PC_DATA, or
        /// QSW_OFFTIME on PULSE_DATA.
        /// </summary>
        private void PCW1TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PEdata = new Binding();
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;

            if (PulseSettings.GetBit("PC Settings"))
            {
                bind_PEdata.Source = pc_control.PC_DATA;
                bind_PEdata.Path = new PropertyPath("WINDOW1");
            }
            else
            {
                bind_PEdata.Source = pulse_control.PULSE_DATA;
                bind_PEdata.Path = new PropertyPath("QSW_OFFTIME");
            }
            PCW1TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);
            delaytimer.Start();
        }

        /// <summary>
        /// Clears the delay-1 text and scroll-bar value bindings for the duration of the edit.
        /// </summary>
        private void PCD1TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PCD1TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(pcDelay1_ScrlBr, ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores the shared DELAY1 binding on both controls and re-arms the handlers after 500
        /// ms.
        /// </summary>
        private void PCD1TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("DELAY1");
            PCD1TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pcDelay1_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);
            delaytimer.Start();
        }

        /// <summary>
        /// As with window 1, only the text binding is cleared; pcWin2_ScrlBr stays bound to
        /// WINDOW2.
        /// </summary>
        private void PCW2TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PCW2TextBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebinds PCW2TextBox to WINDOW2 and re-arms the handlers after 500 ms.
        /// </summary>
        private void PCW2TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("WINDOW2");
            PCW2TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);
            delaytimer.Start();
        }

        /// <summary>
        /// Clears the delay-2 text and scroll-bar value bindings for the duration of the edit.
        /// </summary>
        private void PCD2TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(PCD2TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(pcDelay2_ScrlBr, ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores the shared DELAY2 binding on both controls and re-arms the handlers after 500
        /// ms.
        /// </summary>
        private void PCD2TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_PEdata = new Binding();
            bind_PEdata.Source = pc_control.PC_DATA;
            bind_PEdata.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_PEdata.Mode = BindingMode.OneWay;
            bind_PEdata.Path = new PropertyPath("DELAY2");
            PCD2TextBox.SetBinding(TextBox.TextProperty, bind_PEdata);

            pcDelay2_ScrlBr.SetBinding(ScrollBar.ValueProperty, bind_PEdata);
            delaytimer.Start();
        }

        /// <summary>
        /// Clears the SHG setpoint binding so polling does not overwrite the typed temperature.
        /// </summary>
        private void SHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(SHGset, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebuilds the SHG setpoint binding with the same Standard/oven path rules used in
        /// BindData, then re-arms the handlers.
        /// </summary>
        private void SHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_SHG_temp = new Binding();
            bind_SHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_SHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_SHG_temp.Mode = BindingMode.OneWay;
            if (temp_control.Temp_Data.SHG_Standard)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Normal");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == 0)
            {
                bind_SHG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.SHG_Chosen_Oven == -1)
            {
                bind_SHG_temp.Path = new PropertyPath("Uninit");
            }
            SHGset.SetBinding(TextBox.TextProperty, bind_SHG_temp);
            delaytimer.Start();
        }

        /// <summary>
        /// Clears the THG setpoint binding while it is edited.
        /// </summary>
        private void THGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(THGset, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebuilds the THG setpoint binding with the same path rules as BindData; oven index 0
        /// again reads SHG_Oven_Set_Temp.
        /// </summary>
        private void THGset_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_THG_temp = new Binding();
            bind_THG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_THG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_THG_temp.Mode = BindingMode.OneWay;
            if (temp_control.Temp_Data.THG_Standard)
            {
                bind_THG_temp.Path = new PropertyPath("THG_Normal");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == 0)
            {
                bind_THG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.THG_Chosen_Oven == -1)
            {
                bind_THG_temp.Path = new PropertyPath("Uninit");
            }
            THGset.SetBinding(TextBox.TextProperty, bind_THG_temp);
            delaytimer.Start();
        }

        /// <summary>
        /// Clears the FHG setpoint binding while it is edited.
        /// </summary>
        private void FHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false;
            BindingOperations.ClearBinding(FHGset, TextBox.TextProperty);
        }

        /// <summary>
        /// Rebuilds the FHG setpoint binding: _4HG_Normal when standard, SHG_Oven_Set_Temp for oven
        /// index 0, Uninit for index -1.
        /// </summary>
        private void FHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding bind_FHG_temp = new Binding();
            bind_FHG_temp.Source = CMD_CTRL.TEMP_Functions.Temp_Data;
            bind_FHG_temp.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind_FHG_temp.Mode = BindingMode.OneWay;

            if (temp_control.Temp_Data.FHG_Standard)
            {
                bind_FHG_temp.Path = new PropertyPath("_4HG_Normal");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == 0)
            {
                bind_FHG_temp.Path = new PropertyPath("SHG_Oven_Set_Temp");
            }
            else if (temp_control.Temp_Data.FHG_Chosen_Oven == -1)
            {
                bind_FHG_temp.Path = new PropertyPath("Uninit");
            }
            FHGset.SetBinding(TextBox.TextProperty, bind_FHG_temp);
            delaytimer.Start();
        }


        #endregion

        #region User Set TextBoxes
        /// <summary>
        /// Commits an integer PRF on Return. Negative or fractional text fails uint parsing and
        /// shows ERROR. With user limits on, the value is clamped to
        /// PRFUserLimitMin..PRFUserLimitMax, then always to 1..300000. Example: limits 10 to 5000
        /// turn 8000 into 5000; 0 becomes 10 with limits on and 1 with them off.
        /// </summary>
        private void PRFBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint Num;

                if (uint.TryParse(PRFBox.Text, out Num))
                {
                    uint PRF_Max;
                    // A limit string that fails to parse reads as 0; a maximum of 0 clamps every
                    // entry to 0, which the fixed floor below then lifts to 1.
                    uint.TryParse(pulse_control.PULSE_DATA.PRFUserLimitMax, out PRF_Max);
                    uint PRF_Min;
                    uint.TryParse(pulse_control.PULSE_DATA.PRFUserLimitMin, out PRF_Min);

                    if (pulse_control.PULSE_DATA.PRFUserLimitEnabled)
                    {
                        if (Num > PRF_Max)
                        {
                            Num = PRF_Max;
                        }
                        else if (Num < PRF_Min)
                        {
                            Num = PRF_Min;
                        }
                    }

                    if (Num > 300000)
                    {
                        Num = 300000;
                    }
                    else if (Num < 1)
                    {
                        Num = 1;
                    }

                    // The uint prints as plain digits; the text, not the number, is passed to the
                    // setter, and focusing the page then restores the PRFBox binding.
                    PRFBox.Text = string.Format("{0:0}", Num);
                    pulse_control.Pulse_Set_Internal_Freq(PRFBox.Text);
                    page.Focus();
                }
                else
                {
                    PRFBox.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Formats the energy entry on Return, capped at 100, and sends it as PulseSettingsPage
        /// does.
        /// </summary>
        private void PECTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double Num;

                // The entry is written back with two decimals before sending; for example 150
                // becomes "100.00" and 7.5 becomes "7.50".
                if (double.TryParse(PECTextBox.Text, out Num))
                {
                    if (Num > 100)
                    {
                        Num = 100;
                    }
                    else if (Num < 0)
                    {
                        Num = 1;
                    }

                    PECTextBox.Text = string.Format("{0:0.00}", Num);
                    pe_control.PE_Set_Energy(PECTextBox.Text);
                    page.Focus();
                }
                else
                {
                    PECTextBox.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Each radio Checked handler sends one command only while init is true, then drops init
        /// and restarts delaytimer, so binding-driven Checked events raised as the status flags
        /// refresh during the next 500 ms are ignored.
        /// </summary>
        private void IntTrigRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Ext_Freq_OFF();
            delaytimer.Start();
        }

        /// <summary>
        /// Same one-shot pattern, turning external frequency on.
        /// </summary>
        private void ExtTrigRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Ext_Freq_ON();
            delaytimer.Start();
        }

        /// <summary>
        /// Same one-shot pattern, turning external gate off.
        /// </summary>
        private void IntGateRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Ext_Gate_OFF();
            delaytimer.Start();
        }

        /// <summary>
        /// Same one-shot pattern, turning external gate on.
        /// </summary>
        private void ExtGateRadioButton_Checked_1(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Ext_Gate_ON();
            delaytimer.Start();
        }

        /// <summary>
        /// Same one-shot pattern, turning pulse tracking off.
        /// </summary>
        private void IntPECRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Track_OFF();
            delaytimer.Start();
        }

        /// <summary>
        /// Same one-shot pattern, turning pulse tracking on.
        /// </summary>
        private void ExtPECRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Track_ON();
            delaytimer.Start();
        }

        /// <summary>
        /// Commits the SHG setpoint on Return. With limits enabled it clamps to
        /// SHG_Low_Limit..SHG_High_Limit, formats two decimals, then sends through Temp_Set_Norm
        /// for a standard controller or SHGOven_Set_Temp for oven index 0; for other oven indexes
        /// the text is reformatted but nothing is sent. Example: limits 30 to 60 turn 65 into
        /// "60.00".
        /// </summary>
        private void SHGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double Num;

                if (double.TryParse(SHGset.Text, out Num))
                {
                    if (temp_control.Temp_Data.SHG_Limits_Enabled)
                    {
                        double PM_Max;
                        // A limit string that fails to parse reads as 0, which then takes part in
                        // the clamp like any other bound.
                        double.TryParse(temp_control.Temp_Data.SHG_High_Limit, out PM_Max);
                        double PM_Min;
                        double.TryParse(temp_control.Temp_Data.SHG_Low_Limit, out PM_Min);

                        if (Num < PM_Min)
                        {
                            Num = PM_Min;
                        }
                        else if (Num > PM_Max)
                        {
                            Num = PM_Max;
                        }
                    }

                    SHGset.Text = string.Format("{0:0.00}", Num);

                    if (temp_control.Temp_Data.SHG_Standard == true)
                    {
                        temp_control.Temp_Set_Norm(SHGset.Text, TemperatureControl.TEMPERATURE.SHG);
                    }
                    else if (temp_control.Temp_Data.SHG_Chosen_Oven == 0)
                    {
                        temp_control.SHGOven_Set_Temp(SHGset.Text);
                    }

                    // Moving focus to the page raises SHGset_LostFocus, which rebinds the box to
                    // the model value.
                    page.Focus();
                }
                else
                {
                    SHGset.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Same as SHGset_KeyDown using the THG limits and Standard flag; in oven mode with index 0
        /// it also sends through SHGOven_Set_Temp.
        /// </summary>
        private void THGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double Num;

                if (double.TryParse(THGset.Text, out Num))
                {
                    if (temp_control.Temp_Data.THG_Limits_Enabled)
                    {
                        double PM_Max;
                        double.TryParse(temp_control.Temp_Data.THG_High_Limit, out PM_Max);
                        double PM_Min;
                        double.TryParse(temp_control.Temp_Data.THG_Low_Limit, out PM_Min);

                        if (Num < PM_Min)
                        {
                            Num = PM_Min;
                        }
                        else if (Num > PM_Max)
                        {
                            Num = PM_Max;
                        }
                    }

                    THGset.Text = string.Format("{0:0.00}", Num);

                    if (temp_control.Temp_Data.THG_Standard == true)
                    {
                        temp_control.Temp_Set_Norm(THGset.Text, TemperatureControl.TEMPERATURE.THG);
                    }
                    else if (temp_control.Temp_Data.THG_Chosen_Oven == 0)
                    {
                        temp_control.SHGOven_Set_Temp(THGset.Text);
                    }

                    page.Focus();
                }
                else
                {
                    THGset.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Same as SHGset_KeyDown using the FHG limits and Standard flag; the standard path sends
        /// with the _4HG selector.
        /// </summary>
        private void FHGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double Num;

                if (double.TryParse(FHGset.Text, out Num))
                {
                    if (temp_control.Temp_Data.FHG_Limits_Enabled)
                    {
                        double PM_Max;
                        double.TryParse(temp_control.Temp_Data.FHG_High_Limit, out PM_Max);
                        double PM_Min;
                        double.TryParse(temp_control.Temp_Data.FHG_Low_Limit, out PM_Min);

                        if (Num < PM_Min)
                        {
                            Num = PM_Min;
                        }
                        else if (Num > PM_Max)
                        {
                            Num = PM_Max;
                        }
                    }

                    FHGset.Text = string.Format("{0:0.00}", Num);

                    if (temp_control.Temp_Data.FHG_Standard == true)
                    {
                        temp_control.Temp_Set_Norm(FHGset.Text, TemperatureControl.TEMPERATURE._4HG);
                    }
                    else if (temp_control.Temp_Data.FHG_Chosen_Oven == 0)
                    {
                        temp_control.SHGOven_Set_Temp(FHGset.Text);
                    }

                    page.Focus();
                }
                else
                {
                    FHGset.Text = "ERROR";
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies each new D1_Data.Current value arriving in ldd1Fake into the slider, skipped
        /// during the init quiet period and while the user edits Ldd1Current. A changed value here
        /// raises LDD1Slider_ValueChanged in turn.
        /// </summary>
        private void ldd1Fake_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((!init) || Ldd1Current.IsFocused) { return; }

            LDD1Slider.Value = double.Parse(ldd1Fake.Text);
        }
        /// <summary>
        /// Diode 2 counterpart of ldd1Fake_TextChanged, feeding LDD2Slider from ldd2Fake.
        /// </summary>
        private void ldd2Fake_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((!init) || Ldd2Current.IsFocused) { return; }

            LDD2Slider.Value = double.Parse(ldd2Fake.Text);
        }

        /// <summary>
        /// Chooses the command from the current QSW_ON flag; the button caption and colour change
        /// only when that flag changes, through the bindings made in BindData.
        /// </summary>
        private void qswBtn_Click(object sender, RoutedEventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.QSW_ON)
            {
                CMD_CTRL.SYS_Functions.Sys_QSW_OFF();
            }
            else
            {
                CMD_CTRL.SYS_Functions.Sys_QSW_ON();
            }
        }

        /// <summary>
        /// Commits window 1 (P-C) or the QSW off-time as a whole number on Return, clamped to the
        /// matching limits and sent through the setter that matches the PC Settings bit. Example:
        /// limits 100 to 900 turn 1200 into "900" and 50 into "100"; "-5" or "12.5" fail UInt32
        /// parsing and show ERROR.
        /// </summary>
        private void PCW1TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UInt32 Num, Max, Min;

                if (PulseSettings.GetBit("PC Settings"))
                {
                    if (UInt32.TryParse(PCW1TextBox.Text, out Num))
                    {
                        Max = Convert.ToUInt32(pc_control.PC_DATA.Win1HighLimit);
                        Min = Convert.ToUInt32(pc_control.PC_DATA.Win1LowLimit);

                        if (Num > Max)
                        {
                            Num = Max;
                        }
                        else if (Num < Min)
                        {
                            Num = Min;
                        }

                        PCW1TextBox.Text = Convert.ToString(Num);
                        pc_control.PC_Set_Window1(PCW1TextBox.Text);

                        page.Focus();
                    }
                    else
                    {
                        PCW1TextBox.Text = "ERROR";
                    }
                }

                else
                {
                    if (UInt32.TryParse(PCW1TextBox.Text, out Num))
                    {
                        // In the QSW branch the limits are QSW_MAX and QSW_MIN, the same values
                        // bound as pcWin1_ScrlBr's range in BindData.
                        Max = Convert.ToUInt32(pulse_control.PULSE_DATA.QSW_MAX);
                        Min = Convert.ToUInt32(pulse_control.PULSE_DATA.QSW_MIN);

                        if (Num > Max)
                        {
                            Num = Max;
                        }
                        else if (Num < Min)
                        {
                            Num = Min;
                        }

                        PCW1TextBox.Text = Convert.ToString(Num);
                        pulse_control.Pulse_Set_QSW_Offtime(PCW1TextBox.Text);
                        page.Focus();
                    }
                    else
                    {
                        PCW1TextBox.Text = "ERROR";
                    }
                }
            }
        }

        /// <summary>
        /// Commits delay 1 as a whole number on Return, clamped to Delay1LowLimit..Delay1HighLimit;
        /// for example limits 0 to 500 turn 620 into "500".
        /// </summary>
        private void PCD1TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UInt32 Num, Max, Min;

                if (UInt32.TryParse(PCD1TextBox.Text, out Num))
                {
                    Max = Convert.ToUInt32(pc_control.PC_DATA.Delay1HighLimit);
                    Min = Convert.ToUInt32(pc_control.PC_DATA.Delay1LowLimit);

                    if (Num > Max)
                    {
                        Num = Max;
                    }
                    else if (Num < Min)
                    {
                        Num = Min;
                    }

                    PCD1TextBox.Text = Convert.ToString(Num);
                    pc_control.PC_Set_Delay1(PCD1TextBox.Text);
                    page.Focus();
                }
                else
                {
                    PCD1TextBox.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Commits window 2 as a whole number on Return, clamped to Win2LowLimit..Win2HighLimit
        /// before PC_Set_Window2 is called.
        /// </summary>
        private void PCW2TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UInt32 Num, Max, Min;

                if (UInt32.TryParse(PCW2TextBox.Text, out Num))
                {
                    Max = Convert.ToUInt32(pc_control.PC_DATA.Win2HighLimit);
                    Min = Convert.ToUInt32(pc_control.PC_DATA.Win2LowLimit);

                    if (Num > Max)
                    {
                        Num = Max;
                    }
                    else if (Num < Min)
                    {
                        Num = Min;
                    }

                    PCW2TextBox.Text = Convert.ToString(Num);
                    pc_control.PC_Set_Window2(PCW2TextBox.Text);
                    page.Focus();
                }
                else
                {
                    PCW2TextBox.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Commits delay 2 as a whole number on Return, clamped to Delay2LowLimit..Delay2HighLimit
        /// before PC_Set_Delay2 is called.
        /// </summary>
        private void PCD2TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                UInt32 Num, Max, Min;

                if (UInt32.TryParse(PCD2TextBox.Text, out Num))
                {
                    Max = Convert.ToUInt32(pc_control.PC_DATA.Delay2HighLimit);
                    Min = Convert.ToUInt32(pc_control.PC_DATA.Delay2LowLimit);

                    if (Num > Max)
                    {
                        Num = Max;
                    }
                    else if (Num < Min)
                    {
                        Num = Min;
                    }

                    PCD2TextBox.Text = Convert.ToString(Num);
                    pc_control.PC_Set_Delay2(PCD2TextBox.Text);
                    page.Focus();
                }
                else
                {
                    PCD2TextBox.Text = "ERROR";
                }
            }
        }

        #region Scroll Bars
        /// <summary>
        /// While the box is not being edited, each scroll-bar move shows the value with one decimal
        /// and restarts the two-second timer; pecScrlBr_Timer_Tick then sends the text. Example:
        /// 12.34 shows "12.3".
        /// </summary>
        private void pec_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || PECTextBox.IsFocused) { return; }
            
            pecScrlBr_Timer.Stop();
            pecScrlBr_Timer.Start();
            PECTextBox.Text = string.Format("{0:0.0}", pec_ScrlBr.Value);
        }

        /// <summary>
        /// Delay values are shown as whole numbers, rounded by the format; for example 249.6 shows
        /// "250", and that text is what the timer tick sends.
        /// </summary>
        private void pcDelay1_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || PCD1TextBox.IsFocused) { return; }

            pcDelay1ScrlBr_Timer.Stop();
            pcDelay1ScrlBr_Timer.Start();
            PCD1TextBox.Text = string.Format("{0:0}", pcDelay1_ScrlBr.Value);
        }

        /// <summary>
        /// Same debounce and whole-number display for delay 2, sent by pcDelay2ScrlBr_Timer_Tick.
        /// </summary>
        private void pcDelay2_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || PCD2TextBox.IsFocused) { return; }

            pcDelay2ScrlBr_Timer.Stop();
            pcDelay2ScrlBr_Timer.Start();
            PCD2TextBox.Text = string.Format("{0:0}", pcDelay2_ScrlBr.Value);
        }

        /// <summary>
        /// The text is written before the timer restarts; the order does not matter because the
        /// tick runs later on the same dispatcher and reads whatever the box shows then.
        /// </summary>
        private void pcWin1_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || PCW1TextBox.IsFocused) { return; }
            
            PCW1TextBox.Text = string.Format("{0:0}", pcWin1_ScrlBr.Value);
            pcWin1ScrlBr_Timer.Stop();
            pcWin1ScrlBr_Timer.Start();
        }

        /// <summary>
        /// Same debounce and whole-number display for window 2, sent by pcWin2ScrlBr_Timer_Tick.
        /// </summary>
        private void pcWin2_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if ((!init) || PCW2TextBox.IsFocused) { return; }
            
            PCW2TextBox.Text = string.Format("{0:0}", pcWin2_ScrlBr.Value);
            pcWin2ScrlBr_Timer.Stop();
            pcWin2ScrlBr_Timer.Start();
        }
        #endregion
    }
}
