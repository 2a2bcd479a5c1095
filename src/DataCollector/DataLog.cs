using System;
using System.IO.Ports;
using LaserGUI817;
using LaserGUI817.ControlClasses;
using System.Windows;
using System.Collections;

namespace DataCollector
{
    /// <summary>
    /// Keeps the serial link state for one laser controller and builds the command strings sent to
    /// it; the shared instance comes from DLog.
    /// </summary>
    public class DataLog
    {

        #region Class Fields

        private Communications.PortTalk _portchat;

        private CommandList.Commands _commandlist = new CommandList.Commands();

        /// <summary>
        /// Data Log
        /// Only one data log is allowed at instance
        /// </summary>
        private static DataLog _dlog;

        /// <summary>
        /// Determines the connection state, true if laser is connected
        /// false if laser is not connected
        /// </summary>
        private bool _connectionstatus;

        #endregion

        #region Properties

        /// <summary>
        /// Lazily creates the shared instance with the private constructor, which leaves _portname
        /// empty and does not check the connection.
        /// </summary>
        public static DataLog DLog
        {
            get
            {
                if (_dlog == null)
                {
                    _dlog = new DataLog();
                }
                return _dlog;
            }
        }

        #endregion

        /// <summary>
        /// COMPORT NAME
        /// </summary>
        private string _portname = ""; //PORT NAME

        #region Class Constructor

        /// <summary>
        /// Private by default
        /// Constructor for:
        ///     DataLog
        /// </summary>
        private DataLog()
        {
            // _portname still holds its initializer here, so this branch always runs.
            if (_portname != null)
            {
                _portchat = Communications.PortTalk.Port_Instance;

                _commandlist = new CommandList.Commands();
            }
        }

        /// <summary>
        /// Constructor for:
        ///     DataLog, string
        /// </summary>
        /// <param name="portname">COMPORT</param>
        public DataLog(string portname)
        {
            if (portname != null)
            {
                _portname = portname;// Sets Port Name

                // The connection check is expected to throw InvalidOperationException when no
                // controller answers; any other exception leaves this constructor.
                try
                {
                    _portchat = Communications.PortTalk.Port_Instance;

                    _portchat.PortName = portname;

                    _portchat.IsConnectedToLaserController();

                    _connectionstatus = true;
                }
                catch (InvalidOperationException)
                {
                    // Releases the port so a later attempt can open it again.
                    _portchat.DestroyPort();                   
                    _connectionstatus = false;
                }
            }
        }


        /// <summary>
        /// The argument is not used; this overload only picks the port by scanning every serial
        /// port.
        /// </summary>
        public DataLog(int i)
        {
            i = 0;

            _portchat = Communications.PortTalk.Port_Instance;

            FindAPort();
        }


        private void FindAPort()
        {
           
            // Ports are tried in the order GetPortNames returns them, and the first one that
            // answers wins.
            string[] com_list = System.IO.Ports.SerialPort.GetPortNames();

            foreach (string port in com_list)
            {
                try
                {
                    _portchat.PortName = port;

                    if (_portchat.ConnectionChecker == true)
                    {
                        _connectionstatus = true;

                        return;
                    }
                }
                catch (Exception)
                {
                    // A port that throws is torn down before the next name is tried, so the shared
                    // PortTalk never stays bound to a failed port.
                    _portchat.DestroyPort();
                }
            } 

            // Reached when no port answered, including when the machine has no serial ports at
            // all.
            _connectionstatus = false;

        }
         
        #endregion

        #region public Methods

        /// <summary>
        /// Returns the comport in use as a string
        /// </summary>
        /// <returns></returns>
        public string Port()
        {
            return _portname;
        }

        /// <summary>
        /// Sets comport in use
        /// </summary>
        /// <param name="portname"></param>
        public void SetPort(string portname)
        {
            _portname = portname;
        }

        /// <summary>
        /// adds a status word to the status word array
        /// </summary>
        /// <param name="newstatusword"></param>
        public void AddStatusWord(Common.StatusWord newstatusword)
        {
            // Status words whose statusword() is null are dropped; the list is static, so it is
            // shared by every DataLog.
            if (newstatusword.statusword() != null)
                _StatusDataArray.Add(newstatusword);
        }


