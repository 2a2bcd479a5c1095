/*
 * Records selected laser readings at a fixed period into a comma-separated text file and keeps
 * running statistics for each recorded channel. One shared DataLogControl, reached through
 * DataLogger, reads the live model objects from the controller, while bound views set the file
 * name, period, duration, data-point text and channel flags, and ReadyToLog reports when those are
 * enough to start. StartLogging opens the file, writes a header naming the chosen columns and
 * starts a dispatcher timer. Each tick samples every value, writes the chosen ones in the header's
 * column order and feeds them to StatData objects, until the running time reaches the duration or
 * logging is switched off, and then the file is closed. StatData turns each reading into a double,
 * keeps it with its time and computes mean, extremes and standard deviation whenever they are
 * read.
 */
using System;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using ComTalk;
using LaserGUI817.DataModels;
using System.Windows.Forms;
using System.ComponentModel;

namespace LaserGUI817.ControlClasses
{
    /// <summary>
    /// Shared logging state for the GUI: the selection flags, the timing, the open log file and one
    /// StatData per channel, all reported to bound views through PropertyChanged.
    /// </summary>
    public class DataLogControl : INotifyPropertyChanged
    {
        /// <summary>
        /// Upper bound used by CanAddPM: at three selected power-meter channels it turns false.
        /// </summary>
        private const int Max_PM = 3;
        /// <summary>
        /// The single instance handed out by DataLogger; it is created on first read and never
        /// replaced in this class.
        /// </summary>
        private static DataLogControl dlogger = null;
        #region Control CLass Variables
        /// <summary>
        /// Its Interval is the log period, and it also sets how far runningtime moves on each tick;
        /// as a DispatcherTimer, its ticks run on the dispatcher of the thread that created it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer logperiodtimer;
        /// <summary>
        /// Set by the LogTimePeriod and LogTimeDuration setters and cleared by Reset; ReadyToLog
        /// needs both of them, together with filenameset.
        /// </summary>
        private bool logperiodset = false;
        private bool logdurationset = false;
        private TimeSpan logduration;
        private DateTime starttime;
        /// <summary>
        /// Advanced by one timer interval per tick rather than read from the clock, so a run ends
        /// after a fixed count of ticks however late each tick fires.
        /// </summary>
        private DateTime runningtime;
        private DateTime endtime;
        /// <summary>
        /// These getters return whichever StatData object the field holds now; StartLogging puts
        /// new objects in for the chosen channels, so a reference taken before a run points at the
        /// earlier object.
        /// </summary>
        public StatData D1_Stat { get { return d1_stats; } }
        public StatData D2_Stat { get { return d2_stats; } }
        public StatData Prf_Stat { get { return prf_stats; } }
        public StatData Temp_SHG_Stat { get { return temp_shg_stats; } }
        public StatData Temp_THG_Stat { get { return temp_thg_stats; } }
        public StatData Temp_FHG_Stat { get { return temp_fhg_stats; } }
        public StatData Temp_Diode_Stat { get { return temp_diode_stats; } }
        public StatData Temp_LC_Stat { get { return temp_lc_stats; } }
        public StatData Temp_QSW_Stat { get { return temp_qsw_stats; } }
        public StatData PM_D1_Stat { get { return pm_d1_stats; } }
        public StatData PM_D2_Stat { get { return pm_d2_stats; } }
        public StatData PM_D3_Stat { get { return pm_d3_stats; } }
        public StatData PM_D4_Stat { get { return pm_d4_stats; } }
        public StatData PM_LS_Stat { get { return pm_ls_stats; } }
        public StatData PM_SHG_Stat { get { return pm_shg_stats; } }
        public StatData FlowRate_Stat { get { return flowrate_stats; } }

        /// <summary>
        /// Fetched once in the constructor; every tick reads their string properties for the
        /// current readings.
        /// </summary>
        private Diode1_Data d1_data;
        private Diode2_Data d2_data;
        private PulseControl_Data pulse_data;
        private Temperature_Data temp_data;
        private PowerControl_Data power_data;
        private SystemControl_Data sys_data;

        //StreamWriter
        private StreamWriter streamwrite;

