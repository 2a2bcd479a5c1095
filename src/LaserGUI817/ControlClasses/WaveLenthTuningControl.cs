/*
 * Tunes a laser wavelength by turning requested wavelengths into stepper-motor index moves and
 * sending them to the beam-separation motor and power-table objects taken from CMD_CTRL.
 * TuneWavelengthTo checks the target against the tuning ranges and fills tuning_Q with stages. A
 * one-second DispatcherTimer runs the first queued stage only after the motors have been idle for
 * two ticks. When the queue is empty it writes the final wavelength, offset and range, unlocks the
 * controls and, if a scan is running, starts the scan-delay timer, which steps the next wavelength
 * through TuneWavelengthTo. Hidden TextBoxes bound one-way to device data turn each device
 * readback into a wavelength_data value through their TextChanged handlers. tuning_Q, wait and
 * wavelength_data.Lock_Controls are the shared state that keeps a new request from starting while
 * a sequence runs.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.DataModels;
using System;
using System.Windows;

namespace LaserGUI817.ControlClasses
{
    /// <summary>
    /// Only one instance exists: the constructor is private and the instance is reached through
    /// WaveLengthControl. All UI-facing state lives in the WaveLengthTuning_Data object exposed by
    /// WaveLength_Data.
    /// </summary>
    public class WaveLenthTuningControl
    {
        #region Fields

        /// <summary>
        /// Steps that tuning_timer_Tick takes from tuning_Q. Tune computes and moves an index
        /// change, Move moves by a raw step count, Home sends the motor home, and Unlock and Lock
        /// only raise stage flags, with Lock also sending the target range.
        /// </summary>
        private enum Stages
        {
            #region Enumerations

            Tune = 0,
            Home = 1,
            Unlock = 2,
            Lock = 3,
            Move = 4

            #endregion Enumerations
        }

        /// <summary>
        /// Taken from the static AutoTrackControl when the field is initialised. It is reset
        /// together with this class, and when auto-tracking is on it is given the base wavelength,
        /// which is the target divided by HarmonicFactor.
        /// </summary>
        private SHGAutoTrackingControl shgTrackControl = SHGAutoTrackingControl.AutoTrackControl;

        private BeamSepMotorFunctions beam_control;
        private MotorFunctions gen_mtr_control;
        private Power_Functions pwr_controls;

        private WaveLengthTuning_Data wavelength_data;
        /// <summary>
        /// Set when a repeated scan has been sent 5.0 below its start. The next scan-delay tick
        /// then tunes exactly to ScanStartWL instead of taking a step.
        /// </summary>
        private bool autoScanToStart;

        /// <summary>
        /// tuning_timer drives the stage queue once per second. scandelay_timer sets the pause
        /// between scan steps, and its interval comes from SetScanningDelay.
        /// </summary>
        private DispatcherTimer tuning_timer;
        private DispatcherTimer scandelay_timer;

        /// <summary>
        /// FIFO of pending stages. While it holds anything, TuneWavelengthTo ignores new requests,
        /// so a multi-stage range change can't be interleaved with another tune.
        /// </summary>
        private Queue<TuningStruct> tuning_Q;
        /// <summary>
        /// NConstant replaces the grating factor when that factor is zero after it is multiplied by
        /// 1000. NanoMeter turns nanometres into metres for the arcsine, and ConversionFactor
        /// scales the angle difference into index counts.
        /// </summary>
        private const double NConstant = 1.74e6;
        private const double NanoMeter = 1e-9;
        private const double ConversionFactor = 349000;

        /// <summary>
        /// These limits bound the values Set_Current_Index and Set_Home_Position accept, and they
        /// are passed as limits to Mtr_Move_Motor. IndexRange is their difference: 65000 - 1000 =
        /// 64000.
        /// </summary>
        private const int MaxMotorIndex = 65000;
        private const int MinMotorIndex = 1000;
        private const int IndexRange = 64000;

        /// <summary>
        /// These TextBoxes are never shown. Each is only a target for a one-way binding, so a
        /// change in the device value raises TextChanged and the handler copies it into
        /// wavelength_data.
        /// </summary>
        private TextBox currentWavelengthHigh_TxtBx;
        private TextBox currentWavelengthlow_TxtBx;
        private TextBox current_index_TxtBx;
        private TextBox current_offset_TxtBx;
        private TextBox a_minwavelengthHigh_TxtBx;
        private TextBox a_minwavelengthLow_TxtBx;
        private TextBox a_maxwavelengthHigh_TxtBx;
        private TextBox a_maxwavelengthLow_TxtBx;
        private TextBox b_minwavelengthHigh_TxtBx;
        private TextBox b_minwavelengthLow_TxtBx;
        private TextBox b_maxwavelengthLow_TxtBx;
        private TextBox b_maxwavelengthHigh_TxtBx;
        private TextBox homeAwavelengthHigh_TxtBx;
        private TextBox homeAwavelengthLow_TxtBx;
        private TextBox homeBwavelengthHigh_TxtBx;
        private TextBox homeBwavelengthLow_TxtBx;
        private TextBox homePosition_TxtBx;
        private TextBox homeOffset_TxtBx;
        private TextBox scanfactor_TxtBx;
        private TextBox gearfactor_TxtBx;
        private TextBox range_TxtBx;

        /// <summary>
        /// Immutable stage record. For Stages.Move, Wavelength holds a step count that is cast to
        /// int. Unlock, Lock and Home carry zeros that are never read.
        /// </summary>
        private struct TuningStruct
        {
            private Stages stage;
            private double wavelength;
            private double homewave;

            public TuningStruct(Stages stage, double wavelength, double homewave)
            {
                this.stage = stage;
                this.wavelength = wavelength;
                this.homewave = homewave;
            }

            public Stages Stage
            {
                get { return stage; }
            }

            public double Wavelength
            {
                get { return wavelength; }
            }

            public double HomeWavelength
            {
                get { return homewave; }
            }
        };

        /// <summary>
        /// Created on first access of WaveLengthControl and kept for the life of the program.
        /// </summary>
        private static WaveLenthTuningControl wave_control;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Returns the same object every time. Views bound to it see all changes that the tuning
        /// logic makes.
        /// </summary>
        public WaveLengthTuning_Data WaveLength_Data
        {
            get { return wavelength_data; }
        }

        #endregion Properties

        #region Other

        /// <summary>
        /// Empties the queue and stops tuning_timer, so no queued stage runs after the reset. It
        /// also clears the pending jump to the scan start.
        /// </summary>
        public void Reset()
        {
            wavelength_data.Reset();
            shgTrackControl.Reset();

            tuning_Q.Clear();
            tuning_timer.Stop();
            autoScanToStart = false;
        }

        /// <summary>
        /// Reads BeamMotorFunctions, MtrFunctions and POWER_Functions from CMD_CTRL, so these must
        /// exist before WaveLengthControl is first read. BindControls runs last, because its
        /// bindings raise TextChanged at once and the handlers use beam_control and
        /// wavelength_data.
        /// </summary>
        private WaveLenthTuningControl()
        {
            beam_control = CMD_CTRL.BeamMotorFunctions;
            gen_mtr_control = CMD_CTRL.MtrFunctions;
            pwr_controls = CMD_CTRL.POWER_Functions;
            wavelength_data = new WaveLengthTuning_Data();
            tuning_Q = new Queue<TuningStruct>();
            tuning_timer = new DispatcherTimer();
            // The one-second interval, together with the two-tick wait in the tick handler, gives
            // at least two seconds of idle motor before each stage.
            tuning_timer.Interval = new TimeSpan(0, 0, 1);
            tuning_timer.Tick += tuning_timer_Tick;

            scandelay_timer = new DispatcherTimer();
            // The interval starts at zero and stays there until SetScanningDelay is called.
            scandelay_timer.Interval = new TimeSpan(0, 0, 0, 0, 0);
            scandelay_timer.Tick += scandelay_timer_Tick;
            // Publishes the index limits so the data object can show them or check against them.
            wavelength_data.MinIndexAllowed = MinMotorIndex;
            wavelength_data.MaxIndexAllowed = MaxMotorIndex;

            // Each handler is attached before BindControls sets the binding, so the first value a
            // binding pushes is already copied into wavelength_data.
            currentWavelengthHigh_TxtBx = new TextBox();
            currentWavelengthHigh_TxtBx.TextChanged +=
                currentWavelengthHigh_TxtBx_TextChanged;

            currentWavelengthlow_TxtBx = new TextBox();
            currentWavelengthlow_TxtBx.TextChanged +=
                currentWavelengthlow_TxtBx_TextChanged;

            current_index_TxtBx = new TextBox();
            current_index_TxtBx.TextChanged +=
                current_index_TxtBx_TextChanged;

            current_offset_TxtBx = new TextBox();
            current_offset_TxtBx.TextChanged +=
                current_offset_TxtBx_TextChanged;

            a_minwavelengthHigh_TxtBx = new TextBox();
            a_minwavelengthHigh_TxtBx.TextChanged +=
                a_minwavelengthHigh_TxtBx_TextChanged;

            a_minwavelengthLow_TxtBx = new TextBox();
            a_minwavelengthLow_TxtBx.TextChanged +=
                a_minwavelengthLow_TxtBx_TextChanged;

            a_maxwavelengthHigh_TxtBx = new TextBox();
            a_maxwavelengthHigh_TxtBx.TextChanged +=
                a_maxwavelengthHigh_TxtBx_TextChanged;

            a_maxwavelengthLow_TxtBx = new TextBox();
            a_maxwavelengthLow_TxtBx.TextChanged +=
                a_maxwavelengthLow_TxtBx_TextChanged;

            b_minwavelengthHigh_TxtBx = new TextBox();
            b_minwavelengthHigh_TxtBx.TextChanged +=
                b_minwavelengthHigh_TxtBx_TextChanged;

            b_minwavelengthLow_TxtBx = new TextBox();
            b_minwavelengthLow_TxtBx.TextChanged +=
                b_minwavelengthLow_TxtBx_TextChanged;

            b_maxwavelengthHigh_TxtBx = new TextBox();
            b_maxwavelengthHigh_TxtBx.TextChanged +=
                b_maxwavelengthHigh_TxtBx_TextChanged;
            b_maxwavelengthLow_TxtBx = new TextBox();
            b_maxwavelengthLow_TxtBx.TextChanged +=
                b_maxwavelengthLow_TxtBx_TextChanged;

            homeAwavelengthHigh_TxtBx = new TextBox();
            homeAwavelengthHigh_TxtBx.TextChanged +=
                homeAwavelengthHigh_TxtBx_TextChanged;

            homeAwavelengthLow_TxtBx = new TextBox();
            homeAwavelengthLow_TxtBx.TextChanged +=
                homeAwavelengthLow_TxtBx_TextChanged;

            homeBwavelengthHigh_TxtBx = new TextBox();
            homeBwavelengthHigh_TxtBx.TextChanged +=
                homeBwavelengthHigh_TxtBx_TextChanged;

            homeBwavelengthLow_TxtBx = new TextBox();
            homeBwavelengthLow_TxtBx.TextChanged +=
                homeBwavelengthLow_TxtBx_TextChanged;

            homePosition_TxtBx = new TextBox();
            homePosition_TxtBx.TextChanged +=
                homePosition_TxtBx_TextChanged;

            homeOffset_TxtBx = new TextBox();
            homeOffset_TxtBx.TextChanged +=
                homeOffset_TxtBx_TextChanged;

            scanfactor_TxtBx = new TextBox();
            scanfactor_TxtBx.TextChanged += scanfactor_TxtBx_TextChanged;

            gearfactor_TxtBx = new TextBox();
            gearfactor_TxtBx.TextChanged +=
                gearfactor_TxtBx_TextChanged;

            range_TxtBx = new TextBox();
            range_TxtBx.TextChanged +=
                range_TxtBx_TextChanged;

            BindControls();
        }

        #region Scan Control Delay Timer

        /// <summary>
        /// Runs after a tune finishes while ScanScanningHasStarted is set. It makes one scan
        /// decision and then stops itself; the next tune's completion starts it again.
        /// </summary>
        private void scandelay_timer_Tick(object sender, EventArgs e)
        {
            // While a tune is still locking the controls, the timer keeps running and the decision
            // is retried on the next tick.
            if (wavelength_data.Lock_Controls) { return; }

            scandelay_timer.Stop();

            // The second half of a repeat: the previous step went 5.0 below the start, and this
            // one goes to the start itself.
            if (autoScanToStart)
            {
                autoScanToStart = false;
                TuneWavelengthTo(wavelength_data.ScanStartWL.ToString());
                return;
            }

            // The current value is taken in the same units the scan limits use: the harmonic value
            // when it is displayed, otherwise the fundamental. TuneWavelengthTo multiplies
            // displayed harmonic values back by HarmonicFactor.
            double currentWl;
            if (wavelength_data.DisplayHarmonicWave)
            {
                currentWl = wavelength_data.HarmonicDisplayedWL;
            }
            else
            {
                currentWl = Convert.ToDouble(wavelength_data.Current_Wavelength);

            }


            // Counts the decimal places of the step so that rounding removes drift before the
            // comparison. For a step of 0.1: (int)0.1 is 0, so ss becomes 1.0 and roundingVal
            // becomes 1; (int)1.0 % 10 is 1, so the loop ends. A step of 0.5 also gives 1, and a
            // step of 1 gives 0.
            double ss = wavelength_data.ScanStepSize;
            int roundingVal = 0;
            while (((int)ss) % 10 == 0)
            {
                ss *= 10.0;
                roundingVal++;
            }

            currentWl = Math.Round(currentWl, roundingVal);


            // Anything more than 0.003 from the stop counts as not there yet, and the scan moves
            // one step toward the stop in either direction. For example, current 500.0, stop 501.0
            // and step 0.1 tune to 500.1; if the stop is 499.0 they tune to 499.9.
            if (currentWl < wavelength_data.ScanStopWL - 0.003 || currentWl > wavelength_data.ScanStopWL + 0.003)
            {
                if (wavelength_data.ScanStopWL > currentWl)
                {
                    TuneWavelengthTo((currentWl + wavelength_data.ScanStepSize).ToString());
                }
                else
                {
                    TuneWavelengthTo((currentWl - wavelength_data.ScanStepSize).ToString());
                }
                return;
            }
            else
            {
                // At the stop, the repeat count goes up. If more repeats remain, the scan goes to
                // 5.0 below the start and then, on the next tick, to the start. Only a false
                // return from TuneWavelengthTo ends the scan early: an out-of-range target, a bad
                // parse or a tracking rejection. A busy call returns true.
                wavelength_data.RepeatScanCount++;
                if (wavelength_data.RepeatScanCount < wavelength_data.RepeatScanAmount)
                {
                    if (!TuneWavelengthTo((wavelength_data.ScanStartWL - 5.0).ToString()))
                    {
                        wavelength_data.ScanScanningHasStarted = false;
                        autoScanToStart = false;
                        return;
                    }
                    autoScanToStart = true;
                    return;
                }
                // After the last repeat the flag is cleared. tuning_timer_Tick then stops
                // restarting this timer when the next tune completes.
                wavelength_data.ScanScanningHasStarted = false;
            }
        }

        #endregion Scan Control Delay Timer

        #region Binding Text boxes
        /// <summary>
        /// Only the exact value 1 selects the first range. Any other number, and any text that
        /// doesn't parse (which leaves range at 0), selects the second range.
        /// </summary>
        private void range_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            ushort range;
            ushort.TryParse(range_TxtBx.Text, out range);

            if (1 == range)
                wavelength_data.In2ndRange = false;
            else wavelength_data.In2ndRange = true;
        }

        private void homeOffset_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            wavelength_data.HomeOffset = homeOffset_TxtBx.Text;
        }

        private void homePosition_TxtBx_TextChanged(object sender,
                        TextChangedEventArgs e)
        {
            wavelength_data.HomePosition = homePosition_TxtBx.Text;
        }

        /// <summary>
        /// Builds one wavelength from the integer part in the High box and the thousandths in the
        /// Low box. For example, "532" and "250" give 532 + 0.25 = "532.250". Text that doesn't
        /// parse counts as 0. The same scheme is used for every High/Low pair below.
        /// </summary>
        private void homeBwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(homeBwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(homeBwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.HomeB_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        /// <summary>
        /// Left empty because the Low handler reads this box's text. BindControls binds each High
        /// box before its Low box, so the first Low update already sees the High value.
        /// </summary>
        private void homeBwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        private void homeAwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(homeAwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(homeAwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.HomeA_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        private void homeAwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        private void b_maxwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(b_maxwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(b_maxwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.B_Max_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        private void b_maxwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        private void a_maxwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(a_maxwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(a_maxwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.A_Max_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        private void a_maxwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        private void a_minwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(a_minwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(a_minwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.A_Min_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        private void a_minwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        private void b_minwavelengthLow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(b_minwavelengthHigh_TxtBx.Text, out high);
            double.TryParse(b_minwavelengthLow_TxtBx.Text, out wavelength);

            wavelength_data.B_Min_Wavelength = String.Format("{0:0.000}", high + wavelength / 1000);
        }

        private void b_minwavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// The offset is passed straight on to the beam motor. Convert.ToInt32 throws on text that
        /// isn't an integer, so the bound X2 value is expected to be numeric.
        /// </summary>
        private void current_offset_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            wavelength_data.Current_Offset = current_offset_TxtBx.Text;
            // set offset along with beam motor movement
            beam_control.Beam_Sep_Data.Beam_Sep_Motor.MotorOffset = Convert.ToInt32(wavelength_data.Current_Offset);
        }

        private void current_index_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            wavelength_data.Current_Index = current_index_TxtBx.Text;
        }

        /// <summary>
        /// Stored as a double, unlike the formatted strings the other pairs produce. For example,
        /// 532 and 125 give 532.125.
        /// </summary>
        private void currentWavelengthlow_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double wavelength, high;
            double.TryParse(currentWavelengthHigh_TxtBx.Text, out high);
            double.TryParse(currentWavelengthlow_TxtBx.Text, out wavelength);

            wavelength_data.AfterTunedWavelength = high + wavelength / 1000;
        }

        private void currentWavelengthHigh_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// A readback of 0, text that doesn't parse, or a value above 30000 is replaced by 1740
        /// before it is stored. Set_Grating_Factor can't send 0 itself, because it raises 0 to 1.
        /// </summary>
        private void gearfactor_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            uint gratingfactor;
            uint.TryParse(gearfactor_TxtBx.Text, out gratingfactor);
            if (gratingfactor == 0 || gratingfactor > 30000)
                gratingfactor = 1740;
            wavelength_data.GratingFactor = gratingfactor.ToString();
        }

        /// <summary>
        /// The device keeps the factor times 100, matching Set_Scan_Factor. A readback of "150" is
        /// stored as "1.50", and text that doesn't parse is stored as "0.00".
        /// </summary>
        private void scanfactor_TxtBx_TextChanged(object sender,
                                TextChangedEventArgs e)
        {
            double calibrationfactor;
            double.TryParse(scanfactor_TxtBx.Text, out calibrationfactor);
            wavelength_data.ScanCalibrationFactor = String.Format("{0:0.00}", calibrationfactor / 100);
        }
        #endregion

        /// <summary>
        /// The DispatcherTimers are created in the constructor, so they belong to the dispatcher of
        /// the thread that first reads this property.
        /// </summary>
        public static WaveLenthTuningControl WaveLengthControl
        {
            get
            {
                if (wave_control == null)
                {
                    wave_control = new WaveLenthTuningControl();
                }
                return wave_control;
            }
        }

        /// <summary>
        /// Calling SetBinding again replaces each TextBox's earlier binding. The sources are read
        /// again from beam_control and pwr_controls, and every handler runs again with the current
        /// values.
        /// </summary>
        public void EnableControls()
        {
            BindControls();
        }

        /// <summary>
        /// All bindings are OneWay from device data to the hidden boxes. The POW_DATA property
        /// names line up with the row and column pairs that the Set_ methods pass to
        /// Power_Set_PA_Table; for example, "_0_6"/"_0_7" match Set_HomeWavelength_A's (0,6)/(0,7).
        /// </summary>
        private void BindControls()
        {
            Binding binding;
            binding = new Binding("MotorIndex");
            binding.Source = beam_control.Beam_Sep_Data.Beam_Sep_Motor;
            binding.Mode = BindingMode.OneWay;
            current_index_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("HomePos");
            binding.Source = beam_control.Beam_Sep_Data.Beam_Sep_Motor;
            binding.Mode = BindingMode.OneWay;
            homePosition_TxtBx.SetBinding(TextBox.TextProperty, binding);

            // X0 and X1 are the high and low parts of the current wavelength, matching the P0 and
            // P1 values written by Set_Current_Wavelength. X2, X3 and X4 pair with the P2, P3 and
            // P4 setters in the same way.
            binding = new Binding("X0");
            binding.Source = beam_control.Beam_Sep_Data;
            binding.Mode = BindingMode.OneWay;
            currentWavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("X1");
            binding.Source = beam_control.Beam_Sep_Data;
            binding.Mode = BindingMode.OneWay;
            currentWavelengthlow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("X2");
            binding.Source = beam_control.Beam_Sep_Data;
            binding.Mode = BindingMode.OneWay;
            current_offset_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("X3");
            binding.Source = beam_control.Beam_Sep_Data;
            binding.Mode = BindingMode.OneWay;
            scanfactor_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("X4");
            binding.Source = beam_control.Beam_Sep_Data;
            binding.Mode = BindingMode.OneWay;
            range_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("Rowoffset");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            homeOffset_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_0");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            a_minwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_1");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            a_minwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_2");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            a_maxwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_3");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            a_maxwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_4");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            b_minwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_5");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            b_minwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            // Maximum B sits in row 1 rather than row 0, at the columns that Set_Max_Wavelength_B
            // writes.
            binding = new Binding("_1_1");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            b_maxwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_1_2");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            b_maxwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_6");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            homeAwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_7");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            homeAwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_8");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            homeBwavelengthHigh_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding("_0_9");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            homeBwavelengthLow_TxtBx.SetBinding(TextBox.TextProperty, binding);

            // The grating factor is at row 1, column 0, where Set_Grating_Factor writes it.
            binding = new Binding("_1_0");
            binding.Source = pwr_controls.POW_DATA;
            binding.Mode = BindingMode.OneWay;
            gearfactor_TxtBx.SetBinding(TextBox.TextProperty, binding);
        }

        /// <summary>
        /// The delay is in milliseconds, so a ushort caps it at 65535 ms, about 65.5 s.
        /// </summary>
        public void SetScanningDelay(ushort delay)
        {
            scandelay_timer.Interval = new TimeSpan(0, 0, 0, 0, delay);
        }

        #endregion Other

        #region Wave Tuning Control

        #region Controls

        /// <summary>
        /// Clamps the value to A min and either B max or A max, then sends it as two parts, integer
        /// and thousandths, and requests both back. For example, 532.25 sends "532" and "250". Text
        /// that doesn't parse returns false with nothing sent.
        /// </summary>
        public bool Set_Current_Wavelength(string value, bool setscalFactor)
        {
            double wavelength = 0.0;

            if (double.TryParse(value, out wavelength))
            {
                double minWL = Convert.ToDouble(wavelength_data.A_Min_Wavelength);
                // With several ranges, the upper limit comes from range B, so the full span runs
                // from A min to B max.
                double maxWL = wavelength_data.MultipleTuningRanges ? Convert.ToDouble(wavelength_data.B_Max_Wavelength) : Convert.ToDouble(wavelength_data.A_Max_Wavelength);

                if (wavelength < minWL)
                {
                    wavelength = minWL;
                }
                else if (wavelength > maxWL)
                {
                    wavelength = maxWL;
                }

                int wholeVal = (int)wavelength;
                double decVal = wavelength * 1000 % 1000;

                beam_control.Mtr_Set_BeamP0_Index(wholeVal.ToString());
                beam_control.Mtr_Set_BeamP1_Index(decVal.ToString());
                beam_control.Mtr_Get_BeamP0_Index();
                beam_control.Mtr_Get_BeamP1_Index();
                // With setscalFactor set, the calibration is solved back from the measured total
                // index against the home index. The new factor is then written to the device
                // through Set_Scan_Factor.
                if (setscalFactor)
                {
                    wavelength_data.ScanCalibrationFactor
                        = CalcScanFactor(wavelength, wavelength_data.CurrentRange_HomeWavelength,
                                       Convert.ToInt32(wavelength_data.Current_Total_Index),
                                       Convert.ToInt32(wavelength_data.Home_Total_Index),
                                       Convert.ToDouble(wavelength_data.GratingFactor)).ToString();
                    Set_Scan_Factor(wavelength_data.ScanCalibrationFactor);
                }
                return true;
            }

            return false;
        }
        

        /// <summary>
        /// The ushort parse rejects negative and non-numeric text, and the range check rejects
        /// values outside 1000..65000. The original string is sent, not the parsed number, and a
        /// readback is requested.
        /// </summary>
        public bool Set_Current_Index(string index)
        {
            ushort value;
            if (ushort.TryParse(index, out value))
            {
                if (value < MinMotorIndex || value > MaxMotorIndex)
                {
                    return false;
                }
                beam_control.Mtr_Set_Stepper_Beam_Pos_to_Index(index);
                beam_control.Mtr_Get_Stepper_Index_Beam();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Any ushort is accepted. wavelength_data is updated before the readback arrives.
        /// </summary>
        public bool Set_Current_Offset(string offset)
        {
            ushort value;

            if (ushort.TryParse(offset, out value))
            {
                beam_control.Mtr_Set_BeamP2_Index(offset);
                wavelength_data.Current_Offset = offset;
                beam_control.Mtr_Get_BeamP2_Index();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Negative values are clamped to 0. The value is written to table row 0, columns 0 and 1,
        /// as integer and thousandths, then read back.
        /// </summary>
        public bool Set_Min_Wavelength_A(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                if (value < 0)
                    value = 0;

                wavelength_data.A_Min_Wavelength = String.Format("{0:0.000}", value);
                int wholeVal = (int)(value);
                double decVal = value * 1000 % 1000;

                pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 0, 0);
                pwr_controls.Power_Set_PA_Table(decVal.ToString(), 0, 1);
                pwr_controls.Power_Get_PA_Table(0, 0);
                pwr_controls.Power_Get_PA_Table(0, 1);
                return true;
            }

            return false;
        }

        public bool Set_Max_Wavelength_A(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                double minWL = Convert.ToDouble(wavelength_data.A_Min_Wavelength);
                if (value < 0)
                    value = 0;
                if (value < minWL)
                    value = minWL;

                wavelength_data.A_Max_Wavelength = String.Format("{0:0.000}", value);
                int wholeVal = (int)(value);
                double decVal = value * 1000 % 1000;
                pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 0, 2);
                pwr_controls.Power_Set_PA_Table(decVal.ToString(), 0, 3);
                pwr_controls.Power_Get_PA_Table(0, 2);
                pwr_controls.Power_Get_PA_Table(0, 3);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the A setters, an out-of-range value is refused, not clamped. B min must lie
        /// within A min..A max. False is also returned if either stored A limit can't be parsed,
        /// and nothing is written in that case.
        /// </summary>
        public bool Set_Min_Wavelength_B(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                double a_minWL, a_maxWL;

                if (
                    double.TryParse(wavelength_data.A_Min_Wavelength, out a_minWL)
                    &&
                    double.TryParse(wavelength_data.A_Max_Wavelength, out a_maxWL)
                   )
                {
                    if ((value < 0) || (value < a_minWL) || (value > a_maxWL))
                        return false;

                    wavelength_data.B_Min_Wavelength = String.Format("{0:0.000}", value);
                    int wholeVal = (int)(value);
                    double decVal = value * 1000 % 1000;
                    pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 0, 4);
                    pwr_controls.Power_Set_PA_Table(decVal.ToString(), 0, 5);
                    pwr_controls.Power_Get_PA_Table(0, 4);
                    pwr_controls.Power_Get_PA_Table(0, 5);
                    return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Clamped to at least the stored B minimum. Stored in row 1, columns 1 and 2, which the
        /// _1_1 and _1_2 bindings read back.
        /// </summary>
        public bool Set_Max_Wavelength_B(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                double minWL = Convert.ToDouble(wavelength_data.B_Min_Wavelength);
                if (value < 0)
                    value = 0;
                if (value < minWL)
                    value = minWL;

                wavelength_data.B_Max_Wavelength = String.Format("{0:0.000}", value);
                int wholeVal = (int)(value);
                double decVal = value * 1000 % 1000;
                pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 1 ,1);
                pwr_controls.Power_Set_PA_Table(decVal.ToString(), 1 ,2);
                pwr_controls.Power_Get_PA_Table(1, 1);
                pwr_controls.Power_Get_PA_Table(1, 2);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Home wavelengths are only clamped at zero and aren't checked against the range limits.
        /// Home A goes to row 0, columns 6 and 7.
        /// </summary>
        public bool Set_HomeWavelength_A(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                if (value < 0)
                    value = 0;

                wavelength_data.HomeA_Wavelength = String.Format("{0:0.000}", value);
                int wholeVal = (int)(value);
                double decVal = value * 1000 % 1000;
                pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 0, 6);
                pwr_controls.Power_Set_PA_Table(decVal.ToString(), 0, 7);
                pwr_controls.Power_Get_PA_Table(0, 6);
                pwr_controls.Power_Get_PA_Table(0, 7);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Home B goes to row 0, columns 8 and 9, and is read back through the _0_8 and _0_9
        /// bindings.
        /// </summary>
        public bool Set_HomeWavelength_B(string wavelength)
        {
            double value;

            if (double.TryParse(wavelength, out value))
            {
                if (value < 0)
                    value = 0;
                wavelength_data.HomeB_Wavelength = String.Format("{0:0.000}", value);
                int wholeVal = (int)(value);
                double decVal = value * 1000 % 1000;
                pwr_controls.Power_Set_PA_Table(wholeVal.ToString(), 0, 8);
                pwr_controls.Power_Set_PA_Table(decVal.ToString(), 0, 9);
                pwr_controls.Power_Get_PA_Table(0, 8);
                pwr_controls.Power_Get_PA_Table(0, 9);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same 1000..65000 window as Set_Current_Index.
        /// </summary>
        public bool Set_Home_Position(string position)
        {
            ushort value;

            if (ushort.TryParse(position, out value))
            {
                if (value < MinMotorIndex || value > MaxMotorIndex)
                {
                    return false;
                }
                beam_control.Mtr_Set_Beam_HomePosition(position);
                wavelength_data.HomePosition = position;
                beam_control.Mtr_Get_Beam_HomePosition();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Any ushort is accepted. It is sent through Power_Set_0_percent and read back into
        /// homeOffset_TxtBx through the Rowoffset binding.
        /// </summary>
        public bool Set_Home_Offset(string offset)
        {
            ushort value;

            if (ushort.TryParse(offset, out value))
            {
                pwr_controls.Power_Set_0_percent(offset);
                wavelength_data.HomeOffset = offset;
                pwr_controls.Power_Get_0_percent();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Clamped to 0.01..16 and stored unscaled, then sent multiplied by 100. For example, 1.5
        /// is sent as "150", and 20 is clamped to 16 and sent as "1600".
        /// </summary>
        public bool Set_Scan_Factor(string factor)
        {
            double value;

            if (double.TryParse(factor, out value))
            {
                if (value < 0.01)
                {
                    value = 0.01;
                }
                else if (value > 16)
                {
                    value = 16;
                }
                wavelength_data.ScanCalibrationFactor = value.ToString();
                value *= 100;

                beam_control.Mtr_Set_BeamP3_Index(value.ToString());
                beam_control.Mtr_Get_BeamP3_Index();

                return true;
            }

            return false;
        }

        /// <summary>
        /// A ushort parse, with 0 raised to 1. The raw value is stored and written to row 1, column
        /// 0.
        /// </summary>
        public bool Set_Grating_Factor(string factor)
        {
            ushort value;
            if (ushort.TryParse(factor, out value))
            {
                if (value < 1)
                {
                    value = 1;
                }

                wavelength_data.GratingFactor = value.ToString();

                pwr_controls.Power_Set_PA_Table(value.ToString() ,1, 0);
                pwr_controls.Power_Get_PA_Table(1, 0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends "2" for the second range and "1" for the first; the range_TxtBx handler maps "1"
        /// back to the first range. It also sets the target to the current wavelength.
        /// </summary>
        public void Set_Range(bool range)
        {
            string wl_range = range ? "2" : "1"; // value that means 2nd range
            wavelength_data.In2ndRange = range;
            wavelength_data.TuneWavelengthTo = this.wavelength_data.Current_Wavelength;
            beam_control.Mtr_Set_BeamP4_Index(wl_range);
            beam_control.Mtr_Get_BeamP4_Index();
        }

        #endregion Controls

        #region Wavelength Tuning

        /// <summary>
        /// Counts consecutive idle ticks. A stage runs only when the count reaches 2, so the motor
        /// must be idle for two ticks in a row. Any busy tick leaves the count where it is.
        /// </summary>
        private int wait = 0;

        /// <summary>
        /// The most recently dequeued stage, and the most recent Tune stage.
        /// </summary>
        private TuningStruct last_stage;
        private TuningStruct last_tuned;

        /// <summary>
        /// Each tick asks for the motor's movement status, then uses the flags the motor objects
        /// hold now to decide whether to wait or run the next stage.
        /// </summary>
        private void tuning_timer_Tick(object sender, EventArgs e)
        {//code to be executed every second timer tick is expired
            gen_mtr_control.Mtr_Get_MovementStatus();

            // Kept true on every tick so that UI actions and the scan timer stay blocked until the
            // queue is empty.
            wavelength_data.Lock_Controls = true;
            wavelength_data.MotorMoving = beam_control.Beam_Sep_Data.Beam_Sep_Motor.Movement
                  || beam_control.Beam_Sep_Data.Beam_Sep_Motor.MovementTimerOn;
            wavelength_data.Current_Offset = beam_control.Beam_Sep_Data.Beam_Sep_Motor.MotorOffset.ToString();
            wavelength_data.PM_Motor_Moving = shgTrackControl.SHGAutoData.MotorMoving;

            // Wait while the motor is moving or a range change is in progress
            if (wavelength_data.MotorMoving || wavelength_data.UnlockStage
                || beam_control.Beam_Sep_Data.Beam_Sep_Motor.MovementTimerOn || wavelength_data.LockStage)
            {
                return;
            }

            // Starting from 0, the first idle tick makes wait 1 and returns; the second makes it 2
            // and proceeds. TuneToReferenceWavelength presets wait to 2, so its first idle tick
            // proceeds at once.
            if (++wait < 2)
            {
                return;
            }
            wait = 0;
            wavelength_data.Tuning = false;

            if (tuning_Q.Count != 0)
            {
                // Homing is cleared before each stage and set again only by a Home stage, so it is
                // true only while that stage is the latest one.
                last_stage = tuning_Q.Dequeue();

                wavelength_data.Homing = false;
                switch (last_stage.Stage)
                {
                    // Here Wavelength holds a step count, not a wavelength.
                    case Stages.Move:
                        wavelength_data.Tuning = true;
                        beam_control.Mtr_Move_Motor((int)last_stage.Wavelength);
                        break;

                    // The index change is measured from the current total index. It is stored both
                    // for display and as the motor's StepLeftToMove, then moved within the Min/Max
                    // index limits. A stage's home wavelength decides which calibration origin is
                    // used.
                    case Stages.Tune:
                        last_tuned = last_stage;
                        wavelength_data.Tuning = true;
                        wavelength_data.CalcIndexChange = beam_control.Beam_Sep_Data.Beam_Sep_Motor.StepLeftToMove =
                            CalcIndexChange(last_stage.Wavelength, last_stage.HomeWavelength,
                                            Convert.ToInt32(wavelength_data.Current_Total_Index),
                                            Convert.ToInt32(wavelength_data.Home_Total_Index));

                        beam_control.Mtr_Move_Motor(MaxMotorIndex, MinMotorIndex,
                            beam_control.Beam_Sep_Data.Beam_Sep_Motor.StepLeftToMove);
                        break;

                    // Sends the motor to its home position; the next stage waits until the motor
                    // is idle again.
                    case Stages.Home:
                        wavelength_data.Homing = true;
                        beam_control.Mtr_Set_Beam_To_Home();
                        break;

                    // Records the wavelength reached so far. While UnlockStage stays true, the
                    // busy check above returns early, so later stages wait until the flag is
                    // cleared.
                    case Stages.Unlock:
                        wavelength_data.UnlockStage = true;
                        if (wavelength_data.DisplayHarmonicWave)
                            wavelength_data.AfterTunedWavelength = wavelength_data.HarmonicDisplayedWL;
                        else wavelength_data.AfterTunedWavelength = Convert.ToDouble(wavelength_data.Current_Wavelength);
                        break;

                    // Sends the range chosen for the target to the device. LockStage holds the
                    // queue in the same way as UnlockStage.
                    case Stages.Lock:
                        wavelength_data.LockStage = true;

                        Set_Range(wavelength_data.TargetRangeIs2nd);

                        break;
                }
            }
            else
            {
                // Queue empty: the sequence is done. The final target is written without
                // recomputing the scan factor, and the offset and range are written after it.
                tuning_timer.Stop();

                Set_Current_Wavelength(wavelength_data.TuneWavelengthTo, false);
                Set_Current_Offset(beam_control.Beam_Sep_Data.Beam_Sep_Motor.MotorOffset.ToString());
                Set_Range(wavelength_data.TargetRangeIs2nd);
                wait = 0;

                wavelength_data.TuningComplete = true;
                wavelength_data.Lock_Controls = false;
                if (wavelength_data.DisplayHarmonicWave)
                    wavelength_data.DisplayTargetWavelength = wavelength_data.HarmonicDisplayedWL.ToString();
                else wavelength_data.DisplayTargetWavelength = wavelength_data.Current_Wavelength;
                // If a scan is running, the delay timer takes the next step. Otherwise the scan
                // state is cleared.
                if (wavelength_data.ScanScanningHasStarted)
                {
                    scandelay_timer.Start();
                }
                else
                {
                    scandelay_timer.Stop();
                    wavelength_data.ScanScanningHasStarted = false;
                }
            }
        }

        /// <summary>
        /// Returns true when a sequence was queued, and also when a busy call is ignored. It
        /// returns false for text that doesn't parse, for an out-of-range target, or when
        /// auto-tracking rejects the base wavelength.
        /// </summary>
        public bool TuneWavelengthTo(string wavelength)
        {
            double result;
            if (double.TryParse(wavelength, out result))
            {
                // Targets are entered as displayed. When a harmonic is displayed, the value is
                // multiplied back to the fundamental; for example, 266 with factor 2 becomes 532.
                if (wavelength_data.DisplayHarmonicWave)
                    result *= wavelength_data.HarmonicFactor;

                double a_max = Convert.ToDouble(wavelength_data.A_Max_Wavelength);
                double a_min = Convert.ToDouble(wavelength_data.A_Min_Wavelength);
                double b_min = Convert.ToDouble(wavelength_data.B_Min_Wavelength);
                double b_max = Convert.ToDouble(wavelength_data.B_Max_Wavelength);
                double homeA = Convert.ToDouble(wavelength_data.HomeA_Wavelength);
                double homeB = Convert.ToDouble(wavelength_data.HomeB_Wavelength);
                double current_wl = Convert.ToDouble(wavelength_data.Current_Wavelength);
                // A call made while busy is ignored and still returns true. TuneWavelengthTo is
                // left as it was, so the running tune writes its own target when it finishes.
                if (tuning_Q.Count != 0 || wavelength_data.Lock_Controls) { return true; }
                wavelength_data.TuneWavelengthTo = wavelength;
                if (wavelength_data.AutoTrackingEnabled)
                    if (!shgTrackControl.TargetWavelengthValid(result / wavelength_data.HarmonicFactor))
                        return false;

                wavelength_data.TargetRangeIs2nd = false;
                wavelength_data.TuningComplete = false;
                // Clearing TuningComplete locks the controls before the range checks. A request
                // outside the range sets it again and returns false with no timer running.
                wavelength_data.Lock_Controls = true;
                // Example with A 700..900 and B 850..1000: in the first range, 950 is above A max
                // and takes the five-stage switch to B, while 880 is one tune against home A. In
                // the second range, 820 is below B min and switches back, while 880 stays in B.
                if (wavelength_data.MultipleTuningRanges)
                {
                    if (result < a_min || result > b_max) { wavelength_data.TuningComplete = true; return false; }
                    if (wavelength_data.In2ndRange)
                    {
                        if (result < b_min)
                        {
                            // Leaving range B: move to home B, unlock, re-tune home B against home
                            // A, so the index is measured from range A's origin. Then lock, with
                            // TargetRangeIs2nd false, and tune to the target against home A.
                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, homeB, homeB));
                            tuning_Q.Enqueue(new TuningStruct(Stages.Unlock, 0, 0));  // dummy

                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, homeB, homeA));
                            tuning_Q.Enqueue(new TuningStruct(Stages.Lock, 0, 0));  // dummy

                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, result, homeA));

                            wavelength_data.TargetRangeIs2nd = false;
                        }
                        else
                        {
                            wavelength_data.TargetRangeIs2nd = true;
                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, result, homeB));
                        }
                    }
                    else
                    {
                        // Outside the five-stage switch, the first range keeps targets up to A max
                        // even where they overlap B.
                        if (result > a_max)
                        {
                            // Entering range B mirrors the switch back. Home B is reached against
                            // home A, then re-tuned against home B after the unlock, and the final
                            // tune is measured from home B.
                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, homeB, homeA));
                            tuning_Q.Enqueue(new TuningStruct(Stages.Unlock, 0, 0));  // dummy

                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, homeB, homeB));
                            tuning_Q.Enqueue(new TuningStruct(Stages.Lock, 0 ,0));  // dummy

                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, result, homeB));

                            wavelength_data.Tuning = true;
                            wavelength_data.TargetRangeIs2nd = true;
                        }
                        else
                        {
                            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, result, homeA));
                        }
                    }
                }
                else
                {
                    // With one range, only A min..A max is accepted, and every tune is measured
                    // from home A.
                    if (result < a_min || result > a_max) { wavelength_data.TuningComplete = true; return false; }

                    wavelength_data.TargetRangeIs2nd = false;
                    tuning_Q.Enqueue(new TuningStruct(Stages.Tune, result, homeA));
                }

                wavelength_data.Tuning = true;
                // A fresh count means the first stage waits for two idle ticks.
                wait = 0;
                if (wavelength_data.AutoTrackingEnabled)
                {
                    shgTrackControl.TuneWavelengthTo((result / wavelength_data.HarmonicFactor).ToString());
                }
                // Stored to three decimals in fundamental units. The final tick tunes to this
                // value when the queue empties.
                wavelength_data.TuneWavelengthTo = String.Format("{0:0.000}", result);
                tuning_timer.Start();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Locks the controls before queuing, so scan ticks and UI actions wait until the reference
        /// sequence ends. The tracking control is reset only when auto-tracking is on.
        /// </summary>
        public void ResetWavelengthTuning()
        {
            wavelength_data.TuningComplete = false;
            wavelength_data.Lock_Controls = true;

            TuneToReferenceWavelength();
            if (wavelength_data.AutoTrackingEnabled)
            {
                shgTrackControl.ResetWavelengthTuning();
            }
        }

        /// <summary>
        /// Goes 10 above the current range's home wavelength, homes the motor, then returns to the
        /// present wavelength. For example, home A 532 and present 540 queue Tune 542, Home, then
        /// Tune 540, all against home 532.
        /// </summary>
        private void TuneToReferenceWavelength()
        {
            wavelength_data.Tuning = true;

            double PresentWl = Convert.ToDouble(wavelength_data.Current_Wavelength);

            wavelength_data.TuneWavelengthTo = PresentWl.ToString();
            double reference_wl;
            double homewave;

            if (!wavelength_data.In2ndRange)
            {
                reference_wl = Convert.ToDouble(wavelength_data.HomeA_Wavelength) + 10.0;
                homewave = Convert.ToDouble(wavelength_data.HomeA_Wavelength);
                wavelength_data.TargetRangeIs2nd = false;
            }
            else
            {
                reference_wl = Convert.ToDouble(wavelength_data.HomeB_Wavelength) + 10.0;
                homewave = Convert.ToDouble(wavelength_data.HomeB_Wavelength);
                wavelength_data.TargetRangeIs2nd = true;
            }

            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, reference_wl, homewave));
            tuning_Q.Enqueue(new TuningStruct(Stages.Home, 0, 0));  // dummy
            tuning_Q.Enqueue(new TuningStruct(Stages.Tune, PresentWl, homewave));
            wavelength_data.TuneWavelengthTo = wavelength_data.Current_Wavelength;

            // A preset of 2 lets the first stage start on the first idle tick, because ++wait
            // gives 3.
            wait = 2;
            tuning_timer.Start();
        }

        #endregion Wavelength Tuning

        #region Index Calculation

        /// <summary>
        /// With theta(l) = asin(g/2 * l in metres), where g is GratingFactor times 1000, the target
        /// index is homeTotal + floor((theta(set) - theta(home)) * ConversionFactor *
        /// CalibrationFactor). The result is that target minus currentIndex, a signed step count.
        /// When set equals home, the result is homeTotalIndex - currentIndex.
        /// </summary>
        public int CalcIndexChange(double setwavelength, double homewavelength, int currentIndex, int homeTotalIndex)
        {

            double CalibrationFactor;
            // A scan factor that doesn't parse leaves CalibrationFactor at 0. Every target then
            // maps to the home index.
            double.TryParse(wavelength_data.ScanCalibrationFactor, out CalibrationFactor);

            double gratingfactor;
            double.TryParse(wavelength_data.GratingFactor, out gratingfactor);
            gratingfactor *= 1000.0;
            if (gratingfactor == 0) gratingfactor = NConstant;

            // Math.Asin returns NaN when g/2 times the wavelength exceeds 1. Convert.ToInt32 of
            // NaN throws OverflowException.
            Func<double, double> func = wavelength => Math.Asin(gratingfactor / 2.0 * wavelength);

            double preWavLambda = func(setwavelength * NanoMeter);
            double wavLambdaHome = func(homewavelength * NanoMeter);
            double additionalup = (preWavLambda - wavLambdaHome) * ConversionFactor * CalibrationFactor;
            return homeTotalIndex + Convert.ToInt32(Math.Floor(additionalup)) - currentIndex;
        }

        /// <summary>
        /// Inverse of CalcIndexChange without the floor: the index difference is turned back into
        /// an angle, added to the home angle, and passed through sin over g/2, then converted to
        /// nanometres and rounded to 3 decimals. When indexTotal equals homeTotal, it returns the
        /// home wavelength.
        /// </summary>
        public static double CalcWavelength(int indexTotal, int homeTotal, double homewavelength,
                        double calibrationFactor, double gratingfactor)
        {
            gratingfactor *= 1000.0;
            if (gratingfactor == 0) gratingfactor = NConstant;

            double index = 1.0 / (gratingfactor / 2.0) * Math.Sin((indexTotal - homeTotal)
                            / (ConversionFactor * calibrationFactor)
                            + Math.Asin(gratingfactor / 2.0 * homewavelength * NanoMeter));
            return Math.Round(index / NanoMeter, 3);
        }

        /// <summary>
        /// Solves the CalcIndexChange relation for the calibration factor, from a known wavelength
        /// and its measured total index, rounded to two decimals. When the index difference equals
        /// ConversionFactor times the angle difference, the result is 1.00.
        /// </summary>
        public static double CalcScanFactor(double setwavelength, double homewavelength,
                        int totalIndex, int totalhomeIndex, double gratingfactor)
        {
            gratingfactor *= 1000.0;
            if (gratingfactor == 0) gratingfactor = NConstant;

            Func<double, double> func = wavelength => Math.Asin(gratingfactor / 2.0 * wavelength);

            double dummysetwl = func(setwavelength * NanoMeter);
            double initialwl = func(homewavelength * NanoMeter);
            double calibFactor = (totalIndex - totalhomeIndex) / (ConversionFactor * (dummysetwl - initialwl));
            return Math.Round(calibFactor, 2);
        }

        #endregion Index Calculation

        #region Miscellaneous

        /// <summary>
        /// First moves the index to the end that the home crossing reaches: the maximum in reverse,
        /// the minimum otherwise. It then passes the current offset, shifted by the full 64000
        /// range, through Set_Current_Index, which applies the same 1000..65000 check.
        /// </summary>
        private void UpdateIndexOffset(bool reverseDirection)
        {
            int homecross_index = (reverseDirection) ? MaxMotorIndex : MinMotorIndex;
            Set_Current_Index(homecross_index.ToString());

            int current_offset = Convert.ToInt32(wavelength_data.Current_Offset);
            current_offset += (reverseDirection) ? (-IndexRange) : (IndexRange);
            Set_Current_Index(current_offset.ToString());
        }

        #endregion Miscellaneous

        #endregion Wave Tuning Control
    }
}
