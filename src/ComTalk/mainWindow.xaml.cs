/*
 * Drives the periodic polling of the laser controller from a WPF navigation window. The
 * constructor builds four dispatcher timers but starts only the one-second status timer; the log,
 * burst and constant-power timers are public static, so they can be reached without an instance,
 * and RESET stops them. Each tick handler works through the shared _Controller.CMD_CTRL object.
 * The status and log ticks send nothing while BLOCK_SENDING is set, the driver is old, or loading
 * progress is below 100. The window checks the shared DataLog connection when it loads and closes
 * it when the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Navigation;
using System.Windows.Threading;
using LaserGUI817.ControlClasses;
using DataCollector;
using LaserGUI817.DataModels;

namespace ComTalk
{
    public partial class MainWindow : NavigationWindow
    {
        /// <summary>
        /// Single DataLog instance taken from DataLog.DLog, shared by every instance and static
        /// member of this class through BackEnd and ResetConnection.
        /// </summary>
        private static DataLog backCom = DataLog.DLog;

        public _Controller CTRL 
        {
            get 
            {
                return _Controller.CMD_CTRL;
            }
        }

        const int Status_Error_RefreshTime = 1;             // in seconds      
        /// <summary>
        /// Read only when the constructor builds LogTimer, so changing it afterwards does not
        /// change the interval of an existing timer.
        /// </summary>
        public static int Log_RefreshTime = 2;              // in seconds  
        const int Burst_RefreshTime = 4;                    // in seconds
                
        DispatcherTimer timer;
        public static DispatcherTimer LogTimer;
        public static DispatcherTimer Burst_Timer;
        public static DispatcherTimer ConstantPowerTimer;
        _Controller.System_Functions system_ctrl;
        SystemControl_Data system_data;

        public MainWindow()
        {
            InitializeComponent();
            system_ctrl = _Controller.CMD_CTRL.SYS_Functions;
            system_data = system_ctrl.SYS_DATA;

            // Sending starts out blocked, so the status and log ticks stay idle until this flag is
            // cleared.
            system_ctrl.BLOCK_SENDING = true;
            
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(timer_Status_Error);
            timer.Interval = new System.TimeSpan(0, 0, Status_Error_RefreshTime);
            timer.Start();

            LogTimer = new System.Windows.Threading.DispatcherTimer();
            LogTimer.Interval = new System.TimeSpan(0, 0, Log_RefreshTime);
            LogTimer.Tick += new System.EventHandler(LogTimer_Tick);

            Burst_Timer = new DispatcherTimer();
            Burst_Timer.Interval = new System.TimeSpan(0, 0, Burst_RefreshTime);
            Burst_Timer.Tick += new EventHandler(Burst_Timer_Tick);

            ConstantPowerTimer = new System.Windows.Threading.DispatcherTimer();
            // The arguments are TimeSpan(days, hours, minutes, seconds), so this is a 17-second
            // correction period, longer than the 1, 2 and 4 second polls.
            ConstantPowerTimer.Interval = new System.TimeSpan(0, 0, 0, 17);
            ConstantPowerTimer.Tick += new System.EventHandler(ConstantPowerTimer_Tick);
        }

        //Reset static flags for pages
        public static void RESET() 
        {
            HomeScreen.loaded = 0;
            InfoPage.loaded = 0;

            // The static timers are assigned only in the constructor, so calling RESET before any
            // MainWindow exists throws a NullReferenceException here.
            LogTimer.Stop();
            Burst_Timer.Stop();
            ConstantPowerTimer.Stop();

            _Controller.CMD_CTRL.BURST_Funtions.Burst_Data.Reset();
            _Controller.CMD_CTRL.MemFunctions.ProgressData.Reset();
            _Controller.CMD_CTRL.POWER_Functions.POW_DATA.Reset();
            _Controller.CMD_CTRL.Wavelength_Control.Reset();
            _Controller.CMD_CTRL.DataLogger.Reset();
        }

        /// <summary>
        /// Does closed-loop power correction. While the power switch is on and power is within the
        /// threshold, it moves the selected diode's current by CalculateCurrentChange, clamped to a
        /// band around the present current. Otherwise it turns constant power off and stops its own
        /// timer.
        /// </summary>
        void ConstantPowerTimer_Tick(object sender, EventArgs e) 
        {
           if (_Controller.CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON) 
           {                                
               if (_Controller.CMD_CTRL.POWER_Functions.POW_DATA.PowerWithinThreshold) 
               {                                     
                    // Both diode currents and the power reading are requested before the change is
                    // calculated and the currents are parsed.
                    _Controller.CMD_CTRL.D1_Functions.D1_Get_Current();
                   _Controller.CMD_CTRL.D2_Functions.D2_Get_Current();
                   this.read_power_psw_on();            
                         
                   double diode_change;
                   diode_change = _Controller.CMD_CTRL.POWER_Functions.POW_DATA.CalculateCurrentChange();                   

                   // A zero change sends nothing and leaves the current as it is.
                   if (diode_change != 0)
                   {
                       double i, j, i_high, i_low, ct;

                       // A failed parse leaves 0. With ct = 0 the band has zero width, so any
                       // nonzero change sends a current of 0.
                       double.TryParse(_Controller.CMD_CTRL.D1_Functions.D1_Data.Current, out i);
                       double.TryParse(_Controller.CMD_CTRL.D2_Functions.D2_Data.Current, out j);                      

                       if (_Controller.CMD_CTRL.POWER_Functions.POW_DATA.Ldd1Selected) ct = i; else ct = j;

                       // The percentages are multiplied in directly, so they act as fractions: ct
                       // = 2.0 with 0.1 and 0.1 gives i_high = i_low = 0.2 and a band from 1.8 to
                       // 2.2.
                       i_high  = (ct * _Controller.CMD_CTRL.POWER_Functions.POW_DATA.CurrentDivHighPercent);
                       i_low   = (ct * _Controller.CMD_CTRL.POWER_Functions.POW_DATA.CurrentDivLowPercent);
                       
                       double h;
                       
                       double.TryParse(_Controller.CMD_CTRL.D1_Functions.D1_Data.High_Current, out h); 

                       // ct appears on both sides, so this compares diode_change with i_high. With
                       // the band above, a change of 0.5 sends 2.2, -0.3 sends 1.8, and 0.1 sends
                       // 2.1.
                       if (ct + diode_change > ct + i_high) 
                       {
                           // The value goes out as a string in default double formatting, to diode
                           // 1 or diode 2 depending on Ldd1Selected.
                           if (_Controller.CMD_CTRL.POWER_Functions.POW_DATA.Ldd1Selected)
                           _Controller.CMD_CTRL.D1_Functions.D1_Set_Current(""+ (ct + i_high));
                           else
                           _Controller.CMD_CTRL.D2_Functions.D2_Set_Current("" + (ct + i_high));
                       }
                       else if ((ct + diode_change) < (ct - i_low))
                       {
                           if (_Controller.CMD_CTRL.POWER_Functions.POW_DATA.Ldd1Selected)
                           _Controller.CMD_CTRL.D1_Functions.D1_Set_Current("" + (ct - i_low));                          
                           else
                           _Controller.CMD_CTRL.D2_Functions.D2_Set_Current("" + (ct - i_low));                           
                       }
                       else 
                       {
                           if (_Controller.CMD_CTRL.POWER_Functions.POW_DATA.Ldd1Selected)
                           _Controller.CMD_CTRL.D1_Functions.D1_Set_Current("" + (ct + diode_change));
                           else
                           _Controller.CMD_CTRL.D2_Functions.D2_Set_Current("" + (ct + diode_change));
                       }                                             
                   }                                                    
               }
               else 
               {
                   // Leaving the threshold, like turning the power switch off below, ends constant
                   // power mode; the timer has to be started again to resume.
                   _Controller.CMD_CTRL.POWER_Functions.POW_DATA.ConstantPowerEnabled = false;
                   ConstantPowerTimer.Stop();
               }               
           }
           else 
           {
                _Controller.CMD_CTRL.POWER_Functions.POW_DATA.ConstantPowerEnabled = false;
                ConstantPowerTimer.Stop();
           }
        }

        /// <summary>
        /// Counts skipped ticks for Burst_Timer_Tick. RESET does not clear it; only a tick that
        /// sees Continuous_ON off does.
        /// </summary>
        int delay = 0;
        /// <summary>
        /// While Continuous_ON holds, the first tick only increments delay, so the first burst
        /// fires one 4-second tick later. After that, one burst of No_Pulse_Per_Burst pulses fires
        /// on every tick.
        /// </summary>
        void Burst_Timer_Tick(object sender, EventArgs e)
        {
            if (_Controller.CMD_CTRL.BURST_Funtions.Burst_Data.Continuous_ON)
            {
                if (delay < 1) {
                    delay++;
                    return;
                }

                _Controller.CMD_CTRL.BURST_Funtions.Burst_Fire_Cycle(_Controller.CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst);               
            }
            else
            {
                // Rearms the one-tick wait for the next continuous run.
                delay = 0;
            }
        }

        /// <summary>
        /// Every Log_RefreshTime seconds, if sending is allowed, the driver is not old and both
        /// load progresses have reached 100, it queries diode currents, pulse frequency, power and
        /// temperature in that order, but only while the power switch is on.
        /// </summary>
        void LogTimer_Tick(object sender, EventArgs e)
        {
            if (!(system_ctrl.BLOCK_SENDING || _Controller.CMD_CTRL.SYS_INFO_Funtions.SYS_Info_Data.Old_Driver == true || system_data.OFF_Load_Progress < 100 || system_data.ON_Load_Progress < 100)) {
                if (system_ctrl.SYS_DATA.PWR_SW_ON) {
                    read_all_diode1_data_psw_on();
                    read_all_doide2_data_psw_on();
                    read_pulse_data_psw_on();
                    read_power_psw_on();
                    read_temperature_data_psw_on();
                }
            }    
        }

        private void ComTalk_Loaded(object sender, RoutedEventArgs e)
        {
            backCom.CheckConnection();
        }
       
        /// <summary>
        /// Runs every second. Unlike the log tick, it waits only on OFF load progress, so status
        /// polling can begin before ON loading reaches 100. Errors are polled only while the power
        /// switch is on.
        /// </summary>
        void timer_Status_Error(object sender, EventArgs e)            
        {
            if (!(system_ctrl.BLOCK_SENDING || _Controller.CMD_CTRL.SYS_INFO_Funtions.SYS_Info_Data.Old_Driver == true || system_data.OFF_Load_Progress < 100)) {
                system_ctrl.Sys_Get_Status();

                if (system_ctrl.SYS_DATA.PWR_SW_ON) 
                {
                    _Controller.CMD_CTRL.ALARM_Functions.Alarm_Poll_Errors();
                }
              
                if (_Controller.CMD_CTRL.DataLogger.LoggingStarted)
                {
                    // Toggling once per one-second tick makes the logging label blink on a
                    // two-second cycle while logging runs; when logging stops it is forced off.
                    // Nothing toggles while the guard above blocks the tick.
                    _Controller.CMD_CTRL.DataLogger.FlashONLabel = !(_Controller.CMD_CTRL.DataLogger.FlashONLabel);
                }
                else
                {
                    _Controller.CMD_CTRL.DataLogger.FlashONLabel = false;
                }
            }
        }

        public static DataLog BackEnd()
        {
            return backCom;
        }

        public static void ResetConnection(string comport)
        {
            backCom.ResetComPort(comport);
        }


        /// <summary>
        /// Any running log is stopped first, then the shared connection is closed.
        /// </summary>
        private void ComTalk_Closed(object sender, EventArgs e) 
        {
            if (_Controller.CMD_CTRL.DataLogger.LoggingStarted)
            {
                _Controller.CMD_CTRL.DataLogger.StopLogging();
            }

            backCom.Close_Connection();
        }
       

        #region Auto Functions

        /// <summary>
        /// Oven data is requested only when a temperature board is present; the actual temperature
        /// is requested on every call.
        /// </summary>
        void read_temperature_data_psw_on()
        {
            if (_Controller.CMD_CTRL.TEMP_Functions.Temp_Data.Has_Temperature_Board)
            {
                _Controller.CMD_CTRL.TEMP_Functions.SHGOven_Get_Data();                
            }
            _Controller.CMD_CTRL.TEMP_Functions.Temp_Get_Actual();            
        }

        void read_all_diode1_data_psw_on()
        {
            _Controller.CMD_CTRL.D1_Functions.D1_Get_Act_Cur();
         }

        void read_all_doide2_data_psw_on()
        {
            _Controller.CMD_CTRL.D2_Functions.D2_Get_Act_Cur();            
        }

        void read_pulse_data_psw_on()
        {
            _Controller.CMD_CTRL.PULSE_Funtions.Pulse_Get_Internal_Freq();
        }

        void read_pc_data_psw_on()
        {
            _Controller.CMD_CTRL.PCFunctions.PC_Get_Window_Delay();            
        }

        void read_pe_data_psw_on()
        {           

            _Controller.CMD_CTRL.PE_Functions.PE_Get_Energy();
            _Controller.CMD_CTRL.PE_Functions.PE_Get_Formula();
            _Controller.CMD_CTRL.PE_Functions.PE_Get_FPS_Entry();

        }

        void read_motor_psw_on()
        {

            _Controller.CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Stepper_Index_PM();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_Stepper_Index_Beam();
            _Controller.CMD_CTRL.X_MotorFunctions.Mtr_Get_Stepper_Index_X_Motor();
            _Controller.CMD_CTRL.Y_MotorFunctions.Mtr_Get_Stepper_Index_Y_Motor();
            _Controller.CMD_CTRL.PaMotorFunctions.Mtr_Get_Stepper_Index_PA();
            
                   
        }

        void read_motor_crystal_psw_on()
        {

            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X0_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X1_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X2_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X3_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X4_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X5_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y0_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y1_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y2_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y3_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y4_Index();
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y5_Index();            
            
            _Controller.CMD_CTRL.CrysMotorFunctions.Mtr_Get_Current_Crystal_Position();
        }

        void read_motor_beam_psw_on()
        {

            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP0_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP1_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP2_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP3_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP4_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP5_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP6_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP7_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP8_Index();
            _Controller.CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP9_Index();
            
            
        }
     
        void read_power_psw_on()
        {
            _Controller.CMD_CTRL.POWER_Functions.Power_Get_DLS();                      
        }

        void read_piv_psw_on()
        {
            _Controller.CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Delay_Pulse();
            _Controller.CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Energy();
            _Controller.CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Off_Time();
        }
      

        #endregion
       
         



    }
}