        //Variables to Hold
        private string filename;
        /// <summary>
        /// Text form of the requested point count; ReadyToLog accepts it only when it parses as an
        /// integer above 2.
        /// </summary>
        private string datapoints;

        //Notification
        private bool filenameset = false;
        /// <summary>
        /// Master flags pick the groups to record; the six power-meter flags are read only inside
        /// LogPowers checks, so they have no effect while LogPowers is off.
        /// </summary>
        private bool logdiodes = false, logpulse = false, logtemp = false, logtemp_DB = false, logpowers_enabled = false, logpowerd1 = false, logpowerd2 = false, logpowerd3 = false, logpowerd4 = false, logpowerls = false, logpowershg = false, logflowrate = false;
        private bool loggingstarted = false;
        private bool readytolog = false;

        private bool flashLabel = false;

        #region Stat variables

        /// <summary>
        /// Switched between empty and "Done" on each tick only to raise a RefreshStats
        /// notification; its text carries no meaning of its own.
        /// </summary>
        private String refreshstats = string.Empty;
        private StatData d1_stats;
        private StatData d2_stats;
        private StatData prf_stats;
        private StatData temp_shg_stats;
        private StatData temp_thg_stats;
        private StatData temp_fhg_stats;
        private StatData temp_diode_stats;
        private StatData temp_lc_stats;
        private StatData temp_qsw_stats;
        private StatData pm_d1_stats;
        private StatData pm_d2_stats;
        private StatData pm_d3_stats;
        private StatData pm_d4_stats;
        private StatData pm_ls_stats;
        private StatData pm_shg_stats;
        private StatData flowrate_stats;

