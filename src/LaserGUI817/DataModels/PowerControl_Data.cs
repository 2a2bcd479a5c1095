using System;
using System.ComponentModel;
using LaserGUI817.ControlClasses;

namespace LaserGUI817.DataModels
{
    /// <summary>
    /// Power readings, power feedback limits, the power-monitor shutter sensor and the power
    /// attenuator table. The constant-power loop in MainWindow uses CalculateCurrentChange and
    /// PowerWithinThreshold.
    /// </summary>
    public class PowerControl_Data : INotifyPropertyChanged
    {
        /// <summary>
        /// An eleven-column row of the attenuator grid; the indexer always writes and raises a
        /// notice, while the named setters write only when WriteBack is true.
        /// </summary>
        public class PA_Row_Data : INotifyPropertyChanged
        {
            private string[] row_s;
            private int rownum;
            private string rowname;

            public bool WriteBack { get; set; }

            public string RowName { get { return rowname; } }

            public int _rownum { get { return rownum; } }

            public PA_Row_Data(int row, string _rowname)
            {
                rownum = row;
                rowname = _rowname;
                // Cells 0 to 10, starting as null.
                row_s = new string[11];
            }

            public string this[int index]
            {
                get
                {
                    return row_s[index];
                }
                set
                {
                    row_s[index] = value;
                    NotifyPropertyChanged("_" + index);
                }
            }

            public string _0 { get { return row_s[0]; } set { if (WriteBack) row_s[0] = value; } }
            public string _1 { get { return row_s[1]; } set { if (WriteBack) row_s[1] = value; } }
            public string _2 { get { return row_s[2]; } set { if (WriteBack) row_s[2] = value; } }
            public string _3 { get { return row_s[3]; } set { if (WriteBack) row_s[3] = value; } }
            public string _4 { get { return row_s[4]; } set { if (WriteBack) row_s[4] = value; } }
            public string _5 { get { return row_s[5]; } set { if (WriteBack) row_s[5] = value; } }
            public string _6 { get { return row_s[6]; } set { if (WriteBack) row_s[6] = value; } }
            public string _7 { get { return row_s[7]; } set { if (WriteBack) row_s[7] = value; } }
            public string _8 { get { return row_s[8]; } set { if (WriteBack) row_s[8] = value; } }
            public string _9 { get { return row_s[9]; } set { if (WriteBack) row_s[9] = value; } }
            public string _10 { get { return row_s[10]; } set { if (WriteBack) row_s[10] = value; } }

