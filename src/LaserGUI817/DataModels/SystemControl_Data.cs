/*
 * Keeps the laser's system status and menu configuration for the GUI, raising change notifications
 * through NotifyPropertyChangedBase. The central input is the Status08h bool array. Assigning it
 * replaces the stored array, raises a notification for each named bit, and then works out
 * interlock and chiller state, picking the bits by the firmware version parsed from
 * Firmware_Version. Most bit properties read straight from that array and have setters that only
 * notify, so their values change by assigning Status08h. Firmware_Version should be set before
 * status arrives, because until then the version is 0 and the older-firmware rules apply.
 */
using System.ComponentModel;
using ComTalk.Common;

namespace LaserGUI817.DataModels
{
    public class SystemControl_Data : NotifyPropertyChangedBase
    {

        #region ENUM

        /// <summary>
        /// Each value is a single bit, so these types could combine with bitwise OR; the properties
        /// below store whatever single value they are given.
        /// </summary>
        public enum DiodeMenu
        {
            None = 0x00,
            DC = 0x01,
            DS_DM = 0x02,
            Pulse = 0x04,
            Dual_Head = 0x08,
            RG_PS = 0x10
        }

        public enum PulseMenu
        {
            None = 0x00,
            DC_DS = 0x01,
            DM = 0x02,
            DP = 0x04,
            RG_L_H = 0x08,
            RG_H = 0x10,
            Twin_Pulse = 0x20,
            Dual_Head = 0x40
        }

        public enum HarmonicMenu
        {
            None = 0x00,
            SHG = 0x01,
            THG = 0x02,
            _4HG_DC = 0x04,
            _4HG_DS = 0x08,
            _5HG_DC_DS = 0x10,
            TiSapphire = 0x20
        }

        /// <summary>
        /// PIV takes the value 6 by following Power_Attenuator; Main_Menu_Item_Check answers it
        /// from piv_enabled rather than from the array.
        /// </summary>
        public enum MainMenu_Setting
        {
            Pulse = 1,
            Chiller = 2,
            Harmonic = 3,
            Twin_Pulse = 4,
            Power_Attenuator = 5,
            PIV,
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Text lines built by updateinfo08h and exposed read-only through INFO_08h.
        /// </summary>
        private BindingList<string> status08h_info;

        private string _flow_rate = string.Empty, _humidity = string.Empty, _max_shutter_current = string.Empty;
        private bool twin_p_enabled = false;
        private bool piv_enabled = false;
        private bool dis_navi = false, dis_comtalk = false, dev_mode = false;
        /// <summary>
        /// firm_double is the numeric form of Firmware_Version and stays 0 until a parsable version
        /// is set; it decides which status bits mean interlock and chiller.
        /// </summary>
        private double firm_double = 0;

        /// <summary>
        /// These arrays all start with 16 entries in the constructor; assigning through the
        /// properties replaces that length with the caller's array.
        /// </summary>
        private bool[] ext_boards;

        private bool[] polarity;
        private bool[] status_08h;
        private bool[] main_menu_bool;

        private string _diode_menu_name = string.Empty, _pulse_menu_name = string.Empty, _harmonic_menu_name = string.Empty;
        private string _connection_string_status = "GOOD";
        private string _polarity_stat_word = string.Empty;
        private string _diode_menu_stat_word = string.Empty;
        private string _pulse_menu_stat_word = string.Empty;
        private string _harmonic_menu_stat_word = string.Empty;
        private string _menu_option_stat_word = string.Empty;
        private string _guiPulseStatusWord = string.Empty;
        private string _guiMotorStatusWord = string.Empty;
        private string _guiOverallStatusWord = string.Empty;
        private string _guiOptionStatusWord = string.Empty;
        private string _pMSelectStatusWord = string.Empty;
        private string firmware_version = string.Empty;

        private DiodeMenu _diodetype;
        private PulseMenu _pulsetype;
        private HarmonicMenu _harmonictype;

        private double off_load_progess, on_load_progress;
        private string _rampingCurrent = string.Empty;
        private string _rampCurrentLowByteHex = string.Empty;
        private bool _pecSetting;

        #endregion

