/*
 * Reads and writes six per-monitor value tables, a block of six maximum-scale words and three
 * four-character labels in the memory of module "14", and mirrors them in one shared
 * Power_Mon_Data instance. Request methods turn a Power_Monitors or Labels value into a memory
 * address and send MemoryRead or MemoryWrite requests. Replies come back through Update, which
 * chooses the table from the address range and writes cells indexed as [row, monitor]. Tables can
 * also be filled locally from a CSV file or a default ramp, then pushed to the device with
 * Set_Full_PM_To_Memory. The order of Power_Monitors serves both as the model's column index and
 * as the word offset within the maximum-scale block.
 */
using System;
using System.Collections.Generic;
namespace LaserGUI817.ControlClasses
{
    public class PowerMonitorControl
    {
        /// <summary>
        /// Order matters here. Each value is used as a model column index and, in Set_Max_Scale, as
        /// a word offset from 0x0004, matching the order in which Update reads the six
        /// maximum-scale words. Reordering the enum changes both the addresses and the columns.
        /// </summary>
        public enum Power_Monitors { D1, D2, D3, D4, Las, SHG};
        public enum Labels { shg, thg, _4hg};
        
        /// <summary>
        /// Table bases are 0x18 (24 bytes, twelve words) apart. Update uses each next base as the
        /// upper bound for the previous table's range, so inserting a table or moving a base shifts
        /// those ranges.
        /// </summary>
        const string D1_table = "0230";
        const string D2_table = "0248";
        const string D3_table = "0260";
        const string D4_table = "0278";
        const string Las_table = "0290";
        /// <summary>
        /// SHG is the last table, so no following base bounds it; Update closes its range
        /// explicitly with SHG_table + 24.
        /// </summary>
        const string SHG_table = "02A8";
        /// <summary>
        /// Start of six consecutive maximum-scale words, one per monitor in Power_Monitors order.
        /// Update recognises a reply only when it starts exactly here.
        /// </summary>
        const string Set_Max_Scale_DLSP = "0004";

        /// <summary>
        /// The label slots are four bytes (two words) apart, and each holds four ASCII characters.
        /// </summary>
        const string Psgh = "05E0";
        const string Pthg = "05E4";
        const string P4hg = "05E8";



        string ID = "14";
  
        
        /// <summary>
        /// Created on first access to PWRMON_CTRL and returned on every later access, so every
        /// request method and every reply share pwr_mon_data.
        /// </summary>
        static PowerMonitorControl Pwr_Mon_Control;


        LaserGUI817.DataModels.Power_Mon_Data pwr_mon_data;

        private PowerMonitorControl()
        {
            pwr_mon_data = new DataModels.Power_Mon_Data();
        }

        public static PowerMonitorControl PWRMON_CTRL
        {
            get
            {
                if (Pwr_Mon_Control == null)
                {
                    Pwr_Mon_Control = new PowerMonitorControl();
                }
                return Pwr_Mon_Control;
            }
        }

        /// <summary>
        /// Shared model. Callers read what Update stored here and can edit cells before
        /// Set_Full_PM_To_Memory sends a column.
        /// </summary>
        public LaserGUI817.DataModels.Power_Mon_Data PWR_MON_Data
        {
            get{ return pwr_mon_data;}
        }


