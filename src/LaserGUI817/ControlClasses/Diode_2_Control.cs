/*
 * Sends read and write requests for the diode-2 block and decodes its replies into one shared
 * Diode2_Data. A request is ID "03" followed by either a two-character command (Read or Write
 * mode) or a four-character memory address (MemoryRead or MemoryWrite mode), plus formatted data
 * for writes. Update takes a reply string, reads its four-character address and stores the decoded
 * value in the matching Diode2_Data field. HRS is decoded as a DWord with STD_UNITS._10, and every
 * other value as a Word with STD_UNITS._100. The single instance comes from the lazily created
 * D2CTRL property.
 */
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
 public class Diode_2_Control
    {
     private const string ID = "03";
     /// <summary>
     /// Setting and reading use different command codes. Update matches replies only on the Get
     /// codes, so a reply to Get_Current lands in Current, and SetCurrent has no branch there.
     /// </summary>
     private const string SetCurrent = "14";
     private const string GetCurrent = "15";
     private const string ActualCurrent = "0F";
     private const string SetHighCurrent = "16";
     private const string GetHighCurrent = "17";
     private const string GetHighVolts = "1C";
     /// <summary>
     /// These addresses, the limits and HRS are sent with MemoryRead or MemoryWrite rather than
     /// Read or Write.
     /// </summary>
     private const string Max_Scale_Mea_Current = "00E0";
     private const string Max_Scale_Set_Current = "0012";
     private const string Max_Scale_Voltage = "00E2";

     private const string LDD2_High_Limit = "05F8";
     private const string LDD2_Low_Limit = "05FA";

     private const string LDD2_MaxI_UserLimit = "0474";
     //Hours
     private const string HRS = "061C"; 

        #region Variables
     /// <summary>
     /// Holds the one instance handed out by D2CTRL.
     /// </summary>
     static Diode_2_Control D2;
     Diode2_Data d2_data;

        #endregion

        #region Properties

        public LaserGUI817.DataModels.Diode2_Data D2_Data
     {
         get { return d2_data; }
     }
        #endregion


        #region Constructors

        private Diode_2_Control()
     {
         d2_data = new Diode2_Data();
     }

        #endregion

        #region Singleton
     /// <summary>
     /// Created on first access and reused afterward, so every caller sends requests through this
     /// instance and reads the same d2_data.
     /// </summary>
     public static Diode_2_Control D2CTRL
     {
         get
         {
             if (D2 == null)
             {
                 D2 = new Diode_2_Control();
             }
             return D2;
         }
     }
        #endregion

        #region Public_Methods

     public  void Update(string cmd_data)
     {
         // Unlike AlarmControl.Update, the address is not cut off here, so the data word sits at
         // characters 8 to 11 of the full string and characters 4 to 7 are skipped.
         int Address = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

         if (Address != Com_Utility.HexToInt(HRS))
         {
             // The conversion runs before the address is matched, so any reply other than HRS
             // needs at least 12 characters. A reply with an unmatched address is decoded and then
             // dropped without changing d2_data.
             string Data = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

             if (Address == Com_Utility.HexToInt(GetCurrent)) { d2_data.Current = Data; }
             else if (Address == Com_Utility.HexToInt(ActualCurrent)) { d2_data.Actual_Current = Data; }
             else if (Address == Com_Utility.HexToInt(GetHighCurrent)) { d2_data.High_Current = Data; }
             else if (Address == Com_Utility.HexToInt(GetHighVolts)) { d2_data.Measure_Volts = Data; }

             else if (Address == Com_Utility.HexToInt(Max_Scale_Mea_Current)) { d2_data.Max_Measure_Current = Data; }
             else if (Address == Com_Utility.HexToInt(Max_Scale_Set_Current)) { d2_data.Max_Set_Current = Data; }
             else if (Address == Com_Utility.HexToInt(Max_Scale_Voltage)) { d2_data.Max_Voltage = Data; }

             else if (Address == Com_Utility.HexToInt(LDD2_High_Limit)) { d2_data.High_Current_Limit = Data; }
             else if (Address == Com_Utility.HexToInt(LDD2_Low_Limit)) { d2_data.Low_Current_Limit = Data; }
             else if (Address == Com_Utility.HexToInt(LDD2_MaxI_UserLimit)) { d2_data.UserCurrentLimit = Data; }
             
         }
         else
         {
             // An HRS reply needs at least 16 characters, because the DWord occupies characters 8
             // to 15.
             if (Address == Com_Utility.HexToInt(HRS))
             {
                 // Eight hex characters are passed together with DATA_SIZE.DWord, matching how
                 // Set_HRS writes hours as a DWord.
                 string Data = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
                 d2_data.Hours = Data;
             }
         }

     }
     public void Set_Current(string data)
     {
         // For example, Set_Current("1.5") sends "03" + "14" + the Word that FormatData returns
         // for "1.5" with STD_UNITS._100 in the To_Port direction.
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         Com_Utility.SendRequest(ID + SetCurrent + Data, Com_Utility.MODE.Write);
     }
     public void Get_Current()
     {
         Com_Utility.SendRequest(ID + GetCurrent, Com_Utility.MODE.Read);
     }
     public void Get_Actual_Current()
     {
         Com_Utility.SendRequest(ID + ActualCurrent, Com_Utility.MODE.Read);
     }
     public void Set_High_Current(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         // Uses the same scale and size as Set_Current; only the command code differs.
         Com_Utility.SendRequest(ID +SetHighCurrent + Data, Com_Utility.MODE.Write);
     }
     public void Get_High_Current()
     {
         Com_Utility.SendRequest(ID + GetHighCurrent, Com_Utility.MODE.Read);
     }
     public void Get_High_Volts()
     {
         Com_Utility.SendRequest(ID + GetHighVolts, Com_Utility.MODE.Read);
     }
     public void Set_Max_Scale_Meas_Current(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         // Memory writes use the four-character address. Update decodes replies from the same
         // address with STD_UNITS._100, the scale used here.
         Com_Utility.SendRequest(ID+Max_Scale_Mea_Current+Data, Com_Utility.MODE.MemoryWrite);
     }
     public void Get_Max_Scale_Meas_Current()
     {
         Com_Utility.SendRequest(ID + Max_Scale_Mea_Current, Com_Utility.MODE.MemoryRead);
     }
     public void Set_Max_Scale_Volt(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         Com_Utility.SendRequest(ID+Max_Scale_Voltage+Data, Com_Utility.MODE.MemoryWrite);
     }
     public void Get_Max_Scale_Volt()
     {
         Com_Utility.SendRequest(ID + Max_Scale_Voltage, Com_Utility.MODE.MemoryRead);
     }
     public void Set_Max_Scale_Set_Curret(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         Com_Utility.SendRequest(ID+Max_Scale_Set_Current+Data, Com_Utility.MODE.MemoryWrite);
     }
     public void Get_Max_Scale_Set_Current()
     {
         Com_Utility.SendRequest(ID + Max_Scale_Set_Current, Com_Utility.MODE.MemoryRead);
     }
     public  void Get_HRS()
     {
         // This is the only request here that passes a third argument, 2, to SendRequest; Update
         // expects eight data characters for this address.
         Com_Utility.SendRequest(ID + HRS, Com_Utility.MODE.MemoryRead,2);
     }
     public void Set_HRS(string hrs)
     {
         // Hours use STD_UNITS._10 with DWord size, the same pair Update uses when decoding an HRS
         // reply.
         string Data = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
         Com_Utility.SendRequest(ID + HRS + Data, Com_Utility.MODE.MemoryWrite);
     }

     public void Get_High_Current_Limit()
     {
         Com_Utility.SendRequest(ID + LDD2_High_Limit, Com_Utility.MODE.MemoryRead);
     }

     /// <summary>
     /// The high, low and user current limits all use STD_UNITS._100 and Word like the current
     /// setpoints, but they are written to memory addresses.
     /// </summary>
     public void Set_High_Current_Limit(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         Com_Utility.SendRequest(ID + LDD2_High_Limit + Data, Com_Utility.MODE.MemoryWrite);
     }

     public void Get_Low_Current_Limit()
     {
         Com_Utility.SendRequest(ID + LDD2_Low_Limit, Com_Utility.MODE.MemoryRead);
     }

     public void Set_Low_Current_Limit(string data)
     {
         string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
         Com_Utility.SendRequest(ID + LDD2_Low_Limit + Data, Com_Utility.MODE.MemoryWrite);
     }

        public void Set_User_CurrentLimit(string data)
        {
            string Data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + LDD2_MaxI_UserLimit + Data, Com_Utility.MODE.MemoryWrite);
        }

        /// <summary>
        /// The reply to this read is stored in d2_data.UserCurrentLimit by Update.
        /// </summary>
        public void Get_User_CurrentLimit()
        {
            Com_Utility.SendRequest(ID + LDD2_MaxI_UserLimit, Com_Utility.MODE.MemoryRead);
        }

        #endregion
    }
}