        /// <summary>
        /// HasInterLock starts as true, so on firmware before 1.49 SHUTTER_INTERLOCK_CONNECTED
        /// reads true until a status update says otherwise.
        /// </summary>
        public SystemControl_Data()
        {
            _diodetype = DiodeMenu.None;
            _pulsetype = PulseMenu.None;
            _harmonictype = HarmonicMenu.None;
            status_08h = new bool[16];
            polarity = new bool[16];
            main_menu_bool = new bool[16];
            ext_boards = new bool[16];
            status08h_info = new BindingList<string>();
            HasInterLock = true;
        }

        #region Public Properties

        public bool[] External_Boards
        {
            get { return ext_boards; }
            set { ext_boards = value; NotifyOfPropertyChange("External_Boards"); }
        }

        /// <summary>
        /// The getter reports true when entry 15 of External_Boards is false; the setter stores its
        /// value into entry 15 as given.
        /// </summary>
        public bool Ext_Boards_Enabled
        {
            get { return !ext_boards[15]; }
            set { ext_boards[15] = value; NotifyOfPropertyChange("Ext_Boards_Enabled"); }
        }

        /// <summary>
        /// Plain flag with no notification.
        /// </summary>
        public bool CommandFailed { get; set; }

        public string Connection_String_Status
        {
            get { return _connection_string_status; }
            set { _connection_string_status = value; NotifyOfPropertyChange("Connection_String_Status"); }
        }

        public string Polarity_Status_Word
        {
            get { return _polarity_stat_word; }
            set { _polarity_stat_word = value; NotifyOfPropertyChange("Polarity_Status_Word"); }
        }

        public string Diode_Menu_Status_Word
        {
            get { return _diode_menu_stat_word; }
            set { _diode_menu_stat_word = value; NotifyOfPropertyChange("Diode_Menu_Status_Word"); }
        }

        public string Pulse_Menu_Status_Word
        {
            get { return _pulse_menu_stat_word; }
            set { _pulse_menu_stat_word = value; NotifyOfPropertyChange("Pulse_Menu_Status_Word"); }
        }

        public bool TwinPulseEnabled
        {
            get { return twin_p_enabled; }
            set { twin_p_enabled = value; NotifyOfPropertyChange("TwinPulseEnabled"); }
        }

        public string Harmonic_Menu_Status_Word
        {
            get { return _harmonic_menu_stat_word; }
            set { _harmonic_menu_stat_word = value; NotifyOfPropertyChange("Harmonic_Menu_Status_Word"); }
        }

        public string Menu_Option_Status_Word
        {
            get { return _menu_option_stat_word; }
            set { _menu_option_stat_word = value; NotifyOfPropertyChange("Menu_Option_Status_Word"); }
        }

        public string GuiPulse_Status_Word
        {
            get { return _guiPulseStatusWord; }
            set { _guiPulseStatusWord = value; NotifyOfPropertyChange("GuiPulse_Status_Word"); }
        }

        public string GuiMotor_Status_Word
        {
            get { return _guiMotorStatusWord; }
            set { _guiMotorStatusWord = value; NotifyOfPropertyChange("GuiMotor_Status_Word"); }
        }

        public string GuiOverall_Status_Word
        {
            get { return _guiOverallStatusWord; }
            set { _guiOverallStatusWord = value; NotifyOfPropertyChange("GuiOverall_Status_Word"); }
        }

        public string GuiOption_Status_Word
        {
            get { return _guiOptionStatusWord; }
            set { _guiOptionStatusWord = value; NotifyOfPropertyChange("GuiOption_Status_Word"); }
        }

        public string PMSelect_StatusWord
        {
            get { return _pMSelectStatusWord; }
            set { _pMSelectStatusWord = value; NotifyOfPropertyChange("PMSelect_StatusWord"); }
        }

        /// <summary>
        /// The two load-progress values are stored as given, with no range check, and notified on
        /// each set.
        /// </summary>
        public double OFF_Load_Progress
        {
            get { return off_load_progess; }
            set { off_load_progess = value; NotifyOfPropertyChange("OFF_Load_Progress"); }
        }

        public double ON_Load_Progress
        {
            get { return on_load_progress; }
            set { on_load_progress = value; NotifyOfPropertyChange("ON_Load_Progress"); }
        }

