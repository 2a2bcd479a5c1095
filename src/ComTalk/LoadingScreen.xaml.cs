/*
 * Drives a start-up loading page that requests the controller's settings and live readings through
 * the shared CMD_CTRL function objects and shows progress on two bars. The constructor zeroes both
 * progress values, binds the bars and status text boxes to the shared system data, and starts a
 * background task running Read_All_OFF_Data. That method ends by starting Read_All_ON_Data on a
 * fresh task, so the two stages always run in that order. Both readers block with Thread.Sleep and
 * raise OFF_Load_Progress and ON_Load_Progress in fixed steps. The bound bars' ValueChanged
 * handlers navigate away once a bar reaches 100, and they clear the navigation flags that the
 * constructor set on the shared SYS_DATA.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Windows.Shapes;
using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using System.Windows.Threading;
using System.Threading;
using System.Threading.Tasks;
using LaserGUI817.DataModels;
using DataCollector;
using ComTalk;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for LoadingScreen.xaml
    /// </summary>
    public partial class LoadingScreen : Page
    {

        /// <summary>
        /// Shortcuts to the shared CMD_CTRL function objects, taken at field initialisation so the
        /// bindings and read methods use the same instances as the rest of the program.
        /// </summary>
        Sys_Info_Functions sys_info = CMD_CTRL.SYS_INFO_Funtions;
        System_Functions system_ctrl = CMD_CTRL.SYS_Functions;
        /// <summary>
        /// Assigned in the constructor from system_ctrl.SYS_DATA. It holds the progress values, the
        /// power switch state and the status words that the bindings, both read methods and both
        /// bar handlers share.
        /// </summary>
        SystemControl_Data system_data;
        /// <summary>
        /// Captured in Page_Loaded. Both ValueChanged handlers navigate through it, so they rely on
        /// it being set by the time either bar reaches 100.
        /// </summary>
        NavigationService navi;
        /// <summary>
        /// Holds whichever read task was started last. Each stage creates and starts a new Task
        /// rather than reusing the finished one, because a completed Task cannot be started again.
        /// </summary>
        Task Task_read_data;
        /// <summary>
        /// Static, so every LoadingScreen instance shares the one assigned by the most recent
        /// constructor call.
        /// </summary>
        static DataLog backCom;
        Random rand_wait ;
        /// <summary>
        /// Bounds in milliseconds for the randomised pauses between progress steps. Random.Next
        /// excludes its upper bound, so Next(waitmin, waitmax) sleeps between 500 and 999 ms.
        /// </summary>
        int waitmin = 500;
        int waitmax = 1000;
        public LoadingScreen()
        {
            InitializeComponent();
            backCom = MainWindow.BackEnd();
            rand_wait = new Random();
            // Clears BLOCK_SENDING so the readers' wait loops can proceed, and sets DisableNavi
            // and DisableComtalk. The bar handlers clear both flags again when loading finishes.
            CMD_CTRL.SYS_Functions.BLOCK_SENDING = false;
            CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = true;
            CMD_CTRL.SYS_Functions.SYS_DATA.DisableComtalk = true;
            // Cleared here so that the ON reader's final wait only ends after a burst value is
            // read again during this load.
            CMD_CTRL.BURST_Funtions.Burst_Data.Burst_Value_Read = false;
            system_data = system_ctrl.SYS_DATA;
            // Created unstarted and started only after both progress values are zeroed and the
            // bindings exist, so the bars start empty and show every step.
            Task_read_data = new Task(() => { Read_All_OFF_Data(); });
            system_data.OFF_Load_Progress = 0;
            system_data.ON_Load_Progress = 0;
            BindData();
            
                Task_read_data.Start();
           
        }

        /// <summary>
        /// Runs whenever the bound OFF bar's value changes. It navigates only once the bar reaches
        /// 100 while the power switch is off. With the switch on, this handler does nothing, the ON
        /// stage continues, and pwrOnProgressBar decides the next page. backCom.OkToNavigate
        /// chooses InfoPage; otherwise the user is sent to PortConnection.
        /// </summary>
        private void pwrOffProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (pwrOffProgressBar.Value >= 100 && !system_data.PWR_SW_ON)
            {
                // Re-enables the navigation and ComTalk flags that the constructor disabled,
                // before leaving the page.
                CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = false;
                CMD_CTRL.SYS_Functions.SYS_DATA.DisableComtalk = false;
                if (backCom.OkToNavigate)
                    navi.Navigate(new InfoPage());
                else
                    navi.Navigate(new ComTalk.PortConnection());
            }
        }

        /// <summary>
        /// Handles the ON bar. The bar reaches 100 only after Read_All_ON_Data adds its final 40
        /// (92 + 40 = 132). HomeScreen or PortConnection is opened only while InfoPage.loaded is 0.
        /// Otherwise the flags are still cleared, but the page stays where it is.
        /// </summary>
        private void pwrOnProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (pwrOnProgressBar.Value >= 100)
            {
                CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = false;
                CMD_CTRL.SYS_Functions.SYS_DATA.DisableComtalk = false;
                if (InfoPage.loaded == 0)
                {
                    if (backCom.OkToNavigate)
                        navi.Navigate(new HomeScreen());
                    else
                        navi.Navigate(new ComTalk.PortConnection());
                }
            }
        }

        /// <summary>
        /// Binds both progress bars TwoWay to SYS_DATA, and the status and firmware text boxes to
        /// their source properties, all with the PropertyChanged trigger so that values set by the
        /// background readers reach the page. A new Binding object is built for each property
        /// because WPF does not allow a Binding to be changed after it has been used in SetBinding.
        /// </summary>
        private void BindData()
        {
            Binding bind = new Binding();
            bind.Mode = BindingMode.TwoWay;
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("OFF_Load_Progress");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            pwrOffProgressBar.SetBinding(ProgressBar.ValueProperty, bind);

            bind = new Binding();
            bind.Mode = BindingMode.TwoWay;
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("ON_Load_Progress");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            pwrOnProgressBar.SetBinding(ProgressBar.ValueProperty, bind);

            // Each status word box also has a TextChanged handler below, so a value arriving
            // through these bindings is forwarded to the matching DataLister word.
            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("GuiMotor_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            guiMotorTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("GuiOption_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            guiOptionalTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("GuiOverall_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            guiOverallTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("GuiPulse_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            guiPulseTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("PMSelect_StatusWord");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            guiPMonTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("Polarity_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            polarityTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("Diode_Menu_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            dMenuTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("Harmonic_Menu_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            harmonicTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("Pulse_Menu_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            pulseTxBx.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding();
            bind.Source = system_ctrl.SYS_DATA;
            bind.Path = new PropertyPath("Menu_Option_Status_Word");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            menuOptionTxBx.SetBinding(TextBox.TextProperty, bind);

            // Unlike the other bindings, the firmware box binds to the SYS_INFO data object rather
            // than SYS_DATA. Its TextChanged handler then copies the version into SYS_DATA.
            bind = new Binding();
            bind.Source = sys_info.SYS_Info_Data;
            bind.Path = new PropertyPath("Firmware_Version");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            firm_TxtBx.SetBinding(TextBox.TextProperty, bind);

        }

        /// <summary>
        /// Second stage, started at the end of Read_All_OFF_Data. It waits for the power switch and
        /// a clear BLOCK_SENDING, then sends the power-on reads. Next it steps ON_Load_Progress to
        /// 92 and holds there until a burst value has been read, before adding the last 40. If the
        /// switch turns off during that hold, it resets the ON bar and starts a new task running
        /// this method, which waits for the switch again.
        /// </summary>
        void Read_All_ON_Data()
        {
            // Polls every 50 ms. The loop ends only when the switch reads on and sending is not
            // blocked, and it has no timeout.
            while (!system_data.PWR_SW_ON || system_ctrl.BLOCK_SENDING)
            {
                Thread.Sleep(50);
            }
            // The switch is read again here, so the else branch runs only when it has gone off
            // again after the loop exited.
            if (system_data.PWR_SW_ON)
            {
 

                // Waits a second time in case BLOCK_SENDING was set again after the first loop.
                while (CMD_CTRL.SYS_Functions.BLOCK_SENDING) { Thread.Sleep(50); }
                // All power-on read requests are called before any progress step, so the ON bar
                // stays at 0 while they are sent.
                read_all_diode1_data_psw_on();
                read_temperature_data_psw_on();
                read_all_doide2_data_psw_on();
                read_pulse_data_psw_on();
                read_pc_data_psw_on();
                read_pe_data_psw_on();
                read_motor_psw_on();
                read_motor_crystal_psw_on();
                read_motor_beam_psw_on();
                read_power_psw_on();
                read_piv_psw_on();
                read_burst_psw_on();

                // The steps add 2 + 2 + 8 × 11 = 92, so the ON bar stays below 100 here and its
                // handler cannot navigate yet. Most pauses are 500 to 999 ms. The two longer
                // pauses are 1500 to 2999 ms and 1000 to 7999 ms.
                system_data.ON_Load_Progress += 2; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 2; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin + 1000, waitmax + 2000));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmin, waitmax));
                system_data.ON_Load_Progress += 8; Thread.Sleep(rand_wait.Next(waitmax, 8000));
                system_data.ON_Load_Progress += 8;

                // Holds the bar at 92 until Burst_Value_Read, which the constructor cleared,
                // becomes true. A status request is sent every 50 ms while waiting.
                while (!CMD_CTRL.BURST_Funtions.Burst_Data.Burst_Value_Read)
                {
                    // A switch-off here resets the ON bar to 0 and hands over to a new task
                    // running this method, which waits for the switch again. The return ends the
                    // current task so that only one ON reader is left running.
                    if (!system_data.PWR_SW_ON)
                    {
                        system_data.ON_Load_Progress = 0;
                        Task_read_data = new Task(() => { Read_All_ON_Data(); });
                        Task_read_data.Start();
                        return;
                    }
                    system_ctrl.Sys_Get_Status();
                    Thread.Sleep(50);
                }
                // waitmin + 1500 and waitmax + 1000 are both 2000, and Random.Next returns the
                // lower bound when the two bounds are equal, so this is a fixed 2000 ms pause.
                Thread.Sleep(rand_wait.Next(waitmin + 1500, waitmax + 1000));
                // 92 + 40 = 132, which carries the bar past 100 so pwrOnProgressBar_ValueChanged
                // can navigate.
                system_data.ON_Load_Progress += 40;

                
            }
            else
            {
                // Sets OFF progress to 0 and then to 100, so the bound bar moves from 0 back up to
                // 100. With the switch off, that lets the OFF handler navigate. A new ON task then
                // waits for the switch.
                system_data.OFF_Load_Progress = 0;
                system_data.ON_Load_Progress = 0;
                system_data.OFF_Load_Progress = 100;
                Task_read_data = new Task(() => { Read_All_ON_Data(); });
                Task_read_data.Start();
            }
        }

        /// <summary>
        /// First stage, run on the task started by the constructor. It waits for sending to be
        /// unblocked and for Old_Driver to be false, then requests system info and the settings
        /// that are read with the switch off. After that it steps OFF_Load_Progress from 0 to 102
        /// and starts the ON stage.
        /// </summary>
        void Read_All_OFF_Data()
        {
            

            while (CMD_CTRL.SYS_Functions.BLOCK_SENDING) { Thread.Sleep(50); }

            // Old_Driver is nullable. The loop continues while it is null or true, so the stage
            // goes on only once the value is exactly false, with no timeout.
            while (CMD_CTRL.SYS_INFO_Funtions.SYS_Info_Data.Old_Driver == null || CMD_CTRL.SYS_INFO_Funtions.SYS_Info_Data.Old_Driver == true) { Thread.Sleep(50); }

            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 2;

            // System info, including the firmware version request, is read before the motor reads
            // that compare SystemInfo_Data.Firmware_Version.
            read_system_info_psw_off();

            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            // Status, GUI words, menus, PIV settings and alarm data are requested before the
            // per-module OFF reads below.
            system_ctrl.Sys_Get_Status();
            system_ctrl.Sys_Get_Gui_Motor();
            system_ctrl.Sys_Get_Gui_Optional();
            system_ctrl.Sys_Get_Gui_Overall();
            system_ctrl.Sys_Get_Gui_Pulse();
            system_ctrl.Sys_Get_Gui_PwrMon();
            system_ctrl.Sys_Get_IO_Polarity();
            system_ctrl.Sys_Get_Main_Menu_Settings();
            system_ctrl.Sys_Get_Diode_Menu();
            system_ctrl.Sys_Get_Harmonic_Menu();
            system_ctrl.Sys_Get_Pulse_Menu();
            system_ctrl.Sys_Get_PIV_Settings();
            CMD_CTRL.ALARM_Functions.Alarm_Get_Alarms();
            CMD_CTRL.ALARM_Functions.Alarm_Get_Low_Flow_Threshold();
            CMD_CTRL.ALARM_Functions.Alarm_Get_FlowRate_Calibration(); 
            system_ctrl.Sys_Get_Diode_Menu();

            // The per-module OFF readers are called in this order, all before any further progress
            // step.
            read_temperature_data_psw_off();
            read_all_diode1_data_psw_off();
            read_all_diode2_data_psw_off();
            read_pulse_data_psw_off();
            read_pc_data_psw_off();
            read_motor_psw_off();
            read_pe_data_psw_off();
            read_power_psw_off();
            read_piv_psw_off();
            read_pwr_mon_psw_off();

            // The OFF steps add 2 + 4 × 5 + 20 + 4 × 9 + 4 + 10 + 10 = 102. The bar's handler acts
            // on values of 100 or more, so with the switch off, navigation happens only at the
            // last step, from 92 to 102.
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            // The pause before the 20-point step is 1500 to 1999 ms.
            Thread.Sleep(rand_wait.Next(waitmin + 1000, waitmax + 1000));
            system_data.OFF_Load_Progress += 20;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_ctrl.Sys_Get_Status();

            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            system_data.OFF_Load_Progress += 4;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            
            system_data.OFF_Load_Progress += 10;
            Thread.Sleep(rand_wait.Next(waitmin, waitmax));
            
            // A fixed 4000 ms pause before the last 10 points.
            Thread.Sleep(4000);
      
            system_data.OFF_Load_Progress += 10;

            // The ON stage starts only after OFF progress has reached its final value.
            Task_read_data = new Task(() => { Read_All_ON_Data(); });
            Task_read_data.Start();
        }

        /// <summary>
        /// This and the other _psw_on readers are called from Read_All_ON_Data after the switch is
        /// on. The _psw_off readers are called from Read_All_OFF_Data.
        /// </summary>
        void read_temperature_data_psw_on()
        {
            CMD_CTRL.TEMP_Functions.Temp_Get_Actual();
            CMD_CTRL.TEMP_Functions.Temp_Get_Norm();
            CMD_CTRL.TEMP_Functions.SHGOven_Get_Data();
        }

        void read_temperature_data_psw_off()
        {

            CMD_CTRL.TEMP_Functions.OvenBits_Get();
            CMD_CTRL.TEMP_Functions.Temp_Get_Calibration_Percent();
            CMD_CTRL.TEMP_Functions.GetOvenSelections();
            CMD_CTRL.TEMP_Functions.GetOvenSettingsBits();

            // Reads the high, low and range limits for each of the first eight TEMPERATURE enum
            // values, 0 through 7, by casting the loop index.
            for (int i = 0; i < 8; i++)
            {
                CMD_CTRL.TEMP_Functions.Temp_Get_High((TemperatureControl.TEMPERATURE)i);
                CMD_CTRL.TEMP_Functions.Temp_Get_Low((TemperatureControl.TEMPERATURE)i);
                CMD_CTRL.TEMP_Functions.GetRange_Low((TemperatureControl.TEMPERATURE)i);
                CMD_CTRL.TEMP_Functions.GetRange_High((TemperatureControl.TEMPERATURE)i);
            } 
        }

        void read_all_diode1_data_psw_on()
        {
            CMD_CTRL.D1_Functions.D1_Get_Act_Cur();
            CMD_CTRL.D1_Functions.D1_Get_Current();
            CMD_CTRL.D1_Functions.D1_Get_Hi_Current();
            CMD_CTRL.D1_Functions.D1_Get_Hi_Volts();
            CMD_CTRL.D1_Functions.D1_Get_Simmer_Current();
        }

        /// <summary>
        /// Also requests the ramping current through SYS_Functions, so that value is read in the
        /// OFF stage along with the D1 limits.
        /// </summary>
        void read_all_diode1_data_psw_off()
        {
            CMD_CTRL.D1_Functions.D1_Get_Max_Meas_Current();
            CMD_CTRL.D1_Functions.D1_Get_Max_Volts();
            CMD_CTRL.D1_Functions.D1_Get_Max_Set_Current();
            CMD_CTRL.D1_Functions.D1_Get_Hrs();
            CMD_CTRL.D1_Functions.D1_Get_Low_Current_Limit();
            CMD_CTRL.D1_Functions.D1_Get_High_Current_Limit();
            CMD_CTRL.D1_Functions.Get_PivMaxCurrent();
            CMD_CTRL.D1_Functions.Get_UserCurrentLimit();
            CMD_CTRL.SYS_Functions.Sys_Get_RampingCurernt();
            
        }

        void read_all_doide2_data_psw_on()
        {
            CMD_CTRL.D2_Functions.D2_Get_Act_Cur();
            CMD_CTRL.D2_Functions.D2_Get_Current();
            CMD_CTRL.D2_Functions.D2_Get_Hi_Current();
            CMD_CTRL.D2_Functions.D2_Get_Hi_Volts();
        }

        void read_all_diode2_data_psw_off()
        {
            CMD_CTRL.D2_Functions.D2_Get_Hrs();
            CMD_CTRL.D2_Functions.D2_Get_Max_Meas_Current();
            CMD_CTRL.D2_Functions.D2_Get_Max_Set_Current();
            CMD_CTRL.D2_Functions.D2_Get_Max_Volts();
            CMD_CTRL.D2_Functions.D2_Get_High_Current_Limit();
            CMD_CTRL.D2_Functions.D2_Get_Low_Current_Limit();
            CMD_CTRL.D2_Functions.Get_UserCurrentLimit();
        }

        void read_pulse_data_psw_on()
        {
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Width();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_DutyCtrl_Time();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_EXT_Sync_Thresh();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Ramp_Time();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_QSW_Offtime();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Internal_Freq();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Stat_28h();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Stat_38h();
        }

        void read_pulse_data_psw_off()
        {
            CMD_CTRL.PULSE_Funtions.Pulse_Get_QSW_Offtime_Gate_Delay_Compensate();
            CMD_CTRL.PULSE_Funtions.Pulse_Get_Gate_Delay_Timer();
            CMD_CTRL.PULSE_Funtions.Get_UserDtyCtrlMax();
            CMD_CTRL.PULSE_Funtions.Get_UserDtyCtrlMin();
            CMD_CTRL.PULSE_Funtions.Get_UserPRFLimit_High();
            CMD_CTRL.PULSE_Funtions.Get_UserPRFLimit_Low();
            CMD_CTRL.PULSE_Funtions.Get_UserRampMax();
            CMD_CTRL.PULSE_Funtions.Get_UserRampMin();
        }

        /// <summary>
        /// Only the window delay is read with the switch on. The other PC delays and windows are
        /// read in the OFF stage.
        /// </summary>
        void read_pc_data_psw_on()
        {
            CMD_CTRL.PCFunctions.PC_Get_Window_Delay();
        }

        void read_pc_data_psw_off()
        {

            CMD_CTRL.PCFunctions.PC_Get_Hi_Delay();
            CMD_CTRL.PCFunctions.PC_Get_Low_Delay();
            CMD_CTRL.PCFunctions.PC_Get_Window_Hi();
            CMD_CTRL.PCFunctions.PC_Get_Window_Lo();
        }

        void read_pe_data_psw_on()
        {
            CMD_CTRL.PE_Functions.PE_Get_Energy();
            CMD_CTRL.PE_Functions.PE_Get_Formula();
            CMD_CTRL.PE_Functions.PE_Get_FPS_Entry();
        }

        void read_pe_data_psw_off()
        {
            CMD_CTRL.PE_Functions.PE_Get_Table_Label_1_2();
            CMD_CTRL.PE_Functions.PE_Get_Table_Label_3_4();
            CMD_CTRL.PE_Functions.PE_Get_Table_Label_5_6();
            CMD_CTRL.PE_Functions.PE_Get_Table_Label_7_8();
            CMD_CTRL.PE_Functions.PE_Get_Energy_Table();

            // Requests FPS table entries 0 through 7, one call per index.
            for (int i = 0; i < 8; i++)
            {
                CMD_CTRL.PE_Functions.PE_Get_FPS_Table(i);
            }

        }

        /// <summary>
        /// Reads the stepper indexes for the phase, beam, X, Y and PA motors. The Gen1 to Gen3
        /// motors are read only when the firmware version is 1.4A or later.
        /// </summary>
        void read_motor_psw_on()
        {
            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Stepper_Index_PM();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_Stepper_Index_Beam();
            CMD_CTRL.X_MotorFunctions.Mtr_Get_Stepper_Index_X_Motor();
            CMD_CTRL.Y_MotorFunctions.Mtr_Get_Stepper_Index_Y_Motor();
            CMD_CTRL.PaMotorFunctions.Mtr_Get_Stepper_Index_PA();
            
            // String.Compare orders the version strings as text. For example, 1.4B compares at or
            // after 1.4A and passes, while 1.3Z compares before it and skips these reads.
            if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
            {
                CMD_CTRL.Gen1_MotorFunctions.Mtr_Get_Stepper_Index_Gen1_Motor();
                CMD_CTRL.Gen2_MotorFunctions.Mtr_Get_Stepper_Index_Gen2_Motor();
                CMD_CTRL.Gen3_MotorFunctions.Mtr_Get_Stepper_Index_Gen3_Motor();
            }
        }

        /// <summary>
        /// Reads the X and Y indexes for crystal positions 0 to 5, then the current crystal
        /// position.
        /// </summary>
        void read_motor_crystal_psw_on()
        {
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X0_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X1_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X2_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X3_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X4_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_X5_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y0_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y1_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y2_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y3_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y4_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Crys_Y5_Index();
            CMD_CTRL.CrysMotorFunctions.Mtr_Get_Current_Crystal_Position();
        }

        /// <summary>
        /// Reads beam positions P0 to P9, then the current beam position.
        /// </summary>
        void read_motor_beam_psw_on()
        {
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP0_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP1_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP2_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP3_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP4_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP5_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP6_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP7_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP8_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_BeamP9_Index();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_Current_Beam_Position();
        }

        /// <summary>
        /// Reads motor mappings, microstep currents and home settings. The 67 and 78 mappings, the
        /// Gen1 to Gen3 settings and the beam hour history are read only for firmware 1.4A or
        /// later. The phase match limits, beam hours and crystal hours are read for every version.
        /// </summary>
        void read_motor_psw_off()
        {
            CMD_CTRL.MtrFunctions.Mtr_Get_Mapping_14();
            CMD_CTRL.MtrFunctions.Mtr_Get_Mapping_45();
            CMD_CTRL.MtrFunctions.Mtr_Get14_SpeedDiv_nDir();
            CMD_CTRL.MtrFunctions.Mtr_Get45_SpeedDiv_nDir();
            CMD_CTRL.MtrFunctions.Mtr_Get_ShutterInterlockStatus();
            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Phase_Microstep_Current();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_Beam_Microstep_Current();
            CMD_CTRL.PaMotorFunctions.Mtr_Get_PA_Microstep_Current();
            CMD_CTRL.X_MotorFunctions.Mtr_Get_X_Microstep_Current();
            CMD_CTRL.Y_MotorFunctions.Mtr_Get_Y_Microstep_Current();

            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Phase_HomeRange();
            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Phase_HomePosition();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_Beam_HomeRange();
            CMD_CTRL.BeamMotorFunctions.Mtr_Get_Beam_HomePosition();
            CMD_CTRL.X_MotorFunctions.Mtr_Get_X_HomeRange();
            CMD_CTRL.X_MotorFunctions.Mtr_Get_X_HomePosition();
            CMD_CTRL.Y_MotorFunctions.Mtr_Get_Y_HomeRange();
            CMD_CTRL.Y_MotorFunctions.Mtr_Get_Y_HomePosition();
            CMD_CTRL.PaMotorFunctions.Mtr_Get_PA_HomeRange();
            CMD_CTRL.PaMotorFunctions.Mtr_Get_PA_HomePosition();

            if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
            {
                CMD_CTRL.MtrFunctions.Mtr_Get_Mapping_67();
                CMD_CTRL.MtrFunctions.Mtr_Get_Mapping78();
                CMD_CTRL.MtrFunctions.Mtr_Get67_SpeedDiv_nDir();
                CMD_CTRL.MtrFunctions.Mtr_Get78_SpeedDiv_nDir();
                CMD_CTRL.Gen1_MotorFunctions.Mtr_Get_Gen1_Microstep_Current();
                CMD_CTRL.Gen2_MotorFunctions.Mtr_Get_Gen2_Microstep_Current();
                CMD_CTRL.Gen3_MotorFunctions.Mtr_Get_Gen3_Microstep_Current();
                CMD_CTRL.Gen1_MotorFunctions.Mtr_Get_Gen1_HomeRange();
                CMD_CTRL.Gen1_MotorFunctions.Mtr_Get_Gen1_HomePosition();
                CMD_CTRL.Gen2_MotorFunctions.Mtr_Get_Gen2_HomeRange();
                CMD_CTRL.Gen2_MotorFunctions.Mtr_Get_Gen2_HomePosition();
                CMD_CTRL.Gen3_MotorFunctions.Mtr_Get_Gen3_HomeRange();
                CMD_CTRL.Gen3_MotorFunctions.Mtr_Get_Gen3_HomePosition();
                
                // Beam hour history for indexes 0 to 9.
                for (int i = 0; i < 10; i++)
                {
                    CMD_CTRL.BeamMotorFunctions.Mtr_Get_Beam_Hrs_History(i);
                }
            }

            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Phase_Match_High_Limit();
            CMD_CTRL.PhaseMotorFunctions.Mtr_Get_Phase_Match_Low_Limit();
            
            for (int i = 0; i < 10; i++)
            {
                CMD_CTRL.BeamMotorFunctions.Mtr_Get_Beam_Hrs(i);
            }

            // Crystal hours and hour history over a 6 by 6 grid, 36 pairs in all. The inner index
            // j is passed first, so the calls run (0,0), (1,0) … (5,0), then (0,1) and so on.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    CMD_CTRL.CrysMotorFunctions.Mtr_Crys_Get_Hrs(j, i);
                    CMD_CTRL.CrysMotorFunctions.Mtr_Crys_Get_Hrs_Hist(j, i);
                }
            }
        }

        void read_power_psw_off()
        {
            CMD_CTRL.POWER_Functions.Get_Feedback_Current_High();
            CMD_CTRL.POWER_Functions.Get_Feedback_Current_Low();
            CMD_CTRL.POWER_Functions.Get_Feedback_Power_High();
            CMD_CTRL.POWER_Functions.Get_Feedback_Power_Low();
            CMD_CTRL.POWER_Functions.Get_ConstantPowerUserLimitHigh();
            CMD_CTRL.POWER_Functions.Get_ConstantPowerUserLimitLow();
            CMD_CTRL.POWER_Functions.Get_PMShutterSensor();
            CMD_CTRL.POWER_Functions.Power_Get_PA_Table_Full();
        }

        void read_power_psw_on()
        {
            CMD_CTRL.POWER_Functions.Power_Get_Act();
            CMD_CTRL.POWER_Functions.Power_Get_Atten();
            CMD_CTRL.POWER_Functions.Power_Get_Ave();
            CMD_CTRL.POWER_Functions.Power_Get_DLS();
        }

        void read_piv_psw_on()
        {
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Delay_Pulse();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Energy();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Off_Time();
        }

        void read_piv_psw_off()
        {
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Formula_Offset();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Formula_ParamA();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Formula_ParamB();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Formula_ParamC();
            CMD_CTRL.PIV_FUNCTIONS.PIV_Get_Energy_Ratio_Table();
        }

        /// <summary>
        /// Called first in the OFF stage, once the waits are over. The firmware version request
        /// comes first. Wel1 and Wel2 are requested only when SystemInfo_Data.Firmware_Version
        /// compares at or after 1.4D.
        /// </summary>
        void read_system_info_psw_off()
        {
            CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Firmware_ver();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Info1();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Info2();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Wel3();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Wel4();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_4HG_lbl();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_5HG_lbl();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_LC_lbl();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_QSW_lbl();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_SHG_lbl();
            CMD_CTRL.SYS_INFO_Funtions.Sys_Get_THG_lbl();
            CMD_CTRL.SYS_Functions.Sys_Get_External_Boards_Status();

            if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4D") >= 0)
            {
                CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Wel1();
                CMD_CTRL.SYS_INFO_Funtions.Sys_Info_Get_Wel2();
            }
        }

        /// <summary>
        /// Power monitor labels, the D1 to D4, laser and SHG tables, and the DLS max scale are all
        /// read in the OFF stage.
        /// </summary>
        void read_pwr_mon_psw_off()
        {
            CMD_CTRL.PWR_MON_Functions.PMON_Get_P4hg_Lbl();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_PTHG_Lbl();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_PSHG_Lbl();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_D1_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_D2_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_D3_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_D4_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_Las_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_SHG_Table();
            CMD_CTRL.PWR_MON_Functions.PMON_Get_Max_Scale_DLS();
        }

        /// <summary>
        /// Besides the RGH values, reads burst table entries 0 to 19. Each index is passed as a
        /// string built by i + "", for example "7".
        /// </summary>
        void read_burst_psw_on()
        {
            CMD_CTRL.RGH_Burst_Functions.Get_Group_Delay();
            CMD_CTRL.RGH_Burst_Functions.Get_No_Pulses();
            CMD_CTRL.RGH_Burst_Functions.Get_Pulse_Interval();
            CMD_CTRL.RGH_Burst_Functions.Get_RGH_Status();

            for (int i = 0; i < 20; i++)
            {
                CMD_CTRL.BURST_Funtions.Burst_Get_Table(i + "");
            }
        }

        /// <summary>
        /// Passes the text that arrives through the GuiMotor_Status_Word binding on to DataLister.
        /// The status word handlers below follow the same pattern, each with its own box and word.
        /// </summary>
        private void guiMotorTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.GuiMotorStatusWord.Setword(guiMotorTxBx.Text);
        }

        private void guiOptionalTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.GuiOptionStatusWord.Setword(guiOptionalTxBx.Text);
        }

        private void guiOverallTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.GuiOverallStatusWord.Setword(guiOverallTxBx.Text);
        }

        private void guiPulseTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.GuiPulseStatusWord.Setword(guiPulseTxBx.Text);
        }

        private void guiPMonTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.PMSelectStatusWord.Setword(guiPMonTxBx.Text);
        }

        private void polarityTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.PolarityStatusWord.Setword(polarityTxBx.Text);
        }

        private void dMenuTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.DiodeMenuStatusWord.Setword(dMenuTxBx.Text);
        }

        private void harmonicTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.HarmonicMenuStatusWord.Setword(harmonicTxBx.Text);
        }

        private void pulseTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.PulseMenuStatusWord.Setword(pulseTxBx.Text);
        }

        private void menuOptionTxBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            DataLister.MenuOptionStatusWord.Setword(menuOptionTxBx.Text);
        }

        /// <summary>
        /// Ignores the text box content. Whenever the bound firmware text changes, it copies the
        /// static SystemInfo_Data.Firmware_Version into SYS_DATA.
        /// </summary>
        private void firm_TxtBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            system_data.Firmware_Version = SystemInfo_Data.Firmware_Version;
        }

        /// <summary>
        /// NavigationService is captured here, once the page is loaded, for use by both progress
        /// bar handlers.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            navi = NavigationService;
        }
    }
}
