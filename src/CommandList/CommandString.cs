/*    Laser Remote Control Host PC Software Interface
 
      This file implements the the commands available to the remote interface.
      
      Each command has an associated command byte or "message type" and 
      data length.  These directly correlate to the equivalent parameters for 
      CAN 2.0 B messages, where CAN Message Type is Control Byte 1, Command 
      Code is Control Byte 2, and CAN Control Byte 3 is then the number of 4-byte
      data words in the DATABYTE array that will accompany it.

      DATABYTE index 0 shall contain the most modest byte; i.e., when DATABYTE is
      sent to UART0 for transmission, DATABYTE index 0 will be sent first.
      
      Most commands need some amount of data to accompany the message.  This 
      data is kept in the order it is to be sent out in the DATABYTE array. 

      Elements like QSW_OFFTIME_ 0D are not contiguous in DATABYTE. They should be
      handled with care and commented well.
*/
using System;
using System.Collections;

namespace CommandList
{
    /// <summary>
    /// Holds one entry of the command table: the name callers look up, the two-hex-digit command
    /// code placed into command strings, and the reply code that ExpectedResponse hands back.
    /// </summary>
    public class ComStruct 
    {
        public String CommandName;
        public String HexCode;
        /// <summary>
        /// Four hex digits. In every table entry that sets one, the last two digits are the command
        /// code plus 0x80 (GetStatus 08 gives 0188). The first two digits sit where
        /// CreateCommandString puts the word count.
        /// </summary>
        public String ReplyCode;

        public ComStruct() { }

        /// <summary>
        /// Used for commands given no explicit reply, so ExpectedResponse reports "01FF" for them.
        /// </summary>
        public ComStruct(String cn, String hc)
        {
            this.CommandName = cn;
            this.HexCode = hc;
            this.ReplyCode = "01FF";
        }
        public ComStruct(String cn, String hc, String rc)
        {
            this.CommandName = cn;
            this.HexCode = hc;
            this.ReplyCode = rc;
        }
    }


    /// <summary>
    /// Owns the command table and converts between names, codes, command strings and expected
    /// replies. Every lookup is a linear scan of the shared list.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Instance handle on the static CL list, so every Commands object exposes the same shared
        /// table. Anything added through one instance changes what all lookups see.
        /// </summary>
        public ArrayList CommandList;
        /// <summary>
        /// Shared by all the static lookups. AssignCommands fills it on its first call, and later
        /// calls find it non-empty and leave it as it is.
        /// </summary>
        static ArrayList CL = new ArrayList();
        /// <summary>
        /// Set only in the constructor. InterpretCode bounds its loop with it, so that method
        /// relies on a Commands instance having been built, which calling an instance method
        /// guarantees.
        /// </summary>
        static int commandcount;

        /// <summary>
        /// Building an instance makes sure the table exists and records its size in the static
        /// commandcount.
        /// </summary>
        public Commands()
        {
            commandcount = AssignCommands();
            CommandList = CL;
        }

