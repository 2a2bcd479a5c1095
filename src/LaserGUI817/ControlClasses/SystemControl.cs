/*
 * Builds hex request strings for one device, addressed by the prefix "11", and sends them through
 * Com_Utility, and decodes replies from that device into a single shared SystemControl_Data
 * instance. Each request is the ID plus a command byte or a four-digit memory location, optionally
 * followed by data. Update decodes a reply by its leading location and stores the result in the
 * data object. Several setters (main menu bits, I/O polarity, ramping current) change one part of
 * a value cached by Update and write the whole value back. Reading that value first keeps the
 * parts they leave alone in step with the device.
 */
using System;
using System.Timers;

using LaserGUI817.DataModels;
using LaserGUI817;

namespace LaserGUI817.ControlClasses
{ 
    public class SystemControl
    {
        /// <summary>
        /// Device address prefixed to every request; the literal strings starting with "11" below
        /// repeat it together with a command or location.
        /// </summary>
        private const string ID = "11";
        //Command Bytes
        private const string ldd_on_off = "00";
        private const string shutter_on_off = "01";
        private const string qsw_on_off = "02";
        private const string keypad_on_off = "03";
        private const string motor_steps_on_off = "04";
        private const string chiller_on_off = "05";
        private const string lps_reset = "07";
        private const string stat_08_memcmd = "08";
        private const string get_flow_humid = "2B";
        private const string set_lps_id_on_off = "40";
        private const string get_lps = "41";
        private const string broadcast_lps = "48";


        //Memory File Locations
        private const string Max_Open_Shutter_Cur = "00EA";

        private const string IO_Polarity = "00EE";

        private const string Diode_Menu_MemLoc = "07F8";
        private const string Pulse_Menu_MemLoc = "07FA";
        private const string Harmonic_Menu_MemLoc = "07FC";

        private const string MainMenu_MemLoc = "00FE";
        private const string PIV_Menu_Option = "0700";

        private const string Gui_Overall = "04A8";
        private const string Gui_Pulse = "04AA";
        private const string Gui_Motor = "04AC";
        private const string Gui_Optional = "04AE";
        private const string Gui_Power_Mon = "04B0";
        private const string external_boards = "00E9";

        private const string wave_n_specific_ext_boards = "04E0";

        private const string currentRamping = "00E7";

        /// <summary>
        /// Selects which of the five Gui_* locations Gui_Set_Status_Word and Gui_Get_Status_Word
        /// address.
        /// </summary>
        public enum GUI
        {
            overall,
            pulse,
            motor,
            optional,
            power_monitor
        }

        /// <summary>
        /// Selects the menu location that Set_HexStatus_Word writes to.
        /// </summary>
        public enum MENUS
        {
            Diode,
            Pulse,
            Harmonic,
            MainMenu
        }

        /// <summary>
        /// Selects the command byte that Control_ON_OFF sends; Reset_LPS maps to the lps_reset
        /// code.
        /// </summary>
        public enum Status
        {
            LDD,
            Shutter,
            Q_SW,
            Key_Pad,
            Motor_Steps,
            Chiller,
            Reset_LPS
        }

        /// <summary>
        /// Created on first access through SYS_CTRL; the private constructor leaves this as the
        /// only way to get an instance, so all callers share one data object.
        /// </summary>
        private static SystemControl sys_ctrl;
        private SystemControl_Data system_data;
        public SystemControl_Data SYS_DATA { get { return system_data; } }

        public bool Block_Sending { get; set; }

        private SystemControl()
        {
            system_data = new SystemControl_Data();
        }

        public static SystemControl SYS_CTRL
        {
            get
            {
                if (sys_ctrl == null)
                {
                    sys_ctrl = new SystemControl();
                }

                return sys_ctrl;
            }
        }

