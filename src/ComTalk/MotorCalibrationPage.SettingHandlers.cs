/*
 * Event handlers for a WPF motor calibration page that send one setting at a time to one of eight
 * motor objects and then ask the hardware layer to read values back. Each handler picks its motor
 * from mtrs_TabControl.SelectedIndex: 0 phase_motor, 1 beam_motor, 2 x_motor, 3 y_motor, 4
 * pa_motor, 5 to 7 gen1_motor to gen3_motor. Any other index, such as -1, sends no motor command,
 * but the trailing Mtr_general read-backs still run. The checkbox and combo box handlers do
 * nothing unless pageloaded is true, and the checkbox handlers set it back to false and start
 * delaytimer, so every guarded handler here ignores events until pageloaded is true again. The
 * text box handlers react only to the Return key, parse the text as a ushort, and then move focus
 * to page.
 */
#pragma warning disable 1591

namespace ComTalk {
    using LaserGUI817;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// MotorCalibrationPage
    /// </summary>
    public partial class MotorCalibrationPage : System.Windows.Controls.Page {
        /// <summary>
        /// Sets the selected motor's direction to CW when the reverse checkbox is cleared, then
        /// refreshes the speed-divider and direction readings through Mtr_general.
        /// </summary>
        private void reverse_CkBx_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {

            // Returning here keeps motor commands from being sent while pageloaded is false, for
            // example while the page itself is changing checkbox states.
            if (pageloaded==false)
                return;

            // The tab index decides which motor gets the command; one branch at most runs, and an
            // index outside 0 to 7 skips them all.
            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_Set_Phase_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Set_Beam_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_Set_X_Dir_CW();                
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Set_Y_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_Set_PA_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Set_Gen1_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Set_Gen2_Dir_CW();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Set_Gen3_Dir_CW();
            }

            // All four speed-divider and direction read-backs run whichever motor changed, because
            // direction and speed divider come back together from Mtr_general.
            Mtr_general.Mtr_Get14_SpeedDiv_nDir();
            Mtr_general.Mtr_Get45_SpeedDiv_nDir();
            Mtr_general.Mtr_Get67_SpeedDiv_nDir();
            Mtr_general.Mtr_Get78_SpeedDiv_nDir();


            // Clearing pageloaded shuts out every guarded handler in this file, not just this one,
            // until it is set true again; delaytimer is started right after so the pause is timed.
            pageloaded = false;
            delaytimer.Start();

        }
        /// <summary>
        /// Enables the encoder on the motor of the selected tab, then runs the four Mtr_general
        /// mapping read-backs and starts the same pageloaded pause as the reverse handler.
        /// </summary>
        private void encoder_CkBx_Checked(object sender, System.Windows.RoutedEventArgs e) {

            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_PM_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Beam_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Gen1_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Gen2_Encoder_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Gen3_Encoder_Enable();
            }

            // The mapping read-backs, not the speed-divider ones, follow encoder, home-switch,
            // channel and board changes, so those settings are reported through the mapping calls.
            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();