        /// <summary>
        /// Strips the four-character address, reads the two-character word count, then drops four
        /// more characters so the data words start at index 0. A one-word reply is placed in the
        /// row its address points to. A longer reply is written from row 0, so it must have been
        /// read from the table base, as Get_Full_Table does.
        /// </summary>
        public void Update(string cmd_data)
        {
            int r_address = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
            cmd_data = cmd_data.Substring(4);

            int ret_cmd_size = Com_Utility.HexToInt(cmd_data.Substring(0, 2));
            cmd_data = cmd_data.Substring(4);

            int col_off = 0;

            if (r_address >= Com_Utility.HexToInt(D1_table) &&
                r_address < Com_Utility.HexToInt(D2_table))
            {
                if (ret_cmd_size == 0x01)
                {
                    // A single word is stored at the row given by its distance from the base. For
                    // example, a reply from 0x0236 gives (0x0236 − 0x0230)/2 = row 3 of the D1
                    // column.
                    col_off = (r_address - Com_Utility.HexToInt(D1_table)) / 2;
                    pwr_mon_data[col_off,(int)Power_Monitors.D1] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                // Rows 0 to count−1 are filled whatever the start address was. An eleven-word read
                // from Get_Full_Table fills rows 0–10.
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.D1] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else if (r_address >= Com_Utility.HexToInt(D2_table) &&
                r_address < Com_Utility.HexToInt(D3_table))
            {
                if (ret_cmd_size == 0x01)
                {
                    col_off = (r_address - Com_Utility.HexToInt(D2_table)) / 2;
                    pwr_mon_data[col_off, (int)Power_Monitors.D2] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.D2] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else if (r_address >= Com_Utility.HexToInt(D3_table) &&
                r_address < Com_Utility.HexToInt(D4_table))
            {
                if (ret_cmd_size == 0x01)
                {
                    col_off = (r_address - Com_Utility.HexToInt(D3_table)) / 2;
                    pwr_mon_data[col_off, (int)Power_Monitors.D3] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.D3] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else if (r_address >= Com_Utility.HexToInt(D4_table) &&
                r_address < Com_Utility.HexToInt(Las_table))
            {
                if (ret_cmd_size == 0x01)
                {
                    col_off = (r_address - Com_Utility.HexToInt(D4_table)) / 2;
                    pwr_mon_data[col_off, (int)Power_Monitors.D4] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.D4] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else if (r_address >= Com_Utility.HexToInt(Las_table) &&
                r_address < Com_Utility.HexToInt(SHG_table))
            {
                if (ret_cmd_size == 0x01)
                {
                    col_off = (r_address - Com_Utility.HexToInt(Las_table)) / 2;
                    pwr_mon_data[col_off, (int)Power_Monitors.Las] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.Las] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }
            else if (r_address >= Com_Utility.HexToInt(SHG_table) &&
                r_address < Com_Utility.HexToInt(SHG_table) + 24)
            {
                if (ret_cmd_size == 0x01)
                {
                    col_off = (r_address - Com_Utility.HexToInt(SHG_table)) / 2;
                    pwr_mon_data[col_off, (int)Power_Monitors.SHG] = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;
                }
                for (int i = 0; i < ret_cmd_size; i++)
                {
                    pwr_mon_data[i, (int)Power_Monitors.SHG] = Com_Utility.FormatData(cmd_data.Substring(i * 4, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }

            else if (r_address == Com_Utility.HexToInt(Psgh))
            {
                // A label is two words, or eight hex characters, decoded to four ASCII characters.
                // Any trailing spaces added by Set_Label remain in the stored string.
                pwr_mon_data.PSHG_Lbl = Com_Utility.HexToAscii(cmd_data.Substring(0, 8));
            }
            else if (r_address == Com_Utility.HexToInt(Pthg))
            {
                pwr_mon_data.PTHG_Lbl = Com_Utility.HexToAscii(cmd_data.Substring(0, 8));
            }
            else if (r_address == Com_Utility.HexToInt(P4hg))
            {
                pwr_mon_data.P4HG_Lbl = Com_Utility.HexToAscii(cmd_data.Substring(0, 8));
            }
            else if (r_address == Com_Utility.HexToInt(Set_Max_Scale_DLSP))
            {
                // Six words in Power_Monitors order, each scaled by _100 to match Set_Max_Scale.
                // This branch handles the reply from Get_Max_Scale.
                pwr_mon_data.MAX_DIODE_1_POW = Com_Utility.FormatData(cmd_data.Substring(0, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pwr_mon_data.MAX_DIODE_2_POW = Com_Utility.FormatData(cmd_data.Substring(4, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pwr_mon_data.MAX_DIODE_3_POW = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pwr_mon_data.MAX_DIODE_4_POW = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pwr_mon_data.MAX_LASER_POW = Com_Utility.FormatData(cmd_data.Substring(16, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pwr_mon_data.MAX_SHG_POW = Com_Utility.FormatData(cmd_data.Substring(20, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
        }

        /// <summary>
        /// Writes one maximum-scale word at 0x0004 plus two bytes per enum position. For example,
        /// Las (value 4) goes to 0x0004 + 8 = 0x000C.
        /// </summary>
        public void Set_Max_Scale(Power_Monitors pm, string data)
        {
            int address = Com_Utility.HexToInt(Set_Max_Scale_DLSP) + ((int)pm * 2);

            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            Com_Utility.SendRequest(this.ID + Com_Utility.IntToHex(address) + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        /// <summary>
        /// Reads all six words in one request, so that Update's 0x0004 branch receives them
        /// together and fills all six MAX_ properties.
        /// </summary>
        public void Get_Max_Scale()
        {
            Com_Utility.SendRequest(this.ID + Set_Max_Scale_DLSP, Com_Utility.MODE.MemoryRead, 6);
        }

        /// <summary>
        /// A label longer than four characters is dropped without sending. A shorter one is padded
        /// with spaces to exactly four characters, so the write always fills the whole two-word
        /// slot; for example, "AB" is sent as "AB  ".
        /// </summary>
        public void Set_Label(Labels label, string data)
        {
            if (data.Length > 4)
                return;

            data = data.PadRight(4);


            string address = string.Empty;

            switch (label)
            {
                case Labels.shg:
                    address = Psgh;
                    break;
                case Labels.thg:
                    address = Pthg;
                    break;
                case Labels._4hg:
                    address = P4hg;
                    break;
            }

            string d = Com_Utility.AsciiToHex(data);

            Com_Utility.SendRequest(this.ID + address + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        /// <summary>
        /// Requests the two words of one label. Update decodes the reply into the matching *_Lbl
        /// property according to its address.
        /// </summary>
        public void Get_Label(Labels label)
        {

            string address = string.Empty;

            switch (label)
            {
                case Labels.shg:
                    address = Psgh;
                    break;
                case Labels.thg:
                    address = Pthg;
                    break;
                case Labels._4hg:
                    address = P4hg;
                    break;
            }


            Com_Utility.SendRequest(this.ID + address, Com_Utility.MODE.MemoryRead, 2);
        }


        /// <summary>
        /// Writes one table cell at base + index·2, and any index above 11 is skipped. For example,
        /// D2 with index 3 gives 0x0248 + 6 = 0x024E, and a single-word reply from that address is
        /// stored by Update at row 3 of the D2 column.
        /// </summary>
        public void Set_PMonTable(Power_Monitors table, int index, string data)
        {
            if (index > 11)
                return;

            index = index * 2;

            switch (table)
            {
                case Power_Monitors.D1:
                    index = Com_Utility.HexToInt(D1_table) + index;
                    break;
                case Power_Monitors.D2:
                    index = Com_Utility.HexToInt(D2_table) + index;
                    break;
                case Power_Monitors.D3:
                    index = Com_Utility.HexToInt(D3_table) + index;
                    break;
                case Power_Monitors.D4:
                    index = Com_Utility.HexToInt(D4_table) + index;
                    break;
                case Power_Monitors.Las:
                    index = Com_Utility.HexToInt(Las_table) + index;
                    break;
                case Power_Monitors.SHG:
                    index = Com_Utility.HexToInt(SHG_table) + index;
                    break;
            }

            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string a = Com_Utility.IntToHex(index);
            Com_Utility.SendRequest(this.ID + a + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        /// <summary>
        /// Sends rows 0–10 of the chosen monitor's column as one write starting at the table base.
        /// The twelfth word slot of the table is not included.
        /// </summary>
        public void Set_Full_PM_To_Memory(Power_Monitors table)
        {
            string address = string.Empty;
            switch (table)
            {
                case Power_Monitors.D1:
                    address = D1_table;
                    break;
                case Power_Monitors.D2:
                    address = D2_table;
                    break;
                case Power_Monitors.D3:
                    address = D3_table;
                    break;
                case Power_Monitors.D4:
                    address = D4_table;
                    break;
                case Power_Monitors.Las:
                    address = Las_table;
                    break;
                case Power_Monitors.SHG:
                    address = SHG_table;
                    break;
            }

            // The words are concatenated in row order, so word i of the payload corresponds to
            // address base + 2i. FormatData must return exactly four hex characters per word for
            // this to hold.
            string data = string.Empty;

            for (int i = 0; i < 11; i++)
            {
                data += (Com_Utility.FormatData(this.pwr_mon_data[i, (int)table], Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word));
            }
            Com_Utility.SendRequest(this.ID + address + data, Com_Utility.MODE.MemoryWrite, 1);

        }

        /// <summary>
        /// Uses the same address arithmetic as Set_PMonTable. The count of 1 makes Update use the
        /// single-word path and place the value in the matching row.
        /// </summary>
        public void Get_PMonTable_With_Index(Power_Monitors table, int index)
        {
            if (index > 11)
                return;

            index = index * 2;

            switch (table)
            {
                case Power_Monitors.D1:
                    index = Com_Utility.HexToInt(D1_table) + index;
                    break;
                case Power_Monitors.D2:
                    index = Com_Utility.HexToInt(D2_table) + index;
                    break;
                case Power_Monitors.D3:
                    index = Com_Utility.HexToInt(D3_table) + index;
                    break;
                case Power_Monitors.D4:
                    index = Com_Utility.HexToInt(D4_table) + index;
                    break;
                case Power_Monitors.Las:
                    index = Com_Utility.HexToInt(Las_table) + index;
                    break;
                case Power_Monitors.SHG:
                    index = Com_Utility.HexToInt(SHG_table) + index;
                    break;
            }
            string al = Com_Utility.IntToHex(index);
            Com_Utility.SendRequest(this.ID + al, Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Reads rows 0–10 of one table in a single eleven-word request, which Update writes into
        /// the monitor's column starting at row 0.
        /// </summary>
        public void Get_Full_Table(Power_Monitors table)
        {
            string address = string.Empty;
            switch (table)
            {
                case Power_Monitors.D1:
                    address = D1_table;
                    break;
                case Power_Monitors.D2:
                    address = D2_table;
                    break;
                case Power_Monitors.D3:
                    address = D3_table;
                    break;
                case Power_Monitors.D4:
                    address = D4_table;
                    break;
                case Power_Monitors.Las:
                    address = Las_table;
                    break;
                case Power_Monitors.SHG:
                    address = SHG_table;
                    break;
            }
            Com_Utility.SendRequest(this.ID + address, Com_Utility.MODE.MemoryRead, 11);
        }

        /// <summary>
        /// Loads all six columns from a CSV file into the model without sending them. If the file
        /// parses to no rows, the model is unchanged. Otherwise 12 rows (a header plus 11) and a
        /// 7-column first row are required. Column 0 is skipped, and columns 1–6 map to D1 through
        /// SHG in enum order.
        /// </summary>
        public void Load_Table_File(string file)
        {
            List<string[]> table = new List<string[]>();
            Com_Utility.ParseCSV(table, file);

            if (table.Count == 0)
            {
                return;
            }

            if (table.Count != 12 || table[0].Length != 7)
            {
                throw new FormatException("Invalid Table Format");
            }

            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    try
                    {
                        // Each cell must parse as an unsigned 16-bit integer. A parse failure
                        // reaches the caller, and cells stored before it stay replaced.
                        UInt16 b = UInt16.Parse(table[i + 1][j+ 1]);
                        this.pwr_mon_data[i, j] = b.ToString();
                    }
                    catch (OverflowException e)
                    {
                        throw;
                    }
                    catch (FormatException e)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Fills every monitor column with the same ramp, where row i gets i·100 (0, 100, … 1000).
        /// This changes only the model; sending the values requires Set_Full_PM_To_Memory for each
        /// monitor.
        /// </summary>
        public void Load_Table_Default()
        {
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    try
                    {
                        UInt16 b = (UInt16)(i * 100);
                        this.pwr_mon_data[i, j] = b.ToString();
                    }
                    catch (OverflowException e)
                    {
                        throw;
                    }
                    catch (FormatException e)
                    {
                        throw;
                    }
                }
            }
        }

    }
}
