using System;
using System.Collections.Generic;

namespace LaserGUI817.ControlClasses
{
    /// <summary>
    /// This Class Represents the PIV Control Tab functionality.
    /// This is a Singleton Class that provides access to the
    /// PIV Control Parameters.
    /// </summary>
    public class PIVControl
    {
        private const string ID = "05";

        /// <summary>
        /// Update compares these codes as integers, so a 4-digit response field such as "0074"
        /// matches "74".
        /// </summary>
        private const string set_e_ratio = "73";
        private const string get_e_ratio = "74";
        private const string set_delay = "75";
        private const string set_offtime = "76";
        private const string get_delay = "77";
        private const string get_offtime = "78";
        /// <summary>
        /// This is the base address of the ratio table. Each entry is one 2-byte word, and a row of
        /// 10 entries spans 20 bytes. The 99 entries run from 0x0502 to 0x05C6, which is why Update
        /// stops below 0x05C8.
        /// </summary>
        private const string energy_ratio_table = "0502";

        private static PIVControl PIVCtrl = null;
        private DataModels.PIVControls_DATA piv_data;

        /// <summary>
        /// Each formula coefficient is stored at its own address as the value times 10000.
        /// </summary>
        private const string pivScaling_Offset = "04B6";
        private const string pivScaling_A = "04B8";
        private const string pivScaling_B = "04BA";
        private const string pivScaling_C = "04BC";

        /// <summary>
        /// The constructor is private; the only instance is obtained through PIVCTRL.
        /// </summary>
        private PIVControl()
        {
            piv_data = new DataModels.PIVControls_DATA();
        }

        /// <summary>
        /// Gets the PIV Data
        /// </summary>
        public LaserGUI817.DataModels.PIVControls_DATA PIV_DATA
        {
            get
            {
                return piv_data;
            }
        }

        /// <summary>
        /// Used to access the instance of PIVControl class
        /// </summary>
        public static PIVControl PIVCTRL
        {
            get
            {
                if (PIVCtrl == null)
                {
                    PIVCtrl = new PIVControl();
                }
                return PIVCtrl;
            }
        }

