/*
 * Drives a timing board through Com_Utility: set methods send one write request at once, while get
 * methods queue a request kind, clear its read flag and start an 800 ms DispatcherTimer. Each tick
 * pops the newest pending kind and, while its flag is still false, pushes it back and runs a Task
 * that writes the query, sleeps 500 ms and issues a read. Update takes a response string, matches
 * its code against the get codes with bit 0x80 set, stores the parsed value in burst_data and sets
 * the flag, which lets a later tick drop that kind. CommandFeedBack is a separate single instance
 * holding a reply string with change notification.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Threading.Tasks;
using LaserGUI817.DataModels;

namespace LaserGUI817.ControlClasses
{
    public class CommandFeedBack : System.ComponentModel.INotifyPropertyChanged
    {
        private static CommandFeedBack cmdfeedback;
        /// <summary>
        /// Setting raises PropertyChanged with this property's name, so subscribers see the new
        /// reply text.
        /// </summary>
        public string Reply_Information
        {
            get
            {
                return this.response;
            }
            set
            {
                this.response = value;
                this.NotifyPropertyChanged("Reply_Information");
            }
        }
        private string response = string.Empty;

        private CommandFeedBack()
        { }

        /// <summary>
        /// Created on first read and the same instance returned afterwards.
        /// </summary>
        public static CommandFeedBack FEEDBACK
        {
            get
            {
                if (cmdfeedback == null)
                {
                    cmdfeedback = new CommandFeedBack();
                }
                return cmdfeedback;
            }
        }

        private void NotifyPropertyChanged(String name)
        {
            // Copies the handler first so the null check and the call use the same delegate.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }

    public class RGHControl
    {
        /// <summary>
        /// Every request starts with ID plus WriteToBoard or ReadFromBoard; writes then carry "12"
        /// for a setting or "10" for a query, a command code and twelve payload hex digits.
        /// </summary>
        private const string ID = "16";
        private const string WriteToBoard = "42";
        private const string ReadFromBoard = "43";

        private const string RGH_Timing_Board_ID = "1";

        /// <summary>
        /// Each get code comes back in the response's code byte with bit 0x80 set, which is what
        /// Update matches on.
        /// </summary>
        private const string change_state = "31";
        private const string read_state = "32";
        private const string set_no_pulses = "33";
        private const string get_no_pulses = "34";
        private const string set_pulse_interval = "35";
        private const string get_pulse_interval = "36";
        private const string set_delay_betw_grps = "37";
        private const string get_delay_betw_grps = "38";
        /// <summary>
        /// Pause between a query's write and its read, spent inside the background Task.
        /// </summary>
        private const int thread_sleep_time = 500;

        private static RGHControl rgh_control;
        public BurstControl_Data BurstData
        {
            get
            {
                return burst_data;
            }
        }
        /// <summary>
        /// Update writes parsed results here and BurstData exposes it; it is taken from
        /// BurstControl.BURSTCTRL when the instance is built.
        /// </summary>
        private BurstControl_Data burst_data = BurstControl.BURSTCTRL.Burst_Data;
        private bool status;
        private string no_pulse_grpA;
        private string no_pulse_grpB;
        private string pulse_interval;
        private string group_delays;
        /// <summary>
        /// A Stack, so the newest get request is served first and stays on top until its reply
        /// arrives.
        /// </summary>
        private Stack<ValueRequested> request_que;
        private DispatcherTimer taskTimer;
        /// <summary>
        /// Each flag is true when no read of that value is outstanding; a Get method clears it and
        /// Update sets it again.
        /// </summary>
        private bool status_read = true;
        private bool noPulses_read = true;
        private bool delays_read = true;
        private bool interval_read = true;
        private string dummy;

        


        private RGHControl()
        {
            request_que = new Stack<ValueRequested>();
            taskTimer = new DispatcherTimer();
            // Ticks come every 800 ms, longer than the 500 ms pause inside each query.
            taskTimer.Interval = new TimeSpan(0, 0, 0, 0, 800);
            taskTimer.Tick += taskTimer_Tick; ;
            dummy = string.Empty;
        }

        /// <summary>
        /// Created on first read of RGH_Ctrl and reused afterwards.
        /// </summary>
        public static RGHControl RGH_Ctrl
        {
            get
            {
                if (rgh_control == null)
                {
                    rgh_control = new RGHControl();
                }
                return rgh_control;
            }
        }

        public void Update(string cmd_data)
        {
            // Response layout as read here: chars 0-3 word location, 8-9 packet id and count,
            // 10-11 response code, data from char 12.
            int wordlocation = Com_Utility.HexToInt(cmd_data.Substring(0, 4));

            //ignore packet id and packet count
            char id = cmd_data[8];
            char pkt_count = cmd_data[9];

            //valid responses
            int wordvalue = Com_Utility.HexToInt(cmd_data.Substring(10, 2));
            // Read-state code "32" is 0x32; with bit 0x80 it is 0xB2, the code a state reply
            // carries.
            if (wordvalue == (Com_Utility.HexToInt(read_state) | 128))
            {
                // The enabled state comes from a bit check on char 15, the last digit of the first
                // data word.
                this.burst_data.RGH_Enabled = this.status = Com_Utility.BitCheck(System.Convert.ToChar(cmd_data[15]), 1);
                this.burst_data.RGH_Has_Timing_Board = true;
                this.status_read = true;
            }
            else if (wordvalue == (Com_Utility.HexToInt(get_no_pulses) | 128))
            {
                // Group counts are one byte each, chars 12-13 for A and 14-15 for B, stored as
                // decimal text.
                this.burst_data.RGH_No_Pulses_GrpA = this.no_pulse_grpA = System.Convert.ToString(Com_Utility.HexToInt(cmd_data.Substring(12, 2)));
                this.burst_data.RGH_No_Pulses_GrpB = this.no_pulse_grpB = System.Convert.ToString(Com_Utility.HexToInt(cmd_data.Substring(14, 2)));
                this.burst_data.RGH_Has_Timing_Board = true;
                noPulses_read = true;
            }
            else if (wordvalue == (Com_Utility.HexToInt(get_pulse_interval) | 128))
            {
                // Four hex digits converted with the same unit and size Set_Pulse_Interval uses
                // when sending.
                this.burst_data.RGH_Pulse_Interval = this.pulse_interval = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                this.burst_data.RGH_Has_Timing_Board = true;
                this.interval_read = true;
            }
            else if (wordvalue == (Com_Utility.HexToInt(get_delay_betw_grps) | 128))
            {
                this.burst_data.RGH_Group_Delay = this.group_delays = Com_Utility.FormatData(cmd_data.Substring(12, 4), Com_Utility.STD_UNITS._10, Com_Utility.DIR.From_Port, Com_Utility.DATA_SIZE.Word);
                this.burst_data.RGH_Has_Timing_Board = true;
                this.delays_read = true;
            }
            else if (wordvalue == 0xFF)
            {
                this.dummy = "confirmed";
            }
            else 
            {
                // Any other code marks the board absent and stops the timer; while it stays
                // absent, each later tick stops the timer at once.
                this.burst_data.RGH_Has_Timing_Board = false;
                this.taskTimer.Stop();
            }
            this.dummy = string.Empty;
        }

        public void Change_State(Com_Utility.STATE state)
        {
            // ON puts 0001 in the first four of the twelve payload digits; OFF sends all zeros.
            string data = "12" + change_state;

            switch (state)
            {
                case Com_Utility.STATE.OFF:
                    data += "000000000000";
                    break;
                case Com_Utility.STATE.ON:
                    data += "000100000000";
                    break;
            }

            // Sent once, with no queueing and no read flag.
            Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
        }

        public void Get_State()
        {
            // Only queues the read; the timer tick does the sending, so this returns before any
            // reply.
            request_que.Push(ValueRequested.Status);
            this.status_read = false;
            taskTimer.Start();
        }
        private void getStatefunction()
        {
            // A query is "10", the code and an all-zero payload; the read after the pause collects
            // the reply that Update parses.
            string data = "10" + read_state + "000000000000";
           
                Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
                System.Threading.Thread.Sleep(thread_sleep_time);
                Com_Utility.SendRequest(ID + ReadFromBoard, Com_Utility.MODE.Read, 1);
        }
        public void Set_No_Pulses(string groupA, string groupB)
        {
            string data = "12" + set_no_pulses;

            string numA = Com_Utility.FormatData(groupA, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            // Only the first two characters of each formatted count are kept, one byte per group,
            // in the order Update reads them back.
            numA = numA.Substring(0, 2);

            string numB = Com_Utility.FormatData(groupB, Com_Utility.STD_UNITS._1, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Byte);
            numB = numB.Substring(0, 2);


            data += numA + numB + "00000000";
            
            Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
        }

        public void Get_No_Pulses()
        {
            request_que.Push(ValueRequested.NoPulses);
            this.noPulses_read = false;
            taskTimer.Start();
        }
        private void getnopulsesfunction()
        {
            string data = "10" + get_no_pulses + "000000000000";

           
                Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
                System.Threading.Thread.Sleep(thread_sleep_time);
                Com_Utility.SendRequest(ID + ReadFromBoard, Com_Utility.MODE.Read, 1);
        }

        public void Set_Pulse_Interval(string data)
        {
            string board_data = "12" + set_pulse_interval;

            // Formatted as a word with the unit Update uses to read it back, followed by eight
            // zeros.
            board_data += Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            board_data += "00000000";

            Com_Utility.SendRequest(ID + WriteToBoard + board_data, Com_Utility.MODE.Write, 1);
        }

        public void Get_Pulse_Interval()
        {
            request_que.Push(ValueRequested.Interval);
            this.interval_read = false;
            taskTimer.Start();
        }
        private void getpulseintervalfunction()
        {
            string data = "10" + get_pulse_interval + "000000000000";

                Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
                System.Threading.Thread.Sleep(thread_sleep_time);
                Com_Utility.SendRequest(ID + ReadFromBoard, Com_Utility.MODE.Read, 1);
        }

        public void Set_Group_Delays(string data)
        {
            string board_data = "12" + set_delay_betw_grps;

            board_data += Com_Utility.FormatData(data, Com_Utility.STD_UNITS._10, Com_Utility.DIR.To_Port, Com_Utility.DATA_SIZE.Word);

            board_data += "00000000";

            Com_Utility.SendRequest(ID + WriteToBoard + board_data, Com_Utility.MODE.Write, 1);
        }

        public void Get_Group_Delays()
        {
            request_que.Push(ValueRequested.Delays);
            this.delays_read = false;
            taskTimer.Start();
        }
        private void getgrpdelaysfunction()
        {
            string data = "10" + get_delay_betw_grps + "000000000000";

           
                Com_Utility.SendRequest(ID + WriteToBoard + data, Com_Utility.MODE.Write, 1);
                System.Threading.Thread.Sleep(thread_sleep_time);
                Com_Utility.SendRequest(ID + ReadFromBoard, Com_Utility.MODE.Read, 1);
        }

        private enum ValueRequested
        {
              Status
            , NoPulses
            , Interval
            , Delays
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the timer stops either when nothing is pending and
        /// every flag is set, or whenever the board is marked absent.
        /// </summary>
        private void taskTimer_Tick(object sender, EventArgs e)
        {
            if (this.request_que.Count == 0
                && this.status_read
                && this.noPulses_read
                && this.interval_read
                && this.delays_read 
                || !this.burst_data.RGH_Has_Timing_Board)
            {
                this.taskTimer.Stop();
                return;
            }
            // A popped kind whose flag is already set is dropped; otherwise it is pushed back and
            // queried again, so it repeats every tick until Update sets the flag. Get_State then
            // Get_No_Pulses serves NoPulses first, drops it after its reply, then serves Status.
            ValueRequested vr = this.request_que.Pop();
            switch (vr)
            {
                case ValueRequested.Status:
                    if (!this.status_read)
                    {
                        this.request_que.Push(vr);
                        // The write, pause and read run in a Task so the 500 ms sleep is not spent
                        // inside the tick handler.
                        Task act = new Task(() =>
                        {
                            this.getStatefunction();
                        });
                        act.Start();
                    }
                    break;
                case ValueRequested.NoPulses:
                    if (!this.noPulses_read)
                    {
                        this.request_que.Push(vr);
                        Task act = new Task(() =>
                        {
                            this.getnopulsesfunction();
                        });
                        act.Start();
                    }
                    break;
                case ValueRequested.Interval:
                    if (!this.interval_read)
                    {
                        this.request_que.Push(vr);
                        Task act = new Task(() =>
                        {
                            this.getpulseintervalfunction();
                        });
                        act.Start();
                    }
                    break;
                case ValueRequested.Delays:
                    if (!this.delays_read)
                    {
                        this.request_que.Push(vr);
                        Task act = new Task(() =>
                        {
                            this.getgrpdelaysfunction();
                        });
                        act.Start();
                    }
                    break;
            }
        }
    }
}
