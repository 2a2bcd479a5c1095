/*
 * Runs a WPF page of laser pulse settings. On load it shows or hides grids by bits in two status
 * words, binds controls to the shared pulse, pulse-energy, P-C and burst data objects, and starts
 * a poll that reads the controller while main power is on. Typed values are checked on Return,
 * clamped, written back into their box and sent through the control objects. Slider moves are held
 * by one 2 s timer per slider and sent once movement stops. The init flag is raised 500 ms after
 * delaytimer starts and gates the radio-button and slider handlers, so changes inside that window,
 * such as those bindings make at load, send no command. While a box has focus its binding is
 * removed, and losing focus restores it; the burst code also uploads the burst table and derives
 * the highest burst rate it allows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using Primitives = System.Windows.Controls.Primitives;

using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.Converters;

namespace ComTalk
{
    /// <summary>
    /// This class implements the PulseSettingsPage - this is the page
    /// that implements the PRF, PEC, QSW, P-C, and RGH settings.
    /// </summary>
    public partial class PulseSettingsPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Shared Visibility values for InitializeScreen. Collapsed gives up its layout space,
        /// unlike the Hidden used later for the burst labels.
        /// </summary>
        private Visibility show = Visibility.Visible;
        private Visibility hide = Visibility.Collapsed;

        /// <summary>
        /// Both status words are assigned only in InitializeScreen, so they are unset until
        /// page_Loaded runs. The poll, BindData, the slider timer ticks and the window and delay
        /// handlers all test PulseSettings by bit name and need it set first.
        /// </summary>
        private global::Common.StatusWord PulseSettings;
        private global::Common.StatusWord OptionSettings;

        /// <summary>
        /// True means radio-button Checked handlers and slider ValueChanged handlers may send
        /// commands. page_Loaded, each Checked handler that sends and each GotFocus handler lower
        /// it; only delaytimer_Tick raises it again.
        /// </summary>
        private bool init;  //controls the delaytimer

        // Since there are too many items to update in a single OnTimedEvent, various refresh routines
        // are partitioned off separately and kept in their own timer events.

        private DispatcherTimer refresh_timer;  //controls the Delay periods to allow diode and pulse measurements to stabilize
        /// <summary>
        /// Each slider timer debounces its slider: ValueChanged stops and restarts it, so the tick
        /// comes 2 s after the last move, stops the timer and sends the text box value once.
        /// Dragging for 5 s therefore sends one command, about 2 s after release.
        /// </summary>
        private DispatcherTimer pecScrlBr_Timer;    //PEC slider
        private DispatcherTimer pcDelay1ScrlBr_Timer;    //PC Delay SCrlBr
        private DispatcherTimer pcDelay2ScrlBr_Timer;    //PC Delay SCrlBr
        private DispatcherTimer hfsyncScrlBr_Timer;    //PEC window Delay SCrlBr
        private DispatcherTimer rampTimeScrlBr_Timer;    //Ramp Time SCrlBr
        private DispatcherTimer pcWin1ScrlBr_Timer;    //PC window Delay SCrlBr
        private DispatcherTimer pcWin2ScrlBr_Timer;    //PC window Delay SCrlBr
        
        private DispatcherTimer delaytimer;  //this timer is required. This timer allows a slight delay
                //before checking for value changes in the radio buttons

        private Pulse_Functions pulse_control = CMD_CTRL.PULSE_Funtions;
        private Pulse_Energy_Functions pe_control = CMD_CTRL.PE_Functions;    //Pulse control functions
        private PC_Functions pc_control = CMD_CTRL.PCFunctions;  //PC control functions
        private Burst_Functions burst_control = CMD_CTRL.BURST_Funtions; //Burst functions

        /// <summary>
        /// Constructor
        /// </summary>
        public PulseSettingsPage()
        {
            // The named controls and the page element exist only after InitializeComponent, so it
            // has to come before anything below touches them.
            InitializeComponent();
            // A focusable page lets page.Focus() in the key handlers pull focus out of a text box,
            // which raises that box's LostFocus and restores its binding.
            this.page.Focusable = true;
            delaytimer = new DispatcherTimer();
            // 500 ms is how long the radio-button and slider handlers stay gated after load, after
            // a radio command, or after a text box loses focus.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);

            this.refresh_timer = new DispatcherTimer();
            // Poll period in whole seconds, copied from MainWindow.Log_RefreshTime when the page
            // is built; later changes to that value do not reach this timer.
            this.refresh_timer.Interval = new TimeSpan(0, 0, MainWindow.Log_RefreshTime);
            this.refresh_timer.Tick += refresh_timer_Tick;

            pecScrlBr_Timer = new DispatcherTimer();
            // 2 s quiet period before a slider value is sent; every slider timer below uses the
            // same period.
            pecScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pecScrlBr_Timer.Tick += pecScrlBr_Timer_Tick;

            pcDelay1ScrlBr_Timer = new DispatcherTimer();
            pcDelay1ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcDelay1ScrlBr_Timer.Tick += pcDelay1ScrlBr_Timer_Tick;

            pcDelay2ScrlBr_Timer = new DispatcherTimer();
            pcDelay2ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcDelay2ScrlBr_Timer.Tick += pcDelay2ScrlBr_Timer_Tick;

            hfsyncScrlBr_Timer = new DispatcherTimer();
            hfsyncScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            hfsyncScrlBr_Timer.Tick += hfsyncScrlBr_Timer_Tick;

            rampTimeScrlBr_Timer = new DispatcherTimer();
            rampTimeScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            rampTimeScrlBr_Timer.Tick += rampTimeScrlBr_Timer_Tick;

            pcWin1ScrlBr_Timer = new DispatcherTimer();
            pcWin1ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcWin1ScrlBr_Timer.Tick += pcWin1ScrlBr_Timer_Tick;

            pcWin2ScrlBr_Timer = new DispatcherTimer();
            pcWin2ScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);
            pcWin2ScrlBr_Timer.Tick += pcWin2ScrlBr_Timer_Tick;

        }

        /// <summary>
        /// Sends P-C window 2 from the text box once its slider has been still for 2 s. Stopping
        /// first makes each run of moves produce one send.
        /// </summary>
        private void pcWin2ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcWin2ScrlBr_Timer.Stop();
            pc_control.PC_Set_Window2(this.PCW2TextBox.Text);
        }

        /// <summary>
        /// Same three-way choice as the key handler, but RGH Pulse Settings is tested before PC
        /// Settings here, so with the RGH bit set the combined window command is sent. With neither
        /// bit set the box holds the QSW off-time and that is what goes out.
        /// </summary>
        private void pcWin1ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            pcWin1ScrlBr_Timer.Stop();
            if (this.PulseSettings.GetBit("RGH Pulse Settings"))
                this.pc_control.PC_Set_Window12(this.PCW1TextBox.Text);
            else if (this.PulseSettings.GetBit("PC Settings"))
                this.pc_control.PC_Set_Window1(this.PCW1TextBox.Text);
            else
                this.pulse_control.Pulse_Set_QSW_Offtime(this.PCW1TextBox.Text);
        }

        /// <summary>
        /// Reopens the gate when the 500 ms pause ends. Stopping makes the timer fire once per
        /// Start, so every Start grants another full pause before init is true again.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            this.init = true;
            this.delaytimer.Stop();
        }

        /// <summary>
        /// Sends the ramp time text 2 s after the ramp slider stops moving.
        /// </summary>
        private void rampTimeScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.rampTimeScrlBr_Timer.Stop();
            this.pulse_control.Pulse_Set_Ramp_Time(this.RampTime.Text);
        }

        /// <summary>
        /// Sends the HF sync threshold text 2 s after its slider stops moving.
        /// </summary>
        private void hfsyncScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.hfsyncScrlBr_Timer.Stop();
            this.pulse_control.Pulse_Set_EXT_Sync_Thresh(this.HFSyncThreshold.Text);
        }

        /// <summary>
        /// Sends P-C delay 2 text 2 s after its slider stops moving.
        /// </summary>
        private void pcDelay2ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.pcDelay2ScrlBr_Timer.Stop();
            this.pc_control.PC_Set_Delay2(this.PCD2TextBox.Text);
        }

        /// <summary>
        /// RGH Pulse Settings selects the combined delay command, otherwise delay 1 alone is set.
        /// Unlike window 1 there is no QSW branch, because this box is bound to DELAY1 in every
        /// mode.
        /// </summary>
        private void pcDelay1ScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.pcDelay1ScrlBr_Timer.Stop();
            if (this.PulseSettings.GetBit("RGH Pulse Settings"))
                this.pc_control.PC_Set_Delay12(this.PCD1TextBox.Text);
            else
                this.pc_control.PC_Set_Delay1(this.PCD1TextBox.Text);
        }

        /// <summary>
        /// Sends the pulse energy text 2 s after the PEC slider stops moving.
        /// </summary>
        private void pecScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.pecScrlBr_Timer.Stop();
            this.pe_control.PE_Set_Energy(this.PECTextBox.Text);
        }


        /// <summary>
        /// Polls the controller on every refresh_timer tick. With main power off no read is made;
        /// the PWR_SW_ON bindings keep the groups disabled in that state anyway.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)   // if the main power in on, then read the pulse functions
            {
                // The two status registers are read on every powered tick, whichever settings are
                // shown.
                this.pulse_control.Pulse_Get_Stat_28h();    //Laser Pulse Control register
                this.pulse_control.Pulse_Get_Stat_38h();    //Laser Pulse Status register

                // Further reads are keyed to PulseSettings bits, most of which also decide in
                // InitializeScreen whether the matching grid is visible.
                if (this.PulseSettings.GetBit("Duty Control Settings"))
                    pulse_control.Pulse_Get_DutyCtrl_Time();    //maximum flashlamp on time

                if(this.PulseSettings.GetBit("First Pulse Kill Settings"))
                    pulse_control.Pulse_Get_Ramp_Time();    //FPK ramp time


                // PRF and pulse energy are read together under the one Pulse Settings bit.
                if (this.PulseSettings.GetBit("Pulse Settings"))
                {
                    this.pulse_control.Pulse_Get_Internal_Freq();   //internal PRF
                    this.pe_control.PE_Get_Energy();    //Pulse energy
                }
                // Exactly one of these two is read: the P-C window and delay in P-C mode, else the
                // QSW off-time, which matches what box 1 is bound to in BindData.
                if (this.PulseSettings.GetBit("PC Settings"))
                    this.pc_control.PC_Get_Window_Delay();
                else
                    this.pulse_control.Pulse_Get_QSW_Offtime(); 

                // The HF sync read depends only on its bit, not on advanced user mode, so it is
                // polled even while its grid is hidden.
                if (this.PulseSettings.GetBit("HF Sync Settings"))
                    this.pulse_control.Pulse_Get_EXT_Sync_Thresh();
            }
        }

        /// <summary>
        /// Order matters: init is lowered before the bindings push values into the radio buttons,
        /// so their Checked handlers send nothing. InitializeScreen loads the status words and
        /// limit flags that BindData reads; the poll starts only once bindings exist, and
        /// delaytimer raises init 500 ms later.
        /// </summary>
        private void page_Loaded(object sender, RoutedEventArgs e)
        {

            this.init = false;
            this.InitializeScreen();
            this.BindData();
            this.refresh_timer.Start();
            this.delaytimer.Start();
        }

        /// <summary>
        /// Only the poll stops on unload. The slider timers and delaytimer keep any pending tick,
        /// and MainWindow.Burst_Timer keeps running if a continuous burst was started.
        /// </summary>
        private void page_Unloaded(object sender, RoutedEventArgs e)
        {
            this.refresh_timer.Stop();
        }


        /// <summary>
        /// This method determines the screen visibility and sets up specified views.
        /// </summary>
        private void InitializeScreen()
        {
            // The status words are fetched again on every load, so each visit to the page lays out
            // the grids from their current bits.
            PulseSettings = DataLister.GuiPulseStatusWord;
            OptionSettings = DataLister.GuiOptionStatusWord;

            // The PRF grid needs both bits; either one alone hides it.
            if (PulseSettings.GetBit("Pulse Settings") && PulseSettings.GetBit("PRF Settings"))
                this.PulseSettingsGridBox.Visibility = show;
            else
                this.PulseSettingsGridBox.Visibility = hide;

            // PEC settings
            if (PulseSettings.GetBit("PEC Settings"))
                this.PECGrid.Visibility = show;
            else
                this.PECGrid.Visibility = hide;

            // QSW settings
            if (PulseSettings.GetBit("QSW Settings"))
                this.QSWGrid.Visibility = show;
            else
                this.QSWGrid.Visibility = hide;

            // PC settings
            if (PulseSettings.GetBit("PC Settings"))
                this.PCD1PCWD2grid.Visibility = show;
            else
                this.PCD1PCWD2grid.Visibility = hide;

            // RGH settings
            if (PulseSettings.GetBit("RGH Pulse Settings")) 
                this.PCWD2grid.Visibility = show;
            else
                this.PCWD2grid.Visibility = hide;

            // Maximum ON settings
            if (PulseSettings.GetBit("Duty Control Settings"))
                this.DutyControlGrid.Visibility = show;
            else
                this.DutyControlGrid.Visibility = hide;

            // FPK settings
            if(PulseSettings.GetBit("First Pulse Kill Settings"))
                this.PulseKillGrid.Visibility = show;
            else
                this.PulseKillGrid.Visibility = hide;

            // HF Sync settings
            if (PulseSettings.GetBit("HF Sync Settings") && DataLister.AdvancedUserMode)
                this.HFSyncGrid.Visibility = show;
            else
                this.HFSyncGrid.Visibility = hide;

            // Pulse table access also requires advanced user mode, as the HF sync grid above does.
            if (OptionSettings.GetBit("Pulse Table Access") && DataLister.AdvancedUserMode)
                this.FPSandPECaccessGrid.Visibility = show;
            else
                this.FPSandPECaccessGrid.Visibility = hide;

            // The FPS button needs only its option bit, whatever the user mode.
            if (OptionSettings.GetBit("FPS Enable"))
                this.FPSButton.Visibility = show;
            else
                this.FPSButton.Visibility = hide;

            // Burst mode
            if (PulseSettings.GetBit("Burst Settings"))
                this.BurstGrid.Visibility = show;
            else
                this.BurstGrid.Visibility = hide;

            // First Pulse Delay
            if (PulseSettings.GetBit("First Pulse Delay"))
                this.FPDgrid.Visibility = show;
            else
                this.FPDgrid.Visibility = hide;

            // Inverted test: with RGH Burst Mode set the QSW burst grid is hidden, otherwise it is
            // shown.
            if (PulseSettings.GetBit("RGH Burst Mode"))
                this.QSWburstgrid.Visibility = hide;
            else
                this.QSWburstgrid.Visibility = show;

            // This test and the duty test below read radio buttons that BindData has not yet bound
            // on this load. BindData then binds GateWarningLabel and DutyControlTimeGrid
            // visibility to STAT28_EXT_GATE and STAT38_DTY_CTRL, and those bindings replace the
            // values set here.
            if (ExtGateRadioButton.IsChecked == true)
                this.GateWarningLabel.Visibility = show;
            else
                this.GateWarningLabel.Visibility = hide;

            if (this.ExtDutyControlRadioButton.IsChecked == true)
                this.DutyControlTimeGrid.Visibility = hide;
            else
                this.DutyControlTimeGrid.Visibility = show;

            if(OptionSettings.GetBit("Twin Pulse"))
                this.PIVGrid.Visibility = show;
            else
                this.PIVGrid.Visibility = hide;

            // The P-C limits grid is shown only to super users on P-C hardware; BindData further
            // enables it only while main power is off.
            if (DataLister.SuperUserMode)
            {
                if(PulseSettings.GetBit("PC Settings"))
                    this.PCWDLimitsSettingsGrid.Visibility = show;
                else
                    this.PCWDLimitsSettingsGrid.Visibility = hide;
            }
            else
                this.PCWDLimitsSettingsGrid.Visibility = hide;

            // P-C mode relabels the shared group and the window and delay boxes. Without PC
            // Settings only the header and the off-time label change, and the second-channel
            // labels keep whatever text they had.
            if (PulseSettings.GetBit("PC Settings"))
            {
                QSWSettings.Header = "P-C Settings";

                // With RGH the first pair is numbered, matching the combined Window12 and Delay12
                // commands the handlers send in that mode.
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

                // DP Delay Settings turns the second channel labels into diode window and diode
                // delay.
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
                QSWSettings.Header = "QSW Settings";
                PCWlabel.Content = "Off-time";
            }

            // change the burst mode button
            if (burst_control.Burst_Data.Continuous_ON)
                BurstButton.Content = "Stop Burst";
            else if (!burst_control.Burst_Data.Single_Burst_Mode)
                BurstButton.Content = "Start Burst";
            else
                BurstButton.Content = "Fire Burst";

            // These flags must be set before BindData, which reads RampTimeUserLimitEnabled to
            // decide whether the ramp slider gets user limits. The duty, ramp and PRF key handlers
            // read them again when clamping.
            pulse_control.PULSE_DATA.RampTimeUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("FPK Ramp Limits");
            pulse_control.PULSE_DATA.PRFUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("PRF Limits");
            pulse_control.PULSE_DATA.DutyUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("Duty Control Limits");
        }

        /// <summary>
        /// Each click builds a new page instance and navigates to it; this page's Unloaded then
        /// stops the poll.
        /// </summary>
        private void BurstSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            BurstSequenceDesignPage d = new BurstSequenceDesignPage();
            this.NavigationService.Navigate(d);
        }

        private void PIVButton_Click(object sender, RoutedEventArgs e)
        {
            PIVSettingsPage p = new PIVSettingsPage();
            this.NavigationService.Navigate(p);
        }

        private void PECButton_Click(object sender, RoutedEventArgs e)
        {
            // The PE calibration page comes from the Caliburn.Micro IoC container, not from new,
            // so the container's registration decides whether it is shared or fresh.
            PECalibrationPage p = Caliburn.Micro.IoC.Get<PECalibrationPage>();
            this.NavigationService.Navigate(p);
        }

        private void FPSButton_Click(object sender, RoutedEventArgs e)
        {
            FPSCalibrationPage p = new FPSCalibrationPage();
            this.NavigationService.Navigate(p);
        }

        /// <summary>
        /// Only Return commits. Text that does not parse as a double is replaced by ERROR and
        /// nothing is sent.
        /// </summary>
        private void DutyControlTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.DutyControlTime.Text, out t))
                {
                    double max, min;
                    // A limit string that does not parse leaves min or max at 0. With limits
                    // enabled and max at 0, every positive entry is pulled down to 0.
                    double.TryParse(this.pulse_control.PULSE_DATA.DutyUserMin,out min);
                    double.TryParse(this.pulse_control.PULSE_DATA.DutyUserMax,out max);

                    // Example with limits 1 and 10: 12.345 becomes 10, while 5.678 passes and is
                    // rounded to 5.68 below. With limits disabled any parsed value is kept.
                    if (this.pulse_control.PULSE_DATA.DutyUserLimitEnabled)
                    {
                        if (t > max)
                            t = max;
                        else if (t < min)
                            t = min;
                    }

                    t = Math.Round(t, 2);
                    // The rounded number is written back first, so the command carries the same
                    // string the user sees. t + "" formats with the current culture's decimal
                    // separator, as TryParse read it.
                    this.DutyControlTime.Text = t + "";
                    this.pulse_control.Pulse_Set_DutyCtrl_Time(this.DutyControlTime.Text);
                    // Moving focus to the page raises LostFocus on the box, which rebinds it to
                    // DUTY_CTRL_TIME and restarts delaytimer.
                    page.Focus();

                }
                else
                    this.DutyControlTime.Text = "ERROR";
            }
        }

        /// <summary>
        /// Clamps to 3.5 through 3500 and rounds to two decimals; 4000 becomes 3500 and 1 becomes
        /// 3.5. The result is written back to the box.
        /// </summary>
        private void FirstPulseDelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.FirstPulseDelay.Text, out t))
                {
                    if (t > 3500)
                        t = 3500;
                    else if (t < 3.5)
                        t = 3.5;

                    t = Math.Round(t, 2);
                    this.FirstPulseDelay.Text = t + "";
                    page.Focus();
                }
                else
                    this.FirstPulseDelay.Text = "ERROR";
            }
        }

        /// <summary>
        /// Same commit pattern as the duty time: Return only, ERROR on unparsable text.
        /// </summary>
        private void RampTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.RampTime.Text, out t))
                {
                    double max, min;
                    // As with duty time, an unparsable user limit reads as 0.
                    double.TryParse(this.pulse_control.PULSE_DATA.RampTimeUserMin, out min);
                    double.TryParse(this.pulse_control.PULSE_DATA.RampTimeUserMax, out max);

                    // User limits are applied first, then the fixed 3.5 to 3500 range, so the
                    // fixed range wins. Example: a user max of 5000 and input 4200 give 3500.
                    if (this.pulse_control.PULSE_DATA.RampTimeUserLimitEnabled)
                    {
                        if (t > max)
                            t = max;
                        else if (t < min)
                            t = min;
                    }

                    if (t > 3500)
                        t = 3500;
                    else if (t < 3.5)
                        t = 3.5;

                    t = Math.Round(t, 2);
                    this.RampTime.Text = t + "";
                    this.pulse_control.Pulse_Set_Ramp_Time(this.RampTime.Text);
                    page.Focus();

                }
                else
                    this.RampTime.Text = "ERROR";
            }
        }

        /// <summary>
        /// Fixed 0 to 5 range with two decimals: 7.123 becomes 5 and 1.237 becomes 1.24. No user
        /// limits apply here.
        /// </summary>
        private void HFSyncThreshold_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.HFSyncThreshold.Text, out t))
                {
                    if (t > 5)
                        t = 5;
                    else if (t < 0)
                        t = 0;

                    t = Math.Round(t, 2);
                    this.HFSyncThreshold.Text = t + "";
                    this.pulse_control.Pulse_Set_EXT_Sync_Thresh(this.HFSyncThreshold.Text);
                    page.Focus();

                }
                else
                    this.HFSyncThreshold.Text = "ERROR";
            }
        }

        /// <summary>
        /// Box 1 serves two settings. In P-C mode it is window 1, clamped to
        /// Win1LowLimit..Win1HighLimit; otherwise it is the QSW off-time, clamped to
        /// QSW_MIN..QSW_MAX. Only whole non-negative numbers parse, so 12.5 or -3 show ERROR.
        /// </summary>
        private void PCW1TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint t;

                if (PulseSettings.GetBit("PC Settings"))    // PC settings in use
                {
                    if (UInt32.TryParse(this.PCW1TextBox.Text, out t))
                    {
                        // Example: limits 10 and 500 turn 800 into 500 and 3 into 10.
                        uint hi = Convert.ToUInt32(pc_control.PC_DATA.Win1HighLimit);
                        uint lo = Convert.ToUInt32(pc_control.PC_DATA.Win1LowLimit);

                        if (t > hi)
                            t = hi;
                        else if (t < lo)
                            t = lo;

                        this.PCW1TextBox.Text = t + "";

                        // Within P-C mode, RGH Pulse Settings selects the combined window command.
                        if (PulseSettings.GetBit("RGH Pulse Settings"))
                            pc_control.PC_Set_Window12(this.PCW1TextBox.Text);
                        else
                            pc_control.PC_Set_Window1(this.PCW1TextBox.Text);

                        page.Focus();

                    }
                    else
                        this.PCW1TextBox.Text = "ERROR";
                }
                else   // QSW settings in use
                {
                    if (UInt32.TryParse(this.PCW1TextBox.Text, out t))
                    {
                        // The off-time limits come from PULSE_DATA, not PC_DATA, matching the
                        // QSW_MIN and QSW_MAX slider bindings in BindData.
                        uint hi = Convert.ToUInt32(pulse_control.PULSE_DATA.QSW_MAX);
                        uint lo = Convert.ToUInt32(pulse_control.PULSE_DATA.QSW_MIN);

                        if (t > hi)
                            t = hi;
                        else if (t < lo)
                            t = lo;

                        this.PCW1TextBox.Text = t + "";
                        this.pulse_control.Pulse_Set_QSW_Offtime(this.PCW1TextBox.Text);
                        page.Focus();

                    }
                    else
                        this.PCW1TextBox.Text = "ERROR";

                }
            }
        }

        /// <summary>
        /// P-C delay 1: whole numbers clamped to Delay1LowLimit..Delay1HighLimit, then sent as the
        /// combined or the single delay by the RGH bit.
        /// </summary>
        private void PCD1TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint t;
                if (uint.TryParse(this.PCD1TextBox.Text, out t))
                {
                    uint hi = Convert.ToUInt32(pc_control.PC_DATA.Delay1HighLimit);
                    uint lo = Convert.ToUInt32(pc_control.PC_DATA.Delay1LowLimit);

                    if (t > hi)
                        t = hi;
                    else if (t < lo)
                        t = lo;

                    this.PCD1TextBox.Text = t + "";

                    if (PulseSettings.GetBit("RGH Pulse Settings"))
                        this.pc_control.PC_Set_Delay12(this.PCD1TextBox.Text);
                    else
                        this.pc_control.PC_Set_Delay1(this.PCD1TextBox.Text);

                    page.Focus();

                }
                else
                    this.PCD1TextBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// P-C window 2: whole numbers clamped to Win2LowLimit..Win2HighLimit. There is no RGH
        /// branch for the second channel.
        /// </summary>
        private void PCW2TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint t;
                if (uint.TryParse(this.PCW2TextBox.Text, out t))
                {
                    uint hi = Convert.ToUInt32(pc_control.PC_DATA.Win2HighLimit);
                    uint lo = Convert.ToUInt32(pc_control.PC_DATA.Win2LowLimit);

                    if (t > hi)
                        t = hi;
                    else if (t < lo)
                        t = lo;

                    this.PCW2TextBox.Text = t + "";
                    this.pc_control.PC_Set_Window2(this.PCW2TextBox.Text);
                    page.Focus();

                }
                else
                    this.PCW2TextBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// P-C delay 2: whole numbers clamped to Delay2LowLimit..Delay2HighLimit, then sent.
        /// </summary>
        private void PCD2TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint t;
                if (uint.TryParse(this.PCD2TextBox.Text, out t))
                {
                    uint hi = Convert.ToUInt32(pc_control.PC_DATA.Delay2HighLimit);
                    uint lo = Convert.ToUInt32(pc_control.PC_DATA.Delay2LowLimit);

                    if (t > hi)
                        t = hi;
                    else if (t < lo)
                        t = lo;

                    this.PCD2TextBox.Text = t + "";
                    this.pc_control.PC_Set_Delay2(this.PCD2TextBox.Text);
                    page.Focus();

                }
                else
                    this.PCD2TextBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// Delay high limit: fixed 0 to 65535 range and two decimals; 70000 becomes 65535, and
        /// 12.345 is rounded to two places.
        /// </summary>
        private void PCDhigh_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCDhigh.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCDhigh.Text = t + "";
                    pc_control.PC_Set_Hi_Delay(this.PCDhigh.Text);
                    page.Focus();
                }
                else
                    this.PCDhigh.Text = "ERROR";
                // The read-back runs after both the valid branch and the ERROR branch.
                pc_control.PC_Get_Hi_Delay();
            }

        }

        /// <summary>
        /// Delay low limit, same 0 to 65535 clamp and rounding as the high limit, then a read-back
        /// on either branch.
        /// </summary>
        private void PCDlow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCDlow.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCDlow.Text = t + "";
                    pc_control.PC_Low_Delay_Set(this.PCDlow.Text);
                    page.Focus();
                }
                else
                    this.PCDlow.Text = "ERROR";
                pc_control.PC_Get_Low_Delay();
            }
        }

        /// <summary>
        /// Window high limit, same clamp and rounding, then a read-back on either branch.
        /// </summary>
        private void PCWhigh_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCWhigh.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCWhigh.Text = t + "";
                    pc_control.PC_Set_Window_Hi(this.PCWhigh.Text);
                    page.Focus();
                }
                else
                    this.PCWhigh.Text = "ERROR";
                pc_control.PC_Get_Window_Hi();
            }
        }

        /// <summary>
        /// Window low limit, same clamp and rounding, then a read-back on either branch.
        /// </summary>
        private void PCWlow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCWlow.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCWlow.Text = t + "";
                    pc_control.PC_Set_Window_Lo(this.PCWlow.Text);
                    page.Focus();
                }
                else
                    this.PCWlow.Text = "ERROR";
                pc_control.PC_Get_Window_Lo();
            }
        }

        /// <summary>
        /// Clamps to 0 through 65535 and rounds to two decimals, then writes the result back to the
        /// box; 70000 becomes 65535.
        /// </summary>
        private void PCD2high_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCD2high.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCD2high.Text = t + "";
                    page.Focus();
                }
                else
                    this.PCD2high.Text = "ERROR";
            }
        }

        /// <summary>
        /// Same 0 to 65535 clamp and rounding as PCD2high_KeyDown.
        /// </summary>
        private void PCD2low_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCD2low.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCD2low.Text = t + "";
                    page.Focus();
                }
                else
                    this.PCD2low.Text = "ERROR";
            }
        }

        /// <summary>
        /// Same 0 to 65535 clamp and rounding as PCD2high_KeyDown.
        /// </summary>
        private void PCW2high_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCW2high.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCW2high.Text = t + "";
                    page.Focus();
                }
                else
                    this.PCW2high.Text = "ERROR";
            }
        }

        /// <summary>
        /// Same 0 to 65535 clamp and rounding as PCD2high_KeyDown.
        /// </summary>
        private void PCW2low_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PCW2low.Text, out t))
                {
                    if (t > 65535.0)
                        t = 65535.0;
                    else if (t < 0.0)
                        t = 0.0;

                    t = Math.Round(t, 2);
                    this.PCW2low.Text = t + "";
                    page.Focus();
                }
                else
                    this.PCW2low.Text = "ERROR";
            }
        }

        /// <summary>
        /// PRF takes whole numbers only. User limits apply when PRFUserLimitEnabled, then the fixed
        /// 1 to 999999 range. Example: limits 10 and 2000 turn 5000 into 2000; with limits off, 0
        /// becomes 1.
        /// </summary>
        private void PRFBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint t;
                if (uint.TryParse(this.PRFBox.Text, out t))
                {
                    uint max, min;
                    // An unparsable limit string reads as 0, as for the other limits.
                    uint.TryParse(this.pulse_control.PULSE_DATA.PRFUserLimitMax, out max);
                    uint.TryParse(this.pulse_control.PULSE_DATA.PRFUserLimitMin, out min);

                    if (this.pulse_control.PULSE_DATA.PRFUserLimitEnabled)
                    {
                        if (t > max)
                            t = max;
                        else if (t < min)
                            t = min;
                    }

                    if (t > 999999)
                        t = 999999;
                    else if (t < 1)
                        t = 1;
                    
                    this.PRFBox.Text = t + "";
                    pulse_control.Pulse_Set_Internal_Freq(this.PRFBox.Text);
                    page.Focus();

                }
                else
                    this.PRFBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// Energy is capped at 100 and rounded to two decimals before sending; 150 becomes 100 and
        /// 42.4567 becomes 42.46.
        /// </summary>
        private void PECTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double t;
                if (double.TryParse(this.PECTextBox.Text, out t))
                {
                    if (t > 100)
                        t = 100;
                    else if (t < 0)
                        t = 1;

                    t = Math.Round(t, 2);
                    this.PECTextBox.Text = t + "";
                    this.pe_control.PE_Set_Energy(this.PECTextBox.Text);
                    page.Focus();

                }
                else
                    this.PECTextBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// Builds a fresh Binding for each source property because source, path and converter
        /// differ. Where a box and a slider show the same value, one Binding object serves both, so
        /// each follows the other through the source.
        /// </summary>
        private void BindData()
        {
            Binding b = new Binding();
            b.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Path = new PropertyPath("PWR_SW_ON");
           
            // These groups and the burst button are enabled only while PWR_SW_ON is true.
            this.FPDGroupBox.SetBinding(Grid.IsEnabledProperty, b);
            this.DutyControlGroup.SetBinding(Grid.IsEnabledProperty, b);
            this.PulseKillGroup.SetBinding(Grid.IsEnabledProperty, b);
            this.HFSyncGrid.SetBinding(Grid.IsEnabledProperty, b);
            this.PulseSettingsGridBox.SetBinding(Grid.IsEnabledProperty, b);
            this.BurstButton.SetBinding(Grid.IsEnabledProperty, b);
            this.PulseSupGrid.SetBinding(Grid.IsEnabledProperty, b);

            // The inverse converter makes the P-C limits grid editable only while main power is
            // off.
            b = new Binding();
            b.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            b.Converter = new InverseBoolConverter();
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Path = new PropertyPath("PWR_SW_ON");

            this.PCWDLimitsSettingsGrid.SetBinding(Grid.IsEnabledProperty, b);

            // TwoWay with PropertyChanged writes every edit straight back to PULSE_DATA. The
            // GotFocus handlers remove such bindings while the user types, and LostFocus
            // re-creates them, which loads the current source value into the box.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DUTY_CTRL_TIME");
            this.DutyControlTime.SetBinding(TextBox.TextProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("RAMP_TIME");
            this.RampTime.SetBinding(TextBox.TextProperty, b);
            // Box and slider share the RAMP_TIME binding, so moving one updates the other.
            this.ramptime_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            // The slider range is bound to user limits only if they were enabled when the page
            // loaded; otherwise the slider keeps its own Minimum and Maximum.
            if(this.pulse_control.PULSE_DATA.RampTimeUserLimitEnabled)
            {
                b = new Binding("RampTimeUserMin");
                b.Source = this.pulse_control.PULSE_DATA;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                this.ramptime_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);

                b = new Binding("RampTimeUserMax");
                b.Source = this.pulse_control.PULSE_DATA;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                this.ramptime_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);
            }

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // HF sync threshold: box and slider share one binding.
            b.Path = new PropertyPath("EXT_SYNC_THRESH");
            this.HFSyncThreshold.SetBinding(TextBox.TextProperty, b);
            this.hfsync_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // PRF has a text box only, with no slider.
            b.Path = new PropertyPath("INTERNAL_FREQ");
            this.PRFBox.SetBinding(TextBox.TextProperty, b);

            b = new Binding();
            b.Source = pe_control.PE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("PULSE_ENERGY");
            // Pulse energy box and slider both come from PE_DATA, not PULSE_DATA.
            this.PECTextBox.SetBinding(TextBox.TextProperty, b);
            this.pec_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            // Box 1 and its slider bind to P-C window 1 or QSW off-time by the same PC Settings
            // test used when sending and polling. The slider range follows the matching limit
            // pair.
            if (PulseSettings.GetBit("PC Settings")) // PC settings visible
            {
                b = new Binding("Win1LowLimit");
                b.Source = pc_control.PC_DATA;
                b.Mode = BindingMode.TwoWay;
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);
                b = new Binding("Win1HighLimit");
                b.Source = pc_control.PC_DATA;
                b.Mode = BindingMode.TwoWay;
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);

                b = new Binding();
                b.Source = pc_control.PC_DATA;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("WINDOW1");
                this.PCW1TextBox.SetBinding(TextBox.TextProperty, b);
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);
            }
            else  // QSW settings visible
            {
                b = new Binding("QSW_MIN");
                b.Source = pulse_control.PULSE_DATA;
                b.Mode = BindingMode.TwoWay;
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);
                b = new Binding("QSW_MAX");
                b.Source = pulse_control.PULSE_DATA;
                b.Mode = BindingMode.TwoWay;
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);

                b = new Binding();
                b.Source = pulse_control.PULSE_DATA;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("QSW_OFFTIME");
                this.PCW1TextBox.SetBinding(TextBox.TextProperty, b);
                this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);
            }

            // Window 2, delay 1 and delay 2 are bound in every mode; InitializeScreen decides
            // whether their grids are visible.
            b = new Binding("Win2LowLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcWin2_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);
            b = new Binding("Win2HighLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcWin2_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("WINDOW2");
            this.PCW2TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcWin2_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);


            b = new Binding("Delay1LowLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcDelay1_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);
            b = new Binding("Delay1HighLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcDelay1_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY1");
            this.PCD1TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcDelay1_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            b = new Binding("Delay2LowLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcDelay2_ScrlBr.SetBinding(Primitives.ScrollBar.MinimumProperty, b);
            b = new Binding("Delay2HighLimit");
            b.Source = pc_control.PC_DATA;
            b.Mode = BindingMode.TwoWay;
            this.pcDelay2_ScrlBr.SetBinding(Primitives.ScrollBar.MaximumProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY2");
            this.PCD2TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcDelay2_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);


            // The four limit boxes get text bindings only, with no sliders.
            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY_HI");
            this.PCDhigh.SetBinding(TextBox.TextProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY_LO");
            this.PCDlow.SetBinding(TextBox.TextProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("WINDOW_HI");
            this.PCWhigh.SetBinding(TextBox.TextProperty, b);

            b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("WINDOW_LO");
            this.PCWlow.SetBinding(TextBox.TextProperty, b);

            // Each radio pair binds one flag twice: the first button to the flag itself, the
            // second through InverseBoolConverter, so exactly one of the two is checked for either
            // value.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT28_EXT_FREQ");
            this.ExtTrigRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT28_EXT_FREQ");
            b.Converter = new InverseBoolConverter();  // false is checked
            this.IntTrigRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            // The _Lock flag, inverted, disables both buttons of the pair while it is true.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();         
            b.Path = new PropertyPath("STAT28_EXT_FREQ_Lock");
            this.ExtTrigRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.IntTrigRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT28_EXT_GATE");
            this.ExtGateRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT28_EXT_GATE");
            b.Converter = new InverseBoolConverter(); // false is checked
            this.OFFGateRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT28_EXT_GATE_Lock");
            this.ExtGateRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.OFFGateRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // BooleanToVisibilityConverter maps true to Visible and false to Collapsed, replacing
            // the value InitializeScreen set for the label.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            b.Path = new PropertyPath("STAT28_EXT_GATE");
            this.GateWarningLabel.SetBinding(TextBlock.VisibilityProperty, b);

            // Pulse tracking pair: ExtPEC follows STAT38_PULSE_TRACK, IntPEC its inverse.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_PULSE_TRACK");
            this.ExtPECRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_PULSE_TRACK");
            b.Converter = new InverseBoolConverter();  // false is checked
            this.IntPECRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT38_PULSE_TRACK_Lock");
            this.ExtPECRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.IntPECRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // Duty control pair: here the internal button follows the flag and the external button
            // the inverse.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_DTY_CTRL");
            this.IntDutyControlRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_DTY_CTRL");
            b.Converter = new InverseBoolConverter();  // false is checked
            this.ExtDutyControlRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT38_DTY_CTRL_Lock");
            this.IntDutyControlRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.ExtDutyControlRadioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // The duty time grid is visible only while STAT38_DTY_CTRL is true, that is while the
            // internal button is checked.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_DTY_CTRL");
            b.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            this.DutyControlTimeGrid.SetBinding(Grid.VisibilityProperty, b);

            // Only the ON button of the thermal gate pair is bound for IsChecked; the OFF button's
            // lock binding follows below.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_THERMAL_GATE");
            this.ThermalGateONradioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT38_THERMAL_GATE_Lock");
            // Each lock disables its own buttons; PulseKillGroup keeps the PWR_SW_ON binding set
            // above, which disables them all while main power is off.
            this.ThermalGateONradioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.ThermalGateOFFradioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // Digital FPS binds only its ON button, both for checked state and for the lock.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT28_FPS");
            this.DigitalFPSONradioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT28_FPS_Lock");
            this.DigitalFPSONradioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // FPK binds its ON button's checked state; its lock disables both the ON and OFF
            // buttons.
            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("STAT38_FPK");
            this.FPKONradioButton.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();
            b.Path = new PropertyPath("STAT38_FPK_Lock");
            this.FPKONradioButton.SetBinding(RadioButton.IsEnabledProperty, b);
            this.FPKOFFradioButton.SetBinding(RadioButton.IsEnabledProperty, b);

            // While a continuous burst runs, both mode buttons are disabled, so the mode cannot
            // change mid-burst.
            b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("Continuous_ON");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();  // false is checked
            this.single_RadBtn.SetBinding(RadioButton.IsEnabledProperty, b);
            this.cont_RadBtn.SetBinding(RadioButton.IsEnabledProperty, b);

            b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("Continuous_ON");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // The button's background follows Continuous_ON through BoolToCustomBG.
            b.Converter = new BoolToCustomBG();
            this.BurstButton.SetBinding(Button.BackgroundProperty, b);

            // Checking either mode button writes Single_Burst_Mode through these TwoWay bindings.
            // When they check a button at load, its Checked handler runs while init is still
            // false.
            b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("Single_Burst_Mode");
            b.Mode = BindingMode.TwoWay;
            this.single_RadBtn.SetBinding(RadioButton.IsCheckedProperty, b);

            b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("Single_Burst_Mode");
            b.Mode = BindingMode.TwoWay;
            b.Converter = new InverseBoolConverter();  // false is checked
            this.cont_RadBtn.SetBinding(RadioButton.IsCheckedProperty, b);
        }

       
        /// <summary>
        /// Thermal gate on is followed by FPK off and FPS off commands. Lowering init first means
        /// any other Checked handler that runs in the next 500 ms sends nothing.
        /// </summary>
        private void ThermalGateONradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_ThermalGate_ON();
                pulse_control.Pulse_FPK_OFF();
                pulse_control.Pulse_FPS_OFF();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// Thermal gate off also sends FPS off, but not FPK off.
        /// </summary>
        private void ThermalGateOFFradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_ThermalGate_OFF();
                pulse_control.Pulse_FPS_OFF();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// Digital FPS on is followed by thermal gate off and FPK off.
        /// </summary>
        private void DigitalFPSONradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_FPS_ON();
                pulse_control.Pulse_ThermalGate_OFF();
                pulse_control.Pulse_FPK_OFF();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// FPK on sends only its own command, with no change to thermal gate or FPS.
        /// </summary>
        private void FPKONradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_FPK_ON();
                this.delaytimer.Start();
            }
        }

        private void FPKOFFradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_FPK_OFF();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// The external button sends duty control off, because the internal button is the one bound
        /// to STAT38_DTY_CTRL being true.
        /// </summary>
        private void ExtDutyControlRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_DutyCtrl_OFF();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// The internal button sends duty control on.
        /// </summary>
        private void IntDutyControlRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_DutyCtrl_ON();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// The internal PEC button turns pulse tracking off; the external button below turns it on.
        /// </summary>
        private void IntPECRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Track_OFF();
                this.delaytimer.Start();
            }
        }

        private void ExtPECRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Track_ON();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// Gate off and gate on each send one command, under the same init gate.
        /// </summary>
        private void OFFGateRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Ext_Gate_OFF();
                this.delaytimer.Start();
            }
        }

        private void ExtGateRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Ext_Gate_ON();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// Internal trigger turns the external frequency off; external trigger below turns it on.
        /// </summary>
        private void IntTrigRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Ext_Freq_OFF();
                this.delaytimer.Start();
            }
        }

        private void ExtTrigRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.init)
            {
                this.init = false;
                pulse_control.Pulse_Ext_Freq_ON();
                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// One button serves three modes: single mode fires one burst; continuous mode starts a
        /// run, or stops it if one is running.
        /// </summary>
        private void BurstButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.single_RadBtn.IsChecked == true)
            {
                ushort j;
                // The pulse count is normalized through ushort, so text that fails to parse or
                // exceeds 65535 becomes "0", and that string is what Burst_Fire_Cycle receives.
                ushort.TryParse(CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst, out j);
                CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst = j + "";
                CMD_CTRL.BURST_Funtions.Burst_Fire_Cycle(CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst);
            }
            else if (this.cont_RadBtn.IsChecked == true)
            {
                // Starting: the table is uploaded first, then the pulse count is set, then
                // Continuous_ON is raised, which disables the mode buttons, and
                // MainWindow.Burst_Timer is started.
                if (!burst_control.Burst_Data.Continuous_ON)
                {
                    SetUpBurstTable();
                    ushort brf;
                    ushort.TryParse(burst_control.Burst_Data.Brf_Freq, out brf);
                    // Example: Brf_Freq "10" with a brfscalefactor of 3 gives "31". Brf_Freq text
                    // that fails to parse counts as 0 and gives "1".
                    burst_control.Burst_Data.No_Pulse_Per_Burst = (brf * burst_control.Burst_Data.brfscalefactor + 1) + "";
                    burst_control.Burst_Data.Continuous_ON = true;
                    MainWindow.Burst_Timer.Start();
                }
                else
                {
                    // Stopping clears the flag and stops the shared timer; no command is sent from
                    // here.
                    burst_control.Burst_Data.Continuous_ON = false;
                    MainWindow.Burst_Timer.Stop();
                }
            }
        }

        /// <summary>
        /// The labels and the text box's binding follow the mode however the button was checked:
        /// by a click, or through the Single_Burst_Mode binding at load or within delaytimer's
        /// 500 ms, when init is false.
        /// </summary>
        private void single_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden rather than Collapsed keeps each label's space, so the layout does not shift
            // between the two modes.
            brf_Lbl.Visibility = Visibility.Hidden;
            hz_Lbl.Visibility = Visibility.Hidden;
            pulsePerburst_Lbl.Visibility = Visibility.Visible;

            Binding b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("No_Pulse_Per_Burst");
            b.Mode = BindingMode.TwoWay;
            // One text box edits No_Pulse_Per_Burst in single mode and Brf_Freq in continuous
            // mode; SetBinding replaces whichever binding was there before.
            this.pulsePerBurstTextBox.SetBinding(TextBox.TextProperty, b);

            if (this.init)
            {
                this.init = false;

                // The mode flag and button caption are written only when init is true; otherwise
                // the TwoWay IsChecked binding has already set Single_Burst_Mode.
                this.burst_control.Burst_Data.Single_Burst_Mode = true;
                this.BurstButton.Content = "Fire Burst";

                this.delaytimer.Start();
            }
        }

        private void cont_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Continuous mode shows the BRF and Hz labels and hides the pulse-per-burst label.
            brf_Lbl.Visibility = Visibility.Visible;
            hz_Lbl.Visibility = Visibility.Visible;
            pulsePerburst_Lbl.Visibility = Visibility.Hidden;

            Binding b = new Binding();
            b.Source = burst_control.Burst_Data;
            b.Path = new PropertyPath("Brf_Freq");
            b.Mode = BindingMode.TwoWay;
            // The text box now edits Brf_Freq.
            this.pulsePerBurstTextBox.SetBinding(TextBox.TextProperty, b);

            if (this.init)
            {
                this.init = false;

                this.burst_control.Burst_Data.Single_Burst_Mode = false;
                this.BurstButton.Content = "Start Burst";
                ushort brf;
                ushort.TryParse(this.burst_control.Burst_Data.Brf_Freq, out brf);
                // Example: Brf_Freq "20" gives "61"; unparsable text counts as 0 and gives "1".
                this.burst_control.Burst_Data.No_Pulse_Per_Burst = (brf * 3 + 1) + "";
                double period;
                int lasttable_entry;
                // Stores the minimum period and the last used row, which SetUpBurstTable uses when
                // padding that row at burst start.
                calcBrfMax(out period, out lasttable_entry);
                this.burst_control.Burst_Data.Brf_Minimum_Period = period;
                this.burst_control.Burst_Data.Last_Table_Entry = lasttable_entry;

                this.delaytimer.Start();
            }
        }

        /// <summary>
        /// In single mode the entry must fit a ushort, and anything else becomes 0. In continuous
        /// mode the BRF is capped at calcBrfMax and the pulse count is derived from it.
        /// </summary>
        private void pulsePerBurstTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.single_RadBtn.IsChecked == true)
                {
                    ushort t;
                    ushort.TryParse(this.pulsePerBurstTextBox.Text, out t);
                    this.pulsePerBurstTextBox.Text = t + "";
                    this.burst_control.Burst_Data.No_Pulse_Per_Burst = this.pulsePerBurstTextBox.Text;
                }
                else if (this.cont_RadBtn.IsChecked == true)
                {
                    uint t;
                    uint.TryParse(this.pulsePerBurstTextBox.Text, out t);
                    double period;
                    int lasttable_entry;

                    // calcBrfMax reads the current table on each Return, so the cap always
                    // reflects the table as it stands.
                    uint maxBrf = calcBrfMax(out period, out lasttable_entry);
                    this.burst_control.Burst_Data.Brf_Minimum_Period = period;
                    this.burst_control.Burst_Data.Last_Table_Entry = lasttable_entry;

                    // Only the upper bound is enforced and 0 is allowed. Example: a table maximum
                    // of 2 Hz turns 5 into 2, and the pulse count becomes 2 * brfscalefactor + 1.
                    if (t > maxBrf)
                        t = maxBrf;
                    this.pulsePerBurstTextBox.Text = t + "";
                   
                    this.burst_control.Burst_Data.Brf_Freq = this.pulsePerBurstTextBox.Text;

                    this.burst_control.Burst_Data.No_Pulse_Per_Burst = (t * this.burst_control.Burst_Data.brfscalefactor + 1) + "";
                }
                // Moving focus to the page ends editing in the box.
                this.page.Focus();
            }

        }

        /// <summary>
        /// This function calculates the maximum burst repetition frequency based on the burst
        /// pulse sequence.
        /// </summary>
        /// <returns></returns>
        private uint calcBrfMax(out double period, out int lasttable_entry)
        {
            // Starts at the fixed 2 ms floor; each used row adds its loop time.
            double p = 2.0; //2 (ms) is the minimum for burst enable mode

            lasttable_entry = 0;

            // At most rows 0 through 19 are read. The first row whose column 0 rate is 0, or does
            // not parse, ends the table.
            for (int i = 0; i < 20; i++)
            {
                ushort repratePulseDelay;
                // Cells that fail to parse, or do not fit a ushort, read as 0.
                ushort.TryParse(burst_control.Burst_Data[i, 3], out repratePulseDelay);

                ushort repRate;
                ushort.TryParse(burst_control.Burst_Data[i, 0], out repRate);

                ushort preIncrementDelay;
                ushort.TryParse(burst_control.Burst_Data[i, 2], out preIncrementDelay);

                if (repRate == 0) // infinite repetition rate
                {
                    break;
                }

                // Records the last row with a nonzero rate. It stays 0 both when row 0 already
                // ends the table and when row 0 is the only used row.
                lasttable_entry = i;

                // determine the time it takes per loop - this is in milliseconds
                // the time is equal to number of pulses * repetition period + pre-pulse time
                p += ((1000 * repratePulseDelay) / repRate) + preIncrementDelay;
            }

            // Example: row 0 with rate 100, column 3 of 50 and column 2 of 5 gives 1000 * 50 / 100
            // = 500, plus 5, so p = 507 ms, period 0.507 s, 1 / 0.507 ≈ 1.97, rounded up to 2 Hz.
            // The division is integer, so 1000 * 7 / 3 adds 2333. An empty table gives 2 ms and
            // 500 Hz.
            period = p / 1000.0; // convert milliseconds to seconds

            // return the repetition frequency rounded to the next whole number (in Hz)
            return (uint)Math.Ceiling((1 / period));
        }

        private void SetUpBurstTable()
        {
            // The locals carry over between rows. Each TryParse that fails sets its out value to
            // 0, so bad text never keeps the previous row's number.
            uint repetitionRateNum = 0;
            ushort energyLevel = 0;
            ushort freqMultLev = 0;
            ushort repRatePulseDelay = 0;
            float pumpLevel = 0;
            int nonzeroentry = 0;

            // ========== Read the table from the screen
            for (int i = 0; i < burst_control.Burst_Data.Burst_Table.Count; i++)
            {
                // Each cell is parsed and written back as plain digits, so " 007" becomes "7" and
                // "abc" becomes "0".
                uint.TryParse(burst_control.Burst_Data[i, 0], out repetitionRateNum);
                burst_control.Burst_Data[i, 0] = repetitionRateNum + "";

                ushort.TryParse(burst_control.Burst_Data[i, 1], out energyLevel);
                burst_control.Burst_Data[i, 1] = energyLevel + "";

                ushort.TryParse(burst_control.Burst_Data[i, 2], out freqMultLev);
                // A used row never keeps 0 in column 2; it is raised to 1.
                if (repetitionRateNum != 0 && freqMultLev == 0)
                    freqMultLev = 1;

                burst_control.Burst_Data[i, 2] = freqMultLev + "";

                ushort.TryParse(burst_control.Burst_Data[i, 3], out repRatePulseDelay);
                burst_control.Burst_Data[i, 3] = repRatePulseDelay + "";

                float.TryParse(burst_control.Burst_Data[i, 4], out pumpLevel);

                // Column 4 is held within 0 through 100; 120 is stored as "100".
                if (pumpLevel > 100)
                    pumpLevel = 100;
                else if (pumpLevel < 0)
                    pumpLevel = 0;

                burst_control.Burst_Data[i, 4] = pumpLevel + "";

                // The first zero-rate row is normalized and then ends the loop without being sent;
                // rows after it are not read here.
                if (repetitionRateNum == 0)
                    break;

                // Index of the last row sent, reused below for padding and for clearing the rest.
                nonzeroentry = i;

                // Each used row is sent with its normalized text, its index as a decimal string.
                burst_control.Burst_Set_Entry_For_Table(
                    i + "",
                    burst_control.Burst_Data[i, 0],  // repetition rate
                    burst_control.Burst_Data[i, 1],  // pulse energy level
                    burst_control.Burst_Data[i, 2],  // frequency multiplication level
                    burst_control.Burst_Data[i, 3],  // repetition rate pulse delay
                    burst_control.Burst_Data[i, 4]);  // energy pump level
            }

            // Compute entry 2 delay
            ushort PreIncPulseDelay;
            // Reads column 2 of the last used row. If row 0 already had rate 0, nonzeroentry is 0,
            // and row 0 is the row read and sent below.
            ushort.TryParse(burst_control.Burst_Data[nonzeroentry, 2], out PreIncPulseDelay);

            // Pads the last used row, as sent, with the slack between the requested burst period
            // and the minimum period. Example: Brf_Period 0.100 s, Brf_Minimum_Period 0.017 s and
            // column 2 of 5 give (0.083 * 1000) + 5 = 88 ms. The cast to ushort drops any fraction.
            // The table keeps the entered value, so the next start pads it afresh.
            double xx = (burst_control.Burst_Data.Brf_Period - burst_control.Burst_Data.Brf_Minimum_Period) * 1000 + PreIncPulseDelay;
            PreIncPulseDelay = (ushort)xx;
            // Last_Table_Entry is refreshed from this pass so it matches the row just padded.
            burst_control.Burst_Data.Last_Table_Entry = nonzeroentry;

            // Sends the last used row again with the padded number in column 2's place, replacing
            // what the loop sent for it.
            burst_control.Burst_Set_Entry_For_Table(
                    nonzeroentry + "",
                    burst_control.Burst_Data[nonzeroentry, 0],  // repetition rate
                    burst_control.Burst_Data[nonzeroentry, 1],  // pulse energy level
                    PreIncPulseDelay + "",  // frequency multiplication level
                    burst_control.Burst_Data[nonzeroentry, 3],  // repetition rate pulse delay
                    burst_control.Burst_Data[nonzeroentry, 4]);  // energy pump level

            // Every row after the last used one, through row 19, is sent as all zeros, whatever
            // Burst_Table.Count is.
            for (int i = nonzeroentry + 1; i < 20; i++)
            {
                burst_control.Burst_Set_Entry_For_Table(
                    i + "",
                    "0",
                    "0",
                    "0",
                    "0",
                    "0");
            }
        }

        /// <summary>
        /// Clicking the grid background takes focus from any text box, so its LostFocus rebinds it.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.page.Focus();
        }

        /// <summary>
        /// Removing both bindings keeps polled values from replacing the typed text. init stays low
        /// until LostFocus restarts delaytimer.
        /// </summary>
        private void HFSyncThreshold_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.HFSyncThreshold, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.hfsync_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Rebinding loads the current EXT_SYNC_THRESH into both box and slider. init, lowered in
        /// GotFocus, keeps the slider's ValueChanged from sending unless delaytimer was already
        /// running when focus arrived.
        /// </summary>
        private void HFSyncThreshold_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("EXT_SYNC_THRESH");
            this.HFSyncThreshold.SetBinding(TextBox.TextProperty, b);
            this.hfsync_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        private void FirstPulseDelay_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void FirstPulseDelay_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Duty time has no slider, so only the text binding is removed.
        /// </summary>
        private void DutyControlTime_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.DutyControlTime, TextBox.TextProperty);
        }

        /// <summary>
        /// Restores the DUTY_CTRL_TIME binding and reopens the gate 500 ms later.
        /// </summary>
        private void DutyControlTime_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DUTY_CTRL_TIME");
            this.DutyControlTime.SetBinding(TextBox.TextProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes the ramp time box and slider bindings while typing.
        /// </summary>
        private void RampTime_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.RampTime, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.ramptime_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores RAMP_TIME on both box and slider, then starts the 500 ms pause.
        /// </summary>
        private void RampTime_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("RAMP_TIME");
            this.RampTime.SetBinding(TextBox.TextProperty, b);
            this.ramptime_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes box 1 and slider bindings while typing.
        /// </summary>
        private void PCW1TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PCW1TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.pcWin1_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Rebinds to WINDOW1 or QSW_OFFTIME by the same PC Settings test as BindData.
        /// </summary>
        private void PCW1TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;

            if (PulseSettings.GetBit("PC Settings"))
            {
                b.Source = pc_control.PC_DATA;
                b.Path = new PropertyPath("WINDOW1");
            }
            else
            {
                b.Source = pulse_control.PULSE_DATA;
                b.Path = new PropertyPath("QSW_OFFTIME");
            }
            this.PCW1TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcWin1_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes delay 1 box and slider bindings while typing.
        /// </summary>
        private void PCD1TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PCD1TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.pcDelay1_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores DELAY1 on box and slider, then starts the 500 ms pause.
        /// </summary>
        private void PCD1TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY1");
            this.PCD1TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcDelay1_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes window 2 box and slider bindings while typing.
        /// </summary>
        private void PCW2TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PCW2TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.pcWin2_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores WINDOW2 on box and slider, then starts the 500 ms pause.
        /// </summary>
        private void PCW2TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("WINDOW2");
            this.PCW2TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcWin2_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes delay 2 box and slider bindings while typing.
        /// </summary>
        private void PCD2TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PCD2TextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.pcDelay2_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores DELAY2 on box and slider, then starts the 500 ms pause.
        /// </summary>
        private void PCD2TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pc_control.PC_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("DELAY2");
            this.PCD2TextBox.SetBinding(TextBox.TextProperty, b);
            this.pcDelay2_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        private void pulsePerBurstTextBox_GotFocus(object sender, RoutedEventArgs e)
        {

        }

        private void pulsePerBurstTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// PRF has no slider, so only the text binding is removed.
        /// </summary>
        private void PRFBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PRFBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Restores INTERNAL_FREQ and starts the 500 ms pause.
        /// </summary>
        private void PRFBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pulse_control.PULSE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("INTERNAL_FREQ");
            this.PRFBox.SetBinding(TextBox.TextProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Removes the energy box and slider bindings while typing.
        /// </summary>
        private void PECTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindingOperations.ClearBinding(this.PECTextBox, TextBox.TextProperty);
            BindingOperations.ClearBinding(this.pec_ScrlBr, Primitives.ScrollBar.ValueProperty);
        }

        /// <summary>
        /// Restores PULSE_ENERGY on both from PE_DATA, then starts the 500 ms pause.
        /// </summary>
        private void PECTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding b = new Binding();
            b.Source = pe_control.PE_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("PULSE_ENERGY");
            this.PECTextBox.SetBinding(TextBox.TextProperty, b);
            this.pec_ScrlBr.SetBinding(Primitives.ScrollBar.ValueProperty, b);

            delaytimer.Start();
        }

        /// <summary>
        /// Skipped while init is low or the box has focus, so slider changes made by bindings at
        /// load, after a command or during typing start no send. Otherwise the box shows one
        /// decimal and the 2 s timer restarts; slider 42.46 shows and later sends "42.5".
        /// </summary>
        private void pec_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.init && !this.PECTextBox.IsFocused)
            {
                pecScrlBr_Timer.Stop();
                pecScrlBr_Timer.Start();
                this.PECTextBox.Text = string.Format("{0:0.0}", this.pec_ScrlBr.Value);
            }
        }



        /// <summary>
        /// Delay 1 is shown as a whole number; slider 120.6 shows and later sends "121".
        /// </summary>
        private void pcDelay1_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.init && !this.PCD1TextBox.IsFocused)
            {
                pcDelay1ScrlBr_Timer.Stop();
                pcDelay1ScrlBr_Timer.Start();
                this.PCD1TextBox.Text = string.Format("{0:0}", this.pcDelay1_ScrlBr.Value);
            }
        }


        
        /// <summary>
        /// Delay 2 is shown as a whole number under the same gate.
        /// </summary>
        private void pcDelay2_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init && !this.PCD2TextBox.IsFocused)
            {
                this.pcDelay2ScrlBr_Timer.Stop();
                this.pcDelay2ScrlBr_Timer.Start();
                this.PCD2TextBox.Text = string.Format("{0:0}", this.pcDelay2_ScrlBr.Value);
            }
        }

        /// <summary>
        /// The threshold is shown with two decimals, matching the key handler's rounding.
        /// </summary>
        private void hfsync_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init && !this.HFSyncThreshold.IsFocused)
            {
                this.hfsyncScrlBr_Timer.Stop();
                this.hfsyncScrlBr_Timer.Start();
                this.HFSyncThreshold.Text = string.Format("{0:0.00}", this.hfsync_ScrlBr.Value);
            }
        }

        /// <summary>
        /// Ramp time is shown with one decimal.
        /// </summary>
        private void ramptime_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init && !this.RampTime.IsFocused)
            {
                this.rampTimeScrlBr_Timer.Stop();
                this.rampTimeScrlBr_Timer.Start();
                this.RampTime.Text = string.Format("{0:0.0}", this.ramptime_ScrlBr.Value);
            }
        }

        /// <summary>
        /// The text is set before the timer restarts; the tick reads it 2 s later either way.
        /// </summary>
        private void pcWin1_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init && !this.PCW1TextBox.IsFocused)
            {
                this.PCW1TextBox.Text = string.Format("{0:0}", this.pcWin1_ScrlBr.Value);
                pcWin1ScrlBr_Timer.Stop();
                pcWin1ScrlBr_Timer.Start();
            }
        }

        /// <summary>
        /// Window 2 is shown as a whole number; the tick sends that text 2 s after the last move.
        /// </summary>
        private void pcWin2_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (init && !this.PCW2TextBox.IsFocused)
            {
                this.PCW2TextBox.Text = string.Format("{0:0}", this.pcWin2_ScrlBr.Value);
                this.pcWin2ScrlBr_Timer.Stop();
                this.pcWin2ScrlBr_Timer.Start();
            }
        }
    }
}
