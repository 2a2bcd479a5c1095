/*
 * Builds request strings for a device's power settings and parses the device's replies back into
 * one shared PowerControl_Data model. Each Set_ or Get_ method puts the module ID in front of
 * either a two-character command code (Read/Write modes) or a four-character memory address
 * (MemoryRead/MemoryWrite modes), then passes the string to Com_Utility.SendRequest. Replies come
 * back through Update, which dispatches on the leading register number and stores the scaled
 * values in POW_DATA. The 10×10 table and its row offset can be read from the device, written back
 * cell by cell, loaded from a CSV file or generated from two endpoints, and every one of these
 * paths goes through the same model instance.
 */
using System;
using System.Collections.Generic;


namespace LaserGUI817.ControlClasses
{
    public class PowerControl
    {


        /// <summary>
        /// Module identifier that starts every request this class sends; the command code or memory
        /// address follows it directly, with no separator.
        /// </summary>
        const string ID = "06";
        #region power command table
        /// <summary>
        /// Two-character values in this region are command codes used with Read/Write, and
        /// four-character values are memory addresses used with MemoryRead/MemoryWrite. Update
        /// compares both kinds only by numeric value, so a new entry must not share a value with
        /// any existing one, or its replies would land in the wrong branch.
        /// </summary>
        const string setAveP = "10";
        const string getAveP = "11";
        const string getActP = "12";
        const string get_d_l_s_P = "13";
        const string setPatt = "70";
        const string getPatt = "71";
        /// <summary>
        /// Start of the 10×10 table. Each row spans 20 bytes (ten two-byte words), so the table
        /// covers 0x0802 up to but not including 0x08CA, which is the bound Update checks.
        /// </summary>
        const string pa_table_mem = "0802";
        /// <summary>
        /// Row-offset word stored just before the table. It is read alone by Get_PA_Table_Full and
        /// together with row 0 by Get_0percent.
        /// </summary>
        const string pa_table_mem_00 = "0800";
        const string UserCPowerLimitLow = "049C";
        const string UserCPowerLimitHigh = "049E";
        const string powfeedCurrentLow = "04B2";
        const string powfeedCurrentHigh = "04B4";
        const string powfeedPowerLow = "04A4";
        const string powfeedPowerHigh = "04A6";
        const string pmShutterSensor = "073C";
        #endregion

        /// <summary>
        /// Created lazily on first access to PWRCTRL and returned on every later access, so all
        /// callers and all replies passed to Update share one power_data.
        /// </summary>
        static PowerControl pctrl;

        LaserGUI817.DataModels.PowerControl_Data power_data;

        /// <summary>
        /// Exposes the shared model so callers can read what Update stored, and edit the table or
        /// shutter bits before Set_PA_Table_Full or Set_PMShutterSensor sends them.
        /// </summary>
        public LaserGUI817.DataModels.PowerControl_Data POW_DATA
        {
            get { return power_data; }
        }

        private PowerControl()
        {
            power_data = new DataModels.PowerControl_Data();
        }

        public static PowerControl PWRCTRL
        {
            get
            {
                if (pctrl == null)
                {
                    pctrl = new PowerControl();
                }
                return pctrl;
            }
        }

