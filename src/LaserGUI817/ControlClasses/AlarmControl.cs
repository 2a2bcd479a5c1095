/*
 * Builds request strings for the alarm block and parses its replies into one shared
 * AlarmControl_Data. Each Get, Read or Poll method sends ID plus an address through
 * Com_Utility.SendRequest, and each Set method also appends a Word produced by
 * Com_Utility.FormatData. Update takes a reply string and dispatches on its first four characters
 * to store the matching field. The private constructor means the only instance comes from
 * ALARMCTRL, so the request methods and Update all work on the same alarm_data.
 */
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class AlarmControl
    {
              #region Variables
      private const string ID = "00"; // Alarm control id is 00
      private const string MEMORY = "00FC";// Alarm control memory
      /// <summary>
      /// This two-character code is sent with MODE.Read rather than a memory mode; Update still
      /// matches it because dispatch compares HexToInt results, not the strings themselves.
      /// </summary>
      private const string check_errors = "79";
      private const string flow_rate_calibration = "07F2";
      private const string low_flow_threshold = "07F4";
      private const string high_humid_threshold = "07F6";
      static AlarmControl AlarmCtrl;
        AlarmControl_Data alarm_data;
        #endregion

        #region Properties

        /// <summary>
        /// Values 0 to 15 are used directly as indices into alarm_data.Alarm_Bits by
        /// Alarm_Turn_ON_OFF, and None is 16.
        /// </summary>
        public enum ALARMS
        {
            Diode = 0, Humidity = 1, SHG = 2, THG = 3, _4HG = 4, _5HG = 5, L_Crystal = 6, QSW = 7,
            LDD1 = 8, LDD2 = 9, LDD1_current = 10, LDD2_current = 11, Q_switch = 12, Shutter = 13, Wet = 14, Flow = 15, 
            None = 16
        };
        public LaserGUI817.DataModels.AlarmControl_Data ALARM_DATA
        {
            get { return alarm_data; }
        }

        #endregion

        #region Constructors
    private AlarmControl()
    {
        alarm_data = new AlarmControl_Data();
    }
        #endregion

        #region Singleton
    /// <summary>
    /// The instance is created on first access and returned on every later access, so all callers
    /// share one alarm_data.
    /// </summary>
    public static AlarmControl ALARMCTRL
    {
        get
        {
            if (AlarmCtrl == null)
            {
                AlarmCtrl = new AlarmControl();
            }
            return AlarmCtrl;
        }
    } 
        #endregion

        #region Public_Methods
    public  void Update(string cmd_data)
    {
        // The reply begins with a four-character address, which is cut off so that the offsets
        // below count from the data that follows it.
        int Address = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
        cmd_data = cmd_data.Substring(4);
        if (Address == Com_Utility.HexToInt(check_errors))
        {
            // For the error reply, characters 4 to 7 after the address hold the alarm-error word
            // and characters 8 to 11 hold the system-error word; characters 0 to 3 are skipped.
            // For example, a remainder of "xxxxAAAASSSS" gives Alarm "AAAA" and Sys "SSSS".
            string Sys_error = cmd_data.Substring(8, 4);
            string Alarm_error = cmd_data.Substring(4, 4);
            alarm_data.Sys_Error_Val = Com_Utility.HexToBoolArray(Sys_error, Com_Utility.DATA_SIZE.Word);
            alarm_data.Alarm_Error_Value = Com_Utility.HexToBoolArray(Alarm_error, Com_Utility.DATA_SIZE.Word);

        }
        else if (Address == Com_Utility.HexToInt(MEMORY))
        {
            // The other replies take a single word from characters 4 to 7 of the remainder, so a
            // reply needs at least 12 characters in all or Substring throws
            // ArgumentOutOfRangeException. An address that matches none of the branches changes
            // nothing.
            alarm_data.Alarm_Bits = Com_Utility.HexToBoolArray(cmd_data.Substring(4, 4), Com_Utility.DATA_SIZE.Word);
        }
        else if (Address == Com_Utility.HexToInt(flow_rate_calibration))
            alarm_data.FLOW_RATE_CALI = Com_Utility.FormatData(cmd_data.Substring(4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

        else if (Address == Com_Utility.HexToInt(low_flow_threshold))
            alarm_data.LOW_FLOWRATE_THRESH = Com_Utility.FormatData(cmd_data.Substring(4, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

        else if (Address == Com_Utility.HexToInt(high_humid_threshold))
            alarm_data.HIGH_HUMID_THRESH = Com_Utility.FormatData(cmd_data.Substring(4, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
    }
    /// <summary>
    /// Writes a word of sixteen false bits to MEMORY. alarm_data.Alarm_Bits stays as it is until
    /// Update next handles a MEMORY reply.
    /// </summary>
    public void ClearAllAlarms()
    {
        bool[] BOOL = new bool[16];
        string HexVal = Com_Utility.BoolToHex(BOOL, Com_Utility.DATA_SIZE.Word);
        Com_Utility.SendRequest(ID + MEMORY + HexVal, Com_Utility.MODE.MemoryWrite);
    }
    public void Poll_Error()
    {
        Com_Utility.SendRequest(ID + check_errors, Com_Utility.MODE.Read);
    }
    public void Read_Alarm_Memory()
    {
        Com_Utility.SendRequest(ID + MEMORY, Com_Utility.MODE.MemoryRead);
    }
    /// <summary>
    /// This is a read-modify-write: only the chosen alarm's entry in the cached Alarm_Bits changes,
    /// and the whole cached array is sent as one word. The other bits written are therefore
    /// whatever was last stored there. A state other than ON or OFF changes nothing but still sends
    /// the word.
    /// </summary>
    public void Alarm_Turn_ON_OFF(ALARMS alarm, Com_Utility.STATE state)
    {
        string Data = string.Empty;
        switch (state)
        {
            case Com_Utility.STATE.ON:
                {
                    alarm_data.Alarm_Bits[(int)alarm] = true;
                    break;
                }
            case Com_Utility.STATE.OFF:
                {
                    alarm_data.Alarm_Bits[(int)alarm] = false;
                    break;
                }
        }
        Data = Com_Utility.BoolToHex(alarm_data.Alarm_Bits, Com_Utility.DATA_SIZE.Word);
        Com_Utility.SendRequest(ID + MEMORY + Data, Com_Utility.MODE.MemoryWrite);
    }
    /// <summary>
    /// Uses the same STD_UNITS._1 and Word arguments that Update uses on a flow-rate-calibration
    /// reply, with DIR.To_Port in place of From_Port.
    /// </summary>
    public void Set_Flow_Rate_Calibration(string data)
    {
        string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
        Com_Utility.SendRequest(ID + flow_rate_calibration + Data, Com_Utility.MODE.MemoryWrite);
    }
    public void Get_Flow_Rate_Calibration()
    {  
        Com_Utility.SendRequest(ID + flow_rate_calibration , Com_Utility.MODE.MemoryRead);
    }
    /// <summary>
    /// Writes the low_flow_threshold address, scaled with STD_UNITS._10 like the humidity
    /// threshold.
    /// </summary>
    public void Set_Flowrate_Thresh(string data)
    {
        string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
        Com_Utility.SendRequest(ID + low_flow_threshold + Data, Com_Utility.MODE.MemoryWrite);
    }
    public void Get_Flowrate_Thresh()
    {
        Com_Utility.SendRequest(ID + low_flow_threshold, Com_Utility.MODE.MemoryRead);
    }
    public void Set_High_Humid_Thresh(string data)
    {
        string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
        Com_Utility.SendRequest(ID + high_humid_threshold + Data, Com_Utility.MODE.MemoryWrite);
    }
    public void Get_High_Humid_Thresh()
    {
        Com_Utility.SendRequest(ID + high_humid_threshold, Com_Utility.MODE.MemoryRead);
    } 
        #endregion
    }
}
