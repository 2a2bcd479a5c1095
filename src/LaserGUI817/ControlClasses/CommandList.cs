using System;

namespace LaserGUI817.ControlClasses
{
    /// <summary>
    /// Base Command Class.  All Command Classes should derive from this.
    /// </summary>
    public abstract class CommandList
    {
        /// <summary>
        /// Internal member _cmd of type string.  This carries the command as it is sent to the device.
        /// </summary>
        protected string _cmd;

        /// <summary>
        /// Property to access Cmd string
        /// </summary>
        public string CMD { get { return _cmd; } }


        /// <summary>
        /// Internal member _mode of type CMD_TYPE.  This carries the command type for some legacy switch statements
        /// </summary>
        private CMD_TYPE _mode;

        /// <summary>
        /// Property to access _mode
        /// </summary>
        public CMD_TYPE Type
        {
            // Type is fixed by the constructor and has no setter. It is the only thing that tells
            // a normal command from a memory one, because the strings overlap:
            // D2_commands.Set_Current and Information Screen 1 Line_1 both format as "00000014".
            get { return _mode; }
        }

        /// <summary>
        /// Base Command Class Constructor
        /// </summary>
        /// <param name="type">Command Type</param>
        public CommandList(CMD_TYPE type)
        {
            // The command type is taken once here. Memory and normal commands are otherwise built
            // the same way.
            _mode = type;
            // CMD starts as an empty string, never null. Each derived constructor overwrites it
            // after this base constructor has run.
            _cmd = string.Empty;
        }

