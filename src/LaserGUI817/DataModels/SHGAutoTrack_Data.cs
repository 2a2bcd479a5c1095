/*
 * Keeps the state for automatic tuning of a motor-driven stage across several crystals, each with
 * two ranges A and B, and raises PropertyChanged so bound controls follow. A range is encoded as
 * one integer, crystal * 2 + range, so 0 is 1A, 1 is 1B and 2 is 2A, matching the RangeList
 * labels. Setting NoCrystals sizes the grids and the crystal list, and setting CurrentRange then
 * caches the current crystal's scale and home wavelengths. Setting TuneWavelengthTo marks which
 * ranges can reach that wavelength. Reading TargetRange picks one of them, caches the target
 * values and sets the unlock and crystal-change flags that are read afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LaserGUI817.DataModels
{
    public class SHGAutoTrack_Data : INotifyPropertyChanged
    {
        BindingList<AutoCrystal_Data> crystals;
        List<string> rangelist;
        string current_index;
        string current_offset;
        string homePosition;
        string homeOffset;
        /// <summary>
        /// Default target text; validmoves is not filled from it until TuneWavelengthTo is set, so
        /// before that TargetRange finds no valid range and returns the current one.
        /// </summary>
        string tuneToWavelength = "400.000";
        double afterTunedWavelength;
        int noCrystals = 3;
        bool unlockStage;
        bool lockStage;
        bool homing;
        bool tuning;
        bool motor_moving;
        bool changeCrystal;
        bool unlockingRequired;
        bool crystalChangeRequired;
        bool lockcontrols;
        bool tuningComplete = true;
        /// <summary>
        /// Inclusive bounds used by IndexWithinRange and HomeWithinRange.
        /// </summary>
        int minIndex = 1000;
        int maxIndex = 65000;
        int calcIndexChanage;
        
        //this method clears some flags so they are clean for a new tuning

        public void Reset()
        {
            // The fields are written directly, so no PropertyChanged events fire here; lockStage
            // and the index, offset and range values are left as they are.
            unlockStage = false;
            homing = false;
            tuning = false;
            motor_moving = false;
            changeCrystal = false;
            unlockingRequired = false;
            crystalChangeRequired = false;
            lockcontrols = false;
            tuningComplete = true;
            calcIndexChanage = 0;
        }

        double currentrangehomeWL;
        double currentrangeScale;
        double currentMid;
        double currentXtalHomeA;
        double currentXtalHomeB;

        double targethomeWL;
        double targetScale;
        double targetxtalHomeA;
        double targetxtalHomeB;

        int currentXtal;
        int targetXtal;
        /// <summary>
        /// currentRange is a one-hot grid [crystal, range] marking the selected range; validmoves
        /// marks each range whose span contains the tuning target. Both are sized [noCrystals, 2].
        /// </summary>
        bool[,] currentRange;
        bool[,] validmoves;

        public SHGAutoTrack_Data()
        {
            crystals = new BindingList<AutoCrystal_Data>();

            // Sized for three crystals to match the default noCrystals; the crystal list itself
            // starts empty, so crystals must be added before CurrentRange is set.
            currentRange = new bool[3,2];  //max crystals is 3
            validmoves = new bool[3, 2];

            currentRange[0, 0] = true;  //default current rangle to the first one of the first crystal

            rangelist = new List<string>();

            for (int i = 0; i < 3; i++)
            {
                // Labels follow the range encoding: position 0 is "1A", 1 is "1B", 2 is "2A", and
                // so on.
                rangelist.Add(((i + 1).ToString() + "A"));
                rangelist.Add(((i + 1).ToString() + "B"));
            }
        }

        public List<string> RangeList { get { return rangelist; } }

        public int CalcIndexChange
        {
            get { return calcIndexChanage; }
            set { calcIndexChanage = value; NotifyPropertyChanged("CalcIndexChange"); }
        }

        public bool AllHomeBCalibrated
        {
            get
            {
                // True when every crystal reports HomeBWith1stRange, and also true when there are
                // no crystals.
                bool result = true;
                for (int i = 0; i < crystals.Count; i++)
                {
                    if (crystals[i].HomeBWith1stRange == false)
                    {
                        result = false;
                        break;
                    }
                }
                return result;
            }
        }

        public double MinXtalRange
        {
            get
            {
                // Seeds the minimum from the first crystal, so the list must not be empty; the
                // BindingList indexer throws ArgumentOutOfRangeException otherwise.
                double result = Convert.ToDouble(crystals[0].MinWavelength);

                for (int i = 0; i < crystals.Count; i++)
                {
                    double current = Convert.ToDouble(crystals[i].MinWavelength);
                    if (current < result)
                        result = current;
                }

                return result;
            }

        }

        public double MaxXtalRange
        {
            get
            {
                // Starts at 0 and keeps the largest upper end: MaxWavelength for crystals with
                // multiple tuning ranges, MidWavelength for the others. With no crystals the
                // result is 0.
                double result = 0;

                for (int i = 0; i < crystals.Count; i++)
                {
                    double current;
                    if (crystals[i].MultipleTuningRanges)
                        current = Convert.ToDouble(crystals[i].MaxWavelength);
                    else
                        current = Convert.ToDouble(crystals[i].MidWavelength);

                    if (current > result)
                        result = current;
                }

                return result;
            }
        }

        public int MinIndexAllowed
        {
            get { return minIndex; }
            set { minIndex = value; NotifyPropertyChanged("MinIndexAllowed"); }
        }

        public int MaxIndexAllowed
        {
            get { return maxIndex; }
            set { maxIndex = value; NotifyPropertyChanged("MaxIndexAllowed"); }
        }

        public double AfterTunedWavelength
        {
            get { return afterTunedWavelength; }
            set { afterTunedWavelength = value; NotifyPropertyChanged("AfterTunedWavelength"); }
        }

        public bool TuningComplete
        {
            get { return tuningComplete; }
            set { tuningComplete = value; NotifyPropertyChanged("TuningComplete"); }
        }

        public bool Lock_Controls
        {
            get { return lockcontrols; }
            set { lockcontrols = value; NotifyPropertyChanged("Lock_Controls"); }
        }

        public bool ChangeCrystal
        {
            get { return changeCrystal; }
            // Also announces TargetWavelengthXtal, so views showing the target crystal re-read it.
            set { changeCrystal = value; NotifyPropertyChanged("TargetWavelengthXtal"); NotifyPropertyChanged("ChangeCrystal"); }
        }

        public bool MotorMoving
        {
            get { return motor_moving; }
            // Lock_Controls is a stored flag; the extra notification only makes bindings re-read
            // it when the motion state changes.
            set { motor_moving = value; NotifyPropertyChanged("MotorMoving"); NotifyPropertyChanged("Lock_Controls"); }
        }

        public bool Homing
        {
            get { return homing; }
            set { homing = value; NotifyPropertyChanged("Homing"); NotifyPropertyChanged("Lock_Controls"); }
        }

        public bool Tuning
        {

            get { return tuning; }
            set { tuning = value; NotifyPropertyChanged("Tuning"); NotifyPropertyChanged("Lock_Controls"); }
        }

        public bool UnlockStage
        {
            get { return unlockStage; }
            set { unlockStage = value; NotifyPropertyChanged("UnlockStage"); NotifyPropertyChanged("Lock_Controls"); }
        }
        public bool LockStage
        {
            get { return lockStage; }
            set { lockStage = value; NotifyPropertyChanged("LockStage"); NotifyPropertyChanged("Lock_Controls"); }
        }

        public int NoCrystals
        {
            get { return noCrystals; }
            set
            {
                // The value must be at least 1: with 0 the new grid has no [0,0] cell, and the
                // write below throws.
                noCrystals = value;
                // Rebuilding resets the selection to range 1A and clears all valid moves, but
                // currentXtal and the cached current values keep their old contents until
                // CurrentRange is set again.
                currentRange = new bool[noCrystals, 2];
                currentRange[0, 0] = true;

                validmoves = new bool[noCrystals, 2];

                rangelist.Clear();
                for (int i = 0; i < noCrystals; i++)
                {
                    rangelist.Add(((i + 1).ToString() + "A"));
                    rangelist.Add(((i + 1).ToString() + "B"));
                }

                // The crystal list is padded with all-"0" entries or trimmed from its end to
                // match, e.g. going from 3 to 2 removes the third crystal and keeps the first two.
                if (crystals.Count < noCrystals)
                {
                    while (crystals.Count != noCrystals)
                        crystals.Add(new AutoCrystal_Data("0", "0", "0", "0", "0", "0"));
                }
                else if (crystals.Count > noCrystals)
                {
                    int i = crystals.Count - 1;
                    while (crystals.Count != noCrystals)
                        crystals.RemoveAt(i--);
                }

                NotifyPropertyChanged("NoCrystals");
            }
        }

        public double CurrentMidWL
        {
            get
            {
                return currentMid;
            }
        }

        public double CurrentRange_HomeWL
        {
            get { return currentrangehomeWL; }
        }

        public double CurrentRange_Scale
        {
            get { return currentrangeScale; }
        }

        public int CurrentXtal
        {
            get { return currentXtal; }
        }

        public double CurrentXtalHomeA
        {
            get { return currentXtalHomeA; }
        }

        public double CurrentXtalHomeB
        {
            get { return currentXtalHomeB; }
        }

        public int CurrentRange
        {
            get
            {
                // Returns the first marked cell as crystal * 2 + range. If no cell is marked, both
                // loops run out and the result is noCrystals * 2 + 2, e.g. 8 for three crystals.
                int crystal = 0;
                int range = 0;
                bool foundRange = false;

                for (crystal = 0; crystal < noCrystals; crystal++)
                {
                    for (range = 0; range < 2; range++)
                    {
                        if (currentRange[crystal, range])
                        {
                            foundRange = true;
                            break;
                        }
                    }
                    if (foundRange)
                        break;
                }

                return (crystal * 2) + range;
            }
            set
            {
                // Values at or past noCrystals * 2 are ignored, with no event.
                if (value >= (noCrystals * 2))
                    return;

                int crystal;
                int range;
                for (crystal = 0; crystal < noCrystals; crystal++)
                {
                    for (range = 0; range < 2; range++)
                    {
                        currentRange[crystal, range] = false;
                    }
                }

                // Decodes the range number: 3 gives crystal 1 and range 1 (label "2B"), so the
                // home wavelength below comes from that crystal's HomeBWavelength. currentXtal is
                // zero-based.
                crystal = value / 2;
                range = value % 2;
                currentXtal = crystal;
                currentRange[crystal, range] = true;

                currentrangeScale = Convert.ToDouble(crystals[crystal].Scale);
                currentMid = Convert.ToDouble(crystals[crystal].MidWavelength);

                currentXtalHomeA = Convert.ToDouble(crystals[crystal].HomeAWavelength);
                currentXtalHomeB = Convert.ToDouble(crystals[crystal].HomeBWavelength);

                currentrangehomeWL = Convert.ToDouble((range == 0) ? crystals[crystal].HomeAWavelength : crystals[crystal].HomeBWavelength);

                NotifyPropertyChanged("CurrentRange");
                NotifyPropertyChanged("Current_Wavelength");
            }
        }

        public string Current_Wavelength
        {
            get
            {
                // Delegates to SHGAutoTrackingControl.CalcWavelength with the current range's home
                // wavelength and scale and the two total indexes, then formats the result to three
                // decimals.
                return String.Format("{0:0.000}", ControlClasses.SHGAutoTrackingControl.CalcWavelength(CurrentRange_HomeWL, CurrentRange_Scale, Convert.ToInt32(Current_Total_Index), Convert.ToInt32(Home_Total_Index)));
            }
        }

        public BindingList<AutoCrystal_Data> Crystals { get { return crystals; } }

        public string Current_Index
        {
            get
            {
                return current_index;
            }
            set
            {
                // Changing the index also changes the derived total index and wavelength, so their
                // names are raised too, letting bound views refresh.
                current_index = value;
                NotifyPropertyChanged("Current_Index");
                NotifyPropertyChanged("Current_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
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
            }
        }

        public string HomePosition
        {
            get { return homePosition; }
            set
            {
                homePosition = value;
                NotifyPropertyChanged("HomePosition");
                NotifyPropertyChanged("Home_Total_Index");
                NotifyPropertyChanged("Current_Wavelength");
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
            }
        }

        public string Home_Total_Index
        {
            get
            {
                // TryParse leaves 0 for null or non-numeric text, so a missing part counts as
                // zero; e.g. position "12000" with offset "-50" gives "11950".
                int hpos;
                int.TryParse(this.HomePosition, out hpos);
                int hoff;
                int.TryParse(this.HomeOffset, out hoff);
                return (hpos + hoff).ToString();
            }
        }

        public string Current_Total_Index
        {
            get
            {
                int cpos;
                int.TryParse(this.Current_Index, out cpos);
                int coff;
                int.TryParse(this.Current_Offset, out coff);
                return (cpos + coff).ToString();
            }
        }

        public void AddCrstal(string minwave, string midwave, string maxwave, string homeawave, string homebwave, string slope)
        {
            // Appends a crystal without changing noCrystals, RangeList or the range grids.
            AutoCrystal_Data crystal = new AutoCrystal_Data(minwave, midwave, maxwave, homeawave, homebwave, slope);
            crystals.Add(crystal);
        }

        public string TuneWavelengthTo
        {
            get { return tuneToWavelength; }
            set { tuneToWavelength = value; FillValidMoves(Convert.ToDouble(tuneToWavelength)); NotifyPropertyChanged("TuneWavelengthTo"); NotifyPropertyChanged("TargetRange"); }
        }

        public int TargetWavelengthXtal
        {
            // One-based crystal number, unlike the zero-based CurrentXtal.
            get { return targetXtal; }
        }

        public double TargetXtalHomeA
        {
            get { return targetxtalHomeA; }
        }

        public double TargetXtalHomeB
        {
            get { return targetxtalHomeB; }
        }

        public double TargetHomeWavelength
        {
            get { return targethomeWL; }
        }

        public double TargetScale
        {
            get { return targetScale; }
        }

        public int TargetRange
        {
            get
            {
                // Reading this getter has side effects: it clears and sets the UnlockRequired and
                // CrystalChangeRequired flags and fills the target caches, so those values only
                // mean something after a read.
                int current = this.CurrentRange;

                int currentcrystal = current / 2;
                int currentrange = current % 2;

                int z = currentrange;
                int y = currentcrystal;

                bool found = false;
                unlockingRequired = false; crystalChangeRequired = false;

                // The search starts at the current cell, tries the other range of the same
                // crystal, then moves to the next crystal, wrapping round. z is not reset between
                // crystals, but two flips bring it back to its start, so each crystal is tried
                // from the current range letter first.
                for (int i = 0; i < noCrystals; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        if (validmoves[y, z])
                        {
                            found = true;
                            break;
                        }
                        else
                        {
                            z = (z + 1) % 2;
                        }
                    }
                    if (found)
                        break;
                    else
                    {
                        y = (y + 1) % noCrystals;
                    }
                }

                // Example with three crystals, current range 2 ("2A") and only 3B valid: [1,0] and
                // [1,1] fail, then [2,0] fails and [2,1] matches. The result is 5, both flags are
                // set and targetXtal is 3. If nothing is valid, y and z wrap back to the current
                // cell and neither flag is set.
                if (y != currentcrystal)
                    crystalChangeRequired = true;
                if (z != currentrange)
                    unlockingRequired = true;

                targetXtal = y + 1;
                targetScale = Convert.ToDouble(crystals[y].Scale);

                targetxtalHomeA = Convert.ToDouble(crystals[y].HomeAWavelength);
                targetxtalHomeB = Convert.ToDouble(crystals[y].HomeBWavelength);

                targethomeWL = Convert.ToDouble((z == 0) ? crystals[y].HomeAWavelength : crystals[y].HomeBWavelength);

                return (y * 2) + z;
            }
        }

        public bool UnlockRequired
        {
            get
            {
                return unlockingRequired;
            }
        }

        public bool CrystalChangeRequired
        {
            get
            {
                return crystalChangeRequired;
            }
        }

        void FillValidMoves(double targetWL)
        {
            // Clears the grid for noCrystals rows, then, for each crystal, marks the one range
            // that AutoCrystal_Data.TargetWL_Within_Range reports when it returns true.
            for (int i = 0; i < noCrystals; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    validmoves[i, j] = false;
                }
            }

            for (int i = 0; i < crystals.Count; i++)
            {
                int range;
                if (crystals[i].TargetWL_Within_Range(targetWL, out range))
                    validmoves[i, range] = true;
            }
        }

        /// <summary>
        /// All four checks must pass; &amp;&amp; stops at the first false one, so the later index
        /// conversions are skipped when an earlier check fails.
        /// </summary>
        public bool MotorCalibrated { get { return (Cali_HomeSwitch && Cali_Enabled && IndexWithinRange && HomeWithinRange); } }

        public bool IndexWithinRange
        {
            // Convert.ToInt32 gives 0 for a null index, which fails the default lower bound of
            // 1000, and it throws FormatException for non-numeric text, unlike the TryParse used
            // for the totals. Both bounds are inclusive, e.g. "65000" passes and "65001" fails.
            get { return ((Convert.ToInt32(Current_Index) >= this.MinIndexAllowed) && (Convert.ToInt32(Current_Index) <= this.MaxIndexAllowed)); }
        }

        public bool HomeWithinRange
        {
            get { return ((Convert.ToInt32(HomePosition) >= this.MinIndexAllowed) && (Convert.ToInt32(HomePosition) <= this.MaxIndexAllowed)); }
        }

        public bool Cali_HomeSwitch { get; set; }

        public bool Cali_Enabled { get; set; }

        public string CalibrationInfo
        {
            get
            {
                // Booleans print as True or False, and the index bounds appear as "min - max".
                return "Calibration Results" +
                    "\nStatus: " + (this.MotorCalibrated ? "Pass" : "Failed") +
                    "\nMotor Enabled: " + this.Cali_Enabled +
                    "\nHome Switch Enabled: " + this.Cali_HomeSwitch +
                    "\nAllowed Index Ranged: " + this.MinIndexAllowed + " - " + this.MaxIndexAllowed +
                    "\nIndex Witin Range : " + this.IndexWithinRange +
                    "\nHome Within Range : " + this.HomeWithinRange;
            }
        }
              
        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
    
}