        /// <summary>
        /// Dispatches a reply on the numeric value of its first four hex characters: "0008" matches
        /// stat_08_memcmd because "08" also parses to 8. Payload fields start at character 8, and a
        /// location not listed here leaves the data unchanged.
        /// </summary>
        public void Update(string cmd_data)
        {
            // Comparing integers rather than strings lets two-digit command codes and four-digit
            // memory locations share one dispatch.
            int mem_loc_id = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

            if (mem_loc_id == Com_Utility.HexToInt(stat_08_memcmd))
            {
                bool [] temp;
                bool [] output;

                // The two payload bytes become 16 flags: the byte at 8 fills indices 0 to 7 and
                // the byte at 10 fills indices 8 to 15. The loop relies on each array holding 8
                // entries.
                temp = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
                output = Com_Utility.HexToBoolArray(cmd_data.Substring(10, 2), Com_Utility.DATA_SIZE.Byte);

                for (int i = 0; i < temp.Length; i++)
                {
                    system_data.Status08h[i] = temp[i];
                    system_data.Status08h[i + 8] = output[i];
                }

                // Writing array elements does not call the Status08h setter; assigning the array
                // back to itself calls it once after all 16 flags are in place.
                system_data.Status08h = system_data.Status08h;

                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(get_flow_humid))
            {
                // The first payload word is read in tenths, so "01F4" (500) is stored as "50.0".
                system_data.FLOW_RATE = String.Format("{0:0.0}", Com_Utility.HexToInt(cmd_data.Substring(8, 4))/10.0);
                system_data.HUMIDITY = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(IO_Polarity))
            {
                system_data.IO_POLARITY_SETTINGS = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
                // The raw word is kept as well as the decoded bits, so a caller can show or resend
                // the exact hex the device returned.
                system_data.Polarity_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(Max_Open_Shutter_Cur))
            {
                system_data.MAX_SHUTTER_CURRENT = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(Diode_Menu_MemLoc))
            {
                // The word is cast straight to the enum with no range check, so a value outside
                // DiodeMenu is stored as an unnamed enum value.
                int temp = Com_Utility.HexToInt(cmd_data.Substring(8, 4));

                system_data.DIODE_TYPE = (SystemControl_Data.DiodeMenu)temp;
                system_data.Diode_Menu_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(Pulse_Menu_MemLoc))
            {
                int temp = Com_Utility.HexToInt(cmd_data.Substring(8, 4));

                system_data.PULSE_TYPE = (SystemControl_Data.PulseMenu)temp;
                system_data.Pulse_Menu_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(Harmonic_Menu_MemLoc))
            {
                int temp = Com_Utility.HexToInt(cmd_data.Substring(8, 4));
                system_data.HARMONIC_TYPE = (SystemControl_Data.HarmonicMenu)temp;
                system_data.Harmonic_Menu_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(MainMenu_MemLoc))
            {
                // These 16 bits are the cache that main_menu_toggle edits before it writes the
                // word back.
                system_data.MAIN_MENU_SETTINGS = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
                system_data.Menu_Option_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(currentRamping))
            {
                // Only the high byte is decoded as the current. The low byte is kept as hex so
                // that SetRampingCurrent can send it back unchanged.
                system_data.RampCurrent = Com_Utility.FormatData(cmd_data.Substring(8, 2), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                system_data.RampCurrentLowByteHex = cmd_data.Substring(10, 2);
                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(PIV_Menu_Option))
            {
                // Matches the first ten payload characters without regard to case against the
                // pattern Main_Menu_PIV_ON writes. Any other content, including the FFFF written
                // by Main_Menu_PIV_OFF, clears the flag. The reply must hold at least 18
                // characters or Substring throws.
                if (String.Compare(cmd_data.Substring(8, 10), "5049560220", true) == 0)
                    system_data.PIV_SETTINGS_EN = true;
                else
                    system_data.PIV_SETTINGS_EN = false;

                return;
            }

            if(mem_loc_id == Com_Utility.HexToInt(external_boards))
            {
                // The whole word is stored as bits; Set_Ext_Boards later sends this same array
                // back.
                system_data.External_Boards = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
                return;
            }

            // The five GUI locations are only stored as raw hex words, with no decoding.
            if (mem_loc_id == Com_Utility.HexToInt(Gui_Motor))
            {
                system_data.GuiMotor_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if (mem_loc_id == Com_Utility.HexToInt(Gui_Optional))
            {
                system_data.GuiOption_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if (mem_loc_id == Com_Utility.HexToInt(Gui_Overall))
            {
                system_data.GuiOverall_Status_Word = cmd_data.Substring(8, 4);
                return;
            }

            if (mem_loc_id == Com_Utility.HexToInt(Gui_Power_Mon))
            {
                system_data.PMSelect_StatusWord = cmd_data.Substring(8, 4);
                return;
            }

            if (mem_loc_id == Com_Utility.HexToInt(Gui_Pulse))
            {
                system_data.GuiPulse_Status_Word = cmd_data.Substring(8, 4);
                return;
            }
        }

        /// <summary>
        /// Writes one four-digit hex word to the location chosen by gui. Any other length returns
        /// without sending.
        /// </summary>
        public void Gui_Set_Status_Word(string word, GUI gui)
        {
            string location = string.Empty;

            if (word.Length != 4)
                return;

            // If gui matches no case, location stays empty and only the ID and the word are sent.
            switch (gui)
            {
                case GUI.overall:
                    location = Gui_Overall;
                    break;
                case GUI.pulse:
                    location = Gui_Pulse;
                    break;
                case GUI.motor: 
                    location = Gui_Motor;
                    break;
                case GUI.optional:
                    location = Gui_Optional;
                    break;
                case GUI.power_monitor:
                    location = Gui_Power_Mon;
                    break;
                default:
                    break;
            }

            Com_Utility.SendRequest(ID + location + word, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Requests the GUI word; the reply is stored as the matching raw status word in Update.
        /// </summary>
        public void Gui_Get_Status_Word(GUI gui)
        {
            string location = string.Empty;

            switch (gui)
            {
                case GUI.overall:
                    location = Gui_Overall;
                    break;
                case GUI.pulse:
                    location = Gui_Pulse;
                    break;
                case GUI.motor:
                    location = Gui_Motor;
                    break;
                case GUI.optional:
                    location = Gui_Optional;
                    break;
                case GUI.power_monitor:
                    location = Gui_Power_Mon;
                    break;
                default:
                    break;
            }

            Com_Utility.SendRequest(ID + location, Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// Same as ID plus stat_08_memcmd; Update splits the reply into the 16 Status08h flags.
        /// </summary>
        public void get_status_08_memcmd()
        {
            Com_Utility.SendRequest("1108", Com_Utility.MODE.Read);
        }

        /// <summary>
        /// Builds ID, then the command byte for stat, then a state byte: ON formats the text "01"
        /// and OFF formats "00", taken from the shutter and LDD command constants.
        /// </summary>
        public void Control_ON_OFF (SystemControl.Status stat, Com_Utility.STATE state)
        {
            string on_off = string.Empty;

            // If state is neither ON nor OFF, on_off stays empty and the request carries only the
            // command byte.
            switch (state)
            { 
               case Com_Utility.STATE.ON:
                    on_off = Com_Utility.FormatData(shutter_on_off, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    break;
               case Com_Utility.STATE.OFF:
                    on_off = Com_Utility.FormatData(ldd_on_off, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    break;
               default:
                    break;
            }

            switch (stat)
            {     
                   case Status.LDD:
                     on_off = SystemControl.ldd_on_off + on_off;
                     break;
                   case Status.Shutter:
                     on_off = SystemControl.shutter_on_off + on_off;
                     break;
                   case Status.Q_SW:
                     on_off = SystemControl.qsw_on_off + on_off;
                     break;
                   case Status.Key_Pad:
                     on_off = SystemControl.keypad_on_off + on_off;
                     break;
                   case Status.Motor_Steps:
                     on_off = SystemControl.motor_steps_on_off + on_off;
                     break;
                   case Status.Chiller:
                     on_off = SystemControl.chiller_on_off + on_off;
                     break;
                   case Status.Reset_LPS:
                     on_off = SystemControl.lps_reset + on_off;
                     break;
                   default:
                     break;
            }

            Com_Utility.SendRequest(SystemControl.ID + on_off, Com_Utility.MODE.Write);
        }

        /// <summary>
        /// Same as ID plus get_flow_humid; the reply fills FLOW_RATE and HUMIDITY.
        /// </summary>
        public void get_flowrate_humid()
        {
            Com_Utility.SendRequest("112B", Com_Utility.MODE.Read);
        }

        public void set_lps_ID(string id, Com_Utility.STATE state)
        {
            Convert.ToInt16(id, 2);
        }

        /// <summary>
        /// Same as ID plus get_lps.
        /// </summary>
        public void get_lps_ID()
        {
            Com_Utility.SendRequest("1141", Com_Utility.MODE.Read);
        }

        public void broadcast_set_wakeup(string id)
        {
        }

        /// <summary>
        /// Converts the text value with the _100 scaling of FormatData into a hex word for location
        /// 00EA. Update reads this location back with the same scaling.
        /// </summary>
        public void Set_Max_Shutter_Open(String data)
        {
            string hex = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1100EA" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Get_Max_Shutter_Open()
        {
            Com_Utility.SendRequest("1100EA", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// When the cached pulse menu is DP, the diode menu is forced to Pulse whatever type was
        /// asked for. The chosen value is cached before it is sent, so Set_Pulse_Menu sees it at
        /// once.
        /// </summary>
        public void Set_Diode_Menu(SystemControl_Data.DiodeMenu type)
        {                         
            if (system_data.PULSE_TYPE == SystemControl_Data.PulseMenu.DP)
            { 
                system_data.DIODE_TYPE = SystemControl_Data.DiodeMenu.Pulse;
            }
            else
            {
                system_data.DIODE_TYPE = type;
            }

            // The enum value goes out as a four-digit hex word, matching the word Update reads
            // back at 07F8.
            string hex = Com_Utility.IntToHex((int)system_data.DIODE_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107F8" + hex, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Writes None to the device and to the cache. Set_Pulse_Menu then no longer finds Pulse
        /// here and stops forcing DP.
        /// </summary>
        public void Reset_Diode_Menu()
        {
            system_data.DIODE_TYPE = SystemControl_Data.DiodeMenu.None;
            string hex = Com_Utility.IntToHex((int)system_data.DIODE_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107F8" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Get_Diode_Menu()
        {
            Com_Utility.SendRequest("1107F8", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// Mirrors Set_Diode_Menu: a cached diode menu of Pulse forces the pulse menu to DP
        /// whatever type was asked for.
        /// </summary>
        public void Set_Pulse_Menu(SystemControl_Data.PulseMenu type)
        {
            if(system_data.DIODE_TYPE == SystemControl_Data.DiodeMenu.Pulse)
            {
                system_data.PULSE_TYPE = SystemControl_Data.PulseMenu.DP;
            }
            else
            {
                system_data.PULSE_TYPE = type;
            }
            
            string hex = Com_Utility.IntToHex((int)system_data.PULSE_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107FA" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Reset_Pulse_Menu()
        {
            system_data.PULSE_TYPE = SystemControl_Data.PulseMenu.None;

            string hex = Com_Utility.IntToHex((int)system_data.PULSE_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107FA" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Get_Pulse_Menu()
        {
            Com_Utility.SendRequest("1107FA", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// Unlike the diode and pulse menus, the harmonic menu has no cross-check and is cached and
        /// sent as given.
        /// </summary>
        public void Set_Harmonic_Menu(SystemControl_Data.HarmonicMenu type)
        {
            system_data.HARMONIC_TYPE = type;
            string hex = Com_Utility.IntToHex((int)system_data.HARMONIC_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107FC" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Reset_Harmonic_Menu()
        {
            system_data.HARMONIC_TYPE = SystemControl_Data.HarmonicMenu.None;

            string hex = Com_Utility.IntToHex((int)system_data.HARMONIC_TYPE, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1107FC" + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Get_Harmonic_Menu()
        {
            Com_Utility.SendRequest("1107FC", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// The five main-menu helpers set bits 1 to 5 of the cached main-menu word, and bit 0 is
        /// not set by any of them.
        /// </summary>
        public void Main_Menu_Pulse_ON_OFF(Com_Utility.STATE state)
        {
            main_menu_toggle(1, state);
        }

        public void Main_Menu_Chiller_ON_OFF(Com_Utility.STATE state)
        {
            main_menu_toggle(2, state);
        }

        public void Main_Menu_Harmonic_ON_OFF(Com_Utility.STATE state)
        {
            main_menu_toggle(3, state);
        }

        public void Main_Menu_Twin_Pulse_ON_OFF(Com_Utility.STATE state)
        {
            main_menu_toggle(4, state);
        }

        public void Main_Menu_Power_Atten_ON_OFF(Com_Utility.STATE state)
        {
            main_menu_toggle(5, state);
        }

        public void Get_Main_Menu_Settings()
        {
            Com_Utility.SendRequest("1100FE", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// Writes to location 0700 the pattern that Update checks for when it sets PIV_SETTINGS_EN.
        /// </summary>
        public void Main_Menu_PIV_ON()
        {
            Com_Utility.SendRequest("1107005049560220FF", Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Writes FFFF to 0700; this fails the pattern check in Update, so reading back sets
        /// PIV_SETTINGS_EN false.
        /// </summary>
        public void Main_Menu_PIV_OFF()
        {
            Com_Utility.SendRequest("110700FFFF", Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Unlike the other reads, this passes an extra argument of 3 to SendRequest. Update
        /// compares ten payload characters of the reply rather than one word.
        /// </summary>
        public void Main_Menu_Get_PIV_Settings()
        {
            Com_Utility.SendRequest("110700", Com_Utility.MODE.MemoryRead, 3);
        }

        /// <summary>
        /// Changes one bit of the cached MAIN_MENU_SETTINGS and writes all 16 bits to 00FE. The
        /// other bits come from the cache as last read by Update or last set here. For a state that
        /// is neither ON nor OFF, the bit is left as it is but the word is still written.
        /// </summary>
        private void main_menu_toggle(int bit, Com_Utility.STATE state)
        {
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    system_data.MAIN_MENU_SETTINGS[bit] = false;
                    break;
                case Com_Utility.STATE.ON:
                    system_data.MAIN_MENU_SETTINGS[bit] = true;
                    break;
                default:
                    break;
            }

            string hex = Com_Utility.BoolToHex(system_data.MAIN_MENU_SETTINGS, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1100FE" + hex, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Sends raw hex to the I/O polarity location. The length must be a multiple of 4, so one
        /// word or more is accepted and anything else returns without sending.
        /// </summary>
        public void IO_Set_Hex_Word(string value)
        {
            if (value.Length % 4 != 0)
                return;

            Com_Utility.SendRequest("1100EE" + value, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// The I/O helpers map to polarity bits 0, 1, 2, 4 to 11 and 13 to 15. Bits 3 and 12 are
        /// set by none of them and are only changed through IO_Set_Hex_Word or a read.
        /// </summary>
        public void IO_Ext_Sync_Logic_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(0, state);
        }

        public void IO_Ext_QSW_Gate_Logic_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(1, state);
        }

        public void IO_Ext_QSW_Freq_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(2, state);
        }

        public void IO_TTL2_Flip_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(4, state);
        }

        public void IO_TTL1_Flip_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(5, state);
        }

        public void IO_TTL2_Logic_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(6, state);
        }

        public void IO_TTL1_Logic_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(7, state);
        }

        public void IO_Atten_Table_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(8, state);
        }

        public void IO_Alarm_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(9, state);
        }

        public void IO_QSW_Init_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(10, state);
        }

        public void IO_QSW_Key_Enable_Disable(Com_Utility.STATE state)
        {
            set_io_polarity(11, state);
        }

        public void IO_Interlock_Latch_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(13, state);
        }

        public void IO_THG_Temp_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(14, state);
        }

        public void IO_Diode_Temp_ON_OFF(Com_Utility.STATE state)
        {
            set_io_polarity(15, state);
        }

        public void Get_IO_Polarity()
        {               
            Com_Utility.SendRequest("1100EE", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// Like main_menu_toggle, but a state that is neither ON nor OFF clears the bit instead of
        /// leaving it. The full cached word is then written to 00EE.
        /// </summary>
        private void set_io_polarity(int bit, Com_Utility.STATE state)
        {
            bool flag;
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    flag = false;
                    break;
                case Com_Utility.STATE.ON:
                    flag = true;
                    break;
                default:
                    flag = false;
                    break;
            }

            system_data.IO_POLARITY_SETTINGS[bit] = flag;
            string hex = Com_Utility.BoolToHex(system_data.IO_POLARITY_SETTINGS, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1100EE" + hex, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Writes one or more four-digit words starting at the chosen menu location and does not
        /// touch the cached menu values. Invalid lengths return without sending.
        /// </summary>
        public void Set_HexStatus_Word(string hex, MENUS menu)
        {
            if (hex.Length % 4 != 0)
                return;

            string location = string.Empty;

            switch (menu)
            {        
                case MENUS.Diode:
                     location = SystemControl.Diode_Menu_MemLoc;
                     break;
                case MENUS.Pulse:
                     location = SystemControl.Pulse_Menu_MemLoc;
                     break;
                case MENUS.Harmonic:
                     location = SystemControl.Harmonic_Menu_MemLoc;
                     break;
                case MENUS.MainMenu:
                     location = SystemControl.MainMenu_MemLoc;
                     break;
                default:
                     break;
            }

           // An unmatched menu leaves location empty, so only the ID and the hex would be sent.
           Com_Utility.SendRequest(SystemControl.ID + location + hex, Com_Utility.MODE.MemoryWrite);
        }

        public void Get_Ext_Boards()
        {         
            Com_Utility.SendRequest("1100E9", Com_Utility.MODE.MemoryRead);
        }

        /// <summary>
        /// The state maps inversely: OFF stores true in Ext_Boards_Enabled and ON stores false. The
        /// word sent is then built from the External_Boards array.
        /// </summary>
        public void Set_Ext_Boards(Com_Utility.STATE state)
        {
                      bool flag;
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    flag = true;
                    break;
                case Com_Utility.STATE.ON:
                    flag = false;
                    break;
                default:
                    flag = false;
                    break;
            }

            system_data.Ext_Boards_Enabled = flag;
            string hex = Com_Utility.BoolToHex(system_data.External_Boards, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("1100E9" + hex, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// Sends a two-byte word to 00E7. The high byte is the new current, converted with the _10
        /// scaling and cut to its first two hex characters. The low byte is the hex kept from the
        /// last read, so GetRampingCurrent should be answered first.
        /// </summary>
        public void SetRampingCurrent(string data)
        {
            string temp;

            temp = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            temp = temp.Substring(0, 2);

            Com_Utility.SendRequest("1100E7" + temp + system_data.RampCurrentLowByteHex, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// The reply sets RampCurrent and RampCurrentLowByteHex, which SetRampingCurrent needs.
        /// </summary>
        public void GetRampingCurrent()
        {
            Com_Utility.SendRequest("1100E7", Com_Utility.MODE.MemoryRead);
        }
    }
}
