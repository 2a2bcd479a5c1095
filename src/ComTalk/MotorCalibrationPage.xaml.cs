/*
 * Sets up a WPF page for calibrating motors. It collects each motor's data object from the shared
 * controller into an observable collection shown in a grid, and fills the per-motor combo boxes
 * with channel, board, current and microstep choices. The three generic motor tabs appear only
 * when the firmware version string compares at or above "1.4A", or in super-user mode. The
 * constructor creates four 500 ms or 4 s dispatcher timers. The delay timer sets the loaded flag
 * once, and the error timer flashes the queued labels red and black.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using LaserGUI817.DataModels;
using LaserGUI817.ControlClasses;

namespace ComTalk
{
    public partial class MotorCalibrationPage : Page
    {

        /// <summary>
        /// Every motor function group is read from the same static CMD_CTRL instance when the
        /// page's fields are initialised, before the constructor body runs.
        /// </summary>
        private _Controller controller = _Controller.CMD_CTRL;
        private _Controller.XMotorFunctions x_motor = _Controller.CMD_CTRL.X_MotorFunctions;
        private _Controller.YMotorFunctions y_motor = _Controller.CMD_CTRL.Y_MotorFunctions;
        private _Controller.PhaseMatchMotorFunctions phase_motor = _Controller.CMD_CTRL.PhaseMotorFunctions;
        private _Controller.PAMotorFunctions pa_motor = _Controller.CMD_CTRL.PaMotorFunctions;
        private _Controller.BeamSepMotorFunctions beam_motor = _Controller.CMD_CTRL.BeamMotorFunctions;
        private _Controller.MotorFunctions Mtr_general = _Controller.CMD_CTRL.MtrFunctions;
       
        private _Controller.Power_Functions pwr_functions = _Controller.CMD_CTRL.POWER_Functions;
        private _Controller.Gen1MtrFunctions gen1_motor = _Controller.CMD_CTRL.Gen1_MotorFunctions;
        private _Controller.Gen2MtrFunctions gen2_motor = _Controller.CMD_CTRL.Gen2_MotorFunctions;
        private _Controller.Gen3MtrFunctions gen3_motor = _Controller.CMD_CTRL.Gen3_MotorFunctions;

        /// <summary>
        /// Collapsed is used as the hidden value, so hidden tabs also give up their layout space.
        /// </summary>
        private Visibility show = System.Windows.Visibility.Visible;
        private Visibility hide = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Stays false until delaytimer ticks once, half a second after that timer is started.
        /// </summary>
        private bool pageloaded = false;
        /// <summary>
        /// Counts colour toggles in the current blink cycle and goes back to 0 when the cycle ends.
        /// </summary>
        private int blink_counter = 0;
        /// <summary>
        /// Null until setupMotorsLists runs, and replaced by a new collection on each call.
        /// </summary>
        public ObservableCollection<MotorData> Motors;
		/// <summary>
		/// Labels waiting to be flashed; the list is emptied when a blink cycle finishes.
		/// </summary>
		private List<Label> blinkLbl_list;

        private DispatcherTimer refresh_timer;
        private DispatcherTimer movement_timer;

        private DispatcherTimer selectErr_timer;
        private DispatcherTimer delaytimer;
        private bool GenMtrFirmware = false;

        public MotorCalibrationPage()
        {
            InitializeComponent();
           
            // At 500 ms per tick, a blink cycle of four toggles plus one closing tick lasts about
            // 2.5 seconds.
            selectErr_timer = new DispatcherTimer();
            selectErr_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            selectErr_timer.Tick += selectErr_timer_Tick;

            delaytimer = new DispatcherTimer();
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += delaytimer_Tick;

            blinkLbl_list = new List<Label>();

            refresh_timer = new DispatcherTimer();
            refresh_timer.Interval = new TimeSpan(0, 0, 4);
            refresh_timer.Tick += refresh_timer_Tick;

            movement_timer = new DispatcherTimer();
            movement_timer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            movement_timer.Tick += movement_timer_Tick;

            // Lets the page itself take keyboard focus.
            page.Focusable = true;

           
        }
        /// <summary>
        /// Grid rows follow the add order: phase match, beam separation, X, Y and PA, then generic
        /// motors 1 to 3 when they are enabled.
        /// </summary>
        private void setupMotorsLists(){
            //Setup Motor Lookup Grid
            Motors = new ObservableCollection<MotorData>();
            Motors.Add(phase_motor.PHASE_DATA.Phase_Match_Motor);
            Motors.Add(beam_motor.Beam_Sep_Data.Beam_Sep_Motor);
            Motors.Add(x_motor.X_DATA);
            Motors.Add(y_motor.Y_DATA);
            Motors.Add(pa_motor.PA_DATA);

            // This is a string comparison, not a numeric one. "1.4B" passes, but "1.10" fails
            // because '1' sorts before '4'. A null version sorts below any string, so it passes
            // only in super-user mode.
            if ( String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0 || DataLister.SuperUserMode )
            {
                GenMtrFirmware = true;
                Motors.Add(gen1_motor.Gen1_DATA);
                Motors.Add(gen2_motor.Gen2_DATA);
                Motors.Add(gen3_motor.Gen3_DATA);
            }
            else
            {
                GenMtrFirmware = false;
                genMtr1Tab.Visibility = hide;
                genMtr2Tab.Visibility = hide;
                genMtr3_Tab.Visibility = hide;
            }

            motorIndex_Grid.ItemsSource = Motors;


            // The wider name list goes with the generic motors, so the choices match the rows in
            // the grid.
            if (GenMtrFirmware)
            {
                SelectMotorComboBox.ItemsSource = MotorLister.motornamelist2;
            }
            else
            {
                SelectMotorComboBox.ItemsSource = MotorLister.motornamelist;
            }
            


            //ComboBox sources 
            bsChan_CmbBx.ItemsSource = MotorLister.channellist;
            pmChan_CmbBx.ItemsSource = MotorLister.channellist;
            xChan_CmbBx.ItemsSource = MotorLister.channellist;
            yChan_CmbBx.ItemsSource = MotorLister.channellist;
            paChan_CmbBx.ItemsSource = MotorLister.channellist;

            // When the generic motors are off, their combo boxes are left without items, because
            // their tabs were collapsed above.
            if (GenMtrFirmware)
            {
                genMtr1Chan_CmbBx.ItemsSource = MotorLister.channellist;
                genMtr2Chan_CmbBx.ItemsSource = MotorLister.channellist;
                genMtr3Chan_CmbBx.ItemsSource = MotorLister.channellist;
            }

            bsBoard_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            pmBoard_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            xBoard_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            yBoard_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            paBoard_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            if (GenMtrFirmware)
            {
                genMtr1BrdId_CmbBx.ItemsSource = MotorLister.boardchoicelist;
                genMtr2BrdId_CmbBx.ItemsSource = MotorLister.boardchoicelist;
                genMtr3BrdId_CmbBx.ItemsSource = MotorLister.boardchoicelist;
            }
            bsCurrent_CmbBx.ItemsSource = MotorLister.currentchoicelist;
            pmCurrent_CmbBx.ItemsSource = MotorLister.currentchoicelist;
            xCurrent_CmbBx.ItemsSource = MotorLister.currentchoicelist;
            yCurrent_CmbBx.ItemsSource = MotorLister.currentchoicelist;
            paCurrent_CmbBx.ItemsSource = MotorLister.currentchoicelist;

            if (GenMtrFirmware)
            {
                genMtr1Cur_CmbBx.ItemsSource = MotorLister.currentchoicelist;
                genMtr2Cur_CmbBx.ItemsSource = MotorLister.currentchoicelist;
                genMtr3Cur_CmbBx.ItemsSource = MotorLister.currentchoicelist;
            }

            bsMicro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
            pmMicro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
            xMicro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
            yMicro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
            paMicro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;

            if (GenMtrFirmware)
            {
                genMtr1Micro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
                genMtr2Micro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
                genMtr3Micro_CmbBx.ItemsSource = MotorLister.microstepchoicelist;
            }
        }
       
        #region Timer Ticks

        /// <summary>
        /// One-shot: stopping here means the flag is set only once per start.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            pageloaded = true;
            delaytimer.Stop();
        }

        private void selectErr_timer_Tick(object sender, EventArgs e)
        {
            // Starting from black, ticks 1 to 4 give red, black, red, black. Tick 5 takes the else
            // branch, so each cycle shows two red flashes.
            if (blink_counter < 4)
            {
                blink_counter++;
                foreach (Label lbl in blinkLbl_list)
                {
                    // Any foreground other than Brushes.Black turns red, so a label with a custom
                    // colour goes red first.
                    lbl.Foreground = lbl.Foreground == Brushes.Black ? Brushes.Red : Brushes.Black;
                }
            }
            else
            {
                // Forcing black ensures no label is left red, whatever colour it had when the
                // cycle ended.
                foreach (Label lbl in blinkLbl_list)
                {
                    lbl.Foreground = Brushes.Black;
                }
                blink_counter = 0;
                selectErr_timer.Stop();
                // Because the list is cleared, a later error must add its labels again before it
                // restarts the timer.
                blinkLbl_list.Clear();
            }
        }

        #endregion
    }
}