            public event PropertyChangedEventHandler PropertyChanged;
            void NotifyPropertyChanged(String name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private string _ave_power;
        private string _act_power;
        private string _power_atten;
        private string _diode_1_power;
        private string _diode_2_power;
        private string _diode_3_power;
        private string _diode_4_power;
        private string _laser_power;
        private string _shg_power;

        private string _user_cpower_low;
        private string _user_cpower_high;
        private bool _user_cpower_limit_enabled;

        private double _current_div_low;
        private double _current_div_high;
        private double _power_div_low;
        private double _power_div_high;

        private ushort _selected_power;
        private int _selected_pm_shutter;
        private bool[] _pm_shutter_bits = new bool[16];

        private bool _constant_power_enabled;
        /// <summary>
        /// Power reading taken when constant power is switched on; 0 means none.
        /// </summary>
        private double _target_power;

        BindingList<PA_Row_Data> patable;

        public BindingList<PA_Row_Data> Pow_Atten_Table { get { return patable; } }

        public PowerControl_Data()
        {
            patable = new BindingList<PA_Row_Data>();
            for (int i = 0; i < 10; i++)
            {
                // Row i covers i*10% to i*10+10%; row names read "0%" up to "90%".
                patable.Add(new PA_Row_Data(i, (i * 10).ToString() + "%"));
            }
        }

        /// <summary>
        /// The device table, 10 rows by 10 columns (board memory 0x0802 on, 20 bytes a row). Device
        /// column j is grid column j + 1, since grid column 0 is the 0% column. Setting the last
        /// column of a row also fills the 0% cell of the next row, which is the same percent.
        /// </summary>
        public string this[int i, int j]
        {
            get
            {
                return patable[i][j + 1];
            }
            set
            {
                patable[i][j + 1] = value;
                NotifyPropertyChanged("_" + i + "_" + j);
                if (j == 9 && i < 9)
                    patable[i + 1][0] = value;
            }
        }

        /// <summary>
        /// The 0% word at 0x0800, held in the first grid row's 0% cell.
        /// </summary>
        public string Rowoffset
        {
            get { return patable[0][0]; }
            set { patable[0][0] = value; NotifyPropertyChanged("Rowoffset"); }
        }

        /// <summary>
        /// Device table cells by row and column, for bindings such as "_2_5".
        /// </summary>
        public string _0_0 { get { return this[0, 0]; } }
        public string _0_1 { get { return this[0, 1]; } }
        public string _0_2 { get { return this[0, 2]; } }
        public string _0_3 { get { return this[0, 3]; } }
        public string _0_4 { get { return this[0, 4]; } }
        public string _0_5 { get { return this[0, 5]; } }
        public string _0_6 { get { return this[0, 6]; } }
        public string _0_7 { get { return this[0, 7]; } }
        public string _0_8 { get { return this[0, 8]; } }
        public string _0_9 { get { return this[0, 9]; } }
        public string _1_0 { get { return this[1, 0]; } }
        public string _1_1 { get { return this[1, 1]; } }
        public string _1_2 { get { return this[1, 2]; } }
        public string _1_3 { get { return this[1, 3]; } }
        public string _1_4 { get { return this[1, 4]; } }
        public string _1_5 { get { return this[1, 5]; } }
        public string _1_6 { get { return this[1, 6]; } }
        public string _1_7 { get { return this[1, 7]; } }
        public string _1_8 { get { return this[1, 8]; } }
        public string _1_9 { get { return this[1, 9]; } }
        public string _2_0 { get { return this[2, 0]; } }
        public string _2_1 { get { return this[2, 1]; } }
        public string _2_2 { get { return this[2, 2]; } }
        public string _2_3 { get { return this[2, 3]; } }
        public string _2_4 { get { return this[2, 4]; } }
        public string _2_5 { get { return this[2, 5]; } }
        public string _2_6 { get { return this[2, 6]; } }
        public string _2_7 { get { return this[2, 7]; } }
        public string _2_8 { get { return this[2, 8]; } }
        public string _2_9 { get { return this[2, 9]; } }
        public string _3_0 { get { return this[3, 0]; } }
        public string _3_1 { get { return this[3, 1]; } }
        public string _3_2 { get { return this[3, 2]; } }
        public string _3_3 { get { return this[3, 3]; } }
        public string _3_4 { get { return this[3, 4]; } }
        public string _3_5 { get { return this[3, 5]; } }
        public string _3_6 { get { return this[3, 6]; } }
        public string _3_7 { get { return this[3, 7]; } }
        public string _3_8 { get { return this[3, 8]; } }
        public string _3_9 { get { return this[3, 9]; } }
        public string _4_0 { get { return this[4, 0]; } }
        public string _4_1 { get { return this[4, 1]; } }
        public string _4_2 { get { return this[4, 2]; } }
        public string _4_3 { get { return this[4, 3]; } }
        public string _4_4 { get { return this[4, 4]; } }
        public string _4_5 { get { return this[4, 5]; } }
        public string _4_6 { get { return this[4, 6]; } }
        public string _4_7 { get { return this[4, 7]; } }
        public string _4_8 { get { return this[4, 8]; } }
        public string _4_9 { get { return this[4, 9]; } }
        public string _5_0 { get { return this[5, 0]; } }
        public string _5_1 { get { return this[5, 1]; } }
        public string _5_2 { get { return this[5, 2]; } }
        public string _5_3 { get { return this[5, 3]; } }
        public string _5_4 { get { return this[5, 4]; } }
        public string _5_5 { get { return this[5, 5]; } }
        public string _5_6 { get { return this[5, 6]; } }
        public string _5_7 { get { return this[5, 7]; } }
        public string _5_8 { get { return this[5, 8]; } }
        public string _5_9 { get { return this[5, 9]; } }
        public string _6_0 { get { return this[6, 0]; } }
        public string _6_1 { get { return this[6, 1]; } }
        public string _6_2 { get { return this[6, 2]; } }
        public string _6_3 { get { return this[6, 3]; } }
        public string _6_4 { get { return this[6, 4]; } }
        public string _6_5 { get { return this[6, 5]; } }
        public string _6_6 { get { return this[6, 6]; } }
        public string _6_7 { get { return this[6, 7]; } }
        public string _6_8 { get { return this[6, 8]; } }
        public string _6_9 { get { return this[6, 9]; } }
        public string _7_0 { get { return this[7, 0]; } }
        public string _7_1 { get { return this[7, 1]; } }
        public string _7_2 { get { return this[7, 2]; } }
        public string _7_3 { get { return this[7, 3]; } }
        public string _7_4 { get { return this[7, 4]; } }
        public string _7_5 { get { return this[7, 5]; } }
        public string _7_6 { get { return this[7, 6]; } }
        public string _7_7 { get { return this[7, 7]; } }
        public string _7_8 { get { return this[7, 8]; } }
        public string _7_9 { get { return this[7, 9]; } }
        public string _8_0 { get { return this[8, 0]; } }
        public string _8_1 { get { return this[8, 1]; } }
        public string _8_2 { get { return this[8, 2]; } }
        public string _8_3 { get { return this[8, 3]; } }
        public string _8_4 { get { return this[8, 4]; } }
        public string _8_5 { get { return this[8, 5]; } }
        public string _8_6 { get { return this[8, 6]; } }
        public string _8_7 { get { return this[8, 7]; } }
        public string _8_8 { get { return this[8, 8]; } }
        public string _8_9 { get { return this[8, 9]; } }
        public string _9_0 { get { return this[9, 0]; } }
        public string _9_1 { get { return this[9, 1]; } }
        public string _9_2 { get { return this[9, 2]; } }
        public string _9_3 { get { return this[9, 3]; } }
        public string _9_4 { get { return this[9, 4]; } }
        public string _9_5 { get { return this[9, 5]; } }
        public string _9_6 { get { return this[9, 6]; } }
        public string _9_7 { get { return this[9, 7]; } }
        public string _9_8 { get { return this[9, 8]; } }
        public string _9_9 { get { return this[9, 9]; } }

        public string AVE_POWER
        {
            get { return _ave_power; }
            set { _ave_power = value; NotifyPropertyChanged("AVE_POWER"); }
        }

        public string ACT_POWER
        {
            get { return _act_power; }
            set { _act_power = value; NotifyPropertyChanged("ACT_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string POWER_ATTEN
        {
            get { return _power_atten; }
            set { _power_atten = value; NotifyPropertyChanged("POWER_ATTEN"); }
        }

        public string DIODE_1_POWER
        {
            get { return _diode_1_power; }
            set { _diode_1_power = value; NotifyPropertyChanged("DIODE_1_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string DIODE_2_POWER
        {
            get { return _diode_2_power; }
            set { _diode_2_power = value; NotifyPropertyChanged("DIODE_2_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string DIODE_3_POWER
        {
            get { return _diode_3_power; }
            set { _diode_3_power = value; NotifyPropertyChanged("DIODE_3_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string DIODE_4_POWER
        {
            get { return _diode_4_power; }
            set { _diode_4_power = value; NotifyPropertyChanged("DIODE_4_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string LASER_POWER
        {
            get { return _laser_power; }
            set { _laser_power = value; NotifyPropertyChanged("LASER_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string SHG_POWER
        {
            get { return _shg_power; }
            set { _shg_power = value; NotifyPropertyChanged("SHG_POWER"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        /// <summary>
        /// Power monitor in use, numbered as PowerMonitorType: 0-3 PM1-PM4, 4 laser, 5 SHG.
        /// </summary>
        public ushort SelectedPower
        {
            get { return _selected_power; }
            set { _selected_power = value; NotifyPropertyChanged("SelectedPower"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        /// <summary>
        /// The reading of the selected power monitor; ACT_POWER when none of the six is selected.
        /// </summary>
        private string SelectedPowerReading
        {
            get
            {
                switch (_selected_power)
                {
                    case 0: return _diode_1_power;
                    case 1: return _diode_2_power;
                    case 2: return _diode_3_power;
                    case 3: return _diode_4_power;
                    case 4: return _laser_power;
                    case 5: return _shg_power;
                    default: return _act_power;
                }
            }
        }

        /// <summary>
        /// Shutter sensor word (0x073C), index 0 least significant; bits 0-3 pick PM1-PM4.
        /// </summary>
        public bool[] PMShutterSenseBits
        {
            get { return _pm_shutter_bits; }
            set
            {
                _pm_shutter_bits = value;
                // The reported PM becomes the selection.
                for (int i = 0; i < 4; i++)
                {
                    if (_pm_shutter_bits[i])
                    {
                        _selected_pm_shutter = i;
                        break;
                    }
                }
                NotifyPropertyChanged("PM1_Shutter_Enable");
                NotifyPropertyChanged("PM2_Shutter_Enable");
                NotifyPropertyChanged("PM3_Shutter_Enable");
                NotifyPropertyChanged("PM4_Shutter_Enable");
            }
        }

        /// <summary>
        /// PM used as shutter sensor, 0-3. Setting it makes bits 0-3 of PMShutterSenseBits select
        /// only that PM, ready for Set_PMShutterSensor; the PMx_Shutter_Enable bindings follow the
        /// bits the controller reports back.
        /// </summary>
        public int SelectedPM_Shutter
        {
            get { return _selected_pm_shutter; }
            set
            {
                _selected_pm_shutter = value;
                for (int i = 0; i < 4; i++)
                    _pm_shutter_bits[i] = (i == value);
            }
        }

        public bool PM1_Shutter_Enable { get { return _pm_shutter_bits[0]; } }
        public bool PM2_Shutter_Enable { get { return _pm_shutter_bits[1]; } }
        public bool PM3_Shutter_Enable { get { return _pm_shutter_bits[2]; } }
        public bool PM4_Shutter_Enable { get { return _pm_shutter_bits[3]; } }

        /// <summary>
        /// Constant-power limits in W, as text.
        /// </summary>
        public string UserConstantPowerLow
        {
            get { return _user_cpower_low; }
            set { _user_cpower_low = value; NotifyPropertyChanged("UserConstantPowerLow"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public string UserConstantPowerHigh
        {
            get { return _user_cpower_high; }
            set { _user_cpower_high = value; NotifyPropertyChanged("UserConstantPowerHigh"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        public bool UserConstantPowerLimitEnabled
        {
            get { return _user_cpower_limit_enabled; }
            set { _user_cpower_limit_enabled = value; NotifyPropertyChanged("UserConstantPowerLimitEnabled"); NotifyPropertyChanged("PowerWithinThreshold"); }
        }

        /// <summary>
        /// Feedback limits, used as fractions of the present value (0.05 is 5%): the current ones
        /// bound each current step (MainWindow), the power ones the band around the target power.
        /// </summary>
        public double CurrentDivLowPercent
        {
            get { return _current_div_low; }
            set { _current_div_low = value; NotifyPropertyChanged("CurrentDivLowPercent"); }
        }

        public double CurrentDivHighPercent
        {
            get { return _current_div_high; }
            set { _current_div_high = value; NotifyPropertyChanged("CurrentDivHighPercent"); }
        }

        public double PowerDivLowPercent
        {
            get { return _power_div_low; }
            set { _power_div_low = value; NotifyPropertyChanged("PowerDivLowPercent"); }
        }

        public double PowerDivHighPercent
        {
            get { return _power_div_high; }
            set { _power_div_high = value; NotifyPropertyChanged("PowerDivHighPercent"); }
        }

        /// <summary>
        /// True when LDD1 is the feedback diode, false for LDD2.
        /// </summary>
        public bool Ldd1Selected { get; set; }

        /// <summary>
        /// Switching on takes the selected power reading as the power to hold; switching off
        /// forgets it.
        /// </summary>
        public bool ConstantPowerEnabled
        {
            get { return _constant_power_enabled; }
            set
            {
                // A reading that does not parse leaves the target at 0.
                if (value && !_constant_power_enabled)
                    double.TryParse(SelectedPowerReading, out _target_power);
                else if (!value)
                    _target_power = 0;
                _constant_power_enabled = value;
                NotifyPropertyChanged("ConstantPowerEnabled");
            }
        }

        /// <summary>
        /// True while the user limits are off, or the selected power reading lies within
        /// UserConstantPowerLow..High. A reading or limit that does not parse counts as outside.
        /// </summary>
        public bool PowerWithinThreshold
        {
            get
            {
                if (!_user_cpower_limit_enabled)
                    return true;
                double power, low, high;
                return double.TryParse(SelectedPowerReading, out power)
                    && double.TryParse(_user_cpower_low, out low)
                    && double.TryParse(_user_cpower_high, out high)
                    && power >= low && power <= high;
            }
        }

        /// <summary>
        /// Current step (A) for the feedback diode that brings the selected power back to the
        /// target. Returns 0 while the power is within target * (1 - PowerDivLowPercent) to target *
        /// (1 + PowerDivHighPercent), or when there is no target, reading or current. Power is taken
        /// as proportional to current, so the step is current * (target - power) / power; MainWindow
        /// limits it with the current percents.
        /// </summary>
        public double CalculateCurrentChange()
        {
            double power, current;
            if (_target_power <= 0 || !double.TryParse(SelectedPowerReading, out power) || power <= 0)
                return 0;

            if (power >= _target_power * (1 - _power_div_low) && power <= _target_power * (1 + _power_div_high))
                return 0;

            string ct = Ldd1Selected ? Diode_1_Control.D1CTRL.D1_Data.Current : Diode_2_Control.D2CTRL.D2_Data.Current;
            if (!double.TryParse(ct, out current))
                return 0;

            return current * (_target_power - power) / power;
        }

        /// <summary>
        /// Turns constant power off and forgets its target; readings, limits and the table stay.
        /// </summary>
        public void Reset()
        {
            ConstantPowerEnabled = false;
        }
    }
}
