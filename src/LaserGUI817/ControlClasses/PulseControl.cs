/*
 * Drives the pulse-timing module addressed by ID "07" by formatting and sending register and
 * memory requests through Com_Utility. Replies are decoded into one shared PulseControl_Data
 * object, exposed as PUSLSE_DATA. Getters only send requests; values appear when a reply string is
 * passed to Update, which branches on the reply's first four characters. Control_ON_OFF maps a
 * Status value and an ON/OFF state to a one-byte write. The Q-switch gate delay compensation needs
 * calls in a set order: Get_QSW_Gate_Delay_Compensate, then its reply through Update, then
 * Set_QSW_Gate_Delay_Compensate, which merges the new first byte with the cached low byte.
 */
using System;

using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class PulseControl
    {
        # region Constant Declarations
        /// <summary>
        /// Prepended to every outgoing request. The literal strings in the methods below begin with
        /// it; for example, "073C" is ID + SetPulsWidth.
        /// </summary>
        private const string ID = "07";
        /// <summary>
        /// On/off command codes chosen by Control_ON_OFF; each is followed by a single formatted
        /// byte.
        /// </summary>
        private const string dmode_on_off = "20";
        private const string fps_on_off = "23";
        private const string qsw_on_off = "24";
        private const string piv_on_off = "25";
        private const string ext_freq_on_off = "26";
        private const string ext_gate_on_off = "27";
        /// <summary>
        /// Status codes read with MODE.Read. Update decodes their replies into bool arrays rather
        /// than strings.
        /// </summary>
        private const string stat_28h_memcmd = "28";
        private const string duty_on_off = "34";
        private const string fpk_on_off = "35";
        private const string pls_trck_on_off = "36";
        private const string t_gate_on_off = "37";
        private const string stat_38h_memcmd = "38";
        /// <summary>
        /// Register command pairs: the Set code is sent with MODE.Write, and the Get code with
        /// MODE.Read and in Update's dispatch.
        /// </summary>
        private const string SetEXTsyncthres = "1E";
        private const string GetEXTsyncthres = "1F";
        private const string SetQSwOfftime = "1A";
        private const string GetQSwOfftime = "1B";
        private const string SetRampTime = "2C";
        private const string GetRampTime = "2D";
        private const string SetPulsWidth = "3C";
        private const string GetPulsWidth = "3D";
        private const string SetInternalFreq = "18";
        private const string GetInteralFreq = "19";
        private const string SetDutyCT = "2E";
        private const string GetDutyCT = "2F";
        /// <summary>
        /// Memory addresses used with MODE.MemoryRead and MODE.MemoryWrite. Update matches replies
        /// by the same values.
        /// </summary>
        private const string qsw_gate_delay_compensate = "00F0";
        private const string gate_delay_timer_compensate = "0220";
        private const string PRFUserLimitLow = "0476";
        private const string PRFUserLimitHigh = "047A";
        private const string DtyCtrlUserMin = "048A";
        private const string DtyCtrlUserMax = "048E";
        private const string RampTimeUserMin = "04A0";
        private const string RampTimeUserMax = "04A2";
        #endregion

        #region Local Variables
        /// <summary>
        /// The single instance that PULSECTRL creates on first use and returns on every later call.
        /// </summary>
        private static PulseControl pls_ctrl;
        private PulseControl_Data pulse_data;
        /// <summary>
        /// Set by Update when a compensation reply arrives. Cleared by
        /// Get_QSW_Gate_Delay_Compensate and by a successful Set. Set_QSW_Gate_Delay_Compensate
        /// does nothing while it is false.
        /// </summary>
        private bool gate_delay_offtime_received;
        /// <summary>
        /// Low byte of the last compensation reply, kept so that a write can preserve it; set to
        /// empty after a successful write.
        /// </summary>
        private string gate_delay_offtime_low_data;
        #endregion

        #region Properties
        public PulseControl_Data PUSLSE_DATA
        {
            get { return pulse_data; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// With no access modifier the constructor is private, so PULSECTRL is the only way to get
        /// an instance.
        /// </summary>
        PulseControl()
        {
            pulse_data = new PulseControl_Data();
        }
        #endregion

        #region Get Instance
        public static PulseControl PULSECTRL
        {
            get
            {
                // Creates the instance on the first access; later accesses return the same object,
                // so all callers share one PulseControl_Data and one compensation cache.
                if (pls_ctrl == null)
                    pls_ctrl = new PulseControl();
                return pls_ctrl;
            }
        }
        #endregion

        #region Update Data
        /// <summary>
        /// Reads the command or address from characters 0 to 3 and the data from index 8 on. Field
        /// widths differ per code, from 2 characters for the status bytes to 12 for the pulse width
        /// reply, which needs a string of at least 20 characters. A shorter string throws
        /// ArgumentOutOfRangeException. Unlisted codes are ignored.
        /// </summary>
        public void Update(string cmd_data)
        {
            int cmd = Com_Utility.HexToInt((cmd_data.Substring(0, 4)));
            if (cmd == Com_Utility.HexToInt(stat_28h_memcmd))
            {
                // Two hex characters are decoded by HexToBoolArray at Byte size into STAT_28H.
                // STAT_38H below is handled the same way.
                pulse_data.STAT_28H = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2),Com_Utility.DATA_SIZE.Byte);
            }
            else if (cmd == Com_Utility.HexToInt(stat_38h_memcmd))
            {
                pulse_data.STAT_38H = Com_Utility.HexToBoolArray(cmd_data.Substring(8, 2), Com_Utility.DATA_SIZE.Byte);
            }
            else if (cmd == Com_Utility.HexToInt(GetEXTsyncthres))
            {
                pulse_data.EXT_SYNC_THRESH = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word); 
            }
            else if (cmd == Com_Utility.HexToInt(GetQSwOfftime))
            {
                // Each decode in this method uses the same unit setting and size as the matching
                // Set method. For example, _1 and Word here pair with Set_Qsw_offtime, and _100
                // and DWord for the duty control time pair with Set_DT_Ctrl_Time.
                pulse_data.QSW_OFFTIME = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmd == Com_Utility.HexToInt(GetRampTime))
            {
                pulse_data.RAMP_TIME = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmd == Com_Utility.HexToInt(GetDutyCT))
            {
                pulse_data.DUTY_CTRL_TIME = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(GetInteralFreq))
            {
                pulse_data.INTERNAL_FREQ = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(GetPulsWidth))
            {
                // The pulse width reply carries two values: a word in characters 8 to 11 and a
                // DWord in 12 to 19. This is the same order and scaling Set_Pulse_Width uses when
                // writing.
                pulse_data.PULSE_WIDTH = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                pulse_data.PW_DELAL_TIME = Com_Utility.FormatData(cmd_data.Substring(12, 8), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(qsw_gate_delay_compensate))
            {
                // The word at this address is split in two. Characters 8 to 9 become
                // QSW_OFFTIME_COMPENSATE, and characters 10 to 11 are cached with the flag set, so
                // Set_QSW_Gate_Delay_Compensate can write them back unchanged.
                pulse_data.QSW_OFFTIME_COMPENSATE = Com_Utility.FormatData(cmd_data.Substring(8, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                gate_delay_offtime_low_data = Com_Utility.FormatData(cmd_data.Substring(10, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                gate_delay_offtime_received = true;
            }
            else if (cmd == Com_Utility.HexToInt(gate_delay_timer_compensate))
            {
                // Four one-byte timers in the consecutive character pairs 8–9, 10–11, 12–13 and
                // 14–15, the order Set_Gate_Delay_Timer writes them.
                pulse_data.TIMER_A = Com_Utility.FormatData(cmd_data.Substring(8, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                pulse_data.TIMER_B = Com_Utility.FormatData(cmd_data.Substring(10, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                pulse_data.TIMER_C = Com_Utility.FormatData(cmd_data.Substring(12, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
                pulse_data.TIMER_D = Com_Utility.FormatData(cmd_data.Substring(14, 2), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Byte);
            }
            else if (cmd == Com_Utility.HexToInt(PRFUserLimitLow))
            {
                // The user PRF and duty limits are DWords read from eight characters, 8 to 15; the
                // ramp time limits further down are four-character words.
                pulse_data.PRFUserLimitMin = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(PRFUserLimitHigh))
            {
                pulse_data.PRFUserLimitMax = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._1, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(DtyCtrlUserMin))
            {
                pulse_data.DutyUserMin = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(DtyCtrlUserMax))
            {
                pulse_data.DutyUserMax = Com_Utility.FormatData(cmd_data.Substring(8, 8), Com_Utility.STD_UNITS._100, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.DWord);
            }
            else if (cmd == Com_Utility.HexToInt(RampTimeUserMin))
            {
                pulse_data.RampTimeUserMin = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
            else if (cmd == Com_Utility.HexToInt(RampTimeUserMax))
            {
                pulse_data.RampTimeUserMax = Com_Utility.FormatData(cmd_data.Substring(8, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
            }
        }
        #endregion

        #region Enums
        /// <summary>
        /// Selects which on/off command Control_ON_OFF sends. That method switches on the names, so
        /// the numeric values are not used in this class.
        /// </summary>
        public enum Status { D_MODE = 0, FPS = 1, QSW = 2, PIV = 3, EXT_FREQ = 4, EXT_GATE = 5, DUTY_CTRL = 6, FPK = 7, PULSE_TRACK = 8, THERMAL_GATE = 9 }
        #endregion

        #region Methods
        public void Get_stat_28_memcmd()
        {
            // The literal is ID + stat_28h_memcmd, and the reply is decoded into STAT_28H by
            // Update.
            Com_Utility.SendRequest("0728", Com_Utility.MODE.Read, 1);
        }

        public void Get_stat_38_memcmd()
        {
            Com_Utility.SendRequest("0738", Com_Utility.MODE.Read, 1);
        }

        public void Control_ON_OFF(Status stat, Com_Utility.STATE state)
        {
            // Starts empty, so a state other than ON or OFF leaves only the command code to be
            // sent.
            string data = string.Empty;

            // ON and OFF become the one-byte values "01" and "00" after formatting at _1 and Byte
            // size.
            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    data = Com_Utility.FormatData("00", Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    break;
                case Com_Utility.STATE.ON:
                    data = Com_Utility.FormatData("01", Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
                    break;
            }

            // Puts the command code in front of the byte. For example, Status.QSW with ON gives
            // "24" + formatted "01", sent as "07" followed by that.
            switch (stat)
            {
                case Status.D_MODE:
                    data = dmode_on_off + data;
                    break;
                case Status.DUTY_CTRL:
                    data = duty_on_off + data;
                    break;
                case Status.EXT_FREQ:
                    data = ext_freq_on_off + data;
                    break;
                case Status.EXT_GATE:
                    data = ext_gate_on_off + data;
                    break;
                case Status.FPK:
                    data = fpk_on_off + data;
                    break;
                case Status.FPS:
                    data = fps_on_off + data;
                    break;
                case Status.PIV:
                    data = piv_on_off + data;
                    break;
                case Status.PULSE_TRACK:
                    data = pls_trck_on_off + data;
                    break;
                case Status.QSW:
                    data = qsw_on_off + data;
                    break;
                case Status.THERMAL_GATE:
                    data = t_gate_on_off + data;
                    break;
                // A Status value outside the named members, such as one cast from an int, returns
                // without sending anything.
                default:
                    return;
            }

            Com_Utility.SendRequest(ID + data, Com_Utility.MODE.Write, 1);
         }
        
        public void Set_Pulse_Width(string width,string data)
        {
            // The width is sent as a Word at _10 and the second value as a DWord at _100, in the
            // layout Update expects in the GetPulsWidth reply.
            string w = Com_Utility.FormatData(width, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            string c = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("073C" + w + c, Com_Utility.MODE.Write, 1);
        }

        public void Get_Pulse_Width()
        {
            Com_Utility.SendRequest("073D", Com_Utility.MODE.Read, 1);
        }

        public void Set_Int_Freq(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("0718" + d, Com_Utility.MODE.Write, 1);
        }

        public void Get_Int_Freq()
        {
            // Only requests the value; INTERNAL_FREQ changes when the reply reaches Update.
            Com_Utility.SendRequest("0719", Com_Utility.MODE.Read,1);
        }

        public void Set_UserPRFLimitLow(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("070476" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserPRFLimitLow()
        {
            // The last argument is 2 for this address, and Update reads it as eight hex
            // characters. The same pairing appears for the other DWord user limits and for the
            // gate delay timers.
            Com_Utility.SendRequest("070476", Com_Utility.MODE.MemoryRead, 2);
        }

        public void Set_UserPRFLimitHigh(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("07047A" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserPRFLimitHigh()
        {
            Com_Utility.SendRequest("07047A", Com_Utility.MODE.MemoryRead, 2);
        }

        public void Set_DT_Ctrl_Time(string data)
        {
            // Formats and sends in one expression, using the _100 setting and DWord size that
            // Update applies to the GetDutyCT reply.
            Com_Utility.SendRequest("072E" + Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord),Com_Utility.MODE.Write,1);
        }

        public void Get_DT_Ctrl_Time()
        {
            Com_Utility.SendRequest("072F", Com_Utility.MODE.Read, 1);
        }

        public void Set_UserDutyMax(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("07048E" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserDutyMax()
        {
            Com_Utility.SendRequest("07048E", Com_Utility.MODE.MemoryRead, 2);
        }

        public void Set_UserDutyMin(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.DWord);
            Com_Utility.SendRequest("07048A" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserDutyMin()
        {
            Com_Utility.SendRequest("07048A", Com_Utility.MODE.MemoryRead, 2);
        }

        public void Set_ext_sync_thresh(string data)
        {
            Com_Utility.SendRequest("071E" + Com_Utility.FormatData(data, Com_Utility.STD_UNITS._100, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word), Com_Utility.MODE.Write, 1);
        }

        public void Get_ext_sync_thresh()
        {
            Com_Utility.SendRequest("071F", Com_Utility.MODE.Read, 1);
        }

        public void Set_Qsw_offtime(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("071A" + d, Com_Utility.MODE.Write, 1);
        }

        public void Get_Qsw_offtime()
        {
            Com_Utility.SendRequest("071B", Com_Utility.MODE.Read, 1);
        }

        public void Set_Ramp_Time(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("072C" + d, Com_Utility.MODE.Write, 1);
        }

        public void Get_Ramp_Time()
        {
            Com_Utility.SendRequest("072D", Com_Utility.MODE.Read, 1);
        }

        public void Set_UserRampTimeMax(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("0704A2" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserRampTimeMax()
        {
            // Passes 1 for these Word-sized ramp limits, compared with 2 for the DWord limits
            // above.
            Com_Utility.SendRequest("0704A2", Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_UserRampTimeMin(string data)
        {
            string d = Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
            Com_Utility.SendRequest("0704A0" + d, Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_UserRampTimeMin()
        {
            Com_Utility.SendRequest("0704A0", Com_Utility.MODE.MemoryRead, 1);
        }

        /// <summary>
        /// Writes a new first byte and keeps the low byte cached from the last read. It therefore
        /// returns without sending unless a compensation reply has arrived since
        /// Get_QSW_Gate_Delay_Compensate.
        /// </summary>
        public void Set_QSW_Gate_Delay_Compensate(string data)
        {
            if (!gate_delay_offtime_received)
                return;
            // The cache is empty after a successful write, so a second Set needs a new read and
            // reply first.
            if (gate_delay_offtime_low_data == string.Empty)
                return;
            int val, low;            
            // Both strings are parsed as decimal integers. If either parse fails, nothing is sent
            // and the cached state stays for another try.
            if (int.TryParse(gate_delay_offtime_low_data, out low) && int.TryParse(data,out val))
            {
                // The shift binds tighter than |, so this is (val << 8) | low. For example, data
                // "3" with low 5 gives 768 | 5 = 773.
                val = val << 8 | low;
                // The result must fit in 16 bits. Data "256" with low 0 gives 65536, so it returns
                // here and nothing is sent, with the flag and cache unchanged.
                if (val > 65535)
                    return;
                // Clearing the cache and, after sending, the flag means the cached low byte is
                // used for one write only.
                gate_delay_offtime_low_data = string.Empty;
                string d = Com_Utility.FormatData(val.ToString(), Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);
                Com_Utility.SendRequest("0700F0" + d, Com_Utility.MODE.MemoryWrite, 1);
                gate_delay_offtime_received = false;
            }
        }

        public void Get_QSW_Gate_Delay_Compensate()
        {
            // Cleared before sending, so a Set called before the new reply arrives is ignored
            // instead of merging with an older low byte.
            gate_delay_offtime_received = false;
            Com_Utility.SendRequest("0700F0", Com_Utility.MODE.MemoryRead, 1);
        }

        public void Set_Gate_Delay_Timer(string A, string B, string C, string D)
        {
            // Each timer is formatted at Byte size, and only the first two characters of each
            // result are kept. The four pairs make eight characters after address 0220, in the
            // order Update reads them back.
            A = Com_Utility.FormatData(A, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            B = Com_Utility.FormatData(B, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            C = Com_Utility.FormatData(C, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            D = Com_Utility.FormatData(D, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            Com_Utility.SendRequest("070220" + A.Substring(0, 2) + B.Substring(0, 2) + C.Substring(0, 2) + D.Substring(0, 2), Com_Utility.MODE.MemoryWrite, 1);
        }

        public void Get_Gate_Delay_Timer()
        {
            // Passes 2, and Update reads eight characters (four bytes) for this address.
            Com_Utility.SendRequest("070220", Com_Utility.MODE.MemoryRead, 2);
        }
        #endregion
    }
}
