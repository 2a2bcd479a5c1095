/*
 * Builds hex-string request frames for a port and queues them through Port_Controller.AddQue. It
 * also supplies the hex, number, bit and ASCII conversions and the CSV and text file helpers used
 * around them. Both SendRequest overloads produce "0" + mode digit + two-digit id + command
 * left-padded to a multiple of four digits + two-digit word count + payload + checksum. The
 * checksum is CalculateCheckSum over the word count plus the payload. Payload scaling and width
 * come from FormatData through the STD_UNITS and DATA_SIZE lookups. The file helpers catch
 * exceptions from file access and show the message in a message box instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LaserGUI817.ControlClasses
{
    public static class Com_Utility
    {
        #region MEMORY_VALUES
        /// <summary>
        /// Prefixed to the payload of MemoryWrite frames; MEMORY_READ does the same for MemoryRead
        /// frames.
        /// </summary>
        private const string MEMORY_WRITE = "7E";
        private const string MEMORY_READ = "7F";
        /// <summary>
        /// Fixed word count sent in every MemoryRead frame, in place of a count derived from the
        /// payload.
        /// </summary>
        private const string MEM_READ_MAX = "02";
        #endregion

        #region ID_STRING
        /// <summary>
        /// Two-digit id strings placed right after the mode digit in each frame; get_id_string and
        /// get_id_enum translate between these and the ID enum.
        /// </summary>
        public const string ID_ALARM = "00";
        public const string ID_BURST = "01";
        public const string ID_D1 = "02";
        public const string ID_D2 = "03";
        public const string ID_PC = "04";
        public const string ID_PIV = "05";
        public const string ID_POWER = "06";
        public const string ID_PULSE = "07";
        public const string ID_PE = "08";
        public const string ID_TEMPERATURE = "09";
        public const string ID_MOTOR = "10";
        public const string ID_SYSTEMCTL = "11";
        public const string ID_SYSTEMINFO = "12";
        public const string ID_RAWCMD = "13";
        public const string ID_POWERMONITOR = "14";
        public const string ID_MEMREADWRITE = "15";
        public const string ID_RGH_BOARDCONTROL = "16";
        #endregion

        /// <summary>
        /// The numeric value becomes the second digit of the frame, so Write is sent as "02" and
        /// MemoryRead as "07". None leaves command and word count empty, and the count is then
        /// padded to "00".
        /// </summary>
        public enum MODE { None = 0, Write = 2, Read = 3, MemoryWrite = 5, MemoryRead = 7 };
        public enum STATE { OFF, ON };
        public enum DATA_SIZE { Byte, Word, DWord }
        /// <summary>
        /// Scale factors 1, 10, 100 and 1000 from get_std_unit: outgoing values are multiplied by
        /// them and incoming values divided.
        /// </summary>
        public enum STD_UNITS { _1, _10, _100, _1000 };
        public enum DIR { To_Port, From_Port };
        /// <summary>
        /// Ordinals do not match the id strings (UNKNOWN is 0, so ALARM is 1 while ID_ALARM is
        /// "00"), so convert only through get_id_string and get_id_enum.
        /// </summary>
        public enum ID
        {
            UNKNOWN,ALARM, BURST, D1, D2, PC, PIV, POWER, PULSE, PE, TEMPERATURE, MOTOR, SYSTEMCTRL, SYSTEMINFO, RAWCMD, POWERMONITOR
        };

        /// <summary>
        /// Takes data as a two-digit id followed by command and payload, splits it according to
        /// mode and queues the framed request. Example with Write and data "061200FF": id "06",
        /// command "12" padded to "0012", payload stays "1200FF", word count "01". The checksum of
        /// "011200FF" is 0x01+0x12+0x00+0xFF = 0x113, padded to "0113", so the queued frame is
        /// "02060012011200FF0113".
        /// </summary>
        public static void SendRequest(string data, MODE mode = MODE.MemoryRead, int _amount = 1)
        {

            string data_amount = string.Empty;
            string command = string.Empty;

            #region Command Sequence Split
            // Needs at least two characters for the id, and each mode below needs more (two
            // command digits, or four for memory modes); shorter input makes Substring throw.
            string id = data.Substring(0, 2);
            data = data.Substring(2);
            string read_amount = "";
            switch (mode)
            {
                // For Write and Read the command digits stay at the front of data, so they are
                // sent twice: padded in the header and raw in the payload. Only the digits after
                // them are counted.
                case MODE.Write:
                    command = data.Substring(0, 2);
                    data_amount = CountHexWords(data.Substring(2));
                    break;
                case MODE.Read:
                    command = data.Substring(0, 2);
                    data_amount = CountHexWords(data.Substring(2));
                    break;
                case MODE.MemoryWrite:
                    command = data.Substring(0, 4);
                    // Counts all of data, address included, before the MEMORY_WRITE prefix is
                    // added, so the prefix is not part of the count.
                    data_amount = CountHexWords(data);
                    data = MEMORY_WRITE + data;
                    break;
                case MODE.MemoryRead:
                    // A read count of 1 formats to "01" and then, being Byte size, is right-padded
                    // to "0100", a four-digit word.
                    read_amount = FormatData(_amount.ToString(), STD_UNITS._1, DIR.To_Port, DATA_SIZE.Byte);
                    command = data.Substring(0, 4);
                    data_amount = MEM_READ_MAX;
                    data = MEMORY_READ + data + read_amount;                                // Command length == 0x02
                    break;
            }

            // An empty command (mode None) is already a multiple of four and stays empty.
            while (command.Length % 4 != 0)
            {
                command = "0" + command;
            }
            // Only an empty count (mode None) needs this; CountHexWords and MEM_READ_MAX already
            // give two digits.
            while (data_amount.Length < 2)
            {
                data_amount = "0" + data_amount;
            }

            #endregion

            // If data_amount + data has odd length the checksum is null, and the concatenation
            // below then adds nothing for it.
            string checksum = CalculateCheckSum(data_amount + data);

            #region Enqueue
            Port_Controller.AddQue("0" + (int)mode + id + command + data_amount + data + checksum);
            #endregion
        }

        /// <summary>
        /// Same frame layout as the string overload, but id, command, payload, mode and read count
        /// come from a Command object. The command is prepended to the payload before it is padded
        /// below, so the payload carries the unpadded digits. An UNKNOWN id maps to an empty
        /// string, making the frame two digits shorter.
        /// </summary>
        public static void SendRequest(Command command)
        {
            string data = command.Data;
            int read_amount = command.Read_Amount;
            MODE mode = command.MODE;
            string data_amount = string.Empty;
            string _command = command.Cmd;
            string id = Com_Utility.get_id_string(command.ID);

            #region Command Sequence Split
            string formatted_read_Amount = "";
            switch (mode)
            {
                case MODE.Write:
                case MODE.Read:
                    // Only the payload is counted for Write and Read, although the command is sent
                    // in front of it.
                    data_amount = CountHexWords(data);
                    data = _command + data;
                    break;
                case MODE.MemoryWrite:
                    // MemoryWrite counts command plus payload, before the MEMORY_WRITE prefix is
                    // added.
                    data_amount = CountHexWords(_command + data);
                    data = MEMORY_WRITE + _command + data;
                    break;
                case MODE.MemoryRead:
                    formatted_read_Amount = FormatData(read_amount.ToString(), STD_UNITS._1, DIR.To_Port, DATA_SIZE.Byte);
                    data_amount = MEM_READ_MAX;
                    // The Data property is not sent in a memory read; only the command and the
                    // formatted read count follow the prefix.
                    data = MEMORY_READ + _command + formatted_read_Amount;                                // Command length == 0x02
                    break;
            }

            while (_command.Length % 4 != 0)
            {
                _command = "0" + _command;
            }
            while (data_amount.Length < 2)
            {
                data_amount = "0" + data_amount;
            }

            #endregion

            string checksum = CalculateCheckSum(data_amount + data);

            #region Enqueue
            Port_Controller.AddQue("0" + (int)mode + id + _command + data_amount + data + checksum);
            #endregion
        }


        /// <summary>
        /// Parses hex digits into an int and returns -65535 on any parse failure instead of
        /// throwing. Eight digits with the high bit set give negative values, e.g. "FFFFFFFF" gives
        /// -1.
        /// </summary>
        public static int HexToInt(string hex)
        {
            int value;
            try
            {
                value = Convert.ToInt32(hex, 16);
            }
            catch (Exception)
            {
                return -65535;
            }

            return value;
        }

        /// <summary>
        /// Uppercase hex left-padded with zeros to a multiple of four digits: 255 gives "00FF", and
        /// 0x12345 gives "00012345". Negative numbers come out as eight two's-complement digits.
        /// </summary>
        public static string IntToHex(int num)
        {
            string hex = string.Empty;

            try
            {
                hex = num.ToString("X");
                while (hex.Length % 4 != 0)
                {
                    hex = "0" + hex;
                }
            }
            catch (Exception)
            {
                hex = null;
            }

            return hex;
        }

        /// <summary>
        /// Pads to a multiple of the size's digit count (2, 4 or 8), so 5 with Word gives "0005".
        /// Returns null for a DATA_SIZE value outside the three defined ones.
        /// </summary>
        public static string IntToHex(int num, DATA_SIZE size)
        {
            string hex = string.Empty;
            int ret = get_data_sizes(size);
            if (ret == -1) return null;

            try
            {
                hex = num.ToString("X");
                while (hex.Length % ret != 0)
                {
                    hex = "0" + hex;
                }
            }
            catch (Exception)
            {
                hex = null;
            }

            return hex;
        }

        /// <summary>
        /// Splits a hex value into data_size*4 flags: 8 for Byte, 16 for Word and 32 for DWord.
        /// After the final reversal, index i holds the bit of weight 2^i, so "5" with Byte gives
        /// true at indexes 0 and 2. The value must fit in the array, or j runs below zero and the
        /// indexing throws.
        /// </summary>
        public static bool[] HexToBoolArray(string hexValue, DATA_SIZE size)
        {
            int data_size = get_data_sizes(size);
            if (data_size == -1) return null;

            char[] charValues = Convert.ToString(Convert.ToInt32(hexValue, 16), 2).ToCharArray();
            bool[] bits = new bool[data_size * 4];

            int i = charValues.Length - 1;
            int j = bits.Length - 1; // this length should be the number of bits in your array

            while (i >= 0)
            {
                if (charValues[i] == '1')
                    bits[j] = true;
                i--;
                j--;
            }

            //Need to reverse back it so that it the values show up msb to lsb
            Array.Reverse(bits);
            return bits;
        }
        /// <summary>
        /// Inverse of HexToBoolArray: list[i] is read as the bit of weight 2^i. The array is
        /// reversed in place to build the bit string most significant first, then reversed back so
        /// the caller sees it unchanged. Output is lowercase hex left-padded to the size's digit
        /// count, so eight Byte flags with indexes 0 and 2 set give "05".
        /// </summary>
        public static string BoolToHex(bool[] list, DATA_SIZE size)
        {
            if (list == null) return null;

            char[] bits = new char[list.Length];
            Array.Reverse(list);

            for (int i = 0; i < bits.Length; i++)
            {
                if (list[i]) bits[i] = '1';
                else bits[i] = '0';
            }

            Array.Reverse(list);

            string bits_string = new string(bits);
            string hex_string = Convert.ToString(Convert.ToInt32(bits_string, 2), 16);

            int divisor = get_data_sizes(size);
            while (hex_string.Length % divisor != 0)
            {
                hex_string = "0" + hex_string;
            }

            return hex_string;
        }
        /// <summary>
        /// Turns each pair of hex digits into one character, so "4142" gives "AB". Odd-length input
        /// throws on the last Substring.
        /// </summary>
        public static string HexToAscii(string hex)
        {
            string ascii = string.Empty;
            for (int i = 0; i < hex.Length; i += 2)
            {
                String str = hex.Substring(i, 2);
                ascii += (char)Convert.ToInt32(str, 16);
            }
            return ascii;
        }

        /// <summary>
        /// Writes each character's code in uppercase hex with no zero padding, so 'A' gives "41"
        /// but a code below 0x10 gives a single digit.
        /// </summary>
        public static string AsciiToHex(string ascii_text)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < ascii_text.Length; i++)
            {
                sb.Append(Convert.ToInt32(ascii_text[i]).ToString("X"));
            }
            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// To_Port scales a decimal string up and returns padded uppercase hex; From_Port parses
        /// hex and scales it down to a decimal string. For example "2.5" with _10 and Word gives
        /// "0019", and "0019" read back with _10 gives "2.5".
        /// </summary>
        public static string FormatData(string data, STD_UNITS unit_size, DIR dir, DATA_SIZE size)
        {
            string formatted_string = string.Empty;
            switch (dir)
            {
                case DIR.To_Port:
                    formatted_string = format_to(data, unit_size, size);
                    break;
                case DIR.From_Port:
                    formatted_string = format_from(data, unit_size);
                    break;
            }
            return formatted_string;
        }

        /// <summary>
        /// Multiplies the parsed number by the unit factor and truncates to int, so "1.27" with _10
        /// becomes 12, hex "C". Unparsable text counts as 0, and parsing follows the current
        /// culture's number format.
        /// </summary>
        static string format_to(string data, STD_UNITS u, DATA_SIZE size)
        {
            if (data == null) return null;

            double formatted_double;
            int divisor = get_std_unit(u);

            double.TryParse(data, out formatted_double);

            formatted_double = formatted_double * divisor;
            string string_formatted = Convert.ToString((int)(formatted_double), 16);

            string_formatted = string_formatted.ToUpper();

            // First pads on the left to the size's digit count, then for Byte pads on the right to
            // four digits, so the byte sits in the high half of a word: 12 becomes "0C" and then
            // "0C00".
            divisor = get_data_sizes(size);
            while (string_formatted.Length % divisor != 0)
            {
                string_formatted = "0" + string_formatted;
            }
            if (size == DATA_SIZE.Byte)
            {
                while(string_formatted.Length % 4 != 0)
                {
                    string_formatted += "0";
                }
            }
            return string_formatted;
        }

        /// <summary>
        /// Hex digits per size: 2 for Byte, 4 for Word and 8 for DWord, else -1. Callers use it as
        /// a padding modulus, and x % -1 is always zero, so -1 means no padding.
        /// </summary>
        static int get_data_sizes(DATA_SIZE size)
        {
            int num_word = -1;
            switch (size)
            {
                case DATA_SIZE.Byte:
                    num_word = 2;
                    break;
                case DATA_SIZE.Word:
                    num_word = 4;
                    break;
                case DATA_SIZE.DWord:
                    num_word = 8;
                    break;
                default:
                    num_word = -1;
                    break;
            }

            return num_word;
        }

        /// <summary>
        /// Parses data as unsigned 32-bit hex, throwing on non-hex text or more than eight digits,
        /// then divides by the unit factor as a double. With factor 1 the integer is printed
        /// directly.
        /// </summary>
        static string format_from(string data, STD_UNITS u)
        {
            UInt32 intData = Convert.ToUInt32(data, 16);
            int divisor = get_std_unit(u);

            if (divisor == 1) return (intData).ToString();

            return (intData / (divisor * 1.0)).ToString();
        }

        /// <summary>
        /// Returns 1 for any value outside the four defined units.
        /// </summary>
        static int get_std_unit(STD_UNITS unit)
        {
            int divisor = 1;
            switch (unit)
            {
                case STD_UNITS._1:
                    divisor = 1;
                    break;
                case STD_UNITS._10:
                    divisor = 10;
                    break;
                case STD_UNITS._100:
                    divisor = 100;
                    break;
                case STD_UNITS._1000:
                    divisor = 1000;
                    break;
            }
            return divisor;
        }

        /// <summary>
        /// UNKNOWN has no case and yields an empty id string.
        /// </summary>
        private static string get_id_string(ID id)
        {
            string id_string = string.Empty;
            switch (id)
            {
                case ID.ALARM:
                    id_string = ID_ALARM;
                    break;
                case ID.BURST:
                    id_string = ID_BURST;
                    break;
                case ID.D1:
                    id_string = ID_D1;
                    break;
                case ID.D2:
                    id_string = ID_D2;
                    break;
                case ID.PC:
                    id_string = ID_PC;
                    break;
                case ID.PIV:
                    id_string = ID_PIV;
                    break;
                case ID.POWER:
                    id_string = ID_POWER;
                    break;
                case ID.PULSE:
                    id_string = ID_PULSE;
                    break;
                case ID.PE:
                    id_string = ID_PE;
                    break;
                case ID.TEMPERATURE:
                    id_string = ID_TEMPERATURE;
                    break;
                case ID.MOTOR:
                    id_string = ID_MOTOR;
                    break;
                case ID.SYSTEMCTRL:
                    id_string = ID_SYSTEMCTL;
                    break;
                case ID.SYSTEMINFO:
                    id_string = ID_SYSTEMINFO;
                    break;
                case ID.RAWCMD:
                    id_string = ID_RAWCMD;
                    break;
                case ID.POWERMONITOR:
                    id_string = ID_POWERMONITOR;
                    break;
            }

            return id_string;
        }

        /// <summary>
        /// Any string without a case here, "13" among them, maps to UNKNOWN.
        /// </summary>
        public static ID get_id_enum(string id)
        {
            ID id_id;
            switch (id)
            {
                case ID_ALARM:
                    id_id = ID.ALARM;
                    break;
                case ID_BURST:
                    id_id = ID.BURST;
                    break;
                case ID_D1:
                    id_id = ID.D1;
                    break;
                case ID_D2:
                    id_id = ID.D2;
                    break;
                case ID_MOTOR:
                    id_id = ID.MOTOR;
                    break;
                case ID_PC:
                    id_id = ID.PC;
                    break;
                case ID_PE:
                    id_id = ID.PE;
                    break;
                case ID_PIV:
                    id_id = ID.PIV;
                    break;
                case ID_POWER:
                    id_id = ID.POWER;
                    break;
                case ID_POWERMONITOR:
                    id_id = ID.POWERMONITOR;
                    break;
                case ID_PULSE:
                    id_id = ID.PULSE;
                    break;
                case ID_SYSTEMCTL:
                    id_id = ID.SYSTEMCTRL;
                    break;
                case ID_SYSTEMINFO:
                    id_id = ID.SYSTEMINFO;
                    break;
                case ID_TEMPERATURE:
                    id_id = ID.TEMPERATURE;
                    break;
                default:
                    id_id = ID.UNKNOWN;
                    break;
            }
            return id_id;
        }
        /// <summary>
        /// Sums the byte values two hex digits at a time, without truncation, and returns uppercase
        /// hex left-padded to a multiple of four digits. "011200FF" sums to 0x113 and gives "0113";
        /// a sum above 0xFFFF grows to eight digits. Odd-length input returns null.
        /// </summary>
        public static string CalculateCheckSum(string data)
        {
            if (data.Length % 2 != 0) return null;
            int calcData = 0;
            for (int i = 0; i < data.Length; i += 2)
            {
                calcData = calcData + Convert.ToInt32(data.Substring(i, 2), 16);
            }

            string hString = Convert.ToString(calcData, 16);
            hString = hString.ToUpper();

            while(hString.Length % 4 != 0)
            {
                hString = "0" + hString;
            }
            return hString;
        }

        /// <summary>
        /// Counts whole four-digit words, dropping any remainder, and returns the count as hex with
        /// at least two digits: "00FF12" holds one whole word and gives "01".
        /// </summary>
        public static string CountHexWords(string data)
        {
            int dataAmount = data.Length / 4;

            string hString = dataAmount.ToString("X");

            hString = hString.ToUpper();

            while(hString.Length < 2)
            {
                hString = "0" + hString;
            }

            return hString;
        }

        /// <summary>
        /// Reads one uppercase hex digit as a 4-bit value and reports whether any bit set in check
        /// is also set in it. 'C' (12) with check 4 gives true, and with check 1 gives false.
        /// Lowercase letters and other characters always give false.
        /// </summary>
        public static bool BitCheck(char charInput, int check)
        {
            int value = 0;
            int ret = 0;
            if(charInput <= '9' && charInput >= '0')
            {
                value = charInput - '0';
                ret = value & check;
            }
            else if(charInput >= 'A' && charInput <= 'F')
            {
                value = charInput - 'A' + 10;
                ret = value & check;
            }

            if(ret > 0)
            {
                return true;
            }

            return false;
        }

        //CSV Parser
        public static void ParseCSV(List<string[]> list, string path)
        {
            // Rows are appended to the caller's list; if an error occurs its message is shown and
            // rows read before it stay in the list.
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    string line;
                    // Read lines from the file until the end of the file.
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Split lines using a comma character.
                        string[] strings = line.Split(new[] { ',' });

                        // Splits on every comma with no quote handling; a line without a comma,
                        // including an empty line, gives one element and is skipped.
                        if (strings.Length != 1)
                        {
                            list.Add(strings);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Appends each line to the given list and returns that same list; on an error the lines
        /// read so far are kept.
        /// </summary>
        public static List<string> ReadFile(List<string> list, string path)
        {
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    while (!sr.EndOfStream)
                    {
                        list.Add(sr.ReadLine());
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return list;
        }

        /// <summary>
        /// Concatenates all lines with their line breaks removed, so nothing separates one line
        /// from the next; on an error it returns what was read before it.
        /// </summary>
        public static string ReadFile(string path)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                using (StreamReader sr = new StreamReader(path))
                {
                    while (!sr.EndOfStream)
                    {
                        sb.Append(sr.ReadLine());
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// A StreamWriter opened this way overwrites any existing file. Fields are joined with
        /// commas without quoting, so a field containing a comma reads back through ParseCSV as two
        /// fields.
        /// </summary>
        public static void SaveCSV(List<string[]> list, string path)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    foreach (string[] str in list)
                    {
                        sw.WriteLine(String.Join(",", str));
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Writes the value followed by a line break, replacing the file's contents.
        /// </summary>
        public static void SaveCSV(string value, string path)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.WriteLine(value);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Copies each cell as text via ToString, so a DBNull cell becomes empty, and writes
        /// through the list overload. This conversion runs outside any try block.
        /// </summary>
        public static void SaveCSV(DataTable dt, string path)
        {
            List<string[]> list = new List<string[]>();
            foreach (DataRow row in dt.Rows)
            {
                string[] items = new string[dt.Columns.Count];
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    items[i] = row[i].ToString();
                }
                list.Add(items);
            }

            SaveCSV(list, path);
        }

        /// <summary>
        /// Builds a table wide enough for the longest row, using default column names; shorter rows
        /// leave their remaining cells at the column default. An empty list gives a table with no
        /// columns or rows.
        /// </summary>
        public static DataTable ConvertListToDataTable(List<string[]> list)
        {
            // New table.
            DataTable table = new DataTable();

            // Get max columns.
            int columns = 0;
            foreach (var array in list)
            {
                if (array.Length > columns)
                {
                    columns = array.Length;
                }
            }

            // Add columns.
            for (int i = 0; i < columns; i++)
            {
                table.Columns.Add();
            }

            // Add rows.
            foreach (var array in list)
            {
                table.Rows.Add(array);
            }

            return table;
        }


    }
}
