/*
 * Holds the laser alarm and error state for data binding: three 16-entry bool arrays for enabled
 * alarms, alarm error bits and system error bits, plus threshold text and the flow calibration
 * choice. Replacing an array through its property raises change notifications and rebuilds the
 * matching BindingList of display names: Alarm_Bits rebuilds ALARM_SETTINGS, Alarm_Error_Value
 * rebuilds ALARM_ERRORS, and Sys_Error_Val rebuilds SYS_ERRORS. The alarm error list is the
 * bitwise AND of the enabled alarms with the error bits, so Alarm_Bits should be set before
 * Alarm_Error_Value, and setting Alarm_Bits alone leaves ALARM_ERRORS as it was. Bit indexes map
 * to AlarmControl.ALARMS through get_alrm_frm_bit and to display text through get_alarm_name, and
 * the shutter alarm is shown only when SystemInfo_Data.Firmware_Version compares at or above
 * "1.4A".
 */
using System;
using System.ComponentModel;

using LaserGUI817.ControlClasses;

namespace LaserGUI817.DataModels
{
    public class AlarmControl_Data : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// One flag per alarm bit, indexed by bit number 0 to 15. The ALARMS_* getters read it by
        /// casting AlarmControl.ALARMS values to int, so a replacement array must be long enough
        /// for every value they use.
        /// </summary>
        private bool[] alarms;        
        /// <summary>
        /// Error bits for the alarms; only those also set in alarms reach ALARM_ERRORS.
        /// </summary>
        private bool[] alarm_errors;
        /// <summary>
        /// System error bits; bit i is named by get_sys_error_name(i).
        /// </summary>
        private bool[] system_errors;
        private BindingList<String> alarm_list;
        private BindingList<String> system_list;
        private BindingList<String> alarmSettings;
        /// <summary>
        /// Thresholds and calibration are kept as text and start empty; FLOW_RATE_CALI also drives
        /// _cali_index.
        /// </summary>
        private String _flow_rate_calibration = String.Empty;
        private String _low_flowrate_threshold = String.Empty;
        private String _high_humid_threshold = String.Empty;
        /// <summary>
        /// Stays -1 until FLOW_RATE_CALI receives exactly "2200" or "2694".
        /// </summary>
        private int _cali_index = -1;

        /// <summary>
        /// Each array starts with 16 false entries, and each list starts empty.
        /// </summary>
        public AlarmControl_Data()
        {
            alarms = new bool[16];
            alarm_errors = new bool[16];
            system_errors = new bool[16];
            alarmSettings = new BindingList<string>();
            alarm_list = new BindingList<String>();
            system_list = new BindingList<string>();
        }

        /// <summary>
        /// Holds the names of the enabled alarms and is rebuilt by update_alarm_Settings_list
        /// whenever Alarm_Bits is set. The same BindingList instance is cleared and refilled, so
        /// bound controls see its list-change events rather than a new list.
        /// </summary>
        public BindingList<String> ALARM_SETTINGS
        {
            get { return alarmSettings; }
        }

        /// <summary>
        /// The setter stores the array by reference, then announces each per-alarm property by name
        /// and rebuilds ALARM_SETTINGS. ALARM_ERRORS is not recomputed here.
        /// </summary>
        public bool[] Alarm_Bits
        {
            get
            {
                return this.alarms;
            }
            set
            {
                this.alarms = value;
                NotifyPropertyChanged("ALARMS_DIODE_TEMP");
                NotifyPropertyChanged("ALARMS_HUMIDITY");
                NotifyPropertyChanged("ALARMS_SHG_TEMP");
                NotifyPropertyChanged("ALARMS_THG_TEMP");
                NotifyPropertyChanged("ALARMS_4HG_TEMP");
                NotifyPropertyChanged("ALARMS_5HG_TEMP");
                NotifyPropertyChanged("ALARMS_LC_TEMP");
                NotifyPropertyChanged("ALARMS_QSW_TEMP");
                NotifyPropertyChanged("ALARMS_LDD1");
                NotifyPropertyChanged("ALARMS_LDD2");
                NotifyPropertyChanged("ALARMS_LDD1_current");
                NotifyPropertyChanged("ALARMS_LDD2_current");
                NotifyPropertyChanged("ALARMS_Q_SWITCH");
                // String.Compare is a culture-aware text comparison, not a numeric one: "1.4B"
                // passes, while "1.4" sorts before "1.4A" and skips the shutter notification.
                if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
                {
                    NotifyPropertyChanged("ALARMS_SHUTTER_SENSOR");
                }
                NotifyPropertyChanged("ALARMS_WET_SENSOR");
                NotifyPropertyChanged("ALARMS_LOW_FLOW");
                this.update_alarm_Settings_list();
            }
        }

