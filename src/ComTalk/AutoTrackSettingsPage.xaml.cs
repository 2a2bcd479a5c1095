/*
 * Runs a WPF settings page for harmonic (SHG) auto-tracking and for jogging the phase-match motor,
 * using the shared control objects taken from CMD_CTRL. On load it binds the page's controls
 * one-way to SHGAutoData and to the system power-switch flag. Edits go back only through the
 * tracking control's Set methods, and any failure is written into the control as "ERROR". Two
 * DispatcherTimers poll hardware state: caliCheckTimer shows calibration info after each load
 * until calibration has been confirmed on three ticks, and movement_timer is started by every
 * motor command and locks the motor buttons until the motor stops. The crystal table can be saved
 * to CSV by way of the clipboard or loaded from a file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Input;
using Wf = System.Windows.Forms;
using LaserGUI817.ControlClasses;
using LaserGUI817.Converters;
using static LaserGUI817.ControlClasses._Controller;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for AutoTrackSettingsPage.xaml
    /// </summary>
    public partial class AutoTrackSettingsPage : Page
    {
        // Get instances of Tracking control and Phase motor fcns
        SHGAutoTrackingControl shgTrackControl = CMD_CTRL.AutoTracking_Control;
        /// <summary>
        /// Both fields are read from CMD_CTRL when the page is constructed, so this page works on
        /// the same tracking and motor objects as the rest of the program.
        /// </summary>
        PhaseMatchMotorFunctions phase_motor = CMD_CTRL.PhaseMotorFunctions;
        // Initialize visibility enums
        Visibility show;
        /// <summary>
        /// show is never assigned, so it keeps the enum default, Visibility.Visible. Each
        /// visibility toggle in this page flips between that value and Collapsed.
        /// </summary>
        Visibility hide = Visibility.Collapsed;
        

        /// <summary>
        /// caliCheckTimer fires every 1 s and movement_timer every 2 s. Neither timer runs until
        /// page_Loaded or a motor button starts it.
        /// </summary>
        DispatcherTimer caliCheckTimer;
        DispatcherTimer movement_timer;
        /// <summary>
        /// wait counts ticks on which calibration was confirmed, and manualwait2 counts movement
        /// polls. Each is reset to 0 when its timer stops itself.
        /// </summary>
        int wait;
        int manualwait2;

        public AutoTrackSettingsPage()
        {
            InitializeComponent();
            // A focusable page lets the KeyDown handlers and grpBx_Grid_MouseDown pull focus out
            // of a TextBox by focusing the page.
            this.page.Focusable = true;

            // Set up Tick event handler for timer
            this.caliCheckTimer = new DispatcherTimer();
            this.caliCheckTimer.Interval = new TimeSpan(0, 0, 1);
            this.caliCheckTimer.Tick += new EventHandler(this.caliCheckTimer_Tick);
            // Set up Tick event handler for timer 2
            this.movement_timer = new DispatcherTimer();
            this.movement_timer.Interval = new TimeSpan(0, 0, 2);
            this.movement_timer.Tick += new EventHandler(this.movement_timer_Tick);
        }

        // Checks status of motor movement
        private void movement_timer_Tick(object sender, EventArgs e)
        {
            // Every poll disables the three motor buttons and shows the movement label, then asks
            // for fresh movement status and the stepper index.
            this.PM_movemotor_CCW.IsEnabled = false;
            this.PM_movemotor_CW.IsEnabled = false;
            this.PM_HomeTest.IsEnabled = false;
            this.movement_Lbl.Visibility = this.show;
            CMD_CTRL.MtrFunctions.Mtr_Get_MovementStatus();
            this.phase_motor.Mtr_Get_Stepper_Index_PM();
            // At a 2 s interval the first three polls (about 6 s) always keep the buttons locked.
            // The Movement flag is only tested from the fourth poll on, and the timer stops on the
            // first poll after that which finds the motor idle.
            manualwait2++;
            if (manualwait2 > 3)
            {
                if (!this.phase_motor.PHASE_DATA.Phase_Match_Motor.Movement)
                {
                    this.PM_movemotor_CCW.IsEnabled = true;
                    this.PM_movemotor_CW.IsEnabled = true;
                    this.PM_HomeTest.IsEnabled = true;
                    this.movement_Lbl.Visibility = this.hide;
                    manualwait2 = 0;
                    this.movement_timer.Stop();
                }

            }
        }

        /// <summary>
        /// Runs on every load, so the calibration timer and all bindings are set up again each time
        /// the page is shown.
        /// </summary>
        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // Start Timer when page gets called
            this.caliCheckTimer.Start();
            // Enable the shg tracking controls
            this.shgTrackControl.EnableControls();
            // Call bind method
            this.BindData();
            
            this.RangeComboBox.ItemsSource = this.shgTrackControl.SHGAutoData.RangeList;
            this.crystal_DataGrid.ItemsSource = this.shgTrackControl.SHGAutoData.Crystals;
        }

        /// <summary>
        /// The info grid stays visible as long as calibration is incomplete. wait only grows when
        /// both MotorCalibrated and AllHomeBCalibrated are true. If only the motor is calibrated,
        /// the home-B error label toggles every second, so it blinks. If the motor is not
        /// calibrated, the timer keeps ticking with nothing changing.
        /// </summary>
        private void caliCheckTimer_Tick(object sender, EventArgs e)
        {
            // Show the calibration info
            this.caliInfo_Grid.Visibility = this.show;

            // if it is calibrated
            if (this.shgTrackControl.SHGAutoData.MotorCalibrated)
            {
                // Only do this check if the system is calibrated
                if (this.shgTrackControl.SHGAutoData.AllHomeBCalibrated)
                {
                    // if its calibrated start count to 3 sec and hide label
                    wait++;
                }
                else // make the homeBErr visibility flash
                {
                    this.homeBErr_Lbl.Visibility = (this.homeBErr_Lbl.Visibility == hide) ? show : hide;
                }
            }
            // start hiding the calibration message
            if (wait > 2)
            {
                // wait > 2 is reached on the third confirmed tick, about 3 s. Resetting wait makes
                // the next page load count from zero again.
                this.caliInfo_Grid.Visibility = this.hide;
                wait = 0;
                caliCheckTimer.Stop();
            }
        }



        /// <summary>
        /// Every binding built here except the power-switch pair is set to OneWay, so typing into
        /// these boxes never writes back to SHGAutoData. Values reach the hardware only through the
        /// KeyDown, SelectionChanged and button handlers below.
        /// </summary>
        private void BindData()
        {
            #region Bind the IsEnabled properties of texboxes for power on

            // Bind the enable properties of the textbox to the systems SW ON
            Binding pwr_sw_Bind = new Binding("PWR_SW_ON");
            // While PWR_SW_ON is true, the current index, offset, range selector and phase-motor
            // grid are enabled.
            pwr_sw_Bind.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            this.CurrentIndex.SetBinding(Control.IsEnabledProperty, pwr_sw_Bind);
            this.IndexOffset.SetBinding(Control.IsEnabledProperty, pwr_sw_Bind);
            this.RangeComboBox.SetBinding(Control.IsEnabledProperty, pwr_sw_Bind);
            this.pmControl_Grid.SetBinding(Control.IsEnabledProperty, pwr_sw_Bind);
            #endregion

            Binding Inverse_pwr_sw_Bind = new Binding("PWR_SW_ON");
            Inverse_pwr_sw_Bind.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            // InverseBoolConverter flips the same flag, so the home index fields and SaveSettings
            // can only be used while the power switch is off.
            Inverse_pwr_sw_Bind.Converter = new InverseBoolConverter();
            this.HomeIndexOffset.SetBinding(Control.IsEnabledProperty, Inverse_pwr_sw_Bind);
            this.HomeIndexPosition.SetBinding(Control.IsEnabledProperty, Inverse_pwr_sw_Bind);
            this.SaveSettings.SetBinding(Control.IsEnabledProperty, Inverse_pwr_sw_Bind);

            // Bind the caliInfo label content to shgTrackControlInfo
            Binding lbl_content_bind = new Binding("CalibrationInfo");
            lbl_content_bind.Source = this.shgTrackControl.SHGAutoData;
            this.caliInfo_Lbl.SetBinding(ContentProperty, lbl_content_bind);
            #region Bind the current_range, idx, idx_offset
            Binding range_bind = new Binding();
            range_bind.Source = this.shgTrackControl.SHGAutoData;
            range_bind.Path = new PropertyPath("CurrentRange");
            range_bind.Mode = BindingMode.OneWay;
            // A CurrentRange update moves SelectedIndex, which raises
            // RangeComboBox_SelectionChanged and sends the same range back through
            // Set_Current_Range.
            this.RangeComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedIndexProperty, range_bind);

            Binding idx_bind = new Binding();
            idx_bind.Source = this.shgTrackControl.SHGAutoData;
            idx_bind.Path = new PropertyPath("Current_Index");
            idx_bind.Mode = BindingMode.OneWay;
            this.CurrentIndex.SetBinding(TextBox.TextProperty, idx_bind);

            Binding idx_offset_bind = new Binding();
            idx_offset_bind.Source = this.shgTrackControl.SHGAutoData;
            idx_offset_bind.Path = new PropertyPath("Current_Offset");
            idx_offset_bind.Mode = BindingMode.OneWay;
            this.IndexOffset.SetBinding(TextBox.TextProperty, idx_offset_bind);

            Binding idx_total_bind = new Binding();
            idx_total_bind.Source = this.shgTrackControl.SHGAutoData;
            idx_total_bind.Path = new PropertyPath("Current_Total_Index");
            idx_total_bind.Mode = BindingMode.OneWay;
            this.TotalIndex.SetBinding(TextBox.TextProperty, idx_total_bind);
            #endregion

            #region Bind the Home Index Data
            Binding home_pos_bind = new Binding();
            home_pos_bind.Source = this.shgTrackControl.SHGAutoData;
            home_pos_bind.Path = new PropertyPath("HomePosition");
            home_pos_bind.Mode = BindingMode.OneWay;
            this.HomeIndexPosition.SetBinding(TextBox.TextProperty, home_pos_bind);

            Binding home_offset_bind = new Binding();
            home_offset_bind.Source = this.shgTrackControl.SHGAutoData;
            home_offset_bind.Path = new PropertyPath("HomeOffset");
            home_offset_bind.Mode = BindingMode.OneWay;
            this.HomeIndexOffset.SetBinding(TextBox.TextProperty, home_offset_bind);

            Binding home_total_bind = new Binding();
            home_total_bind.Source = this.shgTrackControl.SHGAutoData;
            home_total_bind.Path = new PropertyPath("Home_Total_Index");
            home_total_bind.Mode = BindingMode.OneWay;
            this.TotalHomeIndex.SetBinding(TextBox.TextProperty, home_total_bind);
            #endregion

            #region Bind the Calculated wavelength
            Binding calc_wavelength = new Binding();
            calc_wavelength.Source = this.shgTrackControl.SHGAutoData;
            calc_wavelength.Path = new PropertyPath("Current_Wavelength");
            calc_wavelength.Mode = BindingMode.OneWay;
            this.calcHarmWL_Lbl.SetBinding(ContentProperty, calc_wavelength);
            #endregion

            // Bind the page to lock controls
            Binding lock_data = new Binding();
            lock_data.Source = this.shgTrackControl.SHGAutoData;
            lock_data.Path = new PropertyPath("Lock_Controls");
            lock_data.Mode = BindingMode.OneWay;
            // When Lock_Controls is true the whole page is disabled. The next binding shows
            // harmonicTuning_Lbl at the same time, because BooleanToVisibilityConverter maps true
            // to Visible and false to Collapsed.
            lock_data.Converter = new InverseBoolConverter();
            this.page.SetBinding(Control.IsEnabledProperty, lock_data);

            Binding lock_data2 = new Binding();
            lock_data2.Source = this.shgTrackControl.SHGAutoData;
            lock_data2.Path = new PropertyPath("Lock_Controls");
            lock_data2.Mode = BindingMode.OneWay;
            lock_data2.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            this.harmonicTuning_Lbl.SetBinding(Control.VisibilityProperty, lock_data2);
        }

        #region Text box Key Press methods
        /// <summary>
        /// Only Enter submits the entry. When Set_Current_Index returns false, SetCurrentValue
        /// writes "ERROR" without replacing the one-way binding, whereas assigning Text directly
        /// would remove it. Focusing the page then takes the caret out of the box.
        /// </summary>
        private void CurrentIndex_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!this.shgTrackControl.Set_Current_Index(this.CurrentIndex.Text))
                {
                    this.CurrentIndex.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }
                this.page.Focus();
            }
        }

        /// <summary>
        /// Same submit pattern as CurrentIndex_KeyDown, applied to the current offset.
        /// </summary>
        private void IndexOffset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!this.shgTrackControl.Set_Current_Offset(this.IndexOffset.Text))
                {
                    this.IndexOffset.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }
                this.page.Focus();
            }
        }

        /// <summary>
        /// Same submit pattern for the home position. Its box is only enabled while the power
        /// switch is off.
        /// </summary>
        private void HomeIndexPosition_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!this.shgTrackControl.Set_Home_Position(this.HomeIndexPosition.Text))
                {
                    this.HomeIndexPosition.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }
                this.page.Focus();
            }
        }

        /// <summary>
        /// Same submit pattern for the home offset, which is also editable only with power off.
        /// </summary>
        private void HomeIndexOffset_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (!this.shgTrackControl.Set_Home_Offset(this.HomeIndexOffset.Text))
                {
                    this.HomeIndexOffset.SetCurrentValue(TextBox.TextProperty, "ERROR");
                }
                this.page.Focus();
            }
        }
        #endregion
        #region Combo Box Select changed
        private void RangeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and the unchecked cast turns that into
            // 65535. Setting SelectedIndex to -1 after a failed call raises this handler again
            // with that value.
            ushort range = (ushort)RangeComboBox.SelectedIndex;
            if (!this.shgTrackControl.Set_Current_Range(range))
            {
                this.RangeComboBox.SelectedIndex = -1;
            }
        }

        #endregion
        private void SaveSettings_Click(object sender, RoutedEventArgs e)
        {
            // Sends the six editable fields of every crystal row, using the row position as the
            // crystal number. A failed set overwrites only that field of that row with "ERROR".
            // The remaining fields and rows are still sent, with no early exit.
            for (int count = 0; count < this.shgTrackControl.SHGAutoData.Crystals.Count; count++)
            {
                // Set Min, Mid, Max, Home A, Home B, and scale
                if(!this.shgTrackControl.SetMinWavelength(this.shgTrackControl.SHGAutoData.Crystals[count].MinWavelength, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].MinWavelength = "ERROR";
                }
                if (!this.shgTrackControl.SetMidWavelength(this.shgTrackControl.SHGAutoData.Crystals[count].MidWavelength, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].MidWavelength = "ERROR";
                }
                if (!this.shgTrackControl.SetMaxWavelength(this.shgTrackControl.SHGAutoData.Crystals[count].MaxWavelength, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].MaxWavelength = "ERROR";
                }
                if (!this.shgTrackControl.SetHomeAWavelength(this.shgTrackControl.SHGAutoData.Crystals[count].HomeAWavelength, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].HomeAWavelength = "ERROR";
                }
                if (!this.shgTrackControl.SetHomeBWavelength(this.shgTrackControl.SHGAutoData.Crystals[count].HomeBWavelength, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].HomeBWavelength = "ERROR";
                }
                if(!this.shgTrackControl.SetScale(this.shgTrackControl.SHGAutoData.Crystals[count].Scale, (ushort)count))
                {
                    this.shgTrackControl.SHGAutoData.Crystals[count].Scale = "ERROR";
                }
            }
        }

        /// <summary>
        /// Exports the crystal table by way of the system clipboard. All cells are selected and
        /// copied with headers, the text is read back in comma-separated format and passed to
        /// Com_Utility.SaveCSV. The grid is then unselected and the clipboard cleared, which also
        /// discards anything the user had copied before. SelectionMode is left as Extended
        /// afterwards.
        /// </summary>
        private void SaveToFile_Btn_Click(object sender, RoutedEventArgs e)
        {
            Wf.SaveFileDialog saveToFileDialog = new Wf.SaveFileDialog();
            saveToFileDialog.DefaultExt = "*.crys.csv";
            saveToFileDialog.Filter = "Harmonic Crystal File(*.crys.csv)|*.crys.csv";
            saveToFileDialog.RestoreDirectory = false;


            // The save only happens when the dialog returns OK with a non-empty file name.
            if (saveToFileDialog.ShowDialog() == Wf.DialogResult.OK && saveToFileDialog.FileName.Length > 0)
            {
                // Select all cells on dataGrid
                this.crystal_DataGrid.SelectionMode = DataGridSelectionMode.Extended;
                this.crystal_DataGrid.SelectAllCells();
                this.crystal_DataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                // Copy the crystal_DataGrid to memory
                ApplicationCommands.Copy.Execute(null, this.crystal_DataGrid);
                // Store the data in the string
                String CSV_Data = Clipboard.GetText(TextDataFormat.CommaSeparatedValue);
                // Now its time to save to a file
                Com_Utility.SaveCSV(CSV_Data, saveToFileDialog.FileName);
                // Unselect back the dataGrid
                this.crystal_DataGrid.UnselectAllCells();
                // Erase the clipboard
                Clipboard.Clear();
            }
        }

        private void LoadFile_Btn_Click(object sender, RoutedEventArgs e)
        {
            Wf.OpenFileDialog LoadFileDialog = new Wf.OpenFileDialog();
            LoadFileDialog.DefaultExt = "*.crys.csv";
            LoadFileDialog.Filter = "Harmonic Crystal File(*.crys.csv)|*.crys.csv";
            LoadFileDialog.RestoreDirectory = false;

            // Only FormatException and OverflowException from LoadCrystalFile are caught and shown
            // as a warning box. Any other exception type passes on to the caller.
            if (LoadFileDialog.ShowDialog() == Wf.DialogResult.OK)
            {
                try
                {
                    this.shgTrackControl.LoadCrystalFile(LoadFileDialog.FileName);
                }
                catch (FormatException excep)
                {
                    Wf.MessageBox.Show(excep.Message, "Load Failed", Wf.MessageBoxButtons.OK, Wf.MessageBoxIcon.Warning,
                    Wf.MessageBoxDefaultButton.Button1);
                }
                catch (OverflowException excep)
                {
                    Wf.MessageBox.Show(excep.Message, "Load Failed", Wf.MessageBoxButtons.OK, Wf.MessageBoxIcon.Warning,
                    Wf.MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void CrystalCount_CmbBx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is zero-based, so the first entry (index 0) sets one crystal. With no
            // selection, -1 becomes 0.
            int i = this.CrystalCount_CmbBx.SelectedIndex;
            i += 1;
            this.shgTrackControl.SetNoCrystals(i);
        }


        #region Phase_Match_Motor methods
        /// <summary>
        /// The home command is sent first and then polling starts. The buttons stay enabled until
        /// the first tick locks them, 2 s later.
        /// </summary>
        private void PM_HomeTest_Click(object sender, RoutedEventArgs e)
        {
            this.phase_motor.Mtr_Set_PM_To_Home();
            movement_timer.Start();
        }

        private void PM_movemotor_CW_Click(object sender, RoutedEventArgs e)
        {

            // Convert text to number
            ushort temp;
            // TryParse rejects text that is empty, non-numeric, negative or above 65535, and the
            // box then shows "ERROR". A count of 0 parses but is ignored without any message.
            if (ushort.TryParse(this.PM_Motor_MoveBy_TextBox.Text, out temp))
            {

                ushort MAX_VAL = 65535;
                // Make sure the number is valid
                if (temp >= 1)
                {
                    // Convert the Phase_Match_Motor index to number
                    ushort converted_index = System.Convert.ToUInt16(this.phase_motor.PHASE_DATA.Phase_Match_Motor.MotorIndex);
                    // Check if the next point steps over the maximum (65535)
                    if ((temp + converted_index) <= MAX_VAL)
                    {
                        this.phase_motor.Mtr_Move_PM_Motor_CW(temp + "");
                    }
                    else
                    {
                        // The move is clamped so the index stops at 65535. Example: index 65000
                        // with a request of 1000 gives 66000 > 65535, so 535 steps are sent.
                        this.phase_motor.Mtr_Move_PM_Motor_CW((MAX_VAL - converted_index) + "");
                    }
                    movement_timer.Start();
                }
            }
            else
            {
                this.PM_Motor_MoveBy_TextBox.Text = "ERROR";
            }
        }

        private void PM_movemotor_CCW_Click(object sender, RoutedEventArgs e)
        {
            // Convert text to number
            ushort temp;
            // Parsing and the zero check work as in the CW handler.
            if (ushort.TryParse(this.PM_Motor_MoveBy_TextBox.Text, out temp))
            {
                // Make sure the number is valid
                if (temp >= 1)
                {
                    // Convert the Phase_Match_Motor index to number
                    ushort converted_index = System.Convert.ToUInt16(this.phase_motor.PHASE_DATA.Phase_Match_Motor.MotorIndex);
                    // Check if the next point steps lower than the motor index
                    if ((converted_index - temp) > 0)
                    {
                        this.phase_motor.Mtr_Move_PM_Motor_CCW(temp + "");
                    }
                    else
                    {
                        // Otherwise the move is cut so the index lands on 1. Example: index 100
                        // with a request of 150 gives -50, so 99 is sent. A request of exactly 100
                        // also gives 0 here and sends 99.
                        this.phase_motor.Mtr_Move_PM_Motor_CCW((converted_index - 1) + "");
                    }
                    movement_timer.Start();
                }
            }
            else
            {
                this.PM_Motor_MoveBy_TextBox.Text = "ERROR";
            }
        }
        #endregion

        #region Window forcus events for Textbox

        /// <summary>
        /// Clicking the group box background focuses the page, which takes focus off any TextBox
        /// holding an unsubmitted entry.
        /// </summary>
        private void grpBx_Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.page.Focus();
        }



        #endregion


    }
}
