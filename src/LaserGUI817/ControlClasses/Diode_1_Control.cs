/*
 * Builds hex request strings for the module addressed by ID "02" and decodes its replies into one
 * shared Diode1_Data object. Each Set_ method scales its value with Com_Utility.FormatData in the
 * To_Port direction, then sends the ID, the command or address, and the data. Each Get_ method
 * sends only the ID and the command, so its result arrives later, when a reply string is passed to
 * Update. Update matches the reply's leading code and writes the decoded value into D1_Data. The
 * class is reached only through the D1CTRL singleton, so every caller reads and fills the same
 * data object.
 */
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class Diode_1_Control
    {
        # region Constants
        /// <summary>
        /// Prepended to every outgoing request string. Update compares only the reply's first four
        /// characters against the command and address codes.
        /// </summary>
        const string ID = "02";
        /// <summary>
        /// Two-digit register commands, used with MODE.Write or MODE.Read. Update compares them
        /// after HexToInt, so they match the four-character reply field as numbers rather than as
        /// text.
        /// </summary>
        const string SetCurrent = "09";
        const string GetCurrent = "0A";
        const string ActualCurrent = "0B";
        const string SetHighCurrent = "0C";
        const string GetHighCurrent = "0D";
        const string GetMeasuredVolts = "0E";
        const string SetSimmerCurr = "3A";
        const string GetSimmerCurr = "3B";
        const string HRS_Read_Max = "0200";
        /// <summary>
        /// Four-digit memory addresses, used with MODE.MemoryRead or MODE.MemoryWrite. Update also
        /// uses them to recognise the replies that belong to each address.
        /// </summary>
        const string Max_Scale_Mea_Current = "0000";
        const string Max_Scale_Set_Current = "0010";
        const string Max_Scale_Voltage = "0002";
        const string LDD1_High_Limit = "00EA";
        const string LDD1_Low_Limit = "05F6";
        const string LDD1_MaxI_UserLimit = "0472";
        const string PIV_Max_Current = "047E";
        const string HRS = "0610";
        #endregion

        #region Local Variables
        /// <summary>
        /// The single instance that D1CTRL creates on first use and returns on every later call.
        /// </summary>
        private static Diode_1_Control D1;
        /// <summary>
        /// Holds the last decoded value of each reply. It is assigned only in the constructor, so a
        /// reference taken from D1_Data keeps seeing later updates.
        /// </summary>
        private Diode1_Data d1_data;
        #endregion

        #region Properties
        public Diode1_Data D1_Data
        {
            get { return d1_data; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// With no access modifier the constructor is private, so D1CTRL is the only way to get an
        /// instance.
        /// </summary>
        Diode_1_Control()
        {
            d1_data = new Diode1_Data();
        }
        #endregion

        #region Get Instance
        public static Diode_1_Control D1CTRL
        {
            get
            {
                // Creates the instance on the first access; later accesses return the same object,
                // so every caller shares one D1_Data.
                if (D1 == null)
                    D1 = new Diode_1_Control();
                return D1;
            }
        } 
        #endregion

        #region Update Data
        /// <summary>
        /// Expects the command or address in characters 0 to 3 and the data from index 8;
        /// characters 4 to 7 are skipped. A string too short for the Substring taken throws
        /// ArgumentOutOfRangeException: 12 characters are needed for word values and 16 for hours.
        /// Codes that are not listed are ignored.
        /// </summary>
        public void Update(string cmd_data)
        {
            int cmd = Com_Utility.HexToInt((cmd_data.Substring(0, 4)));
            // The hours counter is double width, so it is split off before the common word decode
            // that all other codes share.
            if (cmd != Com_Utility.HexToInt(HRS))
            {
                // Decoded once from characters 8 to 11 with the _100 unit setting and Word size,
                // then stored in whichever field the code selects. A code not listed below leaves
                // D1_Data unchanged.
                string data = Com_Utility.FormatData((cmd_data.Substring(8, 4)), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                if (cmd == Com_Utility.HexToInt(GetCurrent))
                {
                    d1_data.Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(ActualCurrent))
                {
                    d1_data.Actual_Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(GetHighCurrent))
                {
                    d1_data.High_Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(GetMeasuredVolts))
                {
                    d1_data.Measure_Volts = data;
                }
                else if (cmd == Com_Utility.HexToInt(GetSimmerCurr))
                {
                    d1_data.Simmer_Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(Max_Scale_Mea_Current))
                {
                    d1_data.Max_Measure_Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(Max_Scale_Set_Current))
                {
                    d1_data.Max_Set_Current = data;
                }
                else if (cmd == Com_Utility.HexToInt(Max_Scale_Voltage))
                {
                    d1_data.Max_Voltage = data;
                }
                else if (cmd == Com_Utility.HexToInt(LDD1_High_Limit))
                {
                    d1_data.High_Current_Limit = data;
                }
                else if (cmd == Com_Utility.HexToInt(LDD1_Low_Limit))
                {
                    d1_data.Low_Current_Limit = data;
                }
                else if (cmd == Com_Utility.HexToInt(LDD1_MaxI_UserLimit))
                {
                    d1_data.UserCurrentLimit = data;
                }
                else if (cmd == Com_Utility.HexToInt(PIV_Max_Current))
                {
                    d1_data.MaxPIVLimit = data;
                }
            } else if (cmd == Com_Utility.HexToInt(HRS))
            {
                // Hours take eight characters, 8 to 15, as a DWord with the _10 unit setting, the
                // same settings Set_HRS uses when writing.
                string data = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
                d1_data.Hours = data;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sends "02" + "09" + the scaled word. The same _100 setting and Word size are used when
        /// Update decodes the matching GetCurrent reply.
        /// </summary>
        public void Set_Current(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID+SetCurrent+d,Com_Utility.MODE.Write,1);
        }

        /// <summary>
        /// Only requests the value. D1_Data.Current changes when the reply passes through Update,
        /// so reading it straight after this call can return the previous value.
        /// </summary>
        public void Get_Current()
        {
            Com_Utility.SendRequest(ID + GetCurrent, Com_Utility.MODE.Read,1);
        }

        public void Get_Actual_Current()
        {
            Com_Utility.SendRequest(ID + ActualCurrent, Com_Utility.MODE.Read, 1);
        }
        
        public void Set_High_Current(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + SetHighCurrent + d,Com_Utility.MODE.Write,1);    
        }

        public void Get_High_Current()
        {
            Com_Utility.SendRequest(ID + GetHighCurrent, Com_Utility.MODE.Read, 1);
        }

        public void Get_High_Volts()
        {
            Com_Utility.SendRequest(ID + GetMeasuredVolts, Com_Utility.MODE.Read, 1);
        }

        public void Set_Simmer_Current(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + SetSimmerCurr + d, Com_Utility.MODE.Write, 1);
        }

        public void Get_Simmer_Current()
        {
            Com_Utility.SendRequest(ID + GetSimmerCurr, Com_Utility.MODE.Read, 1);
        }

        /// <summary>
        /// Address-based settings use MODE.MemoryWrite and MODE.MemoryRead, unlike the register
        /// Write and Read modes used above.
        /// </summary>
        public void Set_Max_Scale_Meas_Current(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Max_Scale_Mea_Current + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Max_Scale_Meas_Current()
        {
            Com_Utility.SendRequest(ID + Max_Scale_Mea_Current , Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Max_Scale_Volt(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Max_Scale_Voltage + d,Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Max_Scale_Volt()
        {
            Com_Utility.SendRequest(ID + Max_Scale_Voltage,Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Max_Scale_Set_Current(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Max_Scale_Set_Current + d,Com_Utility.MODE.MemoryWrite ,1);
        }

        public void Get_Max_Scale_Set_Current()
        {
            Com_Utility.SendRequest(ID + Max_Scale_Set_Current,Com_Utility.MODE.MemoryRead,1);
        }

        public void Get_HRS()
        {
            // The literal is ID followed by the HRS address. The last argument is 2 here, while
            // the other reads pass 1, and Update reads eight hex characters for this address.
            Com_Utility.SendRequest("020610",Com_Utility.MODE.MemoryRead,2);
        }

        public void Set_HRS(string hrs)
        {
            // Formatted as a DWord with the _10 unit setting, matching the decode of hours in
            // Update.
            string data = Com_Utility.FormatData(hrs, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("020610"+data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_High_Current_Limit()
        {
            // The literal equals ID + LDD1_High_Limit, the constant Update uses to recognise the
            // reply. The same pattern holds for the 05F6, 0472 and 047E literals below.
            Com_Utility.SendRequest("0200EA", Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_High_Current_Limit(string data)
        {
            string current = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("0200EA" + current, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Low_Current_Limit()
        {
            Com_Utility.SendRequest("0205F6", Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Low_Current_Limit(string data)
        {
            string current = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("0205F6" + current, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Set_User_CurrentLimit(string data)
        {
            string current = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("020472" + current, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_User_CurrentLimit()
        {
            Com_Utility.SendRequest("020472", Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Piv_Max_Current(string data)
        {
            string current = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("02047E" + current, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Piv_Max_Current()
        {
            Com_Utility.SendRequest("02047E", Com_Utility.MODE.MemoryRead, 1);
        }
        #endregion
    }
}
