/*
 * Event handlers for the motor calibration page that turn button clicks and checkbox changes into
 * motor commands. Home and stop pick the motor from SelectMotorComboBox, indices 0 to 7. The
 * per-motor shutter lock picks it from the selected tab of mtrs_TabControl, indices 0 to 4. The
 * shutter checkbox handlers share the pageloaded flag: each runs only while it is true, sends its
 * command, asks for the interlock status, then clears the flag and starts delaytimer. Tab changes
 * clear the same flag and start the same timer, so checkbox events raised while the flag is
 * cleared send no command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using _Controller = LaserGUI817.ControlClasses._Controller;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for MotorCalibrationPage.xaml
    /// </summary>
    public partial class MotorCalibrationPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// Each combo index maps to one motor's home command; for example, index 1 homes
        /// beam_motor. Any other index, such as -1 when nothing is selected, sends nothing and
        /// instead adds selMt_Lbl to blinkLbl_list and starts selectErr_timer.
        /// </summary>
        private void homeBtn_Click(object sender, RoutedEventArgs e)
        {
            if (SelectMotorComboBox.SelectedIndex == 0)
            {
                phase_motor.Mtr_Set_PM_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 1)
            {
                beam_motor.Mtr_Set_Beam_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 2)
            {
                x_motor.Mtr_Set_X_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 3)
            {
                y_motor.Mtr_Set_Y_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 4)
            {
                pa_motor.Mtr_Set_PA_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Set_Gen1_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Set_Gen2_To_Home();
            }
            else if (SelectMotorComboBox.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Set_Gen3_To_Home();
            }
            else
            {
                //Error message
                blinkLbl_list.Add(selMt_Lbl);
                selectErr_timer.Start();

            }
        }

        private void Shutter_Interlock_Enable_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            // The early return means a check raised while pageloaded is false, such as one during
            // a tab switch or just after another checkbox action, sends no command to the
            // controller.
            if (pageloaded == false)
            {
                return;
            }
            Mtr_general.Mtr_Enable_ShutterInterlock();
            // The interlock status is read back right after each enable or disable, so it reflects
            // the new setting.
            Mtr_general.Mtr_Get_ShutterInterlockStatus();
            // Clearing pageloaded and starting delaytimer makes the shutter checkbox handlers
            // return early until something sets the flag true again.
            pageloaded = false;
            delaytimer.Start();
        }

        private void Shutter_Interlock_Enable_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pageloaded == false)
            {
                return;
            }
            Mtr_general.Mtr_Disable_ShutterInterlock();
            Mtr_general.Mtr_Get_ShutterInterlockStatus();

            pageloaded = false;
            delaytimer.Start();
        }

        private void Shutter_PM_checkbox_Checked(object sender, RoutedEventArgs e)
        {
            if (pageloaded == false)
            {
                return;
            }
            // Only tabs 0 to 4 have a shutter lock command here. On any other tab no lock is
            // enabled, but the interlock status is still read and the flag is still cleared.
            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_Phase_ShutterLock_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
               beam_motor.Mtr_Beam_ShutterLock_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_ShutterLock_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_ShutterLock_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_ShutterLock_Enable();
            }

            Mtr_general.Mtr_Get_ShutterInterlockStatus();

            pageloaded = false;
            delaytimer.Start();
        }

        private void Shutter_PM_checkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pageloaded == false)
            {
                return;
            }
            // This mirrors the checked handler tab for tab, sending the matching disable command
            // instead.
            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_Phase_ShutterLock_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Beam_ShutterLock_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_ShutterLock_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_ShutterLock_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_ShutterLock_Disable();
            }
            Mtr_general.Mtr_Get_ShutterInterlockStatus();
            pageloaded = false;
            delaytimer.Start();
        }

        /// <summary>
        /// Clearing pageloaded here means checkbox events raised while the tab switch takes effect
        /// return early instead of sending commands.
        /// </summary>
        private void main_TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            pageloaded = false;
            delaytimer.Start();
        }

        private void mtrs_TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            pageloaded = false;
            delaytimer.Start();
        }

        private void StopMotorButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike homeBtn_Click, an index outside 0 to 7 falls through this switch silently,
            // with no error blink.
            switch (SelectMotorComboBox.SelectedIndex)
            {
                case 0:
                    // The expression 0 + "" yields the string "0", which is passed as the argument
                    // of the selected motor's clockwise move call.
                    phase_motor.Mtr_Move_PM_Motor_CW(0 + "");
                    break;
                case 1:
                    beam_motor.Mtr_Move_Beam_Motor_CW(0 + "");
                    break;
                case 2:
                    x_motor.Mtr_Move_X_Motor_CW(0 + "");
                    break;
                case 3:
                    y_motor.Mtr_Move_Y_Motor_CW(0 + "");
                    break;
                case 4:
                    pa_motor.Mtr_Move_PA_Motor_CW(0 + "");
                    break;
                case 5:
                    gen1_motor.Mtr_Move_Gen1_Motor_CW(0 + "");
                    break;
                case 6:
                    gen2_motor.Mtr_Move_Gen2_Motor_CW(0 + "");
                    break;
                case 7:
                    gen3_motor.Mtr_Move_Gen3_Motor_CW(0 + "");
                    break;
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the grid background moves keyboard focus to the page, taking it away from
            // whichever control held it.
            page.Focus();
        }

       
    }
}
