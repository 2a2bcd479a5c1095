/*
 * Holds one shared set of window and delay values for the unit addressed as "04", builds the
 * request strings that set or read them, and parses replies into PC_Control_Data. Requests go
 * through Com_Utility.SendRequest in one of two forms. One is a normal command: 3E sets, and 3F
 * reads window and delay together. The other is a memory read or write of one of four word
 * addresses. The send methods return nothing and never touch pc_data; values reach it only when
 * Update is handed a reply. Every value passes through Com_Utility.FormatData as a word, To_Port
 * when sending and From_Port when parsing.
 */
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class PC_Control
    {

#region Field
        /// <summary>
        /// This is put at the front of every request string built below.
        /// </summary>
        private const string ID = "04";

        private const string set_window_delay = "3E";
        private const string get_window_delay = "3F";

        /// <summary>
        /// Four word addresses, two apart, each holding one value.
        /// </summary>
        private const string Mem_Delay_Hi = "07C4";
        private const string Mem_Delay_Lo = "07C6";
        private const string Mem_Win_Hi = "07C8";
        private const string Mem_Win_Lo = "07CA";

        /// <summary>
        /// It is created on the first access to PC_CTRL and shared after that.
        /// </summary>
        private static PC_Control PC_Ctrl;

        private PC_Control_Data pc_data;
#endregion




        public LaserGUI817.DataModels.PC_Control_Data PC_DATA
        {
            get
            {
                return pc_data;
            }
        }


        private PC_Control()
        {
            pc_data = new PC_Control_Data();
        }


        public static PC_Control PC_CTRL
        {
            get
            {
                if (PC_Ctrl == null)
                {
                    PC_Ctrl = new PC_Control();
                }
                return PC_Ctrl;
            }
        }





        /// <summary>
        /// Expects hex text laid out as follows. Characters 0-3 hold the command code or memory
        /// address the reply answers, and 4-5 hold a count. Characters 6-7 are not used here, and
        /// each 4-character word for a value starts at character 8. A string too short for any
        /// Substring call throws ArgumentOutOfRangeException.
        /// </summary>
        public void Update(string cmd_data)
        {
            int data_type = Com_Utility.HexToInt(cmd_data.Substring(0,4));

            int count = Com_Utility.HexToInt(cmd_data.Substring(4, 2));


            // Codes are compared as integers, so "003F" matches "3F".
            if (data_type == Com_Utility.HexToInt(get_window_delay))
            {
                this.pc_data.WINDOW1 = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                this.pc_data.DELAY1 = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                // A count of 4 means a second window/delay pair follows, e.g. "003F04" plus four
                // words fills all four fields. Any other count updates only the first pair and
                // leaves WINDOW2 and DELAY2 as they were.
                if (count == 4)
                {
                    this.pc_data.WINDOW2 = Com_Utility.FormatData(cmd_data.Substring(16, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    this.pc_data.DELAY2 = Com_Utility.FormatData(cmd_data.Substring(20, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else
            {
                // Any other code is read as a single-word memory reply. An address that matches
                // none of the four constants leaves pc_data unchanged.
                string data = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

                if (data_type == Com_Utility.HexToInt(Mem_Delay_Hi))
                    this.pc_data.DELAY_HI = data;
                else if (data_type == Com_Utility.HexToInt(Mem_Delay_Lo))
                    this.pc_data.DELAY_LO = data;
                else if (data_type == Com_Utility.HexToInt(Mem_Win_Hi))
                    this.pc_data.WINDOW_HI = data;
                else if (data_type == Com_Utility.HexToInt(Mem_Win_Lo))
                    this.pc_data.WINDOW_LO = data;
            }
        }

        //COMMAND TO SET WINDOW AND DELAY
        public void Set_Window_Delay(string win, string del)
        {
            // Sends "04", then "3E", then the window word, then the delay word. Update reads the
            // pair back in this same order.
            Com_Utility.SendRequest(ID + set_window_delay + RGH_STD(win, del), Com_Utility.MODE.Write, 1);
        }

        //COMMAND TO SET WINDOW AND DELAY FOR P-TRAIN
        public void Set_Window_Delay(string win1, string del1, string win2, string del2)
        {
            // The P-train form adds the second pair after the first, so four words go out under
            // the same 3E code.
            Com_Utility.SendRequest(ID + set_window_delay + RGH_P_Train(win1, del1, win2, del2), Com_Utility.MODE.Write, 1);
        }

        //GET WIN AND DEL
        public void Get_Window_Delay()
        {
            Com_Utility.SendRequest(ID + get_window_delay, Com_Utility.MODE.Read, 1);
        }

        //SET FIRST LOCATION IN EEPROM W/ DATA FROM PC
        public void Set_Delay_Hi(string data)
        {
            string formatted_data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            // A memory write carries the address and then the formatted word. The matching Get_
            // method sends only the address, in MemoryRead mode.
            Com_Utility.SendRequest(ID + Mem_Delay_Hi + formatted_data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Delay_Hi()
        {
            Com_Utility.SendRequest(ID + Mem_Delay_Hi, Com_Utility.MODE.MemoryRead, 1);
        }


        //SET SECOND LOCATION IN EEPROM W/ DATA FROM PC
        public void Set_Delay_Lo(string data)
        {
            string formatted_data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Mem_Delay_Lo + formatted_data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Delay_Lo()
        {
            Com_Utility.SendRequest(ID + Mem_Delay_Lo, Com_Utility.MODE.MemoryRead, 1);
        }


        //SET THIRD LOCATION IN EEPROM W/ DATA FROM PC
        public void Set_Win_Hi(string data)
        {
            string formatted_data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Mem_Win_Hi + formatted_data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Win_Hi()
        {
            Com_Utility.SendRequest(ID + Mem_Win_Hi, Com_Utility.MODE.MemoryRead, 1);
        }


        //SET FOURTH LOCATION IN EEPROM W/ DATA FROM PC
        public void Set_Win_Lo(string data)
        {
            string formatted_data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + Mem_Win_Lo + formatted_data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Win_Lo()
        {
            Com_Utility.SendRequest(ID + Mem_Win_Lo, Com_Utility.MODE.MemoryRead, 1);
        }

        
        //STANDARD
        private string RGH_STD(string win, string del)
        {
            string Window = Com_Utility.FormatData(win, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string Delay = Com_Utility.FormatData(del, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            return Window + Delay;
        }


        //PTRAIN

        private string RGH_P_Train(string win1, string del1, string win2, string del2)
        {
            string Window_1 = Com_Utility.FormatData(win1, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string Delay_1 = Com_Utility.FormatData(del1, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            string Window_2 = Com_Utility.FormatData(win2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string Delay_2 = Com_Utility.FormatData(del2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);


            return Window_1 + Delay_1 + Window_2 + Delay_2;
        }


    }
}