        #endregion
        /// <summary>
        /// Reused on every tick: slots are overwritten, never cleared, so a slot a tick does not
        /// assign keeps the earlier tick's value, or null before any assignment.
        /// </summary>
        private string[] logrow;
        /// <summary>
        /// Reused to build first the header line and then each data row before that line is
        /// written.
        /// </summary>
        private StringBuilder writeoutstring;
        /// <summary>
        /// The field initializer runs before the constructor body, so the controller is already
        /// there when the constructor reads the model objects from it.
        /// </summary>
        private _Controller controller = _Controller.CMD_CTRL;
        #endregion
        /// <summary>
        /// Private, so the only way to get an instance is DataLogger; the timer interval stays at
        /// its default until LogTimePeriod is assigned.
        /// </summary>
        private DataLogControl()
        {

            {
                this.logperiodtimer = new System.Windows.Threading.DispatcherTimer();
                logperiodtimer.Tick += new EventHandler(logtimer_Tick);

                this.d1_data = controller.D1_Functions.D1_Data;
                this.d2_data = controller.D2_Functions.D2_Data;
                this.pulse_data = controller.PULSE_Funtions.PULSE_DATA;
                this.temp_data = controller.TEMP_Functions.Temp_Data;
                this.power_data = controller.POWER_Functions.POW_DATA;
                this.sys_data = controller.SYS_Functions.SYS_DATA;
               
                // Slot map: 0 time, 1–2 diode currents, 3 PRF, 4–6 SHG/THG/FHG temperatures, 7–12
                // the six power meters, 13–15 diode/LC/QSW temperatures, 16 flow rate.
                this.logrow = new string[17];
                this.writeoutstring = new StringBuilder();
                
                this.d1_stats = new StatData("LDD1 Current", "A");
                this.d2_stats = new StatData("LDD2 Current", "A");
                this.prf_stats = new StatData("PRF", "Hz");
                this.temp_fhg_stats = new StatData("FHG Temperature", "C");
                this.temp_shg_stats = new StatData("SHG Temperature", "C");
                this.temp_thg_stats = new StatData("THG Temperature", "C");
                this.temp_diode_stats = new StatData("Diode Temperature", "C");
                this.temp_lc_stats = new StatData("LC Temperature", "C");
                this.temp_qsw_stats = new StatData("QSW Temperature", "C");
                this.pm_d1_stats = new StatData("PM: D1", "W");
                this.pm_d2_stats = new StatData("PM: D2", "W");
                this.pm_d3_stats = new StatData("PM: D3", "W");
                this.pm_d4_stats = new StatData("PM: D4", "W");
                this.pm_ls_stats = new StatData("PM: Laser", "W");
                this.pm_shg_stats = new StatData("PM: SHG", "W");
                this.flowrate_stats = new StatData("Flow Rate", "L/Min");
                
            }
        }
        /// <summary>
        /// Creates the instance on first read and returns that same object on every later read.
        /// </summary>
        public static DataLogControl DataLogger
        {
            get
            {
                if (dlogger == null)
                {
                    dlogger = new DataLogControl();

                }
                return dlogger;
            }
           
        }
        /// <summary>
        /// Returns the logger to its unconfigured state between sessions; the fields are written
        /// directly, so no PropertyChanged is raised for the flags cleared here.
        /// </summary>
        public void Reset()
        {
            // Stopping first makes sure the file gets its ending line and is closed before the
            // flags it depends on are cleared.
            if (LoggingStarted)
                StopLogging();
            // Empty text fails int.TryParse, which by itself keeps ReadyToLog false until
            // DataPoints is set again.
            datapoints = "";
            filenameset = false;

            logdiodes = false;
            logpulse = false;
            logtemp = false;
            logtemp_DB = false;
            logpowers_enabled = false;

            logpowerd1 = false;
            logpowerd2 = false;
            logpowerd3 = false;
            logpowerd4 = false;
            logpowerls = false;
            logpowershg = false;
            logflowrate = false;
            loggingstarted = false;
            readytolog = false;
            flashLabel = false;
            // The timer Interval and logduration keep their old values; only these flags are
            // cleared, so the period and duration must be assigned again before ReadyToLog can be
            // true.
            logperiodset = false;
            logdurationset = false;
            Period_Minutes = 0;
            Period_Seconds = 0;
            Duration_Hours = 0;
            Duration_Minutes = 0;

            // Only these six channels have their IsLoggingInfo cleared here.
            this.D1_Stat.IsLoggingInfo = this.D2_Stat.IsLoggingInfo = false;
            this.Prf_Stat.IsLoggingInfo = false;
            this.Temp_THG_Stat.IsLoggingInfo = this.Temp_SHG_Stat.IsLoggingInfo = this.Temp_FHG_Stat.IsLoggingInfo = false;


            // Data_List is the list behind Mean, Max, Min and Std_D; the timestamped
            // LogInformation lists are not cleared here.
            this.d1_stats.Data_List.Clear(); 
            this.d2_stats.Data_List.Clear(); 
            this.prf_stats.Data_List.Clear(); 
            this.temp_fhg_stats.Data_List.Clear(); 
            this.temp_shg_stats.Data_List.Clear(); 
            this.temp_thg_stats.Data_List.Clear(); 
            this.temp_diode_stats.Data_List.Clear(); 
            this.temp_lc_stats.Data_List.Clear(); 
            this.temp_qsw_stats.Data_List.Clear(); 
            this.pm_d1_stats.Data_List.Clear(); 
            this.pm_d2_stats.Data_List.Clear(); 
            this.pm_d3_stats.Data_List.Clear(); 
            this.pm_d4_stats.Data_List.Clear(); 
            this.pm_ls_stats.Data_List.Clear(); 
            this.pm_shg_stats.Data_List.Clear(); 
            this.flowrate_stats.Data_List.Clear(); 
          
            
           
        }
        /// <summary>
        /// Plain notifying flag for the view; within this class only Reset writes it apart from
        /// this setter.
        /// </summary>
        public bool FlashONLabel
        {
            get
            {
                    return flashLabel;
                }
                set
                {
                    flashLabel = value;
                    NotifyPropertyChanged("FlashONLabel");

                }
            }
        
