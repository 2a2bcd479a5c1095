/*
 * Reads and writes text held in device memory: two information screens, four welcome lines, six
 * temperature labels, and the firmware and GUI versions. The values are kept in one
 * SystemInfo_Data behind a single instance that is created lazily. Each Get or Set method builds a
 * request from the ID prefix, a four-hex-digit address and, for writes, the text in hex, then
 * passes it to Com_Utility.SendRequest with a mode and a count. No method here reads a reply; the
 * data object changes only when a reply string is passed to Update, which maps the reply's address
 * back to the matching field.
 */
using System;
using System.Windows.Controls;

namespace LaserGUI817.ControlClasses
{
    public class SystemInfoCtrl
    {
        #region Constants
        /// <summary>
        /// Prefix placed in front of every address this class sends.
        /// </summary>
        const string ID = "12";
        const Com_Utility.ID _ID = Com_Utility.ID.SYSTEMINFO;

        /// <summary>
        /// Addresses are four hex digits. Information lines are 20 bytes each: screen 1 has lines
        /// at 0x14, 0x28 and 0x3C, and screen 2 has lines at 0x50, 0x64, 0x78 and 0x8C. The welcome
        /// lines at 0xA0 and 0xB4 follow directly after.
        /// </summary>
        const string Inform_Screen1 = "0014";
        const string Inform_Screen2 = "0050";
        const string Welcome_ScreenL1 = "02D0";
        const string Welcome_ScreenL2 = "02E4";
        const string Welcome_ScreenL3 = "00A0";
        const string Welcome_ScreenL4 = "00B4";

        /// <summary>
        /// Temperature label addresses, four bytes apart, one for each TempLabels member; each
        /// holds four characters.
        /// </summary>
        const string _SHG = "05C8";
        const string _THG = "05CC";
        const string _4HG = "05D0";
        const string _5HG = "05D4";
        const string _LC = "05D8";
        const string _QSW = "05DC";

        //Version
        const string Firmware_ver = "05FC";
        /// <summary>
        /// Holds eight characters, as Set_Gui_ver requires; the firmware version holds four.
        /// </summary>
        const string Gui_ver = "0400";
        #endregion

        #region Singleton Instance
        /// <summary>
        /// Created on the first access to SYS_INFO and reused after that.
        /// </summary>
        private static SystemInfoCtrl infoctrl;
        #endregion

        #region Information data
        /// <summary>
        /// Filled by Update and exposed through SYS_Info_Data; only the constructor assigns it, so
        /// it stays the same object for the life of the instance.
        /// </summary>
        LaserGUI817.DataModels.SystemInfo_Data sysinfo_data;

        public LaserGUI817.DataModels.SystemInfo_Data SYS_Info_Data
        {
            get { return sysinfo_data; }
        }
        #endregion

        #region Construction/Destruction
        /// <summary>
        /// Private, so SYS_INFO is the only way to get an instance.
        /// </summary>
        private SystemInfoCtrl()
        {
            sysinfo_data = new LaserGUI817.DataModels.SystemInfo_Data();
        }
        public static SystemInfoCtrl SYS_INFO
        {
            get
            {
                if (infoctrl == null)
                {
                    infoctrl = new SystemInfoCtrl();
                }
                return infoctrl;
            }
        }
        #endregion

