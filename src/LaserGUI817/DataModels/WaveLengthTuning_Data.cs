/*
 * Holds the bindable state of a wavelength-tuning view: motor and stage flags, range limits, home
 * and current motor indexes, calibration results and scan settings. Most numeric settings are
 * stored as strings and parsed on every read, so derived values such as Current_Wavelength and
 * TuningRangeMin/Max always use the latest text, and Convert calls throw on non-numeric text. Each
 * setter raises PropertyChanged for itself and for the derived properties that read it, which is
 * how bound views learn that computed values changed. AutoTrackData must be assigned before
 * Lock_Controls, SHGTuningRange or SHGEnableControls are read, and before the range and scan
 * checks run with auto tracking on.
 */
using System;
using System.ComponentModel;

using LaserGUI817.ControlClasses;
namespace LaserGUI817.DataModels
{
    public class WaveLengthTuning_Data:INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields; range limits, home values and indexes are kept as text and parsed by the
        /// derived getters below.
        /// </summary>
        bool motor_moving, pm_motor_moving,multipleTuning;

        bool unlockStage, lockStage,homing, tuning;
        bool autoTrackingEnabled;
        bool displayHarmonicWave;
        double afterTunedWavelength;
        string tuneToWavelength;
        string scanCalibrationFactor;
        string gratingFactor;
        string current_index, current_offset;
        string min_waveLength_A, max_waveLength_A, min_waveLength_B, max_waveLength_B, homeA_waveLength, homeB_waveLength;
        string homePosition;
        string homeOffset;

       
        int minIndex;
        int maxIndex;

        public SHGAutoTrack_Data AutoTrackData { get; set; }

        /// <summary>
        /// Returns the motion and tuning flags to idle. Only MotorMoving and UnlockStage go through
        /// their setters and raise notifications. lockStage, homing, tuning, tuningComplete and
        /// calcIndexChanage are written directly, so bindings to those properties are not told by
        /// this call.
        /// </summary>
        public void Reset()
        {
            MotorMoving = false;
            UnlockStage = false;
            lockStage = false;
            homing = false;
            tuning = false;
            tuningComplete = true;
            calcIndexChanage = 0;

        }

        bool in2ndrange;
        bool lockWavedisplay;
        int calcIndexChanage = 0;
        public int CalcIndexChange
        {
            get { return calcIndexChanage; }
            set
            {
                calcIndexChanage = value;
                NotifyPropertyChanged("CalcIndexChange");
            }
        }

        public bool LockWaveDisplay
        {
            get { return lockWavedisplay; }
            set
            {
                lockWavedisplay = value;
                NotifyPropertyChanged("LockWaveDisplay");
            }
        }
        /// <summary>
        /// The view can show either the fundamental wavelength or its half. The setter also
        /// notifies the range limits and OkToScan, because their getters branch on this flag.
        /// </summary>
        public bool DisplayHarmonicWave
        {
            get { return displayHarmonicWave; }
            set
            {
                displayHarmonicWave = value;
                NotifyPropertyChanged("DisplayHarmonicWave");
                NotifyPropertyChanged("HarmonicDisplayedWL");

                NotifyPropertyChanged("TuningRangeMin");
                NotifyPropertyChanged("TuningRangeMax");
                NotifyPropertyChanged("OkToScan");
            }
        }

        /// <summary>
        /// Multiplies the crystal-range limits in TuningRangeMin/Max and SHGTuningRange.
        /// HarmonicDisplayedWL and the halving fallbacks in those getters divide by a literal 2
        /// instead.
        /// </summary>
        public int HarmonicFactor = 2;
   
        public int MinIndexAllowed
            {
                get { return minIndex; }
                set
                {
                minIndex = value;
                NotifyPropertyChanged("MinIndexAllowed");
                }
            }
        public int MaxIndexAllowed
            {
                get { return maxIndex; }
                set
                {
                maxIndex = value;
                NotifyPropertyChanged("MaxIndexAllowed");
                }
            }