        /// <summary>
        /// Parses one reply. The first four hex characters give the register, characters 4–5 give
        /// the word count, and the data words (four hex characters each) start at character 8.
        /// Scale factors mirror the matching setters: _100 for powers, limits and feedback values,
        /// _10 for attenuation, _1 for table entries. A register that matches no branch is ignored,
        /// and power_data is left unchanged.
        /// </summary>
        public void Update(string cmd_data)
        {
            int reg = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

            if (reg == Com_Utility.HexToInt(getAveP))
            {
                power_data.AVE_POWER = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);

            }
            else if (reg == Com_Utility.HexToInt(getActP))
            {
                power_data.ACT_POWER = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(getPatt))
            {
                power_data.POWER_ATTEN = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(UserCPowerLimitLow))
            {
                power_data.UserConstantPowerLow = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(UserCPowerLimitHigh))
            {
                power_data.UserConstantPowerHigh = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(pmShutterSensor))
            {
                power_data.PMShutterSenseBits = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(get_d_l_s_P))
            {
                // This single reply carries six consecutive words in a fixed order: four diode
                // powers, then laser power and SHG power, at characters 8, 12, 16, 20, 24 and 28.
                power_data.DIODE_1_POWER = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                power_data.DIODE_2_POWER = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                power_data.DIODE_3_POWER = Com_Utility.FormatData(cmd_data.Substring(16, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                power_data.DIODE_4_POWER = Com_Utility.FormatData(cmd_data.Substring(20, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                power_data.LASER_POWER = Com_Utility.FormatData(cmd_data.Substring(24, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                power_data.SHG_POWER = Com_Utility.FormatData(cmd_data.Substring(28, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (reg == Com_Utility.HexToInt(powfeedCurrentLow))
            {
                power_data.CurrentDivLowPercent = Convert.ToDouble(Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word));
            }
            else if (reg == Com_Utility.HexToInt(powfeedCurrentHigh))
            {
                power_data.CurrentDivHighPercent = Convert.ToDouble(Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word));
            }
            else if (reg == Com_Utility.HexToInt(powfeedPowerLow))
            {
                power_data.PowerDivLowPercent = Convert.ToDouble(Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word));
            }
            else if (reg == Com_Utility.HexToInt(powfeedPowerHigh))
            {
                power_data.PowerDivHighPercent = Convert.ToDouble(Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word));
            }
            else if (reg >= Com_Utility.HexToInt(pa_table_mem) &&
                reg < Com_Utility.HexToInt("08CA"))
            {
                // A reply may start at any cell inside the table and carry several words. The
                // words go into consecutive columns, beginning at the cell that the reply's
                // address maps to.
                int data_size = Com_Utility.HexToInt(cmd_data.Substring(4, 2));
                int read_size = 20;
                // The byte offset from the table start gives the cell. For example, reg 0x0816 is
                // offset 20, so row 1, column 0; reg 0x0806 is offset 4, so row 0, column 2.
                int row = ((reg - Com_Utility.HexToInt(pa_table_mem))/read_size);
                int col = ((reg - Com_Utility.HexToInt(pa_table_mem))%read_size)/2;
                // col does not wrap into the next row, so a multi-word reply must stay within one
                // row. Get_PA_Table_Full's ten-word reads each start at column 0 and fill exactly
                // one row.
                for (int i = 0; i < data_size; i++)
                {
                    power_data[row,col++] = Com_Utility.FormatData(cmd_data.Substring((i + 2) * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }

            }
            else if (reg == Com_Utility.HexToInt(pa_table_mem_00))
            {
                // With a count of 1, as sent by Get_PA_Table_Full, only the offset is stored and
                // the loop below runs zero times. With a count of 11, columns 0–9 of row 0 are
                // filled from character 12 onward.
                power_data.Rowoffset = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                // Get_0percent reads 11 words: the offset, then table row 0.
                for (int i = 1; i < Com_Utility.HexToInt(cmd_data.Substring(4, 2)); i++)
                    power_data[0, i - 1] = Com_Utility.FormatData(cmd_data.Substring((i + 2) * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
        }

        /// <summary>
        /// The value is scaled by _100 on the way out, and Update reads getAveP replies with the
        /// same factor.
        /// </summary>
        public void Set_Ave_Power(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + setAveP + d, Com_Utility.MODE.Write, 1);
        }

        public void Get_Ave_Power()
        {
            Com_Utility.SendRequest(ID + getAveP, Com_Utility.MODE.Read, 1);
        }


        /// <summary>
        /// The limits are written to device memory by address rather than through a command code.
        /// The reply to the matching Get_ call reaches Update under this same address.
        /// </summary>
        public void Set_UserConstantPowerLimitLow(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word); 
            Com_Utility.SendRequest(ID + UserCPowerLimitLow + d, Com_Utility.MODE.MemoryWrite, 1);
        }
       
        public void Get_UserConstantPowerLimitLow()
        {
            Com_Utility.SendRequest(ID + UserCPowerLimitLow, Com_Utility.MODE.MemoryRead, 1);
        }

       
        public void Set_UserConstantPowerLimitHigh(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + UserCPowerLimitHigh + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        
        public void Get_UserConstantPowerLimitHigh()
        {
            Com_Utility.SendRequest(ID + UserCPowerLimitHigh, Com_Utility.MODE.MemoryRead, 1);
        }

        public void Get_Act_Power()
        {
            Com_Utility.SendRequest(ID + getActP, Com_Utility.MODE.Read, 1);
        }

        public void Get_DLS_Power()
        {
            Com_Utility.SendRequest(ID + get_d_l_s_P, Com_Utility.MODE.Read, 1);
        }

        /// <summary>
        /// Text that does not parse, and values outside 0–100, return without sending anything. For
        /// example, "150" is dropped, while "42.5" is sent scaled by _10.
        /// </summary>
        public void Set_Pow_Atten(string data)
        {
            double a;
            if (Double.TryParse(data, out a))
            {
                if (a < 0 || a > 100)
                    return;
                string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                Com_Utility.SendRequest(ID + setPatt + d, Com_Utility.MODE.Write,1);
            }
        }

        public void Get_Pow_Atten()
        {
            Com_Utility.SendRequest(ID + getPatt, Com_Utility.MODE.Read, 1);
        }

        #region Power Feedback
        public void Set_Feedback_Current_Low(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word); 
            Com_Utility.SendRequest(ID + powfeedCurrentLow + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Feedback_Current_Low()
        {
            Com_Utility.SendRequest(ID + powfeedCurrentLow, Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Feedback_Current_High(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + powfeedCurrentHigh + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Feedback_Current_High()
        {
            Com_Utility.SendRequest(ID + powfeedCurrentHigh, Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Feedback_Power_Low(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + powfeedPowerLow + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Feedback_Power_Low()
        {
            Com_Utility.SendRequest(ID + powfeedPowerLow, Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Feedback_Power_High(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + powfeedPowerHigh + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Feedback_Power_High()
        {
            Com_Utility.SendRequest(ID + powfeedPowerHigh, Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Reads one table cell. get_pa_memloc returns null for a row or column above 9, and then
        /// nothing is sent; otherwise the reply lands in power_data[row, column] through Update's
        /// table branch.
        /// </summary>
        public void Get_PA_Table(int row, int column)
        {
            string address = get_pa_memloc(row, column);
            if (address == null)
                return;
            Com_Utility.SendRequest(ID + address, Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Sends the bit array currently held in POW_DATA. PMShutterSenseBits must therefore be
        /// set, or loaded through Get_PMShutterSensor and Update, before this call.
        /// </summary>
        public void Set_PMShutterSensor()
        {

            string hex = Com_Utility.BoolToHex(this.power_data.PMShutterSenseBits, Com_Utility.DATA_SIZE.Word);

            Com_Utility.SendRequest(ID + pmShutterSensor + hex, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_PMShutterSensor()
        {
            Com_Utility.SendRequest(ID + pmShutterSensor, Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Writes a single cell with _1 scaling. An out-of-range row or column is skipped in the
        /// same way as in Get_PA_Table.
        /// </summary>
        public void Set_PA_Table(string data, int row, int column)
        {
            string address = get_pa_memloc(row, column);
            if (address == null)
                return;
            data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + address + data, Com_Utility.MODE.MemoryWrite, 1);
        }


        public void Set_0percent(string data)
        {
            data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + pa_table_mem_00 + data, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_0percent()
        {
            Com_Utility.SendRequest(ID + pa_table_mem_00, Com_Utility.MODE.MemoryRead, 11);
        }

        /// <summary>
        /// Sends eleven reads: first the row offset alone, then one ten-word read per row, stepping
        /// the address by 20 bytes (0x0802, 0x0816, 0x082A, and so on). Update then fills each row
        /// from its column 0.
        /// </summary>
        public void Get_PA_Table_Full()
        {
            int memBase = Com_Utility.HexToInt(pa_table_mem);
            Com_Utility.SendRequest(ID + pa_table_mem_00, Com_Utility.MODE.MemoryRead, 1);
            for (int j = 0; j < 10; j++)
            {
                Com_Utility.SendRequest(ID + Com_Utility.IntToHex(memBase),
                    Com_Utility.MODE.MemoryRead, 10);
                memBase += 20;
            }
        }

        /// <summary>
        /// Writes the offset and then all 100 cells in row-major order, one memory write per value,
        /// using whatever power_data currently holds. It is typically used after
        /// Get_Table_From_File or Generate_Table_From_Endpoints.
        /// </summary>
        public void Set_PA_Table_Full()
        {
            this.Set_0percent(this.power_data.Rowoffset);
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    this.Set_PA_Table(this.power_data[i, j], i, j);
                }
            }
        }

        /// <summary>
        /// Loads the table from a CSV file into power_data without sending it. If the file parses
        /// to no rows, the model is left untouched. Otherwise exactly 11 rows are required and the
        /// first row must have 12 columns. Row 0 is a header, row 1 column 0 holds the offset, and
        /// the cells come from rows 1–10, columns 1–10.
        /// </summary>
        public void Get_Table_From_File(string path)
        {
            List<string[]> table = new List<string[]>();
            Com_Utility.ParseCSV(table, path);
            if (table.Count == 0)
            {
                return;
            }
            if (table.Count != 11 || table[0].Length != 12)
            {
                throw new FormatException("Invalid Table Format");
            }
            power_data.Rowoffset = table[1][0];
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    try
                    {
                        // Each cell must parse as an unsigned 16-bit integer. A FormatException or
                        // OverflowException reaches the caller, and any cells already stored
                        // before the failure stay overwritten.
                        UInt16 b = UInt16.Parse(table[i+1][j+1]);
                        this.power_data[i, j] = b.ToString();
                    }
                    catch (FormatException e)
                    {
                        throw;
                    }
                    catch (OverflowException e)
                    {
                        throw;
                    }
                }
            }

        }

         /// <summary>
         /// Fills the table linearly in 100 steps: cell k = row*10+col+1 gets start +
         /// (end−start)·0.01·k, truncated by the cast. For start 0 and end 1000, cell [0,0] = 10,
         /// [4,9] = 500 and [9,9] = 1000, while the offset itself is set to start. Nothing is sent;
         /// Set_PA_Table_Full pushes the result.
         /// </summary>
         public void Generate_Table_From_Endpoints(UInt16 start, UInt16 end)
        {
            try
            {
                this.power_data.Rowoffset = start.ToString();

                for (int row = 0; row < 10; row++)
                {
                    for (int col = 0; col < 10; col++)
                    {
                        UInt16 b = (UInt16)(start + (end - start) * 0.01 * (row * 10 + col + 1));
                        this.power_data[row, col] = b.ToString();
                    }
                }

            }
            catch (FormatException e)
            {
                throw;
            }
            catch (OverflowException e)
            {
                throw;
            }
        }


        #endregion
        /// <summary>
        /// Maps a cell to its address as 0x0802 + row·20 + column·2. For example, row 2, column 3
        /// gives 0x0802 + 46 = 0x0830. A row or column above 9 yields null, and both callers treat
        /// null as "send nothing".
        /// </summary>
        private string get_pa_memloc(int row, int column)
        {
            if (row > 9 || column > 9)
                return null;
            row = row * 20;
            column = column * 2;
            int temp = Com_Utility.HexToInt(pa_table_mem) + row + column;
            return Com_Utility.IntToHex(temp);
        }
    }
}