        #region Methods
        #region Update values
        /// <summary>
        /// Expects a hex reply laid out as four hex digits of address, four more characters that
        /// are skipped, the text as hex, and four trailing characters that are dropped. For
        /// example, a 48-character reply for address 0014 decodes the 36 hex digits starting at
        /// index 8 into 18 characters of S1_L1. A reply shorter than 12 characters makes Substring
        /// throw.
        /// </summary>
        public void Update(string cmd_data)
        {
            int tempID = Com_Utility.HexToInt(cmd_data.Substring(0, 4));
            //get string values
            //hex -> ASCII
            string str = Com_Utility.HexToAscii(cmd_data.Substring(4 + 4, cmd_data.Length - (4 + 4) - 4));

            #region decoding..
            // The ranges pick the screen: 0x14 up to but not including 0x50 is information screen
            // 1, 0x50 up to 0xA0 is screen 2, and every other address is matched exactly. An
            // address inside a range that is not a line start, such as 0x20, sets nothing.
            if ((tempID >= Com_Utility.HexToInt(Inform_Screen1) && tempID < Com_Utility.HexToInt(Inform_Screen2)))
            {
                #region Inform Screen 1
                if (tempID == Com_Utility.HexToInt(Inform_Screen1))
                {
                    //1st line
                    sysinfo_data.S1_L1 = str;
                }
                else if (tempID == Com_Utility.HexToInt(Inform_Screen1) + 20)
                {
                    //2nd line
                    sysinfo_data.S1_L2 = str;
                }
                else if (tempID == Com_Utility.HexToInt(Inform_Screen1) + 40)
                {
                    //3rd line
                    sysinfo_data.S1_L3 = str;
                }
                #endregion
            }
            else if (tempID >= Com_Utility.HexToInt(Inform_Screen2) && tempID < Com_Utility.HexToInt(Welcome_ScreenL3))
            {
                #region Inform Screen 2
                if (tempID == Com_Utility.HexToInt(Inform_Screen2))
                {
                    //1st line
                    sysinfo_data.S2_L1 = str;
                }
                else if (tempID == Com_Utility.HexToInt(Inform_Screen2) + 20)
                {
                    //2nd line
                    sysinfo_data.S2_L2 = str;
                }
                else if (tempID == Com_Utility.HexToInt(Inform_Screen2) + 40)
                {
                    //3rd line
                    sysinfo_data.S2_L3 = str;
                }
                else if (tempID == Com_Utility.HexToInt(Inform_Screen2) + 60)
                {
                    //4th line
                    sysinfo_data.S2_L4 = str;
                }
                #endregion
            }
            else  //welcome messages
            {
                if (tempID == Com_Utility.HexToInt(Welcome_ScreenL1))
                {
                    sysinfo_data.Wel_1st = str;
                }
                else if (tempID == Com_Utility.HexToInt(Welcome_ScreenL2))
                {
                    sysinfo_data.Wel_2nd = str;
                }
                else if (tempID == Com_Utility.HexToInt(Welcome_ScreenL3))
                {
                    sysinfo_data.Wel_3rd = str;
                }
                else if (tempID == Com_Utility.HexToInt(Welcome_ScreenL4))
                {
                    sysinfo_data.Wel_4th = str;
                }
                else if (tempID == Com_Utility.HexToInt(_SHG))
                {
                    sysinfo_data.SHG_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(_THG))
                {
                    sysinfo_data.THG_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(_4HG))
                {
                    sysinfo_data._4HG_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(_5HG))
                {
                    sysinfo_data._5HG_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(_LC))
                {
                    sysinfo_data.LC_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(_QSW))
                {
                    sysinfo_data.QSW_Label = str;
                }
                else if (tempID == Com_Utility.HexToInt(Gui_ver))
                {
                    sysinfo_data.Gui_Version = str;
                }
                else if (tempID == Com_Utility.HexToInt(Firmware_ver))
                {
                    // The firmware version is set on SystemInfo_Data itself, as a static member,
                    // not on sysinfo_data like every other value.
                    LaserGUI817.DataModels.SystemInfo_Data.Firmware_Version = str;
                }
            }
            #endregion
        }
        #endregion

        #region set/get Versions
        public void Set_Firm_ver(string ver)
        {
            // Any length other than four returns without sending anything.
            if (ver.Length != 4) return;

            //str -> HEX
            string str = Com_Utility.AsciiToHex(ver);
            // Writes pass 1 as the count; the request is the ID, the address, then the hex text,
            // for example "12" + "05FC" + the hex of four characters.
            Com_Utility.SendRequest(ID + Firmware_ver + str, Com_Utility.MODE.MemoryWrite, 1);
        }
        public void Get_Firm_ver()
        {
            // Counts are in two-byte units, as Get_Info shows by requesting 20 bytes as 20 / 2, so
            // four characters are 2 units.
            Com_Utility.SendRequest(ID + Firmware_ver, Com_Utility.MODE.MemoryRead, 2);
        }

        public void Set_Gui_ver(string ver)
        {
            // Only a text of exactly eight characters is sent.
            if (ver.Length != 8) return;

            //str -> HEX
            string str = Com_Utility.AsciiToHex(ver);
            Com_Utility.SendRequest(ID + Gui_ver + str, Com_Utility.MODE.MemoryWrite, 1);
        }
        public void Get_Gui_ver()
        {
            // 1 + 1 + 1 + 1 = 4 units, matching the eight characters.
            Com_Utility.SendRequest(ID + Gui_ver, Com_Utility.MODE.MemoryRead, 1 + 1 + 1 + 1);
        }
        #endregion