        /// <summary>
        /// Used to update the PIV_Data for any command that was 
        /// received from the port
        /// </summary>
        /// <param name="cmd_data">
        /// The Command Response Word Received from the port 
        /// excluding the 0F, ID and checksum
        /// </param>
        public void Update(string cmd_data)
        {
            int cmd;
            // The first 4 hex characters hold the command or memory address. Each data word is 4
            // hex characters, with the first one starting at character 8.
            cmd = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
            if (cmd == Com_Utility.HexToInt(get_e_ratio))
            {
                this.piv_data.Energy_Ratio = Com_Utility.FormatData(
                                                    cmd_data.Substring(8, 4),
                                                    ControlClasses.Com_Utility.STD_UNITS._10,
                                                    ControlClasses.Com_Utility.DIR.From_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
            }
            else if (cmd == Com_Utility.HexToInt(get_delay))
            {
                // The delay and pulse separation arrive in one response, in the same order
                // Set_Delay sends them.
                this.piv_data.Delay = Com_Utility.FormatData(
                                                    cmd_data.Substring(8, 4),
                                                    ControlClasses.Com_Utility.STD_UNITS._1,
                                                    ControlClasses.Com_Utility.DIR.From_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
                this.piv_data.Pulse_Sep_Time = Com_Utility.FormatData(
                                                    cmd_data.Substring(12, 4),
                                                    ControlClasses.Com_Utility.STD_UNITS._1,
                                                    ControlClasses.Com_Utility.DIR.From_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
            }
            else if (cmd == Com_Utility.HexToInt(get_offtime))
            {
                this.piv_data.Off_Time1 = Com_Utility.FormatData(
                                                    cmd_data.Substring(8, 4),
                                                    ControlClasses.Com_Utility.STD_UNITS._1,
                                                    ControlClasses.Com_Utility.DIR.From_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
                this.piv_data.Off_Time2 = Com_Utility.FormatData(
                                                    cmd_data.Substring(12, 4),
                                                    ControlClasses.Com_Utility.STD_UNITS._1,
                                                    ControlClasses.Com_Utility.DIR.From_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
            }
            else if (cmd == Com_Utility.HexToInt(pivScaling_Offset))
                this.piv_data.FormulaOffset = string.Format("{0:0.0000}", Com_Utility.HexToInt(cmd_data.Substring(8, 4)) / 10000.0);
            else if (cmd == Com_Utility.HexToInt(pivScaling_A))
                this.piv_data.Formula_A = string.Format("{0:0.0000}", Com_Utility.HexToInt(cmd_data.Substring(8, 4)) / 10000.0);
            else if (cmd == Com_Utility.HexToInt(pivScaling_B))
                this.piv_data.Formula_B = string.Format("{0:0.0000}", Com_Utility.HexToInt(cmd_data.Substring(8, 4)) / 10000.0);
            else if (cmd == Com_Utility.HexToInt(pivScaling_C))
                this.piv_data.Formula_C = string.Format("{0:0.0000}", Com_Utility.HexToInt(cmd_data.Substring(8, 4)) / 10000.0);
            else if (cmd >= Com_Utility.HexToInt(energy_ratio_table) &&
                cmd < Com_Utility.HexToInt("05C8"))
            {
                // Row and column come from the address offset. For example, offset 46 gives row 2,
                // column 3. Characters 4 and 5 give the number of words that follow. The column
                // advances once per word, so a 10-word read starting at column 0 fills a whole
                // row.
                int ratio_row, ratio_column, nbytes;
                ratio_row = (cmd - Com_Utility.HexToInt(energy_ratio_table)) / 20;
                ratio_column = ((cmd - Com_Utility.HexToInt(energy_ratio_table)) % 20) / 2;
                nbytes = Com_Utility.HexToInt(cmd_data.Substring(4, 2));
                for (int i = 0; i < nbytes; i++)
                {
                    this.piv_data[ratio_row, ratio_column++] =
                          Com_Utility.FormatData(
                                cmd_data.Substring((2 + i) * 4, 4),
                                ControlClasses.Com_Utility.STD_UNITS._1,
                                ControlClasses.Com_Utility.DIR.From_Port,
                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                );
                }
            }
        }

        /// <summary>
        /// Used to Set The Energy Level value
        /// </summary>
        /// <param name="data">Data Value in double</param>
        public void Set_Energy(string data)
        {
            // The energy ratio uses the _10 unit in both directions, matching how Update reads it
            // back.
            string val = Com_Utility.FormatData(data,
                                                ControlClasses.Com_Utility.STD_UNITS._10,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            Com_Utility.SendRequest(ID + set_e_ratio + val,
                                    Com_Utility.MODE.Write,
                                    1);
        }

        /// <summary>
        /// Used to Get The Energy Level Value
        /// </summary>
        public void Get_Energy()
        {
            Com_Utility.SendRequest(ID + get_e_ratio,
                                    Com_Utility.MODE.Read,
                                    1);
        }

        /// <summary>
        /// Used to Set The PIV Delay
        /// </summary>
        /// <param name="data">Data Value in us double</param>
        /// <param name="pulse_sep_time">Pulse Separation Time</param>
        public void Set_Delay(string data, string pulse_sep_time)
        {
            string val = Com_Utility.FormatData(data,
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            string val2 = Com_Utility.FormatData(pulse_sep_time,
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            // Both words go in a single frame, delay first, then pulse separation.
            Com_Utility.SendRequest(ID + set_delay + val + val2,
                                    Com_Utility.MODE.Write,
                                    1);
        }

        /// <summary>
        /// Used to Set the OffTime of The PIV
        /// </summary>
        /// <param name="off1">Off_Time_1</param>
        /// <param name="off2">Off_Time_2</param>
        public void Set_Off_time(string off1, string off2)
        {
            string val = Com_Utility.FormatData(off1,
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            string val2 = Com_Utility.FormatData(off2,
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            // The two off times are sent together, in the order Update reads them back.
            Com_Utility.SendRequest(ID + set_offtime + val + val2,
                                    Com_Utility.MODE.Write,
                                    1);
        }

        /// <summary>
        /// Used to Get the Off_Time of the PIV
        /// </summary>
        public void Get_Off_time()
        {
            Com_Utility.SendRequest(ID + get_offtime,
                                    Com_Utility.MODE.Read,
                                    1);
        }

        /// <summary>
        /// Used to Get the Delay of the PIV
        /// </summary>
        public void Get_Delay()
        {
            Com_Utility.SendRequest(ID + get_delay,
                                    Com_Utility.MODE.Read,
                                    1);
        }

        /// <summary>
        /// Used to Set the PIV Scaling Formula - Offset 
        /// </summary>
        /// <param name="data">Data Value</param>
        public void Set_Formula_Offset(string data)
        {
            // The value is scaled by 10000 and the int cast truncates it, e.g. "1.5" becomes
            // 15000. double.Parse throws on text that is not a number. A single 4-hex-digit word
            // holds at most 65535, which is 6.5535 after scaling.
            int val = (int)(double.Parse(data) * 10000.0);
            string data1 = Com_Utility.FormatData(val.ToString(),
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            Com_Utility.SendRequest(ID + pivScaling_Offset + data1,
                                    Com_Utility.MODE.MemoryWrite,
                                    1);
        }

        /// <summary>
        /// Used to Get the PIV Scaling Formula - Offset
        /// </summary>
        public void Get_Formula_Offset()
        {
            Com_Utility.SendRequest(ID + pivScaling_Offset,
                                    Com_Utility.MODE.MemoryRead,
                                    1);
        }

        /// <summary>
        /// Used to Set the PIV Scaling Formula - Factor A
        /// </summary>
        /// <param name="data">Data Value</param>
        public void Set_Formula_A(string data)
        {
            int val = (int)(double.Parse(data) * 10000.0);
            string data1 = Com_Utility.FormatData(val.ToString(),
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            Com_Utility.SendRequest(ID + pivScaling_A + data1,
                                    Com_Utility.MODE.MemoryWrite,
                                    1);
        }

        /// <summary>
        /// Used to Get the PIV Scaling Formula - Factor A
        /// </summary>
        public void Get_Formula_A()
        {
            Com_Utility.SendRequest(ID + pivScaling_A,
                                    Com_Utility.MODE.MemoryRead,
                                    1);
        }

        /// <summary>
        /// Used to Set the PIV Scaling Formula - Factor B
        /// </summary>
        /// <param name="data">Data Value</param>
        public void Set_Formula_B(string data)
        {
            int val = (int)(double.Parse(data) * 10000.0);
            string data1 = Com_Utility.FormatData(val.ToString(),
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            Com_Utility.SendRequest(ID + pivScaling_B + data1,
                                    Com_Utility.MODE.MemoryWrite,
                                    1);
        }

        /// <summary>
        /// Used to Get the PIV Scaling Formula - Factor B
        /// </summary>
        public void Get_Formula_B()
        {
            Com_Utility.SendRequest(ID + pivScaling_B,
                                    Com_Utility.MODE.MemoryRead,
                                    1);
        }

        /// <summary>
        /// Used to Set the PIV Scaling Formula - Factor C
        /// </summary>
        /// <param name="data">Data Value</param>
        public void Set_Formula_C(string data)
        {
            int val = (int)(double.Parse(data) * 10000.0);
            string data1 = Com_Utility.FormatData(val.ToString(),
                                                ControlClasses.Com_Utility.STD_UNITS._1,
                                                ControlClasses.Com_Utility.DIR.To_Port,
                                                ControlClasses.Com_Utility.DATA_SIZE.Word
                                                );
            Com_Utility.SendRequest(ID + pivScaling_C + data1,
                                    Com_Utility.MODE.MemoryWrite,
                                    1);
        }

        /// <summary>
        /// Used to Get the PIV Scaling Formula - Factor C
        /// </summary>
        public void Get_Formula_C()
        {
            Com_Utility.SendRequest(ID + pivScaling_C,
                                    Com_Utility.MODE.MemoryRead,
                                    1);
        }

        /// <summary>
        /// Used to Get the Ratio Table Entry at row, col
        /// </summary>
        /// <param name="row">row of the ratio table</param>
        /// <param name="column">column of the ratio table</param>
        public void Get_Ratio_Table_At(int row, int column)
        {
            // An invalid row or column is ignored without sending anything.
            string memloc = get_ratio_memloc(row, column);
            if (memloc == null)
                return;
            Com_Utility.SendRequest(ID + memloc + "",
                                    Com_Utility.MODE.MemoryRead,
                                    1);
        }

        /// <summary>
        /// Used to Get the Complete Ratio Table from the port
        /// </summary>
        public void Get_Ratio_Table_Full()
        {
            // The table is read in 10 block reads, one per row, each 20 bytes apart. Each response
            // is filled in by Update's ratio-table branch.
            int memloc = Com_Utility.HexToInt(energy_ratio_table);

            for (int i = 0; i < 10; i++)
            {
                // The last row has only 9 entries, because the table holds 99 values.
                if (i == 9)
                {
                    Com_Utility.SendRequest(ID + Com_Utility.IntToHex(memloc),
                                        Com_Utility.MODE.MemoryRead,
                                        9);
                }
                else
                {
                    Com_Utility.SendRequest(ID + Com_Utility.IntToHex(memloc),
                                        Com_Utility.MODE.MemoryRead,
                                        10);
                }

                memloc += 20;
            }
        }

        /// <summary>
        /// Used to Send the Complete Ratio Table to the port
        /// </summary>
        public void Set_Ratio_Table_Full()
        {
            // This loops over 100 cells, but get_ratio_memloc drops (9,9), so only 99 writes go
            // out.
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    Set_Ratio_Table(piv_data[i, j], i, j);
                }
            }
        }

        /// <summary>
        /// Used To Set the Ratio Table Entry at (row, col)
        /// </summary>
        /// <param name="data">The Data Value to be set</param>
        /// <param name="row">Ratio Table row</param>
        /// <param name="column">Ratio Table Column</param>
        public void Set_Ratio_Table(string data, int row, int column)
        {
            string memloc = get_ratio_memloc(row, column);
            if (memloc == null)
                return;
            string new_value = Com_Utility.FormatData(data,
                                                    ControlClasses.Com_Utility.STD_UNITS._1,
                                                    ControlClasses.Com_Utility.DIR.To_Port,
                                                    ControlClasses.Com_Utility.DATA_SIZE.Word
                                                    );
            Com_Utility.SendRequest(ID + memloc + new_value,
                                    Com_Utility.MODE.MemoryWrite,
                                    1);
        }

        /// <summary>
        /// Generates the Ratio Table Memory Location from (row,col)
        /// </summary>
        /// <param name="row">Ratio Row</param>
        /// <param name="column">Ratio Column</param>
        /// <returns>The Formatted MemoryLocation or null if (row,col) not valid</returns>
        private string get_ratio_memloc(int row, int column)
        {
            // Rows and columns must be 0 to 9, and (9,9) is excluded. Negative values are not
            // rejected. For example, (1,2) maps to 0x0502 + 20 + 4 = 0x051A.
            if (row > 9 || column > 9 || (row == 9 && column >= 9))
                return null;

            row = row * 20;
            column = column * 2;

            int memloc = Com_Utility.HexToInt(energy_ratio_table) + row + column;
            return Com_Utility.IntToHex(memloc);
        }

        /// <summary>
        /// Loads the Complete PIV Ratio Table From a *.CSV file
        /// </summary>
        /// <param name="file">The *.CSV file to which the ratio table will be loaded into</param>
        public void Load_Ratio_Table_File(string file)
        {
            // An empty file returns with the table unchanged. Otherwise the file must have 11
            // rows, and the first row must have 11 cells: a header row, a header column, and a 10
            // by 10 grid of values. A cell with no device address, (9,9), is not read.
            List<string[]> rows = new List<string[]>();
            ControlClasses.Com_Utility.ParseCSV(rows, file);

            if (rows.Count == 0)
                return;

            if (rows.Count != 11 || rows[0].Length != 11)
                throw new FormatException("Invalid Table Format");

            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10 && get_ratio_memloc(i, j) != null; j++)
                {
                    try
                    {
                        // Each cell must be 0 to 65535. If a cell fails, the cells before it have
                        // already been stored, so the table is left partly updated.
                        ushort val = ushort.Parse(rows[i + 1][j + 1]);
                        piv_data[i, j] = val.ToString();
                    }
                    catch (OverflowException)
                    {
                        throw;
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the Ratio Table to a file
        /// </summary>
        /// <param name="file">the file path to be stored</param>
        public void Save_Ratio_Table_File(string file)
        {
            // The file is written as the 11 by 11 grid that Load_Ratio_Table_File reads, as
            // PIVCalibrationPage shows it: a header row of 1% to 10%, then each row's name and its
            // ten values.
            List<string[]> rows = new List<string[]>();
            string[] headers = new string[11];
            headers[0] = "";
            for (int j = 0; j < 10; j++)
                headers[j + 1] = (j + 1) + "%";
            rows.Add(headers);
            for (int i = 0; i < 10; i++)
            {
                string[] entry = new string[11];
                entry[0] = piv_data.PIV_Table[i].RowName;
                for (int j = 0; j < 10; j++)
                {
                    entry[j + 1] = piv_data[i, j];
                }
                rows.Add(entry);
            }

            ControlClasses.Com_Utility.SaveCSV(rows, file);
        }
    }
}
