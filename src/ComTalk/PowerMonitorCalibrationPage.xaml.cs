/*
 * Shows and edits a power monitor calibration table, with one row-label column and six value
 * columns for PM#1–PM#4, Laser and SHG, plus per-monitor labels, full-scale values, shutter-sense
 * selection and data-logging choices. The constructor builds the grid columns and the control
 * lists. page_Loaded then binds controls to the shared controller data, mirrors the stored
 * selections and starts delayTimer. A table can be loaded from a file or from defaults, committed
 * to the device, or read back from it, and single cell edits are sent and re-read one cell at a
 * time. The dataload and memcommit flags drive a blinking warning through warningTimer. The init
 * flag is cleared while a change is being handled and set again 200 ms later by delayTimer, and it
 * gates the shutter-sense and logging handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO;

using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using ComTalk.Common;
using ComTalk.Enums;
using Common;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for PowerMonitorCalibrationPage.xaml
    /// </summary>
    public partial class PowerMonitorCalibrationPage : Page
    {
        /// <summary>
        /// Controller function objects are taken from the static CMD_CTRL when the page is created,
        /// so this page uses the same instances as the rest of the program.
        /// </summary>
        private System_Functions sys_control = CMD_CTRL.SYS_Functions;
        private Power_Monitor_Functions pwr_mon_controls = CMD_CTRL.PWR_MON_Functions;
        private Power_Functions power_control = CMD_CTRL.POWER_Functions;
        /// <summary>
        /// Set in PowMonDataGrid_BeginningEdit; CellEditEnding reads the row item and column from
        /// it, not from the event arguments.
        /// </summary>
        private DataGridCellInfo previousCell;
        /// <summary>
        /// True after a table is loaded from a file or from defaults, and false after the table is
        /// read from the device; together with memcommit it decides whether the grid is locked in
        /// memory edit mode.
        /// </summary>
        private bool dataload;
        /// <summary>
        /// True once the full table has been sent or read from the device; a load clears it, which
        /// starts the warning while in memory edit mode.
        /// </summary>
        private bool memcommit;
        /// <summary>
        /// Blinks commitwarning while a loaded table is not yet committed; memcommitWarning stops
        /// it once the condition no longer holds.
        /// </summary>
        private DispatcherTimer warningTimer;
        /// <summary>
        /// Divisor for the full-scale limit: 65535 / 100.0 = 655.35 is the largest value the scale
        /// boxes accept.
        /// </summary>
        private double maxscale = 100.0;
        /// <summary>
        /// One-shot timer that sets init back to true 200 ms after it is started.
        /// </summary>
        private DispatcherTimer delayTimer;
        private DataLogControl datalogger = CMD_CTRL.DataLogger;
        /// <summary>
        /// Same StatusWord instance as DataLister.GuiOverallStatusWord; SetBit here changes the
        /// shared object.
        /// </summary>
        private StatusWord guiOverallStatusWord = DataLister.GuiOverallStatusWord;
        /// <summary>
        /// Order is PM1, PM2, PM3, PM4, Laser, SHG, and BindData binds index 0..5 to
        /// LogPower_D1..LogPower_SHG in that order.
        /// </summary>
        private List<CheckBox> pmcheckboxes;
        /// <summary>
        /// Indexed by SelectedPM_Shutter in EnPmBtns, so index n is PM#(n+1).
        /// </summary>
        private List<RadioButton> pmRadioBtns;
        /// <summary>
        /// Indexed by SelectedPower in EnShttBtns, so index n is ShutterSense(n+1).
        /// </summary>
        private List<RadioButton> pmShtRadioBtns;
        /// <summary>
        /// While false, the ShutterSense and logging checkbox handlers ignore their events; it is
        /// cleared on load and at the start of each handled change, and delayTimer_Tick sets it
        /// again.
        /// </summary>
        private bool init;
        public PowerMonitorCalibrationPage()
        {
            InitializeComponent();
            // Lets page.Focus() move focus off a text box after Enter or a background click.
            page.Focusable = true;
            // The commit button appears only when memEditRadio is checked.
            memCommitButton.Visibility = Visibility.Hidden;
            // Action taken on timer event
            warningTimer = new DispatcherTimer();
            // Each tick toggles the warning, so it is shown for 700 ms and hidden for 700 ms.
            warningTimer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            warningTimer.Tick += new EventHandler(memcommitWarning);
            delayTimer = new DispatcherTimer();
            delayTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            delayTimer.Tick += delayTimer_Tick;
            // The first column is a read-only row label, so data columns start at display index 1;
            // CellEditEnding subtracts 1 to get the table column.
            DataGridTextColumn new_col;
            new_col = new DataGridTextColumn();
            new_col.Binding = new Binding("Row_Name");        // name is the bind to property of class we are using for our source
            new_col.Header = "";
            new_col.IsReadOnly = true;
            PowMonDataGrid.Columns.Add(new_col);
            // Six data columns bound to properties _0.._5 of each row; i 0..3 gives headers
            // PM#1..PM#4, 4 gives Laser and 5 gives SHG.
            for (int i = 0; i < 6; i++)
            {
                new_col = new DataGridTextColumn();
                new_col.Binding = new Binding("_" + i.ToString());        // name is the bind to property of class we are using for our source
                if (i < 4)
                {
                    new_col.Header = "PM#" + (1 + i);
                }
                else if (i == 4)
                {
                    new_col.Header = "Laser";
                }
                else if (i == 5)
                {
                    new_col.Header = "SHG";
                }
                PowMonDataGrid.Columns.Add(new_col);
            }

            // The grid shows the controller's shared table, so loads, reads and sets done through
            // pwr_mon_controls change what is displayed here.
            PowMonDataGrid.ItemsSource = pwr_mon_controls.PWR_MON_Data.Pwr_Meter_Table;

            // Built in the same order as the PowerMonitorType members used by the checkbox
            // handlers.
            pmcheckboxes = new List<CheckBox>();
            pmcheckboxes.Add(PM1checkBox);
            pmcheckboxes.Add(PM2checkBox);
            pmcheckboxes.Add(PM3checkBox);
            pmcheckboxes.Add(PM4checkBox);
            pmcheckboxes.Add(PMLcheckBox);
            pmcheckboxes.Add(PMScheckBox);

            pmRadioBtns = new List<RadioButton>();
            pmRadioBtns.Add(PM1radioButton);
            pmRadioBtns.Add(PM2radioButton);
            pmRadioBtns.Add(PM3radioButton);
            pmRadioBtns.Add(PM4radioButton);

            pmShtRadioBtns = new List<RadioButton>();
            pmShtRadioBtns.Add(ShutterSense1);
            pmShtRadioBtns.Add(ShutterSense2);
            pmShtRadioBtns.Add(ShutterSense3);
            pmShtRadioBtns.Add(ShutterSense4);
        }

        /// <summary>
        /// Runs once per Start: it sets init and stops, so init becomes true again 200 ms after the
        /// last Start.
        /// </summary>
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            init = true;
            delayTimer.Stop();
        }

        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // init is cleared before binding and setting initial states, so Checked events raised
            // while the page fills in do not run the gated handlers; delayTimer sets it again 200
            // ms later.
            init = false;
            BindData();
            InitializeScreen();
            delayTimer.Start();
        }

        /// <summary>
        /// Copies the saved power monitor selection into the radio buttons and SelectedPower, then
        /// copies the logging flags from the overall status word into the data logger.
        /// </summary>
        private void InitializeScreen()
        {
            StatusWord statusword = DataLister.PMSelectStatusWord;

            // Setting IsChecked to true raises Checked, and the PMx handlers are not gated by
            // init, so this can run UpdatePowerMonitorStatusWord and EnShttBtns.
            PM1radioButton.IsChecked = statusword.GetBit("P1");
            PM2radioButton.IsChecked = statusword.GetBit("P2");
            PM3radioButton.IsChecked = statusword.GetBit("P3");
            PM4radioButton.IsChecked = statusword.GetBit("P4");
            LaserPMradioButton.IsChecked = statusword.GetBit("LP");
            SHGPMradioButton.IsChecked = statusword.GetBit("SP");

            // The first set bit wins, checked in the order P1, P2, P3, P4, LP, SP, and gives
            // SelectedPower 0..5; if no bit is set, SelectedPower keeps its previous value.
            if (statusword.GetBit("P1"))
            {
                power_control.POW_DATA.SelectedPower = 0;
            }
            else if (statusword.GetBit("P2"))
            {
                power_control.POW_DATA.SelectedPower = 1;
            }
            else if (statusword.GetBit("P3"))
            {
                power_control.POW_DATA.SelectedPower = 2;
            }
            else if (statusword.GetBit("P4"))
            {
                power_control.POW_DATA.SelectedPower = 3;
            }
            else if (statusword.GetBit("LP"))
            {
                power_control.POW_DATA.SelectedPower = 4;
            }
            else if (statusword.GetBit("SP"))
            {
                power_control.POW_DATA.SelectedPower = 5;
            }

            // Subscribed before the flags are written below, so these writes can run the
            // three-monitor limit check.
            datalogger.PropertyChanged += _DataLogger_PropertyChanged;

            // Each flag comes from bit (monitor value + 1) of the overall status word; the bound
            // checkboxes follow through their OneWay bindings.
            datalogger.LogPower_D1 = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.P1);
            datalogger.LogPower_D2 = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.P2);
            datalogger.LogPower_D3 = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.P3);
            datalogger.LogPower_D4 = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.P4);
            datalogger.LogPower_LS = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.LP);
            datalogger.LogPower_SHG = GetStatusWordBit(ComTalk.Enums.PowerMonitorType.SP);
        }

        /// <summary>
        /// Tick handler for warningTimer. It keeps blinking and keeps the grid locked only in
        /// memory edit mode while a loaded table is uncommitted; in any other state it stops the
        /// timer, hides the warning and re-enables the grid.
        /// </summary>
        private void memcommitWarning(object sender, EventArgs e)
        {

            // In table edit mode the warning never applies, whatever the flags are.
            if (!(bool)tableEditRadio.IsChecked)
            {
                if (!memcommit && dataload)
                {
                    // Toggles on each tick, which gives the blink.
                    if ((commitwarning.Visibility == System.Windows.Visibility.Visible))
                    {
                        commitwarning.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        commitwarning.Visibility = System.Windows.Visibility.Visible;
                    }
                    PowMonDataGrid.IsEnabled = false;
                }
                else
                {
                    // After a commit or a read from memory, the next tick ends the warning and
                    // unlocks the grid.
                    warningTimer.Stop();
                    commitwarning.Visibility = System.Windows.Visibility.Hidden;
                    PowMonDataGrid.IsEnabled = true;
                }
            }
            else
            {
                warningTimer.Stop();
                commitwarning.Visibility = System.Windows.Visibility.Hidden;
                PowMonDataGrid.IsEnabled = true;
            }
        }

        private void BindData()
        {

            // The inverse of PWR_SW_ON, so these controls are enabled only while the power switch
            // is off; the one Binding object is reused for every target.
            Binding binding1 = new Binding();
            binding1.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding1.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding1.Path = new PropertyPath("PWR_SW_ON");
            binding1.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            memCommitButton.SetBinding(Button.IsEnabledProperty, binding1);
            memEditRadio.SetBinding(RadioButton.IsEnabledProperty, binding1);

            PshgLabel.SetBinding(TextBox.IsEnabledProperty, binding1);
            PthgLabel.SetBinding(TextBox.IsEnabledProperty, binding1);
            P4hgLabel.SetBinding(TextBox.IsEnabledProperty, binding1);

            LaserPMScale.SetBinding(TextBox.IsEnabledProperty, binding1);
            PM1Scale.SetBinding(TextBox.IsEnabledProperty, binding1);
            PM2Scale.SetBinding(TextBox.IsEnabledProperty, binding1);
            PM3Scale.SetBinding(TextBox.IsEnabledProperty, binding1);
            PM4Scale.SetBinding(TextBox.IsEnabledProperty, binding1);
            SHGPMScale.SetBinding(TextBox.IsEnabledProperty, binding1);
            ShutterSenseGrid.SetBinding(Grid.IsEnabledProperty, binding1);

            // OneWay bindings show the controller's labels and full-scale values; the KeyDown
            // handlers send edits to the device instead of writing back through the binding.
            Binding binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("P4HG_Lbl");
            binding2.Mode = BindingMode.OneWay;
            P4hgLabel.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("PSHG_Lbl");
            binding2.Mode = BindingMode.OneWay;
            PshgLabel.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("PTHG_Lbl");
            binding2.Mode = BindingMode.OneWay;
            PthgLabel.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_DIODE_1_POW");
            binding2.Mode = BindingMode.OneWay;
            PM1Scale.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_DIODE_2_POW");
            binding2.Mode = BindingMode.OneWay;
            PM2Scale.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_DIODE_3_POW");
            binding2.Mode = BindingMode.OneWay;
            PM3Scale.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_DIODE_4_POW");
            binding2.Mode = BindingMode.OneWay;
            PM4Scale.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_LASER_POW");
            binding2.Mode = BindingMode.OneWay;
            LaserPMScale.SetBinding(TextBox.TextProperty, binding2);

            binding2 = new Binding();
            binding2.Source = pwr_mon_controls.PWR_MON_Data;
            binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            binding2.Path = new PropertyPath("MAX_SHG_POW");
            binding2.Mode = BindingMode.OneWay;
            SHGPMScale.SetBinding(TextBox.TextProperty, binding2);

            // This is a text comparison, not a numeric one: "1.4B" passes and "1.3" does not. Only
            // then are the shutter-sense grid and buttons bound.
            if (String.Compare(SystemInfo_Data.Firmware_Version, "1.4A") >= 0)
            {
                binding2 = new Binding();
                binding2.Source = CMD_CTRL.ALARM_Functions.ALARM_DATA;
                binding2.Path = new PropertyPath("ALARMS_SHUTTER_SENSOR");
                binding2.Mode = BindingMode.OneWay;
                // The shutter-sense grid is visible only while ALARMS_SHUTTER_SENSOR is true.
                binding2.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
                ShutterSenseGrid.SetBinding(Grid.VisibilityProperty, binding2);

                binding2 = new Binding("PM1_Shutter_Enable");
                binding2.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding2.Mode = BindingMode.OneWay;
                ShutterSense1.SetBinding(RadioButton.IsCheckedProperty, binding2);

                binding2 = new Binding("PM2_Shutter_Enable");
                binding2.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding2.Mode = BindingMode.OneWay;
                ShutterSense2.SetBinding(RadioButton.IsCheckedProperty, binding2);

                binding2 = new Binding("PM3_Shutter_Enable");
                binding2.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding2.Mode = BindingMode.OneWay;
                ShutterSense3.SetBinding(RadioButton.IsCheckedProperty, binding2);

                binding2 = new Binding("PM4_Shutter_Enable");
                binding2.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                binding2.Mode = BindingMode.OneWay;
                ShutterSense4.SetBinding(RadioButton.IsCheckedProperty, binding2);
            }

            // The checkboxes only follow the logger flags; user clicks reach the logger through
            // the Checked and Unchecked handlers, which set the flags by reflection.
            binding2 = new Binding("LogPower_D1") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[0].SetBinding(CheckBox.IsCheckedProperty, binding2);

            binding2 = new Binding("LogPower_D2") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[1].SetBinding(CheckBox.IsCheckedProperty, binding2);

            binding2 = new Binding("LogPower_D3") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[2].SetBinding(CheckBox.IsCheckedProperty, binding2);

            binding2 = new Binding("LogPower_D4") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[3].SetBinding(CheckBox.IsCheckedProperty, binding2);

            binding2 = new Binding("LogPower_LS") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[4].SetBinding(CheckBox.IsCheckedProperty, binding2);

            binding2 = new Binding("LogPower_SHG") { Mode = BindingMode.OneWay, Source = datalogger };
            pmcheckboxes[5].SetBinding(CheckBox.IsCheckedProperty, binding2);
        }

        /// <summary>
        /// Exports the grid as CSV by going through the clipboard: it selects all cells, copies
        /// them with headers, reads the comma-separated text and writes it to the chosen file.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {

            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.DefaultExt = "*.pm.csv";
            dlg.Filter = "PM File(*.pm.csv)|*.pm.csv";
            dlg.RestoreDirectory = false;
                
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && dlg.FileName.Length > 0)
            {
                // SelectAllCells needs a selection mode that allows more than one cell.
                PowMonDataGrid.SelectionMode = DataGridSelectionMode.Extended;
                PowMonDataGrid.SelectAllCells();
                PowMonDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, PowMonDataGrid);
                String result = (String)System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.CommaSeparatedValue);
                Com_Utility.SaveCSV(result, dlg.FileName);
                PowMonDataGrid.UnselectAllCells();
                // The copy replaced whatever was on the clipboard, and this clears it afterwards.
                System.Windows.Clipboard.Clear();
            }
        }

        /// <summary>
        /// Leaving memory edit mode hides the commit controls; the next warningTimer tick sees
        /// table mode, stops the timer and unlocks the grid.
        /// </summary>
        private void tableEditRadio_Checked(object sender, RoutedEventArgs e)
        {
                warnLbl.Visibility = System.Windows.Visibility.Hidden;

                // Guards against this handler running before memCommitButton has been assigned.
                if (memCommitButton != null)
                    memCommitButton.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Entering memory edit mode shows the commit controls and, if a loaded table is still
        /// uncommitted, starts blinking and locks the grid until it is committed.
        /// </summary>
        private void memEditRadio_Checked(object sender, RoutedEventArgs e)
        {

            warnLbl.Visibility = System.Windows.Visibility.Visible;
            memCommitButton.Visibility = System.Windows.Visibility.Visible;
            if (dataload && !memcommit)
            {
                warningTimer.Start();
                PowMonDataGrid.IsEnabled = false;
            }
            else
            {
                warningTimer.Stop();
                PowMonDataGrid.IsEnabled = true;
            }

        }

        /// <summary>
        /// Loads a table file into the controller's table; only FormatException and
        /// OverflowException are caught and shown, so any other exception propagates.
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "*.pm.csv";
            dlg.Filter = "PM File(*.pm.csv)|*.pm.csv";
            dlg.RestoreDirectory = false;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // If this throws, dataload and memcommit keep their previous values.
                    pwr_mon_controls.PMON_Load_Table_File(dlg.FileName);
                    dataload = true;
                    memcommit = false;
                    // The warning starts only in memory edit mode; memEditRadio_Checked starts it
                    // later if that mode is chosen afterwards.
                    if ((bool)memEditRadio.IsChecked)
                    {
                        warningTimer.Start();
                    }
                }
                catch (System.FormatException fex)
                {
                    System.Windows.Forms.MessageBox.Show ( fex.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                }
                catch (System.OverflowException oex)
                {
                    System.Windows.Forms.MessageBox.Show(oex.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            
        }

        /// <summary>
        /// Sends all six columns as full tables, in the order D1, D2, D3, D4, Laser, SHG, then
        /// marks the table committed so the next warning tick clears the warning.
        /// </summary>
        private void memCommitButton_Click(object sender, RoutedEventArgs e)
        {
            pwr_mon_controls.PMON_Set_D1_Full_Table();
            pwr_mon_controls.PMON_Set_D2_Full_Table();
            pwr_mon_controls.PMON_Set_D3_Full_Table();
            pwr_mon_controls.PMON_Set_D4_Full_Table();
            pwr_mon_controls.PMON_Set_PMLaser_Full_Table();
            pwr_mon_controls.PMON_Set_PMSHG_Full_Table();
            memcommit = true;
        }

        /// <summary>
        /// The flags are set before the reads so that the device contents count as committed and
        /// the warning ends on its next tick.
        /// </summary>
        private void memReadButton_Click(object sender, RoutedEventArgs e)
        {
            dataload = false;
            memcommit = true;
            pwr_mon_controls.PMON_Get_D1_Table();
            pwr_mon_controls.PMON_Get_D2_Table();
            pwr_mon_controls.PMON_Get_D3_Table();
            pwr_mon_controls.PMON_Get_D4_Table();
            pwr_mon_controls.PMON_Get_Las_Table();
            pwr_mon_controls.PMON_Get_SHG_Table();
        }

        /// <summary>
        /// Records the cell being edited; CellEditEnding takes the row and column from it.
        /// </summary>
        private void PowMonDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            previousCell = PowMonDataGrid.CurrentCell;
        }

        /// <summary>
        /// In table edit mode, or while the power switch is on, it only marks the row for
        /// WriteBack. Otherwise it sends a changed integer value for one cell to the device and
        /// then re-reads that cell.
        /// </summary>
        private void PowMonDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            
            // Row_Num is used as the index into Pwr_Meter_Table below.
            int rownum = (previousCell.Item as LaserGUI817.DataModels.Power_Mon_Data.PMon_Row).Row_Num;

            // Nothing is sent to the device in this case; the row is only flagged.
            if(tableEditRadio.IsChecked == true || CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                pwr_mon_controls.PWR_MON_Data.Pwr_Meter_Table[rownum].WriteBack = true;
                return;
            } 

            pwr_mon_controls.PWR_MON_Data.Pwr_Meter_Table[rownum].WriteBack = false;

            // Display index 1..6 maps to 0..5 (PM#1..PM#4, Laser, SHG); this follows the on-screen
            // column order.
            int colnum = previousCell.Column.DisplayIndex - 1;

            // A cancelled edit returns before the re-read.
            if (e.EditAction == DataGridEditAction.Cancel)
            {
                return;
            }

            TextBox t = e.EditingElement as TextBox;

            int dgvalue;
            int prevstoredvalue;
            // Only text that parses as an int is sent. If the stored string does not parse,
            // prevstoredvalue is 0, so typing 0 counts as unchanged. Example: stored "120" and
            // typed "120" returns with no set and no re-read.
            if (int.TryParse(t.Text, out dgvalue))
            {
                int.TryParse(pwr_mon_controls.PWR_MON_Data.Pwr_Meter_Table[rownum][colnum], out prevstoredvalue);
                if (dgvalue == prevstoredvalue)
                {
                    return;
                }
                if (colnum == 0)
                {
                    pwr_mon_controls.PMON_Set_D1_Table(t.Text, rownum);
                }
                else if (colnum == 1)
                {
                    pwr_mon_controls.PMON_Set_D2_Table(t.Text, rownum);
                }
                else if (colnum == 2)
                {
                    pwr_mon_controls.PMON_Set_D3_Table(t.Text, rownum);
                }
                else if (colnum == 3)
                {
                    pwr_mon_controls.PMON_Set_D4_Table(t.Text, rownum);
                }
                else if (colnum == 4)
                {
                    pwr_mon_controls.PMON_Set_Las_Table(t.Text, rownum);
                }
                else if (colnum == 5)
                {
                    pwr_mon_controls.PMON_Set_SHG_Table(t.Text, rownum);
                }
            }
            // Runs after any set and also when the text was not an integer, so the cell is
            // refreshed from the device value.
            if (colnum == 0)
            {
                pwr_mon_controls.PMON_Get_D1_Table(rownum);
            }
            else if (colnum == 1)
            {
                pwr_mon_controls.PMON_Get_D2_Table(rownum);
            }
            else if (colnum == 2)
            {
                pwr_mon_controls.PMON_Get_D3_Table(rownum);
            }
            else if (colnum == 3)
            {
                pwr_mon_controls.PMON_Get_D4_Table(rownum);
            }
            else if (colnum == 4)
            {
                pwr_mon_controls.PMON_Get_Las_Table(rownum);
            }
            else if (colnum == 5)
            {
                pwr_mon_controls.PMON_Get_SHG_Table(rownum);
            }
        }

        /// <summary>
        /// On Enter the label text is sent, then read back so the bound box shows the device value.
        /// </summary>
        private void PshgLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                pwr_mon_controls.PMON_Set_PSHG_Lbl(PshgLabel.Text);
                pwr_mon_controls.PMON_Get_PSHG_Lbl();
                page.Focus();
            }
        }

        /// <summary>
        /// On Enter the label text is sent and then read back.
        /// </summary>
        private void PthgLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                pwr_mon_controls.PMON_Set_PTHG_Lbl(PthgLabel.Text);
                pwr_mon_controls.PMON_Get_PTHG_Lbl();
            }
        }

        /// <summary>
        /// On Enter the label text is sent, read back, and focus moves to the page.
        /// </summary>
        private void P4hgLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                pwr_mon_controls.PMON_Set_P4hg_Lbl(P4hgLabel.Text);
                pwr_mon_controls.PMON_Get_P4hg_Lbl();
                page.Focus();
            }
        }

        /// <summary>
        /// On Enter the value is clamped to 0..655.35 and rounded to two decimals. Example: 700
        /// becomes 655.35, -3 becomes 0, and 12.3456 becomes 12.35. The box text is rewritten and
        /// that text is what gets sent.
        /// </summary>
        private void PM1Scale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;
            if (e.Key == Key.Enter)
            {
                if (double.TryParse(PM1Scale.Text, out value))
                {
                    if (value > (65535 / maxscale))
                    {
                        value = 65535 / maxscale;
                    }
                    else if (value < 0)
                    {
                        value = 0;
                    }
                        
                    value = Math.Round(value, 2);
                    PM1Scale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_D1(PM1Scale.Text);
                    page.Focus();
                }
                else
                {
                    // Unparseable input is replaced with "ERROR" and nothing is sent.
                    PM1Scale.Text = "ERROR";
                }

                // The read runs whether or not the input parsed.
                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Same clamp, round and send as PM1Scale_KeyDown, for monitor 2.
        /// </summary>
        private void PM2Scale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;
            if (e.Key == Key.Enter)
            {
                if (double.TryParse(PM2Scale.Text, out value))
                {
                    if (value > (65535 / maxscale))
                    {
                        value = 65535 / maxscale;
                    }
                    else if (value < 0)
                    {
                        value = 0;
                    }

                    value = Math.Round(value, 2);
                    PM2Scale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_D2(PM2Scale.Text);
                    page.Focus();
                }
                else
                {
                    PM2Scale.Text = "ERROR";
                }

                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Same clamp, round and send as PM1Scale_KeyDown, for monitor 3.
        /// </summary>
        private void PM3Scale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;

            if (e.Key == Key.Enter)
            {
                if (double.TryParse(PM3Scale.Text, out value))
                {
                	if (value > (65535/maxscale))
                	{
                        value = 65535/maxscale;
                	}
                	else if (value < 0)
                	{
                        value = 0;
                	}
                	
                    value = Math.Round(value, 2);
                    PM3Scale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_D3(PM3Scale.Text);
                    page.Focus();
                }
                else
                {
                    PM3Scale.Text = "ERROR";
                }
                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Same clamp, round and send as PM1Scale_KeyDown, for monitor 4.
        /// </summary>
        private void PM4Scale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;
            if (e.Key == Key.Enter)
            {
                if (double.TryParse(PM4Scale.Text, out value))
                {
                	if (value > (65535/maxscale))
                	{
                        value = 65535/maxscale;
                	}
                	else if (value < 0)
                	{
                        value = 0;
                	}
                	
                    value = Math.Round(value, 2);
                    PM4Scale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_D4(PM4Scale.Text);
                    page.Focus();
                }
                else
                {
                    PM4Scale.Text = "ERROR";
                }
                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Same clamp, round and send as PM1Scale_KeyDown, for the laser monitor.
        /// </summary>
        private void LaserPMScale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;
            if (e.Key == Key.Enter)
            {
                if (double.TryParse(LaserPMScale.Text, out value))
                {
                	if (value > (65535/maxscale))
                	{
                        value = 65535/maxscale;                		
                	}
                	else if (value < 0)
                	{
                        value = 0;
                	}
                	
                    value = Math.Round(value, 2);
                    LaserPMScale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_Laser(LaserPMScale.Text);
                    page.Focus();
                }
                else
                {
                    LaserPMScale.Text = "ERROR";
                }

                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Same clamp, round and send as PM1Scale_KeyDown, for the SHG monitor.
        /// </summary>
        private void SHGPMScale_KeyDown(object sender, KeyEventArgs e)
        {
            double value;
            if (e.Key == Key.Enter)
            {
                if (double.TryParse(SHGPMScale.Text, out value))
                {
                	if (value > (65535/maxscale))
                	{
                        value = 65535/maxscale;
                	}
                	else if (value < 0)
                	{
                        value = 0;
                	}
                	
                    value = Math.Round(value, 2);
                    SHGPMScale.Text = value.ToString();
                    pwr_mon_controls.PMON_Set_Max_Scale_SHG(SHGPMScale.Text);
                    page.Focus();
                }
                else
                {
                    SHGPMScale.Text = "ERROR";
                }

                pwr_mon_controls.PMON_Get_Max_Scale_DLS();
            }
        }

        /// <summary>
        /// Reacts only to the six LogPower flags. It counts checked logging boxes, and at three or
        /// more it disables the unchecked ones; SetPowerMonitorForDataLogging enables them again
        /// when the logger reports it can add a monitor.
        /// </summary>
        private void _DataLogger_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_D1) ||
                datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_D2) ||
                datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_D3) ||
                datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_D4) ||
                datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_LS) ||
                datalogger.IsChangedProperty<DataLogControl, bool>(e, x => x.LogPower_SHG))
            {
                // disable power monitors if selected cnt is 3
                int selectedCnt = pmcheckboxes.Where(x => x.IsChecked == true).Count();
                if (selectedCnt >= 3)
                {
                    DisablePowerMonitorCheckboxes();
                }
            }
        }

        /// <summary>
        /// Selecting PM1..PM4 also refreshes the shutter-sense buttons so the button at the same
        /// index is disabled.
        /// </summary>
        private void PM1radioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.P1);
            EnShttBtns();
        }

        private void PM2radioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.P2);
            EnShttBtns();
        }

        private void PM3radioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.P3);
            EnShttBtns();
        }

        private void PM4radioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.P4);
            EnShttBtns();
        }

        /// <summary>
        /// Laser and SHG selections leave the shutter-sense buttons as they are.
        /// </summary>
        private void LaserPMradioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.LP);
        }

        private void SHGPMradioButton_Checked(object sender, RoutedEventArgs e)
        {
            UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType.SP);
        }

        /// <summary>
        /// Saves the selection under the enum member's name, the same keys InitializeScreen reads.
        /// It sets SelectedPower to the member's numeric value and sends a one-hot mask as four hex
        /// digits. Example: a member with value 2 sends 1 &lt;&lt; 2 = 4 as "0004".
        /// </summary>
        private void UpdatePowerMonitorStatusWord(ComTalk.Enums.PowerMonitorType powerMonitor)
        {
            String statusWordString = Enum.GetName(typeof(PowerMonitorType), powerMonitor);
            DataLister.SetPowerMonitorStatusWord(statusWordString);

            power_control.POW_DATA.SelectedPower = (ushort)powerMonitor;

            int i = 1 << (int)powerMonitor;
            sys_control.Sys_Set_Gui_PwrMon(i.ToString("X4"));
        }

        /// <summary>
        /// Same flow as LoadButton_Click but with the default table: on success it marks the table
        /// loaded and uncommitted and starts the warning in memory edit mode.
        /// </summary>
        private void LoadDefaultCalibration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pwr_mon_controls.PMON_Load_Table_Default();
                dataload = true;
                memcommit = false;
                if ((bool)memEditRadio.IsChecked)
                {
                    warningTimer.Start();
                }
            }
            catch (FormatException formatEx)
            {
                System.Windows.Forms.MessageBox.Show(formatEx.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            catch (OverflowException overflowEx)
            {
                System.Windows.Forms.MessageBox.Show(overflowEx.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Each logging checkbox pair routes to SetPowerMonitorForDataLogging with true or false
        /// for its monitor.
        /// </summary>
        private void PM1checkBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P1);
        }

        private void PM1checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P1);
        }

        private void PM2checkBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P2);
        }

        private void PM2checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P2);
        }

        private void PM3checkBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P3);
        }

        private void PM3checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P3);
        }

        private void PM4checkBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P4);
        }

        private void PM4checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.P4);
        }

        private void PMLcheckBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.LP);
        }

        private void PMLcheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.LP);
        }

        private void PMScheckBox_Checked(object sender, RoutedEventArgs e)
        {
            EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.SP);
        }

        private void PMScheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType.SP);
        }

        /// <summary>
        /// A click on the background takes focus off any text box.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }

        /// <summary>
        /// Enables all four shutter-sense buttons, then disables the one whose index equals
        /// SelectedPower. Example: SelectedPower 2 disables ShutterSense3. Values 4 and 5 (Laser,
        /// SHG) leave all four enabled.
        /// </summary>
        private void EnShttBtns()
        {
            foreach (RadioButton rb in pmShtRadioBtns)
            {
                rb.IsEnabled = true;
            }

            if (power_control.POW_DATA.SelectedPower < 4)
            {
                pmShtRadioBtns[power_control.POW_DATA.SelectedPower].IsEnabled = false;
            }
            
        }

        /// <summary>
        /// Mirror of EnShttBtns: the PM radio button at SelectedPM_Shutter is disabled. The
        /// handlers here set that index only to 0..3, which matches the four-item list.
        /// </summary>
        private void EnPmBtns()
        {
            foreach (RadioButton rb in pmRadioBtns)
            {
                rb.IsEnabled = true;
            }

            pmRadioBtns[power_control.POW_DATA.SelectedPM_Shutter].IsEnabled = false;
        }

        private void EnPMCheckBoxs()
        {
            if (!datalogger.CanAddPM)
            {
                foreach (CheckBox cb in pmcheckboxes)
                {
                    if (cb.IsChecked == false)
                    {
                        cb.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while init is false, which covers page load and the 200 ms after any gated
        /// change, including Checked raised by the OneWay binding. init is shared with the logging
        /// checkboxes, so one gated change blocks the others until delayTimer fires.
        /// </summary>
        private void ShutterSense1_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;

            init = false;

            // Set before EnPmBtns, which reads it to choose which PM button to disable.
            power_control.POW_DATA.SelectedPM_Shutter = 0;
            EnPmBtns();
            power_control.Set_PMShutterSensor();
            power_control.Get_PMShutterSensor();
            delayTimer.Start();
        }

        /// <summary>
        /// Same sequence as ShutterSense1_Checked with shutter index 1.
        /// </summary>
        private void ShutterSense2_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;

            init = false;

            power_control.POW_DATA.SelectedPM_Shutter = 1;
            EnPmBtns();
            power_control.Set_PMShutterSensor();
            power_control.Get_PMShutterSensor();
            delayTimer.Start();
        }

        /// <summary>
        /// Same sequence as ShutterSense1_Checked with shutter index 2.
        /// </summary>
        private void ShutterSense3_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;

            init = false;

            power_control.POW_DATA.SelectedPM_Shutter = 2;
            EnPmBtns();
            power_control.Set_PMShutterSensor();
            power_control.Get_PMShutterSensor();
            delayTimer.Start();
        }

        /// <summary>
        /// Same sequence as ShutterSense1_Checked with shutter index 3.
        /// </summary>
        private void ShutterSense4_Checked(object sender, RoutedEventArgs e)
        {
            if (!init)
                return;

            init = false;

            power_control.POW_DATA.SelectedPM_Shutter = 3;
            EnPmBtns();
            power_control.Set_PMShutterSensor();
            power_control.Get_PMShutterSensor();
            delayTimer.Start();
        }

        private void EnablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType powerMonitor)
        {
            SetPowerMonitorForDataLogging(powerMonitor, true);
        }

        private void DisablePowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType powerMonitor)
        {
            SetPowerMonitorForDataLogging(powerMonitor, false);
        }

        /// <summary>
        /// Sets the matching logger flag by reflection and sets or clears the monitor's bit in the
        /// overall status word, both on the device and locally. It can re-enable the checkboxes,
        /// and it re-arms init after 200 ms.
        /// </summary>
        private void SetPowerMonitorForDataLogging(ComTalk.Enums.PowerMonitorType powerMonitor, bool value)
        {
            if (!init)
                return;

            init = false;

            // The monitor value is cast to PowerMonitorDataLoggerPropertyName and its name is used
            // as the logger property name, so both enums must line up by numeric value.
            String propertyName = Enum.GetName(typeof(PowerMonitorDataLoggerPropertyName), (PowerMonitorDataLoggerPropertyName)powerMonitor);

            var pi = datalogger.GetType().GetProperty(propertyName);
            // If no property has that name, the method returns before changing the logger or the
            // status word.
            if (pi == null)
                return;

            pi.SetValue(datalogger, value, null);

            // Monitor bits start at bit 1. Example: value 0 gives bit 1 and mask 2, so "0001" with
            // the flag set becomes 3 and is sent as "0003"; clearing it from "0003" gives "0001".
            int pmbit = (int)powerMonitor + 1;
            int pmvalue = 1 << pmbit;
            // The current overall word is parsed from its hex string, so bits other than this
            // monitor's are sent back unchanged.
            int _value = Convert.ToInt32(DataLister.GuiOverallStatusWord.statusword(), 16);
            if (value)
            {
                _value |= pmvalue;
            }
            else
            {
                _value &= ~pmvalue;
            }
            sys_control.Sys_Set_Gui_Overall(_value.ToString("X4"));
            // Keeps the local word matching what was sent, so GetStatusWordBit returns the new
            // flag on the next load.
            guiOverallStatusWord.SetBit(pmbit, value);

            // After an uncheck, if the logger can accept another monitor, every box is enabled
            // again, undoing DisablePowerMonitorCheckboxes.
            if (!value && datalogger.CanAddPM)
            {
                pmcheckboxes.ForEach(i => i.IsEnabled = true);
            }
            delayTimer.Start();
        }

        /// <summary>
        /// Uses the same bit numbering as SetPowerMonitorForDataLogging (monitor value + 1), so
        /// flags saved there are read back here.
        /// </summary>
        private bool GetStatusWordBit(ComTalk.Enums.PowerMonitorType powerMonitor)
        {
            int pmbit = (int)powerMonitor + 1;
            return guiOverallStatusWord.GetBit(pmbit);
        }

        /// <summary>
        /// Only unchecked boxes are disabled, so monitors already being logged can still be
        /// unchecked.
        /// </summary>
        private void DisablePowerMonitorCheckboxes()
        {
            pmcheckboxes.Where(i => i.IsChecked == false).ToList().ForEach(i => i.IsEnabled = false);
        }
    }
}