        /// <summary>
        /// True for a single range, or when the B home wavelength lies inside A's min..max
        /// inclusive. Example: A is 700–1000 and home B is 800, so the result is true; with home B
        /// at 1050 and multiple ranges on, it is false.
        /// </summary>
        public bool HomeBWith1stRange
        {
            get
            {
                double a_min = System.Convert.ToDouble(A_Min_Wavelength);
                double a_max = System.Convert.ToDouble(A_Max_Wavelength);
                double homeB = System.Convert.ToDouble(HomeB_Wavelength);
                return !MultipleTuningRanges || (MultipleTuningRanges &&
                                                 (homeB >= a_min && homeB <= a_max));
            }
        }

        /// <summary>
        /// Turning auto tracking on or off changes which branch the range getters and the scan
        /// check take, so the setter notifies all of them along with SHGEnableControls.
        /// </summary>
        public bool AutoTrackingEnabled
        {
            get { return autoTrackingEnabled; }
            set
            {
                autoTrackingEnabled = value;
                NotifyPropertyChanged("AutoTrackingEnabled");
                NotifyPropertyChanged("SHGEnableControls");

                NotifyPropertyChanged("TuningRangeMin");
                NotifyPropertyChanged("TuningRangeMax");
                NotifyPropertyChanged("TuningRange");
                NotifyPropertyChanged("OkToScan");
            }
        }

        bool tuningComplete = true;
        public bool TuningComplete
            {
                get { return tuningComplete ;}
                set { 
                    tuningComplete = value;
                    NotifyPropertyChanged("TuningComplete");
                    NotifyPropertyChanged("Lock_Controls");
                }
            }

        /// <summary>
        /// True while this tuning or the auto-track tuning is incomplete. The setter ignores its
        /// value and only raises a notification. Several flag setters notify this property, but the
        /// getter reads only the two TuningComplete values.
        /// </summary>
        public bool Lock_Controls
        {
                get { return (!TuningComplete || !AutoTrackData.TuningComplete); }
                set  {
                    NotifyPropertyChanged("Lock_Controls");
                }
                
            }


        string  dispalyTargetwl;
            public string DisplayTargetWavelength
            {
                get
                {
                    return dispalyTargetwl;
                }
                set
                {
                    dispalyTargetwl = value;
                    NotifyPropertyChanged("DisplayTargetWavelength");
                }
            }

