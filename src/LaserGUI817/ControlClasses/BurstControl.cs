/*
 * Builds and parses burst-table messages for the laser through one shared BurstControl instance.
 * Fire_Burst, Set_Entry and Get_Entry format their arguments with Com_Utility and send hex strings
 * made of ID, a command code and data. Update takes an incoming data string and, only for the
 * get-entry code, writes its fields into the table in burst_data.
 */
using System;
using System.Linq;
using System.Windows.Controls.DataVisualization.Charting;
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class BurstControl
    {
        /// <summary>
        /// Every outgoing message starts with this ID, followed by one of the two-character command
        /// codes below.
        /// </summary>
        private const string ID = "01";
        private const string fire_burst = "5D";
        private const string set_entry_burst_table = "5E";
        private const string get_entry_burst_table = "5F";

        private static BurstControl BurstCtrl;
        private BurstControl_Data burst_data; 

        public BurstControl_Data Burst_Data
        {
            get { return burst_data; }
        }

        private BurstControl()
        {
            burst_data = new BurstControl_Data();            
        }

        public static BurstControl BURSTCTRL
        {
            get
            {
                // Created on first access. The constructor is private, so this property is the
                // only way to get an instance.
                if (BurstCtrl == null)
                {
                    BurstCtrl = new BurstControl();
                }

                return BurstCtrl;
            }
        }

        public void Update(string cmd_data)
        {
            int cmd_number;
            int num;
            // The first four characters are read as one hex number and compared with the numeric
            // value of get_entry_burst_table; any other command number leaves burst_data
            // unchanged.
            cmd_number = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

            //gets the burst table entry from burst control
            if (cmd_number == Com_Utility.HexToInt(get_entry_burst_table))
            {
                // Drops the first eight characters. What remains starts with a two-character hex
                // row index, followed by five fields at offsets 2, 8, 12, 16 and 20.
                cmd_data = cmd_data.Substring(8);

                num = Com_Utility.HexToInt(cmd_data.Substring(0, 2));
                burst_data.AddTableRow();
                // Column 0 takes six characters while columns 1 to 4 take four. Column 4 is the
                // only one formatted with STD_UNITS._10, mirroring argument E in Set_Entry.
                burst_data[num, 0] = Com_Utility.FormatData(cmd_data.Substring(2, 6),
                        Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                burst_data[num, 1] = Com_Utility.FormatData(cmd_data.Substring(8, 4),
                        Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                burst_data[num, 2] = Com_Utility.FormatData(cmd_data.Substring(12, 4),
                        Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                burst_data[num, 3] = Com_Utility.FormatData(cmd_data.Substring(16, 4),
                        Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                burst_data[num, 4] = Com_Utility.FormatData(cmd_data.Substring(20, 4),
                        Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

            }               
        }

        //sends a fire burst command to the laser
        public void Fire_Burst(string data)
        {

            string temp = Com_Utility.FormatData(data ,Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            //sends the desired command
            Com_Utility.SendRequest(ID + fire_burst + temp, Com_Utility.MODE.Write,
                1);
        }
       
        //sets a burst table entry
        public void Set_Entry(string num, string F, string O, string D, string P, string E)
        {

            string temp2;

            string temp1 = Com_Utility.FormatData(num, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

            // The index is formatted as a byte and cut to its first two characters, the same
            // two-character index that Update reads back.
            temp1 = temp1.Substring(0, 2);

            Com_Utility.HexToInt(temp1);


            temp2 = Com_Utility.FormatData(F, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);

            // F is formatted as a double word and its first two characters are dropped, matching
            // the six-character field that Update reads as column 0.
            temp2 = temp2.Substring(2);

            string data1 = Com_Utility.FormatData(O, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            string data2 = Com_Utility.FormatData(D, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            string data3 = Com_Utility.FormatData(P, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            string data4 = Com_Utility.FormatData(E, Com_Utility.STD_UNITS._10,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

  

   

            //sets the desired command

            string sum = temp2 + data1 + data2 + data3 + data4;
             // The message order is ID, set code, index, then F, O, D, P and E, the same order as
             // columns 0 to 4 in Update.
             Com_Utility.SendRequest(ID + set_entry_burst_table + temp1 + sum, 
                Com_Utility.MODE.Write, 1);
       
        }

        //requests the burst table entry
        public void Get_Entry(string num)
        {
            // Update handles data that carries this same code and stores its fields under the row
            // index it contains.
            string temp = Com_Utility.FormatData(num, Com_Utility.STD_UNITS._1,
                Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);

            //sends the desired command
            Com_Utility.SendRequest(ID + get_entry_burst_table + temp, Com_Utility.MODE.Read,
                1);
        }

    }
}