        public bool DisableNavi
        {
            get { return dis_navi; }
            set { dis_navi = value; NotifyOfPropertyChange("DisableNavi"); }
        }

        public bool DisableComtalk
        {
            get { return dis_comtalk; }
            set { dis_comtalk = value; NotifyOfPropertyChange("DisableComtalk"); }
        }

        /// <summary>
        /// The setter raises UsersMode rather than DevMode, because UsersMode is computed from this
        /// flag.
        /// </summary>
        public bool DevMode
        {
            get { return dev_mode; }
            set
            {
                dev_mode = value;
                NotifyOfPropertyChange("UsersMode");
            }
        }

        /// <summary>
        /// True when DevMode is on or status bit 0 (LDD) is set. The setter ignores its value and
        /// only raises the notification.
        /// </summary>
        public bool UsersMode
        {
            get
            {
                return (DevMode || LDD_ON);
            }
            set
            {
                NotifyOfPropertyChange("UsersMode");
            }
        }

        /// <summary>
        /// Parses the text into firm_double for the version comparisons; text that does not parse
        /// leaves 0, which selects the older-firmware paths. It notifies
        /// SHUTTER_INTERLOCK_CONNECTED because that getter depends on the version.
        /// </summary>
        public string Firmware_Version
        {
            get { return firmware_version; }
            set
            {
                firmware_version = value;
                double.TryParse(value, out firm_double);
                NotifyOfPropertyChange("SHUTTER_INTERLOCK_CONNECTED");
            }
        }

        /// <summary>
        /// Reads bit 0. The setter stores nothing; it notifies LDD_ON and then, through UsersMode,
        /// the property that depends on it.
        /// </summary>
        public bool LDD_ON
        {
            get { return status_08h[0]; }
            set
            {
                NotifyOfPropertyChange("LDD_ON");
                UsersMode = value;
            }
        }

        /// <summary>
        /// For firmware before 1.49 it is cleared on every Status08h update. If it is set and the
        /// shutter bit reads off, the interlock is taken as not connected.
        /// </summary>
        public bool SHUTTER_OPEN_Sent { get; set; }

        /// <summary>
        /// Nullable; the older-firmware getter counts only true as connected, so null reads as not
        /// connected.
        /// </summary>
        public bool? HasInterLock { get; set; }

        /// <summary>
        /// The bit properties from here read entries of status_08h. Their setters do not write the
        /// array and only raise notifications.
        /// </summary>
        public bool SHUTTER_ON
        {
            get { return status_08h[1]; }
            set
            {
                NotifyOfPropertyChange("SHUTTER_ON");

            }
        }
        public bool QSW_ON
        {
            get { return status_08h[2]; }
            set
            {
                NotifyOfPropertyChange("QSW_ON");
            }
        }
        public bool KEY_PAD_ON
        {
            get { return status_08h[3]; }
            set
            {
                NotifyOfPropertyChange("KEY_PAD_ON");
            }
        }
        public bool MOTOR_MOVE_ON
        {
            get { return status_08h[4]; }
            set
            {
                NotifyOfPropertyChange("MOTOR_MOVE_ON");
            }
        }
        /// <summary>
        /// The bit this reflects depends on firmware. Status08h uses bit 5 up to 1.48 and bit 9
        /// from 1.49, and this getter reads the same index.
        /// </summary>
        public bool CHILLER_ON
        {
            get { return firm_double < 1.49 ? status_08h[5] : status_08h[9]; }
            set
            {
                NotifyOfPropertyChange("CHILLER_ON");
            }
        }
        public bool LASER_ENABLED
        {
            get { return status_08h[6]; }
            set
            {
                NotifyOfPropertyChange("LASER_ENABLED");
            }
        }
        /// <summary>
        /// For versions above 1.48 the interlock counts as connected when bit 5 is clear; for older
        /// firmware it follows HasInterLock. The setter stores into HasInterLock and notifies.
        /// </summary>
        public bool SHUTTER_INTERLOCK_CONNECTED
        {
            get
            {
                if (firm_double > 1.48)
                    return !status_08h[5];
                if (HasInterLock == true)
                    return true;
                return false;
            }
            set
            {
                HasInterLock = value;
                NotifyOfPropertyChange("SHUTTER_INTERLOCK_CONNECTED");
            }
        }
        /// <summary>
        /// Unlike the other bit setters, this one writes its value into entry 7 of the array.
        /// </summary>
        public bool PWR_SW_ON
        {
            get { return status_08h[7]; }
            set
            {
                status_08h[7] = value;
                NotifyOfPropertyChange("PWR_SW_ON");
            }
        }