        #region Get/Set Info
        /// <summary>
        /// Sends one read per line and moves the address on by the line length each time. For
        /// example, Inform2 reads 10 units at 0x50, 0x64, 0x78 and 0x8C, and Welcome4 reads 5 units
        /// at 0xB4. A Screen value with no case keeps the defaults and reads one 20-byte line at
        /// 0x14.
        /// </summary>
        public void Get_Info(Screen info)
        {
            int NumberOfByteToReceive = 20;

            int nLine = 1;
            int nAddr = Com_Utility.HexToInt(Inform_Screen1);
            switch (info)
            {
                case Screen.Inform1:
                    nAddr = Com_Utility.HexToInt(Inform_Screen1);
                    nLine = 3;
                    break;
                case Screen.Inform2:
                    nAddr = Com_Utility.HexToInt(Inform_Screen2);
                    nLine = 4;
                    break;
                case Screen.Welcome1:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL1);
                    nLine = 1;
                    break;
                case Screen.Welcome2:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL2);
                    nLine = 1;
                    break;
                case Screen.Welcome3:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL3);
                    nLine = 1;
                    break;
                case Screen.Welcome4:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL4);
                    nLine = 1;
                    NumberOfByteToReceive = 10;//5words
                    break;
                default:
                    break;
            }
            for (int ii = 0; ii < nLine; ii++)
            {
                Com_Utility.SendRequest(ID + Com_Utility.IntToHex(nAddr), Com_Utility.MODE.MemoryRead, NumberOfByteToReceive / 2);
                nAddr += NumberOfByteToReceive;
            }
        }
        public void Set_Info(string info, Screen scrn, int Line)
        {
            if (Line < 1 || Line > 4)
                return;

            int nAddr = 0;
            if (Line == 2)
                nAddr += 0x14;
            else if (Line == 3)
                nAddr += 0x14 + 0x14;
            else if (Line == 4)
                nAddr += 0x14 + 0x14 + 0x14;

            // Pads short text with spaces to fill the 20-byte line; longer text is not cut here.
            string str = info.PadRight(20);

            switch (scrn)
            {
                case Screen.Inform1:
                    nAddr += Com_Utility.HexToInt(Inform_Screen1);
                    break;
                case Screen.Inform2:
                    nAddr += Com_Utility.HexToInt(Inform_Screen2);
                    break;
                case Screen.Welcome1:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL1);
                    break;
                case Screen.Welcome2:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL2);
                    break;
                case Screen.Welcome3:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL3);
                    break;
                case Screen.Welcome4:
                    nAddr = Com_Utility.HexToInt(Welcome_ScreenL4);
                    str = str.Substring(0, 10);
                    break;
                default:
                    break;
            }
            //str -> HEX
            str = Com_Utility.AsciiToHex(str);
            Com_Utility.SendRequest(ID + Com_Utility.IntToHex(nAddr) + str, Com_Utility.MODE.MemoryWrite, 1);
        }
        #endregion

        #region Set/Get INI_Temp_Label
        /// <summary>
        /// Reads the four-character label at the address chosen by lbl, as 2 units.
        /// </summary>
        public void Get_Temp_Label(TempLabels lbl)
        {
            string addr = string.Empty;
            switch (lbl)
            {
                case TempLabels.SHG:
                    addr = _SHG;
                    break;
                case TempLabels.THG:
                    addr = _THG;
                    break;
                case TempLabels._4HG:
                    addr = _4HG;
                    break;
                case TempLabels._5HG:
                    addr = _5HG;
                    break;
                case TempLabels.LC:
                    addr = _LC;
                    break;
                case TempLabels.QSW:
                    addr = _QSW;
                    break;
                default:
                    break;
            }
            Com_Utility.SendRequest(ID + addr, Com_Utility.MODE.MemoryRead, 2);
        }
        public void Set_Temp_Label(string data, TempLabels lbl)
        {
            // Text longer than four characters is rejected; shorter text is padded with spaces to
            // four, so "QS" becomes "QS  ".
            if (data.Length > 4) return;

            data = data.PadRight(4);

            string addr = string.Empty;
            switch (lbl)
            {
                case TempLabels.SHG:
                    addr = _SHG;
                    break;
                case TempLabels.THG:
                    addr = _THG;
                    break;
                case TempLabels._4HG:
                    addr = _4HG;
                    break;
                case TempLabels._5HG:
                    addr = _5HG;
                    break;
                case TempLabels.LC:
                    addr = _LC;
                    break;
                case TempLabels.QSW:
                    addr = _QSW;
                    break;
                default:
                    break;
            }
            //data -> HEX
            string str = Com_Utility.AsciiToHex(data);
            Com_Utility.SendRequest(ID + addr + str, Com_Utility.MODE.MemoryWrite, 1);
        }
        #endregion
        #endregion

        #region Enums
        /// <summary>
        /// Chooses the base address for Get_Info and Set_Info, and also the line count in Get_Info.
        /// </summary>
        public enum Screen
        {
            Inform1 = 0,
            Inform2 = 1,
            Welcome1 = 2,
            Welcome2 = 3,
            Welcome3 = 4,
            Welcome4 = 5,
        }
        /// <summary>
        /// Selects one of the six label addresses in Get_Temp_Label and Set_Temp_Label.
        /// </summary>
        public enum TempLabels
        {
            SHG = 0,
            THG = 1,
            _4HG = 2,
            _5HG = 3,
            LC = 4,
            QSW = 5
        }
        #endregion
    }
}