        /// <summary>Returns the hex command string of an alarm command</summary>
        public static string Alarm_Get_Command(AlarmCommands cmd)
        {
            // The "x" enum format writes the value in hexadecimal with no "0x" prefix, zero-padded
            // to two digits per byte of the underlying type. Every int-based code here therefore
            // becomes eight digits, so check_errors (0x79) gives "00000079". The enum type is not
            // part of the string, so codes from different enums that share a value cannot be told
            // apart once formatted.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of an alarm memory command</summary>
        public static string Alarm_Get_Command(AlarmCommandsMem cmd)
        {
            // Memory codes get the same padding, so a one-byte code and a two-byte address both
            // come out eight digits long. Mem_alarm_settings (0xFC) and Mem_low_flow_threshold
            // (0x7F4) differ only in the number of leading zeros, six against five.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a D1 command</summary>
        public static string D1_Get_Command(D1_commands cmd)
        {
            // Overload resolution picks this method or the memory one from the argument's enum
            // type at compile time. Set_Current (0x09) gives "00000009".
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a D1 memory command</summary>
        public static string D1_Get_Command(D1_mem_commands cmd)
        {
            // HRS (0x610) gives "00000610". max_scale_ld_measurement_current is 0x00, which
            // formats as "00000000", the same string as System_commands.LDD_ON_OFF.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a D2 command</summary>
        public static string D2_Get_Command(D2_commands cmd)
        {
            // D2 codes interleave with D1 codes rather than forming a block: Get_Actual_Current is
            // 0x0F, just after D1's Get_Volt_Measurement at 0x0E. Set_Current (0x14) gives
            // "00000014".
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a D2 memory command</summary>
        public static string D2_Get_Command(D2_mem_commands cmd)
        {
            // max_scale_set_current (0x12) gives "00000012", two above D1's max_scale_set_current
            // at 0x10.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a system command</summary>
        public static string System_Get_Command(System_commands cmd)
        {
            // LDD_ON_OFF is zero and still formats as eight digits, "00000000".
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a system memory command</summary>
        public static string System_Get_Command(System_mem_commands cmd)
        {
            // PIV_Option (0x700) gives "00000700". The three menu entries, 0x7F8, 0x7FA and 0x7FC,
            // are two apart.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a temperature command</summary>
        public static string Temperature_Get_Command(Temperature_commands cmd)
        {
            // All three codes are single bytes, 0x7B to 0x7D, and each formats to eight digits
            // with six leading zeros.
            return cmd.ToString("x");
        }

        /// <summary>Returns the hex command string of a temperature memory command</summary>
        public static string Temperature_Get_Command(Temperature_mem_commands cmd)
        {
            // Several names here share a value, and both names of a pair give the same string.
            // Alarm_High_limit and Alarm_High_limit_Diode are both 0x790 and give "00000790". The
            // same holds for Alarm_Low_limit and Alarm_Low_limit_Diode (0x7A0), _Calibration and
            // _Calibration_Diode_Chiller (0xF2), and _Labels and _Label_SHG (0x5C8). The value is
            // formatted, not the name, so the aliases are interchangeable. High limits step by 2
            // from 0x790 to 0x79E, and low limits by 2 from 0x7A0 to 0x7AE.
            return cmd.ToString("x");
        }

        /// <summary>
        /// Command Type enum
        /// </summary>
        public enum CMD_TYPE
        {
            /// <summary>
            /// None
            /// </summary>
            None = 0,
            /// <summary>
            /// This is a normal command
            /// </summary>
            Normal = 1,
            /// <summary>
            /// This is a Memory comand
            /// </summary>
            Memory = 2
        }
        ///<summary> D1 Commands Definition </summary>
        public enum D1_commands
        {
            ///<summary>Sets Current</summary>
            Set_Current = 0x09,            //Returns current set value from memory
            ///<summary>Get Current</summary>
            Get_Current = 0x0A,            //Returns current set value from memory
            ///<summary>Returns actual current</summary>
            Get_Actual_Current = 0x0B,     //Returns actual current by feedback
            ///<summary>Sets High Current</summary>
            Set_HighCurrent = 0x0C,        //Returns current high value from memory
            ///<summary>Gets High Current</summary>
            Get_HighCurrent = 0x0D,        //Returns current high value from memory
            ///<summary>Gets Voltage Measurement</summary>
            Get_Volt_Measurement = 0x0E,   //Returns D1 laser voltage from memory (uses 5V per point formula)
            ///<summary>Sets Simmer Current</summary>
            Set_Simmer_Current = 0x3A,     //Returns current Simmer current high value from memory
            ///<summary>Gets Simmer Current</summary>
            Get_Simmer_Current = 0x3B      //Returns D1 Simmer current from memory 
        }

        ///<summary> Memory Equivalent commands </summary>
        public enum D1_mem_commands
        {
            /// <summary>Max Scale LD Measurement Current (mem)</summary>
            max_scale_ld_measurement_current = 0x00, //(right click) Get & Set D1 Laser Current
            /// <summary>Max Scale Set Current (mem)</summary>
            max_scale_set_current = 0x10,
            /// <summary>Max Scale Set Voltage (mem)</summary>
            max_scale_set_voltage = 0x02,            //(right click) Get & Set D1 Laser Voltage
            /// <summary>LDD1 High Limit Off LDD Error</summary>
            ldd1_high_limit = 0xEA,  //Returns current high limit value from memory that determines current measurement not matching set current requirement for off LDD1 error
            /// <summary>LDD1 Low Limit Off LDD Error</summary>
            ldd1_low_limit = 0x5F6,  //Returns current low limit value from memory that determines current measurement not matching set current requirement for off LDD1 error
            /// <summary>D1 Hour Record</summary>
            HRS = 0x610              //(Get &Set)? D1 Laser Hours
        }

        ///<summary> D2 Commands </summary>
        public enum D2_commands
        {
            /// <summary>Sets Current</summary>
            Set_Current = 0x14,          //Returns current set value from memory
            /// <summary>Gets Current</summary>
            Get_Current = 0x15,          //Returns current set value from memory
            /// <summary>Gets Actual Current</summary>
            Get_Actual_Current = 0x0F,   //Returns actual current by feedback
            /// <summary>Sets High Current</summary>
            Set_HighCurrent = 0x16,      //Returns current high value from memory
            /// <summary>Gets High Current</summary>
            Get_HighCurrent = 0x17,      //Returns current high value from memory
            /// <summary>Gets Voltage Measurement</summary>
            Get_Volt_Measurement = 0x1C, //Returns D2 laser voltage from memory (uses 5V per point formula)
        }

        ///<summary> Memory Equivalent Commands </summary>
        public enum D2_mem_commands
        {
            /// <summary>Max Scale LD Measurement Current (mem)</summary>
            max_scale_ld_measurement_current = 0xE0,
            /// <summary>Max Scale Set Current (mem)</summary>
            max_scale_set_current = 0x12,
            /// <summary>Max Scale Set Voltage (mem)</summary>
            max_scale_set_voltage = 0xE2,
            /// <summary>LDD2 High Limit Off LDD Error</summary>
            ldd2_high_limit = 0x5F8, //Returns current high limit value from memory that determines current measurement not matching set current requirement for off LDD2 error
            /// <summary>LDD2 Low Limit Off LDD Error</summary>
            ldd2_low_limit = 0x5FA, //Returns current low limit value from memory that determines current measurement not matching set current requirement for off LDD2 error
            /// <summary>D2 Hour Record</summary>
            HRS = 0x61C              //(Get &Set)? D2 Laser Hours
        }

        ///<summary> System Commands </summary>
        public enum System_commands
        {
            /// <summary>LDD On/Off State</summary>
            LDD_ON_OFF = 0x00,         //Turns on/off LDD (EtherCAT sends 2 commands- LDD then QSW for RubyAuto)
            /// <summary>Shutter On/Off State</summary>
            Shutter_ON_OFF = 0x01,     //Turns on/off shutter (EtherCAT sends shutter and requests shutter status)
            /// <summary>Q-Switch On/Off State</summary>
            QSW_ON_OFF = 0x02,         //Turns on/off QSW (EtherCAT sends QSW command for Start Successful)
            ///<summary>Gets Pad On/Off State</summary>
            Key_Pad_ON_OFF = 0x03,     //Turns on/off Pad?? (Sends the command but does nothing)
            /// <summary>Motor Enable/Disable</summary>
            Motor_Enable_Disable = 0x04, //Sends Motor Power ON or Motor Power OFF based on Laser_power_on_flag
            /// <summary>Chiller On or Off</summary>
            Chiller_ON_OFF = 0x05,
            /// <summary>LPS Reset</summary>
            LPS_Reset = 0x07,
            /// <summary>Inquire Status (use 0xFE)</summary>
            Inquire_Status = 0x08,     //Replies with laser mode, settings
        }

        ///<summary> Memory Equivalent Commands </summary>
        public enum System_mem_commands
        {
            /// <summary>Wavelengths Menu On/Off</summary> 
            Diode_Menu = 0x7F8,
            ///<summary>Pulses Menu On/Off</summary>
            Pulse_Menu = 0x7FA,
            /// <summary>Harmonics Menu On/Off</summary>
            Harmonic_Menu = 0x7FC,
            ///<summary>Main Menu Dimmer State</summary>
            Main_Menu_Settings = 0xFE,
            ///<summary>PIV Option On/Off</summary>
            PIV_Option = 0x700,      //0/1 -> 0x00, 0x01
            ///<summary>IO Polarity</summary>
            IO_Polarity = 0xEE,
        }

        ///<summary> Temperature enum </summary>
        public enum Temperature_commands
        {
            /// <summary>Sets Temperature</summary>
            Set_temp = 0x7B,     //Returns temperature set value from memory
            /// <summary>Gets Temperature</summary>
            Get_temp = 0x7C,     //Returns temperature set value from memory
            /// <summary>Gets Actual Temperature</summary>
            Get_Actual = 0x7D,  //Gets calibrated temp (without any calibration factor the correct temp) (per ECT there is no memory equivalent)
        }

        ///<summary> Memory Equivalent Commands </summary>
        public enum Temperature_mem_commands
        {
            /// <summary>Set  Alarm High Limit (diode)</summary>
            Alarm_High_limit = 0x790,
            /// <summary>Gets Alarm High Limit (diode)</summary>
            Alarm_High_limit_Diode = 0x790,
            /// <summary>Set  Alarm High Limit (chiller)</summary>
            Alarm_High_limit_Chiller = 0x792,
            /// <summary>Set Alarm High Limit (SHG)</summary>
            Alarm_High_limit_SHG = 0x794,
            /// <summary>Set Alarm High Limit (THG)</summary>
            Alarm_High_limit_THG = 0x796,
            /// <summary>Set Alarm High Limit (4HG)</summary>
            Alarm_High_limit_4HG = 0x798,
            /// <summary>Set Alarm High Limit (5HG)</summary>
            Alarm_High_limit_5HG = 0x79A,
            /// <summary>Set Alarm High Limit (Laser)</summary>
            Alarm_High_limit_Laser = 0x79C,
            /// <summary>Set Alarm High Limit (QSW)</summary>
            Alarm_High_limit_QSW = 0x79E,
            /// <summary>Set Alarm Low LImit</summary>
            Alarm_Low_limit  = 0x7A0,
            /// <summary>Set  Alarm Low Limit (diode)</summary>
            Alarm_Low_limit_Diode = 0x7A0,
            /// <summary>Set  Alarm Low Limit (chiller)</summary>
            Alarm_Low_limit_Chiller = 0x7A2,
            /// <summary>Set  Alarm Low Limit (SHG)</summary>
            Alarm_Low_limit_SHG = 0x7A4,
            /// <summary>Set  Alarm Low Limit (THG)</summary>
            Alarm_Low_limit_THG = 0x7A6,
            /// <summary>Set  Alarm Low Limit (4HG)</summary>
            Alarm_Low_limit_4HG = 0x7A8,
            /// <summary>Set  Alarm Low Limit (5HG)</summary>
            Alarm_Low_limit_5HG = 0x7AA,
            /// <summary>Set  Alarm Low Limit (Laser)</summary>
            Alarm_Low_limit_Laser = 0x7AC,
            /// <summary>Set  Alarm Low Limit (QSW)</summary>
            Alarm_Low_limit_QSW = 0x7AE,
            /// <summary>Sets Calibration</summary>
            _Calibration = 0xF2,
            /// <summary>Sets Calibration (Diode/Chiller)</summary>
            _Calibration_Diode_Chiller = 0xF2,
            /// <summary>Sets Calibration (SHG/THG)</summary>
            _Calibration_SHG_THG_ = 0xF4,
            /// <summary>Sets Calibration (4HG/5HG)</summary>
            _Calibration_4HG_5HG_ = 0xF6,
            /// <summary>Sets Calibration (Crystal/QSW)</summary>
            _Calibration_Crystal_QSW = 0xF8,
            /// <summary>Sets Temp Labels</summary>
            _Labels = 0x5C8,
            /// <summary>Sets Label (SHG)</summary>
            _Label_SHG = 0x5C8,
            /// <summary>Sets Label (THG)</summary>
            _Label_THG = 0x5CC,
            /// <summary>Sets Label (4HG)</summary>
            _Label_4HG = 0x5d0,
            /// <summary>Sets Label (5HG)</summary>
            _Label_5HG = 0x5d4,
            /// <summary>Sets Label (LC)</summary>
            _Label_LC = 0x5d8,
            /// <summary>Sets Label (QSW)</summary>
            _Label_QSW = 0x5dc
        }

        #region Alarms

        /// <summary> Alarm Commands</summary>
        public enum AlarmCommands
        {
            /// <summary>Get Laser Faults</summary>
            check_errors = 0x79, //Returns 8 flags.  Error (0) or No Error (1) 68 FN 00 00 01 00 04 52 (604) (0->1 AUTOQA Tracking (Abort flash or lamp), 1->2 LC flow (low threshold set outside header file range), 2->3 Humidity (high threshold set outside header file range))
            /// <summary>Gets Laser Humidity</summary>
            get_flow_humidity = 0x2b
            //Returns water status and humidity status; sample response- 68 0F 01 00 14 (1 ERROR-flow 0/1; 2 LIGHT-flow 0/1; 3 sensor status 0/1;4 status of water flow 0/1;5 HUMIDITY 0/1 ; 6 DEW 0/1- FROM PID)
        }
        #endregion

        #region Alarm Memory Commands

        /// <summary> Memory Equivalent Commands </summary>
        public enum AlarmCommandsMem
        {
            /// <summary>Alarm Settings</summary>
            Mem_alarm_settings = 0xFC,
            /// <summary>Flow Rate Calibration</summary>
            Mem_flow_rate_calibration = 0x7F2,
            /// <summary>LC Flow Low Alarm Threshold</summary>
            Mem_low_flow_threshold    = 0x7F4,
            /// <summary>Humidity High Alarm Threshold</summary>
            Mem_high_humid_threshold  = 0x7F6,
        }
        #endregion
    }

    #region Informational Command List
    /// <summary>
    /// Abstract Class to hold all Informational Commands
    /// </summary>
    public abstract class Information_Command_List : CommandList
    {
        /// <summary>
        /// Information_Command_List constructor
        /// </summary>
        /// <param name="type">Command type</param>
        public Information_Command_List(CMD_TYPE type)
            : base(type)
        {

        }
        /// <summary>
        /// Information Screen 1 Line 1 - SN [memory]
        /// </summary>
        public class Line_1_SN : Information_Command_List
        {
            /// <summary>
            /// Line 1 Serial Number Constructor
            /// </summary>
            public Line_1_SN()
                : base(CMD_TYPE.Memory)
            {
                // Information_Screen_1_Commands is a private nested enum, so these nested classes
                // are how outside code gets its addresses. Line_1 is 0x14 and gives "00000014",
                // the same string as D2 Set_Current; the Memory type passed to the base
                // constructor is what separates them. Lines are 0x14 apart: 0x14, 0x28, 0x3C and
                // so on.
                _cmd = Information_Screen_1_Commands.Line_1.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 1 Line 2 - Model [memory]
        /// </summary>
        public class Line_2_CN : Information_Command_List
        {
            /// <summary>
            /// Line 2 Model Constructor
            /// </summary>
            public Line_2_CN()
                : base(CMD_TYPE.Memory)
            {
                // Line_2 (0x28) gives "00000028", one 0x14 step after Line_1.
                _cmd = _cmd = Information_Screen_1_Commands.Line_2.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 1 Line 3 - "Company" [memory] 1
        /// </summary>
        public class Line_3_Comp_Name_1: Information_Command_List
        {
            /// <summary>
            /// Line 3 First Half Company Name Constructor
            /// </summary>
            public Line_3_Comp_Name_1()
                : base(CMD_TYPE.Memory)
            {
                // Line_3 (0x3C) supplies the first half of the company name.
                _cmd = _cmd = Information_Screen_1_Commands.Line_3.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 1 Line 4 - "Company" [memory] 2
        /// </summary>
        public class Line_3_Comp_Name_2: Information_Command_List
        {
            /// <summary>
            /// Line 3 Second Half Company Name Constructor
            /// </summary>
            public Line_3_Comp_Name_2()
                : base(CMD_TYPE.Memory)
            {
                // The second half of the company name comes from Line_4 (0x50), the next 0x14 step
                // after Line_3. This class therefore formats "00000050".
                _cmd = _cmd = Information_Screen_1_Commands.Line_4.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 2 Welcome -  Model [memory]
        /// </summary>
        public class Welcome_L3_Model : Information_Command_List
        {
            /// <summary>
            /// Model Number Constructor
            /// </summary>
            public Welcome_L3_Model()
                : base(CMD_TYPE.Memory)
            {
                // Model (0xA0) continues the 0x14 spacing of screen 1: Line_7 is 0x8C, and 0x8C +
                // 0x14 = 0xA0.
                _cmd = _cmd = Welcome_Screen_Commands.Model.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 2 Welcome - Date [memory]
        /// </summary>
        public class Welcome_L4_Date : Information_Command_List
        {
            /// <summary>
            /// Date Constructor
            /// </summary>
            public Welcome_L4_Date()
                : base(CMD_TYPE.Memory)
            {
                // Date (0xB4) is Model 0xA0 + 0x14.
                _cmd = _cmd = Welcome_Screen_Commands.Date.ToString("x");
            }
        }

        /// <summary>
        /// Information Screen 2 Line 4 -  Version [memory]
        /// </summary>
        public class Version_num : Information_Command_List
        {
            /// <summary>
            /// Version Constructor
            /// </summary>
            public Version_num()
                : base(CMD_TYPE.Memory)
            {
                // Version (0x5FC) lies beyond the temperature label block, which ends at 0x5DC.
                _cmd = _cmd = Version_Num_Commands.Version.ToString("x");
            }
        }

        /// <summary>
        /// Information Screen 3 - SHG [memory]
        /// </summary>
        public class SHG_Label : Information_Command_List
        {
            /// <summary>
            /// SHG Constructor
            /// </summary>
            public SHG_Label()
                : base(CMD_TYPE.Memory)
            {
                // SHG (0x5C8) has the same value as Temperature_mem_commands._Label_SHG, so this
                // class and that enum member address the same entry. Changing one value alone
                // splits them.
                _cmd = _cmd = Temp_Labels_Commands.SHG.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 3 - THG [memory]
        /// </summary>
        public class THG_Label : Information_Command_List
        {
            /// <summary>
            /// THG Constructor
            /// </summary>
            public THG_Label()
                : base(CMD_TYPE.Memory)
            {
                // The label addresses are 4 apart: THG 0x5CC is SHG 0x5C8 + 4.
                _cmd = _cmd = Temp_Labels_Commands.THG.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 3 - 4HG [memory]
        /// </summary>
        public class _4HG_Label : Information_Command_List
        {
            /// <summary>
            /// 4HG Constructor
            /// </summary>
            public _4HG_Label()
                : base(CMD_TYPE.Memory)
            {
                _cmd = _cmd = Temp_Labels_Commands._4HG.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 3 - 5HG [memory]
        /// </summary>
        public class _5HG_Label : Information_Command_List
        {
            /// <summary>
            /// 5HG Constructor
            /// </summary>
            public _5HG_Label()
                : base(CMD_TYPE.Memory)
            {
                _cmd = _cmd = Temp_Labels_Commands._5HG.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 3 - LC [memory]
        /// </summary>
        public class LC_Label : Information_Command_List
        {
            /// <summary>
            /// LC Constructor
            /// </summary>
            public LC_Label()
                : base(CMD_TYPE.Memory)
            {
                _cmd = _cmd = Temp_Labels_Commands.LC.ToString("x");
            }
        }
        /// <summary>
        /// Information Screen 3 - QSW [memory]
        /// </summary>
        public class Qsw_Label : Information_Command_List
        {
            /// <summary>
            /// QSW Constructor
            /// </summary>
            public Qsw_Label()
                : base(CMD_TYPE.Memory)
            {
                // QSW (0x5DC) is the sixth label, 0x5C8 + 5 × 4, and matches
                // Temperature_mem_commands._Label_QSW.
                _cmd = _cmd = Temp_Labels_Commands.QSW.ToString("x");
            }
        }

        ///<summary> Information Screen Commands </summary>
        enum Information_Screen_1_Commands
        {
            ///<summary>Line 1</summary>
            Line_1 = 0x14,   //endian format
            ///<summary>Line 2</summary>
            Line_2 = 0x28,
            ///<summary>Line 3</summary>
            Line_3 = 0x3C,
            ///<summary>Line 4</summary>
            Line_4 = 0x50,
            ///<summary>Line 5</summary>
            Line_5 = 0x64,
            ///<summary>Line 6</summary>
            Line_6 = 0x78,
            ///<summary>Line 7</summary>
            Line_7 = 0x8C,
        }

        ///<summary> Temperature Commands </summary>
        enum Temp_Labels_Commands
        {
            ///<summary>SHG</summary>
            SHG = 0x5C8,
            ///<summary>THG</summary>
            THG = 0X5CC,
            ///<summary>4HG</summary>
            _4HG = 0X5D0,
            ///<summary>5HG</summary>
            _5HG = 0X5D4,
            ///<summary>Liquid Crystal</summary>
            LC = 0X5D8,
            ///<summary>Q-Switch</summary>
            QSW = 0X5DC
        }

        ///<summary>Version</summary>
        enum Version_Num_Commands
        {
            ///<summary>Software Version</summary>
            Version = 0x5FC
        }

        ///<summary>Welcome Screen Information</summary>
        enum Welcome_Screen_Commands
        {
            ///<summary>Model</summary>
            Model = 0xA0,
            ///<summary>Date</summary>
            Date = 0xB4
        }
    }
    #endregion

    #region Stepper Motors Command List
    /// <summary>
    /// Abstract Class to hold all Stepper Motor Control Commands
    /// </summary>
    public abstract class Stepper_Motor_Command_List : CommandList
    {
        /// <summary>
        /// Stepper_Motor_Command_List constructor
        /// </summary>
        /// <param name="type">Command type</param>
        public Stepper_Motor_Command_List(CMD_TYPE type)
            : base(type)
        {

        }
        /// <summary>
        /// Command to move stepper motor CCW
        /// </summary>
        public class Move_Stepper_CCW : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Move_Stepper_CCW constructor
            /// </summary>
            public Move_Stepper_CCW()
                : base(CMD_TYPE.Normal)
            {
                // Stepper moves are normal commands with consecutive single-byte codes from 0x60
                // to 0x64. This one gives "00000060".
                _cmd = Motor_Stepper_Commands.Move_Stepper_CCW.ToString("x");
            }

        }

        /// <summary>
        /// Class for movement command to rotate spherical polarizer clockwise
        /// </summary>
        public class Move_Stepper_CW : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Move_Stepper_CW constructor (by calling the parent constructor)
            /// </summary>
            public Move_Stepper_CW()
                : base(CMD_TYPE.Normal)
            {                
                // CW (0x61) is one above CCW (0x60).
                _cmd = Motor_Stepper_Commands.Move_Stepper_CW.ToString("x");
            }
        }

        /// <summary>
        /// Class for movement command to retrieving current index of rotating spherical polarizer.
        /// </summary>
        public class Get_Stepper_Index : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Get_Stepper_Index constructor
            /// </summary>
            public Get_Stepper_Index()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Stepper_Commands.Get_Stepper_Index.ToString("x");
            }
        }
        
        /// <summary>
        /// Class for movement command to setting current index of rotating spherical polarizer.
        /// </summary>
        public class Set_Stepper_Index : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Set_Stepper_Index constructor
            /// </summary>
            public Set_Stepper_Index()
                : base(CMD_TYPE.Normal)
            {
                // Set_Stepper_Index (0x63) is one above Get_Stepper_Index (0x62).
                _cmd = Motor_Stepper_Commands.Set_Stepper_Index.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to retrieving movement status of rotating spherical polarizer.
        /// </summary>
        public class Get_Movement_Status : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Get_Movement_Status constructor
            /// </summary>
            public Get_Movement_Status()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Stepper_Commands.Get_Movement_Status.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Direction_of_1_4 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Direction_of_1_4 constructor
            /// </summary>
            public Speed_Direction_of_1_4()
                : base(CMD_TYPE.Memory)
            {
                // Speed entries are memory commands. Speed_Direction_of_1_4 is 0x780 and gives
                // "00000780".
                _cmd = Motor_Stepper_Mem_commands.Speed_Direction_of_1_4.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Direction_of_4_5 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Direction_of_4_5 constructor
            /// </summary>
            public Speed_Direction_of_4_5()
                : base(CMD_TYPE.Memory)
            {
                // Speed_Direction_of_4_5 is 0x783, one above Speed_Dir_X_Y (0x782), so the speed
                // entries are not evenly spaced.
                _cmd = Motor_Stepper_Mem_commands.Speed_Direction_of_4_5.ToString("x");
            }
        }

        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Dir_PM_Beam : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Dir_PM_Beam constructor
            /// </summary>
            public Speed_Dir_PM_Beam()
                : base(CMD_TYPE.Memory)
            {
                // Speed_Direction_of_1_4 and Speed_Dir_PM_Beam are both 0x780, so this sends
                // "00000780", the same string as the Speed_Direction_of_1_4 class. If the two enum
                // values are ever made different, this class follows Speed_Direction_of_1_4, not
                // Speed_Dir_PM_Beam.
                _cmd = Motor_Stepper_Mem_commands.Speed_Direction_of_1_4.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Dir_X_Y : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Dir_X_Y constructor
            /// </summary>
            public Speed_Dir_X_Y()
                : base(CMD_TYPE.Memory)
            {
                // Speed_Dir_X_Y (0x782) gives "00000782".
                _cmd = Motor_Stepper_Mem_commands.Speed_Dir_X_Y.ToString("x");
            }
        }

        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Dir_Y_Power : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Dir_Y_Power constructor
            /// </summary>
            public Speed_Dir_Y_Power()
                : base(CMD_TYPE.Memory)
            {
                // Speed_Direction_of_4_5 and Speed_Dir_Y_Power are both 0x783, so this sends the
                // same string as the Speed_Direction_of_4_5 class. It follows
                // Speed_Direction_of_4_5 if the two values diverge.
                _cmd = Motor_Stepper_Mem_commands.Speed_Direction_of_4_5.ToString("x");
            }
        }

        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Dir_Gen1_Gen2 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Dir_Gen1_Gen2 constructor
            /// </summary>
            public Speed_Dir_Gen1_Gen2()
                : base(CMD_TYPE.Memory)
            {
                // The Gen speed entries sit apart from the others, at 0x705 and 0x706.
                _cmd = Motor_Stepper_Mem_commands.Speed_Dir_Gen1_2.ToString("x");
            }
        }

        /// <summary>
        /// Class for movement command to setting optimum motor speed normal operation
        /// </summary>
        public class Speed_Dir_Gen2_Gen3 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Speed_Dir_Gen2_Gen3 constructor
            /// </summary>
            public Speed_Dir_Gen2_Gen3()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Speed_Dir_Gen2_3.ToString("x");
            }
        }


        /// <summary>
        /// Class for movement command to set maximum speed during mapping move
        /// </summary>
        public class Mapping : Stepper_Motor_Command_List
        {
            /// <summary>
            /// To set Mapping speed for Mode sel 1_4
            /// </summary>
            public Mapping()
                : base(CMD_TYPE.Memory)
            {
                // Mapping (0x770) gives "00000770".
                _cmd = Motor_Stepper_Mem_commands.Mapping.ToString("x");
            }
        }
        /// <summary>
        /// Mapping speed for the PM / Beam motors
        /// </summary>
        public class MappingPM_Beam : Stepper_Motor_Command_List
        {
            /// <summary>
            /// PM_Beam_Mapping
            /// </summary>
            public MappingPM_Beam()
                : base(CMD_TYPE.Memory)
            {
                // Mapping and MappingPM_Beam are both 0x770, so this class and the Mapping class
                // send the same string. This one follows Mapping if the values diverge.
                _cmd = Motor_Stepper_Mem_commands.Mapping.ToString("x");
            }
        }
        /// <summary>
        /// Mapping speed for the X / Y motors
        /// </summary>
        public class MappingX_Y : Stepper_Motor_Command_List
        {
            /// <summary>
            /// X_Y_Mapping
            /// </summary>
            public MappingX_Y()
                : base(CMD_TYPE.Memory)
            {
                // X_Y is 0x772 and Y_Power is 0x773, one apart, while PM_Beam at 0x770 is two
                // below X_Y.
                _cmd = Motor_Stepper_Mem_commands.MappingX_Y.ToString("x");
            }
        }
        /// <summary>
        /// Mapping speed for the Y / Power motors
        /// </summary>
        public class MappingY_Power : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Y_Power_Mapping
            /// </summary>
            public MappingY_Power()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.MappingY_Power.ToString("x");
            }
        }

        /// <summary>
        /// Mapping speed for the Gen1 / Gen2 motors
        /// </summary>
        public class MappingGen1_Gen2 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Gen1_Gen2_Mapping
            /// </summary>
            public MappingGen1_Gen2()
                : base(CMD_TYPE.Memory)
            {
                // Gen1_2 is 0x775 and Gen2_3 is 0x776; 0x774 is not named here.
                _cmd = Motor_Stepper_Mem_commands.MappingGen1_2.ToString("x");
            }
        }

        /// <summary>
        /// Mapping speed for the Gen2 / Gen3 motors
        /// </summary>
        public class MappingGen2_Gen3 : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Memory command for the Gen2/Gen3 mapping entry at 0x776, one above Gen1/Gen2.
            /// </summary>
            public MappingGen2_Gen3()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.MappingGen2_3.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to set delay at each microstep.
        /// </summary>
        public class Microstep_Cur_PM : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Microstep_Cur_PM constructor
            /// </summary>
            /// <remarks>Mode sel 1_4</remarks>
            public Microstep_Cur_PM()
                : base(CMD_TYPE.Memory)
            {
                // Microstep entries are two apart, from 0x760 (PM) to 0x76E (Gen3). This one gives
                // "00000760".
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_PM.ToString("x");
            }
        }
        /// <summary>
        /// Memory command for the Beam microstep entry, 0x762.
        /// </summary>
        public class Microstep_Cur_Beam : Stepper_Motor_Command_List
        {
            public Microstep_Cur_Beam()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_Beam.ToString("x");
            }
        }

        /// <summary>
        /// Memory command for the X motor microstep entry, 0x764.
        /// </summary>
        public class Microstep_Cur_X_motor : Stepper_Motor_Command_List
        {
            public Microstep_Cur_X_motor()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_X_motor.ToString("x");
            }
        }
        /// <summary>
        /// Memory command for the Y motor microstep entry, 0x766.
        /// </summary>
        public class Microstep_Cur_Y_motor : Stepper_Motor_Command_List
        {
            public Microstep_Cur_Y_motor()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_Y_motor.ToString("x");
            }
        }

        /// <summary>
        /// Memory command for the PA microstep entry, 0x768.
        /// </summary>
        public class Microstep_Cur_PA : Stepper_Motor_Command_List
        {
            public Microstep_Cur_PA()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_PA.ToString("x");
            }
        }

        /// <summary>
        /// Memory command for the Gen1 microstep entry, 0x76A.
        /// </summary>
        public class Microstep_Cur_Gen1 : Stepper_Motor_Command_List
        {
            public Microstep_Cur_Gen1()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_Gen1.ToString("x");
            }
        }

        /// <summary>
        /// Memory command for the Gen2 microstep entry, 0x76C.
        /// </summary>
        public class Microstep_Cur_Gen2 : Stepper_Motor_Command_List
        {
            public Microstep_Cur_Gen2()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_Gen2.ToString("x");
            }
        }

        /// <summary>
        /// Memory command for the Gen3 microstep entry, 0x76E, the last of the eight two-apart
        /// entries.
        /// </summary>
        public class Microstep_Cur_Gen3 : Stepper_Motor_Command_List
        {
            public Microstep_Cur_Gen3()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_Stepper_Mem_commands.Microstep_Cur_Gen3.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to setting optimum motor speed for Upper Power Limit
        /// </summary>
        public class Phase_Match_High_Limit : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Phase_Match_High_Limit constructor
            /// </summary>
            public Phase_Match_High_Limit()
                : base(CMD_TYPE.Memory)
            {
                // Highlimit (0x786) gives "00000786". The low limit follows two above, at 0x788.
                _cmd = Motor_PM_Mem_commands.Highlimit.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to setting optimum motor speed for Lower Power Limit
        /// </summary>
        public class Phase_Match_Low_Limit : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Phase_Match_Low_Limit constructor
            /// </summary>
            public Phase_Match_Low_Limit()
                : base(CMD_TYPE.Memory)
            {
                _cmd = Motor_PM_Mem_commands.Lowlimit.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to set Beam stepper position depending on index
        /// </summary>
        public class Beam_Set_Table_With_Index : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Beam_Set_Table_With_Index constructor
            /// </summary>
            public Beam_Set_Table_With_Index()
                : base(CMD_TYPE.Normal)
            {
                // Beam table and position commands are normal single-byte codes interleaved with
                // the crystal codes. Beam uses 0x67, 0x6A, 0x6C and 0x6E; crystal uses 0x65, 0x66,
                // 0x68, 0x69, 0x6B and 0x6D.
                _cmd = Motor_Beam_Sep_Commands.Set_table_beam.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to get Beam stepper position depending on index
        /// </summary>
        public class Beam_Get_Table_With_Index : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Beam_Get_Table_With_Index constructor
            /// </summary>
            public Beam_Get_Table_With_Index()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Beam_Sep_Commands.Get_table_beam.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to move the Beam stepper to a position
        /// </summary>
        public class Beam_Move_pos : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Beam_Move_pos constructor
            /// </summary>
            public Beam_Move_pos()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Beam_Sep_Commands.Move_Beam_to_pos.ToString("x");
            }
        }
        /// <summary>
        /// Class for movement command to get Beam stepper position
        /// </summary>
        public class Beam_Get_pos : Stepper_Motor_Command_List
        {
            /// <summary>
            /// Beam_Get_pos constructor
            /// </summary>
            public Beam_Get_pos()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Beam_Sep_Commands.Get_Beam_pos.ToString("x");
            }
        }
        #region Stepper commands
        /// <summary>
        /// This enum, Motor_Crystal_Commands and Motor_Stepper_Commands together fill 0x60 to 0x6E
        /// with no shared value. The formatted string carries no enum type, so a new code must
        /// avoid the values already used by the others.
        /// </summary>
        enum Motor_Beam_Sep_Commands
        {
            Set_table_beam = 0x67,
            Get_table_beam = 0x6A,
            Move_Beam_to_pos = 0x6C,
            Get_Beam_pos = 0x6E

        }
        /// <summary>
        /// Both limits are memory addresses two apart, just above the speed entries at 0x780 to
        /// 0x783.
        /// </summary>
        enum Motor_PM_Mem_commands
        {
            Highlimit = 0x786,
            Lowlimit = 0x788
        }
        /// <summary>
        /// Stepper codes are consecutive from 0x60 to 0x64, ending just below the first crystal
        /// code, 0x65.
        /// </summary>
        enum Motor_Stepper_Commands
        {
            Move_Stepper_CCW = 0x60,

            Move_Stepper_CW = 0x61,
            Get_Stepper_Index = 0x62,
            Set_Stepper_Index = 0x63,
            Get_Movement_Status = 0x64,


        }
        /// <summary>
        /// Stepper_Mem_commands
        /// </summary>
        enum Motor_Stepper_Mem_commands
        {

            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor P </summary>
            Speed_Direction_of_1_4 = 0x780,
            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor T </summary>
            Speed_Direction_of_4_5 = 0x783,

            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor P </summary>
            Speed_Dir_PM_Beam = 0x780,
            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor P </summary>
            Speed_Dir_X_Y = 0x782,
            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor T </summary>
            Speed_Dir_Y_Power = 0x783,
            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor P </summary>
            Speed_Dir_Gen1_2 = 0x705,
            ///<summary> Setting Optimum motor Speed for Normal operation of Stepper_motor P </summary>
            Speed_Dir_Gen2_3 = 0x706,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            Mapping = 0x770,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            MappingPM_Beam = 0x770,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            MappingX_Y = 0x772,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            MappingY_Power = 0x773,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            MappingGen1_2 = 0x775,
            ///<summary> Setting Maximum Speed during Mapping move for Stepper_motor P </summary>
            MappingGen2_3 = 0x776,

            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_PM = 0x760,

            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_Beam = 0x762,

            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_X_motor = 0x764,
            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_Y_motor = 0x766,
            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_PA = 0x768,
            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_Gen1 = 0x76A,
            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_Gen2 = 0x76C,
            ///<summary> Setting Delay each microstep P </summary>
            Microstep_Cur_Gen3 = 0x76E

            
        }
        #endregion

    }
    #endregion

    #region Motor Crystal Command List
    /// <summary>
    /// Class for Holding the Position information for the Crystal Alignment
    /// </summary>
    public abstract class Motor_Crystal_Command_List : CommandList
    {
        /// <summary>
        /// Motor_Crystal_Command_List constructor
        /// </summary>
        /// <param name="type">Command type</param>
        public Motor_Crystal_Command_List(CMD_TYPE type)
            : base(type)
        {

        }

        /// <summary>
        /// Set_Table_Crystal_X
        /// </summary>
        public class Set_Table_Crystal_X : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Set_Table_Crystal_X constructor
            /// </summary>
            public Set_Table_Crystal_X()
                : base(CMD_TYPE.Normal)
            {
                // Set_table_crystal_x (0x65) gives "00000065". The X and Y table setters are
                // adjacent, at 0x65 and 0x66.
                _cmd = Motor_Crystal_Commands.Set_table_crystal_x.ToString("x");
            }
        }

        /// <summary>
        /// Get_Table_Crystal_X
        /// </summary>
        public class Get_Table_Crystal_X : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Get_Table_Crystal_X constructor
            /// </summary>
            public Get_Table_Crystal_X()
                : base(CMD_TYPE.Normal)
            {
                // The X and Y table getters are 0x68 and 0x69, three above their setters.
                _cmd = Motor_Crystal_Commands.Get_table_crystal_x.ToString("x");
            }
        }

        /// <summary>
        /// Set_Table_Crystal_Y
        /// </summary>
        public class Set_Table_Crystal_Y : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Set_Table_Crystal_Y constructor
            /// </summary>
            public Set_Table_Crystal_Y()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Crystal_Commands.Set_table_crystal_y.ToString("x");
            }
        }

        /// <summary>
        /// Get_Table_Crystal_Y
        /// </summary>
        public class Get_Table_Crystal_Y : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Get_Table_Crystal_Y constructor
            /// </summary>
            public Get_Table_Crystal_Y()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Crystal_Commands.Get_table_crystal_y.ToString("x");
            }
        }

        /// <summary>
        /// Move_Crystal_to_pos
        /// </summary>
        public class Move_Crystal_to_pos : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Move_Crystal_to_pos constructor
            /// </summary>
            public Move_Crystal_to_pos()
                : base(CMD_TYPE.Normal)
            {
                _cmd = Motor_Crystal_Commands.Move_Crystal_to_pos.ToString("x");
            }
        }

        /// <summary>
        /// Get_Crystal_pos
        /// </summary>
        public class Get_Crystal_pos : Motor_Crystal_Command_List
        {
            /// <summary>
            /// Get_Crystal_pos constructor
            /// </summary>
            public Get_Crystal_pos()
                : base(CMD_TYPE.Normal)
            {
                // Get_Crystal_pos (0x6D) is two above the crystal move command (0x6B), the same
                // spacing as the beam pair 0x6C and 0x6E.
                _cmd = Motor_Crystal_Commands.Get_Crystal_pos.ToString("x");
            }
        }

        /// <summary>
        /// The hour record entries are 0x1E apart (0x640, 0x65E, 0x67C), and so are the history
        /// entries (0x688, 0x6A6, 0x6C4). Unlike the other members, these are multi-byte addresses
        /// listed alongside single-byte normal codes.
        /// </summary>
        enum Motor_Crystal_Commands
        {
            /// <summary>
            /// Set_table_crystal_x
            /// </summary>
            Set_table_crystal_x = 0x65,
            /// <summary>
            /// Get_table_crystal_x
            /// </summary>
            Get_table_crystal_x = 0x68,
            /// <summary>
            /// Set_table_crystal_y
            /// </summary>
            Set_table_crystal_y = 0x66,
            /// <summary>
            /// Get_table_crystal_y
            /// </summary>
            Get_table_crystal_y = 0x69,
            /// <summary>
            /// Move_Crystal_to_pos
            /// </summary>
            Move_Crystal_to_pos = 0x6B,
            /// <summary>
            /// Get_Crystal_pos
            /// </summary>
            Get_Crystal_pos = 0x6D,
            /// <summary>
            /// Position_Hr_Record_1
            /// </summary>
            Position_Hr_Record_1 = 0x640,
            /// <summary>
            /// Position_Hr_Record_2
            /// </summary>
            Position_Hr_Record_2 = 0x65E,
            /// <summary>
            /// Position_Hr_Record_3
            /// </summary>
            Position_Hr_Record_3 = 0x67C,
            /// <summary>
            /// Position_Hr_History_1
            /// </summary>
            Position_Hr_History_1 = 0x688,
            /// <summary>
            /// Position_Hr_History_2
            /// </summary>
            Position_Hr_History_2 = 0x6A6,
            /// <summary>
            /// Position_Hr_History_3
            /// </summary>
            Position_Hr_History_3 = 0x6C4
        }
    }
    #endregion
}