        /// <summary>
        /// Each ALARMS_* getter reads one flag of alarms at the index of its AlarmControl.ALARMS
        /// value. The empty setters discard any value, so these properties change only through
        /// Alarm_Bits.
        /// </summary>
        public bool ALARMS_DIODE_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Diode]; }
            set { }
        }

        public bool ALARMS_HUMIDITY
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Humidity]; }
            set { }
        }

        public bool ALARMS_SHG_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.SHG]; }
            set { }
        }


        public bool ALARMS_THG_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.THG]; }
            set { }
        }


        public bool ALARMS_4HG_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS._4HG]; }
            set { }
        }


        public bool ALARMS_5HG_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS._5HG]; }
            set { }
        }


        public bool ALARMS_LC_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.L_Crystal]; }
            set { }
        }


        public bool ALARMS_QSW_TEMP
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.QSW]; }
            set { }
        }


        public bool ALARMS_LDD1
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.LDD1]; }
            set { }
        }


        public bool ALARMS_LDD2
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.LDD2]; }
            set { }
        }


        public bool ALARMS_LDD1_current
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.LDD1_current]; }
            set { }
        }


        public bool ALARMS_LDD2_current
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.LDD2_current]; }
            set { }
        }


        public bool ALARMS_Q_SWITCH
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Q_switch]; }
            set { }
        }


        public bool ALARMS_SHUTTER_SENSOR
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Shutter]; }
            set { }
        }


        public bool ALARMS_WET_SENSOR
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Wet]; }
            set { }
        }

        /// <summary>
        /// Unlike the other alarm properties, this one has no setter.
        /// </summary>
        public bool ALARMS_LOW_FLOW
        {
            get { return this.alarms[(int)AlarmControl.ALARMS.Flow]; }
        }

        /// <summary>
        /// The alarms that are errors
        /// </summary>
        public BindingList<String> ALARM_ERRORS
        {
            get
            {
                return this.alarm_list;
            }
        }

        /// <summary>
        /// The setter replaces the error array, then recomputes ALARM_ERRORS against the current
        /// alarms before announcing it.
        /// </summary>
        public bool[] Alarm_Error_Value
        {
            get
            {
                return this.alarm_errors;
            }
            set
            {
                this.alarm_errors = value;
                this.Check_Alarm_Errors();
                NotifyPropertyChanged("ALARM_ERRORS");
            }
        }

        public BindingList<String> SYS_ERRORS
        {
            get
            {
                return this.system_list;
            }
        }

        /// <summary>
        /// The setter replaces the system error array and rebuilds SYS_ERRORS from it before
        /// raising the notification.
        /// </summary>
        public bool[] Sys_Error_Val
        {
            get
            { return this.system_errors; }
            set
            {
                this.system_errors = value;
                this.Check_Sys_Error();
                NotifyPropertyChanged("SYS_ERRORS");
            }
        }

        /// <summary>
        /// The setter stores the text, announces it, and picks the combobox index: "2200" gives 0
        /// and "2694" gives 1. Any other text, such as "2200.0", leaves Calibration_Index as it
        /// was.
        /// </summary>
        public String FLOW_RATE_CALI
        {
            get { return this._flow_rate_calibration; }
            set
            {
                this._flow_rate_calibration = value;
                NotifyPropertyChanged("FLOW_RATE_CALI");
                if (String.Compare(this._flow_rate_calibration, "2200") == 0)
                {
                    this.Calibration_Index = 0;
                }
                else if (String.Compare(this._flow_rate_calibration, "2694") == 0)
                {
                    this.Calibration_Index = 1;
                }
            }
        }

        /// <summary>
        /// The index of combobox 'COMBO_CALIBRATION'
        /// 0 for 2200, 1 for 2694 L/min
        /// </summary>
        public int Calibration_Index
        {
            get
            {
                return this._cali_index;
            }
            set
            {
                this._cali_index = value;
                NotifyPropertyChanged("Calibration_Index");
            }
        }

        /// <summary>
        /// Stored as text with no parsing or range check; HIGH_HUMID_THRESH below works the same
        /// way.
        /// </summary>
        public String LOW_FLOWRATE_THRESH
        {
            get { return this._low_flowrate_threshold; }
            set
            {
                this._low_flowrate_threshold = value;
                NotifyPropertyChanged("LOW_FLOWRATE_THRESH");
            }
        }

        public String HIGH_HUMID_THRESH
        {
            get { return this._high_humid_threshold; }
            set
            {
                this._high_humid_threshold = value;
                NotifyPropertyChanged("HIGH_HUMID_THRESH");
            }
        }

        /// <summary>
        /// Packs system_errors into a 16-bit word through Com_Utility and masks it with 0xFFFF. If
        /// any bit remains, it lists the name of every true flag in index order. The list is
        /// cleared first, so an all-false array leaves SYS_ERRORS empty. Example: with only
        /// system_errors[15] true, the list holds just "EEPROM Error".
        /// </summary>
        private void Check_Sys_Error()
        {
            String temp = Com_Utility.BoolToHex(this.system_errors, Com_Utility.DATA_SIZE.Word);
            int system_error_val = Com_Utility.HexToInt(temp);
            int error_compare = Com_Utility.HexToInt("FFFF");
            int val_and = system_error_val & error_compare;

            system_list.Clear();
            if (val_and != 0)
            {
                for (int i = 0; i < this.system_errors.Length; i++)
                {
                    if (this.system_errors[i])
                    {
                        this.system_list.Add(this.get_sys_error_name(i));
                    }
                }
            }
        }

        /// <summary>
        /// Builds ALARM_ERRORS from the bits set both in alarms and in alarm_errors. Both arrays
        /// are packed into 16-bit words, ANDed, and unpacked into result. Each set index i becomes
        /// "(i+1): name"; for example, a set result[2] maps to SHG and adds "3: SHG Temp.".
        /// </summary>
        private void Check_Alarm_Errors()
        {
            String temp = Com_Utility.BoolToHex(this.alarm_errors, Com_Utility.DATA_SIZE.Word);
            int alarm_check = Com_Utility.HexToInt(Com_Utility.BoolToHex(this.alarms, Com_Utility.DATA_SIZE.Word));
            // When the packed alarm word converts to -65565, the method returns before clearing,
            // so the previous ALARM_ERRORS entries stay.
            if (alarm_check == -65565)
            {
                return;
            }
            int alarm_error_val = Com_Utility.HexToInt(temp);
            int val_and = alarm_check & alarm_error_val;
            bool[] result = Com_Utility.HexToBoolArray(Com_Utility.IntToHex(val_and), Com_Utility.DATA_SIZE.Word);

            alarm_list.Clear();
            if (val_and != 0)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i])
                    {
                        // get_alarm_name writes its bit into val_and. The loop does not read
                        // val_and, so this does not change which entries are added.
                        alarm_list.Add((i + 1) + ": " + 
                            this.get_alarm_name(this.get_alrm_frm_bit(i), out val_and));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a system error bit index to its display text. Only bits 0, 4, 9, 10, 11, 14 and 15
        /// have text, and every other index returns String.Empty. Some names contain a newline, so
        /// they show on two lines.
        /// </summary>
        private String get_sys_error_name(int bit)
        {
            String temp = String.Empty;

            switch (bit)
            {
                case 0: //External HF?
                    temp = "Ext. HF sync. error";
                    break;
                case 4: //No Home switch, // Home Error
                    temp = "No Home Switch Error";
                    break;
                case 9:
                    temp = "Communication with\nRear Board";
                    break;
                case 10:
                    temp = "Communication with\nMotor Board";
                    break;
                case 11:
                    temp = "Communication with\nHeater Board";
                    break;
                case 14:
                    temp = "Timer Board\nMissing";
                    break;
                case 15:
                    temp = "EEPROM Error";
                    break;
                default:
                    break;
            }

            return temp;
        }

        /// <summary>
        /// Maps a bit index onto AlarmControl.ALARMS in ascending order, from 0 (Diode) through 15
        /// (Flow). Any other index gives None.
        /// </summary>
        private AlarmControl.ALARMS get_alrm_frm_bit(int bit)
        {
            AlarmControl.ALARMS alrm = AlarmControl.ALARMS.None;
            switch (bit)
            {
                case 0:
                    alrm = AlarmControl.ALARMS.Diode;
                    break;
                case 1:
                    alrm = AlarmControl.ALARMS.Humidity;
                    break;
                case 2:
                    alrm = AlarmControl.ALARMS.SHG;
                    break;
                case 3:
                    alrm = AlarmControl.ALARMS.THG;
                    break;
                case 4:
                    alrm = AlarmControl.ALARMS._4HG;
                    break;
                case 5:
                    alrm = AlarmControl.ALARMS._5HG;
                    break;
                case 6:
                    alrm = AlarmControl.ALARMS.L_Crystal;
                    break;
                case 7:
                    alrm = AlarmControl.ALARMS.QSW;
                    break;
                case 8:
                    alrm = AlarmControl.ALARMS.LDD1;
                    break;
                case 9:
                    alrm = AlarmControl.ALARMS.LDD2;
                    break;
                case 10:
                    alrm = AlarmControl.ALARMS.LDD1_current;
                    break;
                case 11:
                    alrm = AlarmControl.ALARMS.LDD2_current;
                    break;
                case 12:
                    alrm = AlarmControl.ALARMS.Q_switch;
                    break;
                case 13:
                    alrm = AlarmControl.ALARMS.Shutter;
                    break;
                case 14:
                    alrm = AlarmControl.ALARMS.Wet;
                    break;
                case 15:
                    alrm = AlarmControl.ALARMS.Flow;
                    break;
                default:
                    alrm = AlarmControl.ALARMS.None;
                    break;
            }

            return alrm;
        }


        /// <summary>
        /// Returns the display text for an alarm and reports its bit through the out parameter.
        /// None and unmatched values give an empty string and bit -1.
        /// </summary>
        private String get_alarm_name(AlarmControl.ALARMS alarm, out int bit)
        {
            String ret= String.Empty;
            bit = -1;
            switch (alarm)
            {
                case AlarmControl.ALARMS.Diode:
                    ret = "Diode Temp.";
                    bit = 0;
                    break;
                case AlarmControl.ALARMS.Humidity:
                    ret = "Humidity Sensor";
                    bit = 1;
                    break;
                case AlarmControl.ALARMS.SHG:
                    ret = "SHG Temp.";
                    bit = 2;
                    break;
                case AlarmControl.ALARMS.THG:
                    ret = "THG Temp.";
                    bit = 3;
                    break;
                case AlarmControl.ALARMS._4HG:
                    ret = "4HG Temp.";
                    bit = 4;
                    break;
                case AlarmControl.ALARMS._5HG:
                    ret = "5HG Temp.";
                    bit = 5;
                    break;
                case AlarmControl.ALARMS.L_Crystal:
                    ret = "LC Temp.";
                    bit = 6;
                    break;
                case AlarmControl.ALARMS.QSW:
                    ret = "QSW Temp.";
                    bit = 7;
                    break;
                case AlarmControl.ALARMS.LDD1:
                    ret = "LDD #1 fault";
                    bit = 8;
                    break;
                case AlarmControl.ALARMS.LDD2:
                    ret = "LDD2 #2 fault";
                    bit = 9;
                    break;
                case AlarmControl.ALARMS.LDD1_current:
                    ret = "LDD #1 current fault";
                    bit = 8;
                    break;
                case AlarmControl.ALARMS.LDD2_current:
                    ret = "LDD2 #2 current fault";
                    bit = 9;
                    break;
                case AlarmControl.ALARMS.Q_switch:
                    ret = "Q-switch";
                    bit = 12;
                    break;
                case AlarmControl.ALARMS.Shutter:
                    // On firmware that compares below "1.4A", the shutter alarm keeps the empty
                    // name and bit -1.
                    if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
                    {
                        ret = "Shutter sensor";
                        bit = 13;
                    }
                    break;
                case AlarmControl.ALARMS.Wet:
                    ret = "Wet sensor" ;
                    bit = 14;
                    break;
                case AlarmControl.ALARMS.Flow:
                    ret = "Low Flow";
                    bit = 15;
                    break;
                case AlarmControl.ALARMS.None:
                    ret = "";
                    bit = -1;
                    break;
                default:
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds ALARM_SETTINGS from every true flag in alarms, in bit order, skipping indexes
        /// that map to None. With a 16-entry array every index maps, so flags 0 and 15 set give
        /// "Diode Temp." then "Low Flow". A set shutter flag on firmware below "1.4A" adds an empty
        /// string.
        /// </summary>
        private void update_alarm_Settings_list()
        {
            this.alarmSettings.Clear();

            for (int i = 0; i < alarms.Length; i++)
            {

                if (alarms[i])
                {
                    int bit;
                    AlarmControl.ALARMS temp = this.get_alrm_frm_bit(i);
                    if (temp != AlarmControl.ALARMS.None)
                    {
                        this.alarmSettings.Add(this.get_alarm_name(temp, out bit));
                    }
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. The name must match a public
        /// property for bindings to refresh.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
