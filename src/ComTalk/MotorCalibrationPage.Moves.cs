/*
 * Drives the motor calibration page: jog buttons move the motor picked in SelectMotorComboBox, and
 * timers keep the controls in step with the controller. Page_Loaded fills the motor lists, binds
 * controls to the shared data objects, then starts the timers. refresh_timer_Tick asks the
 * controller for movement status and step indices while the power switch is on.
 * movement_timer_Tick reads the selected motor's Movement flag to blink the moving label, toggle
 * the jog, reset and home buttons, and show the stop button. Every action handler maps combo
 * indices 0 to 7 to the same eight motors, in the same order.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using static LaserGUI817.ControlClasses._Controller;
using System.Windows.Threading;
using LaserGUI817.Converters;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for MotorCalibrationPage.xaml
    /// </summary>
    public partial class MotorCalibrationPage : Page
    {
        /// <summary>
        /// Runs on each movement_timer tick. It shows the busy or idle state of the one motor
        /// chosen in SelectMotorComboBox, in the order phase match, beam separator, X, Y, PA, Gen1,
        /// Gen2, Gen3 for indices 0 to 7. The power switch check at the end always runs last, so it
        /// overrides whatever the branch above enabled.
        /// </summary>
        private void movement_timer_Tick(object sender, EventArgs e)
        {
            //Check the Movement of each motor, if Movement = true then turn off movement buttons
            if (SelectMotorComboBox.SelectedIndex == 0)
            {
                // While the motor reports Movement, the jog, reset and home buttons are locked and
                // the stop button is shown. When Movement clears they are restored on the next
                // tick.
                if (phase_motor.PHASE_DATA.Phase_Match_Motor.Movement)
                {
                    // Swapping the brush on each tick makes the label blink. With a white start,
                    // successive ticks give blue, white, blue, and so on, at the timer's rate.
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    // Setting IsEnabled locally replaces the PWR_SW_ON binding that BindData set
                    // on these buttons, so the end of this tick disables them again while the
                    // power switch is off.
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 1)
            {
                // Beam separator, like phase match, keeps its Movement flag on a nested motor
                // object inside its data object.
                if (beam_motor.Beam_Sep_Data.Beam_Sep_Motor.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 2)
            {
                // X, Y, PA and the three Gen motors expose Movement straight on their data
                // objects, not through a nested motor object.
                if (x_motor.X_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 3)
            {
                if (y_motor.Y_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 4)
            {
                if (pa_motor.PA_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 5)
            {
                if (gen1_motor.Gen1_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 6)
            {
                if (gen2_motor.Gen2_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else if (SelectMotorComboBox.SelectedIndex == 7)
            {
                if (gen3_motor.Gen3_DATA.Movement)
                {
                    moving_Lbl.Foreground = (moving_Lbl.Foreground == Brushes.White) ? Brushes.Blue : Brushes.White;
                    CCWButton.IsEnabled = false;
                    CWButton.IsEnabled = false;
                    ResetMotorIndexButton.IsEnabled = false;
                    homeBtn.IsEnabled = false;
                    stop_Btn.Visibility = show;
                }
                else
                {
                    moving_Lbl.Foreground = Brushes.White;
                    CCWButton.IsEnabled = true;
                    CWButton.IsEnabled = true;
                    ResetMotorIndexButton.IsEnabled = true;
                    homeBtn.IsEnabled = true;
                    stop_Btn.Visibility = hide;
                }
            }
            else
            {
                // No valid selection, either index -1 or anything past 7, is treated as idle, so
                // the buttons are enabled and the stop button is hidden.
                moving_Lbl.Foreground = Brushes.White;
                CCWButton.IsEnabled = true;
                CWButton.IsEnabled = true;
                ResetMotorIndexButton.IsEnabled = true;
                homeBtn.IsEnabled = true;
                stop_Btn.Visibility = hide;
            }

            // The move and reset buttons stay disabled while the power switch is off.
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON != true)
            {
                // homeBtn and stop_Btn are left out of this override, so with the power off and
                // the motor idle, homeBtn stays enabled from the branch above.
                CCWButton.IsEnabled = false;
                CWButton.IsEnabled = false;
                ResetMotorIndexButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Polls the controller on each refresh_timer tick. With the power switch off it sends
        /// nothing at all, so the indices and flags the page reads keep their last values.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            {
                //Get Index pos for all motors to refresh
                if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON == true)
                {
                    // The movement status query is sent before the index queries on every tick.
                    Mtr_general.Mtr_Get_MovementStatus();

                    x_motor.Mtr_Get_Stepper_Index_X_Motor();
                    y_motor.Mtr_Get_Stepper_Index_Y_Motor();
                    beam_motor.Mtr_Get_Stepper_Index_Beam();
                    pa_motor.Mtr_Get_Stepper_Index_PA();
                    phase_motor.Mtr_Get_Stepper_Index_PM();

                    // The three Gen motors are queried only when GenMtrFirmware is set. BindData
                    // uses the same flag to decide whether to bind them.
                    if (GenMtrFirmware)
                    {
                        gen1_motor.Mtr_Get_Stepper_Index_Gen1_Motor();
                        gen2_motor.Mtr_Get_Stepper_Index_Gen2_Motor();
                        gen3_motor.Mtr_Get_Stepper_Index_Gen3_Motor();
                    }
                }
            }
        }

        /// <summary>
        /// Binds data to XAML controls
        /// </summary>
        private void BindData()
        {
            //Background check- If Power switch turned off then diable controls 
            Binding visible = new Binding();
            // Binds IsEnabled directly to PWR_SW_ON, so the jog and reset buttons, the motor
            // selector and the PA table grid are usable only while the power switch is on.
            visible.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            visible.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            visible.Path = new PropertyPath("PWR_SW_ON");

            // One Binding instance can be applied to several targets. Each SetBinding call creates
            // its own expression from it, so all five controls follow PWR_SW_ON on their own.
            CWButton.SetBinding(Button.IsEnabledProperty, visible);
            CCWButton.SetBinding(Button.IsEnabledProperty, visible);
            ResetMotorIndexButton.SetBinding(Button.IsEnabledProperty, visible);
            SelectMotorComboBox.SetBinding(ComboBox.IsEnabledProperty, visible);
            paTable_Grid.SetBinding(Grid.IsEnabledProperty, visible);

            // Same source and path as above, but passed through InverseBoolConverter so that the
            // targets are enabled while PWR_SW_ON is false.
            Binding Inverseenable = new Binding();
            Inverseenable.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            Inverseenable.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            Inverseenable.Path = new PropertyPath("PWR_SW_ON");
            Inverseenable.Converter = new InverseBoolConverter();

            // These per-motor grids, and the shutter interlock checkbox, can be edited only while
            // the power switch is off. This is the opposite of the jog controls above.
            mtrBs_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrPa_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrPm_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrX_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrY_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrG1_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrG2_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            mtrG3_Grid.SetBinding(Grid.IsEnabledProperty, Inverseenable);
            // IsEnabledProperty is used unqualified here; the page inherits it from UIElement, so
            // this is the same dependency property that the grids use.
            Shutter_Interlock_Enable_checkbox.SetBinding(IsEnabledProperty, Inverseenable);

            //PM Limit text boxes
            Binding PMLowLimit = new Binding();
            PMLowLimit.Source = phase_motor.PHASE_DATA;
            PMLowLimit.Path = new PropertyPath("Low_Limit");
            // OneWay means the limit text boxes only display Low_Limit and High_Limit. Typing into
            // them does not write back to PHASE_DATA through this binding.
            PMLowLimit.Mode = BindingMode.OneWay;
            PMLowLimit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            pmLowLimit_TxtBx.SetBinding(TextBox.TextProperty, PMLowLimit);

            Binding PMHighLimit = new Binding();
            PMHighLimit.Source = phase_motor.PHASE_DATA;
            PMHighLimit.Path = new PropertyPath("High_Limit");
            PMHighLimit.Mode = BindingMode.OneWay;
            PMHighLimit.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            pmHighLimit_TxtBx.SetBinding(TextBox.TextProperty, PMHighLimit);

            Binding paTablePosition = new Binding();
            // The PA position box shows POWER_ATTEN from the power functions data, not the PA
            // motor's step index.
            paTablePosition.Source = pwr_functions.POW_DATA;
            paTablePosition.Path = new PropertyPath("POWER_ATTEN");
            paTablePosition.Mode = BindingMode.OneWay;
            paTablePosition.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            paPosition.SetBinding(TextBox.TextProperty, paTablePosition);

            // The checkbox tick follows ShutterLock_Enabled one way only. Clicking it does not
            // change General_Data through this binding.
            Binding shutterInterlock = new Binding("ShutterLock_Enabled");
            shutterInterlock.Source = Mtr_general.General_Data;
            shutterInterlock.Mode = BindingMode.OneWay;
            shutterInterlock.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            Shutter_Interlock_Enable_checkbox.SetBinding(CheckBox.IsCheckedProperty, shutterInterlock);



            // Each motor's own bindings come after the shared power switch bindings. The Gen
            // motors are bound only under the same GenMtrFirmware flag that gates their polling.
            BindBeam();
            BindPM();
            BindX();
            BindY();
            BindPA();
            if (GenMtrFirmware)
            {
                BindGen1();
                BindGen2();
                BindGen3();
            }
        }

        /// <summary>
        /// Page loaded event
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // pageloaded is cleared on each load, including a reload after Page_Unloaded.
            pageloaded = false;

            // setupMotorsLists runs before BindData.
            setupMotorsLists();


            // BindData runs on every load. Calling SetBinding again on a property replaces that
            // property's earlier binding instead of adding a second one.
            BindData();
            // The timers start only after the bindings exist, so the first ticks already find the
            // power switch bindings in place.
            refresh_timer.Start();

            movement_timer.Start();
            delaytimer.Start();
        }

        /// <summary>
        /// Page unloaded event handler
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping both timers ends controller polling and button updates while the page is
            // away. Page_Loaded starts them again when the page returns.
            refresh_timer.Stop();
            movement_timer.Stop();
        }

        /// <summary>
        /// Handle the move motor CW button click event
        /// </summary>
        private void CWButton_Click(object sender, RoutedEventArgs e)
        {
            // Jogs the selected motor clockwise by the step count in MotorMoveStepSize. The step
            // is cut short so that the tracked index does not pass 65000.
            ushort num;

            // TryParse fails on empty text, signs, decimals, or values above 65535. In that case
            // no command is sent and the box shows ERROR.
            if (UInt16.TryParse(MotorMoveStepSize.Text, out num))
            {
                // A step of 0 sends no move. The box is reset to 1 in the else branch below.
                if (num >= 1)
                {
                    // The upper bound for a clockwise jog. The sum below is computed as int, so
                    // num plus curIndex cannot wrap around even at 65535 plus 65535.
                    ushort highestIndexPos = 65000;
                    ushort curIndex;
                    if (SelectMotorComboBox.SelectedIndex == 0)//phase match motor
                    {
                        // Convert.ToUInt16 turns the motor's reported index into the same type as
                        // the step, so it can be added to num.
                        curIndex = Convert.ToUInt16(phase_motor.PHASE_DATA.Phase_Match_Motor.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            phase_motor.Mtr_Move_PM_Motor_CW(num.ToString());
                        }
                        else
                        {
                            // Example: curIndex 64800 and num 500 give 65300, which is over 65000.
                            // The motor is sent 200 steps instead and stops at exactly 65000.
                            phase_motor.Mtr_Move_PM_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 1)//beam separator motor
                    {
                        curIndex = Convert.ToUInt16(beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            beam_motor.Mtr_Move_Beam_Motor_CW(num.ToString());
                        }
                        else
                        {
                            beam_motor.Mtr_Move_Beam_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 2)//X deflector motor
                    {
                        curIndex = Convert.ToUInt16(x_motor.X_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            x_motor.Mtr_Move_X_Motor_CW(num.ToString());
                        }
                        else
                        {
                            x_motor.Mtr_Move_X_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 3)//Y deflector motor
                    {
                        curIndex = Convert.ToUInt16(y_motor.Y_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            y_motor.Mtr_Move_Y_Motor_CW(num.ToString());
                        }
                        else
                        {
                            y_motor.Mtr_Move_Y_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 4)//PA motor
                    {
                        curIndex = Convert.ToUInt16(pa_motor.PA_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            pa_motor.Mtr_Move_PA_Motor_CW(num.ToString());
                        }
                        else
                        {
                            pa_motor.Mtr_Move_PA_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 5)//GEN1 Motor
                    {
                        curIndex = Convert.ToUInt16(gen1_motor.Gen1_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            gen1_motor.Mtr_Move_Gen1_Motor_CW(num.ToString());
                        }
                        else
                        {
                            gen1_motor.Mtr_Move_Gen1_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 6)//GEN2 Motor
                    {
                        curIndex = Convert.ToUInt16(gen2_motor.Gen2_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            gen2_motor.Mtr_Move_Gen2_Motor_CW(num.ToString());
                        }
                        else
                        {
                            gen2_motor.Mtr_Move_Gen2_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 7)//GEN3 Motor
                    {
                        curIndex = Convert.ToUInt16(gen3_motor.Gen3_DATA.MotorIndex);
                        if ((num + curIndex) <= highestIndexPos)//We want to prevent the motor from hitting its high sensor limiter
                        {
                            gen3_motor.Mtr_Move_Gen3_Motor_CW(num.ToString());
                        }
                        else
                        {
                            gen3_motor.Mtr_Move_Gen3_Motor_CW((highestIndexPos - curIndex).ToString());
                        }
                    }
                    else
                    {
                        // No motor is selected, so no command is sent. selMt_Lbl is added to
                        // blinkLbl_list and selectErr_timer is started.
                        blinkLbl_list.Add(selMt_Lbl);
                        selectErr_timer.Start();
                    }
                }
                else
                {
                    // A zero step is replaced with 1 in the box, but it is not sent. The user must
                    // click again to move.
                    MotorMoveStepSize.Text = "1";
                }

                //Disable Move buttons when motor is moving to protect user from breaking communications
                ResetMotorIndexButton.IsEnabled = false;
                // This also runs when nothing was sent, for example a zero step or no motor
                // selected. The next movement_timer tick re-enables the buttons if the motor
                // reports no movement and the power is on.
                CCWButton.IsEnabled = false;
                CWButton.IsEnabled = false;
            }
            else
            {
                // Only a parse failure reaches here. The buttons keep their current state.
                MotorMoveStepSize.Text = "ERROR";
            }
        }

        /// <summary>
        /// Handle the move motor CCW button click event
        /// </summary>
        private void CCWButton_Click(object sender, RoutedEventArgs e)
        {
            // Jogs the selected motor counterclockwise by the step count in MotorMoveStepSize. The
            // step is cut short so that the tracked index stays at 1 or above.
            ushort num;
            if (UInt16.TryParse(MotorMoveStepSize.Text, out num))
            {
                if (num >= 1)
                {
                    ushort curIndex;
                    if (SelectMotorComboBox.SelectedIndex == 0)//phase match
                    {
                        curIndex = Convert.ToUInt16(phase_motor.PHASE_DATA.Phase_Match_Motor.MotorIndex);
                        // The ushort operands are promoted to int, so the difference can be
                        // negative here instead of wrapping. Example: curIndex 600 and num 500
                        // give 100, so the full 500 steps are sent and the motor ends at 100.
                        if ((curIndex - num) > 0)
                        {
                            phase_motor.Mtr_Move_PM_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            // Example: curIndex 300 and num 500 give -200. Only 299 steps are
                            // sent, and the motor stops at index 1. An exact match such as 500
                            // minus 500 also lands here and stops at 1.
                            phase_motor.Mtr_Move_PM_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 1)//beam separator
                    {
                        curIndex = Convert.ToUInt16(beam_motor.Beam_Sep_Data.Beam_Sep_Motor.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            beam_motor.Mtr_Move_Beam_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            beam_motor.Mtr_Move_Beam_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 2)//X motor
                    {
                        curIndex = Convert.ToUInt16(x_motor.X_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            x_motor.Mtr_Move_X_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            x_motor.Mtr_Move_X_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 3)//Y motor
                    {
                        curIndex = Convert.ToUInt16(y_motor.Y_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            y_motor.Mtr_Move_Y_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            y_motor.Mtr_Move_Y_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 4)//PA motor
                    {
                        curIndex = Convert.ToUInt16(pa_motor.PA_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            pa_motor.Mtr_Move_PA_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            pa_motor.Mtr_Move_PA_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 5)//GEN1 Motor
                    {
                        curIndex = Convert.ToUInt16(gen1_motor.Gen1_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            gen1_motor.Mtr_Move_Gen1_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            gen1_motor.Mtr_Move_Gen1_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 6)//GEN2 Motor
                    {
                        curIndex = Convert.ToUInt16(gen2_motor.Gen2_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            gen2_motor.Mtr_Move_Gen2_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            gen2_motor.Mtr_Move_Gen2_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 7)//GEN3 Motor
                    {
                        curIndex = Convert.ToUInt16(gen3_motor.Gen3_DATA.MotorIndex);
                        if ((curIndex - num) > 0)
                        {
                            gen3_motor.Mtr_Move_Gen3_Motor_CCW(num.ToString());
                        }
                        else
                        {
                            gen3_motor.Mtr_Move_Gen3_Motor_CCW((curIndex - 1).ToString());
                        }
                    }
                    else
                    {
                        // As in the clockwise handler: no valid motor, no command sent, and the
                        // selection label is queued for selectErr_timer.
                        blinkLbl_list.Add(selMt_Lbl);
                        selectErr_timer.Start();
                    }
                }
                else
                {
                    // A zero step is rewritten to 1 and nothing is sent on this click.
                    MotorMoveStepSize.Text = "1";
                }

                //Disable Move buttons when motor is moving to protect user from breaking communications
                ResetMotorIndexButton.IsEnabled = false;
                // These buttons are disabled here as in the clockwise handler. They come back on
                // the first movement tick that finds the motor idle with the power on.
                CCWButton.IsEnabled = false;
                CWButton.IsEnabled = false;
            }
            else
            {
                MotorMoveStepSize.Text = "ERROR";
            }
        }

        /// <summary>
        /// Handle the move button click event
        /// </summary>
        private void ResetMotorIndexButton_Click(object sender, RoutedEventArgs e)
        {
            // Tells the selected motor's controller to take the value in setIndexTxBx as its
            // current step index. The motor does not move. Unlike the jog handlers, the value is
            // not clamped to 65000, so any index from 1 to 65535 is sent as typed.
            ushort num;

            // Reads setIndexTxBx, not MotorMoveStepSize. Text that will not parse as 0 to 65535
            // shows ERROR there and sends nothing.
            if (UInt16.TryParse(setIndexTxBx.Text, out num))
            {
                if (num >= 1)
                {
                    // The same index-to-motor mapping as the jog handlers, so all three handlers
                    // must change together if the combo box order changes.
                    if (SelectMotorComboBox.SelectedIndex == 0)//phase_match
                    {
                        phase_motor.Mtr_Set_Stepper_PM_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 1)//beam_sep
                    {
                        beam_motor.Mtr_Set_Stepper_Beam_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 2)//x_defl
                    {
                        x_motor.Mtr_Set_Stepper_X_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 3)//y_defl
                    {
                        y_motor.Mtr_Set_Stepper_Y_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 4)//PA
                    {
                        pa_motor.Mtr_Set_Stepper_PA_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 5)//Gen1 Motor
                    {
                        gen1_motor.Mtr_Set_Stepper_Gen1_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 6)//Gen2 Motor
                    {
                        gen2_motor.Mtr_Set_Stepper_Gen2_Pos_to_Index(num.ToString());
                    }
                    else if (SelectMotorComboBox.SelectedIndex == 7)//Gen3 Motor
                    {
                        gen3_motor.Mtr_Set_Stepper_Gen3_Pos_to_Index(num.ToString());
                    }
                    else
                    {
                        blinkLbl_list.Add(selMt_Lbl);
                        selectErr_timer.Start();
                    }
                }
                else
                {
                    // Index 0 is refused: the box is reset to 1 and no command goes out.
                    setIndexTxBx.Text = "1";
                }

                // These buttons are locked even though no move is started. The next movement_timer
                // tick enables them again once the selected motor reports no movement and the
                // power is on.
                ResetMotorIndexButton.IsEnabled = false;
                CCWButton.IsEnabled = false;
                CWButton.IsEnabled = false;
            }
            else
            {
                // On a parse failure the buttons stay as they were, and only the index box
                // changes.
                setIndexTxBx.Text = "ERROR";
            }
        }
    }
}
