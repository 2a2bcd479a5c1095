/*
 * One shared instance owns a single SerialPort and exchanges carriage-return terminated hex
 * commands with a controller at 19200 baud, 8 data bits, no parity, one stop bit and 2-second read
 * and write timeouts. Assigning PortName, directly or through ResetPort, stores a new name and
 * applies the settings through SetComPortSettings, while assigning the current name instead cycles
 * or retries opening the existing port. ConnectionChecker sends a fixed probe and records the
 * outcome in ConnectionOK, and IsConnectedToLaserController configures the port and tries that
 * probe twice before throwing. SendCmd writes a raw command and returns one reply line, while
 * WriteToPort validates the command, appends a checksum, reads a short reply and then closes the
 * port. The probe and both send methods hold a private lock around their port traffic, and most
 * failures are reported to the user through message boxes.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace Communications
{
    public sealed class PortTalk
    {
        #region DeclareVariable

        /// <summary>
        /// Created on the first read of Port_Instance; the constructor is private, so that property
        /// is the only way to obtain the object.
        /// </summary>
        private static PortTalk _instance;
        /// <summary>
        /// Last name stored by the PortName setter; while it is null SetComPortSettings throws
        /// InvalidOperationException.
        /// </summary>
        private string _portName;

        public string PortName
        {
            get { return _portName; }
            set
            {
                // Every assignment blocks the calling thread for 1.5 s before anything else
                // happens.
                Thread.Sleep(1500);
                // String.Compare returns 0 for equal strings and also for two nulls; a matching
                // name with an existing port takes the reopen path, while any other name, or a
                // null port, stores the name and reconfigures.
                if (String.Compare(_portName, value) == 0 && _serialPort != null)
                {
                    if (_serialPort.IsOpen)
                    {
                        // An already open port is cycled: closed, held closed for 1.5 s, then
                        // opened again with its existing settings.
                        _serialPort.Close();
                        
                        Thread.Sleep(1500);
                        
                        try
                        {
                            _serialPort.Open();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message, "Failed to open",
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                            MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                        // port is probably not even opened once > Either for first time or plug&play
                    {
                        // Up to five open attempts, each preceded by a 1.5 s wait; a failure shows
                        // a message box and retries, a success leaves the loop, so the worst case
                        // is 7.5 s plus five dialogs.
                        for (int i = 0; ((i < 5) && (_serialPort.IsOpen == false)); i++)
                        {
                            Thread.Sleep(1500);
                            try
                            {
                                _serialPort.Open();
                                Thread.Sleep(50);
                            }
                            catch (Exception exception)
                            {
                                MessageBox.Show(exception.Message, "Failed to open",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                                MessageBoxDefaultButton.Button1);
                                continue;
                            }
                            break;
                        }

                        if (_serialPort.IsOpen == false)
                        {
                            // After five failed attempts the port object is disposed and the
                            // setter returns without changing _portName.
                            _serialPort.Dispose();
                            return;
                        }
                    }
                }
                else
                {
                    // The name must be stored first because SetComPortSettings reads _portName
                    // rather than taking a parameter.
                    _portName = value;
                    SetComPortSettings();
                }
            }
        }

        /// <summary>
        /// Starts with default settings; SetComPortSettings sets this to null after an unexpected
        /// failure and creates a fresh SerialPort on its next call.
        /// </summary>
        private SerialPort _serialPort = new SerialPort();

        /// <summary>
        /// Held across each discard, write and read sequence so that a reply is not consumed by
        /// another sender's read.
        /// </summary>
        private readonly object _lock = new object();

        #endregion //DeclareVariable

        private PortTalk()
        {
        }

        public static PortTalk Port_Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PortTalk();
                return _instance;
            }
        }

        // Check the port is open
        public bool IsPortOpen(SerialPort port)
        {
            // Returns false for a null port; exceptions caught from IsOpen are shown to the user
            // and also give false.
            bool isOpen = false;
            if (port == null)
                return isOpen;
            try
            {
                isOpen = port.IsOpen;
            }
            catch (ArgumentNullException exception)
            {
                MessageBox.Show(exception.Message, "ArgumentNullException",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
            }
            catch (ArgumentException exception)
            {
                MessageBox.Show(exception.Message, "ArgumentException",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
            }

            return isOpen;
        }

        // Sums the command bytes and returns the check sum as four hex digits
        private string CheckSum(string CommandString)
        {
            // Parses the string two characters at a time as hex bytes and adds them up, for
            // example "00080008" gives 0x00 + 0x08 + 0x00 + 0x08 = 16, returned as "0010". An odd
            // length makes Substring throw, so callers pass only strings already accepted by
            // IsValid. The largest accepted input, 30 bytes of 0xFF, sums to 7650 (0x1DE2), so the
            // result always fits the four digits.
            int intLen = CommandString.Length;
            int i;
            int RxChkSum = 0x0000;
            for (i = 0; i < intLen; i += 2)
            {
                RxChkSum += Convert.ToInt32(CommandString.Substring(i, 2), 16);
            }

            return RxChkSum.ToString("X4");
        }

        // Validate the command string before transmit
        private bool IsValid(string CommandString)
        {
            int i;
            int Len = CommandString.Length;
            // Accepts only lengths from 4 to 60 in steps of 4 that consist entirely of hex digits:
            // "0008" passes, while "008", "000G" and a 64-character string are all rejected.
            if (Len >= 4)
            {
                if ((Len % 4) == 0)
                {
                    if (Len > 60)
                    {
                        return false;
                    }
                    for (i = 0; i < Len; i++)
                    {
                        if (!Uri.IsHexDigit(CommandString[i]))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /*
          * Sets COM port settings as desired by the controller
          */
        private void SetComPortSettings()
        {
            // IsConnectedToLaserController catches this exception and rethrows it with its own
            // method name appended.
            if (_portName == null)
            {
                var exception = new InvalidOperationException("No communication port specified!");
                throw exception;
            }

            if (_serialPort == null)
            {
                _serialPort = new SerialPort();
            }

            try
            {
                // SerialPort refuses a PortName change while the port is open, so it is closed
                // first, and only when the name actually differs.
                if (_serialPort.IsOpen && _serialPort.PortName != _portName)
                {
                    _serialPort.Close();
                }
                _serialPort.PortName = _portName;
                _serialPort.BaudRate = 19200;
                _serialPort.Parity = Parity.None;
                _serialPort.DataBits = 8;
                _serialPort.StopBits = StopBits.One;
                _serialPort.ReadTimeout = 2000;
                _serialPort.WriteTimeout = 2000;
                // Opened only when closed, so repeated calls with the same name keep the existing
                // connection and just rewrite the settings.
                if (!_serialPort.IsOpen)
                {
                    _serialPort.Open();
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                new InvalidOperationException("Access is denied to the " + _portName + " port! " + uae.Message);
            }
            catch (InvalidOperationException invalidOpps)
            {
                new InvalidOperationException("The selected " + _portName + " is already in use! " + invalidOpps.Message);
            }
            catch (Exception exception)
            {
                // After an unexpected error the port is dropped to null, so the next call starts
                // over with a new SerialPort.
                MessageBox.Show(exception.Message, "Failed to open", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1);
                _serialPort = null;
            }
        }

        /*
         * This method sends a cmd to the controller usually prior to any cmd
         * testing for the existence of a connection. Keep it short for fast 
         * disconnecting
         */
        public bool ConnectionChecker
        {
            get
            {
                // The probe waits 200 ms before touching the port.
                Thread.Sleep(200);
                if (IsPortOpen(_serialPort))
                {
                    lock (_lock)
                    {
                        // Stale input is discarded so that bytes counted after the probe can only
                        // have arrived after it was written.
                        _serialPort.DiscardInBuffer();
                        _serialPort.Write("00080008" + "\r");
                        Thread.Sleep(100);
                        // Any byte that arrives within 100 ms counts as a reply; its content is
                        // not examined.
                        if (_serialPort.BytesToRead > 0)
                        {
                            _serialPort.DiscardInBuffer();
                            _serialPort.DiscardOutBuffer();
                            ConnectionOK = true;
                            return true;
                        }
                        // With no reply the port is closed while still locked, and the method
                        // falls through to record a failure.
                        _serialPort.Close();
                    }
                }
                else
                {
                    try
                    {
                        // When the port is closed, it is reopened and the property calls itself;
                        // that inner call finds the port open and runs the probe, and an open
                        // failure is caught below and also ends in false.
                        _serialPort.Close();
                        Thread.Sleep(50);
                        _serialPort.Open();
                        // Once the port is open again, the probe branch checks for a reply.
                        ConnectionOK = _serialPort.IsOpen && ConnectionChecker;
                        return ConnectionOK;
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message, "Failed to open", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                        MessageBoxDefaultButton.Button1);
                    }
                }
                ConnectionOK = false;
                return false;
            }
        }

        /// <summary>
        /// Last connection state, written by ConnectionChecker and SendCmd; WriteToPort updates it
        /// only indirectly through the probe.
        /// </summary>
        public bool ConnectionOK { get; set; }

        public void IsConnectedToLaserController()
        {
            bool isConfigured = false;
            try
            {
                // An InvalidOperationException, such as the one thrown when no port name is set,
                // is rethrown with this method's name appended.
                SetComPortSettings();
                isConfigured = true;
            }
            catch (InvalidOperationException invalidExp)
            {
                throw new InvalidOperationException(invalidExp.Message + " in IsConnectedToLaserController");
            }
            if (isConfigured)
            {
                // Two probes one second apart; a failed probe closes the port and the second
                // probe's reopen branch opens it again before probing, and a second failure
                // throws.
                if (ConnectionChecker == false)
                {
                    Thread.Sleep(1000);
                    if (ConnectionChecker == false)
                    {
                        throw new InvalidOperationException("Communication error! No response from Controller");
                    }
                }
            }
            else
            {
                throw new InvalidOperationException("Communication Error! Check connection or choose different COM Port");
            }
        }

        /*
         * This method is called when a new port is selected by the user, either from the 
         * tool bar or the Modify config menu
         */

        public void ResetPort(string port)
        {
            // Goes through the PortName setter, so choosing the current name cycles or retries the
            // port and choosing another name reconfigures it.
            PortName = port;
        }


        /// <summary>
        /// Clears communication port when the application closes
        /// </summary>
        public void DestroyPort()
        {
            // Returns when a failed configuration has already dropped the port to null; the
            // finally block disposes the port even when Close throws.
            if (_serialPort == null) return;
            try
            {
                _serialPort.Close();
            }
            catch (InvalidOperationException)
            {
                throw;
            }
            finally
            {
                _serialPort.Dispose();
            }
        }


        /// <summary>
        /// Method to send cmds to the controller apart from mini registry reading,
        /// writing and basic check. 
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public string SendCmd(string command)
        {
            string rxString;
            if (_serialPort != null)
            {
                if (IsPortOpen(_serialPort))
                {
                    lock (_lock)
                    {
                        // Clears old input so that ReadTo returns the reply to this command rather
                        // than leftover data.
                        _serialPort.DiscardInBuffer();
                        _serialPort.Write(command);
                        _serialPort.Write("\r");
                        try
                        {
                            if (_serialPort != null)
                            {
                                Thread.Sleep(5);
                                // Blocks until a carriage return arrives or the 2000 ms
                                // ReadTimeout expires; the returned text excludes the carriage
                                // return.
                                rxString = _serialPort.ReadTo("\r");
                                _serialPort.DiscardInBuffer();
                                _serialPort.DiscardOutBuffer();
                                ConnectionOK = true;
                                return rxString;
                            }
                            MessageBox.Show("Serial port is not open for transmission\nCmd:" + command, "Error",
                                            MessageBoxButtons
                                                .OK,
                                            MessageBoxIcon
                                                .Hand,
                                            MessageBoxDefaultButton
                                                .Button1);
                            Application.Exit();
                            return null;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            MessageBox.Show("Access is denied to the selected COM port", "Error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            _serialPort.DiscardOutBuffer();
                            _serialPort.DiscardInBuffer();
                            ConnectionOK = false;
                            return null;
                        }
                        catch (InvalidOperationException)
                        {
                            MessageBox.Show("The selected COM port is already open", "Error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            _serialPort.DiscardOutBuffer();
                            _serialPort.DiscardInBuffer();
                            ConnectionOK = false;
                            return null;
                        }
                        catch (TimeoutException)
                        {
                            // After a timeout or I/O error, both buffers are cleared and the
                            // connection is marked bad before the exception is passed on to the
                            // caller.
                            _serialPort.DiscardInBuffer();
                            _serialPort.DiscardOutBuffer();
                            ConnectionOK = false;
                            throw;
                        }
                        catch (System.IO.IOException)
                        {
                            _serialPort.DiscardInBuffer();
                            _serialPort.DiscardOutBuffer();
                            ConnectionOK = false;
                            throw;
                        }
                    }
                }
                else
                {
                    // A port that exists but is closed ends the application through
                    // Application.Exit, yet the caller still receives null.
                    MessageBox.Show("Serial port is not open for transmission\nCMD:" + command, "Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon
                                        .Hand,
                                    MessageBoxDefaultButton
                                        .Button1);
                    Application.Exit();
                    return null;
                }
            }
            // A port dropped to null gives null with no message and marks the connection bad.
            ConnectionOK = false;
            return null;
        }


        /// <summary>
        /// Used to handle the cmds written in the main process. Cmds corresponding
        /// to mini register info are written through this method 
        /// </summary>
        /// <param name="CommandString"></param>
        /// <returns></returns>
        public string WriteToPort(string CommandString)
        {
            // Invalid input is reported through the returned text rather than by throwing, so
            // callers must compare against "Invalid command".
            if (!IsValid(CommandString))
            {
                return "Invalid command";
            }
            bool connectionInService = true;
            try
            {
                // The probe runs first, then the settings are applied again so that the port is
                // open before writing; either failure surfaces as an InvalidOperationException
                // with a suffix.
                IsConnectedToLaserController();
                SetComPortSettings();
            }
            catch (InvalidOperationException invalidOptns)
            {
                connectionInService = false;
                if (!connectionInService)
                {
                    throw new InvalidOperationException(invalidOptns.Message + "Not connected to controller");
                }
            }
            if (connectionInService)
            {
                string output = "";
                lock (_lock)
                {
                    _serialPort.DiscardInBuffer();
                    // The frame is the command, its checksum and a carriage return, so "0008" is
                    // sent as "00080008\r".
                    _serialPort.Write(CommandString + CheckSum(CommandString) + "\r");
                    // Sixty slots, matching the 60-character limit in IsValid; each Read is capped
                    // at the space left.
                    var rxString = new char[60];

                    int num = 0;
                    try
                    {
                        // Polls up to five times, 100 ms apart, until at least 8 characters have
                        // arrived in total. Each Read appends after the characters already
                        // received.
                        for (int i = 0; ((num < 8) && (i < 5)); i++)
                        {
                            Thread.Sleep(100);
                            num += _serialPort.Read(rxString, num, 60 - num);
                        }
                    }
                    catch (TimeoutException)
                    {
                        // A timeout returns an empty string and leaves the port open.
                        MessageBox.Show("Could not write to " + _portName + " port. Timed Out!!");
                        return "";
                    }
                    // Drops the last five characters of what was received, for example
                    // num 12 keeps the first 7 characters. A read shorter than 5 characters makes
                    // Remove throw ArgumentOutOfRangeException.
                    output = new string(rxString).Remove(num - 5);
                    _serialPort.DiscardInBuffer();
                    // The port is closed after every exchange, so the next WriteToPort reopens it
                    // through IsConnectedToLaserController and SetComPortSettings.
                    _serialPort.Close();
                }

                return output;
            }
            return "";
        }
    }
}