            // Same order as the other checkbox handlers: send the command, refresh readings, clear
            // pageloaded, and only then start delaytimer.
            pageloaded = false;
            delaytimer.Start();
        }
        /// <summary>
        /// Mirror of encoder_CkBx_Checked that disables the encoder on the selected motor and
        /// follows it with the same mapping read-backs and pause.
        /// </summary>
        private void encoder_CkBx_Unchecked(object sender, System.Windows.RoutedEventArgs e) {

            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_PM_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Beam_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Gen1_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Gen2_Encoder_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Gen3_Encoder_Disable();
            }

            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();

            pageloaded = false;
            delaytimer.Start();
        }

        /// <summary>
        /// Enables the home switch on the motor chosen by the tab index, refreshes the four
        /// mappings, and starts the pageloaded pause.
        /// </summary>
        private void homeSwtch_CkBx_Checked(object sender, System.Windows.RoutedEventArgs e) {
            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_PM_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Beam_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Gen1_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Gen2_Home_Enable();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Gen3_Home_Enable();
            }

            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();

            pageloaded = false;
            delaytimer.Start();
        }
        /// <summary>
        /// Mirror of homeSwtch_CkBx_Checked that disables the home switch, with the same read-backs
        /// and pause.
        /// </summary>
        private void homeSwtch_CkBx_Unchecked(object sender, System.Windows.RoutedEventArgs e) {

            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                phase_motor.Mtr_PM_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                beam_motor.Mtr_Beam_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                x_motor.Mtr_X_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                y_motor.Mtr_Y_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                pa_motor.Mtr_PA_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                gen1_motor.Mtr_Gen1_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Gen2_Home_Disable();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Gen3_Home_Disable();
            }

            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();

            pageloaded = false;
            delaytimer.Start();
        }

        /// <summary>
        /// 	Channel combo box
        /// </summary>
        private void channel_CbBx_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // Unlike the checkbox handlers, this one leaves pageloaded set and does not start
            // delaytimer, so later events go through right away.
            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                // The channel comes from Motors[i].Channel, not from the combo box that raised the
                // event: false sends J6 and true sends J7, so that flag must already hold the new
                // choice when this handler runs.
                if (Motors[0].Channel == false)
                    phase_motor.Mtr_Set_PM_Channel_J6();
                else
                    phase_motor.Mtr_Set_PM_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                if (Motors[1].Channel == false)
                    beam_motor.Mtr_Beam_Channel_J6();
                else
                    beam_motor.Mtr_Beam_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                if (Motors[2].Channel == false)
                    x_motor.Mtr_Set_X_Channel_J6();
                else
                    x_motor.Mtr_Set_X_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                if (Motors[3].Channel == false)
                    y_motor.Mtr_Set_Y_Channel_J6();
                else
                    y_motor.Mtr_Set_Y_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                if (Motors[4].Channel == false)
                    pa_motor.Mtr_Set_PA_Channel_J6();
                else
                    pa_motor.Mtr_Set_PA_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                if (Motors[5].Channel == false)
                    gen1_motor.Mtr_Set_Gen1_Channel_J6();
                else
                    gen1_motor.Mtr_Set_Gen1_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                if (Motors[6].Channel == false)
                    gen2_motor.Mtr_Set_Gen2_Channel_J6();
                else
                    gen2_motor.Mtr_Set_Gen2_Channel_J7();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                if (Motors[7].Channel == false)
                    gen3_motor.Mtr_Set_Gen3_Channel_J6();
                else
                    gen3_motor.Mtr_Set_Gen3_Channel_J7();
            }

            // Mapping read-backs run after any channel change, and also when the tab index matched
            // no motor.
            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();

        }

        /// <summary>
        /// 	Board ID combo box
        /// </summary>
        private void boardID_CbBx_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // Sends the new board ID to the selected motor and then refreshes the four mappings;
            // like the channel handler, it does not start the pageloaded pause.
            if (pageloaded == false)
                return;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                // The board ID sent is the combo box's SelectedIndex as a decimal string, so the
                // third entry gives "2", and an empty selection gives "-1".
                string boardOption = pmBoard_CmbBx.SelectedIndex.ToString();
                phase_motor.Mtr_PM_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                string boardOption = bsBoard_CmbBx.SelectedIndex.ToString();
                beam_motor.Mtr_Beam_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                string boardOption = xBoard_CmbBx.SelectedIndex.ToString();
                x_motor.Mtr_X_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                string boardOption = yBoard_CmbBx.SelectedIndex.ToString();
                y_motor.Mtr_Y_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                string boardOption = paBoard_CmbBx.SelectedIndex.ToString();
                pa_motor.Mtr_PA_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                string boardOption = genMtr1BrdId_CmbBx.SelectedIndex.ToString();
                gen1_motor.Mtr_Gen1_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                string boardOption = genMtr2BrdId_CmbBx.SelectedIndex.ToString();
                gen2_motor.Mtr_Gen2_Set_Board_ID(boardOption);
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                string boardOption = genMtr3BrdId_CmbBx.SelectedIndex.ToString();
                gen3_motor.Mtr_Gen3_Set_Board_ID(boardOption);
            }

            // These read-backs run even when the tab index matched no motor and nothing was sent.
            Mtr_general.Mtr_Get_Mapping_14();
            Mtr_general.Mtr_Get_Mapping_45();
            Mtr_general.Mtr_Get_Mapping_67();
            Mtr_general.Mtr_Get_Mapping78();
        }

        /// <summary>
        /// 	MicroStep combo box
        /// </summary>
        private void microStep_CbBx_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // No Mtr_general read-back follows a microstep change; each branch reads the microstep
            // and current back from its own motor.
            if (pageloaded == false)
                return;

            int microstep;

            // Each tab has its own microstep combo box, and the one read must match the tab's
            // motor: tab 2 reads xMicro_CmbBx and sends to x_motor.
            if (mtrs_TabControl.SelectedIndex == 0)
            {
                // The microstep is sent as the raw SelectedIndex integer, not the item's text, so
                // the order of the combo box items sets the value sent.
                microstep = pmMicro_CmbBx.SelectedIndex;
                phase_motor.Mtr_Set_Phase_Microstep(microstep);
                phase_motor.Mtr_Get_Phase_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                microstep = bsMicro_CmbBx.SelectedIndex;
                beam_motor.Mtr_Set_Beam_Microstep(microstep);
                beam_motor.Mtr_Get_Beam_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                microstep = xMicro_CmbBx.SelectedIndex;
                x_motor.Mtr_Set_X_Microstep(microstep);
                x_motor.Mtr_Get_X_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                microstep = yMicro_CmbBx.SelectedIndex;
                y_motor.Mtr_Set_Y_Microstep(microstep);
                y_motor.Mtr_Get_Y_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                microstep = paMicro_CmbBx.SelectedIndex;
                pa_motor.Mtr_Set_PA_Microstep(microstep);
                pa_motor.Mtr_Get_PA_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                microstep = genMtr1Micro_CmbBx.SelectedIndex;
                gen1_motor.Mtr_Set_Gen1_Microstep(microstep);
                gen1_motor.Mtr_Get_Gen1_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                microstep = genMtr2Micro_CmbBx.SelectedIndex;
                gen2_motor.Mtr_Set_Gen2_Microstep(microstep);
                gen2_motor.Mtr_Get_Gen2_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                microstep = genMtr3Micro_CmbBx.SelectedIndex;
                gen3_motor.Mtr_Set_Gen3_Microstep(microstep);
                gen3_motor.Mtr_Get_Gen3_Microstep_Current();
            }
        }

        /// <summary>
        /// 	Current combo box
        /// </summary>
        private void current_CbBx_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // Works like the microstep handler, but it sends the current combo box's
            // SelectedIndex.
            if (pageloaded == false)
                return;

            int current;

            if (mtrs_TabControl.SelectedIndex == 0)
            {
                // The current is sent as the SelectedIndex integer, so reordering the combo box
                // items changes what is sent.
                current = pmCurrent_CmbBx.SelectedIndex;
                phase_motor.Mtr_Set_Phase_Current(current);
                // Current and microstep come back from one combined read, so the same Get call
                // used after a microstep change refreshes the current here.
                phase_motor.Mtr_Get_Phase_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 1)
            {
                current = bsCurrent_CmbBx.SelectedIndex;
                beam_motor.Mtr_Set_Beam_Current(current);
                beam_motor.Mtr_Get_Beam_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 2)
            {
                current = xCurrent_CmbBx.SelectedIndex;
                x_motor.Mtr_Set_X_Current(current);
                x_motor.Mtr_Get_X_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 3)
            {
                current = yCurrent_CmbBx.SelectedIndex;
                y_motor.Mtr_Set_Y_Current(current);
                y_motor.Mtr_Get_Y_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 4)
            {
                current = paCurrent_CmbBx.SelectedIndex;
                pa_motor.Mtr_Set_PA_Current(current);
                pa_motor.Mtr_Get_PA_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 5)
            {
                current = genMtr1Cur_CmbBx.SelectedIndex;
                gen1_motor.Mtr_Set_Gen1_Current(current);
                gen1_motor.Mtr_Get_Gen1_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 6)
            {
                current = genMtr2Cur_CmbBx.SelectedIndex;
                gen2_motor.Mtr_Set_Gen2_Current(current);
                gen2_motor.Mtr_Get_Gen2_Microstep_Current();
            }
            else if (mtrs_TabControl.SelectedIndex == 7)
            {
                current = genMtr3Cur_CmbBx.SelectedIndex;
                gen3_motor.Mtr_Set_Gen3_Current(current);
                gen3_motor.Mtr_Get_Gen3_Microstep_Current();
            }
        }

        /// <summary>
        /// 	Phase match motor low limit text box
        /// </summary>
        private void pmLowLimit_TxtBx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Other keys pass through untouched; only Return commits the value. This handler does
            // not check pageloaded, so it works whenever the box has focus.
            if (e.Key == Key.Return) {
                ushort value;
                // ushort.TryParse takes 0 to 65535 with surrounding whitespace; "70000", "-1" or
                // "abc" fail and go to the ERROR branch.
                if (ushort.TryParse(pmLowLimit_TxtBx.Text, out value)) {
                    // The parsed value is turned back into a string before it is sent, so input
                    // such as " 0042" goes out as "42".
                    phase_motor.Mtr_Set_Phase_Match_Low_Limit(value.ToString());
                    phase_motor.Mtr_Get_Phase_Match_Low_Limit();
                } else {
                    // After a failed parse nothing is sent to the motor; the box just shows ERROR
                    // until the user types again.
                    pmLowLimit_TxtBx.Text = "ERROR";
                }

                // Moving focus to page takes it off the text box, so the entry is finished whether
                // or not it was valid.
                page.Focus();
            }
        }

        /// <summary>
        /// 	Phase match motor high limit text box
        /// </summary>
        private void pmHighLimit_TxtBx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Same flow as the low limit handler, but for the phase-match high limit: parse, send
            // the normalized value, read it back, or show ERROR.
            if (e.Key == Key.Return) {
                ushort value;
                if (ushort.TryParse(pmHighLimit_TxtBx.Text, out value)) {
                    phase_motor.Mtr_Set_Phase_Match_High_Limit(value.ToString());
                    phase_motor.Mtr_Get_Phase_Match_High_Limit();
                } else {
                    pmHighLimit_TxtBx.Text = "ERROR";
                }

                page.Focus();
            }
        }

        /// <summary>
        /// 	Indexing button, opens the motor indexing page
        /// </summary>
        private void indexing_Btn_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Each click creates a new CMotorIndex instance and navigates to it through this
            // page's NavigationService.
            NavigationService.Navigate(new CMotorIndex());
        }

        /// <summary>
        /// 	Speed Divider 
        /// </summary>
        private void speedDiv_TxBx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // One handler serves the speed-divider text boxes of all tabs; the tab index, not the
            // sender, picks the motor.
            if (e.Key == Key.Return)
            {
                // The cast with as expects the handler to be attached only to TextBox controls,
                // since txBx is used without a null check.
                TextBox txBx = sender as TextBox;

                ushort speedDiv;
                if (ushort.TryParse(txBx.Text, out speedDiv))
                {
                    // The value wraps into 0 to 127 instead of being rejected: 200 becomes 200 %
                    // 128 = 72, and 128 becomes 0.
                    speedDiv = (ushort)(speedDiv % 128);

                    // The box is rewritten with the wrapped value, so the user sees what is
                    // actually sent, for example 72 after typing 200.
                    txBx.Text = speedDiv.ToString();

                    if (mtrs_TabControl.SelectedIndex == 0)
                    {
                        phase_motor.Mtr_Set_Phase_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 1)
                    {
                        beam_motor.Mtr_Set_Beam_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 2)
                    {
                        x_motor.Mtr_Set_X_mtr_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 3)
                    {
                        y_motor.Mtr_Set_Y_mtr_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 4)
                    {
                        pa_motor.Mtr_Set_Power_Atten_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 5)
                    {
                        gen1_motor.Mtr_Set_Gen1_mtr_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 6)
                    {
                        gen2_motor.Mtr_Set_Gen2_mtr_Speed_Div(speedDiv.ToString());
                    }
                    else if (mtrs_TabControl.SelectedIndex == 7)
                    {
                        gen3_motor.Mtr_Set_Gen3_mtr_Speed_Div(speedDiv.ToString());
                    }


                    // All four speed-divider and direction read-backs follow, like in the reverse
                    // handler, but pageloaded is left alone and delaytimer is not started.
                    Mtr_general.Mtr_Get14_SpeedDiv_nDir();
                    Mtr_general.Mtr_Get45_SpeedDiv_nDir();
                    Mtr_general.Mtr_Get67_SpeedDiv_nDir();
                    Mtr_general.Mtr_Get78_SpeedDiv_nDir();
                }
                else
                {
                    // This handler writes "Error" rather than the "ERROR" used by the limit boxes,
                    // and it sends nothing on a failed parse.
                    txBx.Text = "Error";
                }

                page.Focus();
            }
        }

        /// <summary>
        /// 	Home Range 
        /// </summary>
        private void homeRange_TxtBx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // Shared by the home-range text boxes of all tabs, so the sender is the box to read
            // and rewrite, and the tab index picks the motor.
            if (e.Key == Key.Return)
            {

                TextBox txBx = sender as TextBox;

                ushort value;
                if (ushort.TryParse(txBx.Text, out value))
                {
                    // Writing back the parsed value normalizes the text, so "007" is shown as "7"
                    // before it is sent.
                    txBx.Text = value.ToString();

                    if (mtrs_TabControl.SelectedIndex == 0)
                    {
                        phase_motor.Mtr_Set_Phase_HomeRange(value.ToString());
                        // Each set is followed right away by a read of the same motor's home
                        // range, so the two calls always run in pairs.
                        phase_motor.Mtr_Get_Phase_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 1)
                    {
                        beam_motor.Mtr_Set_Beam_HomeRange(value.ToString());
                        beam_motor.Mtr_Get_Beam_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 2)
                    {
                        x_motor.Mtr_Set_X_HomeRange(value.ToString());
                        x_motor.Mtr_Get_X_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 3)
                    {
                        y_motor.Mtr_Set_Y_HomeRange(value.ToString());
                        y_motor.Mtr_Get_Y_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 4)
                    {
                        pa_motor.Mtr_Set_PA_HomeRange(value.ToString());
                        pa_motor.Mtr_Get_PA_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 5)
                    {
                        gen1_motor.Mtr_Set_Gen1_HomeRange(value.ToString());
                        gen1_motor.Mtr_Get_Gen1_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 6)
                    {
                        gen2_motor.Mtr_Set_Gen2_HomeRange(value.ToString());
                        gen2_motor.Mtr_Get_Gen2_HomeRange();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 7)
                    {
                        gen3_motor.Mtr_Set_Gen3_HomeRange(value.ToString());
                        gen3_motor.Mtr_Get_Gen3_HomeRange();
                    }

                }
                else
                {
                    txBx.Text = "Error";
                }

                page.Focus();
            }
        }

        /// <summary>
        /// 	Home Position 
        /// </summary>
        private void homePos_TxtBx_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {

            // Same pattern as the home range handler: parse the sender's text as a ushort, rewrite
            // it normalized, send it to the tab's motor, then read it back.
            if (e.Key == Key.Return)
            {
                TextBox txBx = sender as TextBox;

                ushort value;
                if (ushort.TryParse(txBx.Text, out value))
                {
                    // The normalized text is shown before any branch runs, so a tab index outside
                    // 0 to 7 still rewrites the box but sends nothing.
                    txBx.Text = value.ToString();

                    if (mtrs_TabControl.SelectedIndex == 0)
                    {
                        phase_motor.Mtr_Set_Phase_HomePosition(value.ToString());
                        phase_motor.Mtr_Get_Phase_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 1)
                    {
                        beam_motor.Mtr_Set_Beam_HomePosition(value.ToString());
                        beam_motor.Mtr_Get_Beam_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 2)
                    {
                        x_motor.Mtr_Set_X_HomePosition(value.ToString());
                        x_motor.Mtr_Get_X_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 3)
                    {
                        y_motor.Mtr_Set_Y_HomePosition(value.ToString());
                        y_motor.Mtr_Get_Y_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 4)
                    {
                        pa_motor.Mtr_Set_PA_HomePosition(value.ToString());
                        pa_motor.Mtr_Get_PA_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 5)
                    {
                        gen1_motor.Mtr_Set_Gen1_HomePosition(value.ToString());
                        gen1_motor.Mtr_Get_Gen1_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 6)
                    {
                        gen2_motor.Mtr_Set_Gen2_HomePosition(value.ToString());
                        gen2_motor.Mtr_Get_Gen2_HomePosition();
                    }
                    else if (mtrs_TabControl.SelectedIndex == 7)
                    {
                        gen3_motor.Mtr_Set_Gen3_HomePosition(value.ToString());
                        gen3_motor.Mtr_Get_Gen3_HomePosition();
                    }
                }
                else
                {
                    txBx.Text = "Error";
                }

                page.Focus();
            }
        }

        /// <summary>
        /// 	PA Position is the indexing position, doesn't "move" any motor
        /// </summary>
        private void paPosition_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Always targets pa_motor, whatever tab is selected, and does not check pageloaded.
            if (e.Key == Key.Return) {
                ushort value;
                if (ushort.TryParse(paPosition.Text, out value)) {
                    if (value < 0) {
                        value = 0;
                    } else if (value > 100) {
                        // Values above 100 are clamped, so typing 150 sends and shows 100, while
                        // 42 passes unchanged.
                        value = 100;
                    }

                    // The clamped value is written to the box first, because the box's text is
                    // what is passed to the table-index set call.
                    paPosition.Text = value.ToString();
                    // The set call is followed by a read of the table index, so the reading
                    // reflects the clamped value just sent.
                    pa_motor.Mtr_Set_PA_To_Table_Index_Value(paPosition.Text);
                    pa_motor.Mtr_Get_PA_Table_Index();
                }

                // A failed parse leaves the text as typed and sends nothing; focus moves to page
                // in both cases.
                page.Focus();
            }
        }

    }
}

#pragma warning restore 1591