            /// <summary>
            /// Without auto tracking this is A's minimum. With it, the crystal minimum doubled is
            /// compared to A's minimum and the larger bound wins, expressed in the displayed unit.
            /// Example: A min 700 and MinXtalRange 380 give 760, which is at least 700, so the
            /// result is 760, or 380 in harmonic view. MinXtalRange 340 gives 680, which is below
            /// 700, so the result is 700, or 350 in harmonic view.
            /// </summary>
            public double TuningRangeMin
            {
                get 
                { 
                    double fundPlateMin;
                    if (!AutoTrackingEnabled)
                        fundPlateMin = System.Convert.ToDouble(A_Min_Wavelength);
                    else
                    {
                        if (!DisplayHarmonicWave )
                        {
                            if (AutoTrackData.MinXtalRange*HarmonicFactor >= System.Convert.ToDouble(A_Min_Wavelength))
                                fundPlateMin = AutoTrackData.MinXtalRange*HarmonicFactor;
                            else
                                fundPlateMin = System.Convert.ToDouble(A_Min_Wavelength);
                        }
                        else
                        {
                                if (AutoTrackData.MinXtalRange*HarmonicFactor >= System.Convert.ToDouble(A_Min_Wavelength))
                                {
                                    fundPlateMin = AutoTrackData.MinXtalRange;
                                }
                                else
                                {
                                    fundPlateMin = System.Math.Round((System.Convert.ToDouble(A_Min_Wavelength) / 2), 3);
                                }                        
                        }
                    }
                    return fundPlateMin;
                }
            }
            /// <summary>
            /// The upper limit is B's maximum when multiple ranges are on, otherwise A's. With auto
            /// tracking the smaller of that limit and the doubled crystal maximum wins. Example: a
            /// limit of 1300 and MaxXtalRange 600 give 1200, or 600 in harmonic view; MaxXtalRange
            /// 700 gives 1400, so the result is 1300, or 650 in harmonic view.
            /// </summary>
            public double TuningRangeMax
            {
                get
                {
                    double fundPlateMax;
                    if (!AutoTrackingEnabled)
                    {
                        if (MultipleTuningRanges)
                            fundPlateMax = System.Convert.ToDouble(B_Max_Wavelength);
                        else
                            fundPlateMax = System.Convert.ToDouble(A_Max_Wavelength);
                    }
                    else
                    {
                        double maxWavelength = this.MultipleTuningRanges ? System.Convert.ToDouble(B_Max_Wavelength) : System.Convert.ToDouble(A_Max_Wavelength);

                        if (!DisplayHarmonicWave )
                        {
                            if (AutoTrackData.MaxXtalRange*HarmonicFactor <= maxWavelength)
                                fundPlateMax = AutoTrackData.MaxXtalRange*HarmonicFactor;
                            else
                                fundPlateMax = maxWavelength;
                        }
                        else
                        {
                            if (AutoTrackData.MaxXtalRange*HarmonicFactor <= maxWavelength)
                            {
                                fundPlateMax = AutoTrackData.MaxXtalRange;
                            }
                            else
                            {
                                fundPlateMax = System.Math.Round((maxWavelength/2),3);
                            }
                        }
                    }
                    return fundPlateMax;
                }
            }
            /// <summary>
            /// Concatenates the two limits with default double formatting, so the number of
            /// decimals varies, unlike SHGTuningRange.
            /// </summary>
            public string TuningRange
            {
                get
                {
                    return TuningRangeMin + " nm to " + TuningRangeMax + " nm";
                }
            }
            /// <summary>
            /// Clamps the crystal range to half of A's minimum and half of the outer maximum,
            /// whatever the state of auto tracking or the display mode. Example: A min 700 and
            /// shmin 340 give 680, which is below 700, so the start is 350.000.
            /// </summary>
            public string SHGTuningRange
            {
                get
                {
                    //sh min will not be lower than start of A range
                    //sh max will not be over end of home A or B

                    double a_Min_WL = System.Convert.ToDouble(A_Min_Wavelength);
                    double home_WL;

                    if (MultipleTuningRanges)
                        home_WL = System.Convert.ToDouble(B_Max_Wavelength);
                    else
                        home_WL = System.Convert.ToDouble(A_Max_Wavelength);


                    double shmin = AutoTrackData.MinXtalRange;
                    double shmax = AutoTrackData.MaxXtalRange;

                    double shStart = shmin * HarmonicFactor < a_Min_WL ? a_Min_WL / HarmonicFactor : shmin;
                    double shEnd = shmax * HarmonicFactor > home_WL ? home_WL / HarmonicFactor : shmax;

                    return string.Format("{0:0.000}", shStart) + " nm to " + string.Format("{0:0.000}", shEnd) + " nm";
                }
            }

        /// <summary>
        /// Each motion or stage flag below also notifies Lock_Controls so bound controls re-query
        /// it.
        /// </summary>
        public bool PM_Motor_Moving
        {
            get { return pm_motor_moving; }
            set
            {
                pm_motor_moving = value;
                NotifyPropertyChanged("PM_Motor_Moving");
                NotifyPropertyChanged("Lock_Controls");
            }
        }
        public bool Homing
        {
            get { return homing ; }
            set { 
                homing = value;
                NotifyPropertyChanged("Homing");
                NotifyPropertyChanged("Lock_Controls");
            }
        }
        public bool Tuning
        {
            get { return tuning; }
            set
            {
                tuning = value;
                NotifyPropertyChanged("Tuning");
                NotifyPropertyChanged("Lock_Controls");
            }
        }
        public bool UnlockStage
        {
            get { return unlockStage; }
            set {
                unlockStage = value;
                NotifyPropertyChanged("UnlockStage");
                NotifyPropertyChanged("Lock_Controls");
            }
        }

        public bool LockStage
        {
            get { return lockStage; }
            set
            {
                lockStage = value;
                NotifyPropertyChanged("LockStage");
                NotifyPropertyChanged("Lock_Controls");
            }
        }
        /// <summary>
        /// Picks the home wavelength of the active range; In2ndRange is already false when multiple
        /// ranges are off.
        /// </summary>
        public double CurrentRange_HomeWavelength
        {
            get {
                if (In2ndRange)
                    return System.Convert.ToDouble(HomeB_Wavelength);
                else
                    return System.Convert.ToDouble(HomeA_Wavelength);
            }
        }
 
