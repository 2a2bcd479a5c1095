/*
 * Connects the motor calibration page's controls to per-axis motor settings objects, and sends a
 * zero-valued command to whichever motor the selector combo box names. Each Bind method builds
 * eleven two-way bindings whose paths name the same properties. It points them all at one axis's
 * data object, then attaches them to that axis's check boxes, text boxes and combo boxes. A
 * twelfth binding ties the axis's shutter check box to a lock flag on the shared
 * Mtr_general.General_Data object, so the lock flags for all four axes live in one place. The Bind
 * methods read the motor fields and the named controls, so both must already exist when they are
 * called.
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

        #region Beam
        /// <summary>
        /// Chooses the target motor from SelectMotorComboBox.SelectedIndex and sends it the text of
        /// MovValue. Index -1 (nothing selected) or any index above 7 matches no branch, so the
        /// click does nothing. Reordering the combo box items changes which motor receives the
        /// command.
        /// </summary>
        private void stp_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Never changes, so every branch sends the string "0".
            ushort MovValue = 0;

            // Indices 0 to 4 call a clockwise move method on the phase, beam, X, Y and PA motors,
            // in that order. For example, with index 2 selected, x_motor.Mtr_Move_X_Motor_CW
            // receives "0".
            if (SelectMotorComboBox.SelectedIndex == 0)
            {
                phase_motor.Mtr_Move_PM_Motor_CW(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 1)
            {
                beam_motor.Mtr_Move_Beam_Motor_CW(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 2)
            {
                x_motor.Mtr_Move_X_Motor_CW(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 3)
            {
                y_motor.Mtr_Move_Y_Motor_CW(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 4)
            {
                pa_motor.Mtr_Move_PA_Motor_CW(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 5)
            {
                // Indices 5 to 7 call a different method family, Set_..._Pos_to_Index on the three
                // stepper gen motors, rather than a clockwise move, but still pass "0".
                gen1_motor.Mtr_Set_Stepper_Gen1_Pos_to_Index(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 6)
            {
                gen2_motor.Mtr_Set_Stepper_Gen2_Pos_to_Index(MovValue.ToString());
            }

            else if (SelectMotorComboBox.SelectedIndex == 7)
            {
                gen3_motor.Mtr_Set_Stepper_Gen3_Pos_to_Index(MovValue.ToString());
            }

        }
        /// <summary>
        /// Wires the beam separation axis. All eleven axis bindings share
        /// beam_motor.Beam_Sep_Data.Beam_Sep_Motor as their source, and the shutter check box goes
        /// to BeamShutterLock on the general data. Each Binding object is created here and consumed
        /// once by SetBinding below.
        /// </summary>
        private void BindBeam()
        {

            // Each path string is resolved by reflection when the binding activates. A name that
            // does not match a public property on the source gives no exception, only a runtime
            // binding error, and the control then shows its default value.
            var enableBinding = new Binding();
            enableBinding.Mode = BindingMode.TwoWay;
            enableBinding.Path = new PropertyPath("Enabled");
            // PropertyChanged pushes every change to the source at once. For text boxes this means
            // every keystroke rather than the LostFocus default. If a bound source property is
            // numeric, text that fails conversion leaves the source unchanged and marks the box
            // invalid.
            enableBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var RevBinding = new Binding();
            RevBinding.Mode = BindingMode.TwoWay;
            RevBinding.Path = new PropertyPath("Reverse");
            RevBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeBinding = new Binding();
            HomeBinding.Mode = BindingMode.TwoWay;
            HomeBinding.Path = new PropertyPath("Home_Enabled");
            HomeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var EncoderBinding = new Binding();
            EncoderBinding.Mode = BindingMode.TwoWay;
            EncoderBinding.Path = new PropertyPath("Encoder_Enabled");
            EncoderBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var SpeedBinding = new Binding();
            SpeedBinding.Mode = BindingMode.TwoWay;
            SpeedBinding.Path = new PropertyPath("SpeedDiv");
            SpeedBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var ChanBinding = new Binding();
            ChanBinding.Mode = BindingMode.TwoWay;
            ChanBinding.Path = new PropertyPath("Channel_Index");
            ChanBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var BoardBinding = new Binding();
            BoardBinding.Mode = BindingMode.TwoWay;
            BoardBinding.Path = new PropertyPath("BoardID");
            BoardBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var MicroBinding = new Binding();
            MicroBinding.Mode = BindingMode.TwoWay;
            MicroBinding.Path = new PropertyPath("MICRO_Step_Index");
            MicroBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var CurrentBinding = new Binding();
            CurrentBinding.Mode = BindingMode.TwoWay;
            CurrentBinding.Path = new PropertyPath("Current_Index");
            CurrentBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeRangeBinding = new Binding();
            HomeRangeBinding.Mode = BindingMode.TwoWay;
            HomeRangeBinding.Path = new PropertyPath("HomeRange");
            HomeRangeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            var HomePosBinding = new Binding();
            HomePosBinding.Mode = BindingMode.TwoWay;
            HomePosBinding.Path = new PropertyPath("HomePos");
            HomePosBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // The string constructor sets Path directly. Source is the general data object rather
            // than the axis object, so this flag is shared state that other code reading
            // General_Data sees.
            var Beam_Lock_Binding = new Binding("BeamShutterLock");
            Beam_Lock_Binding.Source = Mtr_general.General_Data;
            Beam_Lock_Binding.Mode = BindingMode.TwoWay;
            Beam_Lock_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Bind to Data
            enableBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            RevBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            HomeBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            EncoderBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            SpeedBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            ChanBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            BoardBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            MicroBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            CurrentBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            HomeRangeBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;
            HomePosBinding.Source = beam_motor.Beam_Sep_Data.Beam_Sep_Motor;


            // Bind to Control
            bsEnable_ChkBx.SetBinding(CheckBox.IsCheckedProperty, enableBinding);
            bsRev_ChkBx.SetBinding(CheckBox.IsCheckedProperty, RevBinding);
            bsHome_ChkBx.SetBinding(CheckBox.IsCheckedProperty, HomeBinding);
            bsEncoder_ChkBx.SetBinding(CheckBox.IsCheckedProperty, EncoderBinding);
            bsSpeed_TxtBx.SetBinding(TextBox.TextProperty, SpeedBinding);
            // SelectedIndex is zero-based, and -1 means no selection. A source value of 3, for
            // example, highlights the fourth item, and picking the first item writes 0 back to
            // Channel_Index.
            bsChan_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, ChanBinding);
            bsBoard_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, BoardBinding);
            bsMicro_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, MicroBinding);
            bsCurrent_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, CurrentBinding);
            // HomePos and HomeRange go to text boxes, so each keystroke attempts a conversion into
            // the source property as described above.
            bsHomePos_TxtBx.SetBinding(TextBox.TextProperty, HomePosBinding);
            bsHomeRange_TxtBx.SetBinding(TextBox.TextProperty, HomeRangeBinding);
            // The shutter lock check box is the only control in this method whose source is not
            // the beam motor data.
            bsShutter_ChkBx.SetBinding(CheckBox.IsCheckedProperty, Beam_Lock_Binding);

        }

        #endregion

        #region Phase
        /// <summary>
        /// Same wiring as BindBeam, but the axis source is
        /// phase_motor.PHASE_DATA.Phase_Match_Motor, the controls carry the pm prefix, and the
        /// shutter flag is PMShutterLock. Any change to the property set should be repeated in all
        /// four Bind methods.
        /// </summary>
        private void BindPM()
        {

            // These paths match the beam axis paths, so the phase match data object must expose
            // the same property names.
            var enableBinding = new Binding();
            enableBinding.Mode = BindingMode.TwoWay;
            enableBinding.Path = new PropertyPath("Enabled");
            enableBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var RevBinding = new Binding();
            RevBinding.Mode = BindingMode.TwoWay;
            RevBinding.Path = new PropertyPath("Reverse");
            RevBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeBinding = new Binding();
            HomeBinding.Mode = BindingMode.TwoWay;
            HomeBinding.Path = new PropertyPath("Home_Enabled");
            HomeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var EncoderBinding = new Binding();
            EncoderBinding.Mode = BindingMode.TwoWay;
            EncoderBinding.Path = new PropertyPath("Encoder_Enabled");
            EncoderBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var SpeedBinding = new Binding();
            SpeedBinding.Mode = BindingMode.TwoWay;
            SpeedBinding.Path = new PropertyPath("SpeedDiv");
            SpeedBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var ChanBinding = new Binding();
            ChanBinding.Mode = BindingMode.TwoWay;
            ChanBinding.Path = new PropertyPath("Channel_Index");
            ChanBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var BoardBinding = new Binding();
            BoardBinding.Mode = BindingMode.TwoWay;
            BoardBinding.Path = new PropertyPath("BoardID");
            BoardBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var MicroBinding = new Binding();
            MicroBinding.Mode = BindingMode.TwoWay;
            MicroBinding.Path = new PropertyPath("MICRO_Step_Index");
            MicroBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var CurrentBinding = new Binding();
            CurrentBinding.Mode = BindingMode.TwoWay;
            CurrentBinding.Path = new PropertyPath("Current_Index");
            CurrentBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeRangeBinding = new Binding();
            HomeRangeBinding.Mode = BindingMode.TwoWay;
            HomeRangeBinding.Path = new PropertyPath("HomeRange");
            HomeRangeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            var HomePosBinding = new Binding();
            HomePosBinding.Mode = BindingMode.TwoWay;
            HomePosBinding.Path = new PropertyPath("HomePos");
            HomePosBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Shares the General_Data source with the other axes' lock bindings but targets its
            // own PMShutterLock property.
            var PM_Lock_Binding = new Binding("PMShutterLock");
            PM_Lock_Binding.Source = Mtr_general.General_Data;
            PM_Lock_Binding.Mode = BindingMode.TwoWay;
            PM_Lock_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Bind to Data
            enableBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            RevBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            HomeBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            EncoderBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            SpeedBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            ChanBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            BoardBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            MicroBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            CurrentBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            HomeRangeBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;
            HomePosBinding.Source = phase_motor.PHASE_DATA.Phase_Match_Motor;


            // Bind to Control
            pmEnable_ChkBx.SetBinding(CheckBox.IsCheckedProperty, enableBinding);
            pmRev_ChkBx.SetBinding(CheckBox.IsCheckedProperty, RevBinding);
            pmHome_ChkBx.SetBinding(CheckBox.IsCheckedProperty, HomeBinding);
            pmEncoder_ChkBx.SetBinding(CheckBox.IsCheckedProperty, EncoderBinding);
            pmSpeed_TxtBx.SetBinding(TextBox.TextProperty, SpeedBinding);
            pmChan_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, ChanBinding);
            pmBoard_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, BoardBinding);
            pmMicro_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, MicroBinding);
            pmCurrent_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, CurrentBinding);
            pmHomePos_TxtBx.SetBinding(TextBox.TextProperty, HomePosBinding);
            pmHomeRange_TxtBx.SetBinding(TextBox.TextProperty, HomeRangeBinding);
            // Only this binding reads from General_Data; the other eleven bindings in this method
            // use the phase match data.
            pmShutter_ChkBx.SetBinding(CheckBox.IsCheckedProperty, PM_Lock_Binding);

        }

        #endregion

        #region X
        /// <summary>
        /// Wires the X axis. Unlike the beam and phase axes, the source is x_motor.X_DATA itself
        /// rather than a nested member of it, so X_DATA must directly expose the eleven property
        /// names.
        /// </summary>
        private void BindX()
        {

            // The path strings are identical to the other axes, and each Binding instance is fresh
            // because one in use cannot be re-pointed at another source.
            var enableBinding = new Binding();
            enableBinding.Mode = BindingMode.TwoWay;
            enableBinding.Path = new PropertyPath("Enabled");
            enableBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var RevBinding = new Binding();
            RevBinding.Mode = BindingMode.TwoWay;
            RevBinding.Path = new PropertyPath("Reverse");
            RevBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeBinding = new Binding();
            HomeBinding.Mode = BindingMode.TwoWay;
            HomeBinding.Path = new PropertyPath("Home_Enabled");
            HomeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var EncoderBinding = new Binding();
            EncoderBinding.Mode = BindingMode.TwoWay;
            EncoderBinding.Path = new PropertyPath("Encoder_Enabled");
            EncoderBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var SpeedBinding = new Binding();
            SpeedBinding.Mode = BindingMode.TwoWay;
            SpeedBinding.Path = new PropertyPath("SpeedDiv");
            SpeedBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var ChanBinding = new Binding();
            ChanBinding.Mode = BindingMode.TwoWay;
            ChanBinding.Path = new PropertyPath("Channel_Index");
            ChanBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var BoardBinding = new Binding();
            BoardBinding.Mode = BindingMode.TwoWay;
            BoardBinding.Path = new PropertyPath("BoardID");
            BoardBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var MicroBinding = new Binding();
            MicroBinding.Mode = BindingMode.TwoWay;
            MicroBinding.Path = new PropertyPath("MICRO_Step_Index");
            MicroBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var CurrentBinding = new Binding();
            CurrentBinding.Mode = BindingMode.TwoWay;
            CurrentBinding.Path = new PropertyPath("Current_Index");
            CurrentBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeRangeBinding = new Binding();
            HomeRangeBinding.Mode = BindingMode.TwoWay;
            HomeRangeBinding.Path = new PropertyPath("HomeRange");
            HomeRangeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            var HomePosBinding = new Binding();
            HomePosBinding.Mode = BindingMode.TwoWay;
            HomePosBinding.Path = new PropertyPath("HomePos");
            HomePosBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // XShutterLock on the shared general data backs the X shutter check box.
            var X_Lock_Binding = new Binding("XShutterLock");
            X_Lock_Binding.Source = Mtr_general.General_Data;
            X_Lock_Binding.Mode = BindingMode.TwoWay;
            X_Lock_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Bind to Data
            enableBinding.Source = x_motor.X_DATA;
            RevBinding.Source = x_motor.X_DATA;
            HomeBinding.Source = x_motor.X_DATA;
            EncoderBinding.Source = x_motor.X_DATA;
            SpeedBinding.Source = x_motor.X_DATA;
            ChanBinding.Source = x_motor.X_DATA;
            BoardBinding.Source = x_motor.X_DATA;
            MicroBinding.Source = x_motor.X_DATA;
            CurrentBinding.Source = x_motor.X_DATA;
            HomeRangeBinding.Source = x_motor.X_DATA;
            HomePosBinding.Source = x_motor.X_DATA;


            // Bind to Control
            xEnable_ChkBx.SetBinding(CheckBox.IsCheckedProperty, enableBinding);
            xRev_ChkBx.SetBinding(CheckBox.IsCheckedProperty, RevBinding);
            xHome_ChkBx.SetBinding(CheckBox.IsCheckedProperty, HomeBinding);
            xEncoder_ChkBx.SetBinding(CheckBox.IsCheckedProperty, EncoderBinding);
            // Typing in the speed box writes SpeedDiv on every keystroke because of the
            // PropertyChanged trigger set above.
            xSpeed_TxtBx.SetBinding(TextBox.TextProperty, SpeedBinding);
            xChan_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, ChanBinding);
            xBoard_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, BoardBinding);
            xMicro_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, MicroBinding);
            xCurrent_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, CurrentBinding);
            xHomePos_TxtBx.SetBinding(TextBox.TextProperty, HomePosBinding);
            xHomeRange_TxtBx.SetBinding(TextBox.TextProperty, HomeRangeBinding);
            // The shutter lock check box again takes its value from General_Data rather than from
            // the axis data.
            xShutter_ChkBx.SetBinding(CheckBox.IsCheckedProperty, X_Lock_Binding);

        }

        #endregion

        #region Y
        /// <summary>
        /// Wires the Y axis the same way as BindX, using y_motor.Y_DATA directly as the source and
        /// YShutterLock for the shutter check box.
        /// </summary>
        private void BindY()
        {

            // Same eleven property paths, so Y_DATA must expose the same names as X_DATA.
            var enableBinding = new Binding();
            enableBinding.Mode = BindingMode.TwoWay;
            enableBinding.Path = new PropertyPath("Enabled");
            enableBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var RevBinding = new Binding();
            RevBinding.Mode = BindingMode.TwoWay;
            RevBinding.Path = new PropertyPath("Reverse");
            RevBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeBinding = new Binding();
            HomeBinding.Mode = BindingMode.TwoWay;
            HomeBinding.Path = new PropertyPath("Home_Enabled");
            HomeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var EncoderBinding = new Binding();
            EncoderBinding.Mode = BindingMode.TwoWay;
            EncoderBinding.Path = new PropertyPath("Encoder_Enabled");
            EncoderBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var SpeedBinding = new Binding();
            SpeedBinding.Mode = BindingMode.TwoWay;
            SpeedBinding.Path = new PropertyPath("SpeedDiv");
            SpeedBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var ChanBinding = new Binding();
            ChanBinding.Mode = BindingMode.TwoWay;
            ChanBinding.Path = new PropertyPath("Channel_Index");
            ChanBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var BoardBinding = new Binding();
            BoardBinding.Mode = BindingMode.TwoWay;
            BoardBinding.Path = new PropertyPath("BoardID");
            BoardBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var MicroBinding = new Binding();
            MicroBinding.Mode = BindingMode.TwoWay;
            MicroBinding.Path = new PropertyPath("MICRO_Step_Index");
            MicroBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var CurrentBinding = new Binding();
            CurrentBinding.Mode = BindingMode.TwoWay;
            CurrentBinding.Path = new PropertyPath("Current_Index");
            CurrentBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            var HomeRangeBinding = new Binding();
            HomeRangeBinding.Mode = BindingMode.TwoWay;
            HomeRangeBinding.Path = new PropertyPath("HomeRange");
            HomeRangeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;


            var HomePosBinding = new Binding();
            HomePosBinding.Mode = BindingMode.TwoWay;
            HomePosBinding.Path = new PropertyPath("HomePos");
            HomePosBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Fourth of the per-axis lock flags held on General_Data.
            var Y_Lock_Binding = new Binding("YShutterLock");
            Y_Lock_Binding.Source = Mtr_general.General_Data;
            Y_Lock_Binding.Mode = BindingMode.TwoWay;
            Y_Lock_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            // Bind to Data
            enableBinding.Source = y_motor.Y_DATA;
            RevBinding.Source = y_motor.Y_DATA;
            HomeBinding.Source = y_motor.Y_DATA;
            EncoderBinding.Source = y_motor.Y_DATA;
            SpeedBinding.Source = y_motor.Y_DATA;
            ChanBinding.Source = y_motor.Y_DATA;
            BoardBinding.Source = y_motor.Y_DATA;
            MicroBinding.Source = y_motor.Y_DATA;
            CurrentBinding.Source = y_motor.Y_DATA;
            HomeRangeBinding.Source = y_motor.Y_DATA;
            HomePosBinding.Source = y_motor.Y_DATA;


            // Bind to Control
            yEnable_ChkBx.SetBinding(CheckBox.IsCheckedProperty, enableBinding);
            yRev_ChkBx.SetBinding(CheckBox.IsCheckedProperty, RevBinding);
            yHome_ChkBx.SetBinding(CheckBox.IsCheckedProperty, HomeBinding);
            yEncoder_ChkBx.SetBinding(CheckBox.IsCheckedProperty, EncoderBinding);
            ySpeed_TxtBx.SetBinding(TextBox.TextProperty, SpeedBinding);
            yChan_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, ChanBinding);
            yBoard_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, BoardBinding);
            yMicro_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, MicroBinding);
            yCurrent_CmbBx.SetBinding(ComboBox.SelectedIndexProperty, CurrentBinding);
            yHomePos_TxtBx.SetBinding(TextBox.TextProperty, HomePosBinding);
            yHomeRange_TxtBx.SetBinding(TextBox.TextProperty, HomeRangeBinding);
            // Finishes the Y wiring by tying the shutter check box to the shared lock flag.
            yShutter_ChkBx.SetBinding(CheckBox.IsCheckedProperty, Y_Lock_Binding);

        }

        #endregion
    }
}
