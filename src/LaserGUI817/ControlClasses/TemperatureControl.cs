/*
 * Translates temperature settings into hex request strings sent through Com_Utility.SendRequest,
 * and decodes the replies into a shared Temperature_Data cache. One lazily created instance,
 * reached through TEMP_CTRL, owns that cache. The set, get, oven and limit methods each send one
 * request that starts with the "09" ID. Update is fed the reply text and picks a branch by the
 * integer value of its first four characters. Several writes resend values taken from the cache,
 * such as the oven enable bits and the spare oven-number nibble, so the matching read should have
 * been decoded by Update first.
 */
#region using
using System;
#endregion

namespace LaserGUI817.ControlClasses {
    public class TemperatureControl {

        #region Constants

        /// <summary>
        /// Two-character prefix put in front of every request this class sends, including the
        /// literal strings such as "097B" and "0900E9" that already begin with it.
        /// </summary>
        private const string ID = "09";

        /// <summary>
        /// Base addresses of the per-sensor upper and lower limit words; get_offset adds 2 per
        /// sensor, so the High block spans 0x0790–0x079E and the Low block 0x07A0–0x07AE.
        /// </summary>
        private const string MEM_HI = "0790";
        private const string MEM_LO = "07A0";
        /// <summary>
        /// Serves both as the memory address of the per-sensor byte values of the Percentage type
        /// and as the code that Update matches in their reply.
        /// </summary>
        private const string ACT_Temp_Cali = "00F2";

        /// <summary>
        /// Command codes for writing all eight target temperatures, reading them back, and reading
        /// the eight Actual values; Update compares the reply's first field with these.
        /// </summary>
        private const string setTemp = "7B";
        private const string getTemp = "7C";
        private const string getAct = "7D";

        /// <summary>
        /// Oven write command; SHGOven_Set follows it with W1, W2, one of the sub-codes below and
        /// then the scaled value.
        /// </summary>
        private const string shgOvenSet = "42";
        private const string W1 = "0000";
        private const string W2 = "0000";

        private const string shgOven_setTemp = "0011";
        private const string shgOven_setTime = "0012";
        private const string shgOven_setKP = "0013";
        private const string shgOven_setKi = "0014";
        private const string shgOven_setKd = "0015";
        private const string shgOven_setPWM_Max = "0018";


        /// <summary>
        /// Oven read command; its reply carries four words that are decoded in Update's shgOvenGet
        /// branch.
        /// </summary>
        private const string shgOvenGet = "43";

        /// <summary>
        /// Memory address of the oven enable word, also written out after ID as the literal
        /// "0900E9" in SHGOven_On_Off and Oven_Status_Get.
        /// </summary>
        private const string shgOven_Enable = "00E9";

        /// <summary>
        /// Addresses of the standards/limits flag word and the packed oven-number word; the same
        /// values appear after ID in the literals "090412" and "090452" further down.
        /// </summary>
        private const string ovenType_Limits = "0412";
        private const string ovenNumber = "0452";

        /// <summary>
        /// Addresses of the limit words read and written by GetLimits and SetLimits; the fhg pair
        /// is used for TEMPERATURE._4HG.
        /// </summary>
        private const string shgLowSetLimit = "0414";
        private const string shgHighSetLimit = "0416";
        private const string thgLowSetLimit = "0418";
        private const string thgHighSetLimit = "041A";
        private const string fhgLowSetLimit = "041C";
        private const string fhgHighSetLimit = "041E";

        #endregion

        //Singleton instance
        private static TemperatureControl temp_ctrl;

        /// <summary>
        /// Cache indexed as [sensor, Type]: the row follows the TEMPERATURE enum order and the
        /// column the Type enum order. Update fills it, and Set_Temp both edits it and resends it.
        /// </summary>
        private DataModels.Temperature_Data temp_data;
        public DataModels.Temperature_Data TEMP_DATA { get { return temp_data; } }

        /// <summary>
        /// Taken from the BurstControl singleton when this instance is constructed, since field
        /// initializers run before the constructor body; Update reads its RGH_Has_Timing_Board flag
        /// to decide how to treat an oven reply.
        /// </summary>
        private DataModels.BurstControl_Data burst_data = BurstControl.BURSTCTRL.Burst_Data;

        /// <summary>
        /// Private TemperatureControl.
        /// </summary>
        private TemperatureControl() {
            temp_data = new DataModels.Temperature_Data();
        } //. constructor