        /// <summary>
        /// The setter reads entries 0 to 7, and also entry 9 on version 1.49 or later, so the array
        /// must hold at least 8 or 10 entries. The stored reference is the caller's array itself.
        /// </summary>
        public bool[] Status08h
        {
            get
            {
                return status_08h;
            }
            set
            {
                status_08h = value;
                // Each of these setters raises its notification, and their getters return the
                // entries of the array stored above.
                LDD_ON = status_08h[0];
                SHUTTER_ON = status_08h[1];
                QSW_ON = status_08h[2];
                KEY_PAD_ON = status_08h[3];
                MOTOR_MOVE_ON = status_08h[4];
                LASER_ENABLED = status_08h[6];
                PWR_SW_ON = status_08h[7];
                // Older firmware infers the interlock. Shutter on means connected. An open command
                // sent with the shutter still off means not connected. Otherwise the previous
                // state is kept. The sent flag is cleared on every update, so one command is
                // judged once, and the chiller follows bit 5.
                if (firm_double < 1.49)
                {
                    if (SHUTTER_ON)
                    {
                        HasInterLock = true;
                        SHUTTER_INTERLOCK_CONNECTED = true;
                    }
                    else if (SHUTTER_OPEN_Sent && !SHUTTER_ON)
                    {
                        HasInterLock = false;
                        SHUTTER_INTERLOCK_CONNECTED = false;

                    }
                    SHUTTER_OPEN_Sent = false;
                    CHILLER_ON = status_08h[5];
                }
                else
                {
                    // Newer firmware reports the interlock directly: bit 5 clear means connected,
                    // and the chiller follows bit 9.
                    SHUTTER_INTERLOCK_CONNECTED = (!status_08h[5]);
                    HasInterLock = !status_08h[5];
                    CHILLER_ON = status_08h[9];
                }

            }
        }

        /// <summary>
        /// FLOW_RATE, HUMIDITY and MAX_SHUTTER_CURRENT hold text as given, with no parsing or
        /// checks.
        /// </summary>
        public string FLOW_RATE
        {
            get { return _flow_rate; }
            set
            {
                _flow_rate = value;
                NotifyOfPropertyChange("FLOW_RATE");
            }
        }

        public string HUMIDITY
        {
            get { return _humidity; }
            set
            {
                _humidity = value;
                NotifyOfPropertyChange("HUMIDITY");
            }
        }

        public string MAX_SHUTTER_CURRENT
        {
            get { return _max_shutter_current; }
            set
            {
                _max_shutter_current = value;
                NotifyOfPropertyChange("MAX_SHUTTER_CURRENT");
            }
        }

        public BindingList<string> INFO_08h
        {
            get { return status08h_info; }
        }

        /// <summary>
        /// Notifies under the name INFO_POLARITY rather than its own name, so bindings must listen
        /// for that name.
        /// </summary>
        public bool[] IO_POLARITY_SETTINGS
        {
            get { return polarity; }
            set
            {
                polarity = value;
                NotifyOfPropertyChange("INFO_POLARITY");
            }
        }

        /// <summary>
        /// Notifies under INFO_MAIN_MENU, the same name PIV_SETTINGS_EN raises.
        /// </summary>
        public bool[] MAIN_MENU_SETTINGS
        {
            get { return main_menu_bool; }
            set
            {
                main_menu_bool = value;
                NotifyOfPropertyChange("INFO_MAIN_MENU");
            }
        }

        /// <summary>
        /// Indexes the array by the setting's value; for example, Harmonic (3) reads
        /// main_menu_bool[3]. PIV reads piv_enabled instead, and entry 0 matches no defined
        /// setting.
        /// </summary>
        public bool Main_Menu_Item_Check(MainMenu_Setting item)
        {
            return item == MainMenu_Setting.PIV ? piv_enabled : main_menu_bool[(int)item];
        }