        public double AfterTunedWavelength
        {
            get { return afterTunedWavelength; }
            set
            {
                afterTunedWavelength = value;
                NotifyPropertyChanged("AfterTunedWavelength");
                NotifyPropertyChanged("DisplayTargetWavelength");

            }
        }
        /// <summary>
        /// Parses the formatted Current_Wavelength back and halves it. Example: "800.000" gives
        /// 400.
        /// </summary>
        public double HarmonicDisplayedWL
        {
            get
            {
                return System.Math.Round(System.Convert.ToDouble(Current_Wavelength)/2, 3);
            }
        }
        /// <summary>
        /// Recomputed on each read from the total current and home indexes, the active range's home
        /// wavelength and the two factors, then formatted to three decimals. The total indexes are
        /// always integers, but ScanCalibrationFactor and GratingFactor must parse as doubles or
        /// the read throws.
        /// </summary>
        public string Current_Wavelength
        {
            get
            {
                return string.Format( "{0:0.000}", WaveLenthTuningControl.CalcWavelength(System.Convert.ToInt32(Current_Total_Index), System.Convert.ToInt32(Home_Total_Index), CurrentRange_HomeWavelength, System.Convert.ToDouble(ScanCalibrationFactor), System.Convert.ToDouble(GratingFactor)));
            }
        }
        /// <summary>
        /// Target text entered by the user; it is also shown through DisplayTargetWavelength, so
        /// that property is notified as well.
        /// </summary>
        public string TuneWavelengthTo
        {
            get { return tuneToWavelength; }
            set {
                tuneToWavelength=value;
                NotifyPropertyChanged("TuneWavelengthTo");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }

        /// <summary>
        /// Step used when scrolling a wavelength value; it defaults to 0.001.
        /// </summary>
        double scrollChangeAmount = 0.001;
        public double ScrollChangeAmount
            {
                get { return scrollChangeAmount; }
                set
                {
                     scrollChangeAmount=value;
                    NotifyPropertyChanged("ScrollChangeAmount");
                }
            }

        /// <summary>
        /// Both factors feed CalcWavelength, so changing either notifies the wavelength and its
        /// harmonic.
        /// </summary>
        public string ScanCalibrationFactor
        {
            get { return scanCalibrationFactor; }
            set
            {
                scanCalibrationFactor = value;
                NotifyPropertyChanged("ScanCalibrationFactor");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");

            }
        }
        public string GratingFactor
        {
            get { return gratingFactor; }
            set
            {
                gratingFactor = value;
                NotifyPropertyChanged("GratingFactor");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");

            }
        }
        /// <summary>
        /// Index and offset add up to Current_Total_Index, so a change to either runs through to
        /// the wavelength display.
        /// </summary>
        public string Current_Index
        {
            get { return current_index; }
            set
            {
                current_index = value;
                NotifyPropertyChanged("Current_Index");
                NotifyPropertyChanged("Current_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");

            }
        }
        public string Current_Offset
        {
            get { return current_offset; }
            set
            {
                current_offset = value;
                NotifyPropertyChanged("Current_Offset");
                NotifyPropertyChanged("Current_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
            }
        }

        /// <summary>
        /// Notifies the text summaries and HomeBWith1stRange. TuningRangeMin is notified by the
        /// DisplayHarmonicWave and AutoTrackingEnabled setters.
        /// </summary>
        public string A_Min_Wavelength
        {
            get { return min_waveLength_A; }
            set
            {
                min_waveLength_A = value;
                NotifyPropertyChanged("A_Min_Wavelength");
                NotifyPropertyChanged("TuningRange");
                NotifyPropertyChanged("SHGTuningRange");
                NotifyPropertyChanged("HomeBWith1stRange");

            }
        }
        public string A_Max_Wavelength
        {
            get { return max_waveLength_A; }
            set
            {
                max_waveLength_A = value;
                NotifyPropertyChanged("A_Max_Wavelength");
                NotifyPropertyChanged("HomeBWith1stRange");

            }
        }

        /// <summary>
        /// Stored and notified, but no getter in this class reads B's minimum.
        /// </summary>
        public string B_Min_Wavelength
        {
            get { return min_waveLength_B; }
            set
            {
                min_waveLength_B = value;
                NotifyPropertyChanged("B_Min_Wavelength");
            }
        }
        public string B_Max_Wavelength
        {
            get { return max_waveLength_B; }
            set
            {
                max_waveLength_B = value ;
                NotifyPropertyChanged("B_Max_Wavelength");
                NotifyPropertyChanged("TuningRange");
                NotifyPropertyChanged("SHGTuningRange");
            }
        }

        /// <summary>
        /// The home wavelengths set the reference that CalcWavelength measures from, so every
        /// displayed wavelength is notified.
        /// </summary>
        public string HomeA_Wavelength
        {
            get { return homeA_waveLength; }
            set
            {
                homeA_waveLength = value ;
                NotifyPropertyChanged("HomeA_Wavelength");
                NotifyPropertyChanged("CurrentRange_HomeWavelength");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }

        public string HomeB_Wavelength
        {
            get { return homeB_waveLength; }
            set {
                homeB_waveLength = value ;
                NotifyPropertyChanged("HomeB_Wavelength");
                NotifyPropertyChanged("CurrentRange_HomeWavelength");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
                NotifyPropertyChanged("HomeBWith1stRange");
                NotifyPropertyChanged("DisplayTargetWavelength");

            }
        }

        /// <summary>
        /// Home position and offset add up to Home_Total_Index, the other input of CalcWavelength.
        /// </summary>
        public string HomePosition 
        {
            get { return homePosition; }
            set
            {
                homePosition = value;
                NotifyPropertyChanged("HomePosition");
                NotifyPropertyChanged("Home_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }
        public string HomeOffset
        {
            get { return homeOffset; }
            set
            {
                homeOffset = value;
                NotifyPropertyChanged("HomeOffset");
                NotifyPropertyChanged("Home_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }

        /// <summary>
        /// Returns the label "1st" or "2nd" for the active range, following In2ndRange.
        /// </summary>
        public string CurrentRange
        {
            get { 
                if (In2ndRange)
                    return "2nd";
                return "1st";
            }
        }

        /// <summary>
        /// Plain auto-property; setting it raises no notification.
        /// </summary>
        public bool TargetRangeIs2nd { get; set; }
        /// <summary>
        /// The getter reports false whenever multiple ranges are off, but the stored flag is kept,
        /// so turning multiple ranges back on restores the earlier value.
        /// </summary>
        public bool In2ndRange
        {
            get { 
                if (!MultipleTuningRanges)
                    return false;
                        
                return in2ndrange; 
            }
            set
            {
                in2ndrange = value;
                NotifyPropertyChanged("In2ndRange");
                NotifyPropertyChanged("CurrentRange");
                NotifyPropertyChanged("CurrentRange_HomeWavelength");
                NotifyPropertyChanged("Current_Wavelength");
                NotifyPropertyChanged("HarmonicDisplayedWL");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }

       /// <summary>
       /// TryParse leaves 0 for empty or non-integer text, so a bad part counts as zero instead of
       /// throwing. Example: "1200" and "-15" give "1185".
       /// </summary>
       public string Home_Total_Index
        {
            get {
                int home_pos, home_off;
                Int32.TryParse(HomePosition, out home_pos);
                Int32.TryParse(HomeOffset, out home_off);
                return "" + (home_pos + home_off);
            }
        }

        /// <summary>
        /// Same rule as Home_Total_Index: "5000" with a null offset gives "5000".
        /// </summary>
        public string Current_Total_Index
        {
            get
            {
                int cur_index, cur_off;

                Int32.TryParse(Current_Index, out cur_index);
                Int32.TryParse(Current_Offset, out cur_off);
                return "" + (cur_index + cur_off);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising when nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

		public bool MotorMoving
		{
            get
            {
                return motor_moving;
            }
			set
			{
                motor_moving = value;
				NotifyPropertyChanged("MotorMoving");
                NotifyPropertyChanged("Lock_Controls");

			}
		}

        /// <summary>
        /// Switching range mode changes In2ndRange, the outer maximum and the range texts, so all
        /// of them are notified.
        /// </summary>
        public bool MultipleTuningRanges
        {
            get
            {
                return multipleTuning;
            }
            set
            {
                multipleTuning = value;
                NotifyPropertyChanged("MultipleTuningRanges");
                NotifyPropertyChanged("In2ndRange");
                NotifyPropertyChanged("TuningRange");
                NotifyPropertyChanged("TuningRangeMax");
                NotifyPropertyChanged("SHGTuningRange");
                NotifyPropertyChanged("DisplayTargetWavelength");
            }
        }

        /// <summary>
        /// Computed from four checks; the setter ignores its value and only tells bindings to
        /// re-read. Cali_HomeSwitch and Cali_Enabled raise nothing themselves, so this setter is
        /// the way to refresh the views after they change.
        /// </summary>
        public bool MotorCalibrated
        {
            get
            {
                return Cali_HomeSwitch && Cali_Enabled && IndexWithinRange && HomeWithinRange;
            }
            set 
            {
                NotifyPropertyChanged("MotorCalibrated");
            }
        }

        /// <summary>
        /// Inclusive bounds checked against Current_Index alone, without the offset. Example:
        /// bounds 0–50000 and index "1200" give true. Text that is not an integer makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public bool IndexWithinRange
        {
            get { return (System.Convert.ToInt32(Current_Index) >= MinIndexAllowed && System.Convert.ToInt32(Current_Index) <= MaxIndexAllowed); }
        }
        /// <summary>
        /// Checks HomePosition without HomeOffset, against the same inclusive bounds.
        /// </summary>
        public bool HomeWithinRange
        {
            get { return (System.Convert.ToInt32(HomePosition) >= MinIndexAllowed && System.Convert.ToInt32(HomePosition) <= MaxIndexAllowed); }
        }
        
        /// <summary>
        /// Builds the multi-line report from the same checks that MotorCalibrated combines.
        /// </summary>
        public string CalibrationInfo
        {
            get
            {
                return "Calibration Results\nStatus: "+ (MotorCalibrated ? "Pass":"Failed" )
                + "\nMotor Enabled: " + Cali_Enabled
                + "\nHome Switch Enabled: " + Cali_HomeSwitch
                + "\nAllowed Index Ranged: " + MinIndexAllowed + " - " + MaxIndexAllowed
                + "\nIndex Witin Range : "+IndexWithinRange
                +"\nHome Within Range : "+HomeWithinRange;
            }
        }

        public bool Cali_HomeSwitch { get; set; }

        public bool Cali_Enabled { get; set; }


        /// <summary>
        /// With auto tracking off the controls stay enabled; with it on they follow the auto-track
        /// motor's calibration.
        /// </summary>
        public bool SHGEnableControls
        {
            get {
                return !AutoTrackingEnabled || (  AutoTrackingEnabled && AutoTrackData.MotorCalibrated); 
            }
        }

        double scanStartWL;
        public double ScanStartWL
        {
            get
            {
                return scanStartWL;
            }
            set
            {
                scanStartWL = value;
                NotifyPropertyChanged("ScanStartWL");
                NotifyPropertyChanged("OkToScan");
            }
        }

        double scanStopWL;
        public double ScanStopWL
        {
            get
            {
                return scanStopWL;
            }
            set
            {
                scanStopWL = value;
                NotifyPropertyChanged("ScanStopWL");
                NotifyPropertyChanged("OkToScan");
            }
        }

        double scanStepSize;
        public double ScanStepSize
        {
            get
            {
                return scanStepSize;
            }
            set
            {
                scanStepSize = value;
                NotifyPropertyChanged("ScanStepSize");
                NotifyPropertyChanged("OkToScan");
            }
        }

        /// <summary>
        /// The scan start, stop, step and delay setters notify OkToScan, which reads them.
        /// </summary>
        ushort scanDelay;
        public ushort ScanDelayTime
        {
            get
            {
                return scanDelay;
            }
            set
            {
                scanDelay = value;
                NotifyPropertyChanged("ScanDelayTime");
                NotifyPropertyChanged("OkToScan");
            }
        }

        /// <summary>
        /// Starts at 1; RepeatScanCount holds the separate running count.
        /// </summary>
        ushort repeatScanAmount = 1;
        public ushort RepeatScanAmount
        {
            get
            {
                return repeatScanAmount;
            }
            set
            {
                repeatScanAmount = value;
                NotifyPropertyChanged("RepeatScanAmount");
            }
        }

        ushort repeatScanCount ;
        public ushort RepeatScanCount
        {
            get
            {
                return repeatScanCount;
            }
            set
            {
                repeatScanCount = value;
                NotifyPropertyChanged("RepeatScanCount");
            }
        }

        bool scanScanningStarted;
        public bool ScanScanningHasStarted
        {
            get
            {
                return scanScanningStarted;
            }
            set
            {
                scanScanningStarted = value;
                NotifyPropertyChanged("ScanScanningHasStarted");
            }
        }

        /// <summary>
        /// A ushort is never negative, so the delay test always passes, and the result depends on
        /// the step being above zero and on the range check.
        /// </summary>
        public bool OkToScan
        {
            get
            {
                return ScanDelayTime>=0 && 
                    ScanStepSize>0
                    && ScanStartnStopSameRange();
            }
        }

        bool optModeNorm = true;
        public bool OpModeNormal {
            get {
                return optModeNorm;
            }
            set {
                optModeNorm = value;
                NotifyPropertyChanged("OpModeNormal");
            }
        }

        /// <summary>
        /// Decides whether the scan start, less a 5 nm margin, and the scan stop fall in the same
        /// tuning range. With auto tracking on, it writes each endpoint into
        /// AutoTrackData.TuneWavelengthTo and reads back TargetRange, halving them unless harmonic
        /// view is on. This leaves AutoTrackData's target set to the stop value. Example: start 800
        /// and stop 900 in fundamental view send "397.5" and then "450".
        /// </summary>
        bool ScanStartnStopSameRange()
        {
            bool ret = false;

            if (AutoTrackingEnabled)
            {
                // A start or stop of zero counts as unset and returns false.
                if (ScanStartWL != 0 && ScanStopWL != 0)
                {
                    int rangeIIndexStart = -1;
                    int rangeIIndexStop = -2;
                    AutoTrackData.TuneWavelengthTo = DisplayHarmonicWave ? "" + (ScanStartWL - 5) : "" + ((ScanStartWL - 5) / 2);
                    rangeIIndexStart = AutoTrackData.TargetRange;

                    AutoTrackData.TuneWavelengthTo = DisplayHarmonicWave ? "" + (ScanStopWL) : "" + (ScanStopWL / 2);
                    rangeIIndexStop = AutoTrackData.TargetRange;

                    if (rangeIIndexStart == rangeIIndexStop)
                        ret = true;
                    
                }
            }
                else
            if (MultipleTuningRanges)
            {
                // With A at 700–1000: start 720 and stop 950 both lie in A, so the result is true.
                // Start 1010 and stop 1200 give 1005, which is above 1000, so both lie in B and
                // the result is true. Start 1003 gives 998, which fails both tests, so the result
                // is false.
                if( ( (ScanStartWL - 5) >= System.Convert.ToDouble(A_Min_Wavelength) && 
                        ( ScanStartWL) <= System.Convert.ToDouble(A_Max_Wavelength) &&
                            ScanStopWL <= System.Convert.ToDouble(A_Max_Wavelength)) ||
                
                     ( (ScanStartWL - 5) > System.Convert.ToDouble(A_Max_Wavelength) &&
                           ScanStopWL > System.Convert.ToDouble(A_Max_Wavelength) ) )                                               
                ret = true;
            }
            else
            {
                // With a single range only the lower bound is checked, for the margin-adjusted
                // start and for the stop; no upper limit is applied.
                if ((ScanStartWL - 5) >= System.Convert.ToDouble(A_Min_Wavelength) &&
                           ScanStopWL >= System.Convert.ToDouble(A_Min_Wavelength))
                    ret = true;
            }

            return ret;
        }
       
    }
}