        /// <summary>
        /// Worked out afresh on each read from the current state rather than from readytolog, so
        /// the setter matters only for the notification it raises.
        /// </summary>
        public bool ReadyToLog
        {
            get
            {
                int points;
                // Example: file, period and duration set, only LogPulse on and DataPoints "3"
                // gives true; the same with "2", or with no group flag on, gives false.
                return
                    (filenameset && logdurationset && logperiodset) && 
                    (this.LogDiode || this.LogPulse || this.LogTemp || this.LogTemp_Extras || this.LogPowers || this.LogFLowRate)
                    && int.TryParse(this.DataPoints, out points) && points > 2;
            }
            // Assigning any value raises ReadyToLog so bindings read the getter again.
            set
            {
                readytolog = value;
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        /// <summary>
        /// Must follow a full setup (file name, period, duration); it starts the timer that drives
        /// logtimer_Tick until the duration runs out or logging stops.
        /// </summary>
        public void StartLogging()
        {
            // Example: duration 1 h 30 min, started at 10:00:00, gives endtime 11:30:00.
            this.starttime = this.runningtime = this.endtime = DateTime.Now;
            this.endtime = endtime.Add(logduration);
            try
            {
                // StreamWriter on a path creates or overwrites that file; if that throws, the
                // message box shows and the method returns before any header, timer start or
                // LoggingStarted change.
                this.streamwrite = new StreamWriter(filename);
                this.ReadyToLog = (filenameset && logdurationset && logperiodset);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                return;
            }
            // The file starts with this timestamp line, placed before the column header.
            this.streamwrite.WriteLine("Logging Started: {0}", DateTime.Now);
            // Columns are added in the same order the tick appends values: time, diodes, PRF,
            // harmonic temperatures, extra temperatures, power meters, flow rate.
            this.writeoutstring.Clear().Append("Time, ");

            if (this.LogDiode)
            {
                this.writeoutstring.Append("D1, ");
                // Each chosen channel gets a new StatData, so its statistics cover only this run.
                this.d1_stats = new StatData("LDD1 Current", "A");
                // The tick checks the same option bit for the D2 value, so header and rows agree
                // only if the bit stays the same for the whole run.
                if (DataLister.GuiOptionStatusWord.GetBit("LDD2 Settings"))
                {
                    this.writeoutstring.Append("D2, ");
                    this.d2_stats = new StatData("LDD2 Current", "A");
                }
            }
            if (this.LogPulse)
            {
                this.writeoutstring.Append("PRF, ");
                this.prf_stats = new StatData("PRF", "Hz");
            }

            if (this.LogTemp)
            {
                this.writeoutstring.Append("SHG, THG, FHG, ");
                this.temp_fhg_stats = new StatData("FHG Temperature", "C");
                this.temp_shg_stats = new StatData("SHG Temperature", "C");
                this.temp_thg_stats = new StatData("THG Temperature", "C");
            }

            if (this.LogTemp_Extras)
            {
                this.writeoutstring.Append("Diode, LC, QSW, ");
                this.temp_diode_stats = new StatData("Diode Temperature", "C");
                this.temp_lc_stats = new StatData("LC Temperature", "C");
                this.temp_qsw_stats = new StatData("QSW Temperature", "C");
            }

            if (this.LogPowers)
            {
                if (this.LogPower_D1)
                {
                    this.writeoutstring.Append("PM: D1, ");
                    this.pm_d1_stats = new StatData("PM: D1", "W");
                }
                if (this.LogPower_D2)
                {
                    this.writeoutstring.Append("PM: D2, ");
                    this.pm_d2_stats = new StatData("PM: D2", "W");
                }
                if (this.LogPower_D3)
                {
                    this.writeoutstring.Append("PM: D3, ");
                    this.pm_d3_stats = new StatData("PM: D3", "W");
                }
                if (this.LogPower_D4)
                {
                    this.writeoutstring.Append("PM: D4, ");
                    this.pm_d4_stats = new StatData("PM: D4", "W");
                }
                if (this.LogPower_LS)
                {
                    this.writeoutstring.Append("PM: Laser, ");
                    this.pm_ls_stats = new StatData("PM: Laser", "W");
                }
                if (this.LogPower_SHG)
                {
                    this.writeoutstring.Append("PM: SHG,");
                    this.pm_shg_stats = new StatData("PM: SHG", "W");
                }
            }
            if (this.LogFLowRate)
            {
                this.writeoutstring.Append("Flow Rate");
                this.flowrate_stats = new StatData("Flow Rate", "L/Min");
            }
            // The flags go on the stats objects made above, the ones this run fills.
            this.D1_Stat.IsLoggingInfo = this.D2_Stat.IsLoggingInfo = this.LogDiode;
            this.Prf_Stat.IsLoggingInfo = this.LogPulse;
            this.Temp_THG_Stat.IsLoggingInfo = this.Temp_SHG_Stat.IsLoggingInfo = this.Temp_FHG_Stat.IsLoggingInfo = LogTemp;

            this.PM_D1_Stat.IsLoggingInfo = this.LogPower_D1;
            this.PM_D2_Stat.IsLoggingInfo = this.LogPower_D2;
            this.PM_D3_Stat.IsLoggingInfo = this.LogPower_D3;
            this.PM_D4_Stat.IsLoggingInfo = this.LogPower_D4;
            this.PM_LS_Stat.IsLoggingInfo = this.LogPower_LS;
            this.PM_SHG_Stat.IsLoggingInfo = this.LogPower_SHG;
            // The header is written before the timer starts, so it comes before every data row.
            this.streamwrite.WriteLine(this.writeoutstring.ToString());
            this.logperiodtimer.Start();
            // Set last, so LoggingStarted is true only once the file is open and the timer is
            // running.
            this.LoggingStarted = true;


        }
        /// <summary>
        /// Stops the timer before closing, and CloseLogFile writes to the open writer, so this
        /// relies on a prior successful StartLogging.
        /// </summary>
        public void StopLogging()
        {
            LoggingStarted = false;
            this.logperiodtimer.Stop();
            this.CloseLogFile();
        }
        /// <summary>
        /// Bound views can watch this to re-read the statistics after each tick, since each tick
        /// assigns a different value from the last.
        /// </summary>
        public String RefreshStats { get { return refreshstats; } 
            set
            {
                refreshstats = value; 
                NotifyPropertyChanged("RefreshStats");
            } }

        #region Notification Members
        public bool LoggingStarted
        {
            get
            {
                return this.loggingstarted;
            }
            set
            {
                this.loggingstarted = value;
                NotifyPropertyChanged("LoggingStarted");
            }
        }
        /// <summary>
        /// Each master flag also raises ReadyToLog, because the getter needs at least one of them
        /// on.
        /// </summary>
        public bool LogDiode
        {
            get { return this.logdiodes; }
            set
            {
                this.logdiodes = value;
                NotifyPropertyChanged("LogDiode");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        public bool LogPulse
        {
            get { return this.logpulse; }
            set
            {
                this.logpulse = value;
                NotifyPropertyChanged("LogPulse");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        
        public bool LogFLowRate
        {
            get { return this.logflowrate; }
            set
            {
                this.logflowrate = value;
                NotifyPropertyChanged("LogFLowRate");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
                

        public bool LogTemp
        {

            get { return this.logtemp; }
            set
            {
                this.logtemp = value;
                NotifyPropertyChanged("LogTemp");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        public bool LogTemp_Extras
        {

            get { return this.logtemp_DB; }
            set
            {
                this.logtemp_DB = value;
                NotifyPropertyChanged("LogTemp_Extras");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        public bool LogPowers
        {
            get { return this.logpowers_enabled; }
            set
            {
                this.logpowers_enabled = value;
                NotifyPropertyChanged("LogPowers");
                NotifyPropertyChanged("ReadyToLog");
            }
        }

        /// <summary>
        /// The single-meter flags raise no ReadyToLog notification; ReadyToLog depends only on
        /// LogPowers among the power flags.
        /// </summary>
        public bool LogPower_D1
        {
            get { return this.logpowerd1; }
            set
            {
                this.logpowerd1 = value;
                NotifyPropertyChanged("LogPower_D1");
            }
        }
        public bool LogPower_D2
        {
            get { return this.logpowerd2; }
            set
            {
                this.logpowerd2 = value;
                NotifyPropertyChanged("LogPower_D2");
            }
        }
        public bool LogPower_D3
        {
            get { return this.logpowerd3; }
            set
            {
                this.logpowerd3 = value;
                NotifyPropertyChanged("LogPower_D3");
            }
        }
        public bool LogPower_D4
        {
            get { return this.logpowerd4; }
            set
            {
                this.logpowerd4 = value;
                NotifyPropertyChanged("LogPower_D4");
            }
        }
        public bool LogPower_LS
        {
            get { return this.logpowerls; }
            set
            {
                this.logpowerls = value;
                NotifyPropertyChanged("LogPower_LS");
            }
        }
        public bool LogPower_SHG
        {
            get { return this.logpowershg; }
            set
            {
                this.logpowershg = value;
                NotifyPropertyChanged("LogPower_SHG");
            }
        }

        /// <summary>
        /// Example: D1 and Laser selected gives PM_Count 2, so true; with a third meter it is 3 and
        /// false. The setters do not enforce this, so the limit holds only where callers check it
        /// first.
        /// </summary>
        public bool CanAddPM
        {
            get
            {
                if (this.PM_Count < Max_PM)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Counts all six single-meter flags, whether or not LogPowers is on.
        /// </summary>
        public int PM_Count
        {
            get
            {
                int result = 0;
                if (this.LogPower_D1)
                    result++;
                if (this.LogPower_D2)
                    result++;
                if (this.LogPower_D3)
                    result++;
                if (this.LogPower_D4)
                    result++;
                if (this.LogPower_LS)
                    result++;
                if (this.LogPower_SHG)
                    result++;
                return result;

            }
        }
        #endregion
        /// <summary>
        /// Runs once per period: samples every reading, writes the selected ones as one row, feeds
        /// the statistics and ends the run when it is due.
        /// </summary>
        private void logtimer_Tick(Object sender, EventArgs e)
        {
            // Moves the logical clock by exactly one period; the row's own time below comes from
            // the wall clock instead.
            this.runningtime = this.runningtime.Add(this.logperiodtimer.Interval);
            DateTime timenow = DateTime.Now;
            // 12-hour clock with the AM/PM designator and no date, e.g. 2:05:09 PM becomes
            // "02:05:09 PM".
            this.logrow[0] = timenow.ToString("hh:mm:ss tt");
            this.logrow[1] = d1_data.Actual_Current;
            this.logrow[2] = d2_data.Actual_Current;
            this.logrow[3] = pulse_data.INTERNAL_FREQ;
            // The standard reading is used when the standard flag is set, otherwise the oven
            // reading when the chosen oven is 0; in any other case the slot keeps its earlier
            // value.
            if (temp_data.SHG_Standard)
                this.logrow[4] = temp_data.SHG_Actual;
            else if (temp_data.SHG_Chosen_Oven == 0)
                this.logrow[4] = temp_data.SHG_Oven_Act_Temp;
            if (temp_data.THG_Standard)
                this.logrow[5] = temp_data.THG_Actual;
            else if (temp_data.THG_Chosen_Oven == 0)
                this.logrow[5] = temp_data.SHG_Oven_Act_Temp;
            if (temp_data.FHG_Standard)
                this.logrow[6] = temp_data._4HG_Actual;
            else if (temp_data.FHG_Chosen_Oven == 0)
                this.logrow[6] = temp_data.SHG_Oven_Act_Temp;
            // Every slot is read on every tick whatever is selected; the flags below decide only
            // what is written and added to the statistics.
            this.logrow[7] = power_data.DIODE_1_POWER;
            this.logrow[8] = power_data.DIODE_2_POWER;
            this.logrow[9] = power_data.DIODE_3_POWER;
            this.logrow[10] = power_data.DIODE_4_POWER;
            this.logrow[11] = power_data.LASER_POWER;
            this.logrow[12] = power_data.SHG_POWER;
            this.logrow[13] = temp_data.Diode_Actual;
            this.logrow[14] = temp_data.Laser_Actual;
            this.logrow[15] = temp_data.QSW_Actual;
            this.logrow[16] = sys_data.FLOW_RATE;
            // The row is built in header order, starting from the time column.
            this.writeoutstring.Clear();
            this.writeoutstring.Append(logrow[0] + ", ");
            if (this.LogDiode)
            {
                this.writeoutstring.Append(logrow[1] + ", ");
                // ADD_Data keeps only text that parses as a double, so a non-numeric reading still
                // goes to the file as text but adds no statistics point.
                this.d1_stats.ADD_Data(timenow, logrow[1]);
                if (DataLister.GuiOptionStatusWord.GetBit("LDD2 Settings"))
                {
                    this.writeoutstring.Append(logrow[2] + ", ");
                    this.d2_stats.ADD_Data(timenow, logrow[2]);
                }
            }
            if (this.LogPulse)
            {
                this.writeoutstring.Append(logrow[3] + ", ");
                this.prf_stats.ADD_Data(timenow, logrow[3]);
            }
            if (this.LogTemp)
            {
                this.temp_shg_stats.ADD_Data(timenow, logrow[4]);
                this.temp_thg_stats.ADD_Data(timenow, logrow[5]);
                this.temp_fhg_stats.ADD_Data(timenow, logrow[6]);
                // Slots 4–6 hold the SHG, THG and FHG values, matching the header's "SHG, THG,
                // FHG" order.
                for (int i = 4; i < 7; i++)
                    this.writeoutstring.Append(logrow[i] + ", ");
            }
            if (this.LogTemp_Extras)
            {
                this.temp_diode_stats.ADD_Data(timenow, logrow[13]);
                this.temp_lc_stats.ADD_Data(timenow, logrow[14]);
                this.temp_qsw_stats.ADD_Data(timenow, logrow[15]);
                // Slots 13–15 hold the diode, LC and QSW temperatures, matching "Diode, LC, QSW".
                for (int i = 13; i < 16; i++)
                    this.writeoutstring.Append(logrow[i] + ", ");
            }
            if (this.LogPowers)
            {
                if (this.LogPower_D1)
                {
                    this.writeoutstring.Append(logrow[7] + ", ");
                    this.pm_d1_stats.ADD_Data(timenow, logrow[7]);
                }
                if (this.LogPower_D2)
                {
                    this.writeoutstring.Append(logrow[8] + ", ");
                    this.pm_d2_stats.ADD_Data(timenow, logrow[8]);
                }
                if (this.LogPower_D3)
                {
                    this.writeoutstring.Append(logrow[9] + ", ");
                    this.pm_d3_stats.ADD_Data(timenow, logrow[9]);
                }
                if (this.LogPower_D4)
                {
                    this.writeoutstring.Append(logrow[10] + ", ");
                    this.pm_d4_stats.ADD_Data(timenow, logrow[10]);
                }
                if (this.LogPower_LS)
                {
                    this.writeoutstring.Append(logrow[11] + ", ");
                    this.pm_ls_stats.ADD_Data(timenow, logrow[11]);
                }
                if (this.LogPower_SHG)
                {
                    this.writeoutstring.Append(logrow[12] + ", ");
                    this.pm_shg_stats.ADD_Data(timenow, logrow[12]);
                }
            }
            if (this.LogFLowRate)
            {
                this.writeoutstring.Append(logrow[16] + ", ");
                this.flowrate_stats.ADD_Data(timenow, logrow[16]);
            }
            // The row is written before the end check, so the last tick of a run still records its
            // row.
            this.streamwrite.WriteLine(this.writeoutstring.ToString());
            // Example: period 10 s and duration 1 min give runningtime 10, 20 … 60 s past the
            // start, so the sixth tick meets endtime and six rows are written; with a 65 s
            // duration a seventh tick at 70 s ends it.
            if (this.runningtime.CompareTo(this.endtime) >= 0 || !loggingstarted)
            {
                this.logperiodtimer.Stop();
                this.LoggingStarted = false;
                this.CloseLogFile();
            }
            // Changing the value on every tick, including the last one, guarantees one
            // RefreshStats notification per row.
            if (this.RefreshStats == string.Empty)
                this.RefreshStats = "Done";
            else
                this.RefreshStats = string.Empty;
            
        }
        /// <summary>
        /// StreamWriter buffers its output, so rows are sure to be on disk only after this Close,
        /// which also writes the ending timestamp line.
        /// </summary>
        private void CloseLogFile()
        {
            this.streamwrite.WriteLine("Logging Ended: {0}", DateTime.Now);
            this.streamwrite.Close();
        }
        
        #region Accessors
        /// <summary>
        /// Writing this sets the timer period directly, marks the period as set and raises
        /// ReadyToLog; reading it returns the timer's current Interval.
        /// </summary>
        public TimeSpan LogTimePeriod
        {
            get
            {
                return this.logperiodtimer.Interval;
            }
            set
            {
                this.logperiodtimer.Interval = value;
                this.logperiodset = true;
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        /// <summary>
        /// Plain stored values with no notification; the timer uses LogTimePeriod, and Reset zeroes
        /// these.
        /// </summary>
        public double Period_Minutes { get; set; }
        public double Period_Seconds { get; set; }
        /// <summary>
        /// Measured from the start time: StartLogging adds it to the current time to get endtime.
        /// </summary>
        public TimeSpan LogTimeDuration
        {
            get
            {
                return this.logduration;
            }
            set
            {
                this.logduration = value;
                this.logdurationset = true;
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        /// <summary>
        /// Plain stored values like the period fields; logduration comes only from LogTimeDuration.
        /// </summary>
        public double Duration_Hours { get; set; }
        public double Duration_Minutes { get; set; }
        /// <summary>
        /// Kept as text so that ReadyToLog can reject entries that do not parse; it also raises
        /// ReadyToLog on every change.
        /// </summary>
        public String DataPoints
        {
            get
            {
                return this.datapoints;
            }
            set
            {
                this.datapoints = value;
                NotifyPropertyChanged("DataPoints");
                NotifyPropertyChanged("ReadyToLog");
            }
        }
        /// <summary>
        /// Any assignment marks the name as set; whether the path can be opened shows up only in
        /// StartLogging.
        /// </summary>
        public String FileName
        {
            get
            {
                return this.filename;
            }
            set
            {
                this.filename = value;
                this.filenameset = true;

                NotifyPropertyChanged("ReadyToLog");
            }
        }
        #endregion Accessors

        #region Dynamic Data Display Notification
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Sends the change only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion

    }
    /// <summary>
    /// Holds the readings of one channel for one run, as bare values for the statistics and as
    /// time-value pairs, plus the newest value for display.
    /// </summary>
    public class StatData
    {
        /// <summary>
        /// Plain values that Mean, Max, Min and Std_D are computed from; exposed as Data_List,
        /// which Reset clears.
        /// </summary>
        private List<double> data_list;
        /// <summary>
        /// Time-value pairs for each accepted reading, exposed through LogInformation.
        /// </summary>
        private List<KeyValuePair<DateTime, double>> loginfomation;
        private string header;
        private string units;
        private string current_value;
        public List<double> Data_List { get { return data_list; } }
        public StatData(string header, string units)
        {
            this.header = header;
            this.units = units;
            this.data_list = new List<double>();
            this.loginfomation = new List<KeyValuePair<DateTime, double>>();
        }

          public List<KeyValuePair<DateTime, double>> LogInformation
          { get { return this.loginfomation; } }
          /// <summary>
          /// Parses with double.TryParse under the current culture: "1.25" adds 1.25 to both lists
          /// and becomes the current value, while text that fails to parse, or null, changes
          /// nothing.
          /// </summary>
          public void ADD_Data(DateTime time, string value)
          {
              double newdata;
              if (double.TryParse(value, out newdata))
              {
                  this.loginfomation.Add(new KeyValuePair<DateTime, double>(time, newdata));
                  this.data_list.Add(newdata);
                  // Stored by formatting the parsed double again, so the display shows the parsed
                  // number rather than the raw text.
                  this.current_value = newdata.ToString();
              }
              
          }
          public String Header{ get { return this.header; } }
          /// <summary>
          /// Set by DataLogControl to mark whether this channel is part of the current run;
          /// StatData itself never reads it.
          /// </summary>
          public bool IsLoggingInfo { get; set; }
          /// <summary>
          /// Each statistic is computed by Statistics over Data_List every time it is read; nothing
          /// is cached.
          /// </summary>
          public double Mean { get { return Statistics.Mean(this.data_list); } }
          public double Max { get { return Statistics.Max(this.data_list); } }
          public double Min { get { return Statistics.Min(this.data_list); } }
          public double Std_D { get { return Statistics.Std_Dev(this.data_list); } }
          /// <summary>
          /// Builds a multi-line summary: header, current value with units, mean with units,
          /// standard deviation without units and the Min–Max range with units; before any reading
          /// the current value part is empty.
          /// </summary>
          public override string ToString()
          {
              return this.header + "\nCurrent Value: " + this.current_value + " " + this.units + 
                  "\nMean: " + this.Mean + " " + this.units + "\nStd. Devn: " +
                  this.Std_D + "\nRange: " + this.Min + " - " + this.Max + " " + this.units;
          }
     
    }
}
