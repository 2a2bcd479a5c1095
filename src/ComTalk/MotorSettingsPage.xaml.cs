/*
 * Code-behind for a WPF page that drives laser motors two ways: wavelength buttons (IR, green,
 * blue, home) and a manual move to a typed step index for a chosen motor. Once loaded, the page
 * polls every 500 ms until the beam-separation and PA motors are both enabled and home-enabled. It
 * then starts a 2 s refresh that reads motor status and indices and highlights the wavelength the
 * motors match. A wavelength button runs a timer chain: move, wait for motion to stop, home, wait
 * again, then a final settle check. Shared flags (initial_move, calibrating_wavelength) and
 * wait_counter carry state between timers and pause the highlighting while that chain runs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using Common;
using System.Windows.Threading;
using LaserGUI817.Converters;

namespace ComTalk {
    /// <summary>
    /// Interaction logic for MotorSettingsPage.xaml
    /// </summary>
    public partial class MotorSettingsPage : Page {

        /// <summary>
        /// Motor helpers are read once from the shared CMD_CTRL controller when the page is
        /// constructed, so the page and the rest of the program act on the same motor objects.
        /// </summary>
        XMotorFunctions x_motor = CMD_CTRL.X_MotorFunctions;
        YMotorFunctions y_motor = CMD_CTRL.Y_MotorFunctions;
        PhaseMatchMotorFunctions phase_motor = CMD_CTRL.PhaseMotorFunctions;
        PAMotorFunctions pa_motor = CMD_CTRL.PaMotorFunctions;
        BeamSepMotorFunctions beam_motor = CMD_CTRL.BeamMotorFunctions;
        MotorFunctions Mtr_general = CMD_CTRL.MtrFunctions;
        CrystalMotorFunctions crystal_motor = CMD_CTRL.CrysMotorFunctions;

        /// <summary>
        /// All timers run on the UI thread, so their ticks can touch controls directly; the
        /// constructor sets their intervals.
        /// </summary>
        DispatcherTimer check_calibration, refresh_timer, movement_timer, homing_timer;
        /// <summary>
        /// The page-wide hide is Collapsed, which takes the element out of layout, unlike the
        /// Hidden used in InitializeScreen.
        /// </summary>
        Visibility show = Visibility.Visible, hide = Visibility.Collapsed;
        /// <summary>
        /// initial_move is true only between a wavelength move and its homing step;
        /// calibrating_wavelength is true for the whole sequence and stops refresh_timer_Tick from
        /// updating the highlights.
        /// </summary>
        bool initial_move, calibrating_wavelength;
        /// <summary>
        /// Counts skipped ticks before a timer first checks motor movement; homing_timer_Tick and
        /// movement_timer_Tick share it.
        /// </summary>
        int wait_counter;

        DispatcherTimer selectErr_timer, manualMtrMv_timer;
        int blink_counter;
        
        /// <summary>
        /// Labels that selectErr_timer is flashing; it is emptied when the flash ends.
        /// </summary>
        List<Label> blinkLbl_list;

        private enum Tuning {
            IR,
            Green,
            Blue,
            Home,
        }
        /// <summary>
        /// The wavelength last requested through TuneToPosition, read back when movement_timer
        /// hands over to HomeMotors.
        /// </summary>
        Tuning tuningPosition;

        /// <summary>
        /// Order is phase match, beam separation, X, Y, PA; the drop-down handler reads this list
        /// to rebuild the enabled-motor names.
        /// </summary>
        public List<MotorData> Motors;

        List<string> sesam_hrs_list, prism_hrs_list;

        public MotorSettingsPage() {            
            InitializeComponent();
            // InitializeScreen must run after InitializeComponent because it sets the visibility
            // of controls that InitializeComponent creates.
            InitializeScreen();
            Motors = new List<MotorData>();
            Motors.Add(phase_motor.PHASE_DATA.Phase_Match_Motor);
            Motors.Add(beam_motor.Beam_Sep_Data.Beam_Sep_Motor);
            Motors.Add(x_motor.X_DATA);
            Motors.Add(y_motor.Y_DATA);
            Motors.Add(pa_motor.PA_DATA);
            check_calibration = new DispatcherTimer();
            check_calibration.Interval = new TimeSpan(0, 0, 0, 0, 500);            
            check_calibration.Tick += new EventHandler(check_calibration_Tick);

            refresh_timer = new DispatcherTimer();
            refresh_timer.Interval = new TimeSpan(0, 0, 2);
            refresh_timer.Tick += new EventHandler(refresh_timer_Tick);

            movement_timer = new DispatcherTimer();
            movement_timer.Interval = new TimeSpan(0, 0, 3);
            movement_timer.Tick += new EventHandler(movement_timer_Tick);
            
            manualMtrMv_timer = new DispatcherTimer();
            manualMtrMv_timer.Interval = new TimeSpan(0, 0, 1);
            manualMtrMv_timer.Tick += new EventHandler(manualMtrMv_timer_Tick);

            homing_timer = new DispatcherTimer();
            homing_timer.Interval = new TimeSpan(0, 0, 3);
            homing_timer.Tick += new EventHandler(homing_timer_Tick);
            
            selectErr_timer = new DispatcherTimer();
            selectErr_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            selectErr_timer.Tick += new EventHandler(selectErr_timer_Tick);

            SelectMotorComboBox.ItemsSource = MotorLister.EnabledMotorList;
            
            blinkLbl_list = new List<Label>();

            sesam_hrs_list = new List<string>();
            prism_hrs_list = new List<string>();
            // Builds the SESAM labels P01 to P36; {0:00} pads to two digits, so i = 0 gives "P01"
            // and i = 35 gives "P36".
            for (int i = 0; i < 36; i++) {
                sesam_hrs_list.Add("P" + string.Format("{0:00}", i + 1));
            }
            // The prism list holds P01 to P10, so the two-way bound Prism_Hrs_Index is shown as
            // list position 0 to 9.
            for (int i = 0; i < 10; i++) {
                prism_hrs_list.Add("P" + string.Format("{0:00}", i + 1));
            }
            SESAMIndexComboBox.ItemsSource = sesam_hrs_list;
            PrismIndexComboBox.ItemsSource = prism_hrs_list;
            // Lets the page take focus, so the key and mouse handlers can pull focus off the index
            // text box.
            page.Focusable = true;
            BindData();
        }

        /// <summary>
        /// Reads SelectedIndex 0 to 4 in the order of the Motors list. If the chosen motor reports
        /// Movement, the moving label is toggled on each tick, so it blinks once a second;
        /// otherwise it is hidden. Any other index, including -1 with nothing chosen, hides the
        /// label.
        /// </summary>
        void manualMtrMv_timer_Tick(object sender, EventArgs e) {
            if (SelectMotorComboBox.SelectedIndex == 0) {
                if (phase_motor.PHASE_DATA.Phase_Match_Motor.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    MoveButton.IsEnabled = true;
                } else {
                    moving_Lbl.Visibility = hide;
                    MoveButton.IsEnabled = true;
                }
            } else if (SelectMotorComboBox.SelectedIndex == 1) {
                if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    MoveButton.IsEnabled = true;
                } else {
                    moving_Lbl.Visibility = hide;
                    MoveButton.IsEnabled = true;
                }
            } else if (SelectMotorComboBox.SelectedIndex == 2) {
                if (x_motor.X_DATA.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    MoveButton.IsEnabled = true;
                } else {
                    moving_Lbl.Visibility = hide;
                    MoveButton.IsEnabled = true;
                }
            } else if (SelectMotorComboBox.SelectedIndex == 3) {
                if (y_motor.Y_DATA.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    MoveButton.IsEnabled = true;
                } else {
                    moving_Lbl.Visibility = hide;
                    MoveButton.IsEnabled = false;
                }
            } else if (SelectMotorComboBox.SelectedIndex == 4) {
                if (pa_motor.PA_DATA.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    MoveButton.IsEnabled = false;
                } else {
                    moving_Lbl.Visibility = hide;
                    MoveButton.IsEnabled = true;
                }
            } else {
                moving_Lbl.Visibility = hide;
                MoveButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Ties both control grids to the power switch: when PWR_SW_ON is false they are disabled.
        /// The bindings set up here follow property changes in the data objects from then on.
        /// </summary>
        private void BindData() {
            Binding b = new Binding();
            b.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            b.Path = new PropertyPath("PWR_SW_ON");
            MultiWavelengthGrid.SetBinding(Grid.IsEnabledProperty, b);
            MoveMotorsGrid.SetBinding(Grid.IsEnabledProperty, b);

            b = new Binding();
            b.Source = beam_motor.Beam_Sep_Data;
            b.Path = new PropertyPath("Prism_Hrs_Index");
            b.Mode = BindingMode.TwoWay;
            // Two-way, so choosing an entry writes its list position back to Prism_Hrs_Index, and
            // a change in the data moves the selection.
            PrismIndexComboBox.SetBinding(ComboBox.SelectedIndexProperty, b);

            b = new Binding();
            b.Source = beam_motor.Beam_Sep_Data;
            b.Path = new PropertyPath("Prism_Hrs_At_Index");
            b.Mode = BindingMode.OneWay;
            prismIndexHrs_Lbl.SetBinding(Label.ContentProperty, b);

            b = new Binding();
            b.Source = crystal_motor.CRYS_DATA;
            b.Path = new PropertyPath("Sesam_Hrs_Index");
            b.Mode = BindingMode.TwoWay;
            SESAMIndexComboBox.SetBinding(ComboBox.SelectedIndexProperty, b);

            b = new Binding();
            b.Source = crystal_motor.CRYS_DATA;
            b.Path = new PropertyPath("Sesam_Hrs_At_Index");
            b.Mode = BindingMode.OneWay;
            sesamIndexHrs_Lbl.SetBinding(Label.ContentProperty, b);

            b = new Binding("Movement");
            b.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            // IsEnabled follows the beam motor's Movement flag through InverseBoolConverter, not
            // the flag directly.
            b.Converter = new InverseBoolConverter();
            multi_Grid1.SetBinding(Grid.IsEnabledProperty, b);

            b = new Binding("Movement");
            b.Source = pa_motor.PA_DATA;
            b.Converter = new InverseBoolConverter();
            MultiWavelengthGroup.SetBinding(GroupBox.IsEnabledProperty, b);

        }

        /// <summary>
        /// Flashes every label in blinkLbl_list between black and red. The first four 500 ms ticks
        /// each flip the colour, an even count that ends on the starting colour. The fifth tick
        /// forces black, resets the counter, stops the timer and clears the list, so the next error
        /// starts fresh.
        /// </summary>
        private void selectErr_timer_Tick(object sender, EventArgs e) {
            if (blink_counter < 4) {
                blink_counter++;
                foreach (Label lb in blinkLbl_list) {
                    lb.Foreground = (lb.Foreground == Brushes.Black ? Brushes.Red : Brushes.Black);
                }
            } else {
                foreach (Label lb in blinkLbl_list) {
                    lb.Foreground = Brushes.Black;
                }
                blink_counter = 0;
                selectErr_timer.Stop();
                blinkLbl_list.Clear();
            }
        }

        /// <summary>
        /// Second stage of a wavelength change, also used alone by the Home button. The first ticks
        /// only count up wait_counter (two ticks, about 6 s from 0), giving the motors time to
        /// report motion. After that it blinks the home label while either motor moves. Once both
        /// stop, it hands over to movement_timer for the final settle check and sets progress to 2.
        /// </summary>
        void homing_timer_Tick(object sender, System.EventArgs e) {
            if (wait_counter < 2) {
                wait_counter++;
            } else {
                if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement || pa_motor.PA_DATA.Movement) {
                    home_Lbl.Visibility = (home_Lbl.Visibility == hide ? show : hide);
                    waveselect_Prgrs.Visibility = show;
                } else {
                    // Reset so movement_timer waits its own two ticks.
                    wait_counter = 0;
                    home_Lbl.Visibility = hide;
                    homing_timer.Stop();
                    movement_timer.Start();
                    waveselect_Prgrs.Value = 2;
                }
            }
        }

        /// <summary>
        /// Waits two ticks like homing_timer_Tick, then blinks the moving label while the beam or
        /// PA motor moves. When both stop after the first move (initial_move true), it resets the
        /// counter and starts homing via HomeMotors with progress 1. On the later pass it clears
        /// calibrating_wavelength and hides the progress bar; wait_counter is left as is on that
        /// path.
        /// </summary>
        void movement_timer_Tick(object sender, System.EventArgs e) {
            if (wait_counter < 2) {
                wait_counter++;
            } else {
                if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement || pa_motor.PA_DATA.Movement) {
                    moving_Lbl.Visibility = (moving_Lbl.Visibility == hide ? show : hide);
                    waveselect_Prgrs.Visibility = show;
                } else {
                    moving_Lbl.Visibility = hide;
                    movement_timer.Stop();
                    // initial_move is read before it is cleared below, so calibrating_wavelength
                    // stays true through the homing step.
                    if (!initial_move) {
                        calibrating_wavelength = false;
                    }
                    if (initial_move) {
                        wait_counter = 0;
                        HomeMotors(tuningPosition);
                        initial_move = false;
                        waveselect_Prgrs.Value = 1;
                    } else {
                        waveselect_Prgrs.Visibility = hide;
                    }
                }
            }
        }

        /// <summary>
        /// Runs every 2 s once calibration is confirmed, and only while power is on. It polls
        /// movement status and all five motor indices, then, unless a wavelength sequence is
        /// running, shows one border and disables the button for the wavelength the motors match.
        /// IR is tested first and depends only on the PA index; green and blue need the beam motor
        /// at X0 or X1 with the PA index equal to POW_DATA[0, 0]. The comparisons use whatever
        /// types these members expose.
        /// </summary>
        void refresh_timer_Tick(object sender, System.EventArgs e) {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON) {
                Mtr_general.Mtr_Get_MovementStatus();
                x_motor.Mtr_Get_Stepper_Index_X_Motor();
                y_motor.Mtr_Get_Stepper_Index_Y_Motor();
                beam_motor.Mtr_Get_Stepper_Index_Beam();
                pa_motor.Mtr_Get_Stepper_Index_PA();
                phase_motor.Mtr_Get_Stepper_Index_PM();
                if (!calibrating_wavelength) {
                    if (pa_motor.PA_DATA.MotorIndex == CMD_CTRL.POWER_Functions.POW_DATA.Rowoffset) {//ir
                        ir_Border.Visibility = show;
                        green_Border.Visibility = hide;
                        blue_Border.Visibility = hide;
                        IRButton.IsEnabled = false;
                        GreenButton.IsEnabled = true;
                        BlueButton.IsEnabled = true;
                    } else if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex == beam_motor.Beam_Sep_Data.X0 &&
                        pa_motor.PA_DATA.MotorIndex == CMD_CTRL.POWER_Functions.POW_DATA[0, 0]) {//green
                        ir_Border.Visibility = hide;
                        green_Border.Visibility = show;
                        blue_Border.Visibility = hide;
                        IRButton.IsEnabled = true;
                        GreenButton.IsEnabled = false;
                        BlueButton.IsEnabled = true;
                    } else if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex == beam_motor.Beam_Sep_Data.X1 &&
                        pa_motor.PA_DATA.MotorIndex == CMD_CTRL.POWER_Functions.POW_DATA[0, 0]) {//blue
                        ir_Border.Visibility = hide;
                        green_Border.Visibility = hide;
                        blue_Border.Visibility = show;
                        IRButton.IsEnabled = true;
                        GreenButton.IsEnabled = true;
                        BlueButton.IsEnabled = false;
                    } else {
                        //other position
                        ir_Border.Visibility = hide;
                        green_Border.Visibility = hide;
                        blue_Border.Visibility = hide;
                        IRButton.IsEnabled = true;
                        GreenButton.IsEnabled = true;
                        BlueButton.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Polls every 500 ms and does nothing while power is off. Once both motors pass
        /// MotorsCalibrated, it stops itself, hides the warning and starts refresh_timer. Until
        /// then the calibration label blinks. SetCurrentValue changes IsEnabled without replacing
        /// the PWR_SW_ON binding made in BindData.
        /// </summary>
        void check_calibration_Tick(object sender, System.EventArgs e) {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON) {
                if (MotorsCalibrated()) {
                    check_calibration.Stop();
                    calibration_Lbl.Visibility = hide;
                    MultiWavelengthGrid.SetCurrentValue(Grid.IsEnabledProperty, true);
                    refresh_timer.Start();
                } else {
                    MultiWavelengthGrid.SetCurrentValue(Grid.IsEnabledProperty, false);
                    calibration_Lbl.Visibility = (calibration_Lbl.Visibility == hide ? show : hide);
                }
            }
        }

        /// <summary>
        /// Local show/hide shadow the fields; Hidden here keeps each grid's layout space when its
        /// status bit is off. Each grid's visibility comes from a named bit in the GUI motor status
        /// word.
        /// </summary>
        private void InitializeScreen() {
            Visibility show = Visibility.Visible;
            Visibility hide = Visibility.Hidden;
            global::Common.StatusWord sw = DataLister.GuiMotorStatusWord;
            MultiWavelengthGrid.Visibility = (sw.GetBit("Multi-Wavelength") ? show : hide);
            MoveMotorsGrid.Visibility = (sw.GetBit("Motor Access") ? show : hide);
            MotorIndexGrid.Visibility = (sw.GetBit("Indexing Information") ? show : hide);
            SESAMIndexGrid.Visibility = (sw.GetBit("SESAM Index") ? show : hide);
            SHGIndexGrid.Visibility = (sw.GetBit("SHG Index") ? show : hide);
            THGIndexGrid.Visibility = (sw.GetBit("THG Index") ? show : hide);
            PrismIndexGrid.Visibility = (sw.GetBit("Prism Index") ? show : hide);
        }

        /// <summary>
        /// check_calibration restarts on every load; refresh_timer is started only by its tick.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e) {
            check_calibration.Start();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e) {
            check_calibration.Stop();
        }

        private void IRButton_Click(object sender, RoutedEventArgs e) {
            TuneToPosition(Tuning.IR);
            // Progress 0 marks the first stage; the timers later advance it to 1 and 2.
            waveselect_Prgrs.Value = 0;
        }

        private void GreenButton_Click(object sender, RoutedEventArgs e) {
            TuneToPosition(Tuning.Green);
            waveselect_Prgrs.Value = 0;
        }

        private void BlueButton_Click(object sender, RoutedEventArgs e) {
            TuneToPosition(Tuning.Blue);
            waveselect_Prgrs.Value = 0;
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e) {
            TuneToPosition(Tuning.Home);
            waveselect_Prgrs.Value = 0;
        }

        /// <summary>
        /// Only the beam-separation and PA motors gate the wavelength controls; X, Y and phase
        /// motors are not checked.
        /// </summary>
        private bool MotorsCalibrated() {
            return CheckMotorCalibration(beam_motor.Beam_Sep_Data.Beam_Sep_Motor) &&
                CheckMotorCalibration(pa_motor.PA_DATA);
        }

        /// <summary>
        /// Calibrated means both Enabled and Home_Enabled are set on the motor data.
        /// </summary>
        private bool CheckMotorCalibration(MotorData motor) {
            if ((motor.Enabled) && (motor.Home_Enabled)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Starts a wavelength sequence: sets the flags, sends the move commands, and starts the
        /// timer that watches them. IR sets only the PA table index "0.0"; green and blue move the
        /// beam motor to position 0 or 1 and set PA to "1.0". Home sends both home commands and
        /// goes straight to homing_timer with initial_move false, so the sequence ends after one
        /// homing wait and the settle check.
        /// </summary>
        private void TuneToPosition(Tuning tune) {
            calibrating_wavelength = true;
            initial_move = false;
            tuningPosition = tune;
            switch (tune) {
                case Tuning.IR:
                    pa_motor.Mtr_Set_PA_To_Table_Index_Value("0.0");
                    initial_move = true;
                    movement_timer.Start();
                    break;
                case Tuning.Green:
                    beam_motor.Mtr_Move_Beam_To_Position(0);
                    pa_motor.Mtr_Set_PA_To_Table_Index_Value("1.0");
                    initial_move = true;
                    movement_timer.Start();
                    break;
                case Tuning.Blue:
                    beam_motor.Mtr_Move_Beam_To_Position(1);
                    pa_motor.Mtr_Set_PA_To_Table_Index_Value("1.0");
                    initial_move = true;
                    movement_timer.Start();
                    break;
                case Tuning.Home:
                    beam_motor.Mtr_Set_Beam_To_Home();
                    pa_motor.Mtr_Set_PA_To_Home();
                    homing_timer.Start();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called from movement_timer_Tick after the first move. IR homes the PA motor and green
        /// homes the beam motor; any other value sends no command. In every case homing_timer is
        /// started, so the chain still goes on to the settle check.
        /// </summary>
        private void HomeMotors(Tuning tune) {
            calibrating_wavelength = true;
            initial_move = false;
            switch (tune) {
                case Tuning.IR:
                    pa_motor.Mtr_Set_PA_To_Home();
                    homing_timer.Start();
                    break;
                case Tuning.Green:
                    beam_motor.Mtr_Set_Beam_To_Home();
                    break;
                default:
                    break;
            }
            homing_timer.Start();
        }

        /// <summary>
        /// On Enter, normalises the text to a valid 0 to 65535 step index ("007" becomes "7"); text
        /// that is not a number or is out of range becomes "ERROR". Focus then moves to the page so
        /// the box stops editing.
        /// </summary>
        private void IndexPositionBox_KeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                ushort pos;
                if (ushort.TryParse(IndexPositionBox.Text, out pos)) {
                    IndexPositionBox.Text = "" + pos;
                } else {
                    IndexPositionBox.Text = "ERROR";
                }

                page.Focus();
            }
        }

        /// <summary>
        /// Turns the typed absolute index into a relative move. The motor's current MotorIndex
        /// string is parsed; if that fails, cur is 0. Example: cur 120, target 200 gives 80 steps
        /// clockwise; target 50 gives 70 steps counter-clockwise. Equal values send a
        /// counter-clockwise move of 0 steps. The selected item is matched by name against
        /// motornamelist, so the order of the enabled list does not matter here.
        /// </summary>
        private void MoveButton_Click(object sender, RoutedEventArgs e) {
            ushort pos;
            if (ushort.TryParse(IndexPositionBox.Text, out pos)) {
                IndexPositionBox.Text = "" + pos;
                ushort cur;
                
                if (Convert.ToString(SelectMotorComboBox.SelectedItem) == MotorLister.motornamelist[0]) {
                    ushort.TryParse(phase_motor.PHASE_DATA.Phase_Match_Motor.MotorIndex, out cur);
                    int steps = Math.Abs(pos - cur);
                    if (cur < pos) {
                        phase_motor.Mtr_Move_PM_Motor_CW("" + steps);
                    } else {
                        phase_motor.Mtr_Move_PM_Motor_CCW("" + steps);
                    }
                } else if (Convert.ToString(SelectMotorComboBox.SelectedItem) == MotorLister.motornamelist[1]) {
                    ushort.TryParse(beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex, out cur);
                    int steps = Math.Abs(pos - cur);
                    if (cur < pos) {
                        beam_motor.Mtr_Move_Beam_Motor_CW("" + steps);
                    } else {
                        beam_motor.Mtr_Move_Beam_Motor_CCW("" + steps);
                    }
                } else if (Convert.ToString(SelectMotorComboBox.SelectedItem) == MotorLister.motornamelist[2]) {
                    ushort.TryParse(x_motor.X_DATA.MotorIndex, out cur);
                    int steps = Math.Abs(pos - cur);
                    if (cur < pos) {
                        x_motor.Mtr_Move_X_Motor_CW("" + steps);
                    } else {
                        x_motor.Mtr_Move_X_Motor_CCW("" + steps);
                    }
                } else if (Convert.ToString(SelectMotorComboBox.SelectedItem) == MotorLister.motornamelist[3]) {
                    ushort.TryParse(y_motor.Y_DATA.MotorIndex, out cur);
                    int steps = Math.Abs(pos - cur);
                    if (cur < pos) {
                        y_motor.Mtr_Move_Y_Motor_CW("" + steps);
                    } else {
                        y_motor.Mtr_Move_Y_Motor_CCW("" + steps);
                    }
                } else if (Convert.ToString(SelectMotorComboBox.SelectedItem) == MotorLister.motornamelist[4]) {
                    ushort.TryParse(pa_motor.PA_DATA.MotorIndex, out cur);
                    int steps = Math.Abs(pos - cur);
                    if (cur < pos) {
                        pa_motor.Mtr_Move_PA_Motor_CW("" + steps);
                    } else {
                        pa_motor.Mtr_Move_PA_Motor_CCW("" + steps);
                    }
                } else {
                    // No known motor is selected, so the "select motor" label flashes red through
                    // selectErr_timer.
                    blinkLbl_list.Add(selMt_Lbl);
                    selectErr_timer.Start();
                }
            } else {
                IndexPositionBox.Text = "ERROR";
            }
        }

        /// <summary>
        /// Rebuilds the shared enabled-motor list from Motors each time the drop-down opens, so
        /// motors enabled since the last opening appear. The label shows a red warning when the
        /// combo box has no items.
        /// </summary>
        private void SelectMotorComboBox_DropDownOpened(object sender, EventArgs e) {
            MotorLister.EnabledMotorList.Clear();
            foreach (MotorData motor in Motors) {
                if (motor.Enabled) {
                    MotorLister.EnabledMotorList.Add(motor.Name);
                }
            }
            if (!SelectMotorComboBox.HasItems) {
                selMt_Lbl.Content = "No Motors Enabled";
                selMt_Lbl.Foreground = Brushes.Red;
            } else {
                selMt_Lbl.Content = "Select Motor";
                selMt_Lbl.Foreground = Brushes.Black;

            }
        }

        /// <summary>
        /// Clicking the background takes focus away from the index text box.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            page.Focus();
        }
    }
}
