/*
 * Backs a WPF page for viewing and changing device alarm enables, flow and humidity thresholds,
 * and temperature set points and low/high limits, all held in shared data objects reached through
 * the static CMD_CTRL controller. On Loaded the page requests the flow calibration, binds its
 * controls one way to those data objects, and starts a 3-second timer that polls temperatures
 * while the power switch flag is on. User edits go the other way: most checkbox handlers and the
 * combo handler send a command followed by a read-back, while Enter in a text box clamps, formats
 * and sends the typed value. A shared init flag, cleared by each handler that acts and restored
 * 500 ms later by delayTimer, keeps binding-driven control changes from being sent back as
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using static LaserGUI817.ControlClasses._Controller;
using static LaserGUI817.ControlClasses.TemperatureControl;
using LaserGUI817.DataModels;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for AlarmSettingsPage.xaml
    /// </summary>
    public partial class AlarmSettingsPage : Page
    {
        /// <summary>
        /// Controller objects taken from the static CMD_CTRL when the page is constructed. The page
        /// sends commands through them and binds controls to the data objects they expose, so this
        /// page and any other code that uses CMD_CTRL work on the same shared state rather than on
        /// private copies.
        /// </summary>
        private Alarm_Functions alarm_control = CMD_CTRL.ALARM_Functions;
        private Temperature_Functions temp_ctrl = CMD_CTRL.TEMP_Functions;
        private Sys_Info_Functions sys_info_control = CMD_CTRL.SYS_INFO_Funtions;
        /// <summary>
        /// Set from temp_ctrl.Temp_Data in the constructor and used as the Source of every
        /// temperature binding, both in BindData and in the LostFocus handlers. Replacing it after
        /// BindData has run would leave the existing bindings attached to the old object.
        /// </summary>
        private LaserGUI817.DataModels.Temperature_Data temp_data;

        /// <summary>
        /// Gate for the user-action handlers. While false, the Checked, Unchecked, SelectionChanged
        /// and shutter radio handlers return without sending anything. It starts false, page_Loaded
        /// clears it again, each handler clears it before it sends, and only delayTimer_Tick sets
        /// it back to true.
        /// </summary>
        private bool init;

        /// <summary>
        /// Drives temperature polling; page_Loaded starts it and page_Unloaded stops it, so polling
        /// runs only while the page is loaded.
        /// </summary>
        private DispatcherTimer refresh_timer;
        /// <summary>
        /// Reopens the init gate after a pause. Because its Tick handler stops it, every Start
        /// produces a single Tick 500 ms later rather than a repeating one.
        /// </summary>
        private DispatcherTimer delayTimer;

        /// <summary>
        /// Holds the four shutter radio buttons in a fixed order, so list index 0 to 3 is
        /// ShutterSense1 to ShutterSense4. EnShttBtns indexes this list by SelectedPower, and the
        /// ShutterSense handlers write the same 0 to 3 index into SelectedPM_Shutter.
        /// </summary>
        private List<RadioButton> shutterRadioBtns;

        public AlarmSettingsPage()
        {
            InitializeComponent();

            // Cached once here; BindData and all the LostFocus handlers bind to this same object.
            temp_data = temp_ctrl.Temp_Data;

            // Making the group box and the page focusable lets the Enter handlers and
            // Grid_MouseLeftButtonDown move keyboard focus onto them. Moving focus off a set-point
            // box is what raises its LostFocus handler, which restores that box's OneWay binding.
            AlarmSettingsGroup.Focusable = true;
            page.Focusable = true;

            // setup a timer for refresh of temperatures
            refresh_timer = new DispatcherTimer();
            // Three-second period between polls. The timer is only configured here and is not
            // started until the page is loaded.
            refresh_timer.Interval = new TimeSpan(0, 0, 3); //3 seconds
            refresh_timer.Tick += refresh_timer_Tick;

            delayTimer = new DispatcherTimer();
            // Length of the quiet window after a user action. Any Checked, Unchecked or
            // SelectionChanged event raised during these 500 ms, for example by a binding reacting
            // to the read-back, finds init false and returns without sending.
            delayTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); //500 milliseconds
            delayTimer.Tick += delayTimer_Tick;

            shutterRadioBtns = new List<RadioButton>();
            // Add order defines the index mapping used by EnShttBtns; changing it would disable
            // the wrong button for a given SelectedPower.
            shutterRadioBtns.Add(ShutterSense1);
            shutterRadioBtns.Add(ShutterSense2);
            shutterRadioBtns.Add(ShutterSense3);
            shutterRadioBtns.Add(ShutterSense4);

        }

        /// <summary>
        /// Reopens the gate and stops the timer. For example, a click at t = 0 ms sends its
        /// command; any echo event before t = 500 ms is ignored, and the first user change after
        /// this tick is acted on again.
        /// </summary>
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            init = true;
            delayTimer.Stop();
        }

        /// <summary>
        /// Requests actual and normal temperatures only while PWR_SW_ON is true; with the switch
        /// off the tick sends nothing. Replies reach the actual-value boxes and the set-point boxes
        /// through the OneWay bindings created in BindData.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                temp_ctrl.Temp_Get_Actual();
                temp_ctrl.Temp_Get_Norm();
            }
        }

        /// <summary>
        /// Copies ALARM_DATA flags onto the checkboxes in one direction only: a true flag checks
        /// its box, while a false flag leaves the box as it is rather than unchecking it. Nothing
        /// in this class calls it. If init is true when it runs, a box that goes from unchecked to
        /// checked raises Checked, and that handler sends the matching ON command followed by a
        /// read-back.
        /// </summary>
        public void Initialize()
        {
            //setup the initial state of the checkboxes based on the reply string.
            if (alarm_control.ALARM_DATA.ALARMS_HUMIDITY)
            {
                HumidityAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_WET_SENSOR)
            {
                WetSensorAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_Q_SWITCH)
            {
                QSWAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_LDD1)
            {
                LDD1AlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_LDD2)
            {
                LDD2AlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_LDD1_current)
            {
                LDD1CurrentAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_LDD2_current)
            {
                LDD2CurrentAlarmCheckBox.IsChecked = true;
            }


            if (alarm_control.ALARM_DATA.ALARMS_SHG_TEMP)
            {
                SHGTempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_THG_TEMP)
            {
                THGTempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_4HG_TEMP)
            {
                FHGTempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_5HG_TEMP)
            {
                FIHGTempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_DIODE_TEMP)
            {
                // The D1 box follows the diode-temperature flag and the D2 box below follows the
                // LC flag, matching the ON/OFF commands that their handlers send.
                D1TempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_LC_TEMP)
            {
                D2TempAlarmCheckBox.IsChecked = true;
            }

            if (alarm_control.ALARM_DATA.ALARMS_QSW_TEMP)
            {
                QSWTempAlarmCheckBox.IsChecked = true;
            }
        }

        #region Event Functions
        /// <summary>
        /// Handler pattern used by the alarm checkboxes. Return at once while init is false;
        /// otherwise close the gate, send the ON command, ask for all alarm flags so that
        /// ALARM_DATA and the OneWay-bound IsChecked follow the device, then start delayTimer to
        /// reopen the gate. The gate is closed before sending because the read-back can move
        /// IsChecked and raise Checked or Unchecked again, which would otherwise send a second
        /// command.
        /// </summary>
        private void FlowAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Flow_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// Mirror of the Checked handler that sends the OFF command instead. If the read-back gives
        /// ALARMS_LOW_FLOW a different value within the 500 ms window, the binding moves the box to
        /// match while the gate is closed, and no further command goes out.
        /// </summary>
        private void FlowAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Flow_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The humidity box is bound to ALARMS_HUMIDITY. A click sends the humidity ON command, and
        /// Alarm_Get_Alarms then refreshes every alarm flag, not only this one.
        /// </summary>
        private void HumidityAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Humidity_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// Sends the humidity OFF command; the gate and read-back work as in the flow handlers.
        /// </summary>
        private void HumidityAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Humidity_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The wet sensor box is bound to ALARMS_WET_SENSOR in BindData, so the read-back here
        /// decides what the box finally shows.
        /// </summary>
        private void WetSensorAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_WetSensor_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void WetSensorAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_WetSensor_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// This box is the Q-switch alarm bound to ALARMS_Q_SWITCH; the Q-switch temperature alarm
        /// is the separate QSWTempAlarmCheckBox handled further down.
        /// </summary>
        private void QSWAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_QSWITCH_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void QSWAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_QSWITCH_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The shutter sensor box is bound to ALARMS_SHUTTER_SENSOR only when the firmware check in
        /// BindData passes. That same flag sets ShutterSenseGrid's visibility, so turning it on or
        /// off here can show or hide the four per-shutter radio buttons once the read-back arrives.
        /// </summary>
        private void ShutterSensor_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_ShutterSensor_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void ShutterSensor_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_ShutterSensor_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void ModeLockAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void ModeLockAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void InterlockAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void InterlockAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        /// <summary>
        /// Its label comes from SHG_Label in SYS_Info_Data, and its checked state comes from
        /// ALARMS_SHG_TEMP.
        /// </summary>
        private void SHGTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_SHG_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void SHGTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_SHG_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// Label bound to THG_Label; checked state bound to ALARMS_THG_TEMP.
        /// </summary>
        private void THGTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_THG_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void THGTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_THG_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The "FHG" controls map to the _4HG command, flag and label names throughout this page.
        /// </summary>
        private void FHGTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_4HG_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void FHGTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_4HG_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The "FIHG" controls map to the _5HG command, flag and label names throughout this page.
        /// </summary>
        private void FIHGTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_5HG_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void FIHGTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_5HG_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The D1 temperature box sends the diode temperature commands and is bound to
        /// ALARMS_DIODE_TEMP.
        /// </summary>
        private void D1TempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Diode_Temp_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void D1TempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Diode_Temp_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// The D2 temperature box sends the laser crystal commands, is bound to ALARMS_LC_TEMP, and
        /// takes its label from LC_Label.
        /// </summary>
        private void D2TempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Laser_Crystal_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void D2TempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_Laser_Crystal_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void BodyTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void BodyTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void ChillerTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        private void ChillerTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            delayTimer.Start();
        }

        /// <summary>
        /// Q-switch temperature alarm, bound to ALARMS_QSW_TEMP and labelled from QSW_Label; it is
        /// separate from the Q-switch alarm above.
        /// </summary>
        private void QSWTempAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_QSW_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void QSWTempAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_QSW_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }
        /// <summary>
        /// LDD1 alarm, bound to ALARMS_LDD1; the LDD1 current alarm further down uses a separate
        /// flag and separate commands.
        /// </summary>
        private void LDD1AlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD1_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void LDD1AlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD1_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// LDD2 alarm, bound to ALARMS_LDD2.
        /// </summary>
        private void LDD2AlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD2_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void LDD2AlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD2_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// LDD1 current alarm, bound to ALARMS_LDD1_current.
        /// </summary>
        private void LDD1CurrentAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD1Current_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void LDD1CurrentAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD1Current_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        /// <summary>
        /// LDD2 current alarm, bound to ALARMS_LDD2_current.
        /// </summary>
        private void LDD2CurrentAlarmCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD2Current_ON();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }

        private void LDD2CurrentAlarmCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            alarm_control.Alarm_LDD2Current_OFF();
            alarm_control.Alarm_Get_Alarms();
            delayTimer.Start();
        }
        #endregion

        #region Control Functions
        /// <summary>
        /// SelectedIndex is OneWay-bound to Calibration_Index, so a read-back can change the
        /// selection and raise this event. The init gate keeps that echo, and the first change
        /// after BindData, from sending a new calibration.
        /// </summary>
        private void FlowCalibrationComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;

            int idx = FlowCalibrationComboBox.SelectedIndex;
            // An index of -1 means nothing is selected, and SelectedItem would then be null. The
            // handler still restarts delayTimer, because init was already cleared and would
            // otherwise stay false.
            if (idx < 0)
            {
                delayTimer.Start();
                return;
            }

            // The command carries the selected item's displayed text as its value, so the
            // ComboBoxItem content in the XAML must be exactly what the device accepts. The
            // read-back that follows updates Calibration_Index.
            string num = ((ComboBoxItem)FlowCalibrationComboBox.SelectedItem).Content.ToString();
            alarm_control.Alarm_Set_FlowRate_Calibration(num);
            alarm_control.Alarm_Get_FlowRate_Calibration();
            delayTimer.Start();

        }

        /// <summary>
        /// Acts on Enter only. Parsed input is clamped to 0 to 250 and formatted with two decimals,
        /// so "260" becomes "250.00" and "-3" becomes "0.00". Text that does not parse in the
        /// current culture is replaced by "ERROR" and sends no set command.
        /// </summary>
        private void FlowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                if (double.TryParse(FlowLimit.Text, out result))
                {
                   if(result > 250.0)
                    {
                        result = 250.0;
                    }
                   else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    // SetCurrentValue, rather than assigning Text, keeps the OneWay binding to
                    // LOW_FLOWRATE_THRESH in place, so the read-back below can still update the
                    // box.
                    FlowLimit.SetCurrentValue(TextBox.TextProperty, string.Format("{0:0.00}", result));
                    // Sends the formatted string, for example "12.50" for typed "12.5", not the
                    // raw input.
                    alarm_control.Alarm_Set_Low_Flow_Threshold(FlowLimit.Text);
                }
                else
                {
                    FlowLimit.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }

                // The threshold is re-read on both the success path and the "ERROR" path, so the
                // box can show the device's value again after a bad entry.
                alarm_control.Alarm_Get_Low_Flow_Threshold();
                // Moving focus onto the group box takes it away from the text box, which ends
                // editing.
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Same flow as FlowLimit: clamp to 0 to 250, two decimals, SetCurrentValue to keep the
        /// OneWay binding to HIGH_HUMID_THRESH, then read the humidity threshold back in both
        /// branches.
        /// </summary>
        private void HumidLimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                if (double.TryParse(HumidLimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    HumidLimit.SetCurrentValue(TextBox.TextProperty, string.Format("{0:0.00}", result));
                    alarm_control.Alarm_Set_High_Humidity_Threshold(HumidLimit.Text);
                }
                else
                {
                    HumidLimit.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }

                alarm_control.Alarm_Get_High_Humidity_Threshold();

                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// SHG set point range is fixed at 45 to 55, so typed 60 becomes "55.00" and 40 becomes
        /// "45.00". There is no read-back here; the box shows SHG_Normal again once focus leaves
        /// and its binding is restored, and the refresh tick re-reads normal temperatures while
        /// power is on.
        /// </summary>
        private void SHGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                double lowTemp = 45;
                double highTemp = 55;

                if (double.TryParse(SHGset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    // Text is assigned directly because SHGset_GotFocus already cleared the
                    // binding. The focus move at the end raises SHGset_LostFocus, which binds the
                    // box to SHG_Normal again.
                    SHGset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(SHGset.Text, TEMPERATURE.SHG);
                }
                else
                {
                    SHGset.Text = "ERROR";
                }

                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// THG set point range depends on the "THG temp 70-80C" status bit: 70 to 80 when it is
        /// set, otherwise 45 to 55. For example, typed 75 stays "75.00" with the bit set but
        /// becomes "55.00" without it.
        /// </summary>
        private void THGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(THGset.Text, out result))
                {
                    double lowTemp, highTemp;
                    // The bit is read at each Enter press, so a status change applies to the next
                    // entry without reloading the page.
                    if (DataLister.PolarityStatusWord.GetBit("THG temp 70-80C"))
                    {
                        lowTemp = 70;
                        highTemp = 80;
                    }
                    else
                    {
                        lowTemp = 45;
                        highTemp = 55;
                    }

                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }
                    THGset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(THGset.Text, TEMPERATURE.THG);
                }
                else
                {
                    THGset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// 4HG set point, clamped to 45 to 55 and sent as TEMPERATURE._4HG; the display is rebound
        /// to _4HG_Normal by FHGset_LostFocus.
        /// </summary>
        private void FHGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                double lowTemp = 45;
                double highTemp = 55;

                if (double.TryParse(FHGset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    FHGset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(FHGset.Text, TEMPERATURE._4HG);
                }
                else
                {
                    FHGset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// 5HG set point, clamped to 45 to 55 and sent as TEMPERATURE._5HG; FIHGset_LostFocus
        /// rebinds the box to _5HG_Normal.
        /// </summary>
        private void FIHGset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                double lowTemp = 45;
                double highTemp = 55;

                if (double.TryParse(FIHGset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    FIHGset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(FIHGset.Text, TEMPERATURE._5HG);
                }
                else
                {
                    FIHGset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// Diode set point. The upper limit is always 35, and the lower limit is 0 when the "Diode
        /// Temp 0-35C" status bit is set, otherwise 15. For example, typed 5 is kept as "5.00" with
        /// the bit set, but is raised to "15.00" without it.
        /// </summary>
        private void D1Tset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(D1Tset.Text, out result))
                {
                    double lowTemp;
                    double highTemp = 35;
                    if (DataLister.PolarityStatusWord.GetBit("Diode Temp 0-35C"))
                    {
                        lowTemp = 0;
                    }
                    else
                    {
                        lowTemp = 15;
                    }

                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }
                    D1Tset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(D1Tset.Text, TEMPERATURE.Diode);

                }
                else
                {
                    D1Tset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Laser set point, clamped to 15 to 35 and sent as TEMPERATURE.Laser; D2Tset_LostFocus
        /// rebinds the box to Laser_Normal.
        /// </summary>
        private void D2Tset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                double lowTemp = 15;
                double highTemp = 35;

                if (double.TryParse(D2Tset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    D2Tset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(D2Tset.Text, TEMPERATURE.Laser);
                }
                else
                {
                    D2Tset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }

        private void BodyTset_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Chiller set point, clamped to 15 to 35 and sent as TEMPERATURE.Chiller; the GotFocus and
        /// LostFocus pair for ChillerTset handles its binding.
        /// </summary>
        private void ChillerTset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                double lowTemp = 15;
                double highTemp = 35;

                if (double.TryParse(ChillerTset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    ChillerTset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(ChillerTset.Text, TEMPERATURE.Chiller);
                }
                else
                {
                    ChillerTset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// QSW set point, clamped to 15 to 35 and sent as TEMPERATURE.QSW, with QSWTset_LostFocus
        /// restoring the QSW_Normal binding.
        /// </summary>
        private void QSWTset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;
                double lowTemp = 15;
                double highTemp = 35;

                if (double.TryParse(QSWTset.Text, out result))
                {
                    if (result > highTemp)
                    {
                        result = highTemp;
                    }
                    else if (result < lowTemp)
                    {
                        result = lowTemp;
                    }

                    QSWTset.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Norm(QSWTset.Text, TEMPERATURE.QSW);
                }
                else
                {
                    QSWTset.Text = "ERROR";
                }
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Low-limit boxes share a wide 0 to 250 clamp, unlike the narrower set-point ranges. After
        /// sending Temp_Set_Low, each one requests the stored low limit for its channel in both
        /// branches; typed "300" is sent as "250.00".
        /// </summary>
        private void SHGlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(SHGlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    SHGlowlimit.Text = string.Format("{0:0.00}", result);
                    // The channel argument picks which limit is written; the low-limit handlers
                    // each pass a different TEMPERATURE value.
                    temp_ctrl.Temp_Set_Low(SHGlowlimit.Text, TEMPERATURE.SHG);
                }
                else
                {
                    SHGlowlimit.Text = "ERROR";
                }

                // Read back even after "ERROR", so the stored SHG_Low value is requested whether
                // or not a set command went out.
                temp_ctrl.Temp_Get_Low(TEMPERATURE.SHG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// THG low limit: 0 to 250 clamp, two-decimal text, then Temp_Set_Low and Temp_Get_Low for
        /// TEMPERATURE.THG.
        /// </summary>
        private void THGlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(THGlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    THGlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(THGlowlimit.Text, TEMPERATURE.THG);
                }
                else
                {
                    THGlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE.THG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// 4HG low limit, sent and re-read as TEMPERATURE._4HG.
        /// </summary>
        private void FHGlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(FHGlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    FHGlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(FHGlowlimit.Text, TEMPERATURE._4HG);
                }
                else
                {
                    FHGlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE._4HG);
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// 5HG low limit, sent and re-read as TEMPERATURE._5HG.
        /// </summary>
        private void FIHGlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(FIHGlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    FIHGlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(FIHGlowlimit.Text, TEMPERATURE._5HG);
                }
                else
                {
                    FIHGlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE._5HG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Diode low limit. Unlike the diode set point, this box uses the 0 to 250 clamp and
        /// ignores the diode status bit.
        /// </summary>
        private void D1Tlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(D1Tlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    D1Tlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(D1Tlowlimit.Text, TEMPERATURE.Diode);
                }
                else
                {
                    D1Tlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE.Diode);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Laser low limit, sent and re-read as TEMPERATURE.Laser.
        /// </summary>
        private void D2Tlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(D2Tlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    D2Tlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(D2Tlowlimit.Text, TEMPERATURE.Laser);
                }
                else
                {
                    D2Tlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE.Laser);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Chiller low limit, sent and re-read as TEMPERATURE.Chiller.
        /// </summary>
        private void ChillerTlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(ChillerTlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    ChillerTlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(ChillerTlowlimit.Text, TEMPERATURE.Chiller);
                }
                else
                {
                    ChillerTlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE.Chiller);
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// QSW low limit, sent and re-read as TEMPERATURE.QSW.
        /// </summary>
        private void QSWTlowlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(QSWTlowlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    QSWTlowlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_Low(QSWTlowlimit.Text, TEMPERATURE.QSW);
                }
                else
                {
                    QSWTlowlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_Low(TEMPERATURE.QSW);
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// High-limit boxes follow the low-limit pattern with Temp_Set_High and Temp_Get_High: a 0
        /// to 250 clamp, two decimals, and a read-back in both branches. For example, "-1" is sent
        /// as "0.00".
        /// </summary>
        private void SHGhighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(SHGhighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    SHGhighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(SHGhighlimit.Text, TEMPERATURE.SHG);
                }
                else
                {
                    SHGhighlimit.Text = "ERROR";
                }

                temp_ctrl.Temp_Get_High(TEMPERATURE.SHG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// THG high limit, sent and re-read as TEMPERATURE.THG.
        /// </summary>
        private void THGhighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(THGhighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    THGhighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(THGhighlimit.Text, TEMPERATURE.THG);
                }
                else
                {
                    THGhighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE.THG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// 4HG high limit, sent and re-read as TEMPERATURE._4HG.
        /// </summary>
        private void FHGhighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(FHGhighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    FHGhighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(FHGhighlimit.Text, TEMPERATURE._4HG);
                }
                else
                {
                    FHGhighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE._4HG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// 5HG high limit, sent and re-read as TEMPERATURE._5HG.
        /// </summary>
        private void FIHGhighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(FIHGhighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    FIHGhighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(FIHGhighlimit.Text, TEMPERATURE._5HG);
                }
                else
                {
                    FIHGhighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE._5HG);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Diode high limit, sent and re-read as TEMPERATURE.Diode.
        /// </summary>
        private void D1Thighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(D1Thighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    D1Thighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(D1Thighlimit.Text, TEMPERATURE.Diode);
                }
                else
                {
                    D1Thighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE.Diode);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Laser high limit, sent and re-read as TEMPERATURE.Laser.
        /// </summary>
        private void D2Thighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(D2Thighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    D2Thighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(D2Thighlimit.Text, TEMPERATURE.Laser);
                }
                else
                {
                    D2Thighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE.Laser);
                AlarmSettingsGroup.Focus();
            }
        }

        /// <summary>
        /// Chiller high limit, sent and re-read as TEMPERATURE.Chiller.
        /// </summary>
        private void ChillerThighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(ChillerThighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    ChillerThighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(ChillerThighlimit.Text, TEMPERATURE.Chiller);
                }
                else
                {
                    ChillerThighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE.Chiller);
                AlarmSettingsGroup.Focus();
            }
        }
        /// <summary>
        /// QSW high limit, sent and re-read as TEMPERATURE.QSW.
        /// </summary>
        private void QSWThighlimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double result;

                if (double.TryParse(QSWThighlimit.Text, out result))
                {
                    if (result > 250.0)
                    {
                        result = 250.0;
                    }
                    else if (result < 0.0)
                    {
                        result = 0.0;
                    }
                    QSWThighlimit.Text = string.Format("{0:0.00}", result);
                    temp_ctrl.Temp_Set_High(QSWThighlimit.Text, TEMPERATURE.QSW);
                }
                else
                {
                    QSWThighlimit.Text = "ERROR";
                }
                temp_ctrl.Temp_Get_High(TEMPERATURE.QSW);
                AlarmSettingsGroup.Focus();
            }
        }
        #endregion

        #region Bind Functions
        /// <summary>
        /// Connects controls to the shared data objects, almost all with OneWay or default
        /// bindings, so the UI follows device data and writes go only through the handlers'
        /// commands. It runs on every page_Loaded, and SetBinding replaces any earlier binding on
        /// the same property, so repeated loads do not stack bindings.
        /// </summary>
        private void BindData()
        {
            Binding binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            // InverseBoolConverter flips PWR_SW_ON, so the seven grids below are enabled only
            // while the power switch flag is false. One Binding instance is applied to all seven.
            binding.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            alarms_Grid1.SetBinding(IsEnabledProperty, binding);
            alarm_Grid2.SetBinding(IsEnabledProperty, binding);
            lowTemp_Grid.SetBinding(IsEnabledProperty, binding);
            highTemp_Grid.SetBinding(IsEnabledProperty, binding);
            FlowAlarmGrid.SetBinding(IsEnabledProperty, binding);
            HumidityAlarmSetGrid.SetBinding(IsEnabledProperty, binding);
            ShutterSenseGrid.SetBinding(IsEnabledProperty, binding);

            binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            // Without the converter, the set-point grid is enabled only while PWR_SW_ON is true,
            // the opposite of the alarm and limit grids above.
            setTemp_Grid.SetBinding(IsEnabledProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("LOW_FLOWRATE_THRESH");
            binding.Mode = BindingMode.OneWay;
            // OneWay: the box shows LOW_FLOWRATE_THRESH, and typed text goes to the device only
            // through FlowLimit_KeyDown.
            FlowLimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("HIGH_HUMID_THRESH");
            binding.Mode = BindingMode.OneWay;
            HumidLimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_DIODE_TEMP");
            binding.Mode = BindingMode.OneWay;
            // Checkbox states come from ALARM_DATA flags. After a handler's Alarm_Get_Alarms
            // updates a flag, the box follows, and the init gate absorbs the resulting event.
            D1TempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_HUMIDITY");
            binding.Mode = BindingMode.OneWay;
            HumidityAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_SHG_TEMP");
            binding.Mode = BindingMode.OneWay;
            SHGTempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_THG_TEMP");
            binding.Mode = BindingMode.OneWay;
            THGTempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_4HG_TEMP");
            binding.Mode = BindingMode.OneWay;
            FHGTempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_5HG_TEMP");
            binding.Mode = BindingMode.OneWay;
            FIHGTempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LC_TEMP");
            binding.Mode = BindingMode.OneWay;
            D2TempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_QSW_TEMP");
            binding.Mode = BindingMode.OneWay;
            QSWTempAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LDD1");
            binding.Mode = BindingMode.OneWay;
            LDD1AlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LDD2");
            binding.Mode = BindingMode.OneWay;
            LDD2AlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LDD1_current");
            binding.Mode = BindingMode.OneWay;
            LDD1CurrentAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LDD2_current");
            binding.Mode = BindingMode.OneWay;
            LDD2CurrentAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_Q_SWITCH");
            binding.Mode = BindingMode.OneWay;
            QSWAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            // The comparison is on text, not on numbers: the firmware version string must sort at
            // or after "1.4A". When it does not, the shutter sensor box, the grid visibility and
            // the four radio buttons get no bindings from this method.
            if(string.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
            {
                // set the visibility depending on the shutter sensor alarm
                binding = new Binding();
                binding.Source = alarm_control.ALARM_DATA;
                binding.Path = new PropertyPath("ALARMS_SHUTTER_SENSOR");
                binding.Mode = BindingMode.OneWay;
                ShutterSensor.SetBinding(CheckBox.IsCheckedProperty, binding);

                binding = new Binding();
                binding.Source = alarm_control.ALARM_DATA;
                binding.Path = new PropertyPath("ALARMS_SHUTTER_SENSOR");
                binding.Mode = BindingMode.OneWay;
                binding.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
                // BooleanToVisibilityConverter maps false to Collapsed, so the per-shutter grid
                // disappears entirely, rather than staying as empty space, while the shutter
                // sensor alarm is off.
                ShutterSenseGrid.SetBinding(Grid.VisibilityProperty, binding);

                // BIND ALL SHUTTER SENSOR RADIO BTNS
                binding = new Binding("PM1_Shutter_Enable");
                // Each radio button's IsChecked follows one PMn_Shutter_Enable flag in POW_DATA;
                // clicks go out through the ShutterSense handlers, not through these bindings.
                binding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding.Mode = BindingMode.OneWay;
                ShutterSense1.SetBinding(CheckBox.IsCheckedProperty, binding);

                binding = new Binding("PM2_Shutter_Enable");
                binding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding.Mode = BindingMode.OneWay;
                ShutterSense2.SetBinding(CheckBox.IsCheckedProperty, binding);

                binding = new Binding("PM3_Shutter_Enable");
                binding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding.Mode = BindingMode.OneWay;
                ShutterSense3.SetBinding(CheckBox.IsCheckedProperty, binding);

                binding = new Binding("PM4_Shutter_Enable");
                binding.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding.Mode = BindingMode.OneWay;
                ShutterSense4.SetBinding(CheckBox.IsCheckedProperty, binding);
            }


            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_WET_SENSOR");
            binding.Mode = BindingMode.OneWay;
            WetSensorAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("ALARMS_LOW_FLOW");
            binding.Mode = BindingMode.OneWay;
            FlowAlarmCheckBox.SetBinding(CheckBox.IsCheckedProperty, binding);

            binding = new Binding();
            binding.Source = alarm_control.ALARM_DATA;
            binding.Path = new PropertyPath("Calibration_Index");
            binding.Mode = BindingMode.OneWay;
            // Binding SelectedIndex means a read-back raises SelectionChanged;
            // FlowCalibrationComboBox_SelectionChanged ignores it while init is false.
            FlowCalibrationComboBox.SetBinding(ComboBox.SelectedIndexProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_4HG_Normal");
            binding.Mode = BindingMode.OneWay;
            // The _Normal properties feed the editable set-point boxes. These bindings are cleared
            // on GotFocus and recreated on LostFocus with the same source and path, so the two
            // places must stay in step.
            FHGset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_5HG_Normal");
            binding.Mode = BindingMode.OneWay;
            FIHGset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_Normal");
            binding.Mode = BindingMode.OneWay;
            D1Tset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_Normal");
            binding.Mode = BindingMode.OneWay;
            D2Tset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("QSW_Normal");
            binding.Mode = BindingMode.OneWay;
            QSWTset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("SHG_Normal");
            binding.Mode = BindingMode.OneWay;
            SHGset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("THG_Normal");
            binding.Mode = BindingMode.OneWay;
            THGset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Chiller_Normal");
            binding.Mode = BindingMode.OneWay;
            ChillerTset.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_4HG_Actual");
            binding.Mode = BindingMode.OneWay;
            // The _Actual properties feed display-only boxes that the 3-second refresh keeps
            // current while power is on.
            fhgAct_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_5HG_Actual");
            binding.Mode = BindingMode.OneWay;
            fihgAct_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_Actual");
            binding.Mode = BindingMode.OneWay;
            d1Act_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_Actual");
            binding.Mode = BindingMode.OneWay;
            d2Act_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("QSW_Actual");
            binding.Mode = BindingMode.OneWay;
            qswAct_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("SHG_Actual");
            binding.Mode = BindingMode.OneWay;
            shgAct_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("THG_Actual");
            binding.Mode = BindingMode.OneWay;
            thgAct_TxtBx.SetBinding(TextBox.TextProperty, binding);


            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Chiller_Actual");
            binding.Mode = BindingMode.OneWay;
            ChillerAct_TxtBx.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_4HG_Low");
            binding.Mode = BindingMode.OneWay;
            // The _Low properties feed the low-limit boxes, which their KeyDown handlers refresh
            // with Temp_Get_Low.
            FHGlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_5HG_Low");
            binding.Mode = BindingMode.OneWay;
            FIHGlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_Low");
            binding.Mode = BindingMode.OneWay;
            D1Tlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_Low");
            binding.Mode = BindingMode.OneWay;
            D2Tlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("QSW_Low");
            binding.Mode = BindingMode.OneWay;
            QSWTlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("SHG_Low");
            binding.Mode = BindingMode.OneWay;
            SHGlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("THG_Low");
            binding.Mode = BindingMode.OneWay;
            THGlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Chiller_Low");
            binding.Mode = BindingMode.OneWay;
            ChillerTlowlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_4HG_High");
            binding.Mode = BindingMode.OneWay;
            // The _High properties feed the high-limit boxes, refreshed by Temp_Get_High in their
            // KeyDown handlers.
            FHGhighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_5HG_High");
            binding.Mode = BindingMode.OneWay;
            FIHGhighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_High");
            binding.Mode = BindingMode.OneWay;
            D1Thighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_High");
            binding.Mode = BindingMode.OneWay;
            D2Thighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("QSW_High");
            binding.Mode = BindingMode.OneWay;
            QSWThighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("SHG_High");
            binding.Mode = BindingMode.OneWay;
            SHGhighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("THG_High");
            binding.Mode = BindingMode.OneWay;
            THGhighlimit.SetBinding(TextBox.TextProperty, binding);

            binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Chiller_High");
            binding.Mode = BindingMode.OneWay;
            ChillerThighlimit.SetBinding(TextBox.TextProperty, binding);

            // bind the info_data to the alarm settings TEMP label
            binding = new Binding("SHG_Label");
            // Checkbox Content is taken from the label strings in SYS_Info_Data, so these six
            // alarm boxes show whatever names that object holds, not the text in the XAML.
            binding.Source = sys_info_control.SYS_Info_Data;
            SHGTempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);

            binding = new Binding("THG_Label");
            binding.Source = sys_info_control.SYS_Info_Data;
            THGTempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);

            binding = new Binding("_4HG_Label");
            binding.Source = sys_info_control.SYS_Info_Data;
            FHGTempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);

            binding = new Binding("_5HG_Label");
            binding.Source = sys_info_control.SYS_Info_Data;
            FIHGTempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);

            binding = new Binding("QSW_Label");
            binding.Source = sys_info_control.SYS_Info_Data;
            QSWTempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);

            binding = new Binding("LC_Label");
            binding.Source = sys_info_control.SYS_Info_Data;
            D2TempAlarmCheckBox.SetBinding(CheckBox.ContentProperty, binding);
        }
        #endregion

        #region Mouse Focusing

        /// <summary>
        /// Clicking the grid background moves focus to the page, which takes it from any set-point
        /// box and so raises that box's LostFocus rebind.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }

        private void SHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Removing the binding while the box has focus stops a change to SHG_Normal, such as
            // one from the 3-second Temp_Get_Norm poll, from replacing the text being typed.
            BindingOperations.ClearBinding(SHGset, TextBox.TextProperty);
        }

        private void SHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Recreates the same OneWay binding to SHG_Normal that BindData made, so after editing
            // the box again shows the stored normal value instead of what was typed.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("SHG_Normal");
            binding.Mode = BindingMode.OneWay;
            SHGset.SetBinding(TextBox.TextProperty, binding);
        }

        private void THGset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears THGset's binding for the duration of editing, as for SHGset.
            BindingOperations.ClearBinding(THGset, TextBox.TextProperty);
        }

        private void THGset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores THGset's binding to THG_Normal once focus leaves.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("THG_Normal");
            binding.Mode = BindingMode.OneWay;
            THGset.SetBinding(TextBox.TextProperty, binding);
        }

        private void FHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears FHGset's binding while it is being edited.
            BindingOperations.ClearBinding(FHGset, TextBox.TextProperty);
        }

        private void FHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores the _4HG_Normal binding used by BindData for FHGset.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_4HG_Normal");
            binding.Mode = BindingMode.OneWay;
            FHGset.SetBinding(TextBox.TextProperty, binding);
        }
        private void FIHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears FIHGset's binding while it is being edited.
            BindingOperations.ClearBinding(FIHGset, TextBox.TextProperty);
        }

        private void FIHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores the _5HG_Normal binding for FIHGset.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("_5HG_Normal");
            binding.Mode = BindingMode.OneWay;
            FIHGset.SetBinding(TextBox.TextProperty, binding);
        }

        private void D1Tset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears D1Tset's binding while it is being edited.
            BindingOperations.ClearBinding(D1Tset, TextBox.TextProperty);
        }

        private void D1Tset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores D1Tset's binding to Diode_Normal.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Diode_Normal");
            binding.Mode = BindingMode.OneWay;
            D1Tset.SetBinding(TextBox.TextProperty, binding);
        }

        private void D2Tset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears D2Tset's binding while it is being edited.
            BindingOperations.ClearBinding(D2Tset, TextBox.TextProperty);
        }

        private void D2Tset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores D2Tset's binding to Laser_Normal.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Laser_Normal");
            binding.Mode = BindingMode.OneWay;
            D2Tset.SetBinding(TextBox.TextProperty, binding);
        }

        private void QSWTset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears QSWTset's binding while it is being edited.
            BindingOperations.ClearBinding(QSWTset, TextBox.TextProperty);
        }

        private void QSWTset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores QSWTset's binding to QSW_Normal.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("QSW_Normal");
            binding.Mode = BindingMode.OneWay;
            QSWTset.SetBinding(TextBox.TextProperty, binding);
        }

        private void ChillerTset_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears ChillerTset's binding while it is being edited.
            BindingOperations.ClearBinding(ChillerTset, TextBox.TextProperty);
        }

        private void ChillerTset_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores ChillerTset's binding to Chiller_Normal.
            Binding binding = new Binding();
            binding.Source = temp_data;
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("Chiller_Normal");
            binding.Mode = BindingMode.OneWay;
            ChillerTset.SetBinding(TextBox.TextProperty, binding);
        }
        #endregion

        #region Invidiual Shttr Sense Functions
        /// <summary>
        /// Selecting a shutter radio button writes its 0-based index into the shared
        /// POW_DATA.SelectedPM_Shutter before calling Set_PMShutterSensor, so the index is in place
        /// when the set runs. It then re-reads the setting and starts delayTimer. Only Checked is
        /// handled, because choosing another button in the group unchecks this one.
        /// </summary>
        private void ShutterSense1_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            CMD_CTRL.POWER_Functions.POW_DATA.SelectedPM_Shutter = 0;
            CMD_CTRL.POWER_Functions.Set_PMShutterSensor();
            CMD_CTRL.POWER_Functions.Get_PMShutterSensor();
            delayTimer.Start();
        }

        private void ShutterSense2_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            // ShutterSense2 maps to index 1, following the order of shutterRadioBtns.
            CMD_CTRL.POWER_Functions.POW_DATA.SelectedPM_Shutter = 1;
            CMD_CTRL.POWER_Functions.Set_PMShutterSensor();
            CMD_CTRL.POWER_Functions.Get_PMShutterSensor();
            delayTimer.Start();
        }

        private void ShutterSense3_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            // ShutterSense3 maps to index 2.
            CMD_CTRL.POWER_Functions.POW_DATA.SelectedPM_Shutter = 2;
            CMD_CTRL.POWER_Functions.Set_PMShutterSensor();
            CMD_CTRL.POWER_Functions.Get_PMShutterSensor();
            delayTimer.Start();
        }

        private void ShutterSense4_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
            {
                return;
            }
            init = false;
            // ShutterSense4 maps to index 3.
            CMD_CTRL.POWER_Functions.POW_DATA.SelectedPM_Shutter = 3;
            CMD_CTRL.POWER_Functions.Set_PMShutterSensor();
            CMD_CTRL.POWER_Functions.Get_PMShutterSensor();
            delayTimer.Start();
        }
        #endregion

        #region Page Loaded Unloaded Functions
        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // Closes the gate before any binding is created, so the initial values that BindData
            // pushes into the checkboxes and the combo box cannot be sent as commands.
            init = false;

            // Requests the flow calibration on every load, so the combo box has a current
            // Calibration_Index once it is bound.
            alarm_control.Alarm_Get_FlowRate_Calibration();

            // Made visible on every load; visibility of the per-shutter grid is handled separately
            // by the binding in BindData.
            ShutterSensor.Visibility = Visibility.Visible;

            // Runs before BindData, so the enabled states of the buttons are set from the
            // SelectedPower value at load time.
            EnShttBtns();

            BindData();

            refresh_timer.Start();
            // Starting delayTimer last opens the gate 500 ms after load, once the bindings have
            // settled, and from then on user changes are acted on.
            delayTimer.Start();
        }

        private void page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only polling stops. A delayTimer tick that is already pending still fires and sets
            // init back to true.
            refresh_timer.Stop();
        }

        #endregion

        /// <summary>
        /// Enables all four shutter buttons, then disables the one whose index equals
        /// SelectedPower. For example, a SelectedPower of 2 leaves ShutterSense3 unavailable. A
        /// value of 4 or more leaves all four enabled.
        /// </summary>
        private void EnShttBtns()
        {
            foreach(RadioButton btn in shutterRadioBtns)
            {
                btn.IsEnabled = true;
            }

            // The check keeps the cast index within the four-element list.
            if(CMD_CTRL.POWER_Functions.POW_DATA.SelectedPower < 4)
            {
                shutterRadioBtns[(int)CMD_CTRL.POWER_Functions.POW_DATA.SelectedPower].IsEnabled = false;
            }
        }

        /// <summary>
        /// Sends one reset through temp_ctrl.ResetTemperatureValues with eight string values in the
        /// order shown. Only temp4HG varies: it is "70" when the "THG temp 70-80C" status bit is
        /// set and "50" otherwise. There is no read-back; new values reach the boxes through the
        /// temperature bindings.
        /// </summary>
        private void resetTemp_Btn_Click(object sender, RoutedEventArgs e)
        {
            string temp4HG;
            string temp5HG = "25"; // FIH 25
            string tempQSW = "50";
            
            if (DataLister.PolarityStatusWord.GetBit("THG temp 70-80C"))
            {
                temp4HG = "70";
            }
            else
            {
                temp4HG = "50";
            }
            
            temp_ctrl.ResetTemperatureValues(
                temp5HG,
                temp5HG, //FIH 25
                tempQSW,
                temp4HG,
                tempQSW,
                tempQSW,
                temp5HG,
                temp5HG
            );
        }
    }
}
