/*
 * Runs a serial command pipeline on three endless background loops that share five static string
 * queues under one lock. Callers queue commands with AddQue. The dispatcher sends resends first,
 * then set commands, then get commands, and passes each command and its reply to the responder.
 * The responder checks the checksum and the echoed id, requeues failures, reports driver status
 * codes and hands accepted replies to the updater, which routes them by struct id to _Controller
 * update methods. PORT_CTRL must be read before AddQue, since the constructor creates the queues,
 * and DATA_LOG must be set before anything is dispatched.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using LaserGUI817.ControlClasses;


namespace LaserGUI817.ControlClasses
{
    public class Port_Controller
    {

        /// <summary>
        /// Each queued command starts with an 8-character header. Character 0 is a send counter and
        /// character 1 a type: 2 or 5 mean set, and 3 or 7 send replies to the updater. Characters
        /// 2-3 are a struct id, with "13" meaning raw data, and characters 4-7 travel with that id
        /// to the updater. Only the text from character 8 onward goes to the driver, and its
        /// characters 10-11 hold the id the driver echoes.
        /// </summary>
        const short bytes_padded = 8;
        /// <summary>
        /// _Controller instance whose sending flag, status strings and update methods all three
        /// loops read and write.
        /// </summary>
        _Controller gui_face;

        #region Singleton and properity
        private static Port_Controller prt_ctrl; //the sognleton
        private DataCollector.DataLog serial_comm;
        /// <summary>
        /// Serial link used by DispatchCmd through SendCommand_Type_2; it has to be assigned before
        /// the first command reaches the dispatcher.
        /// </summary>
        public DataCollector.DataLog DATA_LOG { get { return (serial_comm); } set { serial_comm = value; } }

        private Port_Controller()
        {
            // The queues are static but created only here, so AddQue and ClearQues work only after
            // the singleton has been built.
            getQ = new Queue<string>();// pdate the Queues
            setQ = new Queue<string>();
            resendQ = new Queue<string>();
            responseQ = new Queue<string>();
            updateQ = new Queue<string>();


            // Each loop runs forever in its own task and starts as soon as the singleton is built,
            // polling its queues and sleeping while they are empty.
            dispatcher = new Task(() => DispatchCmd());
            responder = new Task(() => check_responseQ());
            upDater = new Task(() => UpdateStructs());

            dispatcher.Start();//Start dispatcher task
            responder.Start();//Start responder task
            upDater.Start();//Start upDater task

            gui_face = _Controller.CMD_CTRL;

        }

        public static Port_Controller PORT_CTRL
        {
            get
            {
                // The first read builds the instance, and with it the queues and the three loops;
                // later reads return that same instance.
                if (prt_ctrl == null)
                    prt_ctrl = new Port_Controller();
                return prt_ctrl;
            }
           
        }
        #endregion
        #region Receive New Command Service
        public static void AddQue(string cmd)
        {
            lock (queueLock)
            {
                // Only type 2 or 5 commands go to setQ, which the dispatcher drains before getQ;
                // every other type waits behind them in getQ.
                if (cmd.Substring(1, 1) == "2" || 
				    cmd.Substring(1, 1) == "5")
                    setQ.Enqueue(cmd);
                else
                    getQ.Enqueue(cmd);
            }

        }
        #endregion

        #region Queues

        private static Queue<string> getQ; // Glabal  GET Queue
        private static Queue<string> setQ;// Global SET Queue
        /// <summary>
        /// Receives commands to retransmit after a missing or short reply, a bad checksum, a wrong
        /// echoed id, a driver checksum error or a busy driver; it is served before setQ and getQ.
        /// </summary>
        private static Queue<string> resendQ; // Global SET Queue
        /// <summary>
        /// Holds "command,reply" pairs, with the full header still on the command, for
        /// check_responseQ to verify.
        /// </summary>
        private static Queue<string> responseQ; // queue to wait for driver respons
        /// <summary>
        /// Holds command characters 2-7 followed by the reply; UpdateStructs routes on the first
        /// two characters.
        /// </summary>
        private static Queue<string> updateQ;
        private static readonly object queueLock = new object(); // guards the shared queues

        /// <summary>
        /// responseQ is not cleared, so replies already received are still checked and may queue
        /// resends or updates afterwards.
        /// </summary>
        public void ClearQues() // Clear all queues
        {
            lock (queueLock)
            {
                resendQ.Clear();
                setQ.Clear();
                getQ.Clear();
                updateQ.Clear();
            }
        }

        #endregion
        #region Task 1 (Dispatcher)
        //brief: Takes commands from queues and send them over COM port and Posts 
        // send a command from resendQ if present if not then SetQ or lestly the getQ
        // and then it checks the sending state in _Controller before sending.
        //********************************************
        private Task dispatcher;// task to dispactch commands to 
        private void DispatchCmd()
        {
            while (true)
            {
                string command;

				if (getQ.Count == 0 && setQ.Count == 0 && resendQ.Count == 0) // wait if there are no commands to send
                {
                    Thread.Sleep(20);
                    continue;
                }

				// While BLOCK_SENDING is set nothing is dispatched, unless the driver is flagged
				// Old_Driver, in which case the block is ignored.
				if (gui_face.SYS_Functions.BLOCK_SENDING == true && (gui_face.SYS_INFO_Funtions.SYS_Info_Data.Old_Driver == false))
                {
                    Thread.Sleep(20);
                    continue;
                }
				
                // Reaching this point means sending was not blocked or the driver is old, so
                // clearing the flag here drops any block in the old-driver case.
                gui_face.SYS_Functions.BLOCK_SENDING = false;
                lock (queueLock)
                {
                    // Priority is resendQ, then setQ, then getQ, so retries go out before new
                    // work.
                    if (resendQ.Count != 0)
                        command = resendQ.Dequeue();
                    else if (setQ.Count != 0)
                        command = setQ.Dequeue();
                    else if (getQ.Count != 0)
                        command = getQ.Dequeue(); // retreaves the next command 
                    else
                        command = null;
                }

                Thread.Sleep(10); // 10 ms delay
                if (command != null && command != string.Empty)
                {
                    // The raised counter is stored back in command, so it travels through resendQ
                    // and responseQ and each retry counts toward the limit.
                    command = updateSendCounter(command);
                    // A command over the limit is neither sent nor requeued; it is dropped and
                    // further sending is blocked.
                    if (Check_Send_Count(command))
                        gui_face.SYS_Functions.BLOCK_SENDING = true;
                    else
                    {
                        string reply = string.Empty;
                        try
                        {
                            // Only the text after the 8-character header is sent; the header stays
                            // in command so the reply can be matched and routed.
                            reply = serial_comm.SendCommand_Type_2(command.Substring(bytes_padded)); // send command and await feedback

                            Thread.Sleep(20);
                        }
                        catch (TimeoutException) // the send ecached a TIMEOUT exception
                        {
                            // On timeout the dispatcher blocks, waits 2 s, marks the link FAILED
                            // and unblocks again; the command is not put back on any queue.
                            gui_face.SYS_Functions.BLOCK_SENDING = true; // Alert THe controller that there is an error

                            Thread.Sleep(2000);
                            gui_face.SYS_Functions.SYS_DATA.Connection_String_Status = "FAILED";
                            gui_face.SYS_Functions.BLOCK_SENDING = false; // allow sending again
                            continue; // Get the next data
                        }
                        catch (System.IO.IOException) // the send caught an IO exception
                        {
                            // An IO error leaves BLOCK_SENDING set, so dispatch stays paused until
                            // the flag is cleared or the driver is flagged old; the command is not
                            // requeued.
                            gui_face.SYS_Functions.BLOCK_SENDING = true; // Alert THe controller that there is an error
                            gui_face.SYS_Functions.SYS_DATA.Connection_String_Status = "FAILED";
                            continue; // Get the next DAata
                        }
                        // A null reply, or one shorter than 12 characters, counts as lost and the
                        // command is resent with its raised counter.
                        if (reply != null && reply.Length >= 12)
                        {
                            // Struct id 13 replies skip the checksum and id checks and go straight
                            // to UpdateRawCmd.
                            if (command.Substring(2, 2) == "13") // raw data should not be check sumd
                            {
                                gui_face.UpdateRawCmd(reply);
                            }
                            else
                            {
                                lock (queueLock) responseQ.Enqueue(command + "," + reply); // Queue for the check respons thread
                            }
                            reply = null; // RESET THE SENT DATA

                        }
                        else
                            lock (queueLock) resendQ.Enqueue(command); // resend the Command
                        Thread.Sleep(10);// wait 10 ms
                    }
	


                }
            }
        }
        #endregion

        #region Task 2 (Responder)
        //breif: Chacks End Patterns and Check sums, requeues the command on failure
        //******************************************
        private Task responder;
        private void check_responseQ()
        {
            while (true)
            {
                if (responseQ.Count == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }

                string cmd_set;
                lock (queueLock) cmd_set = responseQ.Dequeue();
                // Index 0 is the full command with its header and index 1 is the driver reply.
                string[] cmd_pair = cmd_set.Split(','); // sepearte the commands
                // The last 4 characters of the reply are its checksum; the rest is recomputed with
                // Com_Utility.CalculateCheckSum and compared ignoring case.
                string chk_sum = Com_Utility.CalculateCheckSum(cmd_pair[1].Substring(0, cmd_pair[1].Length - 4));
                if (string.Compare(chk_sum, cmd_pair[1].Substring(cmd_pair[1].Length - 4), true) != 0)
                {
                    // resend command on failed check sum
                    lock (queueLock) resendQ.Enqueue(cmd_pair[0]); // retransmit the command
                    continue;


                }
                else if (string.Compare(cmd_pair[1].Substring(0, 4), "01FF", true) == 0 && string.Compare(cmd_pair[1].Substring(4, 2), cmd_pair[0].Substring(10, 2), true) == 0) // check if it is a confirm command
                {
                    // A confirm reply starts with 01FF and echoes command characters 10-11 in its
                    // characters 4-5; its characters 6-7 carry the status code switched on below.
                    string command_error = cmd_pair[1].Substring(6, 2);
                    // The status alternates between OK and GOOD on each accepted reply, so every
                    // success changes the value.
                    gui_face.SYS_Functions.SYS_DATA.Connection_String_Status = (string.Compare(gui_face.SYS_Functions.SYS_DATA.Connection_String_Status, "GOOD") == 0) ? "OK" : "GOOD";
                    switch (command_error) // STandard Responses
                    {
                        case "00": // No Error
                            {

                                gui_face.cmd_feedback.Reply_Information = "Command confirm: " + cmd_pair[0].Substring(bytes_padded);

                                // Characters 8-11 being 0442 is the case taken to mean a
                                // temperature board is present.
                                if (string.Compare(cmd_pair[0].Substring(8, 4), "0442") == 0) // P Initialize  = Temeprature Board Connected
                                    gui_face.TEMP_Functions.Temp_Data.Has_Temperature_Board = true;
                                // SaveProgress counts confirmed commands but stops at 129.
                                if (gui_face.MemFunctions.ProgressData.SaveProgress < 129)
                                {
                                    gui_face.MemFunctions.ProgressData.SaveProgress += 1;
                                }
                                break;
                            }
                        case "01": //  Check Sum Error
                            {
                                // The driver reported a checksum error, so the command is sent
                                // again and its counter keeps rising.
                                lock (queueLock) resendQ.Enqueue(cmd_pair[0]); // retransmit the command
                                break;
                            }
                        case "02": // Maximum number of words in a partial write attep tempted
                            {

                                gui_face.cmd_feedback.Reply_Information = "Max number of words exceeded: " + cmd_pair[0].Substring(bytes_padded);
                                break;
                            }
                        case "03": // Partial Read Invalid
                            {
                                // A set command gets a length error message; any other type still
                                // passes the reply to the updater.
                                if (cmd_pair[0].Substring(1, 1) == "2" ||
									cmd_pair[0].Substring(1, 1) == "5")
                                {
                                    gui_face.cmd_feedback.Reply_Information = "Invalid Length: " + cmd_pair[0].Substring(bytes_padded);
                                    break;
                                }
                                else
                                {
                                    lock (queueLock) updateQ.Enqueue(cmd_pair[0].Substring(2, 6) + cmd_pair[1]);
                                    break;
                                }
                            }
                        case "04": // Invaled Command
                            {
                                // For the wire command 00430043 this also clears both the
                                // timing-board and temperature-board flags in one chained
                                // assignment.
                                gui_face.cmd_feedback.Reply_Information = "Invalid command: " + cmd_pair[0].Substring(bytes_padded);

                                // this used to disable the FPGA board for use on old diver
                                if (string.Compare(cmd_pair[0].Substring(bytes_padded), "00430043") == 0) // FPGA Command 
                                    gui_face.BURST_Funtions.Burst_Data.RGH_Has_Timing_Board = gui_face.TEMP_Functions.Temp_Data.Has_Temperature_Board = false;
                                break;
                            }
                        case "05": // Invaled Data
                            {
                                gui_face.cmd_feedback.Reply_Information = "Invalid data value[Out of range]: " + cmd_pair[0].Substring(bytes_padded);
                               
                                break;
                            }
                        case "06": //Driver Busy
                            {
                                // A busy driver leads to a retry, and the message is shown as
                                // well.
                                lock (queueLock) resendQ.Enqueue(cmd_pair[0]); // retransmit the command
                                gui_face.cmd_feedback.Reply_Information = "Motor driver is busy: " + cmd_pair[0].Substring(bytes_padded);
                                break;
                            }
                        case "07": // Drive powered on
                            {
                                // Codes 07 and 08 only set the power switch state; no message is
                                // written.
                                gui_face.SYS_Functions.SYS_DATA.PWR_SW_ON = true;
                                break;
                            }
                        case "08": // Drive powered off
                            {
                                gui_face.SYS_Functions.SYS_DATA.PWR_SW_ON = false;
                                break;
                            }
                        default:
                            { 
                                // Unlisted codes pass to the updater for type 3 or 7 commands and
                                // are ignored for every other type.
                                if (cmd_pair[0].Substring(1, 1) == "3" ||
									cmd_pair[0].Substring(1, 1) == "7") // command added to update queue
                                    lock (queueLock) updateQ.Enqueue(cmd_pair[0].Substring(2, 6) + cmd_pair[1]);
                              
                                break;
                            }
                    }

                }
                else // valid feedback
                {
                    // add a check for the return comment
                    // must be the same as the sent command id
                    if (Com_Utility.HexToInt(cmd_pair[0].Substring(10, 2)) + 128 != Com_Utility.HexToInt(cmd_pair[1].Substring(2, 2)))
                        lock (queueLock) resendQ.Enqueue(cmd_pair[0]); // retransmit the command
                    else
                    {
                        // Reaching here means reply characters 2-3 equal the sent id plus 128,
                        // read through HexToInt: a sent id read as 66 needs a reply id of 194, and
                        // any other value resends the command.
                        lock (queueLock) updateQ.Enqueue(cmd_pair[0].Substring(2, 6) + cmd_pair[1]);
                        gui_face.SYS_Functions.SYS_DATA.Connection_String_Status = (string.Compare(gui_face.SYS_Functions.SYS_DATA.Connection_String_Status, "GOOD") == 0) ? "OK" : "GOOD";

                    }
                }

                Thread.Sleep(10);
            }


        }
        #endregion

        #region Task 3 (UpDater)
        //breif
        //gets commands from Update queue and calls the corrisponding update sturct in _Controller
        //****************************************************
        private Task upDater;
        private void UpdateStructs()
        {
            while (true)
            {
                if (updateQ.Count == 0)
                {
                    Thread.Sleep(50);
                    continue;
                }

                string updater;
                // Count is checked again under the lock, so an entry taken by ClearQues in between
                // gives null and the loop restarts.
                lock (queueLock) updater = updateQ.Count != 0 ? updateQ.Dequeue() : null;
                if (updater == null) continue;
                // The first two characters are the struct id from command characters 2-3; the
                // rest, command characters 4-7 followed by the reply, goes to the matching method,
                // so an entry starting 09 reaches UpdateTemp.
                switch (updater.Substring(0, 2))
                {
                    case "00":
                        gui_face.UpdateAlarm(updater.Substring(2));
                        break;
                    case "01":
                        gui_face.UpdateBurst(updater.Substring(2));
                        break;
                    case "02":
                        gui_face.UpdateD1(updater.Substring(2));
                        break;
                    case "03":
                        gui_face.UpdateD2(updater.Substring(2));
                        break;
                    case "10":
                        gui_face.Update_MTR_CTRL(updater.Substring(2));
                        break;
                    case "04":
                        gui_face.UpdatePC(updater.Substring(2));
                        break;
                    case "08":
                        gui_face.UpdatePE(updater.Substring(2));
                        break;
                    case "05":
                        gui_face.UpdatePIV(updater.Substring(2));
                        break;
                    case "06":
                        gui_face.UpdatePower(updater.Substring(2));
                        break;
                    case "14":
                        gui_face.UpdatePowerMonitor(updater.Substring(2));
                        break;
                    case "07":
                        gui_face.UpdatePulse(updater.Substring(2));
                        break;
                    case "11":
                        gui_face.Update_SysCtrl(updater.Substring(2));
                        break;
                    case "12":
                        gui_face.Update_Sys_Info(updater.Substring(2));
                        break;
                    case "09":
                        gui_face.UpdateTemp(updater.Substring(2));
                        break;
                    case "15":
                        gui_face.UpdateMemControl(updater.Substring(2));
                        break;
                    case "16":
                        gui_face.Update_RHGCtrl(updater.Substring(2));
                        break;
                    default:
                        // Unknown ids are reported with the whole entry, id included, and are
                        // otherwise dropped.
                        gui_face.cmd_feedback.Reply_Information = "Command ID UNKNOWN: " + updater;
                        break;
                }
                Thread.Sleep(10);
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Reads character 0 as a number and writes back that value plus one, so a command starting
        /// "2" comes back starting "3" with the rest unchanged.
        /// </summary>
        private string updateSendCounter(string data)

        {
            short counter = short.Parse(data.Substring(0, 1));
            counter++;
            return (counter + data.Substring(1));

        }
        /// <summary>
        /// Values up to 3 pass. A command entering at 0 is sent at counts 1, 2 and 3 and refused at
        /// 4; the failure then goes to the raw-data view for struct id 13, otherwise to
        /// cmd_feedback, and the link is marked FAILED.
        /// </summary>
        private bool Check_Send_Count(string data)
        {
            bool failed = false;
            short counter_val = short.Parse(data.Substring(0, 1));
            if (counter_val > 3)
            {
                if (data.Substring(2, 2) == "13") // raw data should not be check sumd
                {
                    gui_face.UpdateRawCmd("Command failed to send after 3 attempts: " + data.Substring(bytes_padded));
                }
                else
                    gui_face.cmd_feedback.Reply_Information = "Command failed: " + data.Substring(bytes_padded);
                failed = true;
                gui_face.SYS_Functions.SYS_DATA.Connection_String_Status = "FAILED";
            }
            return failed;
        }
        #endregion
    }
}