        /// <summary>
        /// Returns true if laser is connected
        /// </summary>
        /// <returns>true or false</returns>
        public bool IsConnected()
        {
            return _connectionstatus;
        }

        public bool OkToNavigate
        {
            set
            {
                _portchat.ConnectionOK = value;
            }

            get
            {
                return _portchat.ConnectionOK;
            }
        }


        /// <summary>
        /// Checks if the laser is connected
        /// If connected to a laser, connection checker will return a string
        /// If not connected to a laser, connection checker will throw an exception
        /// and will return a blank string
        /// </summary>
        /// <returns>true or false</returns>
        public bool CheckConnection()
        {
            // Starts as false so a null port name or a failed check both report disconnected.
            _connectionstatus = false;
            if (_portname != null)
            {
                try
                {
                    _connectionstatus = _portchat.ConnectionChecker;

                    // Blocks further sending while the link is down and unblocks it once the check
                    // passes.
                    _Controller.CMD_CTRL.SYS_Functions.BLOCK_SENDING = !_connectionstatus;
                }
                catch (InvalidOperationException)
                {
                    _connectionstatus = false;
                }
            }
            return _connectionstatus;
        }

        /// <summary>
        /// sends the command via communications to the laser
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public string SendCommand(string command)
        {
            if (command == null)
            {
                return "";
            }
            string feedback = "";
            try
            {
                // On InvalidOperationException the link is marked down and an empty string is
                // returned, so callers cannot tell a failure from an empty reply by the return
                // value alone.
                feedback = _portchat.WriteToPort(command);
            }
            catch (InvalidOperationException)
            {
                _connectionstatus = false;
            }
            return feedback;
        }

        public string SendCommand_Type_2(string command)
        {
            if (command == null)
            {
                return "";
            }
            string feedback = "";
            try
            {
                feedback = _portchat.SendCmd(command);
            }
            catch (InvalidOperationException)
            {
                _connectionstatus = false;
            }
            return feedback;
        }


        /// <summary>
        /// interprets the feedback from the laser based upon the command sent
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public string InterpretCommandString(string command)
        {
            string feedback = "";
            feedback = _commandlist.InterpretCode(command);
            return feedback;
        }

        /// <summary>
        /// reads from memory a number of bytes
        /// </summary>
        /// <param name="startmemory"></param>
        /// <param name="shiftindex"></param>
        /// <param name="bytesize"></param>
        /// <param name="wordcount"></param>
        /// <returns></returns>
        public string ReadFromMemory(int startmemory, int shiftindex, int bytesize, int wordcount)
        {
            string feedback = "";
            string memoryaddress = "";
            // Address of the shiftindex-th item; for example start 0x100, shift 3 and size 2 give
            // 0x106, sent as hex "106".
            int memory_address = (startmemory + (shiftindex * bytesize));
            memoryaddress = memory_address.ToString("X");
            // Frame is "02", the read command code, a 4-character address, a 2-character word
            // count, then "00".
            feedback = "02" + CommandList.Commands.CommandString("Read from Memory")
                             + Common.CommonFunctions.SpacedoutString(memoryaddress, 4)
                             + Common.CommonFunctions.SpacedoutString(wordcount.ToString("X"), 2)
                             + "00";
            return SendCommand(feedback);
        }

        public void Read(Common.StoredValue value)
        {
            string _returncmd = ReadFromMemory(Convert.ToInt32(value.location(), 16), 0, value.bytesize(), 1);
            // Drops the first four characters of the reply and stores the rest. A failed read
            // (an empty reply, the link marked down) leaves the value as it was.
            if (_returncmd.Length >= 4)
                value.Set(_returncmd.Substring(4, (_returncmd.Length - 4)));
        }

        /// <summary>
        /// resets the given communications port
        /// </summary>
        /// <param name="comport"></param>
        public void ResetComPort(string comport)
        {
            _portchat.ResetPort(comport);
        }

        /// <summary>
        /// resets the current communications port
        /// </summary>
        public void RefreshConnection()
        {
            _portchat.ResetPort(_portchat.PortName);
        }

        /// <summary>
        /// destroys port
        /// </summary>
        public void Close_Connection()
        {
           

            _portchat.DestroyPort();
        }

        #endregion

        private static ArrayList _StatusDataArray = new ArrayList();
    }
}