        /// <summary>
        /// Singeton getter method<br></br>
        /// This method is used to access this class, every time the program runs
        /// </summary>
        public static TemperatureControl TEMP_CTRL {
            get {
                // Created on the first read of TEMP_CTRL and reused afterwards, so every caller
                // shares the one temp_data cache.
                if (temp_ctrl == null) {
                    temp_ctrl = new TemperatureControl();
                }
                return temp_ctrl;
            }
        } //. method


        /// <summary>
        /// Update the data members of this class
        /// </summary>
        /// <param name="cmd_data">Platform Response</param>
        public void Update(string cmd_data) {
            // The reply's first four characters select the branch. Both sides go through HexToInt,
            // so a two-character code such as "7C" matches whenever the integer values agree. A
            // reply shorter than four characters makes Substring throw.
            int cmd = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

            TemperatureControl.TEMPERATURE name;



            // Eight words start at character 8: ii = 0 reads characters 8–11 and ii = 7 reads
            // 36–39, so the reply must be at least 40 characters long. Row ii is the sensor in
            // TEMPERATURE order.
            if (cmd == Com_Utility.HexToInt(getTemp)) {
                TemperatureControl.Type temp_type = Type.Normal;
                for (int ii = 0; ii < 8; ii++) {
                    temp_data[ii, (int)temp_type] = Com_Utility.FormatData(cmd_data.Substring((ii + 2) * 4, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            } //. if - Normal temps

            else if (cmd == Com_Utility.HexToInt(getAct)) {
                // Same layout as the getTemp reply, stored in the Actual column instead.
                TemperatureControl.Type temp_type = TemperatureControl.Type.Actual;
                for (int ii = 0; ii < 8; ii++) {
                    temp_data[ii, (int)temp_type] = Com_Utility.FormatData(cmd_data.Substring((ii + 2) * 4, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                }
            }


            else if (cmd == Com_Utility.HexToInt(ACT_Temp_Cali)) {
                // Percentage values are single bytes: (ii + 4) * 2 gives offsets 8, 10 and so on
                // up to 22, so eight two-character fields are read from characters 8–23.
                TemperatureControl.Type temp_type = TemperatureControl.Type.Percentage;
                for (int ii = 0; ii < 8; ii++) {
                    temp_data[ii, (int)temp_type] = Com_Utility.FormatData(cmd_data.Substring((ii + 4) * 2, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                }
            }

            else if (cmd == Com_Utility.HexToInt(shgOvenGet)) {
                // The four words at characters 8, 12, 16 and 20 are decoded only when the burst
                // data reports no timing board; otherwise nothing is decoded and
                // Has_Temperature_Board is cleared.
                if (!burst_data.RGH_Has_Timing_Board) {
                    TEMP_DATA.SHG_Oven_Act_Temp = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    TEMP_DATA.SHG_Oven_Set_Temp = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    TEMP_DATA.SHG_Oven_Pwm_value = Com_Utility.FormatData(cmd_data.Substring(16, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    TEMP_DATA.SHG_Oven_Reserved_Val = Com_Utility.FormatData(cmd_data.Substring(20, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                    return;

                }
                else
                    temp_data.Has_Temperature_Board = false;

            } //. if - Get



            //case Oven Enables
            else if (cmd == Com_Utility.HexToInt(shgOven_Enable)) {
                // The enable flags from the word at characters 8–11 are cached so that
                // SHGOven_On_Off can change one bit and write the whole word back.
                TEMP_DATA.OvenBits = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(ovenType_Limits)) {
                // Flag word cached here is what SaveOvenStatus later writes back.
                TEMP_DATA.Temp_Standards_n_Limits = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 4), Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(ovenNumber)) {
                // Each oven number is one hex character; the fourth character is kept as text so
                // SaveOvenNumberSettings can send it back unchanged.
                TEMP_DATA.SHG_Chosen_Oven = Com_Utility.HexToInt(cmd_data.Substring(8, 1));
                TEMP_DATA.THG_Chosen_Oven = Com_Utility.HexToInt(cmd_data.Substring(9, 1));
                TEMP_DATA.FHG_Chosen_Oven = Com_Utility.HexToInt(cmd_data.Substring(10, 1));
                TEMP_DATA.Dummy_Chosen_Nibble = cmd_data.Substring(11, 1);
            }

            else if (cmd == Com_Utility.HexToInt(shgLowSetLimit)) {
                // Each of the six limit branches decodes the word at characters 8–11 with the same
                // _10 unit that SetLimits encodes with.
                TEMP_DATA.SHG_Low_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(shgHighSetLimit)) {
                TEMP_DATA.SHG_High_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(thgLowSetLimit)) {
                TEMP_DATA.THG_Low_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(thgHighSetLimit)) {
                TEMP_DATA.THG_High_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(fhgLowSetLimit)) {
                TEMP_DATA.FHG_Low_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else if (cmd == Com_Utility.HexToInt(fhgHighSetLimit)) {
                TEMP_DATA.FHG_High_Limit = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }

            else {
                // Any other code is treated as a High or Low limit reply; when its first field
                // echoes an address built by Get_Temp, the steps below map it back to the sensor.
                string _value;
                TemperatureControl.Type temp_type;
                int _cmd;

                _value = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                // Folds the address into a slot number. SHG High is 0x0790 + 4 = 1940 → 40 → 4,
                // which get_name maps to SHG and the 0–14 range files as High. SHG Low is 0x07A0 +
                // 4 = 1956 → 56 → 20, filed as Low. Diode High gives 1936 → 36 → 0 and QSW Low
                // gives 1966 → 66 → 30.
                _cmd = (cmd % 100) % 36;

                name = get_name(_cmd);

                // Slots 15 and 31–35 fall in neither range and store nothing.
                if ((_cmd >= 0) && (_cmd <= 14)) {
                    temp_type = Type.High;
                    temp_data[(int)name, (int)temp_type] = _value;

                }
                else if ((_cmd >= 16) && (_cmd <= 30)) {
                    temp_type = Type.Low;
                    temp_data[(int)name, (int)temp_type] = _value;
                }
            } //. else - High/Low Temps

        } //. method


        /// <summary>
        /// Set All temperatures
        /// </summary>
        /// <param name="data">Value to be sent</param>
        /// <param name="T_num">Which temperature</param>
        /// <param name="which">Normal, High or Low</param>
        public void Set_Temp(string data, TemperatureControl.TEMPERATURE T_num, TemperatureControl.Type which) {

            // Percentage values use the _1 unit and all others _10, matching the units Update
            // decodes them with.
            Com_Utility.STD_UNITS Units;

            if (which == TemperatureControl.Type.Percentage) {
                Units = Com_Utility.STD_UNITS._1;
            }
            else {
                Units = Com_Utility.STD_UNITS._10;
            }

            if (System.Convert.ToDouble(data) > 250)
                data = "0";


            // The cache is written first because the Normal and Percentage branches below send all
            // eight cached values, the new one among them. Each case writes the row matching
            // T_num; a value outside the enum writes nothing.
            switch (T_num) {
                case TemperatureControl.TEMPERATURE.Diode:
                    temp_data[(int)TEMPERATURE.Diode, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE.Chiller:
                    temp_data[(int)TEMPERATURE.Chiller, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE.SHG:
                    temp_data[(int)TEMPERATURE.SHG, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE.THG:
                    temp_data[(int)TEMPERATURE.THG, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE._4HG:
                    temp_data[(int)TEMPERATURE._4HG, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE._5HG:
                    temp_data[(int)TEMPERATURE._5HG, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE.Laser:
                    temp_data[(int)TEMPERATURE.Laser, (int)which] = data;
                    break;

                case TemperatureControl.TEMPERATURE.QSW:
                    temp_data[(int)TEMPERATURE.QSW, (int)which] = data;
                    break;
            }

            //Form string
            string value = string.Empty;
            Com_Utility.MODE mode = Com_Utility.MODE.Write;
            string _cmd = string.Empty;
            switch (which) {
                case TemperatureControl.Type.Normal:
                    #region page81
                    //Add WORDS to value
                    mode = Com_Utility.MODE.Write;
                    // Eight words in TEMPERATURE order, sent after the setTemp code.
                    for (int ii = 0; ii < 8; ii++) {
                        value += Com_Utility.FormatData(temp_data[ii, (int)which], Units, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    }
                    _cmd += setTemp;
                    #endregion
                    break;
                case TemperatureControl.Type.High:
                    #region page82
                    //get offset
                    int offset = get_offset(T_num);

                    // Address is base + 2 × sensor index, e.g. SHG High is 0x0790 + 4 = 0x0794;
                    // only this one value is sent, not the whole set.
                    Int32 mem_add = Com_Utility.HexToInt(MEM_HI);

                    mem_add += offset;

                    mode = Com_Utility.MODE.MemoryWrite;
                    value = Com_Utility.FormatData(data, Units, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    _cmd = mem_add.ToString("X");
                    // ToString("X") drops leading zeros, so the address is left-padded to a
                    // multiple of four characters: 0x794 becomes "0794".
                    while (_cmd.Length % 4 != 0)
                        _cmd = "0" + _cmd;
                    #endregion
                    break;
                case TemperatureControl.Type.Low:
                    #region page82

                    //get offset
                    int offset1 = get_offset(T_num);

                    // Same scheme from the Low base, e.g. THG Low is 0x07A0 + 6 = 0x07A6.
                    Int32 mem_add1 = Com_Utility.HexToInt(MEM_LO);

                    mem_add1 += offset1;

                    mode = Com_Utility.MODE.MemoryWrite;
                    value = Com_Utility.FormatData(data, Units, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    _cmd = mem_add1.ToString("X");
                    while (_cmd.Length % 4 != 0)
                        _cmd = "0" + _cmd;
                    #endregion
                    break;
                case TemperatureControl.Type.Percentage:
                    #region page90
                    mode = Com_Utility.MODE.MemoryWrite;
                    for (int ii = 0; ii < 8; ii++) {
                        string temp = Com_Utility.FormatData(temp_data[ii, (int)which], Units, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                        // Each value is formatted as a word and its first two characters are
                        // dropped, leaving one byte per sensor. The eight bytes follow the
                        // ACT_Temp_Cali address, which is the byte layout Update reads back.
                        value += temp.Substring(2);
                    }
                    _cmd += ACT_Temp_Cali;
                    #endregion
                    break;
            }
            // The request is ID, then the command code or address, then the payload; command
            // writes and memory writes differ only in the mode passed.
            Com_Utility.SendRequest(ID + _cmd + value, mode, 1);

        } //. method


        /// <summary>
        /// Method getter for Temperatures
        /// </summary>
        /// <param name="temp">TEMP_data.TEMPERATURE</param>
        /// <param name="which">TEMP_data.Type</param>
        public void Get_Temp(TemperatureControl.TEMPERATURE temp, TemperatureControl.Type which) {
            // Only the High and Low cases use the temp argument; the other types request all eight
            // sensors at once, and Update fills the whole column.
            Com_Utility.MODE mode = Com_Utility.MODE.Read;
            int rq = 1;
            string _cmd = string.Empty;
            switch (which) {
                case TemperatureControl.Type.Normal:
                    #region page91
                    mode = Com_Utility.MODE.Read;
                    _cmd += getTemp;
                    #endregion
                    break;
                case TemperatureControl.Type.Actual:
                    #region page92
                    mode = Com_Utility.MODE.Read;
                    _cmd += getAct;
                    #endregion
                    break;
                case TemperatureControl.Type.High:
                    #region page81
                    //get offset
                    int offset = get_offset(temp);

                    // Same base + offset address as Set_Temp; when the reply echoes it, Update's
                    // fallback branch folds it back to this sensor.
                    Int32 mem_add = Com_Utility.HexToInt(MEM_HI);

                    mem_add += offset;

                    mode = Com_Utility.MODE.MemoryRead;
                    _cmd = mem_add.ToString("X");
                    while (_cmd.Length % 4 != 0)
                        _cmd = "0" + _cmd;
                    #endregion
                    break;
                case TemperatureControl.Type.Low:
                    #region page82

                    //get offset
                    int offset1 = get_offset(temp);

                    Int32 mem_add1 = Com_Utility.HexToInt(MEM_LO);

                    mem_add1 += offset1;

                    mode = Com_Utility.MODE.MemoryRead;
                    _cmd = mem_add1.ToString("X");
                    while (_cmd.Length % 4 != 0)
                        _cmd = "0" + _cmd;
                    #endregion
                    break;
                case TemperatureControl.Type.Percentage:
                    #region page90
                    mode = Com_Utility.MODE.MemoryRead;
                    _cmd = ACT_Temp_Cali;
                    // Passes 4 rather than 1 as SendRequest's third argument for this read.
                    rq = 4;
                    #endregion
                    break;
                default:
                    // Reached only by a value outside the Type enum; nothing is sent.
                    return;
            }


            Com_Utility.SendRequest(ID + _cmd, mode, rq);
        } //. method

        /// <summary>
        /// Setter method for SHGOven
        /// </summary>
        /// <param name="value">Value to be set</param>
        /// <param name="oven_vals">SHG_Oven_Type</param>
        public void SHGOven_Set(string value, TemperatureControl.OvenValues oven_vals) {

            // An unknown oven_vals leaves _cmd and data empty, and the request is still sent with
            // only the header.
            string data = string.Empty;
            string _cmd = string.Empty;

            switch (oven_vals) {
                case OvenValues.Temp:
                    _cmd = shgOven_setTemp;
                    // Temperature uses the _100 unit, the same one Update uses for the oven set
                    // and actual temperatures; the Kp, Ki and Kd gains below use _1000.
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;

                case OvenValues.Time:
                    _cmd = shgOven_setTime;
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;

                case OvenValues.Kp:
                    _cmd = shgOven_setKP;
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._1000, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;

                case OvenValues.Ki:
                    _cmd = shgOven_setKi;
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._1000, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;

                case OvenValues.Kd:
                    _cmd = shgOven_setKd;
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._1000, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;

                case OvenValues.PwmMax:
                    _cmd = shgOven_setPWM_Max;
                    data = Com_Utility.FormatData(value, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                    break;
            }

            // Request layout: ID, oven write command, the two fixed W words, the sub-code for the
            // chosen value, then the one data word.
            Com_Utility.SendRequest(ID + shgOvenSet + W1 + W2 + _cmd + data, Com_Utility.MODE.Write, 1);
        }


        /// <summary>
        /// The reply is decoded by Update's shgOvenGet branch.
        /// </summary>
        public void SHGOven_Get() {
            Com_Utility.SendRequest(ID + shgOvenGet, Com_Utility.MODE.Read, 1);
        }


        /// <summary>
        /// Send temps to be reset to
        /// </summary>
        public void ResetTemperatures(string diode, string chiller, string shg, string thg, string fhg, string fihg, string laser, string qsw) {
            // All eight values use the _10 unit, like the Normal column in Set_Temp.
            diode = Com_Utility.FormatData(diode, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            chiller = Com_Utility.FormatData(chiller, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            shg = Com_Utility.FormatData(shg, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            thg = Com_Utility.FormatData(thg, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            fhg = Com_Utility.FormatData(fhg, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            fihg = Com_Utility.FormatData(fihg, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            laser = Com_Utility.FormatData(laser, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            qsw = Com_Utility.FormatData(qsw, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            // Order must follow the TEMPERATURE enum, since Update stores the eight words of a
            // getTemp reply by that index.
            string data = diode + chiller + shg + thg + fhg + fihg + laser + qsw;

            // "097B" is ID followed by setTemp; unlike Set_Temp, this leaves the temp_data cache
            // as it was.
            Com_Utility.SendRequest("097B" + data, Com_Utility.MODE.Write, 1);
        }

        /// <summary>
        /// Maps a folded slot number from Update to a sensor. Slots 0–14 and 16–30 step by two, and
        /// slot/2 or (slot − 16)/2 is the TEMPERATURE index, which mirrors get_offset. Any other
        /// value returns Diode.
        /// </summary>
        private TEMPERATURE get_name(int bit) {

            TemperatureControl.TEMPERATURE name = TemperatureControl.TEMPERATURE.Diode;

            switch (bit) {

                #region bit cases

                case 0:
                    name = TemperatureControl.TEMPERATURE.Diode;
                    break;
                case 16:
                    name = TemperatureControl.TEMPERATURE.Diode;
                    break;

                case 2:
                    name = TemperatureControl.TEMPERATURE.Chiller;
                    break;
                case 18:
                    name = TemperatureControl.TEMPERATURE.Chiller;
                    break;

                case 4:
                    name = TemperatureControl.TEMPERATURE.SHG;
                    break;
                case 20:
                    name = TemperatureControl.TEMPERATURE.SHG;
                    break;

                case 6:
                    name = TemperatureControl.TEMPERATURE.THG;
                    break;
                case 22:
                    name = TemperatureControl.TEMPERATURE.THG;
                    break;

                case 8:
                    name = TemperatureControl.TEMPERATURE._4HG;
                    break;
                case 24:
                    name = TemperatureControl.TEMPERATURE._4HG;
                    break;

                case 10:
                    name = TemperatureControl.TEMPERATURE._5HG;
                    break;
                case 26:
                    name = TemperatureControl.TEMPERATURE._5HG;
                    break;

                case 12:
                    name = TemperatureControl.TEMPERATURE.Laser;
                    break;
                case 28:
                    name = TemperatureControl.TEMPERATURE.Laser;
                    break;

                case 14:
                    name = TemperatureControl.TEMPERATURE.QSW;
                    break;
                case 30:
                    name = TemperatureControl.TEMPERATURE.QSW;
                    break;

                #endregion
            }

            return name;
        }


        /// <summary>
        /// Enable / Disable Oven
        /// </summary>
        /// <param name="state">State of Oven</param>
        public void SHGOven_On_Off(Com_Utility.STATE state) {

            // OFF sets bit 7 and ON clears it. The other bits go out as last cached, so
            // Oven_Status_Get should have filled OvenBits through Update before this runs.
            switch (state) {
                case Com_Utility.STATE.OFF:
                    TEMP_DATA.OvenBits[7] = true; 
                    break;
                case Com_Utility.STATE.ON:
                    TEMP_DATA.OvenBits[7] = false; 
                    break;
            }

            // The whole flag array becomes one word, which is written to the enable address.
            string value = Com_Utility.BoolToHex(TEMP_DATA.OvenBits, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("0900E9" + value, Com_Utility.MODE.MemoryWrite, 1);

        }


        /// <summary>
        /// Its reply is matched by the shgOven_Enable branch in Update, which refreshes OvenBits.
        /// </summary>
        public void Oven_Status_Get() {
            Com_Utility.SendRequest("0900E9", Com_Utility.MODE.MemoryRead, 1);
        }


        /// <summary>
        /// save oven enables
        /// </summary>
        public void SaveOvenStatus() {
            // Writes the cached flag word back, so any edits made to Temp_Standards_n_Limits since
            // the last GetOvenStatus reply are what get saved.
            string value = Com_Utility.BoolToHex(TEMP_DATA.Temp_Standards_n_Limits, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("090412" + value, Com_Utility.MODE.MemoryWrite, 1);
        }


        public void GetOvenStatus() {
            Com_Utility.SendRequest("090412", Com_Utility.MODE.MemoryRead, 1);
        }


        /// <summary>
        /// Save numbers associated with each oven
        /// </summary>
        public void SaveOvenNumberSettings(int shg_num, int thg_num, int _4hg_num) {

            // Numbers outside 0–7 become 0x0F, which is sent as the single hex digit "F".
            if ((shg_num < 0) || (shg_num > 7)) {
                shg_num = 0x0F;
            }
            if ((thg_num < 0) || (thg_num > 7)) {
                thg_num = 0x0F;
            }
            if ((_4hg_num < 0) || (_4hg_num > 7)) {
                _4hg_num = 0x0F;
            }

            // Each number becomes one upper-case hex digit, e.g. 2, 5 and 9 give "25F". The nibble
            // cached from the last GetOvenNumberSettings reply follows. If that nibble is null,
            // string concatenation adds nothing and only three digits go out.
            string value = Convert.ToString(shg_num, 16).ToUpper() + Convert.ToString(thg_num, 16).ToUpper() + Convert.ToString(_4hg_num, 16).ToUpper() + TEMP_DATA.Dummy_Chosen_Nibble;

            Com_Utility.SendRequest("090452" + value, Com_Utility.MODE.MemoryWrite, 1);
        }


        /// <summary>
        /// Get values of the ovens selected
        /// </summary>
        public void GetOvenNumberSettings() {
            // The reply is decoded in Update's ovenNumber branch.
            Com_Utility.SendRequest("090452", Com_Utility.MODE.MemoryRead, 1);
        }


        /// <summary>
        /// Send limits to be Saved
        /// </summary>
        public void SetLimits(string data, bool high, TemperatureControl.TEMPERATURE control) {
            // The value is formatted with the _10 unit before the sensor is checked. Only SHG, THG
            // and _4HG have limit addresses, so the other sensors return without sending.
            data = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string _cmd = string.Empty;
            switch (control) {
                case TEMPERATURE.Diode:
                    return;
                case TEMPERATURE.Chiller:
                    return;

                case TEMPERATURE.SHG:
                    if (high)
                        _cmd = shgHighSetLimit;
                    else
                        _cmd = shgLowSetLimit;
                    break;

                case TEMPERATURE.THG:
                    if (high)
                        _cmd = thgHighSetLimit;
                    else
                        _cmd = thgLowSetLimit;
                    break;

                case TEMPERATURE._4HG:
                    if (high)
                        _cmd = fhgHighSetLimit;
                    else
                        _cmd = fhgLowSetLimit;
                    break;

                case TEMPERATURE._5HG:
                    //not used
                    return;
                case TEMPERATURE.Laser:
                    //not used
                    return;
                case TEMPERATURE.QSW:
                    //not used
                    return;
                default:
                    return;
            }

            // Memory write to the chosen limit address, e.g. "09" + "0416" + data for the SHG
            // upper limit.
            Com_Utility.SendRequest(ID + _cmd + data, Com_Utility.MODE.MemoryWrite, 1);
        }


        /// <summary>
        /// Send the type of temp limit to be obtained
        /// </summary>
        /// <param name="high">Upper limit if true, lower limit otherwise</param>
        /// <param name="control">Which temperature</param>
        public void GetLimits(bool high, TEMPERATURE control) {
            string _cmd = string.Empty;
            switch (control) {
                case TEMPERATURE.Diode:
                    return;
                case TEMPERATURE.Chiller:
                    return;

                case TEMPERATURE.SHG:
                    if (high)
                        _cmd = shgHighSetLimit;
                    else
                        _cmd = shgLowSetLimit;
                    break;

                case TEMPERATURE.THG:
                    if (high)
                        _cmd = thgHighSetLimit;
                    else
                        _cmd = thgLowSetLimit;
                    break;

                case TEMPERATURE._4HG:
                    if (high)
                        _cmd = fhgHighSetLimit;
                    else
                        _cmd = fhgLowSetLimit;
                    break;

                case TEMPERATURE._5HG:
                    return;
                case TEMPERATURE.Laser:
                    return;
                case TEMPERATURE.QSW:
                    return;
                default:
                    return;
            }

            // The reply is matched in Update by the same limit address.
            Com_Utility.SendRequest(ID + _cmd, Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Gives two address units per sensor, i.e. twice the TEMPERATURE index, for the High and
        /// Low blocks in both Set_Temp and Get_Temp. An unknown value gives 0, the Diode address.
        /// </summary>
        private int get_offset(TemperatureControl.TEMPERATURE temp) {
            int offset;

            switch (temp) {
                case TemperatureControl.TEMPERATURE.Diode:
                    offset = 0;
                    break;
                case TemperatureControl.TEMPERATURE.Chiller:
                    offset = 2;
                    break;
                case TemperatureControl.TEMPERATURE.SHG:
                    offset = 4;
                    break;
                case TemperatureControl.TEMPERATURE.THG:
                    offset = 6;
                    break;
                case TemperatureControl.TEMPERATURE._4HG:
                    offset = 8;
                    break;
                case TemperatureControl.TEMPERATURE._5HG:
                    offset = 10;
                    break;
                case TemperatureControl.TEMPERATURE.Laser:
                    offset = 12;
                    break;
                case TemperatureControl.TEMPERATURE.QSW:
                    offset = 14;
                    break;
                default:
                    offset = 0;
                    break;
            }

            return offset;
        }


        /// <summary>
        /// Selects which sub-code and unit SHGOven_Set uses.
        /// </summary>
        public enum OvenValues {
            Temp = 0,
            Time = 1,
            Kp = 2,
            Ki = 3,
            Kd = 4,
            PwmMax = 5,
        }

        /// <summary>
        /// Order matters: it is the row index into temp_data, the word order of the eight-value
        /// messages, and the basis of get_offset and get_name.
        /// </summary>
        public enum TEMPERATURE {
            Diode, Chiller, SHG, THG, _4HG, _5HG, Laser, QSW
        }

        /// <summary>
        /// Type of Temperature<br/>
        /// 'H' is the upper limit of temp<br/>
        /// 'L' is the lower limit of temp<br/>
        /// 'N' is the target temp<br/>
        /// </summary>
        public enum Type {
            /// <summary>
            /// Column index into temp_data; Percentage and Actual are not described in the summary
            /// above.
            /// </summary>
            Normal, High, Low, Percentage, Actual
        }

    } // class
} //. namespace