        public DiodeMenu DIODE_TYPE
        {
            get { return _diodetype; }
            set
            {
                _diodetype = value;
                NotifyOfPropertyChange("DIODE_TYPE");
            }
        }

        /// <summary>
        /// TwinPulseEnabled is true only when the value equals Twin_Pulse exactly; a combined value
        /// such as Twin_Pulse | DM gives false.
        /// </summary>
        public PulseMenu PULSE_TYPE
        {
            get { return _pulsetype; }
            set
            {
                _pulsetype = value;
                if (_pulsetype == PulseMenu.Twin_Pulse)
                {
                    TwinPulseEnabled = true;
                }
                else
                {
                    TwinPulseEnabled = false;
                }
                NotifyOfPropertyChange("PULSE_TYPE");
            }
        }

        public HarmonicMenu HARMONIC_TYPE
        {
            get { return _harmonictype; }
            set
            {
                _harmonictype = value;
                NotifyOfPropertyChange("HARMONIC_TYPE");
            }
        }

        /// <summary>
        /// Also raises INFO_MAIN_MENU, because Main_Menu_Item_Check reads this flag for PIV.
        /// </summary>
        public bool PIV_SETTINGS_EN
        {
            get { return piv_enabled; }
            set
            {
                piv_enabled = value;
                NotifyOfPropertyChange("INFO_MAIN_MENU");
                NotifyOfPropertyChange("PIV_SETTINGS_EN");
            }
        }

        #region Ramping Parameters

        public string RampCurrent
        {
            get
            {
                return _rampingCurrent;
            }
            set
            {
                _rampingCurrent = value;
                NotifyOfPropertyChange("RampCurrent");
            }
        }

        /// <summary>
        /// Stored with no notification, unlike RampCurrent.
        /// </summary>
        public string RampCurrentLowByteHex
        {
            get { return _rampCurrentLowByteHex; }
            set { _rampCurrentLowByteHex = value; }
        }

        #endregion

        #region PEC Parameters

        public bool PecSetting
        {
            get
            {
                return _pecSetting;
            }
            set
            {
                _pecSetting = value;
                // Uses the base class's expression form of the notifier instead of a name string.
                NotifyOfPropertyChange(() => PecSetting);
            }
        }

        #endregion

        #endregion

        #region Private Functions

        /// <summary>
        /// Rebuilds the INFO_08h list from bits 0 to 7. Each named bit becomes its name plus a
        /// state word: Enabled or Disabled for bits 3 and 4, ON or OFF for the rest. For example,
        /// bit 1 set gives "Shutter ON". Bit 5 is labelled Chiller on every firmware version.
        /// </summary>
        private void updateinfo08h()
        {
            status08h_info.Clear();
            for (int i = 0; i < 8; i++)
            {
                string tempStr = get_name08h(i);
                if (tempStr != string.Empty)
                {
                    if (status_08h[i])
                    {
                        if (i == 3 || i == 4)
                            tempStr += "Enabled";
                        else
                            tempStr += "ON";
                    }
                    else
                    {
                        if (i == 3 || i == 4)
                            tempStr += "Disabled";
                        else
                            tempStr += "OFF";
                    }
                    status08h_info.Add(tempStr);
                }
            }
            NotifyOfPropertyChange("INFO_08h");
        }

        /// <summary>
        /// Each name ends in a space so the state word can be appended; bits outside 0 to 7 give
        /// the empty string, which updateinfo08h skips.
        /// </summary>
        private string get_name08h(int bit)
        {
            string result = string.Empty;
            switch (bit)
            {
                case 0: result = "LDD "; break;
                case 1: result = "Shutter "; break;
                case 2: result = "Q-SW "; break;
                case 3: result = "Keypad editting "; break;
                case 4: result = "Motor move in steps "; break;
                case 5: result = "Chiller "; break;
                case 6: result = "LDD Interlock "; break;
                case 7: result = "Power Key Switch "; break;
                default: break;
            }
            return result;
        }

        #endregion
    }
}