        /// <summary>
        /// Fills CL with the fixed command table and returns the number of entries. Table order
        /// matters: CommandString and InterpretCode return the first entry that matches, while
        /// ExpectedResponse keeps the last. Each static lookup calls this first, so none of them
        /// needs a Commands instance.
        /// </summary>
        public static int AssignCommands()
        {
            ComStruct cs;
            int totalCommandCount = 0;
            // The shared list is filled once; later calls only return its count.
            if (CL.Count > 0)
                return CL.Count;


            #region Command Structs...

            // Every entry goes through the same three steps: build, append to CL, and count.
            cs = new ComStruct("TurnOnLdd", "00");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("TurnOnShutter", "01");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("TurnOnQsw", "02");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("TurnOnRemote", "03");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("TurnOnMotorMove", "04");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("TurnOnChiller", "05");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("Reset", "07");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetStatus", "08", "0188");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetCurrent", "09");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrent", "0A", "018A");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrentActual", "0B", "018B");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetCurrentMax", "0C");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrentMax", "0D", "018D");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetDiodeVoltage", "0E");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrent2Actual", "0F", "018F");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPower", "10");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPower", "11", "0191");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPowerActual", "12", "0192");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPowerMonitor", "13", "0693");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetCurrent2", "14");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrent2", "15", "0195");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetCurrent2Max", "16");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetCurrent2Max", "17", "0197");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetIntFreq", "18");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetFreq", "19", "0299");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetQswOfftime", "1A");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetQswOfftime", "1B", "019B");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetDiode2Voltage", "1C", "019C");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetExtSyncThreshold", "1E");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetExtSyncThreshold", "1F", "019F");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetDiodeMode", "20");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableFps", "23");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableQswDisable", "24");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnablePiv", "25");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableExtFreq", "26");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableExtGate", "27");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetQswModeStatus", "28", "01A8");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetFlowHumidity", "2B", "02AB");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetFpDelay", "2C");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetFpDelay", "2D", "01AD");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetDutyTime", "2E");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetDutyTime", "2F", "02AF");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableDuty", "34");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableFpk", "35");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnablePulseTrack", "36");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("EnableThermalGate", "37");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetDelayStatus", "38", "01B8");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetSimmerCurrent", "3A");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetSimmerCurrent", "3B", "01BB");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetDpWidthDelay", "3C");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetDpWidthDelay", "3D", "03BD");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPcWindowDelay", "3E");
            CL.Add(cs);
            totalCommandCount++;
            // This entry and the next share code 3F and differ only in reply code. CommandString
            // gives 3F for either name, InterpretCode turns 3F back into GetStandardPcWindowDelay,
            // and ExpectedResponse reports 04BF, the later entry's reply, for any 3F string.
            cs = new ComStruct("GetStandardPcWindowDelay", "3F", "02BF");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPtrainPcWindowDelay", "3F", "04BF");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetLpsId", "40");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetLpsId", "41");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("WriteToNcpm", "42");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("ReadFromNcpm", "43");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("BroadcastSleepMode", "48");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPulseEnergy", "56");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPulseEnergy", "57", "01D7");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetFpsEntries", "58");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetFpsEntries", "59", "05D9");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetFpsFormula", "5A");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetFpsFormula", "5B", "01DB");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("FireBurst", "5D");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetBurstTable", "5E");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetBurstTable", "5F", "06DF");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("MoveMotorCcw", "60");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("MoveMotorCw", "61");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetMotorIndex", "62", "02E2");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetMotorIndex", "63");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetMotorStatus", "64", "01E4");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetXMotorIndex", "65");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetYMotorIndex", "66");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetBSMotorIndex", "67");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetXMotorIndex", "68", "02E8");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetYMotorIndex", "69", "02E9");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetBSMotorIndex", "6A", "02EA");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("MoveXYMotorToPos", "6B");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("MoveBSMotorToPos", "6C");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetXYMotorPos", "6D", "01ED");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetBSMotorPos", "6E", "01EE");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPowerAtten", "70");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPowerAtten", "71", "01F1");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPIVEnergyRatio", "73");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPIVEnergyRatio", "74", "01F4");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPIVDelay", "75");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetPIVOffTime", "76");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPIVDelay", "77", "02F7");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetPIVOffTime", "78", "02F8");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetErrorStatus", "79", "02F9");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("SetTemp", "7B");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetSetTemp", "7C", "08FC");
            CL.Add(cs);
            totalCommandCount++;
            cs = new ComStruct("GetActualTemp", "7D", "08FD");
            CL.Add(cs);
            totalCommandCount++;
            // Name lookups compare exact, case-sensitive text, so callers must pass "Write To
            // Memory" with its spaces and capitals.
            cs = new ComStruct("Write To Memory", "7E");
            CL.Add(cs);
            totalCommandCount++;
            // Code 7F keeps the default reply here. ExpectedResponse builds the reply from the
            // command string instead when the string is long enough.
            cs = new ComStruct("Read from Memory", "7F");
            CL.Add(cs);
            totalCommandCount++;
 

            #endregion Command Structs


            // On the first call this equals CL.Count, since the list was empty on entry.
            return totalCommandCount;
        }


        /// <summary>
        /// AssignCommands fills the shared static list on the first call only. An unknown name
        /// returns "".
        /// </summary>
        public static String CommandString(String commandtext)
        {
            // Ensures the table is filled before searching. The scan returns the first entry whose
            // name matches exactly, so with a duplicated name the earlier entry wins. Example:
            // "SetPower" gives "10".
            int count = Commands.AssignCommands();
            for (int index = 0; index < count; index++)
            {
                Object objarray = CL[index];
                ComStruct cs = objarray as ComStruct;
                if (cs.CommandName == commandtext)
                    return cs.HexCode;
            }

            return "";
        }


        /// <summary>
        /// returns the excpected response reply string if there is one.
        /// </summary>
        /// <param name="commandstring">the command you are looking for the response to.</param>
        /// <returns>the repsonse string you are expecting</returns>
        public static String ExpectedResponse(String commandstring)
        {
            // A code found in no entry, or in an entry built without an explicit reply, yields
            // this default.
            String response = "01FF";
            int count = AssignCommands();
            for (int index = 0; index < count; index++)
            {
                ComStruct cs = CL[index] as ComStruct;
                // Characters 2–3 of a string from CreateCommandString hold the command code, so
                // only the code is compared. The loop does not stop on a match, so the last
                // matching entry sets the reply. Example: "0008" matches GetStatus and gives
                // "0188". A string shorter than four characters makes Substring throw
                // ArgumentOutOfRangeException.
                if (cs.HexCode == commandstring.Substring(2, 2))
                    response = cs.ReplyCode;

                // For a memory read ("7F") longer than 11 characters, the reply is taken from
                // characters 8 and 9 (the words asked for) followed by "FF".
                if (String.Equals(commandstring.Substring(2, 2), "7F", StringComparison.Ordinal) && (commandstring.Length > 11))
                    response = commandstring.Substring(8, 2) + "FF";
            }
            // The 7F test below the table comparison depends only on the input, so it overrides
            // any table reply. Example: "027F00001000" has twelve characters and characters 8–9
            // are "10", giving "10FF". A 7F string of eleven characters or fewer keeps "01FF".
            return response;
        }


        /// <summary>
        /// Returns a hex string of the command passed in
        /// </summary>
        public static String CreateCommandString(int wordcount, String command, String datawords)
        {
            // Builds "0", the word count as one hex digit, the command code and exactly
            // wordcount*4 data characters. Example: wordcount 2, "SetPower", "1F4" pads the data
            // to "1F400000" and gives "02101F400000".
            String Commandstring = "";
            String cstest = "";
            int testwordcount = datawords.Length;

            // Short data is padded with trailing zeros, so the given characters stay at the front
            // of the data field. Data longer than wordcount*4 is cut by the Substring below.
            if (testwordcount < wordcount * 4)
            {
                for (int i = 0; i < wordcount * 4 - testwordcount; i++)
                {
                    datawords += "0";
                }
            }

            // Accepts word counts 0 through 15, the range one hex digit can hold, which keeps the
            // prefix two characters wide. The padding above has already run, but for a negative
            // count it adds nothing.
            if (wordcount < 0 || wordcount > 15)
            {
                //you wouldnt need to see this unless a programmer screwed up their coding
                System.Windows.MessageBox.Show("Commands need less than 15 data words");
                return "";
            }


            cstest = Commands.CommandString(command);
            // An unknown command name also yields "", the same result as an out-of-range count,
            // but without a message box.
            if (cstest != "")
            {
                // ToString("X") gives one uppercase digit for 0–15, e.g. 12 gives "C", so the
                // prefix becomes "0C".
                Commandstring = "0" + wordcount.ToString("X") + cstest + datawords.Substring(0, (wordcount * 4));
                return Commandstring;
            }
            return "";
        }


        /// <summary>
        /// Maps a hex string back to a command name by its characters 2–3, after passing it through
        /// Common.CommonFunctions.FormatHexCode. Returns "" when the formatted text is under four
        /// characters or its code is in no entry.
        /// </summary>
        public String InterpretCode(String commandcodestring)
        {
            String commandname = "";
            String testchars = "";
            testchars = Common.CommonFunctions.FormatHexCode(commandcodestring);
            if (testchars.Length < 4)
                return commandname;

            // Bounded by commandcount, which the constructor set to the table size. The loop stops
            // at the first entry with the same code.
            for (int i = 0; i < commandcount; i++)
            {
                ComStruct cstest = CL[i] as ComStruct;
                if (cstest.HexCode == testchars.Substring(2, 2))
                {
                    commandname = cstest.CommandName;
                    break;
                }
            }
            int numwords = Convert.ToInt32(testchars.Substring(0, 2), 16);

            return commandname;
        }

    }
}
