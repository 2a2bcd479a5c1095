/*
 * Ties the motor calibration page's check boxes, text boxes and combo boxes to per-motor data
 * objects through two-way WPF bindings, and turns enable, disable and reverse check-box events
 * into commands for the motor whose tab is selected. BindPA, BindGen1, BindGen2 and BindGen3 each
 * wire one motor's controls to that motor's data object, plus one shutter check box to the shared
 * general data. The event handlers act only while pageloaded is true. After sending a command they
 * run a fixed set of Mtr_general read-back calls, set pageloaded to false and start delaytimer,
 * and none of these handlers ever sets pageloaded back to true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;


namespace ComTalk
{
    /// <summary>
    /// Interaction logic for MotorCalibrationPage.xaml
    /// </summary>
    public partial class MotorCalibrationPage : Page
    {
        /// <summary>
        /// Binds every PA tab control to a property of pa_motor.PA_DATA, except the last, which
        /// uses Mtr_general.General_Data. Each block builds a fresh Binding, so calling this again
        /// replaces the earlier bindings on the same control properties rather than adding a second
        /// set.
        /// </summary>
        private void BindPA()
        {
            // The string is a property path resolved by name at run time, so renaming the property
            // on the data object silently breaks the binding; WPF only reports the failure as a
            // binding trace message.
            Binding paEn_Chk = new Binding("Enabled");
            paEn_Chk.Mode = BindingMode.TwoWay;
            // Source captures whatever object PA_DATA refers to at the moment this runs, so it
            // must already be assigned; if pa_motor later swaps in a new data object, these
            // controls keep showing the old one.
            paEn_Chk.Source = pa_motor.PA_DATA;
            // PropertyChanged pushes each change to the data object as soon as the control's value
            // changes, instead of waiting for the control to lose focus.
            paEn_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // SetBinding installs the binding on the check box's IsChecked property and replaces
            // any binding already set there.
            BindingOperations.SetBinding(paEnable_ChkBx, CheckBox.IsCheckedProperty, paEn_Chk);

            Binding paRev_Chk = new Binding("Reverse");
            paRev_Chk.Mode = BindingMode.TwoWay;
            paRev_Chk.Source = pa_motor.PA_DATA;
            paRev_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paRev_ChkBx, CheckBox.IsCheckedProperty, paRev_Chk);

            Binding paHm_Chk = new Binding("Home_Enabled");
            paHm_Chk.Mode = BindingMode.TwoWay;
            paHm_Chk.Source = pa_motor.PA_DATA;
            paHm_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paHome_ChkBx, CheckBox.IsCheckedProperty, paHm_Chk);

            Binding paEncod_Chk = new Binding("Encoder_Enabled");
            paEncod_Chk.Mode = BindingMode.TwoWay;
            paEncod_Chk.Source = pa_motor.PA_DATA;
            paEncod_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paEncoder_ChkBx, CheckBox.IsCheckedProperty, paEncod_Chk);

            // With the PropertyChanged trigger, every keystroke in this text box is written to
            // SpeedDiv. Text that cannot be converted to the property's type fails the conversion
            // step, so the source keeps its previous value until the text is valid again.
            Binding paSpDiv_Txt = new Binding("SpeedDiv");
            paSpDiv_Txt.Mode = BindingMode.TwoWay;
            paSpDiv_Txt.Source = pa_motor.PA_DATA;
            paSpDiv_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paSpeed_TxtBx, TextBox.TextProperty, paSpDiv_Txt);

            // SelectedIndex is a zero-based position in the combo box's item list, so
            // Channel_Index must follow the order of those items; a source value of 2 selects the
            // third item, and -1 means nothing is selected.
            Binding paChn_Txt = new Binding("Channel_Index");
            paChn_Txt.Mode = BindingMode.TwoWay;
            paChn_Txt.Source = pa_motor.PA_DATA;
            paChn_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paChan_CmbBx, ComboBox.SelectedIndexProperty, paChn_Txt);

            // BoardID is stored as the selected item's position, not as the text of the item, so
            // reordering the combo box items changes which board a saved value points to.
            Binding paBrdId_Txt = new Binding("BoardID");
            paBrdId_Txt.Mode = BindingMode.TwoWay;
            paBrdId_Txt.Source = pa_motor.PA_DATA;
            paBrdId_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paBoard_CmbBx, ComboBox.SelectedIndexProperty, paBrdId_Txt);

            // Like the channel and board bindings, the micro-step and current settings travel as
            // item positions, so their combo boxes must list choices in the order the data
            // object's index values expect.
            Binding paMicro_Txt = new Binding("MICRO_Step_Index");
            paMicro_Txt.Mode = BindingMode.TwoWay;
            paMicro_Txt.Source = pa_motor.PA_DATA;
            paMicro_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paMicro_CmbBx, ComboBox.SelectedIndexProperty, paMicro_Txt);

            Binding paCur_Txt = new Binding("Current_Index");
            paCur_Txt.Mode = BindingMode.TwoWay;
            paCur_Txt.Source = pa_motor.PA_DATA;
            paCur_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paCurrent_CmbBx, ComboBox.SelectedIndexProperty, paCur_Txt);

            // HomeRange and HomePos are free-text fields, converted to the source property's type
            // on each edit in the same way as SpeedDiv.
            Binding paHRng_Txt = new Binding("HomeRange");
            paHRng_Txt.Mode = BindingMode.TwoWay;
            paHRng_Txt.Source = pa_motor.PA_DATA;
            paHRng_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paHomeRange_TxtBx, TextBox.TextProperty, paHRng_Txt);

            Binding paHPos_Txt = new Binding("HomePos");
            paHPos_Txt.Mode = BindingMode.TwoWay;
            paHPos_Txt.Source = pa_motor.PA_DATA;
            paHPos_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paHomePos_TxtBx, TextBox.TextProperty, paHPos_Txt);

            //####### Shutter
            Binding img_S_Lock = new Binding("PAShutterLock");
            // This binding reads PAShutterLock from Mtr_general.General_Data rather than from
            // pa_motor, so the shutter box reflects general data shared across the page, not PA
            // data. Setting Source before Mode is harmless, because both are fixed before
            // SetBinding is called.
            img_S_Lock.Source = Mtr_general.General_Data;
            img_S_Lock.Mode = BindingMode.TwoWay;
            img_S_Lock.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(paShutter_ChkBx, CheckBox.IsCheckedProperty, img_S_Lock);
        }

        /// <summary>
        /// Binds the first general-purpose motor's tab to gen1_motor.Gen1_DATA, with the same
        /// property paths, modes and triggers as the PA binding blocks but without a shutter box.
        /// </summary>
        private void BindGen1()
        {
            Binding gen1En_Chk = new Binding("Enabled");
            gen1En_Chk.Mode = BindingMode.TwoWay;
            gen1En_Chk.Source = gen1_motor.Gen1_DATA;
            gen1En_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1Enable_ChkBx, CheckBox.IsCheckedProperty, gen1En_Chk);

            Binding gen1Rev_Chk = new Binding("Reverse");
            gen1Rev_Chk.Mode = BindingMode.TwoWay;
            gen1Rev_Chk.Source = gen1_motor.Gen1_DATA;
            gen1Rev_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1Rev_ChkBx, CheckBox.IsCheckedProperty, gen1Rev_Chk);

            Binding gen1Hm_Chk = new Binding("Home_Enabled");
            gen1Hm_Chk.Mode = BindingMode.TwoWay;
            gen1Hm_Chk.Source = gen1_motor.Gen1_DATA;
            gen1Hm_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The Home_Enabled flag feeds the home-switch check box, and the home range and
            // position text boxes below are bound separately, so toggling this box does not clear
            // them.
            BindingOperations.SetBinding(genMtr1HomeSw_ChkBx, CheckBox.IsCheckedProperty, gen1Hm_Chk);

            Binding gen1Encod_Chk = new Binding("Encoder_Enabled");
            gen1Encod_Chk.Mode = BindingMode.TwoWay;
            gen1Encod_Chk.Source = gen1_motor.Gen1_DATA;
            gen1Encod_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1Encoder_ChkBx, CheckBox.IsCheckedProperty, gen1Encod_Chk);

            Binding gen1SpDiv_Txt = new Binding("SpeedDiv");
            gen1SpDiv_Txt.Mode = BindingMode.TwoWay;
            gen1SpDiv_Txt.Source = gen1_motor.Gen1_DATA;
            gen1SpDiv_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1SpdDiv_TxtBx, TextBox.TextProperty, gen1SpDiv_Txt);

            Binding gen1Chn_Txt = new Binding("Channel_Index");
            gen1Chn_Txt.Mode = BindingMode.TwoWay;
            gen1Chn_Txt.Source = gen1_motor.Gen1_DATA;
            gen1Chn_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Channel, board, micro-step and current are again bound as item positions in their
            // combo boxes.
            BindingOperations.SetBinding(genMtr1Chan_CmbBx, ComboBox.SelectedIndexProperty, gen1Chn_Txt);

            Binding gen1BrdId_Txt = new Binding("BoardID");
            gen1BrdId_Txt.Mode = BindingMode.TwoWay;
            gen1BrdId_Txt.Source = gen1_motor.Gen1_DATA;
            gen1BrdId_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1BrdId_CmbBx, ComboBox.SelectedIndexProperty, gen1BrdId_Txt);

            Binding gen1Micro_Txt = new Binding("MICRO_Step_Index");
            gen1Micro_Txt.Mode = BindingMode.TwoWay;
            gen1Micro_Txt.Source = gen1_motor.Gen1_DATA;
            gen1Micro_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1Micro_CmbBx, ComboBox.SelectedIndexProperty, gen1Micro_Txt);

            Binding gen1Cur_Txt = new Binding("Current_Index");
            gen1Cur_Txt.Mode = BindingMode.TwoWay;
            gen1Cur_Txt.Source = gen1_motor.Gen1_DATA;
            gen1Cur_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1Cur_CmbBx, ComboBox.SelectedIndexProperty, gen1Cur_Txt);

            Binding gen1HRng_Txt = new Binding("HomeRange");
            gen1HRng_Txt.Mode = BindingMode.TwoWay;
            gen1HRng_Txt.Source = gen1_motor.Gen1_DATA;
            gen1HRng_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1HmRng_TxtBx, TextBox.TextProperty, gen1HRng_Txt);

            Binding gen1HPos_Txt = new Binding("HomePos");
            gen1HPos_Txt.Mode = BindingMode.TwoWay;
            gen1HPos_Txt.Source = gen1_motor.Gen1_DATA;
            gen1HPos_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr1HmPos_TxtBx, TextBox.TextProperty, gen1HPos_Txt);
        }

        /// <summary>
        /// Binds the second general-purpose motor's tab to gen2_motor.Gen2_DATA in the same way;
        /// Gen2_DATA is read once here, so it must be set before this runs.
        /// </summary>
        private void BindGen2()
        {
            Binding gen2En_Chk = new Binding("Enabled");
            gen2En_Chk.Mode = BindingMode.TwoWay;
            gen2En_Chk.Source = gen2_motor.Gen2_DATA;
            gen2En_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2En_ChkBx, CheckBox.IsCheckedProperty, gen2En_Chk);

            Binding gen2Rev_Chk = new Binding("Reverse");
            gen2Rev_Chk.Mode = BindingMode.TwoWay;
            gen2Rev_Chk.Source = gen2_motor.Gen2_DATA;
            gen2Rev_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2Rev_ChkBx, CheckBox.IsCheckedProperty, gen2Rev_Chk);

            Binding gen2Hm_Chk = new Binding("Home_Enabled");
            gen2Hm_Chk.Mode = BindingMode.TwoWay;
            gen2Hm_Chk.Source = gen2_motor.Gen2_DATA;
            gen2Hm_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2HmSw_ChkBx, CheckBox.IsCheckedProperty, gen2Hm_Chk);

            Binding gen2Encod_Chk = new Binding("Encoder_Enabled");
            gen2Encod_Chk.Mode = BindingMode.TwoWay;
            gen2Encod_Chk.Source = gen2_motor.Gen2_DATA;
            gen2Encod_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2Encode_ChkBx, CheckBox.IsCheckedProperty, gen2Encod_Chk);

            Binding gen2SpDiv_Txt = new Binding("SpeedDiv");
            gen2SpDiv_Txt.Mode = BindingMode.TwoWay;
            gen2SpDiv_Txt.Source = gen2_motor.Gen2_DATA;
            gen2SpDiv_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Edits in the speed-division box update Gen2_DATA on every keystroke because of the
            // PropertyChanged trigger.
            BindingOperations.SetBinding(genMtr2SpDiv_TxtBx, TextBox.TextProperty, gen2SpDiv_Txt);

            Binding gen2Chn_Txt = new Binding("Channel_Index");
            gen2Chn_Txt.Mode = BindingMode.TwoWay;
            gen2Chn_Txt.Source = gen2_motor.Gen2_DATA;
            gen2Chn_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2Chan_CmbBx, ComboBox.SelectedIndexProperty, gen2Chn_Txt);

            Binding gen2BrdId_Txt = new Binding("BoardID");
            gen2BrdId_Txt.Mode = BindingMode.TwoWay;
            gen2BrdId_Txt.Source = gen2_motor.Gen2_DATA;
            gen2BrdId_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2BrdId_CmbBx, ComboBox.SelectedIndexProperty, gen2BrdId_Txt);

            Binding gen2Micro_Txt = new Binding("MICRO_Step_Index");
            gen2Micro_Txt.Mode = BindingMode.TwoWay;
            gen2Micro_Txt.Source = gen2_motor.Gen2_DATA;
            gen2Micro_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2Micro_CmbBx, ComboBox.SelectedIndexProperty, gen2Micro_Txt);

            Binding gen2Cur_Txt = new Binding("Current_Index");
            gen2Cur_Txt.Mode = BindingMode.TwoWay;
            gen2Cur_Txt.Source = gen2_motor.Gen2_DATA;
            gen2Cur_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2Cur_CmbBx, ComboBox.SelectedIndexProperty, gen2Cur_Txt);

            Binding gen2HRng_Txt = new Binding("HomeRange");
            gen2HRng_Txt.Mode = BindingMode.TwoWay;
            gen2HRng_Txt.Source = gen2_motor.Gen2_DATA;
            gen2HRng_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2HmRng_TxtBx, TextBox.TextProperty, gen2HRng_Txt);

            Binding gen2HPos_Txt = new Binding("HomePos");
            gen2HPos_Txt.Mode = BindingMode.TwoWay;
            gen2HPos_Txt.Source = gen2_motor.Gen2_DATA;
            gen2HPos_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr2HmPos_TxtBx, TextBox.TextProperty, gen2HPos_Txt);
        }

        /// <summary>
        /// Binds the third general-purpose motor's tab to gen3_motor.Gen3_DATA, following the same
        /// property-to-control layout as BindGen1 and BindGen2.
        /// </summary>
        private void BindGen3()
        {
            Binding gen3En_Chk = new Binding("Enabled");
            gen3En_Chk.Mode = BindingMode.TwoWay;
            gen3En_Chk.Source = gen3_motor.Gen3_DATA;
            gen3En_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3En_ChkBx, CheckBox.IsCheckedProperty, gen3En_Chk);

            Binding gen3Rev_Chk = new Binding("Reverse");
            gen3Rev_Chk.Mode = BindingMode.TwoWay;
            gen3Rev_Chk.Source = gen3_motor.Gen3_DATA;
            gen3Rev_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3Rev_ChkBx, CheckBox.IsCheckedProperty, gen3Rev_Chk);

            Binding gen3Hm_Chk = new Binding("Home_Enabled");
            gen3Hm_Chk.Mode = BindingMode.TwoWay;
            gen3Hm_Chk.Source = gen3_motor.Gen3_DATA;
            gen3Hm_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3HmSw_ChkBx, CheckBox.IsCheckedProperty, gen3Hm_Chk);

            Binding gen3Encod_Chk = new Binding("Encoder_Enabled");
            gen3Encod_Chk.Mode = BindingMode.TwoWay;
            gen3Encod_Chk.Source = gen3_motor.Gen3_DATA;
            gen3Encod_Chk.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3Encode_ChkBx, CheckBox.IsCheckedProperty, gen3Encod_Chk);

            Binding gen3SpDiv_Txt = new Binding("SpeedDiv");
            gen3SpDiv_Txt.Mode = BindingMode.TwoWay;
            gen3SpDiv_Txt.Source = gen3_motor.Gen3_DATA;
            gen3SpDiv_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3SpDiv_TxtBx, TextBox.TextProperty, gen3SpDiv_Txt);

            Binding gen3Chn_Txt = new Binding("Channel_Index");
            gen3Chn_Txt.Mode = BindingMode.TwoWay;
            gen3Chn_Txt.Source = gen3_motor.Gen3_DATA;
            gen3Chn_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3Chan_CmbBx, ComboBox.SelectedIndexProperty, gen3Chn_Txt);

            Binding gen3BrdId_Txt = new Binding("BoardID");
            gen3BrdId_Txt.Mode = BindingMode.TwoWay;
            gen3BrdId_Txt.Source = gen3_motor.Gen3_DATA;
            gen3BrdId_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3BrdId_CmbBx, ComboBox.SelectedIndexProperty, gen3BrdId_Txt);

            Binding gen3Micro_Txt = new Binding("MICRO_Step_Index");
            gen3Micro_Txt.Mode = BindingMode.TwoWay;
            gen3Micro_Txt.Source = gen3_motor.Gen3_DATA;
            gen3Micro_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3Micro_CmbBx, ComboBox.SelectedIndexProperty, gen3Micro_Txt);

            Binding gen3Cur_Txt = new Binding("Current_Index");
            gen3Cur_Txt.Mode = BindingMode.TwoWay;
            gen3Cur_Txt.Source = gen3_motor.Gen3_DATA;
            gen3Cur_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3Cur_CmbBx, ComboBox.SelectedIndexProperty, gen3Cur_Txt);

            Binding gen3HRng_Txt = new Binding("HomeRange");
            gen3HRng_Txt.Mode = BindingMode.TwoWay;
            gen3HRng_Txt.Source = gen3_motor.Gen3_DATA;
            gen3HRng_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BindingOperations.SetBinding(genMtr3HmRng_TxtBx, TextBox.TextProperty, gen3HRng_Txt);

            Binding gen3HPos_Txt = new Binding("HomePos");
            gen3HPos_Txt.Mode = BindingMode.TwoWay;
            gen3HPos_Txt.Source = gen3_motor.Gen3_DATA;
            gen3HPos_Txt.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The home-position box is the last Gen3 binding; nothing in this method sends a
            // command to the motor, it only links controls to data.
            BindingOperations.SetBinding(genMtr3HmPos_TxtBx, TextBox.TextProperty, gen3HPos_Txt);
        }

        /// <summary>
        /// Sends an enable command to the motor of the active tab: 0 phase, 1 beam, 2 X, 3 Y, 4 PA,
        /// and 5 to 7 general motors 1 to 3. For any other index, no enable command is sent, but
        /// the read-back calls and the flag reset below still run.
        /// </summary>
        private void enable_CkBx_Checked(object sender, RoutedEventArgs e)
        {
            // When pageloaded is false, the event is ignored, including events raised when a
            // binding changes IsChecked from the data side.
            if (pageloaded)
            {
                // Index 1 is tested before index 0 here, unlike in the other handlers; the result
                // is the same, because the tests are mutually exclusive.
                if (mtrs_TabControl.SelectedIndex == 1)
                {
                    beam_motor.Mtr_Beam_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 0)
                {
                    phase_motor.Mtr_PM_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 2)
                {
                    x_motor.Mtr_X_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 3)
                {
                    y_motor.Mtr_Y_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 4)
                {
                    pa_motor.Mtr_PA_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 5)
                {
                    gen1_motor.Mtr_Gen1_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 6)
                {
                    gen2_motor.Mtr_Gen2_Motor_Enable();
                }
                else if (mtrs_TabControl.SelectedIndex == 7)
                {
                    gen3_motor.Mtr_Gen3_Motor_Enable();
                }
                // All four Mtr_general mapping queries run after every enable, whichever motor was
                // chosen, so the refresh does not depend on the tab.
                Mtr_general.Mtr_Get_Mapping_14();
                Mtr_general.Mtr_Get_Mapping_45();
                Mtr_general.Mtr_Get_Mapping_67();
                Mtr_general.Mtr_Get_Mapping78();
                // Clearing pageloaded makes this handler and the others in this group do nothing
                // on later events; none of these handlers sets it back to true.
                pageloaded = false;
                // The timer starts only after the flag is cleared, so any event raised before the
                // timer's work is ignored.
                delaytimer.Start();
            }
        }

        /// <summary>
        /// Sends a disable command to the motor of the active tab, using the same index-to-motor
        /// map as enable_CkBx_Checked, and is guarded by the same pageloaded flag.
        /// </summary>
        private void enable_CkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            if (pageloaded)
            {
                if (mtrs_TabControl.SelectedIndex == 0)
                {
                    phase_motor.Mtr_PM_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 1)
                {
                    beam_motor.Mtr_Beam_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 2)
                {
                    x_motor.Mtr_X_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 3)
                {
                    y_motor.Mtr_Y_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 4)
                {
                    pa_motor.Mtr_PA_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 5)
                {
                    gen1_motor.Mtr_Gen1_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 6)
                {
                    gen2_motor.Mtr_Gen2_Motor_Disable();
                }
                else if (mtrs_TabControl.SelectedIndex == 7)
                {
                    gen3_motor.Mtr_Gen3_Motor_Disable();
                }
                // The same four mapping queries as the enable path run here, so enabling and
                // disabling leave the mapping data refreshed in the same way.
                Mtr_general.Mtr_Get_Mapping_14();
                Mtr_general.Mtr_Get_Mapping_45();
                Mtr_general.Mtr_Get_Mapping_67();
                Mtr_general.Mtr_Get_Mapping78();
                // As in the enable handler, the flag is cleared and the timer is started in that
                // order after the refresh.
                pageloaded = false;
                delaytimer.Start();
            }
        }

        /// <summary>
        /// Sets the selected tab's motor direction to CCW when its reverse box is checked, using
        /// the same index-to-motor map; an unknown index sends no direction command.
        /// </summary>
        private void reverse_CkBx_Checked(object sender, RoutedEventArgs e)
        {
            if (pageloaded)
            {
                if (mtrs_TabControl.SelectedIndex == 0)
                {
                    phase_motor.Mtr_Set_Phase_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 1)
                {
                    beam_motor.Mtr_Set_Beam_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 2)
                {
                    x_motor.Mtr_Set_X_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 3)
                {
                    y_motor.Mtr_Set_Y_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 4)
                {
                    pa_motor.Mtr_Set_PA_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 5)
                {
                    gen1_motor.Mtr_Set_Gen1_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 6)
                {
                    gen2_motor.Mtr_Set_Gen2_Dir_CCW();
                }
                else if (mtrs_TabControl.SelectedIndex == 7)
                {
                    gen3_motor.Mtr_Set_Gen3_Dir_CCW();
                }
                // After a direction change, the four speed-division-and-direction queries run
                // instead of the mapping queries used by the enable and disable handlers, again
                // regardless of which motor was changed.
                Mtr_general.Mtr_Get14_SpeedDiv_nDir();
                Mtr_general.Mtr_Get45_SpeedDiv_nDir();
                Mtr_general.Mtr_Get67_SpeedDiv_nDir();
                Mtr_general.Mtr_Get78_SpeedDiv_nDir();
                // Clearing pageloaded here also blocks the enable and disable handlers until
                // something sets it to true again.
                pageloaded = false;
                delaytimer.Start();
            }
        }

    }
}
