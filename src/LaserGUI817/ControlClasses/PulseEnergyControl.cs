/*
 * Builds request strings for the pulse energy settings of the device with ID "08" and parses reply
 * strings back into one shared PE_Control_Data. Each Get or Set method joins ID, a command code or
 * memory address, and a hex payload built with Com_Utility.FormatData, then passes it to
 * Com_Utility.SendRequest. Update takes a reply string, matches its first four characters against
 * those same codes and addresses, and writes the decoded fields into pe_data. Callers reach the
 * single instance through PULSE_ENERGY_CTRL and read results from PE_DATA. Set_Energy_Table does
 * nothing until an energy table reply has been through Update.
 */
namespace LaserGUI817.ControlClasses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LaserGUI817.DataModels;

    public class PulseEnergyControl
    {
        /// <summary>
        /// Prefixed to every request this class sends; Get_Energy_Table writes it out inline as the
        /// start of its literal.
        /// </summary>
        private const string ID = "08";

        /// <summary>
        /// Command codes sent with MODE.Write or MODE.Read; the get codes are also what Update
        /// compares incoming replies against.
        /// </summary>
        private const string set_pe = "56";
        private const string get_pe = "57";

        private const string set_10_entries_fps = "58";
        private const string get_10_entries_fps = "59";
        private const string set_formula_fps = "5A";
        private const string get_formula_fps = "5B";

        /// <summary>
        /// Memory addresses of the eight entry tables, used with MemoryWrite or MemoryRead; table
        /// numbers 0 to 7 map to these by position in Set_FPS_Table_Entry, Get_FPS_Table and
        /// Update.
        /// </summary>
        private const string fps_table_0 = "0408";
        private const string fps_table_1 = "0420";
        private const string fps_table_2 = "0432";
        private const string fps_table_3 = "0444";
        private const string fps_table_4 = "0456";
        private const string fps_table_5 = "0468";
        private const string fps_table_6 = "0480";
        private const string fps_table_7 = "0492";

        /// <summary>
        /// Each address holds the labels of two tables, one byte per label, so table numbers 1 to 4
        /// in the label methods select one of these four.
        /// </summary>
        private const string fps_lbl1_2 = "04BE";
        private const string fps_lbl3_4 = "04C0";
        private const string fps_lbl5_6 = "04C2";
        private const string fps_lbl7_8 = "04C4";

        private const string energy_table = "05F0";

        /// <summary>
        /// Created lazily by PULSE_ENERGY_CTRL on first access and reused after that.
        /// </summary>
        private static PulseEnergyControl pulseEn;
        /// <summary>
        /// Set true only by Update when an energy table reply is parsed, and never cleared in this
        /// class; it gates Set_Energy_Table.
        /// </summary>
        private bool energy_table_received;
        private PE_Control_Data pe_data;

        /// <summary>
        /// Returns the same object Update writes into, so callers see the values from the latest
        /// parsed replies.
        /// </summary>
        public PE_Control_Data PE_DATA
        {
            get { return pe_data; }
        }
        /// <summary>
        /// Holds the trailing byte of the last energy table reply as raw hex, so Set_Energy_Table
        /// can write it back unchanged; empty until such a reply arrives.
        /// </summary>
        private string energy_table_dummy_byte = string.Empty;

        /// <summary>
        /// Private so the only instance comes from PULSE_ENERGY_CTRL; pe_data is created once here
        /// and kept for the life of the instance.
        /// </summary>
        private PulseEnergyControl()
        {
            pe_data = new PE_Control_Data();
        }

        public bool Energy_Table_Received
        {
            get { return energy_table_received; }
        }

        /// <summary>
        /// This instance variable helps us use the Pulse Energy Control class as a singleton.
        /// </summary>
        public static PulseEnergyControl PULSE_ENERGY_CTRL
        {
            get
            {
                if (PulseEnergyControl.pulseEn == null)
                {
                    PulseEnergyControl.pulseEn = new PulseEnergyControl();
                }
                return PulseEnergyControl.pulseEn;
            }
        }

        public void Update(string cmd_data)
        {
            // Replies begin with four hex characters naming the command or address, and every
            // branch reads its payload from character 8 on, so characters 4 to 7 are skipped. A
            // reply matching no branch leaves pe_data unchanged.
            int cmd = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
            if (cmd == Com_Utility.HexToInt(get_pe))
            {
                // Read with the same _10 unit and Word size that Set_Pe uses to send, so the value
                // round-trips on one scale.
                this.pe_data.PULSE_ENERGY = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmd == Com_Utility.HexToInt(get_formula_fps))
            {
                this.pe_data.FPS_FORMULA = Com_Utility.FormatData(cmd_data.Substring(8, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmd == Com_Utility.HexToInt(get_10_entries_fps))
            {
                for (int i = 0; i < 10; i++)
                {
                    // Offset (i + 4) * 2 runs from 8 for i = 0 to 26 for i = 9, so the ten entries
                    // are the ten two-character bytes from character 8 through 27.
                    this.pe_data[i] = Com_Utility.FormatData(cmd_data.Substring((i + 4) * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
                // Set only after all ten entries are stored; Get_FPS clears it before sending, so
                // true means the row from the latest request has been parsed.
                this.pe_data.ROW_READ = true;
            }
            else if (cmd == Com_Utility.HexToInt(energy_table))
            {
                this.pe_data._10PERCENT = Com_Utility.FormatData(cmd_data.Substring(8, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                this.pe_data._25PERCENT = Com_Utility.FormatData(cmd_data.Substring(10, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                this.pe_data._50PERCENT = Com_Utility.FormatData(cmd_data.Substring(12, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                this.pe_data._75PERCENT = Com_Utility.FormatData(cmd_data.Substring(14, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                this.pe_data._100PERCENT = Com_Utility.FormatData(cmd_data.Substring(16, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                // Kept as raw hex without FormatData so it can be sent back exactly as read.
                this.energy_table_dummy_byte = cmd_data.Substring(18, 2);
                // Set only after the dummy byte is stored, which is what Set_Energy_Table relies
                // on.
                this.energy_table_received = true;
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_0))
            {
                // Dropping the first eight characters lets the loop read byte i at i * 2; the same
                // layout repeats for all eight tables, with the second index of pe_data naming the
                // table.
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 0] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_1))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 1] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_2))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 2] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_3))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 3] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_4))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 4] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_5))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 5] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_6))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 6] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(fps_table_7))
            {
                cmd_data = cmd_data.Substring(8);
                for (int i = 0; i < 10; i++)
                {
                    this.pe_data[i, 7] = Com_Utility.FormatData(cmd_data.Substring(i * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

                // Table Labels.
            else if (cmd == Com_Utility.HexToInt(fps_lbl1_2))
            {
                // Each label is one byte; the integer from HexToInt becomes text by concatenation
                // with an empty string, so the label is stored as that integer's text rather than
                // as the raw hex pair.
                this.pe_data.FPS_LBL1 = Com_Utility.HexToInt(cmd_data.Substring(8, 2)) + string.Empty;
                this.pe_data.FPS_LBL2 = Com_Utility.HexToInt(cmd_data.Substring(10, 2)) + string.Empty ;
            }

            else if (cmd == Com_Utility.HexToInt(fps_lbl3_4))
            {
                this.pe_data.FPS_LBL3 = Com_Utility.HexToInt(cmd_data.Substring(8, 2)) + string.Empty;
                this.pe_data.FPS_LBL4 = Com_Utility.HexToInt(cmd_data.Substring(10, 2)) + string.Empty;
            }

            else if (cmd == Com_Utility.HexToInt(fps_lbl5_6))
            {
                this.pe_data.FPS_LBL5 = Com_Utility.HexToInt(cmd_data.Substring(8, 2)) + string.Empty;
                this.pe_data.FPS_LBL6 = Com_Utility.HexToInt(cmd_data.Substring(10, 2)) + string.Empty;
            }

            else if (cmd == Com_Utility.HexToInt(fps_lbl7_8))
            {
                this.pe_data.FPS_LBL7 = Com_Utility.HexToInt(cmd_data.Substring(8, 2)) + string.Empty;
                this.pe_data.FPS_LBL8 = Com_Utility.HexToInt(cmd_data.Substring(10, 2)) + string.Empty;
            }
        }

        public void Set_Pe(string data)
        {
            // Uses the _10 unit and Word size, matching how Update reads PULSE_ENERGY back.
            string param = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest(ID + set_pe + param, Com_Utility.MODE.Write, 1);
        }

        public void Get_Pe()
        {
            Com_Utility.SendRequest(ID + get_pe, Com_Utility.MODE.Read, 1);
        }

        public void Set_FPS_Table_Label(short table, string lbl1, string lbl2)
        {
            // Only tables 1 to 4 have labels; any other number returns without sending anything.
            if (table > 4 || table < 1)
            {
                return;
            }

            string table_addr = string.Empty;
            
            if(table == 1)
            {
                table_addr = fps_lbl1_2;
            }

            else if(table == 2)
            {
                table_addr = fps_lbl3_4;
            }

            else if(table == 3)
            {
                table_addr = fps_lbl5_6;
            }

            else 
            {
                table_addr = fps_lbl7_8;
            }

            lbl1 = Com_Utility.FormatData(lbl1, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            lbl2 = Com_Utility.FormatData(lbl2, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            
            // Only the first two characters of each formatted label are kept, so the payload is
            // exactly two bytes, first label then second, in the order Update reads them at
            // characters 8 and 10.
            string param = lbl1.Substring(0, 2) + lbl2.Substring(0,2);

            Com_Utility.SendRequest(ID+table_addr+param, Com_Utility.MODE.MemoryWrite,1);

        }

        public void Get_FPS_Table_Label(short table)
        {
            // Same 1 to 4 range and address mapping as Set_FPS_Table_Label; out of range returns
            // silently.
            if(table > 4 || table < 1)
            {
                return;
            }
            string table_addr = string.Empty;

            if (table == 1)
            {
                table_addr = fps_lbl1_2;
            }

            else if (table == 2)
            {
                table_addr = fps_lbl3_4;
            }

            else if (table == 3)
            {
                table_addr = fps_lbl5_6;
            }

            else
            {
                table_addr = fps_lbl7_8;
            }

            Com_Utility.SendRequest( ID+table_addr, Com_Utility.MODE.MemoryRead, 1);

        }

        /// <summary>
        /// All ten slots of shots must be filled from table, since the second loop reads every one;
        /// each contributes its first two formatted hex characters, giving a 20-character payload.
        /// </summary>
        public void Set_FPS(string[] table)
        {
            string[] shots = new string[10];
            for (int i = 0; i < table.Length; i++)
            {
                shots[i] = Com_Utility.FormatData(table[i], Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            }
            string param = string.Empty;
            for (int i = 0; i < shots.Length; i++)
            {
                param += shots[i].Substring(0,2);
            }
            Com_Utility.SendRequest(ID + set_10_entries_fps + param, Com_Utility.MODE.Write, 1);
        }

        public void Get_FPS()
        {
            // Cleared before the request so ROW_READ turns true only once Update has parsed the
            // new reply.
            this.pe_data.ROW_READ = false;
            Com_Utility.SendRequest(ID + get_10_entries_fps, Com_Utility.MODE.Read, 1);
        }

        /// <summary>
        /// Table numbers 0 to 7 pick the address and any other number returns before anything is
        /// formatted or sent; values follow the same ten-byte payload rule as Set_FPS.
        /// </summary>
        public void Set_FPS_Table_Entry(string[] values, int table)
        {
            string[] shots = new string[10];
            string table_addr = string.Empty;
            
            // Divide table here to corresponding table address.
            if (table == 0)
            {
                table_addr = fps_table_0;
            }
            else if(table == 1)
            {
                table_addr = fps_table_1;
            }
            else if (table == 2)
            {
                table_addr = fps_table_2;
            }
            else if (table == 3)
            {
                table_addr = fps_table_3;
            }
            else if (table == 4)
            {
                table_addr = fps_table_4;
            }
            else if (table == 5)
            {
                table_addr = fps_table_5;
            }
            else if (table == 6)
            {
                table_addr = fps_table_6;
            }
            else if (table == 7)
            {
                table_addr = fps_table_7;
            }

            else
            {
                return;
            }

            for (int i = 0; i < values.Length; i++)
            {
                shots[i] = Com_Utility.FormatData(values[i], Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            }
            string param = string.Empty;
            for (int i = 0; i < shots.Length; i++)
            {
                param += shots[i].Substring(0, 2);
            }
            Com_Utility.SendRequest(ID + table_addr + param, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_FPS_Table(int table)
        {
            string table_addr = string.Empty;

            // Divide table here to corresponding table address.
            if (table == 0)
            {
                table_addr = fps_table_0;
            }
            else if (table == 1)
            {
                table_addr = fps_table_1;
            }
            else if (table == 2)
            {
                table_addr = fps_table_2;
            }
            else if (table == 3)
            {
                table_addr = fps_table_3;
            }
            else if (table == 4)
            {
                table_addr = fps_table_4;
            }
            else if (table == 5)
            {
                table_addr = fps_table_5;
            }
            else if (table == 6)
            {
                table_addr = fps_table_6;
            }
            else if (table == 7)
            {
                table_addr = fps_table_7;
            }

            else
            {
                return;
            }

            Com_Utility.SendRequest(ID + table_addr , Com_Utility.MODE.MemoryRead, 5);
        }

        /// <summary>
        /// Do Note: The entries in FPs file are strings, not unsigned shorts.
        /// The entry conversion is done inside the GUI.
        /// Applies only to csvs downloaded from the GUI.
        /// </summary>
        /// <param name="file"></param>
        public void Load_FPS_Tables_From_File(string file)
        {
            List<string[]> readEntries = new List<string[]>();
            Com_Utility.ParseCSV(readEntries, file);
            
            // An empty parse result leaves all tables unchanged and raises nothing.
            if(readEntries.Count == 0)
            {
                return;
            }

            // Expects a header row plus ten entry rows, with eight columns, one per table; only
            // the first row's column count is checked here.
            if (readEntries.Count != 11 || readEntries[0].Length != 8)
            {
                throw new FormatException("Invalid Table Format");
            }
            
            // Filled column by column: column i becomes table i and row j + 1 becomes entry j,
            // skipping the header. Tables are written as the loop goes, so a bad cell leaves
            // earlier tables already replaced.
            for(int i=0;i<8;i++)
            {
                for(int j =0; j< 10; j++)
                {
                    try
                    {
                        // Parsing as UInt16 limits entries to 0 through 65535; for example "-1" or
                        // "70000" raises OverflowException and "12a" raises FormatException, both
                        // passed on to the caller. The parsed number is stored back as text.
                        UInt16 entry = UInt16.Parse(readEntries[j + 1][i]);
                        this.pe_data[j, i] = entry + string.Empty;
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
        /// Copying energies across to 25,50,75,100
        /// </summary>
        /// <param name="data"></param>
        public void Set_Formula(string data)
        {
            // Sent as one byte with unit _1; Get_Formula and the matching Update branch read it
            // back into FPS_FORMULA.
            string param = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest(ID + set_formula_fps + param, Com_Utility.MODE.Write, 1);
        }

        public void Get_Formula()
        {
            Com_Utility.SendRequest(ID + get_formula_fps, Com_Utility.MODE.Read, 1);
        }

        public void Get_Energy_Table()
        {
            // The literal is ID followed by energy_table written out, so it addresses the same
            // table Update matches on.
            Com_Utility.SendRequest("0805F0", Com_Utility.MODE.MemoryRead, 3);
        }

        public void Set_Energy_Table(string _10, string _25, string _50, string _75, string _100)
        {
            // The dummy byte must have been read from the device first.
            if (!this.energy_table_received)
            {
                return;
            }
            _10 = Com_Utility.FormatData(_10, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            _25 = Com_Utility.FormatData(_25, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            _50 = Com_Utility.FormatData(_50, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            _75 = Com_Utility.FormatData(_75, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            _100 = Com_Utility.FormatData(_100, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            // Each level keeps only its first two formatted hex characters, in the order 10, 25,
            // 50, 75, 100 that Update reads at characters 8 to 16, and the stored dummy byte goes
            // last where Update read it at 18.
            Com_Utility.SendRequest(ID + energy_table + _10.Substring(0, 2) + _25.Substring(0, 2) + _50.Substring(0, 2) + _75.Substring(0, 2) + _100.Substring(0, 2) + this.energy_table_dummy_byte, Com_Utility.MODE.MemoryWrite, 1);
        }
    }
}
