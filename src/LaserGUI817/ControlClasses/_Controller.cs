/*
 * Gives the rest of the program one place, the lazily created CMD_CTRL singleton, from which to
 * drive every laser subsystem: alarms, diodes, pulse and energy, power and power monitor,
 * temperature, system settings, system info and the stepper motors. Control passes along two
 * paths. The UpdateXxx methods pass a string straight to the matching control object's Update
 * method. The nested Functions classes turn named actions into calls on control objects that they
 * fetch from the same static properties the controller reads. Several setters rebuild a two- or
 * four-value command from cached values and return silently until those values are present.
 */
using System;
using LaserGUI817.DataModels;


namespace LaserGUI817.ControlClasses
{
    
        /// <summary>
        /// Singleton facade. Its private fields are assigned only in the private constructor, so
        /// every property below keeps returning the objects built there for the life of the
        /// process. The public cmd_feedback field is the one member that outside code could
        /// reassign.
        /// </summary>
        public class _Controller
        {
            /// <summary>
            /// This property and the next two have no backing field. Each get reads the static
            /// property on its class again, so the constructor never touches the wavelength,
            /// auto-tracking or data-log controls, and a change to what those static properties
            /// return shows up here right away.
            /// </summary>
            public WaveLenthTuningControl Wavelength_Control
            {
                get { return WaveLenthTuningControl.WaveLengthControl; }
            }
            public SHGAutoTrackingControl AutoTracking_Control
            {
                get { return SHGAutoTrackingControl.AutoTrackControl; }
            }
            public DataLogControl DataLogger
            {
                get { return DataLogControl.DataLogger; }
            }
            /// <summary>
            /// Unlike the three properties above, this returns the raw_ctrl field fixed in the
            /// constructor. That is the same object UpdateRawCmd and Raw_Send use, so callers that
            /// go through RS232 and through those two methods all act on one control.
            /// </summary>
            public RawCommandControl RS232
            {
                get
                {
                    return raw_ctrl;
                }
            }
            /// <summary>
            /// Backing store for CMD_CTRL. It stays null until the first read of that property,
            /// which is the only place that assigns it.
            /// </summary>
            private static _Controller COMMAND;
            //Controls
            #region DATA

            private Diode_1_Control D1control;
            /// <summary>
            /// These control fields, including D1control above, are filled once from each class's
            /// static property in the constructor. Their only readers in the controller are the
            /// UpdateXxx methods below, which hand each one a string through its Update method.
            /// </summary>
            private AlarmControl alarmcontrol;
            private Diode_2_Control D2control;
            private BurstControl burstcontrol;
            private PC_Control pc_control;
            private PIVControl piv_ctrl;
            private PowerControl pwr_ctrl;
            private PowerMonitorControl pwr_mon_ctrl;
            private PulseControl puls_ctrl;
            private PulseEnergyControl pe_ctrl;
            private TemperatureControl temp_ctrl;
            private SystemControl sys_ctrl;
            private SystemInfoCtrl sys_info;
            private RawCommandControl raw_ctrl;
            /// <summary>
            /// Public and writable, unlike its neighbours. The constructor sets it from
            /// CommandFeedBack.FEEDBACK, and nothing else in this class reads or writes it
            /// afterwards.
            /// </summary>
            public CommandFeedBack cmd_feedback;
            private MotorControl motor_ctrl;
            private MemSaveLoadControl memcontrol;
            private RGHControl rhgcontrol;


            //Functions

            private Diode1_Functions d1_functions;
            /// <summary>
            /// Together with d1_functions above, these hold one instance of each nested Functions
            /// class. They are created in the constructor and exposed through the read-only
            /// properties below, so every caller that goes through CMD_CTRL gets the same wrapper
            /// objects.
            /// </summary>
            private Diode2_Functions d2_functions;
            private Alarm_Functions alarm_functions;
            private Burst_Functions burst_functions;
            private RGH_Functions rgh_burst_functions;
            private PC_Functions pc_functions;
            private Pulse_Energy_Functions pe_funtions;
            private PIV_Functions piv_functions;
            private Power_Functions power_functions;
            private Power_Monitor_Functions power_mon_function;
            private Pulse_Functions pulse_functions;
            private Temperature_Functions temp_functions;
            private System_Functions sys_functions;
            private Sys_Info_Functions sys_info_funtions;
            private MemoryFunctions memfunctions;
            private MotorFunctions motorfunctions;
            private PhaseMatchMotorFunctions phase_match_functions;
            private BeamSepMotorFunctions beam_sep_functions;
            private XMotorFunctions x_motor_functions;
            private YMotorFunctions y_motor_functions;
            private PAMotorFunctions power_atten_functions;
            private Gen1MtrFunctions genmtr1_function;
            private Gen2MtrFunctions genmtr2_function;
            private Gen3MtrFunctions genmtr3_function;
            private CrystalMotorFunctions crystal_functions;

            /// <summary>
            /// Each of these getters returns the instance built in the constructor without creating
            /// anything. A caller may still construct a Functions class directly, because each one
            /// is public with a public constructor, and such a copy fetches its control objects
            /// from the same static properties.
            /// </summary>
            public Diode1_Functions D1_Functions
            {
                get { return d1_functions; }
            }
            public Diode2_Functions D2_Functions
            {
                get { return d2_functions; }
            }
            public Alarm_Functions ALARM_Functions
            {
                get { return alarm_functions; }
            }
            public Burst_Functions BURST_Funtions
            {
                get { return burst_functions; }
            }
            public RGH_Functions RGH_Burst_Functions
            {
                get { return rgh_burst_functions; }
            }
            public PC_Functions PCFunctions
            {
                get { return pc_functions; }
            }
            public Pulse_Energy_Functions PE_Functions
            {
                get { return pe_funtions; }
            }
            public PIV_Functions PIV_FUNCTIONS
            {
                get { return piv_functions; }
            }
            public Power_Functions POWER_Functions
            {
                get { return power_functions; }
            }
            public Power_Monitor_Functions PWR_MON_Functions
            {
                get { return power_mon_function; }
            }
            public Pulse_Functions PULSE_Funtions
            {
                get { return pulse_functions; }
            }
            public Temperature_Functions TEMP_Functions
            {
                get { return temp_functions; }
            }
            public System_Functions SYS_Functions
            {
                get { return sys_functions; }
            }
            public Sys_Info_Functions SYS_INFO_Funtions
            {
                get { return sys_info_funtions; }
            }
            public MemoryFunctions MemFunctions
            {
                get { return memfunctions; }
            }
            public MotorFunctions MtrFunctions
            {
                get { return motorfunctions; }
            }
            public PhaseMatchMotorFunctions PhaseMotorFunctions
            {
                get { return phase_match_functions; }
            }
            public BeamSepMotorFunctions BeamMotorFunctions
            {
                get { return beam_sep_functions; }
            }
            public XMotorFunctions X_MotorFunctions
            {
                get { return x_motor_functions; }
            }
            public YMotorFunctions Y_MotorFunctions
            {
                get { return y_motor_functions; }
            }
            public PAMotorFunctions PaMotorFunctions
            {
                get { return power_atten_functions; }
            }
            public Gen1MtrFunctions Gen1_MotorFunctions
            {
                get { return genmtr1_function; }
            }
            public Gen2MtrFunctions Gen2_MotorFunctions
            {
                get { return genmtr2_function; }
            }
            public Gen3MtrFunctions Gen3_MotorFunctions
            {
                get { return genmtr3_function; }
            }
            public CrystalMotorFunctions CrysMotorFunctions
            {
                get { return crystal_functions; }
            }
            //Functions

            #endregion

            //Constructor
            private _Controller()
            {
                // Fetches every control object before any Functions wrapper exists. The wrappers
                // do not receive these fields; each one reads the same static properties again in
                // its own constructor, so the two groups of statements do not depend on one
                // another except through what those properties return.
                alarmcontrol = AlarmControl.ALARMCTRL;
                D1control = Diode_1_Control.D1CTRL;
                D2control = Diode_2_Control.D2CTRL;
                burstcontrol = BurstControl.BURSTCTRL;
                pc_control = PC_Control.PC_CTRL;
                piv_ctrl = PIVControl.PIVCTRL;
                pwr_ctrl = PowerControl.PWRCTRL;
                pwr_mon_ctrl = PowerMonitorControl.PWRMON_CTRL;
                puls_ctrl = PulseControl.PULSECTRL;
                pe_ctrl = PulseEnergyControl.PULSE_ENERGY_CTRL;
                temp_ctrl = TemperatureControl.TEMP_CTRL;
                sys_ctrl = SystemControl.SYS_CTRL;
                sys_info = SystemInfoCtrl.SYS_INFO;
                raw_ctrl = RawCommandControl.RAWCMD;
                // Stored in the public field, unlike the private control fields around it.
                cmd_feedback = CommandFeedBack.FEEDBACK;
                motor_ctrl = MotorControl.MOTR_CTRL;
                memcontrol = MemSaveLoadControl.SaveLoadControl;
                rhgcontrol = RGHControl.RGH_Ctrl;

                //functions

                d1_functions = new Diode1_Functions();
                // From here on each Functions class is instantiated with no arguments. Reordering
                // these lines is harmless except for RGH_Functions, whose constructor reads data
                // from the RGH control immediately.
                d2_functions = new Diode2_Functions();
                alarm_functions = new Alarm_Functions();
                burst_functions = new Burst_Functions();
                pc_functions = new PC_Functions();
                pe_funtions = new Pulse_Energy_Functions();
                power_functions = new Power_Functions();
                power_mon_function = new Power_Monitor_Functions();
                piv_functions = new PIV_Functions();
                pulse_functions = new Pulse_Functions();
                temp_functions = new Temperature_Functions();
                sys_functions = new System_Functions();
                sys_info_funtions = new Sys_Info_Functions();
                memfunctions = new MemoryFunctions();
                // RGH_Functions reads RGHControl.RGH_Ctrl.BurstData during construction and keeps
                // that reference, so its group pulse setters later consult whatever object the
                // property returned at this moment.
                rgh_burst_functions = new RGH_Functions();
                phase_match_functions = new PhaseMatchMotorFunctions();
                beam_sep_functions = new BeamSepMotorFunctions();
                x_motor_functions = new XMotorFunctions();
                y_motor_functions = new YMotorFunctions();
                power_atten_functions = new PAMotorFunctions();
                genmtr1_function = new Gen1MtrFunctions();
                genmtr2_function = new Gen2MtrFunctions();
                genmtr3_function = new Gen3MtrFunctions();
                crystal_functions = new CrystalMotorFunctions();
                // Every motor wrapper, this one included, fetches MotorControl.MOTR_CTRL itself,
                // so building them in any order produces the same result.
                motorfunctions = new MotorFunctions();
            }
           
           
            //Singleton
            public static _Controller CMD_CTRL
            {
                // Lazy creation: the first read runs the private constructor and stores the result
                // in COMMAND, and every later read returns that stored object. No static control
                // property is touched until some caller first asks for the controller.
                get
                {
                    // A null COMMAND means the controller has not been built yet; once assigned it
                    // is never cleared.
                    if (COMMAND == null)
                    { COMMAND = new _Controller(); }
                    return COMMAND;
                }
            }

            #region RAW_COMMANDS
            /// <summary>
            /// Passes the string unchanged to the raw command control's Update. No check for null
            /// or empty text is made at this level, so the control decides how to handle those.
            /// </summary>
            public void UpdateRawCmd(string cmd)
            {
                raw_ctrl.Update(cmd);
            }
            /// <summary>
            /// Sends cmd through raw_ctrl.SendCommand exactly as given. This is the same control
            /// the RS232 property exposes, so both routes share one object.
            /// </summary>
            public void Raw_Send(string cmd)
            {
                raw_ctrl.SendCommand(cmd);
            }
            #endregion
            #region Memory
            /// <summary>
            /// Routes a string to MemSaveLoadControl.Update through the memcontrol field fetched in
            /// the constructor.
            /// </summary>
            public void UpdateMemControl(string cmd)
            {
                memcontrol.Update(cmd);
            }
            /// <summary>
            /// Wraps file save and restore. It fetches MemSaveLoadControl.SaveLoadControl itself,
            /// so it and the controller's memcontrol field come from the same static property.
            /// </summary>
            public class MemoryFunctions
            {
                private MemSaveLoadControl memcontrol;
                public MemoryFunctions()
                {
                    memcontrol = MemSaveLoadControl.SaveLoadControl;
                }
                /// <summary>
                /// Read through to the control on every get, so it returns whatever ProgressData
                /// object the control holds at that moment rather than a snapshot.
                /// </summary>
                public MemCtrl_Data ProgressData
                {
                    get { return memcontrol.ProgressData; }
                }
                /// <summary>
                /// Passes the file name through untouched. Nothing is caught here, so any exception
                /// raised by the control reaches the caller.
                /// </summary>
                public void SaveMemToFile(string filename)
                {
                    memcontrol.SaveMemToFile(filename);
                }
                /// <summary>
                /// Maps onto the control's FileToMemory. As with saving, the name is not checked
                /// here and errors propagate unchanged.
                /// </summary>
                public void RestoreMemoryFromFile(string filename)
                {
                    memcontrol.FileToMemory(filename);
                }
            }
            #endregion
            
            #region ALARM
            /// <summary>
            /// Hands a string to AlarmControl.Update; the Alarm_Functions wrapper below never calls
            /// this itself.
            /// </summary>
            public void UpdateAlarm(string cmd)
            {
                alarmcontrol.Update(cmd);

            }
            /// <summary>
            /// Nearly every method here is a fixed-argument call. Each ON/OFF pair calls
            /// Alarm_Turn_ON_OFF with one ALARMS member and one STATE, so a caller picks the alarm
            /// and the state by choosing a method rather than by passing values.
            /// </summary>
            public class Alarm_Functions
            {
                private AlarmControl alarmcontrol;
                public Alarm_Functions()
                {
                    alarmcontrol = AlarmControl.ALARMCTRL;
                }
                /// <summary>
                /// Evaluated on each access by asking the control for its ALARM_DATA, so callers
                /// always see the control's current data object.
                /// </summary>
                public AlarmControl_Data ALARM_DATA
                {
                    get
                    {
                        return alarmcontrol.ALARM_DATA;
                    }
                }

