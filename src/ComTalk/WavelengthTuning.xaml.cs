/*
 * Code-behind for a WPF page that tunes the laser wavelength, edits calibration values for the
 * beam-separation and phase-match motors, steps the beam motor and runs wavelength scans, all
 * through controller objects taken from CMD_CTRL. On load, the page reads settings from the GUI
 * overall status word and binds nearly every control to properties of the wavelength data and the
 * SHG auto-track data. It then starts a calibration-check timer and a 500 ms delay timer. The init
 * flag gates every toggle handler. It is false from load, and from each user toggle, until
 * delaytimer_Tick re-enables the check boxes and sets it again, so changes the code itself makes
 * to check boxes, radio buttons or the scroll bar send no commands. Scroll-bar tuning is debounced
 * by tune_timer. Beam-motor moves are followed by movement_timer, which polls until the motor
 * reports it has stopped.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using LaserGUI817.Converters;
using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;


namespace ComTalk
{
    public partial class WavelengthTuning : Page
    {
        /// <summary>
        /// These controller fields are read from CMD_CTRL once, when the page object is
        /// constructed.
        /// </summary>
        private LaserGUI817.ControlClasses._Controller.System_Functions sys_control = CMD_CTRL.SYS_Functions;
        //The overall status word on the gui side.
        private global::Common.StatusWord OverallSettings = DataLister.GuiOverallStatusWord;
        //Wavelength tuning object
        private WaveLenthTuningControl wave_control = CMD_CTRL.Wavelength_Control;
        ///SHG Auto tracking Object
        private SHGAutoTrackingControl autoTrack_control = CMD_CTRL.AutoTracking_Control;
        //Beam motor object
        private BeamSepMotorFunctions beam_motor = CMD_CTRL.BeamMotorFunctions;
        //The timer before changing wavelength
        private DispatcherTimer tune_timer;
        //Check the calibration to lock the Laser.
        DispatcherTimer caliCheckTimer;
        //Delay until some buttons are enabled to avoid lock up by possibly spamming the controls
        DispatcherTimer delaytimer;

        /// <summary>
        /// Started after each home or step command on the beam motor. It polls until the motor
        /// reports no movement; see movement_timer_Tick.
        /// </summary>
        DispatcherTimer movement_timer;

        /// <summary>
        /// Cached visibility values that the handlers use to show and hide elements.
        /// </summary>
        private Visibility show = Visibility.Visible;
        /// <summary>
        /// Collapsed, so a hidden element also gives up its layout space.
        /// </summary>
        private Visibility hide = Visibility.Collapsed;
        
        /// <summary>
        /// Counts calibration-check ticks that found the motor calibrated with HomeBWith1stRange
        /// set. Once it is above 2, the calibration info grid is hidden. It is reset to 0 on each
        /// page load.
        /// </summary>
        private int wait;
        /// <summary>
        /// Tick counter for movement_timer. The motor's movement flag is only read once this count
        /// has reached 3, and the counter is set back to 0 when the motor stops.
        /// </summary>
        private int manualwait2;
        /// <summary>
        /// Gate for the check box, radio button and scroll bar handlers. It is false during load
        /// and while settling after a toggle, and delaytimer_Tick sets it to true.
        /// </summary>
        private bool init;

        /// <summary>
        /// The three check boxes that are disabled together during each toggle and re-enabled
        /// together by delaytimer_Tick.
        /// </summary>
        private CheckBox[] activeCheckBox;
        //
        //Constructor
        public WavelengthTuning()
        {
            //Set the components of this object
            InitializeComponent();                                
            //Set the tuning timer interval            
            tune_timer = new DispatcherTimer();
            // Two-second debounce. tuneScrollBar_ValueChanged restarts this timer on every change,
            // so the tune is sent only after the bar has stayed still for 2 s.
            tune_timer.Interval = new TimeSpan(0, 0, 2);
            // The handler stops the timer on its first tick, so each Start gives exactly one tune
            // attempt.
            tune_timer.Tick += new EventHandler(tune_timer_Tick);
            //Set the calibration check
            caliCheckTimer = new DispatcherTimer();
            // Ticks once a second from page load onward; see caliCheckTimer_Tick for what each
            // tick does.
            caliCheckTimer.Interval = new TimeSpan(0, 0, 1);
            caliCheckTimer.Tick += new EventHandler(caliCheckTimer_Tick);
            //Init GUI delay timer.
            delaytimer = new DispatcherTimer();
            // 500 ms settle time after load or a toggle, before the check boxes are re-enabled and
            // init is set again.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);
            //Init movement timer.
            movement_timer = new DispatcherTimer();
            // Polling interval for the beam motor's index and movement status after a move
            // command.
            movement_timer.Interval = new TimeSpan(0, 0, 2);
            movement_timer.Tick += new EventHandler(movement_timer_Tick);
            //Initialize the list of check boxes that are opertative.
            activeCheckBox = new CheckBox[3];
            // The array is filled after InitializeComponent, because the named check boxes exist
            // only once the XAML has been loaded.
            activeCheckBox[0] = SHGtrackCheckBox;
            activeCheckBox[1] = MultipleTuningCheckBox;
            activeCheckBox[2] = RangeCheckBox;
            //Supply the wave control with the autotrack data.
            wave_control.WaveLength_Data.AutoTrackData = autoTrack_control.SHGAutoData;
            autoTrack_control.WaveControl = wave_control;
            // Lets the page take keyboard focus. Every Enter handler relies on this when it calls
            // page.Focus() to move focus away from the edited text box.
            page.Focusable = true;
        }



        /// <summary>
        /// Requests the beam-motor index and the movement status on each tick and shows the moving
        /// label. manualwait2 is post-incremented, so ticks where it held 0, 1 or 2 only poll. From
        /// the fourth tick, about 8 s after start, the motor's Movement flag is copied into
        /// MotorMoving. Once that flag is false, the counter is reset, the label is hidden and the
        /// timer stops. While the motor still reports movement, the timer keeps ticking.
        /// </summary>
        void movement_timer_Tick(object sender, EventArgs e)
        {
            beam_motor.Mtr_Get_Stepper_Index_Beam();
            CMD_CTRL.MtrFunctions.Mtr_Get_MovementStatus();

            moving_Lbl.Visibility = show;
            
            if (manualwait2++ >= 3)
            {
                wave_control.WaveLength_Data.MotorMoving = beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement;
                if (!beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement)
                {
                    manualwait2 = 0;
                    moving_Lbl.Visibility = hide;
                    movement_timer.Stop();
                }
            }
        }

        //
        //timer tick.    
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            // Each Start gives one tick. The tick re-enables the check boxes, restores the power
            // binding on MultipleTuningCheckBox, refreshes the page from the status word, and only
            // then sets init so the handlers act again. Null entries are skipped here.
            foreach (CheckBox box in activeCheckBox)
                if (box != null) box.IsEnabled = true;
            // Setting IsEnabled directly on a check box replaces its one-way IsEnabled binding
            // with a local value, so this inverse-power binding is rebuilt on every tick. After
            // it, MultipleTuningCheckBox is enabled only while PWR_SW_ON is false.
            Binding inversePower = new Binding("PWR_SW_ON");
            inversePower.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            inversePower.Converter = new InverseBoolConverter();
            MultipleTuningCheckBox.SetBinding(IsEnabledProperty, inversePower);
            // RefreshScreen runs while init is still false, so the IsChecked changes it makes do
            // not trigger the check box handlers.
            RefreshScreen();
            // Stopped before init is set, so this handler runs once per Start.
            delaytimer.Stop();
            init = true;
        }


        //
        //Reset screen each time page is visited. There were some glitches
        //that presented when you changed screens too fast without clicking
        //new states on the waveLengthTuning Page. 
        //
        private void InitializeScreen()
        {
            // Called on each page load, before Bind. RefreshScreen first sets the tune target from
            // the displayed wavelength, which the scroll bar uses below.
            RefreshScreen();
            //Set the new options
            wave_control.WaveLength_Data.In2ndRange = wave_control.WaveLength_Data.In2ndRange;
            // Copies the home-switch and enabled states of the beam-separation motor into the
            // wavelength data, and those of the phase-match motor into the SHG auto-track data.
            wave_control.WaveLength_Data.Cali_HomeSwitch = CMD_CTRL.BeamMotorFunctions.Beam_Sep_Data.Beam_Sep_Motor.Home_Enabled;
            wave_control.WaveLength_Data.Cali_Enabled = CMD_CTRL.BeamMotorFunctions.Beam_Sep_Data.Beam_Sep_Motor.Enabled;
            autoTrack_control.SHGAutoData.Cali_HomeSwitch = CMD_CTRL.PhaseMotorFunctions.PHASE_DATA.Phase_Match_Motor.Home_Enabled;
            autoTrack_control.SHGAutoData.Cali_Enabled = CMD_CTRL.PhaseMotorFunctions.PHASE_DATA.Phase_Match_Motor.Enabled;

            // If the conversion throws a null-reference or argument exception, the scroll bar
            // keeps its old value. init is false here, so moving the bar does not start
            // tune_timer.
            try
            {
                tuneScrollBar.Value = Convert.ToDouble(wave_control.WaveLength_Data.TuneWavelengthTo);
            }
            catch (NullReferenceException) { }
            catch (ArgumentException) { }

            
            // The check boxes stay disabled until delaytimer_Tick re-enables them 500 ms after
            // load, so they cannot be toggled while the bindings and state settle.
            foreach(CheckBox box in activeCheckBox)
                box.IsEnabled = false;
        }

        /// <summary>
        /// Copies settings from the GUI overall status word into the wavelength data and check
        /// boxes, then sets the tune target to the wavelength on display. The multiple-ranges bit
        /// is applied only when it is set; a cleared bit leaves MultipleTuningRanges as it was.
        /// Runs on load and on every delaytimer tick.
        /// </summary>
        private void RefreshScreen()
        {
            //most of these requests do not apply to the hardware.
            SettingsGrid.Visibility = (DataLister.AdvancedUserMode) ? show : hide;
            //Write the multiple tuning status word.
            if (OverallSettings.GetBit("Multiple Wavelength Ranges"))
            {
                // The IsChecked change on the next line reaches MultipleTuningCheckBox_Checked,
                // which returns at once because both callers of this method have init false.
                wave_control.WaveLength_Data.MultipleTuningRanges = true;
                MultipleTuningCheckBox.IsChecked = true;
            }

            //Write the autotracking status word.
            wave_control.WaveLength_Data.AutoTrackingEnabled = OverallSettings.GetBit("SHG AutoTracking");
            // Example: with the "SHG AutoTracking" bit set, AutoTrackingEnabled becomes true and
            // SHGtrackCheckBox is checked, and the Checked handler ignores it because init is
            // false.
            SHGtrackCheckBox.IsChecked = OverallSettings.GetBit("SHG AutoTracking");
            //Set the target wavelength to the displayed wavelength.
            if (!wave_control.WaveLength_Data.DisplayHarmonicWave)
                wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.Current_Wavelength;
            else
                wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.HarmonicDisplayedWL + "";
            // With the harmonic display on, the target is HarmonicDisplayedWL turned into a
            // string; otherwise it is Current_Wavelength. DisplayTargetWavelength mirrors the
            // target, so the target box shows the same text.
            wave_control.WaveLength_Data.DisplayTargetWavelength = wave_control.WaveLength_Data.TuneWavelengthTo;
        }


        /// <summary>
        /// Order matters. init is cleared first, so the IsChecked and scroll bar changes that
        /// InitializeScreen makes are ignored. The state is refreshed before Bind attaches the
        /// controls. delaytimer is started last and sets init again 500 ms later.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //Reset wait counter
            wait = 0;
            //Reset the boolean flag
            init = false;
            //Initialize the screen.
            InitializeScreen();
            //reset the wavelength control
            wave_control.EnableControls();
            //Enables the autotrack controls
            autoTrack_control.EnableControls();
            //Bind other items
            Bind();
            //start the calibration timer
            caliCheckTimer.Start();
            //Start the delay timer for GUI.
            delaytimer.Start();
        }
                
        //
        //Calibration checkLock.
        void caliCheckTimer_Tick(object sender, EventArgs e)
        {
            //Make the info visible
            caliInfo_Grid.Visibility = show;
            //Check if the laser is calibrated
            if (wave_control.WaveLength_Data.MotorCalibrated)
            {
                //Set the motor was calibrated.
                wave_control.WaveLength_Data.MotorCalibrated = true;
                // Once calibration is confirmed, HomeBWith1stRange decides what happens. If it is
                // true, wait grows by one each tick, so the info grid goes away on the third such
                // tick, when wait is 3. If it is false, homeSetError_Lbl flips between shown and
                // hidden every second, and wait does not grow.
                if (wave_control.WaveLength_Data.HomeBWith1stRange)
                    ++wait;
                else
                    homeSetError_Lbl.Visibility = (homeSetError_Lbl.Visibility == hide) ? show : hide;
            }
            //Once the calibration has been confirmed, hide the info and read the motors
            if (wait > 2)
            {
                //Shut down the caliInfo_Grid
                caliInfo_Grid.Visibility = hide;
                //Refresh the screen.
                if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
                {
                    //start the reads of the motor position and homing status.
                    CMD_CTRL.MtrFunctions.Mtr_Get_MovementStatus();
                    // Once wait is above 2, every later tick shows the info grid at its start and
                    // hides it again in the same tick. While the power switch is on, it also
                    // requests movement status and both stepper indexes, so these reads repeat
                    // every second.
                    CMD_CTRL.BeamMotorFunctions.Mtr_Get_Stepper_Index_Beam();
                    CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Stepper_Index_PM();
                }
            }
        }
        
        //
        //The wavelength tuning can now happen.
        void tune_timer_Tick(object sender, EventArgs e)
        {
            //Get the wavelength from the user
            if (!wave_control.TuneWavelengthTo(TargetWaveLength.Text))
                TargetWaveLength.Text = "ERROR";                                        
            //Stop the timer
            tune_timer.Stop();
        }
                
        //
        //Bind the items shown on screen  to the program.
        private void Bind()
        {
            // Each binding uses a new Binding object, because WPF does not allow a Binding to be
            // changed once it has been used; bindPower is just a reused variable. The controls in
            // this first group are enabled only while the power switch is on.
            Binding bindPower = new Binding("PWR_SW_ON");
            bindPower.Source = CMD_CTRL.SYS_Functions.SYS_DATA;

            //
            //Set the bindings for the buttons so they do not work if the power is turned off
            //
            CurrentWaveLengthEntry.SetBinding(IsEnabledProperty, bindPower);
            IndexOffset.SetBinding(IsEnabledProperty, bindPower);
            CurrentIndex.SetBinding(IsEnabledProperty, bindPower);
            ResetButton.SetBinding(IsEnabledProperty, bindPower);
            tuneScrollBar.SetBinding(IsEnabledProperty, bindPower);
            ScanCalFactor.SetBinding(IsEnabledProperty, bindPower);
            TargetWaveLength.SetBinding(IsEnabledProperty, bindPower);
            BS_movemotor_CCW.SetBinding(IsEnabledProperty, bindPower);
            BS_movemotor_CW.SetBinding(IsEnabledProperty, bindPower);
            BS_HomeTest.SetBinding(IsEnabledProperty, bindPower);
            
            SHGdisplayChkBxGrid.SetBinding(IsEnabledProperty, bindPower);

            // The calibration settings can be edited only while PWR_SW_ON is false, through the
            // inverse converter. MultipleTuningCheckBox gets the same rule, which delaytimer_Tick
            // rebuilds after each toggle.
            bindPower = new Binding("PWR_SW_ON");
            bindPower.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bindPower.Converter = new InverseBoolConverter();
            GratingCalFactor.SetBinding(IsEnabledProperty, bindPower);
            HomeIndexOffset.SetBinding(IsEnabledProperty, bindPower);
            HomeIndexPosition.SetBinding(IsEnabledProperty, bindPower);
            HomeWaveLength.SetBinding(IsEnabledProperty, bindPower);
            MinWaveLength.SetBinding(IsEnabledProperty, bindPower);
            MaxWaveLength.SetBinding(IsEnabledProperty, bindPower);
            Region2HomeWaveLength.SetBinding(IsEnabledProperty, bindPower);
            Region2MinWaveLength.SetBinding(IsEnabledProperty, bindPower);
            Region2MaxWaveLength.SetBinding(IsEnabledProperty, bindPower);            
            MultipleTuningCheckBox.SetBinding(IsEnabledProperty, bindPower);

            //item visibility bindings
            bindPower = new Binding("MultipleTuningRanges");
            // The region 2 fields are shown only while MultipleTuningRanges is true;
            // BooleanToVisibilityConverter maps false to Collapsed.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            Region2Grid.SetBinding(VisibilityProperty, bindPower);
                                    
            //
            //Binding properties to the scroll bar
            //
            bindPower = new Binding("ScrollChangeAmount");
            // The scroll bar's small step, minimum and maximum all follow the wavelength data, so
            // the range the bar allows is TuningRangeMin to TuningRangeMax. shiftAmount_TxtBx
            // shows the same step value.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            tuneScrollBar.SetBinding(RangeBase.SmallChangeProperty, bindPower);
            //Connect the offset update text box to the scroll bar
            shiftAmount_TxtBx.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("TuningRangeMin");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            tuneScrollBar.SetBinding(RangeBase.MinimumProperty, bindPower);
            bindPower = new Binding("TuningRangeMax");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            tuneScrollBar.SetBinding(RangeBase.MaximumProperty, bindPower);
            
            //
            //Binding properties to textBlock
            //
            bindPower = new Binding("CurrentRange");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            CurrentRange.SetBinding(ContentProperty, bindPower);            
            
            //
            //Binding for the text boxes
            //
            bindPower = new Binding("ScanCalibrationFactor");
            // These text bindings are OneWay, so typed text is not written back to the data. Each
            // KeyDown handler sends the text to a setter on wave_control instead.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            ScanCalFactor.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("Current_Index");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            CurrentIndex.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("Current_Offset");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            IndexOffset.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("Current_Total_Index");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            TotalIndex.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("GratingFactor");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            GratingCalFactor.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("HomePosition");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            HomeIndexPosition.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("HomeOffset");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            HomeIndexOffset.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("Home_Total_Index");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            TotalHomeIndex.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("HomeA_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            HomeWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("A_Min_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            MinWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("A_Max_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            MaxWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("HomeB_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            Region2HomeWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("B_Min_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            Region2MinWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("B_Max_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            Region2MaxWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            

            //
            //Binding for labels
            //first moving, homing, unlocgstage lockstage.
            bindPower = new Binding("Homing");
            // The status labels and the lock and unlock grids appear only while their flags are
            // true. The unlock and lock buttons clear those flags to dismiss them.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            homing_Lbl.SetBinding(VisibilityProperty, bindPower);

            bindPower = new Binding("Tuning");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            tuning_Lbl.SetBinding(VisibilityProperty, bindPower);

            bindPower = new Binding("UnlockStage");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            unlockStageGrid.SetBinding(VisibilityProperty, bindPower);
            

            bindPower = new Binding("LockStage");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            lockStage_Grid.SetBinding(VisibilityProperty, bindPower);
                        
            //
            //Binding the on screen things.
            //
            bindPower = new Binding("Lock_Controls");
            // While Lock_Controls is true, the settings grid, the user grid and all scan inputs
            // are disabled.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new InverseBoolConverter();
            SettingsGrid.SetBinding(IsEnabledProperty, bindPower);
            UserViewGrid.SetBinding(IsEnabledProperty, bindPower);
            scanDelay_TxtBx.SetBinding(IsEnabledProperty, bindPower);
            scanRep_ScrlBr.SetBinding(IsEnabledProperty, bindPower);
            scanStartWL_TxtBx.SetBinding(IsEnabledProperty, bindPower);
            scanStep_TxtBx.SetBinding(IsEnabledProperty, bindPower);
            scanStop_TxtBx.SetBinding(IsEnabledProperty, bindPower);
            

            //
            //Controls the labels
            //
            bindPower = new Binding("Current_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            CurrentWavelengthDisplay.SetBinding(ContentProperty, bindPower);
            CurrentWaveLengthEntry.SetBinding(TextBox.TextProperty, bindPower);            
            bindPower = new Binding("DisplayTargetWavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            // The target box shows DisplayTargetWavelength, which the scroll bar handler rewrites
            // as the bar moves. tune_timer_Tick later reads the box's text to tune.
            TargetWaveLength.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("AfterTunedWavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;            
            lockWaveDisplay_Lbl.SetBinding(ContentProperty, bindPower);

            // lockWaveDisplay_Lbl is shown while LockWaveDisplay is true. CurrentWavelengthDisplay
            // is bound to the same flag through InverseBooleanToVisibility, so the unlock and lock
            // buttons switch between the two.
            bindPower = new Binding("LockWaveDisplay");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            lockWaveDisplay_Lbl.SetBinding(VisibilityProperty, bindPower);
            bindPower = new Binding("LockWaveDisplay");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new InverseBooleanToVisibility();
            CurrentWavelengthDisplay.SetBinding(VisibilityProperty, bindPower);
            
            
            //
            //
            bindPower = new Binding("MultipleTuningRanges");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            MultipleTuningCheckBox.SetBinding(CheckBox.IsCheckedProperty, bindPower);
            //
            bindPower = new Binding("MotorCalibrated");
            // noCalibratedLock_Grid, and everything in it, stays disabled until MotorCalibrated is
            // true.
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            noCalibratedLock_Grid.SetBinding(IsEnabledProperty, bindPower);
            //
            bindPower = new Binding("CalibrationInfo");
            bindPower.Source = wave_control.WaveLength_Data;
            caliInfo_Lbl.SetBinding(ContentProperty, bindPower);

            // The range check box follows In2ndRange one-way, so it shows the range that Set_Range
            // leaves in the data.
            bindPower = new Binding("In2ndRange");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            RangeCheckBox.SetBinding(CheckBox.IsCheckedProperty, bindPower);

            bindPower = new Binding("DisplayHarmonicWave");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            SHGDisplayCheckBox.SetBinding(CheckBox.IsCheckedProperty, bindPower);

            // The harmonic display check box can be used only while auto-tracking is on, and the
            // tracking check box mirrors AutoTrackingEnabled.
            bindPower = new Binding("AutoTrackingEnabled");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            SHGDisplayCheckBox.SetBinding(IsEnabledProperty, bindPower);
            SHGtrackCheckBox.SetBinding(CheckBox.IsCheckedProperty, bindPower);

            bindPower = new Binding("AutoTrackingEnabled");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            harmonicDisplay_Lbl.SetBinding(Label.VisibilityProperty, bindPower);
            harmonic_Lbl.SetBinding(Label.VisibilityProperty, bindPower);
            shgCalcIndexChange.SetBinding(Label.VisibilityProperty, bindPower);
            shgChgLbl.SetBinding(VisibilityProperty, bindPower);

            bindPower = new Binding("Current_Wavelength");
            // Reads the wavelength of the auto-track data through AutoTrackData, which the
            // constructor set to autoTrack_control.SHGAutoData.
            bindPower.Source = wave_control.WaveLength_Data.AutoTrackData;
            bindPower.Mode = BindingMode.OneWay;
            harmonicDisplay_Lbl.SetBinding(ContentProperty, bindPower);

            bindPower = new Binding("SHGEnableControls");
            bindPower.Source = wave_control.WaveLength_Data;            
            bindPower.Mode = BindingMode.OneWay;
            // shgOnCheck_Grid is enabled while SHGEnableControls is true. autoTrackError_Lbl is
            // bound to the same flag through the inverse visibility converter.
            shgOnCheck_Grid.SetBinding(IsEnabledProperty, bindPower);

            bindPower = new Binding("SHGEnableControls");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new InverseBooleanToVisibility();
            autoTrackError_Lbl.SetBinding(Label.VisibilityProperty, bindPower);

            //autoTrack crystal changing items
            bindPower = new Binding("LockStage");
            // The crystal-stage prompts follow the SHG auto-track data; the xtal buttons below
            // clear these flags.
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            xtalLock_Grid.SetBinding(UIElement.VisibilityProperty, bindPower);

            bindPower = new Binding("UnlockStage");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            xtalUnlockGrid.SetBinding(UIElement.VisibilityProperty, bindPower);

            bindPower = new Binding("ChangeCrystal");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            xchangeXtal_Grid.SetBinding(UIElement.VisibilityProperty, bindPower);

            bindPower = new Binding("TargetWavelengthXtal");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            targetXtal_Lbl.SetBinding(ContentProperty, bindPower);

            bindPower = new Binding("Tuning");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            harmonicTuning_Lbl.SetBinding(VisibilityProperty, bindPower);

            bindPower = new Binding("Homing");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            harmonicHoming_Lbl.SetBinding(VisibilityProperty, bindPower);

            bindPower = new Binding("CalcIndexChange");
            bindPower.Source = autoTrack_control.SHGAutoData;
            bindPower.Mode = BindingMode.OneWay;
            shgCalcIndexChange.SetBinding(ContentProperty, bindPower);

            bindPower = new Binding("CalcIndexChange");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            calcIndexChange_Lbl.SetBinding(ContentProperty, bindPower);

            //take into consideration Harmonic display.
            if (!wave_control.WaveLength_Data.DisplayHarmonicWave)
            {
                // Harmonic display off: the current wavelength and the range text come from
                // Current_Wavelength and TuningRange, and the tune target is reset to the current
                // wavelength. SHGDisplayCheckBox_Unchecked rebuilds the same bindings.
                bindPower = new Binding("Current_Wavelength");
                bindPower.Source = wave_control.WaveLength_Data;
                bindPower.Mode = BindingMode.OneWay;
                CurrentWavelengthDisplay.SetBinding(ContentProperty, bindPower);
                CurrentWaveLengthEntry.SetBinding(TextBox.TextProperty, bindPower);
                bindPower = new Binding("TuningRange");
                bindPower.Source = wave_control.WaveLength_Data;
                bindPower.Mode = BindingMode.OneWay;
                WaveLengthRangeTextBlock.SetBinding(TextBlock.TextProperty, bindPower);

                wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.Current_Wavelength;
            }
            else{
                // Harmonic display on: HarmonicDisplayedWL and SHGTuningRange are used instead,
                // matching SHGDisplayCheckBox_Checked.
                bindPower = new Binding("HarmonicDisplayedWL");
                bindPower.Source = wave_control.WaveLength_Data;
                bindPower.Mode = BindingMode.OneWay;
                CurrentWavelengthDisplay.SetBinding(ContentProperty, bindPower);
                CurrentWaveLengthEntry.SetBinding(TextBox.TextProperty, bindPower);
                bindPower = new Binding("SHGTuningRange");
                bindPower.Source = wave_control.WaveLength_Data;
                bindPower.Mode = BindingMode.OneWay;
                WaveLengthRangeTextBlock.SetBinding(TextBlock.TextProperty, bindPower);


                wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.HarmonicDisplayedWL + "";
            }

            bindPower = new Binding("ScanDelayTime");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanDelay_TxtBx.SetBinding(TextBox.TextProperty, bindPower);

            bindPower = new Binding("ScanStartWL");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanStartWL_TxtBx.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("ScanStopWL");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanStop_TxtBx.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("ScanStepSize");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanStep_TxtBx.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("ScanScanningHasStarted");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            // The scan button reads "Stop" while a scan runs and "Scan" otherwise. The binding
            // below enables it only while OkToScan is true.
            bindPower.Converter = new BoolToTextConverter("Stop", "Scan");
            scanning_Btn.SetBinding(ContentProperty, bindPower);
            bindPower = new Binding("ScanScanningHasStarted");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new BoolToCustomBG();
            scanning_Btn.SetBinding(Control.BackgroundProperty, bindPower);
            bindPower = new Binding("OkToScan");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanning_Btn.SetBinding(IsEnabledProperty, bindPower);
            bindPower = new Binding("MotorCalibrated");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            // Scan mode can be chosen only once the motor is calibrated. The binding below keeps
            // normal mode from being chosen while a scan is running.
            optModeScan_RadBtn.SetBinding(IsEnabledProperty, bindPower);

            bindPower = new Binding("ScanScanningHasStarted");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new InverseBoolConverter();
            opModeNorm_RadBtn.SetBinding(IsEnabledProperty, bindPower);

            bindPower = new Binding("RepeatScanAmount");
            bindPower.Source = wave_control.WaveLength_Data;
            // The only TwoWay binding on the page. Moving scanRep_ScrlBr writes RepeatScanAmount
            // directly, so that scroll bar needs no handler code.
            bindPower.Mode = BindingMode.TwoWay;
            scanRep_ScrlBr.SetBinding(RangeBase.ValueProperty, bindPower);
            bindPower = new Binding("RepeatScanCount");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            scanRepCount_Lbl.SetBinding(ContentProperty, bindPower);


            // Both radio buttons follow OpModeNormal, one directly and one inverted. User clicks
            // go through the Checked handlers, which are gated by init.
            bindPower = new Binding("OpModeNormal");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            opModeNorm_RadBtn.SetBinding(RadioButton.IsCheckedProperty, bindPower);
            bindPower = new Binding("OpModeNormal");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            bindPower.Converter = new InverseBoolConverter();
            optModeScan_RadBtn.SetBinding(RadioButton.IsCheckedProperty, bindPower);
        }

        //
        //Toggle on or off.
        private void MultipleTuningCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // All the toggle handlers share one pattern. Ignore the event while init is false,
            // clear init, disable the three check boxes, make the change, then start delaytimer,
            // which undoes the first two steps 500 ms later. A second toggle therefore cannot go
            // out before the first has settled.
            if (!init) return;                        
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;
            //send command
            wave_control.WaveLength_Data.MultipleTuningRanges = true;
            //Write to the overall status word and send.
            OverallSettings.SetBit("Multiple Wavelength Ranges", true);
            // The whole GUI overall status word is sent after the bit changes. RefreshScreen reads
            // this bit on every refresh.
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            //start delay.
            delaytimer.Start();
        }
    
        //
        //Turn off.
        private void MultipleTuningCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init) return;                        
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;
            //send command
            wave_control.WaveLength_Data.MultipleTuningRanges = false;
            // Turning off multiple ranges also calls Set_Range(false), the same call
            // RangeCheckBox_Unchecked makes.
            wave_control.Set_Range(false);
            //Write to the overall status word and send
            OverallSettings.SetBit("Multiple Wavelength Ranges", false);
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            //start delay
            delaytimer.Start();
        }

        //
        //Target wavelength.
        private void TargetWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter validates and tunes immediately, using TuneWavelengthTo, the same
            // call tune_timer_Tick makes. On success, init is cleared before the bar moves, so
            // tuneScrollBar_ValueChanged does not restart tune_timer. Example: typing 532.12345
            // stores "532.12345" as the target, moves the bar to 532.123 and shows "532.123".
            if (e.Key == Key.Return)
            {
                //Check if it can parse to a double.
                double val;
                // Text that is not a number sets the data's TuneWavelengthTo to "ERROR", not the
                // text box. A number that TuneWavelengthTo rejects puts "ERROR" in the box.
                if (double.TryParse(TargetWaveLength.Text, out val))
                {
                    //Check for validity
                    if (wave_control.TuneWavelengthTo(TargetWaveLength.Text)) {
                        init = false;
                        //Fire both commands.
                        wave_control.WaveLength_Data.TuneWavelengthTo = val + "";
                        tuneScrollBar.Value = Math.Round(val, 3);
                        wave_control.WaveLength_Data.DisplayTargetWavelength = Math.Round(val, 3) + "";                                            
                        //Start the timer so they can properly set themselves and lock.
                        delaytimer.Start();
                    }
                    else
                        TargetWaveLength.Text = "ERROR";
                }
                else wave_control.WaveLength_Data.TuneWavelengthTo = "ERROR";
                //Set focus on the settings grid.
                page.Focus();
            }
        }

        //
        //Reset
        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // The current wavelength is read before ResetWavelengthTuning, so it can be put back
            // as the tune target after the reset.
            double back = Convert.ToDouble(wave_control.WaveLength_Data.Current_Wavelength);
            //Set the wavlengthtuning to idle.
            wave_control.ResetWavelengthTuning();
            //Set the return wavelength
            wave_control.WaveLength_Data.TuneWavelengthTo = back + "";
        }

        //
        //Grating gain
        private void ScanCalFactor_KeyDown(object sender, KeyEventArgs e)
        {
            // The Enter handlers below share one form. The setter on wave_control takes the raw
            // text and returns false if it refuses it, in which case "ERROR" is written into the
            // box. Focus then moves to the page either way.
            if (e.Key == Key.Return)
            {
                if (!wave_control.Set_Scan_Factor(ScanCalFactor.Text))
                    ScanCalFactor.Text = "ERROR";
                //Set focus to the grid
                page.Focus();
            }
        }

        //
        //Current wavelength
        private void CurrentWaveLengthEntry_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Test to see if it parses right
                double val;
                // Out-of-range entries are clamped, not refused. The lower limit is
                // A_Min_Wavelength. The upper limit is B_Max_Wavelength when multiple ranges are
                // on, otherwise A_Max_Wavelength. A limit string that fails to parse counts as 0.
                // Example: with range 700 to 1000 and no second range, an entry of 1200 sends
                // "1000".
                if (double.TryParse(CurrentWaveLengthEntry.Text, out val))
                {
                    double min;
                    double.TryParse(wave_control.WaveLength_Data.A_Min_Wavelength, out min);
                    double max;
                    if (wave_control.WaveLength_Data.MultipleTuningRanges)
                        double.TryParse(wave_control.WaveLength_Data.B_Max_Wavelength, out max);
                    else
                        double.TryParse(wave_control.WaveLength_Data.A_Max_Wavelength, out max);

                    if(val < min) val = min;
                    else if(val > max) val = max;

                    if (!wave_control.Set_Current_Wavelength(val + "", true))
                        CurrentWaveLengthEntry.Text = "ERROR";
                }
                else CurrentWaveLengthEntry.Text = "ERROR";

                //Set focus to the grid
                page.Focus();
            }
        }

        //
        //Current Index
        private void CurrentIndex_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The index text goes to Set_Current_Index without being parsed here; any check is
                // done by the setter.
                if (!wave_control.Set_Current_Index(CurrentIndex.Text))
                    CurrentIndex.Text = "ERROR";
                //Set focus to theh grid
                page.Focus();
            }
        }

        //
        //Index offset.
        private void IndexOffset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_Current_Offset(IndexOffset.Text))
                    IndexOffset.Text = "ERROR";                
                //set focus to the grid
                page.Focus();
            }
        }
                
        //
        //Grating constant Factor.
        private void GratingCalFactor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The calibration boxes in this group can be edited only while the power switch is
                // off, through the inverse power binding set in Bind.
                if (!wave_control.Set_Grating_Factor(GratingCalFactor.Text))
                    GratingCalFactor.Text = "ERROR";
                
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Home Index
        private void HomeIndexPosition_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if(!wave_control.Set_Home_Position(HomeIndexPosition.Text))
                    HomeIndexPosition.Text = "ERROR"; 
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Home State Index.
        private void HomeIndexOffset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The home offset follows the same pattern as the home position above.
                if (!wave_control.Set_Home_Offset(HomeIndexOffset.Text))
                    HomeIndexOffset.Text = "ERROR";
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Home Wavelength
        private void HomeWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_HomeWavelength_A(HomeWaveLength.Text))
                    HomeWaveLength.Text = "ERROR";                
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Min wavelength
        private void MinWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_Min_Wavelength_A(MinWaveLength.Text))
                    MinWaveLength.Text = "ERROR";
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Max wavelength
        private void MaxWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_Max_Wavelength_A(MaxWaveLength.Text))
                    MaxWaveLength.Text = "ERROR";                
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Region2 Home Wavelength
        private void Region2HomeWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            // The region 2 boxes are visible only while multiple tuning ranges are on. These
            // handlers send the B-range values.
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_HomeWavelength_B(Region2HomeWaveLength.Text))
                    Region2HomeWaveLength.Text = "ERROR";
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Region2 Min Wavelength
        private void Region2MinWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_Min_Wavelength_B(Region2MinWaveLength.Text))
                    Region2MinWaveLength.Text = "ERROR";
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Region2 Max Wavelength
        private void Region2MaxWaveLength_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Allow to be RO, but need this boolean flag to make the check happen.
                if (!wave_control.Set_Max_Wavelength_B(Region2MaxWaveLength.Text))
                    Region2MaxWaveLength.Text = "ERROR";
                //set focus to the grid
                page.Focus();
            }
        }

        //
        //Region changer button
        private void unlock_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Dismisses the unlock prompt. Setting LockWaveDisplay shows the after-tuned
            // wavelength label in place of the live display.
            wave_control.WaveLength_Data.UnlockStage = false;
            wave_control.WaveLength_Data.LockWaveDisplay = true;
        }

        //Locking
        private void stageLocked_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Dismisses the lock prompt and brings back the live current-wavelength display.
            wave_control.WaveLength_Data.LockStage = false;
            wave_control.WaveLength_Data.LockWaveDisplay = false;
        }

        //Autotrack unlock
        private void xtalUnlock_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag collapses xtalUnlockGrid through its visibility binding.
            autoTrack_control.SHGAutoData.UnlockStage = false;
        }

        //Autotrack crystalChanged
        private void xchangeXtal_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag collapses xchangeXtal_Grid.
            autoTrack_control.SHGAutoData.ChangeCrystal = false;
        }

        //Autotrack Lock
        private void xtalLock_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag collapses xtalLock_Grid.
            autoTrack_control.SHGAutoData.LockStage = false;
        }
        
        //
        //Scroll down bar.
        private void tuneScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Debounce: each change restarts tune_timer, so only a value held for 2 s is tuned to.
            // The target box shows the bar value with three decimals, for example 532.1 shows
            // "532.100", and tune_timer_Tick reads that text.
            if (!init) return;
            //Kill the timer and reset it.
            tune_timer.Stop();
            tune_timer.Start();
            //Display the target wavelength.
            wave_control.WaveLength_Data.DisplayTargetWavelength = String.Format("{0:0.000}", tuneScrollBar.Value);
        }

        //
        //Scroll down amount
        private void shiftAmount_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Check for double
                double num;                
                // The step is clamped to 0.001 to 10 and rounded to three decimals: 0.0004 becomes
                // 0.001, 25 becomes 10, and 0.12345 becomes 0.123. Non-numeric text assigns
                // ScrollChangeAmount its own current value.
                if (Double.TryParse(shiftAmount_TxtBx.Text, out num)){
                    if (num < 0.001) num = 0.001;
                        else if (num > 10) num = 10;
                    wave_control.WaveLength_Data.ScrollChangeAmount = Math.Round(num,3);
                }
                else
                    wave_control.WaveLength_Data.ScrollChangeAmount = wave_control.WaveLength_Data.ScrollChangeAmount;
                //Switch focus.
                page.Focus();
            }
        }

        //
        //Region 2 check box
        private void RangeCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The range switch uses the same init and delay pattern, and RangeCheckBox follows
            // In2ndRange one-way.
            if (!init) return;
            init = false;
            //Command send.
            wave_control.Set_Range(true);
            //disable 3 checkboxes.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;

            delaytimer.Start();
        }

        //
        //Region 2 check box unchecked
        private void RangeCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;
            //Command send
            wave_control.Set_Range(false);
            //disable 3 checkboxes.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;

            delaytimer.Start();
        }

        //Auto tracking settings
        private void SHGmotorSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new auto-track settings page through this page's NavigationService.
            AutoTrackSettingsPage at = new AutoTrackSettingsPage();
            NavigationService.Navigate(at);
        }

        //Put on autotracking.
        private void SHGtrackCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // The status word bit is set before AutoTrackingEnabled. RefreshScreen copies the bit
            // into AutoTrackingEnabled again on the next delaytimer tick.
            if (!init) return;
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;
            //Write to the overall status word and send.
            OverallSettings.SetBit("SHG AutoTracking", true);
            //send command
            wave_control.WaveLength_Data.AutoTrackingEnabled = true;
            // The whole status word is sent, just as for the multiple-ranges toggle.
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            //start delay.
            delaytimer.Start();
        }

        //Put off autotracking
        private void SHGtrackCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;
            //Write to the overall status word and send.
            OverallSettings.SetBit("SHG AutoTracking", false);
            //send command
            wave_control.WaveLength_Data.AutoTrackingEnabled = false;
            // Turning tracking off also turns off the harmonic display. The harmonic display check
            // box is enabled only while tracking is on.
            wave_control.WaveLength_Data.DisplayHarmonicWave = false;
            sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            //start delay.
            delaytimer.Start();
        }        

        //
        //Turned on
        private void SHGDisplayCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Switching to the harmonic display rebinds the current-wavelength display and entry
            // to HarmonicDisplayedWL and the range text to SHGTuningRange. It then points the tune
            // target, scan start, scan stop and the scroll bar at the harmonic wavelength. init is
            // already false, so moving the bar does not start tune_timer.
            if (!init) return;
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;

            //set the boolean, the will set the wave bindings.
            wave_control.WaveLength_Data.DisplayHarmonicWave = true;
            
            //Bind other things.
            Binding bindPower = new Binding("HarmonicDisplayedWL");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            CurrentWavelengthDisplay.SetBinding(ContentProperty, bindPower);
            CurrentWaveLengthEntry.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("SHGTuningRange");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            WaveLengthRangeTextBlock.SetBinding(TextBlock.TextProperty, bindPower);

            //Default the displayed wavelength.
            wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.HarmonicDisplayedWL + "";
            //Set scan to the target wavelength
            wave_control.WaveLength_Data.ScanStartWL = wave_control.WaveLength_Data.HarmonicDisplayedWL;
            wave_control.WaveLength_Data.ScanStopWL = wave_control.WaveLength_Data.HarmonicDisplayedWL;
            tuneScrollBar.Value = Convert.ToDouble(wave_control.WaveLength_Data.TuneWavelengthTo);
            wave_control.WaveLength_Data.DisplayTargetWavelength = wave_control.WaveLength_Data.TuneWavelengthTo;

            delaytimer.Start();
        }

        //
        //Turned off
        private void SHGDisplayCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            // The reverse of the Checked handler. The displays go back to Current_Wavelength and
            // TuningRange, and scan start, scan stop and the bar are set from the current
            // wavelength converted to double.
            if (!init) return;
            init = false;
            //disable check boxes toggling.
            foreach (CheckBox box in activeCheckBox)
                box.IsEnabled = false;

            wave_control.WaveLength_Data.DisplayHarmonicWave = false;

            //Bind other things
            Binding bindPower = new Binding("Current_Wavelength");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            CurrentWavelengthDisplay.SetBinding(ContentProperty, bindPower);
            CurrentWaveLengthEntry.SetBinding(TextBox.TextProperty, bindPower);
            bindPower = new Binding("TuningRange");
            bindPower.Source = wave_control.WaveLength_Data;
            bindPower.Mode = BindingMode.OneWay;
            WaveLengthRangeTextBlock.SetBinding(TextBlock.TextProperty, bindPower);

            //Default the displayed wavelength.
            wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.Current_Wavelength;
            //Set scan to the target wavelength
            wave_control.WaveLength_Data.ScanStartWL = Convert.ToDouble(wave_control.WaveLength_Data.TuneWavelengthTo);
            wave_control.WaveLength_Data.ScanStopWL = Convert.ToDouble(wave_control.WaveLength_Data.TuneWavelengthTo);
            tuneScrollBar.Value = Convert.ToDouble(wave_control.WaveLength_Data.TuneWavelengthTo);
            wave_control.WaveLength_Data.DisplayTargetWavelength = wave_control.WaveLength_Data.TuneWavelengthTo;

            delaytimer.Start();
        }

        //
        //Setting beam motor to home.
        private void BS_HomeTest_Click(object sender, RoutedEventArgs e)
        {
            // MotorMoving is set before the home command. movement_timer clears it once the motor
            // reports it has stopped, from its fourth tick on.
            wave_control.WaveLength_Data.MotorMoving = true;
            beam_motor.Mtr_Set_Beam_To_Home();
            movement_timer.Start();
        }

        //
        //Moving clockwise
        private void BS_movemotor_CW_Click(object sender, RoutedEventArgs e)
        {
            ushort val;
            // Moves the beam motor clockwise by the entered step count. ushort.TryParse accepts
            // only 0 to 65535. A value of 0 is ignored with no message.
            if (ushort.TryParse(BS_Motor_MoveBy_TextBox.Text, out val))
            {
                ushort max = 65535;
                if (val >= 1)
                {
                    ushort cur = Convert.ToUInt16(beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex);
                    // The sum is computed as an int, so it cannot wrap. If it would pass 65535,
                    // the move is shortened to end at 65535: an index of 65000 with 1000 steps
                    // sends "535".
                    if ((val + cur) <= max)
                        beam_motor.Mtr_Move_Beam_Motor_CW(val + "");
                    else
                        beam_motor.Mtr_Move_Beam_Motor_CW((max - cur) + "");
                    wave_control.WaveLength_Data.MotorMoving = true;
                    movement_timer.Start();
                }
            }
            else BS_Motor_MoveBy_TextBox.Text = "ERROR";
        }

        //
        //Moving CCW
        private void BS_movemotor_CCW_Click(object sender, RoutedEventArgs e)
        {
            ushort val;
            if (ushort.TryParse(BS_Motor_MoveBy_TextBox.Text, out val))
            {                
                if (val >= 1)
                {
                    ushort cur = Convert.ToUInt16(beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex);
                    // The difference is an int and may be negative. A move that would leave the
                    // index at 1 or below is cut to cur - 1, so the index stops at 1. Index 50
                    // with 60 steps sends "49"; index 50 with 10 steps sends "10".
                    if ((cur - val) > 1)
                        beam_motor.Mtr_Move_Beam_Motor_CCW(val + "");
                    else
                        beam_motor.Mtr_Move_Beam_Motor_CCW((cur - 1) + "");

                    // As with the clockwise move, MotorMoving is set and polling starts until the
                    // motor reports it has stopped.
                    wave_control.WaveLength_Data.MotorMoving = true;
                    movement_timer.Start();
                }
            }
            else BS_Motor_MoveBy_TextBox.Text = "ERROR";
        }

        //
        //Set focus
        private void SettingsGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking empty space in the settings grid takes focus away from any text box.
            page.Focus();
        }

        //
        //Reset wavelength tuning
        private void resetSHG_Btn_Click(object sender, RoutedEventArgs e)
        {
            autoTrack_control.ResetWavelengthTuning();
        }

        //
        //Set new target
        private void shgTargetWL_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) {
                double val;
                if (Double.TryParse(shgTargetWL_TxtBx.Text, out val))
                {
                    // TargetWavelengthValid checks the value before the auto-track controller
                    // tunes to it. A parse failure or a rejected value puts "ERROR" in the box.
                    if (autoTrack_control.TargetWavelengthValid(val))
                        autoTrack_control.TuneWavelengthTo(val + "");
                    else
                        shgTargetWL_TxtBx.Text = "ERROR";
                }
                else shgTargetWL_TxtBx.Text = "ERROR";
                //Reset focus
                page.Focus();
            }
        }

        //
        //Toggle scan button.
        private void scanning_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the scanning flag; stopping only clears it. Starting calls TuneWavelengthTo
            // with the start text, the same call the tune timer uses. If that call refuses the
            // text, the flag is cleared again, so the button reads "Scan" once more.
            if (wave_control.WaveLength_Data.ScanScanningHasStarted)
                wave_control.WaveLength_Data.ScanScanningHasStarted = false;
             else
                wave_control.WaveLength_Data.ScanScanningHasStarted = true;

            if (wave_control.WaveLength_Data.ScanScanningHasStarted)
            {
                if (wave_control.TuneWavelengthTo(scanStartWL_TxtBx.Text))
                {
                    // init is cleared before the bar moves, so the change does not start
                    // tune_timer. The repeat count restarts at 0 for the new scan.
                    init = false;
                    //Fire both commands.
                    wave_control.WaveLength_Data.TuneWavelengthTo = wave_control.WaveLength_Data.ScanStartWL + "";
                    tuneScrollBar.Value = Math.Round(wave_control.WaveLength_Data.ScanStartWL, 3);
                    //Reset the repeat amount
                    wave_control.WaveLength_Data.RepeatScanCount = 0;
                    //Start the timer so they can properly set themselves and lock.
                    delaytimer.Start();
                }
                else
                    wave_control.WaveLength_Data.ScanScanningHasStarted = false;
            }
        }

        //
        //Scan start wavelength
        private void scanStartWL_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Check decimal
                double val;
                if (Double.TryParse(scanStartWL_TxtBx.Text, out val))
                {
                    // The start value is clamped into TuningRangeMin to TuningRangeMax; for
                    // example, with a range of 700 to 1000, an entry of 650 stores 700. Focus
                    // stays in the box when parsing fails.
                    if (val < wave_control.WaveLength_Data.TuningRangeMin) val = wave_control.WaveLength_Data.TuningRangeMin;
                        else if (val > wave_control.WaveLength_Data.TuningRangeMax) val = wave_control.WaveLength_Data.TuningRangeMax;
                    //Set the value if it passed the check
                    wave_control.WaveLength_Data.ScanStartWL = val;
                    //Reset focus
                    page.Focus();
                }
                else scanStartWL_TxtBx.Text = "Error";
            }
        }

        //
        //Stop WL key down
        private void scanStop_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //Check decimal
                double val;
                if (Double.TryParse(scanStop_TxtBx.Text, out val))
                {
                    // The stop value uses the same clamp to the scroll bar's tuning range as the
                    // start value.
                    if (val < wave_control.WaveLength_Data.TuningRangeMin) val = wave_control.WaveLength_Data.TuningRangeMin;
                        else if (val > wave_control.WaveLength_Data.TuningRangeMax) val = wave_control.WaveLength_Data.TuningRangeMax;
                    //Set the value if it passed the check
                    wave_control.WaveLength_Data.ScanStopWL = val;
                    //Reset focus
                    page.Focus();
                }
                else scanStop_TxtBx.Text = "Error";
            }
        }

        //
        //Step size.
        private void scanStep_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (Double.TryParse(scanStep_TxtBx.Text, out val))
                {
                    // The step is clamped to 0.003 to 10 and then rounded to three decimals: 0.001
                    // becomes 0.003, and 0.12345 becomes 0.123.
                    if (val < 0.003) val = 0.003;
                    else if (val > 10) val = 10;
                    val = Math.Round(val, 3);
                    //set the value
                    wave_control.WaveLength_Data.ScanStepSize = val;
                    //Reset focus
                    page.Focus();
                }
                else scanStep_TxtBx.Text = "Error";
            }
        }

        //
        //Scanning delay
        private void scanDelay_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //check if parsable
                ushort val;
                // ushort parsing refuses negative numbers and values above 65535. Accepted values
                // are capped at 10000, then stored and sent with SetScanningDelay.
                if (UInt16.TryParse(scanDelay_TxtBx.Text, out val))
                {
                    if (val > 10000) val = 10000;
                    wave_control.WaveLength_Data.ScanDelayTime = val;
                    wave_control.SetScanningDelay(val);
                }
                else scanDelay_TxtBx.Text = "Error";
                //Reset focus
                page.Focus();
            }
        }
                
        //
        //Amount of times to repeat.
        private void scanRep_ScrlBr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        
        //
        //Operating mode radio buttons
        private void opModeNorm_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            // Both radio handlers use the init gate and the delay timer. The one-way OpModeNormal
            // bindings keep the two buttons in step afterwards.
            if (!init) return;
            init = false;
            wave_control.WaveLength_Data.OpModeNormal = true;
            delaytimer.Start();
        }

        /// <summary>
        /// Selects scan mode; the scan itself is started from scanning_Btn.
        /// </summary>
        private void optModeScan_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;
            wave_control.WaveLength_Data.OpModeNormal = false;
            delaytimer.Start();
        }
    }
}