                /// <summary>
                /// No arguments and no confirmation; the clear goes to the control in one call.
                /// </summary>
                public void Alarms_Clear_All()
                {
                    alarmcontrol.ClearAllAlarms();
                }
                /// <summary>
                /// Maps onto Read_Alarm_Memory. The method returns nothing, so any values it
                /// produces are not available from this call.
                /// </summary>
                public void Alarm_Get_Alarms()
                {
                    alarmcontrol.Read_Alarm_Memory();
                }
                /// <summary>
                /// Maps onto Poll_Error. Like the other Get-style calls here it returns void.
                /// </summary>
                public void Alarm_Poll_Errors()
                {
                    alarmcontrol.Poll_Error();
                }
                /// <summary>
                /// Diode alarm pair: ON and OFF differ only in the STATE value passed.
                /// </summary>
                public void Alarm_Diode_Temp_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Diode, Com_Utility.STATE.ON);
                }
                public void Alarm_Diode_Temp_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Diode, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Humidity alarm pair; same pattern as above with ALARMS.Humidity.
                /// </summary>
                public void Alarm_Humidity_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Humidity, Com_Utility.STATE.ON);
                }
                public void Alarm_Humidity_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Humidity, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// SHG alarm pair, passing ALARMS.SHG with ON or OFF.
                /// </summary>
                public void Alarm_SHG_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.SHG, Com_Utility.STATE.ON);
                }
                public void Alarm_SHG_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.SHG, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// THG alarm pair, passing ALARMS.THG with ON or OFF.
                /// </summary>
                public void Alarm_THG_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.THG, Com_Utility.STATE.ON);
                }
                public void Alarm_THG_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.THG, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Uses ALARMS._4HG; a C# identifier cannot begin with a digit, hence the leading
                /// underscore on the enum member.
                /// </summary>
                public void Alarm_4HG_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS._4HG, Com_Utility.STATE.ON);
                }
                public void Alarm_4HG_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS._4HG, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Same pattern with ALARMS._5HG.
                /// </summary>
                public void Alarm_5HG_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS._5HG, Com_Utility.STATE.ON);
                }
                public void Alarm_5HG_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS._5HG, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.L_Crystal with ON or OFF.
                /// </summary>
                public void Alarm_Laser_Crystal_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.L_Crystal, Com_Utility.STATE.ON);
                }
                public void Alarm_Laser_Crystal_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.L_Crystal, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.QSW. Alarm_QSWITCH_ON further down passes ALARMS.Q_switch instead,
                /// a different enum member, so the two pairs are not aliases of one another.
                /// </summary>
                public void Alarm_QSW_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.QSW, Com_Utility.STATE.ON);
                }
                public void Alarm_QSW_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.QSW, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// LDD1 and LDD2 here use ALARMS.LDD1 and LDD2, while the Current pairs below pass
                /// the separate members LDD1_current and LDD2_current.
                /// </summary>
                public void Alarm_LDD1_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD1, Com_Utility.STATE.ON);
                }
                public void Alarm_LDD1_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD1, Com_Utility.STATE.OFF);
                }
                public void Alarm_LDD2_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD2, Com_Utility.STATE.ON);
                }
                public void Alarm_LDD2_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD2, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Current alarm for LDD1 (ALARMS.LDD1_current), distinct from the LDD1 pair above.
                /// </summary>
                public void Alarm_LDD1Current_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD1_current, Com_Utility.STATE.ON);
                }
                public void Alarm_LDD1Current_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD1_current, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Current alarm for LDD2 (ALARMS.LDD2_current).
                /// </summary>
                public void Alarm_LDD2Current_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD2_current, Com_Utility.STATE.ON);
                }
                public void Alarm_LDD2Current_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.LDD2_current, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.Q_switch, not ALARMS.QSW; see the QSW pair above.
                /// </summary>
                public void Alarm_QSWITCH_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Q_switch, Com_Utility.STATE.ON);
                }
                public void Alarm_QSWITCH_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Q_switch, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.Wet with ON or OFF.
                /// </summary>
                public void Alarm_WetSensor_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Wet, Com_Utility.STATE.ON);
                }
                public void Alarm_WetSensor_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Wet, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.Flow with ON or OFF.
                /// </summary>
                public void Alarm_Flow_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Flow, Com_Utility.STATE.ON);
                }
                public void Alarm_Flow_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Flow, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Passes ALARMS.Shutter with ON or OFF.
                /// </summary>
                public void Alarm_ShutterSensor_ON()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Shutter, Com_Utility.STATE.ON);
                }
                public void Alarm_ShutterSensor_OFF()
                {
                    alarmcontrol.Alarm_Turn_ON_OFF(AlarmControl.ALARMS.Shutter, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// The rate arrives as a string and is passed unparsed; any range or format rule
                /// belongs to Set_Flow_Rate_Calibration.
                /// </summary>
                public void Alarm_Set_FlowRate_Calibration(string flowrate)
                {
                    alarmcontrol.Set_Flow_Rate_Calibration(flowrate);
                }
                /// <summary>
                /// Paired reader for the calibration set above; returns void.
                /// </summary>
                public void Alarm_Get_FlowRate_Calibration()
                {
                    alarmcontrol.Get_Flow_Rate_Calibration();
                }
                /// <summary>
                /// Maps onto Set_Flowrate_Thresh with the threshold text unchanged.
                /// </summary>
                public void Alarm_Set_Low_Flow_Threshold(string lowflow)
                {
                    alarmcontrol.Set_Flowrate_Thresh(lowflow);
                }
                public void Alarm_Get_Low_Flow_Threshold()
                {
                    alarmcontrol.Get_Flowrate_Thresh();
                }
                /// <summary>
                /// Maps onto Set_High_Humid_Thresh with the threshold text unchanged;
                /// Alarm_Get_High_Humidity_Threshold is its reader.
                /// </summary>
                public void Alarm_Set_High_Humidity_Threshold(string high_humidity)
                {
                    alarmcontrol.Set_High_Humid_Thresh(high_humidity);
                }
                public void Alarm_Get_High_Humidity_Threshold()
                {
                    alarmcontrol.Get_High_Humid_Thresh();
                }
            }

            #endregion
            #region BURST MODE
            /// <summary>
            /// Hands a string to BurstControl.Update.
            /// </summary>
            public void UpdateBurst(string cmd)
            {
                burstcontrol.Update(cmd);
            }
            /// <summary>
            /// Thin wrapper over BurstControl. It keeps its own reference from
            /// BurstControl.BURSTCTRL rather than using the controller's field.
            /// </summary>
            public class Burst_Functions
            {
                private BurstControl burstcontrol;
                public Burst_Functions()
                {
                    burstcontrol = BurstControl.BURSTCTRL;
                }
                /// <summary>
                /// Reads through to the control's Burst_Data on each access.
                /// </summary>
                public BurstControl_Data Burst_Data
                {
                    get { return burstcontrol.Burst_Data; }
                }
                /// <summary>
                /// cmd is forwarded to Fire_Burst as given; its meaning is decided by the control.
                /// </summary>
                public void Burst_Fire_Cycle(string cmd)
                {
                    burstcontrol.Fire_Burst(cmd);
                }
                /// <summary>
                /// All six fields are strings and are passed to Set_Entry in the same order, so num
                /// selects the table entry and the rest fill it. Nothing is parsed or range-checked
                /// here.
                /// </summary>
                public void Burst_Set_Entry_For_Table(string num, string rep_rate, string offtime, string delay, string pulses, string energy)
                {
                    burstcontrol.Set_Entry(num, rep_rate, offtime, delay, pulses, energy);
                }
                /// <summary>
                /// Despite the Table name this asks for a single entry: num goes straight to
                /// Get_Entry.
                /// </summary>
                public void Burst_Get_Table(string num)
                {
                    burstcontrol.Get_Entry(num);
                }
            }
            #endregion
            #region DIODE1
            /// <summary>
            /// Hands a string to Diode_1_Control.Update.
            /// </summary>
            public void UpdateD1(string cmd)
            {
                D1control.Update(cmd);
            }
            /// <summary>
            /// Besides the diode 1 control, this wrapper holds the pulse and temperature controls,
            /// because it also sets pulse width and the diode's normal temperature for convenience.
            /// </summary>
            public class Diode1_Functions
            {
                private Diode_1_Control D1control;
                private PulseControl pulse_ctrl;
                private TemperatureControl temp_ctrl;
                public Diode1_Functions()
                {
                    D1control = Diode_1_Control.D1CTRL;
                    pulse_ctrl = PulseControl.PULSECTRL;
                    temp_ctrl = TemperatureControl.TEMP_CTRL;
                }
                /// <summary>
                /// Read through to D1control.D1_Data on every access.
                /// </summary>
                public Diode1_Data D1_Data
                {
                    get
                    {
                        return D1control.D1_Data;
                    }
                }
                /// <summary>
                /// Current text goes to Set_Current unparsed; the same holds for every other diode
                /// setter below.
                /// </summary>
                public void D1_Set_Current(string data)
                {
                    D1control.Set_Current(data);
                }
                public void D1_Get_Current()
                {
                    D1control.Get_Current();
                }
                /// <summary>
                /// Maps onto Get_Actual_Current, distinct from Get_Current above.
                /// </summary>
                public void D1_Get_Act_Cur()
                {
                    D1control.Get_Actual_Current();
                }
                /// <summary>
                /// High-current setter and its readers; D1_Get_Hi_Volts below has no matching
                /// setter in this class.
                /// </summary>
                public void D1_Set_Hi_Current(string data)
                {
                    D1control.Set_High_Current(data);
                }
                public void D1_Get_Hi_Current()
                {
                    D1control.Get_High_Current();
                }
                public void D1_Get_Hi_Volts()
                {
                    D1control.Get_High_Volts();
                }
                /// <summary>
                /// Simmer current exists only on diode 1; Diode2_Functions has no simmer methods.
                /// </summary>
                public void D1_Set_Simmer_Current(string data)
                {
                    D1control.Set_Simmer_Current(data);
                }
                public void D1_Get_Simmer_Current()
                {
                    D1control.Get_Simmer_Current();
                }
                /// <summary>
                /// Maps onto Set_Max_Scale_Set_Current, while D1_Set_Meas_Current_Max maps onto
                /// Set_Max_Scale_Meas_Current; the two are separate values.
                /// </summary>
                public void D1_Set_Current_Max(string data)
                {
                    D1control.Set_Max_Scale_Set_Current(data);
                }
                public void D1_Get_Max_Set_Current()
                {
                    D1control.Get_Max_Scale_Set_Current();
                }
                public void D1_Set_Meas_Current_Max(string data)
                {
                    D1control.Set_Max_Scale_Meas_Current(data);
                }
                public void D1_Get_Max_Meas_Current()
                {
                    D1control.Get_Max_Scale_Meas_Current();
                }
                /// <summary>
                /// Maps onto Set_Max_Scale_Volt with the text unchanged.
                /// </summary>
                public void D1_Set_Max_Volts(string data)
                {
                    D1control.Set_Max_Scale_Volt(data);
                }
                public void D1_Get_Max_Volts()
                {
                    D1control.Get_Max_Scale_Volt();
                }
                /// <summary>
                /// Hours reader and setter pass through to Get_HRS and Set_HRS.
                /// </summary>
                public void D1_Get_Hrs()
                {
                    D1control.Get_HRS();
                }
                public void D1_Set_Hrs(string hrs)
                {
                    D1control.Set_HRS(hrs);
                }
                /// <summary>
                /// High and low current limits are separate calls, each taking one string.
                /// </summary>
                public void D1_Set_High_Current_Limit(string limit)
                {
                    D1control.Set_High_Current_Limit(limit);
                }
                public void D1_Get_High_Current_Limit()
                {
                    D1control.Get_High_Current_Limit();
                }
                public void D1_Set_Low_Current_Limit(string limit)
                {
                    D1control.Set_Low_Current_Limit(limit);
                }
                public void D1_Get_Low_Current_Limit()
                {
                    D1control.Get_Low_Current_Limit();
                }
                /// <summary>
                /// Reads PW_DELAL_TIME from the shared PulseControl data at call time. If it is the
                /// empty string the method returns with no call and no error; otherwise, for
                /// example with a cached delay of "5", it sends Set_Pulse_Width(width, "5").
                /// </summary>
                public void Set_Pulse_Width(string width)
                {
                    //For some reason the protocol requires the pulse delay data to send this command! So assuming I have it already from get funcs.. 
                    if (pulse_ctrl.PUSLSE_DATA.PW_DELAL_TIME == string.Empty) return;
                    pulse_ctrl.Set_Pulse_Width(width, pulse_ctrl.PUSLSE_DATA.PW_DELAL_TIME);
                }
                /// <summary>
                /// Fixes the target to TEMPERATURE.Diode and the type to Normal, so only the value
                /// varies.
                /// </summary>
                public void Temp_Set_Norm(string data)
                {
                    temp_ctrl.Set_Temp(data, TemperatureControl.TEMPERATURE.Diode, TemperatureControl.Type.Normal);
                }
                /// <summary>
                /// User current limit setter and reader; both map onto Diode_1_Control.
                /// </summary>
                public void Set_UserCurrentLimit(string current)
                {
                    D1control.Set_User_CurrentLimit(current);
                }
                public void Get_UserCurrentLimit()
                {
                    D1control.Get_User_CurrentLimit();
                }
                /// <summary>
                /// Only diode 1 exposes the PIV maximum current pair.
                /// </summary>
                public void Set_PivMaxCurrent(string current)
                {
                    D1control.Set_Piv_Max_Current(current);
                }
                public void Get_PivMaxCurrent()
                {
                    D1control.Get_Piv_Max_Current();
                }

            }
                          
            #endregion
            #region DIODE2
            /// <summary>
            /// Hands a string to Diode_2_Control.Update.
            /// </summary>
            public void UpdateD2(string cmd)
            {
                D2control.Update(cmd);
            }
            /// <summary>
            /// Mirrors Diode1_Functions for diode 2, without the simmer, pulse-width or PIV-maximum
            /// methods. It also holds the temperature control for Temp_Set_Norm.
            /// </summary>
            public class Diode2_Functions
            {
                private Diode_2_Control D2control;
                private TemperatureControl temp_ctrl;
                public Diode2_Functions()
                {
                    D2control = Diode_2_Control.D2CTRL;
                    temp_ctrl = TemperatureControl.TEMP_CTRL;
                }
                /// <summary>
                /// Read through to D2control.D2_Data on every access.
                /// </summary>
                public Diode2_Data D2_Data
                {
                    get
                    {
                        return D2control.D2_Data;
                    }
                }
                /// <summary>
                /// The string goes to Set_Current unparsed.
                /// </summary>
                public void D2_Set_Current(string data)
                {
                    D2control.Set_Current(data);
                }
                public void D2_Get_Current()
                {
                    D2control.Get_Current();
                }
                public void D2_Get_Act_Cur()
                {
                    D2control.Get_Actual_Current();
                }
                public void D2_Set_Hi_Current(string data)
                {
                    D2control.Set_High_Current(data);
                }
                public void D2_Get_Hi_Current()
                {
                    D2control.Get_High_Current();
                }
                public void D2_Get_Hi_Volts()
                {
                    D2control.Get_High_Volts();
                }
                /// <summary>
                /// Calls Set_Max_Scale_Set_Curret, the name the Diode_2_Control method carries; the
                /// diode 1 wrapper calls Set_Max_Scale_Set_Current.
                /// </summary>
                public void D2_Set_Current_Max(string data)
                {
                    D2control.Set_Max_Scale_Set_Curret(data);
                }
                public void D2_Get_Max_Set_Current()
                {
                    D2control.Get_Max_Scale_Set_Current();
                }
                /// <summary>
                /// Measured-current full-scale setter, separate from the set-current one above.
                /// </summary>
                public void D2_Set_Meas_Current_Max(string data)
                {
                    D2control.Set_Max_Scale_Meas_Current(data);
                }
                public void D2_Get_Max_Meas_Current()
                {
                    D2control.Get_Max_Scale_Meas_Current();
                }
                public void D2_Set_Max_Volts(string data)
                {
                    D2control.Set_Max_Scale_Volt(data);
                }
                public void D2_Get_Max_Volts()
                {
                    D2control.Get_Max_Scale_Volt();
                }
                /// <summary>
                /// Hours pair, as for diode 1.
                /// </summary>
                public void D2_Get_Hrs()
                {
                    D2control.Get_HRS();
                }
                public void D2_Set_Hrs(string hrs)
                {
                    D2control.Set_HRS(hrs);
                }
                /// <summary>
                /// High and low limit pairs pass single strings through.
                /// </summary>
                public void D2_Set_High_Current_Limit(string limit)
                {
                    D2control.Set_High_Current_Limit(limit);
                }
                public void D2_Get_High_Current_Limit()
                {
                    D2control.Get_High_Current_Limit();
                }
                public void D2_Set_Low_Current_Limit(string limit)
                {
                    D2control.Set_Low_Current_Limit(limit);
                }
                public void D2_Get_Low_Current_Limit()
                {
                    D2control.Get_Low_Current_Limit();
                }
                /// <summary>
                /// Unlike the diode 1 version, this sets TEMPERATURE.Laser, not Diode, with type
                /// Normal.
                /// </summary>
                public void Temp_Set_Norm(string data)
                {
                    temp_ctrl.Set_Temp(data, TemperatureControl.TEMPERATURE.Laser, TemperatureControl.Type.Normal);
                }
                /// <summary>
                /// User current limit pair for diode 2.
                /// </summary>
                public void Set_UserCurrentLimit(string current)
                {
                    D2control.Set_User_CurrentLimit(current);
                }
                public void Get_UserCurrentLimit()
                {
                    D2control.Get_User_CurrentLimit();
                }
            }
            #endregion
            #region PC
            /// <summary>
            /// Hands a string to PC_Control.Update.
            /// </summary>
            public void UpdatePC(string cmd)
            {
                pc_control.Update(cmd);
            }
            /// <summary>
            /// Set_Window_Delay accepts either one window/delay pair or two pairs, so each public
            /// setter below takes the one new value and fills the others from PC_DATA. A setter
            /// returns without sending anything if any value it borrows is still the empty string,
            /// so the cached data must be populated before these setters have any effect.
            /// </summary>
            public class PC_Functions
            {
                private PC_Control pc_control;
                public PC_Functions()
                {
                    pc_control = PC_Control.PC_CTRL;
                }
                /// <summary>
                /// Read through to the control on each access; the setters below read it again on
                /// each check, so a change to PC_DATA between the check and the send is picked up.
                /// </summary>
                public PC_Control_Data PC_DATA
                {
                    get
                    {
                        return pc_control.PC_DATA;
                    }
                }
                private void PC_Set_Win_Delay(string window, string delay)
                {
                    pc_control.Set_Window_Delay(window, delay);
                }
                /// <summary>
                /// Needs DELAY1. With DELAY1 = "200", PC_Set_Window1("50") results in
                /// Set_Window_Delay("50", "200"); with DELAY1 empty, nothing is sent.
                /// </summary>
                public void PC_Set_Window1(string window)
                {
                    if (PC_DATA.DELAY1 == string.Empty) return;
                    pc_control.Set_Window_Delay(window, PC_DATA.DELAY1);
                }
                /// <summary>
                /// Needs WINDOW1 and sends the two-value form with the new delay.
                /// </summary>
                public void PC_Set_Delay1(string delay)
                {
                    if (PC_DATA.WINDOW1 == string.Empty) return;
                    pc_control.Set_Window_Delay(PC_DATA.WINDOW1, delay);
                }
                /// <summary>
                /// Four-value form that replaces only window 1. It requires DELAY1, WINDOW2 and
                /// DELAY2 to be non-empty, otherwise it returns silently.
                /// </summary>
                public void PC_Set_Window12(string window)
                {
                    if (PC_DATA.DELAY1 == string.Empty || PC_DATA.WINDOW2 == string.Empty ||
                        PC_DATA.DELAY2 == string.Empty)
                        return;
                    pc_control.Set_Window_Delay(window, PC_DATA.DELAY1, PC_DATA.WINDOW2, PC_DATA.DELAY2);
                }
                /// <summary>
                /// Four-value form that replaces only delay 1, borrowing WINDOW1, WINDOW2 and
                /// DELAY2.
                /// </summary>
                public void PC_Set_Delay12(string delay)
                {
                    if (PC_DATA.WINDOW1 == string.Empty || PC_DATA.WINDOW2 == string.Empty || 
                        PC_DATA.DELAY2 == string.Empty)
                        return;
                    pc_control.Set_Window_Delay(PC_DATA.WINDOW1, delay, PC_DATA.WINDOW2, PC_DATA.DELAY2);
                }
                /// <summary>
                /// Replaces window 2 only. Example: with WINDOW1 "10", DELAY1 "20" and DELAY2 "40",
                /// PC_Set_Window2("30") sends ("10", "20", "30", "40").
                /// </summary>
                public void PC_Set_Window2(string window2)
                {
                    if (PC_DATA.DELAY1 == string.Empty || PC_DATA.WINDOW1 == string.Empty || PC_DATA.DELAY2 == string.Empty)
                        return;
                    pc_control.Set_Window_Delay(PC_DATA.WINDOW1, PC_DATA.DELAY1, window2, PC_DATA.DELAY2);
                }
                /// <summary>
                /// Replaces delay 2 only, borrowing the other three cached values under the same
                /// empty-string guard.
                /// </summary>
                public void PC_Set_Delay2(string delay2)
                {
                    if (PC_DATA.DELAY1 == string.Empty || PC_DATA.WINDOW1 == string.Empty || PC_DATA.WINDOW2 == string.Empty)
                        return;
                    pc_control.Set_Window_Delay(PC_DATA.WINDOW1, PC_DATA.DELAY1, PC_DATA.WINDOW2, delay2);
                }
                      
                private void PC_Set_Win_Delay(string window1, string delay1, string window2, string delay2)
                {
                    pc_control.Set_Window_Delay(window1, delay1, window2, delay2);
                }
                /// <summary>
                /// Returns void, so the window and delay values it produces are not available from
                /// this call.
                /// </summary>
                public void PC_Get_Window_Delay()
                {
                    pc_control.Get_Window_Delay();
                }
                /// <summary>
                /// Low-delay setter; its value is passed as given to Set_Delay_Lo.
                /// </summary>
                public void PC_Low_Delay_Set(string data)
                {
                    pc_control.Set_Delay_Lo(data);
                }
                public void PC_Get_Low_Delay()
                {
                    pc_control.Get_Delay_Lo();
                }
                /// <summary>
                /// High-delay setter, mapped onto Set_Delay_Hi.
                /// </summary>
                public void PC_Set_Hi_Delay(string data)
                {
                    pc_control.Set_Delay_Hi(data);
                }
                public void PC_Get_Hi_Delay()
                {
                    pc_control.Get_Delay_Hi();
                }
                /// <summary>
                /// The Window_Hi and Window_Lo pairs map onto Set_Win_Hi and Set_Win_Lo with the
                /// text unchanged.
                /// </summary>
                public void PC_Set_Window_Hi(string data)
                {
                    pc_control.Set_Win_Hi(data);
                }
                public void PC_Get_Window_Hi()
                {
                    pc_control.Get_Win_Hi();
                }
                public void PC_Set_Window_Lo(string data)
                {
                    pc_control.Set_Win_Lo(data);
                }
                public void PC_Get_Window_Lo()
                {
                    pc_control.Get_Win_Lo();
                }
            }
            #endregion
            #region PIV
            /// <summary>
            /// Hands a string to PIVControl.Update.
            /// </summary>
            public void UpdatePIV(string cmd)
            {
                piv_ctrl.Update(cmd);
            }
            /// <summary>
            /// Wraps PIVControl. The delay and off-time setters combine one new value with a cached
            /// partner read from PIV_DATA, and the table methods move the energy ratio table cell
            /// by cell, whole, or to and from a file.
            /// </summary>
            public class PIV_Functions
            {
                private PIVControl piv_ctrl;
                public PIV_Functions()
                {
                    piv_ctrl = PIVControl.PIVCTRL;
                }
                #region PIV_COMMANDS
                /// <summary>
                /// Read through on each access; the paired setters below read it at call time.
                /// </summary>
                public PIVControls_DATA PIV_DATA
                {
                    get { return piv_ctrl.PIV_DATA; }
                }
                /// <summary>
                /// Energy setter; the text is not parsed here.
                /// </summary>
                public void PIV_Set_Energy(string data)
                {
                    piv_ctrl.Set_Energy(data);
                }
                public void PIV_Get_Energy()
                {
                    piv_ctrl.Get_Energy();
                }
                /// <summary>
                /// Set_Delay always takes the delay and the pulse separation together. The two
                /// public setters below reach it through this method.
                /// </summary>
                private void PIV_Set_Delay_Time_PulseSepTime(string delay,string pulse_sep_time)
                {
                    piv_ctrl.Set_Delay(delay, pulse_sep_time);
                }
                /// <summary>
                /// Returns silently if the cached Pulse_Sep_Time is null or empty. With
                /// Pulse_Sep_Time = "100", PIV_Set_Delay_Time("20") calls Set_Delay("20", "100").
                /// </summary>
                public void PIV_Set_Delay_Time(string delay)
                {
                    if (PIV_DATA.Pulse_Sep_Time == null || PIV_DATA.Pulse_Sep_Time == string.Empty) return;
                    PIV_Set_Delay_Time_PulseSepTime(delay, PIV_DATA.Pulse_Sep_Time);
                }
                /// <summary>
                /// Keeps the cached Delay and replaces the separation time. It returns without
                /// sending when PIV_DATA.Delay equals the empty string.
                /// </summary>
                public void PIV_Set_Pulse_Sep_Time(string pulse_sep_time)
                {
                    if (PIV_DATA.Delay == string.Empty || PIV_DATA.Delay == string.Empty)
                        return;
                    PIV_Set_Delay_Time_PulseSepTime(PIV_DATA.Delay, pulse_sep_time);
                }
                /// <summary>
                /// Returns void; one request covers both the delay and the pulse separation values.
                /// </summary>
                public void PIV_Get_Delay_Pulse()
                {
                    piv_ctrl.Get_Delay();
                }
                /// <summary>
                /// Set_Off_time needs both off times, so each public setter below borrows the other
                /// from PIV_DATA.
                /// </summary>
                private void PIV_Set_OFF_Time(string off1, string off2)
                {
                    piv_ctrl.Set_Off_time(off1, off2);
                }
                /// <summary>
                /// Sends the new off time 1 with the cached Off_Time2, and returns silently when
                /// that is empty or null.
                /// </summary>
                public void PIV_Set_Offtime1(string off1)
                {
                    if (PIV_DATA.Off_Time2 == string.Empty || PIV_DATA.Off_Time2 == null)
                        return;
                    PIV_Set_OFF_Time(off1, PIV_DATA.Off_Time2);
                }
                /// <summary>
                /// Mirror of the above: the cached Off_Time1 plus the new off time 2, with the same
                /// guard.
                /// </summary>
                public void PIV_Set_Offtime2(string off2)
                {
                    if (PIV_DATA.Off_Time1 == string.Empty || PIV_DATA.Off_Time1 == null)
                        return;
                    PIV_Set_OFF_Time(PIV_DATA.Off_Time1, off2);
                }
                /// <summary>
                /// Writes one ratio-table cell. Row and column are not bounds-checked here, so an
                /// out-of-range index is left to the control.
                /// </summary>
                public void PIV_Set_Energy_Ratio_Table(string data, int row , int column)
                {
                    piv_ctrl.Set_Ratio_Table(data, row, column);
                }
                public void PIV_Get_Off_Time()
                {
                    piv_ctrl.Get_Off_time();
                }
                /// <summary>
                /// Formula offset and parameters A, B and C each have a setter and a reader mapped
                /// onto the matching control method.
                /// </summary>
                public void PIV_Set_Formula_Offset(string offset)
                {
                    piv_ctrl.Set_Formula_Offset(offset);
                }
                public void PIV_Get_Formula_Offset()
                {
                    piv_ctrl.Get_Formula_Offset();
                }
                public void PIV_Set_Formula_ParamA(string paramA)
                {
                    piv_ctrl.Set_Formula_A(paramA);
                }
                public void PIV_Get_Formula_ParamA()
                {
                    piv_ctrl.Get_Formula_A();
                }
                public void PIV_Set_Formula_ParamB(string paramB)
                {
                    piv_ctrl.Set_Formula_B(paramB);
                }
                public void PIV_Get_Formula_ParamB()
                {
                    piv_ctrl.Get_Formula_B();
                }
                public void PIV_Set_Formula_ParamC(string paramC)
                {
                    piv_ctrl.Set_Formula_C(paramC);
                }
                public void PIV_Get_Formula_ParamC()
                {
                    piv_ctrl.Get_Formula_C();
                }
                /// <summary>
                /// The parameterless overload writes the whole table through Set_Ratio_Table_Full,
                /// while the three-argument overload above writes a single cell.
                /// </summary>
                public void PIV_Set_Energy_Ratio_Table()
                {
                    piv_ctrl.Set_Ratio_Table_Full();
                }
                /// <summary>
                /// Full-table read; the overload below takes a row and a column for one cell.
                /// </summary>
                public void PIV_Get_Energy_Ratio_Table()
                {
                    piv_ctrl.Get_Ratio_Table_Full();
                }
                public void PIV_Get_Energy_Ratio_Table(int row, int column)
                {
                    piv_ctrl.Get_Ratio_Table_At(row, column);
                }
                #endregion
                #region PIV_TABLE
                /// <summary>
                /// The two catch blocks rethrow FormatException and OverflowException unchanged,
                /// and every other exception type passes through uncaught, so in all cases the
                /// exception from Load_Ratio_Table_File reaches the caller with its stack intact.
                /// </summary>
                public void PIV_Load_Energy_Ratio_Table(string filename)
                {
                    try
                    {
                        piv_ctrl.Load_Ratio_Table_File(filename); 
                    }
                    catch (FormatException)
                    { throw; }
                    catch (OverflowException)
                    { throw; }
                    
                }
                /// <summary>
                /// No catch here; save errors propagate directly.
                /// </summary>
                public void PIV_Save_Energy_Ratio_Table(string filename)
                {
                    piv_ctrl.Save_Ratio_Table_File(filename);
                }
                #endregion

            }

            #endregion
            #region POWER
            /// <summary>
            /// Hands a string to PowerControl.Update.
            /// </summary>
            public void UpdatePower(string data)
            {
                pwr_ctrl.Update(data);
            }
            /// <summary>
            /// Wraps PowerControl: average, actual and DLS power, the attenuator, user and feedback
            /// limits, and the power-attenuator table. PAMotorFunctions also fetches
            /// PowerControl.PWRCTRL and calls the same attenuator methods.
            /// </summary>
            public class Power_Functions
            {
                private PowerControl pwr_ctrl;
                public Power_Functions()
                {
                    pwr_ctrl = PowerControl.PWRCTRL;
                }
                public PowerControl_Data POW_DATA
                {
                    get { return pwr_ctrl.POW_DATA; }
                }
                /// <summary>
                /// Average-power setter; the text goes to Set_Ave_Power unchanged.
                /// </summary>
                public void Power_Set_Ave(string data)
                {
                    pwr_ctrl.Set_Ave_Power(data);
                }
                public void Power_Get_Ave()
                {
                    pwr_ctrl.Get_Ave_Power();
                }
                /// <summary>
                /// Actual and DLS power have readers only; neither has a setter in this class.
                /// </summary>
                public void Power_Get_Act()
                {
                    pwr_ctrl.Get_Act_Power();
                }
                public void Power_Get_DLS()
                {
                    pwr_ctrl.Get_DLS_Power();
                }
                /// <summary>
                /// Same call PAMotorFunctions.Mtr_Set_PA_To_Table_Index_Value makes, so both routes
                /// produce identical requests.
                /// </summary>
                public void Power_Set_Atten(string data)
                {
                    pwr_ctrl.Set_Pow_Atten(data);
                }
                public void Power_Get_Atten()
                {
                    pwr_ctrl.Get_Pow_Atten();
                }
                /// <summary>
                /// The constant-power user limits come as low/high pairs, each with its own setter
                /// and reader.
                /// </summary>
                public void Set_ConstantPowerUserLimitLow(string powerlimit)
                {
                    pwr_ctrl.Set_UserConstantPowerLimitLow(powerlimit);
                }
                public void Get_ConstantPowerUserLimitLow()
                {
                    pwr_ctrl.Get_UserConstantPowerLimitLow();
                }
                public void Set_ConstantPowerUserLimitHigh(string powerlimit)
                {
                    pwr_ctrl.Set_UserConstantPowerLimitHigh(powerlimit);
                }
                public void Get_ConstantPowerUserLimitHigh()
                {
                    pwr_ctrl.Get_UserConstantPowerLimitHigh();
                }
                /// <summary>
                /// Feedback current and feedback power each have low and high percentage pairs;
                /// every value is passed as text.
                /// </summary>
                public void Set_Feedback_Current_Low(string lowpercent)
                {
                    pwr_ctrl.Set_Feedback_Current_Low(lowpercent);
                }
                public void Get_Feedback_Current_Low()
                {
                    pwr_ctrl.Get_Feedback_Current_Low();
                }
                public void Set_Feedback_Current_High(string highpercent)
                {
                    pwr_ctrl.Set_Feedback_Current_High(highpercent);
                }
                public void Get_Feedback_Current_High()
                {
                    pwr_ctrl.Get_Feedback_Current_High();
                }
                public void Set_Feedback_Power_Low(string lowpercent)
                {
                    pwr_ctrl.Set_Feedback_Power_Low(lowpercent);
                }
                public void Get_Feedback_Power_Low()
                {
                    pwr_ctrl.Get_Feedback_Power_Low();
                }
                public void Set_Feedback_Power_High(string highpercent)
                {
                    pwr_ctrl.Set_Feedback_Power_High(highpercent);
                }
                public void Get_Feedback_Power_High()
                {
                    pwr_ctrl.Get_Feedback_Power_High();
                }
                /// <summary>
                /// This setter takes no argument, so whatever value it applies is decided inside
                /// PowerControl.
                /// </summary>
                public void Set_PMShutterSensor()
                {
                    pwr_ctrl.Set_PMShutterSensor();
                }
                public void Get_PMShutterSensor()
                {
                    pwr_ctrl.Get_PMShutterSensor();
                }
               
                /// <summary>
                /// Whole-table read and write; Set_PA_Table_Full has no parameter here, so the data
                /// comes from the control's own state.
                /// </summary>
                public void Power_Get_PA_Table_Full()
                {
                    pwr_ctrl.Get_PA_Table_Full();
                }
                public void Power_Set_PA_Table_Full()
                {
                    pwr_ctrl.Set_PA_Table_Full();
                }
                /// <summary>
                /// Single-cell write with data, row and column passed through without bounds
                /// checks.
                /// </summary>
                public void Power_Set_PA_Table(string data, int row, int column)
                {
                    pwr_ctrl.Set_PA_Table(data, row, column);
                }
                public void Power_Get_PA_Table(int row, int column)
                {
                    pwr_ctrl.Get_PA_Table(row, column);
                }
                /// <summary>
                /// Setter and reader for the 0 percent value, passed as text.
                /// </summary>
                public void Power_Set_0_percent(string data)
                {
                    pwr_ctrl.Set_0percent(data);
                }
                public void Power_Get_0_percent()
                {
                    pwr_ctrl.Get_0percent();
                }
                /// <summary>
                /// Same rethrow pattern as the PIV loader: every exception from Get_Table_From_File
                /// reaches the caller.
                /// </summary>
                public void Power_Load_PA_Table(string path)
                {
                    try
                    {
                        pwr_ctrl.Get_Table_From_File(path);
                    }
                    catch (FormatException)
                    { throw; }
                    catch (OverflowException)
                    {throw;}
                }
                /// <summary>
                /// start and end are UInt16, so the compiler limits them to 0 through 65535 before
                /// the call. No ordering check between the two is made here.
                /// </summary>
                public void Power_Generate_PA_Table(UInt16 start, UInt16 end)
                {
                    try
                    {
                        pwr_ctrl.Generate_Table_From_Endpoints(start, end);
                    }
                    catch (FormatException)
                    { throw; }
                    catch (OverflowException)
                    { throw; }
                }
            }
            #endregion 
            #region POWER_MONITOR
            /// <summary>
            /// Wraps PowerMonitorControl. Each monitor (D1 through D4, Las, SHG) gets the same set
            /// of table methods, differing only in the Power_Monitors member passed.
            /// </summary>
            public class Power_Monitor_Functions
            {
                private PowerMonitorControl pwr_mon_ctrl;
                public Power_Monitor_Functions()
                {
                    pwr_mon_ctrl = PowerMonitorControl.PWRMON_CTRL;
                }
                /// <summary>
                /// Read through to the control on each access.
                /// </summary>
                public Power_Mon_Data PWR_MON_Data
                {
                    get { return pwr_mon_ctrl.PWR_MON_Data; }
                }
                /// <summary>
                /// The three label pairs pass Labels.shg, thg or _4hg together with the label text.
                /// </summary>
                public void PMON_Set_PSHG_Lbl(string data)
                {
                    pwr_mon_ctrl.Set_Label(PowerMonitorControl.Labels.shg, data);
                }
                public void PMON_Get_PSHG_Lbl()
                {
                    pwr_mon_ctrl.Get_Label(PowerMonitorControl.Labels.shg);
                }
                public void PMON_Set_PTHG_Lbl(string data)
                {
                    pwr_mon_ctrl.Set_Label(PowerMonitorControl.Labels.thg, data);
                }
                public void PMON_Get_PTHG_Lbl()
                {
                    pwr_mon_ctrl.Get_Label(PowerMonitorControl.Labels.thg);
                }
                public void PMON_Set_P4hg_Lbl(string data)
                {
                    pwr_mon_ctrl.Set_Label(PowerMonitorControl.Labels._4hg, data);
                }
                public void PMON_Get_P4hg_Lbl()
                {
                    pwr_mon_ctrl.Get_Label(PowerMonitorControl.Labels._4hg);
                }
                /// <summary>
                /// The wrapper takes (data, index) but Set_PMonTable expects (monitor, index,
                /// data); every per-monitor setter below reorders the arguments the same way.
                /// </summary>
                public void PMON_Set_D1_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.D1,index,data);
                }
                /// <summary>
                /// The no-argument overload reads the whole table via Get_Full_Table; the int
                /// overload below reads one index.
                /// </summary>
                public void PMON_Get_D1_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.D1);
                }
                public void PMON_Get_D1_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.D1, index);
                }
                /// <summary>
                /// D2 table set and read, same reordering as D1.
                /// </summary>
                public void PMON_Set_D2_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.D2, index, data);
                }
                public void PMON_Get_D2_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.D2);
                }
                public void PMON_Get_D2_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.D2, index);
                }
                /// <summary>
                /// D3 table set and read, same pattern.
                /// </summary>
                public void PMON_Set_D3_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.D3, index, data);
                }
                public void PMON_Get_D3_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.D3);
                }
                public void PMON_Get_D3_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.D3, index);
                }
                /// <summary>
                /// D4 table set and read, same pattern.
                /// </summary>
                public void PMON_Set_D4_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.D4, index, data);
                }
                public void PMON_Get_D4_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.D4);
                }
                public void PMON_Get_D4_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.D4, index);
                }
                /// <summary>
                /// Laser monitor table, using Power_Monitors.Las.
                /// </summary>
                public void PMON_Set_Las_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.Las, index, data);
                }
                public void PMON_Get_Las_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.Las);
                }
                public void PMON_Get_Las_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.Las, index);
                }
                /// <summary>
                /// SHG monitor table, using Power_Monitors.SHG.
                /// </summary>
                public void PMON_Set_SHG_Table(string data, int index)
                {
                    pwr_mon_ctrl.Set_PMonTable(PowerMonitorControl.Power_Monitors.SHG, index, data);
                }
                public void PMON_Get_SHG_Table()
                {
                    pwr_mon_ctrl.Get_Full_Table(PowerMonitorControl.Power_Monitors.SHG);
                }
                public void PMON_Get_SHG_Table(int index)
                {
                    pwr_mon_ctrl.Get_PMonTable_With_Index(PowerMonitorControl.Power_Monitors.SHG, index);
                }
                /// <summary>
                /// Exceptions from Load_Table_File all reach the caller; the catch blocks only
                /// rethrow.
                /// </summary>
                public void PMON_Load_Table_File(string filename)
                {
                    try
                    {
                        pwr_mon_ctrl.Load_Table_File(filename);
                    }
                    catch (FormatException)
                    { throw; }
                    catch (OverflowException)
                    { throw; }
                }
                /// <summary>
                /// Loads the default table with no argument; errors propagate the same way as for
                /// the file loader.
                /// </summary>
                public void PMON_Load_Table_Default()
                {
                    try
                    {
                        pwr_mon_ctrl.Load_Table_Default(); 
                    }
                    catch (FormatException)
                    { throw; }
                    catch (OverflowException)
                    { throw; }
                }
                /// <summary>
                /// Each of these full-table setters calls Set_Full_PM_To_Memory with one monitor
                /// and no data argument, so the values sent are whatever the control already holds
                /// for that monitor.
                /// </summary>
                public void PMON_Set_D1_Full_Table()
                {
                    pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.D1);
                }
                public void PMON_Set_D2_Full_Table()
                {
                    pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.D2);
                }
                public void PMON_Set_D3_Full_Table()
                {
                    pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.D3);
                }
                public void PMON_Set_D4_Full_Table()
                {
                    pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.D4);
                }
                public void PMON_Set_PMLaser_Full_Table()
                    {
                        pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.Las);
                    }
                public void PMON_Set_PMSHG_Full_Table()
                    {
                        pwr_mon_ctrl.Set_Full_PM_To_Memory(PowerMonitorControl.Power_Monitors.SHG);
                    }
                /// <summary>
                /// A single read with no monitor argument, whereas the Max_Scale setters below are
                /// per monitor.
                /// </summary>
                public void PMON_Get_Max_Scale_DLS()
                {
                    pwr_mon_ctrl.Get_Max_Scale();
                }
                /// <summary>
                /// Each Max_Scale setter passes one monitor and the value text to Set_Max_Scale.
                /// </summary>
                public void PMON_Set_Max_Scale_D1(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.D1, data);
                }
                public void PMON_Set_Max_Scale_D2(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.D2, data);
                }
                public void PMON_Set_Max_Scale_D3(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.D3, data);
                }
                public void PMON_Set_Max_Scale_D4(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.D4, data);
                }
                public void PMON_Set_Max_Scale_Laser(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.Las, data);
                }
                public void PMON_Set_Max_Scale_SHG(string data)
                {
                    pwr_mon_ctrl.Set_Max_Scale(PowerMonitorControl.Power_Monitors.SHG, data);
                }
            }
            /// <summary>
            /// Hands a string to PowerMonitorControl.Update.
            /// </summary>
            public void UpdatePowerMonitor(string data)
            {
                pwr_mon_ctrl.Update(data);
            }
            #endregion 
            #region PULSE
            /// <summary>
            /// Hands a string to PulseControl.Update.
            /// </summary>
            public void UpdatePulse(string data)
            {
                puls_ctrl.Update(data);
            }
            /// <summary>
            /// Wraps PulseControl: numeric settings pass through as strings, while each feature
            /// switch calls Control_ON_OFF with a fixed Status member and an ON or OFF state.
            /// </summary>
            public class Pulse_Functions
            {
                private PulseControl puls_ctrl;
                public Pulse_Functions()
                {
                    puls_ctrl = PulseControl.PULSECTRL;
                }
                /// <summary>
                /// Returns the control's PUSLSE_DATA, the same data
                /// Diode1_Functions.Set_Pulse_Width reads its cached delay from.
                /// </summary>
                public PulseControl_Data PULSE_DATA
                {
                    get
                    {
                        return puls_ctrl.PUSLSE_DATA;
                    }
                }
                /// <summary>
                /// Unlike the diode 1 shortcut, the caller supplies both width and delay, so
                /// nothing depends on cached data.
                /// </summary>
                public void Pulse_Set_Width(string width, string delay)
                {
                    puls_ctrl.Set_Pulse_Width(width, delay);
                }
                public void Pulse_Get_Width()
                {
                    puls_ctrl.Get_Pulse_Width();
                }
                /// <summary>
                /// Internal frequency, duty-control time, external sync threshold, Q-switch off
                /// time and ramp time each map onto one setter and one reader.
                /// </summary>
                public void Pulse_Set_Internal_Freq(string data)
                {
                    puls_ctrl.Set_Int_Freq(data);
                }
                public void Pulse_Get_Internal_Freq()
                {
                    puls_ctrl.Get_Int_Freq();
                }
                public void Pulse_Set_DutyCtrl_Time(string data)
                {
                    puls_ctrl.Set_DT_Ctrl_Time(data);
                }
                public void Pulse_Get_DutyCtrl_Time()
                {
                    puls_ctrl.Get_DT_Ctrl_Time();
                }
                public void Pulse_Set_EXT_Sync_Thresh(string data)
                {
                    puls_ctrl.Set_ext_sync_thresh(data);
                }
                public void Pulse_Get_EXT_Sync_Thresh()
                {
                    puls_ctrl.Get_ext_sync_thresh();
                }
                public void Pulse_Set_QSW_Offtime(string data)
                {
                    puls_ctrl.Set_Qsw_offtime(data);
                }
                public void Pulse_Get_QSW_Offtime()
                {
                    puls_ctrl.Get_Qsw_offtime();
                }
                public void Pulse_Set_Ramp_Time(string data)
                {
                    puls_ctrl.Set_Ramp_Time(data);
                }
                public void Pulse_Get_Ramp_Time()
                {
                    puls_ctrl.Get_Ramp_Time();
                }
                /// <summary>
                /// The 28h and 38h status reads map onto Get_stat_28_memcmd and Get_stat_38_memcmd.
                /// </summary>
                public void Pulse_Get_Stat_28h()
                {
                    puls_ctrl.Get_stat_28_memcmd();
                }
                public void Pulse_Get_Stat_38h()
                {
                    puls_ctrl.Get_stat_38_memcmd();
                }
                public void Pulse_DiodeMode_P()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.D_MODE, Com_Utility.STATE.ON);
                }
                public void Pulse_DiodeMode_I()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.D_MODE, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// FPS, QSW, PIV, external frequency and gate, duty control, FPK, pulse tracking
                /// and thermal gate each follow the ON/OFF pattern with their own Status member.
                /// </summary>
                public void Pulse_FPS_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.FPS,Com_Utility.STATE.ON);
                }
                public void Pulse_FPS_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.FPS, Com_Utility.STATE.OFF);
                }
                public void Pulse_QSW_Enable()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.QSW, Com_Utility.STATE.ON);
                }
                public void Pulse_QSW_Disable()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.QSW, Com_Utility.STATE.OFF);
                }
                public void Pulse_PIV_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.PIV, Com_Utility.STATE.ON);
                }
                public void Pulse_PIV_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.PIV, Com_Utility.STATE.OFF);
                }
                public void Pulse_Ext_Freq_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.EXT_FREQ, Com_Utility.STATE.ON);
                }
                public void Pulse_Ext_Freq_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.EXT_FREQ, Com_Utility.STATE.OFF);
                }
                public void Pulse_Ext_Gate_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.EXT_GATE, Com_Utility.STATE.ON);
                }
                public void Pulse_Ext_Gate_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.EXT_GATE, Com_Utility.STATE.OFF);
                }
                public void Pulse_DutyCtrl_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.DUTY_CTRL, Com_Utility.STATE.ON);
                }
                public void Pulse_DutyCtrl_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.DUTY_CTRL, Com_Utility.STATE.OFF);
                }
                public void Pulse_FPK_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.FPK, Com_Utility.STATE.ON);
                }
                public void Pulse_FPK_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.FPK, Com_Utility.STATE.OFF);
                }
                public void Pulse_Track_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.PULSE_TRACK, Com_Utility.STATE.ON);
                }
                public void Pulse_Track_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.PULSE_TRACK, Com_Utility.STATE.OFF);
                }
                public void Pulse_ThermalGate_ON()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.THERMAL_GATE, Com_Utility.STATE.ON);
                }
                public void Pulse_ThermalGate_OFF()
                {
                    puls_ctrl.Control_ON_OFF(PulseControl.Status.THERMAL_GATE, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Gate delay compensation reader and setter; the delay is passed as text.
                /// </summary>
                public void Pulse_Get_QSW_Offtime_Gate_Delay_Compensate()
                {
                    puls_ctrl.Get_QSW_Gate_Delay_Compensate();
                }
                public void Pulse_Set_QSW_Offtime_Gate_Delay_Compensate(string gate_delay)
                {
                    puls_ctrl.Set_QSW_Gate_Delay_Compensate(gate_delay);
                }
                public void Pulse_Get_Gate_Delay_Timer()
                {
                    puls_ctrl.Get_Gate_Delay_Timer();
                }
                /// <summary>
                /// All four timers are sent together in one call, so changing one still requires
                /// the caller to supply the other three.
                /// </summary>
                public void Pulse_Set_Gate_Delay_Timer(string timerA, string timerB,
                    string timerC, string timerD)
                {
                    puls_ctrl.Set_Gate_Delay_Timer(timerA,timerB,timerC,timerD);
                }
                /// <summary>
                /// User PRF limits, duty-control bounds and ramp-time bounds come as low/high or
                /// min/max pairs, each a setter and reader.
                /// </summary>
                public void Set_UserPRFLimit_Low(string prf)
                {
                    puls_ctrl.Set_UserPRFLimitLow(prf);
                }
                public void Get_UserPRFLimit_Low()
                {
                    puls_ctrl.Get_UserPRFLimitLow();
                }
                public void Set_UserPRFLimit_High(string prf)
                {
                    puls_ctrl.Set_UserPRFLimitHigh(prf);
                }
                public void Get_UserPRFLimit_High()
                {
                    puls_ctrl.Get_UserPRFLimitHigh();
                }
                public void Set_UserDtyCtrlMin(string duty)
                {
                    puls_ctrl.Set_UserDutyMin(duty);
                }
                public void Get_UserDtyCtrlMin()
                {
                    puls_ctrl.Get_UserDutyMin();
                }
                public void Set_UserDtyCtrlMax(string duty)
                {
                    puls_ctrl.Set_UserDutyMax(duty);
                }
                public void Get_UserDtyCtrlMax()
                {
                    puls_ctrl.Get_UserDutyMax();
                }
                public void Set_UserRampMin(string ramp)
                {
                    puls_ctrl.Set_UserRampTimeMin(ramp);
                }
                public void Get_UserRampMin()
                {
                    puls_ctrl.Get_UserRampTimeMin();
                }
                public void Set_UserRampMax(string ramp)
                {
                    puls_ctrl.Set_UserRampTimeMax(ramp);
                }
                public void Get_UserRampMax()
                {
                    puls_ctrl.Get_UserRampTimeMax();
                }

            }
            #endregion
            #region PULSE_AND_ENERGY
            /// <summary>
            /// Hands a string to PulseEnergyControl.Update.
            /// </summary>
            public void UpdatePE(string data)
            {
                pe_ctrl.Update(data);
            }
            /// <summary>
            /// Wraps PulseEnergyControl: energy, formula, FPS labels and tables, and the five-point
            /// energy table. PE_Energy_Table_Received is the only method in these Functions classes
            /// that returns a value.
            /// </summary>
            public class Pulse_Energy_Functions
            {
                private PulseEnergyControl pe_ctrl;
                public Pulse_Energy_Functions()
                {
                    pe_ctrl = PulseEnergyControl.PULSE_ENERGY_CTRL;
                }
                public PE_Control_Data PE_DATA
                {
                    get
                    {
                        return pe_ctrl.PE_DATA;
                    }
                }
                /// <summary>
                /// Maps onto Set_Pe with the text unchanged.
                /// </summary>
                public void PE_Set_Energy(string data)
                {
                    pe_ctrl.Set_Pe(data);
                }
                public void PE_Get_Energy()
                {
                    pe_ctrl.Get_Pe();
                }
                /// <summary>
                /// Formula setter and reader, passed as text.
                /// </summary>
                public void PE_Set_Formula(string data)
                {
                    pe_ctrl.Set_Formula(data);
                }
                public void PE_Get_Formula()
                {
                    pe_ctrl.Get_Formula();
                }
                /// <summary>
                /// Labels travel in pairs by slot number: slot 1 carries labels 1 and 2, slot 2
                /// carries 3 and 4, slot 3 carries 5 and 6, and slot 4 carries 7 and 8.
                /// </summary>
                public void PE_Set_Table_Label_1_2(string lbl1, string lbl2)
                {
                    pe_ctrl.Set_FPS_Table_Label(1,lbl1, lbl2);
                }
                public void PE_Get_Table_Label_1_2()
                {
                    pe_ctrl.Get_FPS_Table_Label(1);
                }
                /// <summary>
                /// Slot 2 for labels 3 and 4.
                /// </summary>
                public void PE_Set_Table_Label_3_4(string lbl3, string lbl4)
                {
                    pe_ctrl.Set_FPS_Table_Label(2, lbl3, lbl4);
                }
                public void PE_Get_Table_Label_3_4()
                {
                    pe_ctrl.Get_FPS_Table_Label(2);
                }
                /// <summary>
                /// Slot 3 for labels 5 and 6.
                /// </summary>
                public void PE_Set_Table_Label_5_6(string lbl5, string lbl6)
                {
                    pe_ctrl.Set_FPS_Table_Label(3, lbl5, lbl6);
                }
                public void PE_Get_Table_Label_5_6()
                {
                    pe_ctrl.Get_FPS_Table_Label(3);
                }
                /// <summary>
                /// Slot 4 for labels 7 and 8.
                /// </summary>
                public void PE_Set_Table_Label_7_8(string lbl7, string lbl8)
                {
                    pe_ctrl.Set_FPS_Table_Label(4, lbl7, lbl8);
                }
                public void PE_Get_Table_Label_7_8()
                {
                    pe_ctrl.Get_FPS_Table_Label(4);
                }
                /// <summary>
                /// The array goes to Set_FPS as is; its required length is decided by the control.
                /// </summary>
                public void PE_Set_FPS_Entry(string[] table)
                {
                    pe_ctrl.Set_FPS(table);
                }
                public void PE_Get_FPS_Entry()
                {
                    pe_ctrl.Get_FPS();
                }
                public void PE_Get_Energy_Table()
                {
                    pe_ctrl.Get_Energy_Table();
                }
                /// <summary>
                /// The parameter names suggest five fixed points (10, 25, 50, 75, 100), passed to
                /// Set_Energy_Table in that order.
                /// </summary>
                public void PE_Set_Energy_Table(string _10, string _25, string _50, string _75, string _100)
                {
                    pe_ctrl.Set_Energy_Table(_10,_25,_50,_75,_100);
                }
                /// <summary>
                /// Writes a whole FPS table chosen by number; the number is not range-checked here.
                /// </summary>
                public void PE_Set_FPS_Table(string[] data, int table)
                {
                    pe_ctrl.Set_FPS_Table_Entry(data,table);
                }
                public void PE_Get_FPS_Table(int table)
                {
                    pe_ctrl.Get_FPS_Table(table);
                }
                /// <summary>
                /// FormatException and OverflowException are rethrown and other types are not
                /// caught, so every loader error reaches the caller.
                /// </summary>
                public void PE_Load_FPS_Table_File(string file)
                {
                    try
                    {
                        pe_ctrl.Load_FPS_Tables_From_File(file);
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                    catch (OverflowException)
                    { throw; }
                }
                /// <summary>
                /// Returns the control's Energy_Table_Received flag as it stands at the moment of
                /// the call.
                /// </summary>
                public bool PE_Energy_Table_Received()
                {
                    return pe_ctrl.Energy_Table_Received;
                }
            }
            #endregion
            #region FLASH-LAMP-LOW-VOLTAGE
            /// <summary>
            /// Hands a string to RGHControl.Update.
            /// </summary>
            public void Update_RHGCtrl(string data)
            {
                rhgcontrol.Update(data);
            }

            /// <summary>
            /// Wraps RGHControl for state, per-group pulse counts, pulse interval and group delays;
            /// the pulse-count setters combine a new value with one cached in burstdata.
            /// </summary>
            public class RGH_Functions
            {
                private RGHControl rgh_ctrl;
                /// <summary>
                /// The BurstControl_Data reference taken from rgh_ctrl.BurstData in the
                /// constructor; it is not fetched again afterwards.
                /// </summary>
                private BurstControl_Data burstdata;
                public RGH_Functions()
                {
                    rgh_ctrl = RGHControl.RGH_Ctrl;
                    burstdata = rgh_ctrl.BurstData;
                }
                /// <summary>
                /// The enable/disable pair calls Change_State with ON or OFF; Get_RGH_Status
                /// requests the current state.
                /// </summary>
                public void RGH_Enable()
                {
                    rgh_ctrl.Change_State(Com_Utility.STATE.ON);
                }
                public void RGH_Disable()
                {
                    rgh_ctrl.Change_State(Com_Utility.STATE.OFF);
                }
                public void Get_RGH_Status()
                {
                    rgh_ctrl.Get_State();
                }
                /// <summary>
                /// Sends the new group A count together with the cached group B count: with
                /// RGH_No_Pulses_GrpB = "3", Set_No_Pulses_GrpA("5") calls Set_No_Pulses("5", "3").
                /// Unlike the PC and PIV setters, there is no empty-value guard.
                /// </summary>
                public void Set_No_Pulses_GrpA(string pulses)
                {
                    rgh_ctrl.Set_No_Pulses(pulses, burstdata.RGH_No_Pulses_GrpB);
                }
                /// <summary>
                /// Mirror of the above: the cached group A count plus the new group B count.
                /// </summary>
                public void Set_No_Pulses_GrpB(string pulses)
                {
                    rgh_ctrl.Set_No_Pulses(burstdata.RGH_No_Pulses_GrpA, pulses);
                }
                public void Get_No_Pulses()
                { 
                    rgh_ctrl.Get_No_Pulses();
                }
                /// <summary>
                /// Interval and group delay each take a single value, so no cached partner is
                /// involved.
                /// </summary>
                public void Set_Pulse_Interval(string interval)
                {
                    rgh_ctrl.Set_Pulse_Interval(interval);
                }
                public void Get_Pulse_Interval()
                {
                    rgh_ctrl.Get_Pulse_Interval();
                }
                public void Set_Group_Delay(string delay)
                {
                    rgh_ctrl.Set_Group_Delays(delay);
                }
                public void Get_Group_Delay()
                {
                    rgh_ctrl.Get_Group_Delays();
                }
            }
            #endregion
            #region TEMP
            /// <summary>
            /// Hands a string to TemperatureControl.Update.
            /// </summary>
            public void UpdateTemp(string data)
            {
                temp_ctrl.Update(data);
            }
            /// <summary>
            /// Wraps TemperatureControl. Most calls reduce to Set_Temp or Get_Temp with a
            /// TEMPERATURE target and a Type (Normal, High, Low, Actual, Percentage); the SHG oven
            /// and range methods use their own control entry points.
            /// </summary>
            public class Temperature_Functions
            {
                private TemperatureControl temp_ctrl;
                public Temperature_Functions()
                {
                    temp_ctrl = TemperatureControl.TEMP_CTRL;
                }
                public Temperature_Data Temp_Data
                {
                    get { return temp_ctrl.TEMP_DATA; }
                }
                /// <summary>
                /// Always reads TEMPERATURE.Diode with Type.Actual; no other target is reachable
                /// through this method.
                /// </summary>
                public void Temp_Get_Actual()
                {
                    temp_ctrl.Get_Temp(TemperatureControl.TEMPERATURE.Diode, TemperatureControl.Type.Actual);
                }
                /// <summary>
                /// The setter takes any target, but Temp_Get_Norm below always reads Diode, so only
                /// the diode's normal value can be read back here.
                /// </summary>
                public void Temp_Set_Norm(string data,TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Set_Temp(data, temp, TemperatureControl.Type.Normal);
                }
                public void Temp_Get_Norm()
                {
                    temp_ctrl.Get_Temp(TemperatureControl.TEMPERATURE.Diode, TemperatureControl.Type.Normal);
                }

                /// <summary>
                /// Eight values are passed positionally to ResetTemperatures in this fixed order;
                /// swapping arguments changes which reading each value resets.
                /// </summary>
                public void ResetTemperatureValues(string diode, string chiller, string shg, string thg, string fhg, string fihg, string laser, string qsw)
                {
                    temp_ctrl.ResetTemperatures(diode, chiller, shg, thg, fhg, fihg, laser, qsw);
                }

                /// <summary>
                /// High and Low pairs accept any target for both set and get.
                /// </summary>
                public void Temp_Set_High(string data,TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Set_Temp(data, temp, TemperatureControl.Type.High);
                }
                public void Temp_Get_High(TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Get_Temp(temp, TemperatureControl.Type.High);
                }
                public void Temp_Set_Low(string data, TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Set_Temp(data, temp, TemperatureControl.Type.Low);
                }
                public void Temp_Get_Low(TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Get_Temp(temp, TemperatureControl.Type.Low);
                }
                /// <summary>
                /// Sets the Percentage type for any target, while the reader below is fixed to
                /// TEMPERATURE.THG.
                /// </summary>
                public void Temp_Set_Calibration_Percent(string percent,TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.Set_Temp(percent, temp, TemperatureControl.Type.Percentage);
                }
                public void Temp_Get_Calibration_Percent()
                {
                    temp_ctrl.Get_Temp(TemperatureControl.TEMPERATURE.THG, TemperatureControl.Type.Percentage);
                }
                /// <summary>
                /// SHG oven: one read call, and a setter per OvenValues member (Temp, Time, Kp, Ki,
                /// Kd, PwmMax).
                /// </summary>
                public void SHGOven_Get_Data()
                {
                    temp_ctrl.SHGOven_Get();
                }
                /// <summary>
                /// Each of these setters passes the text with one OvenValues member to SHGOven_Set.
                /// </summary>
                public void SHGOven_Set_Temp(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.Temp);
                }
                public void SHGOven_Set_Time(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.Time);
                }
                public void SHGOven_Set_Kp(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.Kp);
                }
                public void SHGOven_Set_Ki(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.Ki);
                }
                public void SHGOven_Set_Kd(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.Kd);
                }
                public void SHGOven_Set_PWM_Max(string data)
                {
                    temp_ctrl.SHGOven_Set(data, TemperatureControl.OvenValues.PwmMax);
                }
                /// <summary>
                /// Oven enable/disable calls SHGOven_On_Off with ON or OFF.
                /// </summary>
                public void SHGOven_Enable()
                {
                    temp_ctrl.SHGOven_On_Off(Com_Utility.STATE.ON);
                }
                public void SHGOven_Disable()
                {
                    temp_ctrl.SHGOven_On_Off(Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Oven_Status_Get is a different control method from GetOvenStatus below, so the
                /// two readers are not interchangeable.
                /// </summary>
                public void OvenBits_Get()
                {
                    temp_ctrl.Oven_Status_Get();
                }
                public void SaveOvenSettingsBits()
                {
                    temp_ctrl.SaveOvenStatus();
                }
                public void GetOvenSettingsBits()
                {
                    temp_ctrl.GetOvenStatus();
                }
                /// <summary>
                /// Oven selections are ints, not strings, and all three go in one call.
                /// </summary>
                public void SaveOvenSelections(int shg, int thg, int _4hg)
                {
                    temp_ctrl.SaveOvenNumberSettings(shg, thg, _4hg);
                }
                public void GetOvenSelections()
                {
                    temp_ctrl.GetOvenNumberSettings();
                }
                /// <summary>
                /// SetLimits takes a bool: false selects the low limit, true the high limit. The
                /// getters below use the same convention.
                /// </summary>
                public void SetRange_Low(string data, TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.SetLimits(data, false, temp);
                }
                public void SetRange_High(string data, TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.SetLimits(data, true, temp);
                }
                public void GetRange_Low(TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.GetLimits(false, temp);
                }
                public void GetRange_High(TemperatureControl.TEMPERATURE temp)
                {
                    temp_ctrl.GetLimits(true, temp);
                }
            }
            #endregion
            #region SYSTEM_CONTROL
            /// <summary>
            /// Hands a string to SystemControl.Update.
            /// </summary>
            public void Update_SysCtrl(string data)
            {
                sys_ctrl.Update(data);
            }
            /// <summary>
            /// Wraps SystemControl: GUI status words, menu bit-words in hex or typed form,
            /// main-menu features, I/O polarity switches and system ON/OFF controls.
            /// </summary>
            public class System_Functions
            {
                private SystemControl sys_ctrl;
                private TemperatureControl temp_ctrl;
                public System_Functions()
                {
                    sys_ctrl = SystemControl.SYS_CTRL;
                    temp_ctrl = TemperatureControl.TEMP_CTRL;
                }
                /// <summary>
                /// The only read/write property in these Functions classes. Both accessors go
                /// straight to sys_ctrl.Block_Sending, so setting it here changes the control's own
                /// flag.
                /// </summary>
                public bool BLOCK_SENDING
                {
                    get { return sys_ctrl.Block_Sending;}
                    set { sys_ctrl.Block_Sending = value;}
                }
                public SystemControl_Data SYS_DATA
                {
                    get { return sys_ctrl.SYS_DATA; }
                }
                /// <summary>
                /// Each GUI status-word pair passes one GUI member (overall, pulse, motor,
                /// optional, power_monitor) with the text.
                /// </summary>
                public void Sys_Set_Gui_Overall(string statusword)
                {
                    sys_ctrl.Gui_Set_Status_Word(statusword,SystemControl.GUI.overall);
                }
                public void Sys_Get_Gui_Overall()
                {
                    sys_ctrl.Gui_Get_Status_Word(SystemControl.GUI.overall);
                }
                public void Sys_Set_Gui_Pulse(string statusword)
                {
                    sys_ctrl.Gui_Set_Status_Word(statusword, SystemControl.GUI.pulse);
                }
                public void Sys_Get_Gui_Pulse()
                {
                    sys_ctrl.Gui_Get_Status_Word(SystemControl.GUI.pulse);
                }
                public void Sys_Set_Gui_Motor(string statusword)
                {
                    sys_ctrl.Gui_Set_Status_Word(statusword, SystemControl.GUI.motor);
                }
                public void Sys_Get_Gui_Motor()
                {
                    sys_ctrl.Gui_Get_Status_Word(SystemControl.GUI.motor);
                }
                public void Sys_Set_Gui_Optional(string statusword)
                {
                    sys_ctrl.Gui_Set_Status_Word(statusword, SystemControl.GUI.optional);
                }
                public void Sys_Get_Gui_Optional()
                {
                    sys_ctrl.Gui_Get_Status_Word(SystemControl.GUI.optional);
                }
                public void Sys_Set_Gui_PwrMon(string statusword)
                {
                    sys_ctrl.Gui_Set_Status_Word(statusword, SystemControl.GUI.power_monitor);
                }
                public void Sys_Get_Gui_PwrMon()
                {
                    sys_ctrl.Gui_Get_Status_Word(SystemControl.GUI.power_monitor);
                }
                /// <summary>
                /// The string overloads send a hex status word for a MENUS member; overloads of the
                /// same name further down take typed menu objects.
                /// </summary>
                public void Sys_Set_Diode_Menu(string statusword)
                {
                    sys_ctrl.Set_HexStatus_Word(statusword, SystemControl.MENUS.Diode);
                }
                public void Sys_Set_Pulse_Menu(string statusword)
                {
                    sys_ctrl.Set_HexStatus_Word(statusword, SystemControl.MENUS.Pulse);
                }
                public void Sys_Set_Harmonic_Menu(string statusword)
                {
                    sys_ctrl.Set_HexStatus_Word(statusword, SystemControl.MENUS.Harmonic);
                }
                public void Sys_Set_MainMenu(string statusword)
                {
                    sys_ctrl.Set_HexStatus_Word(statusword, SystemControl.MENUS.MainMenu);
                }
                /// <summary>
                /// Writes I/O polarity as a hex word; Sys_Get_IO_Polarity reads it back.
                /// </summary>
                public void Sys_Set_IO_Polarity(string statusword) 
                {
                    sys_ctrl.IO_Set_Hex_Word(statusword);
                }
                /// <summary>
                /// The typed form passes a SystemControl_Data.DiodeMenu; Reset and Get variants
                /// follow for each menu.
                /// </summary>
                public void Sys_Set_Diode_Menu(SystemControl_Data.DiodeMenu menu)
                {
                    sys_ctrl.Set_Diode_Menu(menu);
                }
                public void Sys_Reset_Diode_Menu()
                {
                    sys_ctrl.Reset_Diode_Menu();
                }
                public void Sys_Get_Diode_Menu()
                {
                    sys_ctrl.Get_Diode_Menu();
                }
                /// <summary>
                /// Pulse menu typed setter, with its reset and get.
                /// </summary>
                public void Sys_Set_Pulse_Menu(SystemControl_Data.PulseMenu menu)
                {
                    sys_ctrl.Set_Pulse_Menu(menu);
                }
                public void Sys_Reset_Pulse_Menu()
                {
                    sys_ctrl.Reset_Pulse_Menu();
                }
                public void Sys_Get_Pulse_Menu()
                {
                    sys_ctrl.Get_Pulse_Menu();
                }
                /// <summary>
                /// Harmonic menu typed setter, with its reset and get.
                /// </summary>
                public void Sys_Set_Harmonic_Menu(SystemControl_Data.HarmonicMenu menu)
                {
                    sys_ctrl.Set_Harmonic_Menu(menu);
                }
                public void Sys_Reset_Harmonic_Menu()
                {
                    sys_ctrl.Reset_Harmonic_Menu();
                }
                public void Sys_Get_Harmonic_Menu()
                {
                    sys_ctrl.Get_Harmonic_Menu();
                }
                /// <summary>
                /// A single call covers both flow rate and humidity.
                /// </summary>
                public void Sys_Get_Flow_Rate_N_Humidity()
                {
                    sys_ctrl.get_flowrate_humid();
                }
                public void Sys_Set_Max_Shutter_Current(string data)
                {
                    sys_ctrl.Set_Max_Shutter_Open(data);
                }
                public void Sys_Get_Max_Shutter_Current()
                {
                    sys_ctrl.Get_Max_Shutter_Open();
                }
                /// <summary>
                /// Maps onto get_status_08_memcmd.
                /// </summary>
                public void Sys_Get_Status()
                {
                    sys_ctrl.get_status_08_memcmd();
                }
                public void Sys_Get_IO_Polarity()
                {
                    sys_ctrl.Get_IO_Polarity();
                }
                /// <summary>
                /// LDD, shutter, Q-switch, keypad editing, motor steps and chiller are toggled
                /// through Control_ON_OFF with their Status member.
                /// </summary>
                public void Sys_LDD_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.LDD,Com_Utility.STATE.ON);
                }
                public void Sys_LDD_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.LDD,Com_Utility.STATE.OFF);
                }
                public void Sys_Shutter_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Shutter, Com_Utility.STATE.ON);
                }
                public void Sys_Shutter_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Shutter, Com_Utility.STATE.OFF);
                }
                public void Sys_QSW_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Q_SW, Com_Utility.STATE.ON);
                }
                public void Sys_QSW_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Q_SW, Com_Utility.STATE.OFF);
                }
                public void Sys_Keypad_Editing_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Key_Pad, Com_Utility.STATE.ON);
                }
                public void Sys_Keypad_Editing_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Key_Pad, Com_Utility.STATE.OFF);
                }
                public void Sys_Move_MotorSteps_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Motor_Steps, Com_Utility.STATE.ON);
                }
                public void Sys_Move_MotorSteps_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Motor_Steps, Com_Utility.STATE.OFF);
                }
                public void Sys_Chiller_ON()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Chiller, Com_Utility.STATE.ON);
                }
                public void Sys_Chiller_OFF()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Chiller, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Sends Status.Reset_LPS with STATE.OFF; there is no ON counterpart.
                /// </summary>
                public void Sys_Reset_LPS()
                {
                    sys_ctrl.Control_ON_OFF(SystemControl.Status.Reset_LPS, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Each I/O setting has its own control method taking a STATE, rather than sharing
                /// one switch method.
                /// </summary>
                public void Sys_IO_Diode_Temp_ON()
                {
                    sys_ctrl.IO_Diode_Temp_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Diode_Temp_OFF()
                {
                    sys_ctrl.IO_Diode_Temp_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_THG_Temp_ON()
                {
                    sys_ctrl.IO_THG_Temp_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_THG_Temp_OFF()
                {
                    sys_ctrl.IO_THG_Temp_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_Interlock_Latch_ON()
                {
                    sys_ctrl.IO_Interlock_Latch_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Interlock_Latch_OFF()
                {
                    sys_ctrl.IO_Interlock_Latch_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_QSW_Key_ON()
                {
                    sys_ctrl.IO_QSW_Key_Enable_Disable(Com_Utility.STATE.ON);
                }
                public void Sys_IO_QSW_Key_OFF()
                {
                    sys_ctrl.IO_QSW_Key_Enable_Disable(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_QSW_Init_ON()
                {
                    sys_ctrl.IO_QSW_Init_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_QSW_Init_OFF()
                {
                    sys_ctrl.IO_QSW_Init_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_Alarm_Enable()
                {
                    sys_ctrl.IO_Alarm_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Alarm_Disable()
                {
                    sys_ctrl.IO_Alarm_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_Atten_Table_ON()
                {
                    sys_ctrl.IO_Atten_Table_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Atten_Table_OFF()
                {
                    sys_ctrl.IO_Atten_Table_ON_OFF(Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// The TTL Logic_Sel pairs call IO_TTL1_Logic_ON_OFF and IO_TTL2_Logic_ON_OFF,
                /// while the TTL ON/OFF pairs below call the separate Flip methods.
                /// </summary>
                public void Sys_IO_TTL1_Logic_Sel_ON()
                {
                    sys_ctrl.IO_TTL1_Logic_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_TTL1_Logic_Sel_OFF()
                {
                    sys_ctrl.IO_TTL1_Logic_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_TTL2_Logic_Sel_ON()
                {
                    sys_ctrl.IO_TTL2_Logic_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_TTL2_Logic_Sel_OFF()
                {
                    sys_ctrl.IO_TTL2_Logic_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_TTL1_ON()
                {
                    sys_ctrl.IO_TTL1_Flip_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_TTL1_OFF()
                {
                    sys_ctrl.IO_TTL1_Flip_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_TTL2_ON()
                {
                    sys_ctrl.IO_TTL2_Flip_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_TTL2_OFF()
                {
                    sys_ctrl.IO_TTL2_Flip_ON_OFF(Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// The external Q-switch frequency, gate logic and sync logic reversals each pass
                /// ON or OFF to their own method.
                /// </summary>
                public void Sys_IO_Ext_QSW_Freq_Rev_ON()
                {
                    sys_ctrl.IO_Ext_QSW_Freq_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Ext_QSW_Freq_Rev_OFF()
                {
                    sys_ctrl.IO_Ext_QSW_Freq_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_Ext_QSW_Gate_Logic_Rev_ON()
                {
                    sys_ctrl.IO_Ext_QSW_Gate_Logic_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Ext_QSW_Gate_Logic_Rev_OFF()
                {
                    sys_ctrl.IO_Ext_QSW_Gate_Logic_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_IO_Ext_Sync_Logic_Rev_ON()
                {
                    sys_ctrl.IO_Ext_Sync_Logic_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_IO_Ext_Sync_Logic_Rev_OFF()
                {
                    sys_ctrl.IO_Ext_Sync_Logic_ON_OFF(Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Main-menu feature switches for pulse, chiller, harmonic, twin pulse and power
                /// attenuator each call a Main_Menu method with a STATE.
                /// </summary>
                public void Sys_Pulse_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_Pulse_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_Pulse_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_Pulse_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_Chiller_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_Chiller_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_Chiller_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_Chiller_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_Harmonic_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_Harmonic_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_Harmonic_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_Harmonic_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_Twin_Pulse_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_Twin_Pulse_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_Twin_Pulse_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_Twin_Pulse_ON_OFF(Com_Utility.STATE.OFF);
                }
                public void Sys_Power_Attenuator_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_Power_Atten_ON_OFF(Com_Utility.STATE.ON);
                }
                public void Sys_Power_Attenuator_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_Power_Atten_ON_OFF(Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// PIV is the exception: separate ON and OFF methods with no STATE argument, plus
                /// its own settings read.
                /// </summary>
                public void Sys_PIV_Setting_Enable()
                {
                    sys_ctrl.Main_Menu_PIV_ON();
                }
                public void Sys_PIV_Setting_Disable()
                {
                    sys_ctrl.Main_Menu_PIV_OFF();
                }
                public void Sys_Get_PIV_Settings()
                {
                    sys_ctrl.Main_Menu_Get_PIV_Settings();
                }
                public void Sys_Get_Main_Menu_Settings()
                {
                    sys_ctrl.Get_Main_Menu_Settings();
                }
                /// <summary>
                /// External boards enable/disable uses Set_Ext_Boards with a STATE; Get_Ext_Boards
                /// reads the status.
                /// </summary>
                public void Sys_Enable_External_Boards()
                {
                    sys_ctrl.Set_Ext_Boards(Com_Utility.STATE.ON);
                }
                public void Sys_Disable_External_Boards()
                {
                    sys_ctrl.Set_Ext_Boards(Com_Utility.STATE.OFF);
                }
                public void Sys_Get_External_Boards_Status()
                {
                    sys_ctrl.Get_Ext_Boards();
                }
                /// <summary>
                /// Ramping current setter and reader; the value is passed as text.
                /// </summary>
                public void Sys_Set_RampingCurrent(string current)
                {
                    sys_ctrl.SetRampingCurrent(current);
                }
                public void Sys_Get_RampingCurernt()
                {
                    sys_ctrl.GetRampingCurrent();
                }
            }
            #endregion           
            #region SYSTEM_INFO
            /// <summary>
            /// Hands a string to SystemInfoCtrl.Update.
            /// </summary>
            public void Update_Sys_Info(string data)
            {
                sys_info.Update(data);
            }
            /// <summary>
            /// Wraps SystemInfoCtrl for version strings, info and welcome screen lines, and
            /// temperature labels.
            /// </summary>
            public class Sys_Info_Functions
            {
                private SystemInfoCtrl sys_info;
                private TemperatureControl temp_ctrl;
                public Sys_Info_Functions()
                {
                    sys_info = SystemInfoCtrl.SYS_INFO;
                    temp_ctrl = TemperatureControl.TEMP_CTRL;
                }
                public SystemInfo_Data SYS_Info_Data
                {
                    get { return sys_info.SYS_Info_Data; }
                }
                /// <summary>
                /// Version setters and readers pass the text unchanged.
                /// </summary>
                public void Sys_Info_Set_Gui_Ver(string ver)
                {
                    sys_info.Set_Gui_ver(ver);
                }
                public void Sys_Info_Get_Gui_Ver()
                {
                    sys_info.Get_Gui_ver();
                }
                public void Sys_Info_Set_Firmware_ver(string ver)
                {
                    sys_info.Set_Firm_ver(ver);
                }
                public void Sys_Info_Get_Firmware_ver()
                {
                    sys_info.Get_Firm_ver();
                }
                public void Sys_Info_Get_Info1()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Inform1);
                }
                public void Sys_Info_Set_Screen1_Line1(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Inform1, 1);
                }
                public void Sys_Info_Set_Screen1_Line2(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Inform1, 2);
                }
                public void Sys_Info_Set_Screen1_Line3(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Inform1, 3);
                }
                public void Sys_Info_Get_Info2()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Inform2);
                }
                public void Sys_Info_Set_Screen2_Line1(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Inform2, 1);
                }
                public void Sys_Info_Set_Screen2_Line2(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Inform2, 2);
                }
                /// <summary>
                /// Welcome screens 1 through 4 each have a read and a single-line write.
                /// </summary>
                public void Sys_Info_Get_Wel1()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Welcome1);
                }
                public void Sys_Info_Set_Wel1(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Welcome1, 1);
                }
                public void Sys_Info_Get_Wel2()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Welcome2);
                }
                public void Sys_Info_Set_Wel2(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Welcome2, 1);
                }
                public void Sys_Info_Get_Wel3()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Welcome3);
                }
                public void Sys_Info_Set_Wel3(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Welcome3, 1);
                }
                public void Sys_Info_Get_Wel4()
                {
                    sys_info.Get_Info(SystemInfoCtrl.Screen.Welcome4);
                }
                public void Sys_Info_Set_Wel4(string info)
                {
                    sys_info.Set_Info(info, SystemInfoCtrl.Screen.Welcome4, 1);
                }
                /// <summary>
                /// Temperature label pairs pass a TempLabels member (SHG, THG, _4HG, _5HG, LC,
                /// QSW).
                /// </summary>
                public void Sys_Set_SHG_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels.SHG);
                }
                public void Sys_Get_SHG_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels.SHG);
                }
                public void Sys_Set_THG_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels.THG);
                }
                public void Sys_Get_THG_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels.THG);
                }
                public void Sys_Set_4HG_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels._4HG);
                }
                public void Sys_Get_4HG_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels._4HG);
                }
                public void Sys_Set_5HG_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels._5HG);
                }
                public void Sys_Get_5HG_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels._5HG);
                }
                public void Sys_Set_LC_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels.LC);
                }
                public void Sys_Get_LC_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels.LC);
                }
                public void Sys_Set_QSW_Lbl(string lbl)
                {
                    sys_info.Set_Temp_Label(lbl, SystemInfoCtrl.TempLabels.QSW);
                }
                public void Sys_Get_QSW_lbl()
                {
                    sys_info.Get_Temp_Label(SystemInfoCtrl.TempLabels.QSW);
                }
            }
            #endregion
            #region MOTOR_CONTROL
            /// <summary>
            /// Hands a string to MotorControl.Update; every motor wrapper below shares the control
            /// from MotorControl.MOTR_CTRL.
            /// </summary>
            public void Update_MTR_CTRL(string data)
            {
                motor_ctrl.Update(data);
            }
            /// <summary>
            /// Motor-wide reads and the global shutter interlock; per-motor commands live in the
            /// classes that follow.
            /// </summary>
            public class MotorFunctions
            {
                private MotorControl motor_ctrl;

                public MotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                /// <summary>
                /// Read through to motor_ctrl.General_Data on each access.
                /// </summary>
                public GeneralMotor_Data General_Data
                {
                    get { return motor_ctrl.General_Data; }
                }
                /// <summary>
                /// The four speed/direction reads each cover the stepper group named in their
                /// control method.
                /// </summary>
                public void Mtr_Get14_SpeedDiv_nDir()
                {
                    motor_ctrl.Get_Steppers_Speedn_Dir1_4();
                }
                public void Mtr_Get45_SpeedDiv_nDir()
                {
                    motor_ctrl.Get_Steppers_Speedn_Dir4_5();
                }
                public void Mtr_Get67_SpeedDiv_nDir()
                {
                    motor_ctrl.Get_Steppers_Speedn_Dir6_7();
                }
                public void Mtr_Get78_SpeedDiv_nDir()
                {
                    motor_ctrl.Get_Stepppers_Speedn_Dir7_8();
                }
                /// <summary>
                /// The mapping reads follow the same grouping as the speed reads above.
                /// </summary>
                public void Mtr_Get_Mapping_14()
                {
                    motor_ctrl.Get_Mapping_1_4();
                }
                public void Mtr_Get_Mapping_45()
                {
                    motor_ctrl.Get_Mapping_4_5();
                }
                public void Mtr_Get_Mapping_67()
                {
                    motor_ctrl.Get_Mapping_6_7();
                }
                public void Mtr_Get_Mapping78()
                {
                    motor_ctrl.Get_Mapping_7_8();
                }

                /// <summary>
                /// Maps onto Get_Motor_Mv_Status.
                /// </summary>
                public void Mtr_Get_MovementStatus()
                {
                    motor_ctrl.Get_Motor_Mv_Status();
                }

                /// <summary>
                /// This Shutter_Interlock call has no motor argument; the per-motor classes use an
                /// overload that adds one.
                /// </summary>
                public void Mtr_Enable_ShutterInterlock()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON);
                }
                public void Mtr_Disable_ShutterInterlock()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF);
                }
                public void Mtr_Get_ShutterInterlockStatus()
                {
                    motor_ctrl.Get_ShutterInterlock();
                }
            }
            /// <summary>
            /// Phase-match motor wrapper. Its Mtr_Move_Motor adds index bounds checking on top of
            /// the raw CW/CCW moves, and the infinite-step overload delegates range handling to the
            /// control.
            /// </summary>
            public class PhaseMatchMotorFunctions
            {
                private MotorControl motor_ctrl;
                public PhaseMatchMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public PhaseData PHASE_DATA
                    //Return PhaseData Object- Contains data about the phase match motor
                {
                    get { return motor_ctrl.Phase_Match; }
                }
                /// <summary>
                /// Uses the cached MotorIndex as the current position. Positive steps move CW,
                /// negative steps move CCW by their absolute value, and a move that would leave 0
                /// to 65535 throws instead.
                /// </summary>
                public void Mtr_Move_Motor(int steps)
                    //Moves motor relative to stepper current location- must be callable from within vm
                    //Because there is a data parameter in this command explicit monitoring of index position is required. Can only go from 0 to 65535.
                {
                    // TryParse leaves currpos at 0 when MotorIndex cannot be parsed, so the bounds
                    // check then assumes the motor is at index 0.
                    int currpos;
                    int.TryParse(PHASE_DATA.Phase_Match_Motor.MotorIndex, out currpos);
                    // Zero steps takes this branch and sends a CW move of "0".
                    if (steps >= 0)
                    {
                        // Example: at index 65000, steps = 600 gives 65600, above 65535, so it
                        // throws; steps = 500 gives 65500 and sends CW "500".
                        if ((steps + currpos) > 65535)
                            throw new IndexOutOfRangeException("Step exceeds maximum allowed index");
                        else 
                            Mtr_Move_PM_Motor_CW(steps.ToString());
                    }
                    else
                    {
                        // Example: at index 200, steps = -300 gives -100, so it throws; steps =
                        // -150 sends CCW "150".
                        if ((steps + currpos) < 0)
                            throw new IndexOutOfRangeException("Step exceeds minimum allowed index");
                        else
                            Mtr_Move_PM_Motor_CCW(Math.Abs(steps).ToString());
                    }
                }
                /// <summary>
                /// Passes both limits and the step count to MoveMotorInfiniteSteps for the PM
                /// motor; no local bounds check is made.
                /// </summary>
                public void Mtr_Move_Motor(int Maxindex, int Minindex, int steps)
                    //Moves corresponding motor within index from [Minindex, Maxindex]. More useful than other index move method as this allows for infinite step motion within a given range
                    //All other index move operations accept steps from [0, 65535] and are limited by the int conversion algorithms
                    //This is for the backup constant power system
                {
                    motor_ctrl.MoveMotorInfiniteSteps(MotorControl.Motor.PM, Maxindex, Minindex, steps);
                }
                /// <summary>
                /// Converts a target index to a relative step count. At index 1000, target "1200"
                /// gives +200 and a CW move of 200. Unparsable text becomes 0, so the motor is sent
                /// back to index 0.
                /// </summary>
                public void Mtr_Move_Motor_To_Index(string index)
                    //Moves motor relative to its current position to the satisfy the index (as seen in the GUI, [0-65535])
                    //Converts raw index to necessary step data, ultimately calling Mtr_Move_Motor()
                {
                    int currmotorpos;
                    int.TryParse(PHASE_DATA.Phase_Match_Motor.MotorIndex, out currmotorpos);

                    int i;
                    int.TryParse(index, out i);
                    // The catch only rethrows, so the out-of-range exception from Mtr_Move_Motor
                    // reaches the caller unchanged.
                    try { Mtr_Move_Motor(i - currmotorpos); }
                    catch (IndexOutOfRangeException) { throw; }
                }
                /// <summary>
                /// No bounds check here; only Mtr_Move_Motor guards the index range.
                /// </summary>
                public void Mtr_Move_PM_Motor_CW(string step)
                    //Moves motor relative to its current index count: forward direction
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.PM, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_PM_Motor_CCW(string step)
                    //Moves motor relative to its current index count: reverse direction
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.PM, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_PM()
                    //Request current PhaseMatch motor index - Data will be satisfied through the GUI window
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.PM);
                }
                /// <summary>
                /// Passes the index text unchanged to Set_Motor_Pos_to_Index.
                /// </summary>
                public void Mtr_Set_Stepper_PM_Pos_to_Index(string index)
                    //Explicitly sets the position of the PhaseMatch motor to the value indicated by the corresponding box in the GUI.
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.PM, index);
                }
                public void Mtr_Set_PM_To_Home()
                    //Sends command- does not set home value
                    //Moves stepper to its home position, sets value in GUI as such
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.PM);
                }
                /// <summary>
                /// Example from the formula: a divisor of 10 gives 50,000,000 / (98 × 10), about
                /// 51,020 per second.
                /// </summary>
                public void Mtr_Set_Phase_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.PM, speed);
                }
                public void Mtr_Set_Phase_Dir_CCW()
                    //In terms of index motion: (currently 1984-1996 @ 1nm/step) Forward direction: [1984nm-1996nm]
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.PM, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Phase_Dir_CW()
                    //In terms of index motion: (currently 1984-1996 @ 1nm/step) Reverse direction: [1996nm - 1984nm]
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.PM, MotorControl.Dir.CW);
                }
                public void Mtr_PM_Motor_Enable()
                    //Logic Level (Referring to motor_ctrl._Stepper.en in the LaserGUI817 encoding variables (Sys_Info: 0x10, 0x08))
                    //Shorthand :  1
                    //Encoding   : 0x10
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.ON);
                }
                public void Mtr_PM_Motor_Disable()
                    //Logic Level (Referring to motor_ctrl._Stepper.en in the LaserGUI817 encoding variables (Sys_Info: 0x10, 0x08))
                    //Shorthand :  0
                    //Encoding   : 0x00
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.OFF);
                }
                public void Mtr_PM_Encoder_Enable()
                    //Logic Level (Referring to motor_ctrl._Stepper.en in the LaserGUI817 encoding variables (Sys_Info: 0x12, 0x0A))
                    //Shorthand :  1
                    //Encoding   : 0x10
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.ON);
                }
                public void Mtr_PM_Encoder_Disable()
                    //Logic Level (Referring to motor_ctrl._Stepper.en in the LaserGUI817 encoding variables (Sys_Info: 0x12, 0x0A))
                    //Shorthand :  0
                    //Encoding   : 0x00
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.OFF);
                }
                public void Mtr_PM_Home_Enable()
                    //Logic Level
                    //Encoding 0x01
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.ON);
                }
                public void Mtr_PM_Home_Disable()
                    //Logic Level
                    //Encoding 0x00
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.PM, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// Note the crossed naming: J6 maps to _Channel.Ch1_J6 and J7 maps to
                /// _Channel.Ch0_J7.
                /// </summary>
                public void Mtr_Set_PM_Channel_J6()
                    //Affects Sys_Info: 0x12 (0x0A), bits 5 and 4
                    //Shorthand 0
                    //Encoding 0x01
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.PM, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_PM_Channel_J7()
                    //Affects Sys_Info: 0x12 (0x0A), bits 5 and 4
                    //Shorthand 1
                    //Encoding 0x10
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.PM, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Accepts only 0 to 7. Unparsable text or an out-of-range value returns silently
                /// with no call; otherwise the number is cast straight to _Board_ID.
                /// </summary>
                public void Mtr_PM_Set_Board_ID(string id)
                    //Manually sets Board IP (diagnostic and setup only, unsafe for off-board IP addressing) 
                {
                    int i;
                    // int.Parse throws on bad text, null or overflow, and the catch turns every
                    // such failure into a silent return.
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.PM, (MotorControl._Board_ID)i);
                }
                /// <summary>
                /// The bool chooses the limit: true for high, false for low.
                /// </summary>
                public void Mtr_Set_Phase_Match_High_Limit(string limit)
                    //Sets limit via Sys_Info: 0x1E, 0x16
                {
                    motor_ctrl.Set_Phase_Match_Limit(limit, true);
                }
                public void Mtr_Get_Phase_Match_High_Limit()
                {
                    motor_ctrl.Get_Phase_Match_Limit(true);
                }
                public void Mtr_Set_Phase_Match_Low_Limit(string limit)
                    //Sets limit via Sys_Info: 0x1E, 0x16
                {
                    motor_ctrl.Set_Phase_Match_Limit(limit, false);
                }
                public void Mtr_Get_Phase_Match_Low_Limit()
                {
                    motor_ctrl.Get_Phase_Match_Limit(false);
                }
                public void Mtr_Get_Phase_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.PM);
                }
                /// <summary>
                /// The int goes through String_To_Step before reaching Set_Microstep.
                /// </summary>
                public void Mtr_Set_Phase_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.PM, motor_ctrl.String_To_Step(step));
                }
                /// <summary>
                /// The int goes through String_To_Current before reaching Set_Current.
                /// </summary>
                public void Mtr_Set_Phase_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.PM, motor_ctrl.String_To_Current(current));
                }
                /// <summary>
                /// Home range and home position each have a setter and a reader for the PM motor.
                /// </summary>
                public void Mtr_Set_Phase_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.PM);
                }
                public void Mtr_Get_Phase_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.PM);
                }
                public void Mtr_Set_Phase_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.PM);
                }
                public void Mtr_Get_Phase_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.PM);
                }
                /// <summary>
                /// Per-motor shutter interlock for the PM motor, via the two-argument overload.
                /// </summary>
                public void Mtr_Phase_ShutterLock_Enable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON,MotorControl.Motor.PM);
                }
                public void Mtr_Phase_ShutterLock_Disable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF,MotorControl.Motor.PM);
                }
            }
            /// <summary>
            /// Beam separation wrapper with the same index-checked moves as the phase-match class,
            /// plus ten stored positions P0 to P9 and per-position hour counters.
            /// </summary>
            public class BeamSepMotorFunctions
            {
                private MotorControl motor_ctrl;
                public BeamSepMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public BeamData Beam_Sep_Data
                {
                    get { return motor_ctrl.Beam_Sep; }
                }
                /// <summary>
                /// Same rules as the phase-match move: the cached index is the current position,
                /// the target must stay within 0 to 65535, and overflow throws
                /// IndexOutOfRangeException.
                /// </summary>
                public void Mtr_Move_Motor(int steps)
                    //Moves motor relative to stepper current location- must be callable from within vm
                    //Because there is a data parameter in this command explicit monitoring of index position is required. Can only go from 0 to 65535.
                {
                    // An unparsable MotorIndex leaves currpos at 0.
                    int currpos;
                    int.TryParse(Beam_Sep_Data.Beam_Sep_Motor.MotorIndex, out currpos);
                    if (steps >= 0)
                    {
                        // Example: at 65530, steps = 10 gives 65540 and throws.
                        if ((steps + currpos) > 65535)
                            throw new IndexOutOfRangeException("Step exceeds maximum allowed index");
                        else
                            Mtr_Move_Beam_Motor_CW(steps.ToString());
                    }
                    else
                    {
                        // Example: at 5, steps = -10 gives -5 and throws; steps = -5 sends CCW
                        // "5".
                        if ((steps + currpos) < 0)
                            throw new IndexOutOfRangeException("Step exceeds minimum allowed index");
                        else
                            Mtr_Move_Beam_Motor_CCW(Math.Abs(steps).ToString());
                    }
                }
                /// <summary>
                /// Infinite-step move for Beam_Sep; range handling is left to
                /// MoveMotorInfiniteSteps.
                /// </summary>
                public void Mtr_Move_Motor(int Maxindex, int Minindex, int steps)
                    //Moves corresponding motor within index from [Minindex, Maxindex]. More useful than other index move method as this allows for infinite step motion within a given range
                    //All other index move operations accept steps from [0, 65535] and are limited by the int conversion algorithms
                    //This is for the backup constant power system
                {
                    motor_ctrl.MoveMotorInfiniteSteps(MotorControl.Motor.Beam_Sep, Maxindex, Minindex, steps);
                }
                /// <summary>
                /// At index 300, target "250" gives -50 and a CCW move of 50; unparsable text is
                /// treated as 0.
                /// </summary>
                public void Mtr_Move_Motor_To_Index(string index)
                    //Moves motor relative to its current position to the satisfy the index (as seen in the GUI, [0-65535])
                    //Converts raw index to necessary step data, ultimately calling Mtr_Move_Motor()
                {
                    int currmotorpos;
                    int.TryParse(Beam_Sep_Data.Beam_Sep_Motor.MotorIndex, out currmotorpos);

                    int i;
                    int.TryParse(index, out i);
                    try { Mtr_Move_Motor(i - currmotorpos); }
                    catch (IndexOutOfRangeException) { throw; }
                }
                /// <summary>
                /// The CW/CCW moves pass the step text straight through without checks.
                /// </summary>
                public void Mtr_Move_Beam_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Beam_Sep, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_Beam_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Beam_Sep, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_Beam()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Set_Stepper_Beam_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Beam_Sep, index);
                }
                /// <summary>
                /// Each stored position P0 to P9 has a setter and a reader for its index.
                /// </summary>
                public void Mtr_Set_BeamP0_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P0, index);
                }
                public void Mtr_Get_BeamP0_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P0);
                }
                public void Mtr_Set_BeamP1_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P1, index);
                }
                public void Mtr_Get_BeamP1_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P1);
                }
                public void Mtr_Set_BeamP2_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P2, index);
                }
                public void Mtr_Get_BeamP2_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P2);
                }
                public void Mtr_Set_BeamP3_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P3, index);
                }
                public void Mtr_Get_BeamP3_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P3);
                }
                public void Mtr_Set_BeamP4_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P4, index);
                }
                public void Mtr_Get_BeamP4_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P4);
                }
                public void Mtr_Set_BeamP5_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P5, index);
                }
                public void Mtr_Get_BeamP5_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P5);
                }
                public void Mtr_Set_BeamP6_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P6, index);
                }
                public void Mtr_Get_BeamP6_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P6);
                }
                public void Mtr_Set_BeamP7_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P7, index);
                }
                public void Mtr_Get_BeamP7_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P7);
                }
                public void Mtr_Set_BeamP8_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P8, index);
                }
                public void Mtr_Get_BeamP8_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P8);
                }
                public void Mtr_Set_BeamP9_Index(string index)
                {
                    motor_ctrl.Set_Beam_Pos(MotorControl.MPos.P9, index);
                }
                public void Mtr_Get_BeamP9_Index()
                {
                    motor_ctrl.Get_Beam_Pos_Index(MotorControl.MPos.P9);
                }
                /// <summary>
                /// Reads the current beam position, not a stored index.
                /// </summary>
                public void Mtr_Get_Current_Beam_Position()
                {
                    motor_ctrl.Get_Beam_Pos();
                }
                public void Mtr_Set_Beam_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Beam_Sep);
                }
                /// <summary>
                /// Only 0 to 9 is accepted; anything else returns silently. The int is cast
                /// directly to MPos, so this relies on those values matching the intended members.
                /// </summary>
                public void Mtr_Move_Beam_To_Position(int position)
                {
                    if (position > 9 || position < 0) return;
                    motor_ctrl.Move_Beam_To_Pos((MotorControl.MPos)position);
                }
                /// <summary>
                /// With a divisor of 5 the formula gives about 102,041 per second.
                /// </summary>
                public void Mtr_Set_Beam_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Beam_Sep, speed);
                }
                public void Mtr_Set_Beam_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Beam_Sep, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Beam_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Beam_Sep, MotorControl.Dir.CW);
                }
                public void Mtr_Beam_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.ON);
                }
                public void Mtr_Beam_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.OFF);
                }
                public void Mtr_Beam_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.ON);
                }
                public void Mtr_Beam_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.OFF);
                }
                public void Mtr_Beam_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.ON);
                }
                public void Mtr_Beam_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Beam_Sep, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// As with the PM motor, J6 uses Ch1_J6 and J7 uses Ch0_J7.
                /// </summary>
                public void Mtr_Beam_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Beam_Sep, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Beam_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Beam_Sep, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Same 0 to 7 rule as the other board-ID setters; bad text or an out-of-range
                /// value returns silently.
                /// </summary>
                public void Mtr_Beam_Set_Board_ID(string id)
                    //Manually sets Board IP (advanced users only)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Beam_Sep, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_Beam_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Set_Beam_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Beam_Sep, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_Beam_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Beam_Sep, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_Beam_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Get_Beam_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Set_Beam_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Get_Beam_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Beam_Sep);
                }
                /// <summary>
                /// Casts the position straight to MPos without the 0 to 9 check of
                /// Mtr_Move_Beam_To_Position, so callers must keep it in range.
                /// </summary>
                public void Mtr_Set_Beam_Hrs(int position, string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs((MotorControl.MPos)position, hrs);
                }
                public void Mtr_Get_Beam_Hrs(int position)
                {
                    motor_ctrl.Get_Beam_Hrs((MotorControl.MPos)position);
                }
                /// <summary>
                /// Hours-history setter and reader, again casting the int directly to MPos.
                /// </summary>
                public void Mtr_Set_Beam_Hrs_History(int position, string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs_Hist((MotorControl.MPos)position, hrs);
                }
                public void Mtr_Get_Beam_Hrs_History(int position)
                {
                    motor_ctrl.Get_Beam_Hrs_Hist((MotorControl.MPos)position);
                }
                /// <summary>
                /// The Pos0 to Pos9 variants fix the MPos member, so no cast or range question
                /// arises.
                /// </summary>
                public void Mtr_Set_Beam_Hrs_Pos0(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P0, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos0()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P0);
                }
                public void Mtr_Set_Beam_Hrs_Pos1(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P1, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos1()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P1);
                }
                public void Mtr_Set_Beam_Hrs_Pos2(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P2, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos2()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P2);
                }
                public void Mtr_Set_Beam_Hrs_Pos3(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P3, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos3()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P3);
                }
                public void Mtr_Set_Beam_Hrs_Pos4(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P4, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos4()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P4);
                }
                public void Mtr_Set_Beam_Hrs_Pos5(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P5, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos5()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P5);
                }
                public void Mtr_Set_Beam_Hrs_Pos6(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P6, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos6()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P6);
                }
                public void Mtr_Set_Beam_Hrs_Pos7(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P7, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos7()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P7);
                }
                public void Mtr_Set_Beam_Hrs_Pos8(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P8, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos8()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P8);
                }
                public void Mtr_Set_Beam_Hrs_Pos9(string hrs)
                {
                    motor_ctrl.Set_Beam_Hrs(MotorControl.MPos.P9, hrs);
                }
                public void Mtr_Get_Beam_Hrs_Pos9()
                {
                    motor_ctrl.Get_Beam_Hrs(MotorControl.MPos.P9);
                }
                /// <summary>
                /// Per-motor shutter interlock for Beam_Sep.
                /// </summary>
                public void Mtr_Beam_ShutterLock_Enable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON, MotorControl.Motor.Beam_Sep);
                }
                public void Mtr_Beam_ShutterLock_Disable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF, MotorControl.Motor.Beam_Sep);
                }
            }
            /// <summary>
            /// X motor wrapper. It has raw CW/CCW moves but no index-checked or infinite-step
            /// moves, so step text reaches Move_Stepper unchecked.
            /// </summary>
            public class XMotorFunctions
            {
                private MotorControl motor_ctrl;
                public XMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public MotorData X_DATA
                {
                    get { return motor_ctrl.X_Motor; }
                }

                /// <summary>
                /// The step string is passed unchanged; no conversion or bound is applied here.
                /// </summary>
                public void Mtr_Move_X_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.X_Motor, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_X_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.X_Motor, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_X_Motor()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.X_Motor);
                }
                public void Mtr_Set_X_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.X_Motor);
                }
                public void Mtr_Set_Stepper_X_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.X_Motor, index);
                }
                /// <summary>
                /// A divisor of 1 would give about 510,204 per second by the formula.
                /// </summary>
                public void Mtr_Set_X_mtr_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.X_Motor, speed);
                }
                public void Mtr_Set_X_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.X_Motor, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_X_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.X_Motor, MotorControl.Dir.CW);
                }
                public void Mtr_X_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_X_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.OFF);
                }
                public void Mtr_X_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_X_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.OFF);
                }
                public void Mtr_X_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_X_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.X_Motor, Com_Utility.STATE.OFF);
                }
                /// <summary>
                /// J6 uses Ch1_J6 and J7 uses Ch0_J7, as for the other motors.
                /// </summary>
                public void Mtr_Set_X_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.X_Motor, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_X_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.X_Motor, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Parses the ID, silently ignores bad text or values outside 0 to 7, and casts the
                /// rest to _Board_ID.
                /// </summary>
                public void Mtr_X_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.X_Motor, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_X_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.X_Motor);
                }
                /// <summary>
                /// Microstep and current ints are converted by String_To_Step and String_To_Current
                /// before sending.
                /// </summary>
                public void Mtr_Set_X_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.X_Motor, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_X_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.X_Motor, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_X_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.X_Motor);
                }
                public void Mtr_Get_X_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.X_Motor);
                }
                public void Mtr_Set_X_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.X_Motor);
                }
                public void Mtr_Get_X_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.X_Motor);
                }
                /// <summary>
                /// Per-motor shutter interlock for X_Motor.
                /// </summary>
                public void Mtr_X_ShutterLock_Enable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON, MotorControl.Motor.X_Motor);
                }
                public void Mtr_X_ShutterLock_Disable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF, MotorControl.Motor.X_Motor);
                }
            }
            /// <summary>
            /// Y motor wrapper, identical in shape to the X class with Motor.Y_Motor substituted
            /// throughout.
            /// </summary>
            public class YMotorFunctions
            {
                private MotorControl motor_ctrl;
                public YMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public MotorData Y_DATA
                {
                    get { return motor_ctrl.Y_Motor; }
                }

                /// <summary>
                /// Step text passes through unchecked.
                /// </summary>
                public void Mtr_Move_Y_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Y_Motor, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_Y_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Y_Motor, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_Y_Motor()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Set_Y_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Set_Stepper_Y_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Y_Motor, index);
                }
                public void Mtr_Set_Y_mtr_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Y_Motor, speed);
                }
                public void Mtr_Set_Y_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Y_Motor, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Y_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Y_Motor, MotorControl.Dir.CW);
                }
                public void Mtr_Y_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_Y_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.OFF);
                }
                public void Mtr_Y_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_Y_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.OFF);
                }
                public void Mtr_Y_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.ON);
                }
                public void Mtr_Y_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Y_Motor, Com_Utility.STATE.OFF);
                }
                public void Mtr_Set_Y_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Y_Motor, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_Y_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Y_Motor, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Same 0 to 7 board-ID rule with silent rejection.
                /// </summary>
                public void Mtr_Y_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Y_Motor, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_Y_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Y_Motor);
                }
                /// <summary>
                /// Same int conversion path as the other motors.
                /// </summary>
                public void Mtr_Set_Y_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Y_Motor, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_Y_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Y_Motor, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_Y_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Get_Y_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Set_Y_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Get_Y_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Y_Motor);
                }
                /// <summary>
                /// Per-motor shutter interlock for Y_Motor.
                /// </summary>
                public void Mtr_Y_ShutterLock_Enable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON, MotorControl.Motor.Y_Motor);
                }
                public void Mtr_Y_ShutterLock_Disable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF, MotorControl.Motor.Y_Motor);
                }
            }
            /// <summary>
            /// Power attenuator wrapper. It holds PowerControl as well as MotorControl because the
            /// table-index set and get go through the power attenuator commands rather than the
            /// stepper commands.
            /// </summary>
            public class PAMotorFunctions
            {
                private MotorControl motor_ctrl;
                private PowerControl pwr_ctrl;
                public PAMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                    pwr_ctrl = PowerControl.PWRCTRL;
                }
                public MotorData PA_DATA
                {
                    get { return motor_ctrl.Power_Atten; }
                }

                /// <summary>
                /// Raw stepper moves for the attenuator, with no bounds checks.
                /// </summary>
                public void Mtr_Move_PA_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Power_Attenuator, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_PA_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Power_Attenuator, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_PA()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Power_Attenuator);
                }
                public void Mtr_Set_Stepper_PA_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Power_Attenuator, index);
                }
                public void Mtr_Set_PA_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Power_Attenuator);
                }
                /// <summary>
                /// Calls the same pwr_ctrl.Set_Pow_Atten as Power_Functions.Power_Set_Atten, so the
                /// two produce the same request.
                /// </summary>
                public void Mtr_Set_PA_To_Table_Index_Value(string position)
                    //When you set the PA to a specific table value you are talking about locating the PA at that position. 
                    //Hence the commands position is the same as that of the PC setting.
                {
                    pwr_ctrl.Set_Pow_Atten(position);
                }
                /// <summary>
                /// Only Get_Pow_Atten is called; no stepper index read follows.
                /// </summary>
                public void Mtr_Get_PA_Table_Index()
                    //When you get the PA for a table position you get where the position is located and hence the position command itself 
                    //TBH there is little difference between the get/set commands. The only real observable differnece is that
                    //A position-set command will force move the stepper (internal call to the set stepper position command) AND set 
                    //the attenuator to a corresponding position (Get/Set power attenuator)-- the return value in the GUI will send data to the data window on receipt, and in this way
                    //assures that the stepper data (a change in it, anyway) is also seen by the user. But there needn't be a call to update stepper data 
                    //in response to the get/set power attenuator call. In this way, the data disparity between the stepper motor and the PA is observable,
                    //but the added call to update it is just extra overhead. As such, this command will neither call a get stepper position command or update the
                    //window's value. 
                {
                    pwr_ctrl.Get_Pow_Atten();
                }
                /// <summary>
                /// A divisor of 20 gives about 25,510 per second by the formula.
                /// </summary>
                public void Mtr_Set_Power_Atten_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Power_Attenuator, speed);
                }
                public void Mtr_Set_PA_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Power_Attenuator, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_PA_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Power_Attenuator, MotorControl.Dir.CW);
                }
                public void Mtr_PA_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.ON);
                }
                public void Mtr_PA_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.OFF);
                }
                public void Mtr_PA_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.ON);
                }
                public void Mtr_PA_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.OFF);
                }
                public void Mtr_PA_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.ON);
                }
                public void Mtr_PA_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Power_Attenuator, Com_Utility.STATE.OFF);
                }
                public void Mtr_Set_PA_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Power_Attenuator, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_PA_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Power_Attenuator, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Board-ID rule as elsewhere: 0 to 7 accepted, everything else ignored without
                /// notice.
                /// </summary>
                public void Mtr_PA_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Power_Attenuator, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_PA_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Power_Attenuator);
                }
                /// <summary>
                /// Microstep and current go through the int conversion helpers.
                /// </summary>
                public void Mtr_Set_PA_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Power_Attenuator, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_PA_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Power_Attenuator, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_PA_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Power_Attenuator);
                }
                public void Mtr_Get_PA_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Power_Attenuator);
                }
                public void Mtr_Set_PA_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Power_Attenuator);
                }
                public void Mtr_Get_PA_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Power_Attenuator);
                }
                /// <summary>
                /// Per-motor shutter interlock for Power_Attenuator.
                /// </summary>
                public void Mtr_PA_ShutterLock_Enable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.ON, MotorControl.Motor.Power_Attenuator);
                }
                public void Mtr_PA_ShutterLock_Disable()
                {
                    motor_ctrl.Shutter_Interlock(Com_Utility.STATE.OFF, MotorControl.Motor.Power_Attenuator);
                }
            }
            /// <summary>
            /// Generic motor 1 wrapper. It has the common stepper command set but no
            /// shutter-interlock methods, and neither do Gen2 and Gen3.
            /// </summary>
            public class Gen1MtrFunctions
            {
                private MotorControl motor_ctrl;
                public Gen1MtrFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public MotorData Gen1_DATA
                {
                    get { return motor_ctrl.GenMtr1; }
                }

                /// <summary>
                /// Step text passes through unchecked to Move_Stepper for Gen_Mtr1.
                /// </summary>
                public void Mtr_Move_Gen1_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr1, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_Gen1_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr1, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_Gen1_Motor()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Gen_Mtr1);
                }
                public void Mtr_Set_Gen1_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Gen_Mtr1);
                }
                public void Mtr_Set_Stepper_Gen1_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Gen_Mtr1, index);
                }
                public void Mtr_Set_Gen1_mtr_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Gen_Mtr1, speed);
                }
                public void Mtr_Set_Gen1_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr1, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Gen1_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr1, MotorControl.Dir.CW);
                }
                public void Mtr_Gen1_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen1_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen1_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen1_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen1_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen1_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr1, Com_Utility.STATE.OFF);
                }
                public void Mtr_Set_Gen1_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr1, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_Gen1_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr1, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Same silent 0 to 7 filter before the cast to _Board_ID.
                /// </summary>
                public void Mtr_Gen1_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Gen_Mtr1, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_Gen1_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Gen_Mtr1);
                }
                /// <summary>
                /// Converted through String_To_Step and String_To_Current, like the other motors.
                /// </summary>
                public void Mtr_Set_Gen1_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Gen_Mtr1, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_Gen1_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Gen_Mtr1, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_Gen1_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Gen_Mtr1);
                }
                public void Mtr_Get_Gen1_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Gen_Mtr1);
                }
                public void Mtr_Set_Gen1_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Gen_Mtr1);
                }
                public void Mtr_Get_Gen1_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Gen_Mtr1);
                }
            }
            /// <summary>
            /// Generic motor 2 wrapper, same shape as Gen1 with Motor.Gen_Mtr2.
            /// </summary>
            public class Gen2MtrFunctions
            {
                private MotorControl motor_ctrl;
                public Gen2MtrFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public MotorData Gen2_DATA
                {
                    get { return motor_ctrl.GenMtr2; }
                }

                /// <summary>
                /// Unchecked step text, as for Gen1.
                /// </summary>
                public void Mtr_Move_Gen2_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr2, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_Gen2_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr2, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_Gen2_Motor()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Set_Gen2_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Set_Stepper_Gen2_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Gen_Mtr2, index);
                }
                public void Mtr_Set_Gen2_mtr_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Gen_Mtr2, speed);
                }
                public void Mtr_Set_Gen2_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr2, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Gen2_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr2, MotorControl.Dir.CW);
                }
                public void Mtr_Gen2_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen2_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen2_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen2_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen2_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen2_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr2, Com_Utility.STATE.OFF);
                }
                public void Mtr_Set_Gen2_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr2, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_Gen2_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr2, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Board ID filtered to 0 to 7, with silent return otherwise.
                /// </summary>
                public void Mtr_Gen2_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Gen_Mtr2, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_Gen2_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Set_Gen2_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Gen_Mtr2, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_Gen2_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Gen_Mtr2, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_Gen2_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Get_Gen2_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Set_Gen2_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Gen_Mtr2);
                }
                public void Mtr_Get_Gen2_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Gen_Mtr2);
                }
            }
            /// <summary>
            /// Generic motor 3 wrapper, same shape as Gen1 with Motor.Gen_Mtr3.
            /// </summary>
            public class Gen3MtrFunctions
            {
                private MotorControl motor_ctrl;
                public Gen3MtrFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public MotorData Gen3_DATA
                {
                    get { return motor_ctrl.GenMtr3; }
                }

                /// <summary>
                /// Unchecked step text, as for Gen1.
                /// </summary>
                public void Mtr_Move_Gen3_Motor_CW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr3, MotorControl.Dir.CW, step);
                }
                public void Mtr_Move_Gen3_Motor_CCW(string step)
                {
                    motor_ctrl.Move_Stepper(MotorControl.Motor.Gen_Mtr3, MotorControl.Dir.CCW, step);
                }
                public void Mtr_Get_Stepper_Index_Gen3_Motor()
                {
                    motor_ctrl.Get_Stepper_Index(MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Set_Gen3_To_Home()
                {
                    motor_ctrl.Set_Motor_To_Home(MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Set_Stepper_Gen3_Pos_to_Index(string index)
                {
                    motor_ctrl.Set_Motor_Pos_to_Index(MotorControl.Motor.Gen_Mtr3, index);
                }
                public void Mtr_Set_Gen3_mtr_Speed_Div(string speed)
                    //Is calculated thusly: 50MHz/((96+2)*motor speed divisor)= movements per second
                {
                    motor_ctrl.Set_Stepper_Speed_Divisor(MotorControl.Motor.Gen_Mtr3, speed);
                }
                public void Mtr_Set_Gen3_Dir_CCW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr3, MotorControl.Dir.CCW);
                }
                public void Mtr_Set_Gen3_Dir_CW()
                {
                    motor_ctrl.Set_Stepper_Direction(MotorControl.Motor.Gen_Mtr3, MotorControl.Dir.CW);
                }
                public void Mtr_Gen3_Motor_Enable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen3_Motor_Disable()
                {
                    motor_ctrl.Stepper_Motor_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen3_Encoder_Enable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen3_Encoder_Disable()
                {
                    motor_ctrl.Stepper_Motor_Encoder_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.OFF);
                }
                public void Mtr_Gen3_Home_Enable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.ON);
                }
                public void Mtr_Gen3_Home_Disable()
                {
                    motor_ctrl.Stepper_Motor_Home_Enable_Disable(MotorControl.Motor.Gen_Mtr3, Com_Utility.STATE.OFF);
                }
                public void Mtr_Set_Gen3_Channel_J6()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr3, MotorControl._Channel.Ch1_J6);
                }
                public void Mtr_Set_Gen3_Channel_J7()
                {
                    motor_ctrl.Set_Stepper_Motor_Channel(MotorControl.Motor.Gen_Mtr3, MotorControl._Channel.Ch0_J7);
                }
                /// <summary>
                /// Board ID filtered to 0 to 7, with silent return otherwise.
                /// </summary>
                public void Mtr_Gen3_Set_Board_ID(string id)
                {
                    int i;
                    try { i = int.Parse(id); }
                    catch (Exception) { return; };
                    if (i > 7 || i < 0) return;

                    motor_ctrl.Set_Stepper_Motor_BoardID(MotorControl.Motor.Gen_Mtr3, (MotorControl._Board_ID)i);
                }
                public void Mtr_Get_Gen3_Microstep_Current()
                {
                    motor_ctrl.Get_Microstep_Cur(MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Set_Gen3_Microstep(int step)
                {
                    motor_ctrl.Set_Microstep(MotorControl.Motor.Gen_Mtr3, motor_ctrl.String_To_Step(step));
                }
                public void Mtr_Set_Gen3_Current(int current)
                {
                    motor_ctrl.Set_Current(MotorControl.Motor.Gen_Mtr3, motor_ctrl.String_To_Current(current));
                }
                public void Mtr_Set_Gen3_HomeRange(string range)
                {
                    motor_ctrl.Set_Home_Range(range, MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Get_Gen3_HomeRange()
                {
                    motor_ctrl.Get_Home_Range(MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Set_Gen3_HomePosition(string pos)
                {
                    motor_ctrl.Set_Home_Pos(pos, MotorControl.Motor.Gen_Mtr3);
                }
                public void Mtr_Get_Gen3_HomePosition()
                {
                    motor_ctrl.Get_Home_Pos(MotorControl.Motor.Gen_Mtr3);
                }
            }
            /// <summary>
            /// Crystal position grid: six X indices and six Y indices (P0 to P5), moves to an X/Y
            /// pair, and hour counters per pair. Every int-based method accepts only 0 to 5 on each
            /// axis.
            /// </summary>
            public class CrystalMotorFunctions
            {
                private MotorControl motor_ctrl;
                public CrystalMotorFunctions()
                {
                    motor_ctrl = MotorControl.MOTR_CTRL;
                }
                public CrystalData CRYS_DATA
                {
                    get { return motor_ctrl.Crystal_data; }
                }
                /// <summary>
                /// The X0 to X5 setters and readers fix the MPos member; the index text is passed
                /// unchanged.
                /// </summary>
                public void Mtr_Set_Crys_X0_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P0, index);
                }
                public void Mtr_Get_Crys_X0_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P0);
                }
                public void Mtr_Set_Crys_X1_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P1, index);
                }
                public void Mtr_Get_Crys_X1_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P1);
                }
                public void Mtr_Set_Crys_X2_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P2, index);
                }
                public void Mtr_Get_Crys_X2_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P2);
                }
                public void Mtr_Set_Crys_X3_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P3, index);
                }
                public void Mtr_Get_Crys_X3_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P3);
                }
                public void Mtr_Set_Crys_X4_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P4, index);
                }
                public void Mtr_Get_Crys_X4_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P4);
                }
                public void Mtr_Set_Crys_X5_Index(string index)
                {
                    motor_ctrl.Set_Crys_X(MotorControl.MPos.P5, index);
                }
                public void Mtr_Get_Crys_X5_Index()
                {
                    motor_ctrl.Get_Crys_X(MotorControl.MPos.P5);
                }
                /// <summary>
                /// The Y0 to Y5 setters and readers follow the same pattern through Set_Crys_Y and
                /// Get_Crys_Y.
                /// </summary>
                public void Mtr_Set_Crys_Y0_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P0, index);
                }
                public void Mtr_Get_Crys_Y0_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P0);
                }
                public void Mtr_Set_Crys_Y1_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P1, index);
                }
                public void Mtr_Get_Crys_Y1_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P1);
                }
                public void Mtr_Set_Crys_Y2_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P2, index);
                }
                public void Mtr_Get_Crys_Y2_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P2);
                }
                public void Mtr_Set_Crys_Y3_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P3, index);
                }
                public void Mtr_Get_Crys_Y3_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P3);
                }
                public void Mtr_Set_Crys_Y4_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P4, index);
                }
                public void Mtr_Get_Crys_Y4_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P4);
                }
                public void Mtr_Set_Crys_Y5_Index(string index)
                {
                    motor_ctrl.Set_Crys_Y(MotorControl.MPos.P5, index);
                }
                public void Mtr_Get_Crys_Y5_Index()
                {
                    motor_ctrl.Get_Crys_Y(MotorControl.MPos.P5);
                }
                /// <summary>
                /// Int16.Parse throws FormatException or OverflowException on bad text and nothing
                /// here catches it. Parsed values outside 0 to 5 return silently; "2" and "5" call
                /// Move_Crys((MPos)2, (MPos)5).
                /// </summary>
                public void Mtr_Move_Crys_To_XY(string x, string y)
                {
                    Int16 t = Int16.Parse(x);
                    Int16 t2 = Int16.Parse(y);
                    // Both axes are checked together, so one bad coordinate cancels the whole
                    // move.
                    if (t < 0 || t > 5 || t2 < 0 || t2 > 5) return;
                    motor_ctrl.Move_Crys((MotorControl.MPos)t, (MotorControl.MPos)t2);
                }
                /// <summary>
                /// Reads the current crystal position, not a stored index.
                /// </summary>
                public void Mtr_Get_Current_Crystal_Position()
                {
                    motor_ctrl.Get_Crys_Pos();
                }
                /// <summary>
                /// If either coordinate is outside 0 to 5, it returns silently; otherwise the hours
                /// text goes to the control for that pair.
                /// </summary>
                public void Mtr_Crys_Set_Hrs(int x, int y, string hrs)
                {
                    if (x < 0 || x > 5 || y < 0 || y > 5) return;
                    motor_ctrl.Set_Crys_Pos_X_Y_Hrs((MotorControl.MPos)x, (MotorControl.MPos)y,hrs);
                }
                /// <summary>
                /// Same 0 to 5 guard before the hours read.
                /// </summary>
                public void Mtr_Crys_Get_Hrs(int x, int y)
                {
                    if (x < 0 || x > 5 || y < 0 || y > 5) return;
                    motor_ctrl.Get_Crys_Pos_X_Y_Hrs((MotorControl.MPos)x, (MotorControl.MPos)y);
                }
                /// <summary>
                /// Hours-history setter with the same silent range guard.
                /// </summary>
                public void Mtr_Crys_Set_Hrs_Hist(int x, int y, string hrshistory)
                {
                    if (x < 0 || x > 5 || y < 0 || y > 5) return;
                    motor_ctrl.Set_Crys_Pos_X_Y_HrsHist((MotorControl.MPos)x, (MotorControl.MPos)y, hrshistory);
                }
                /// <summary>
                /// Hours-history reader with the same guard.
                /// </summary>
                public void Mtr_Crys_Get_Hrs_Hist(int x, int y)
                {
                    if (x < 0 || x > 5 || y < 0 || y > 5) return;
                    motor_ctrl.Get_Crys_Pos_X_Y_HrsHist((MotorControl.MPos)x, (MotorControl.MPos)y);
                }
            }
            #endregion
        }




}
