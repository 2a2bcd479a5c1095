/*
 * Code-behind for a WPF page that shows a PIV energy ratio table in a grid, loads and saves it as
 * CSV, and moves it to and from device memory through the shared controller's PIV functions. There
 * are two edit modes. In table edit mode, cell changes only mark the row. In memory edit mode,
 * each changed cell is written to the device and then read back. The dataload and memcommit flags
 * connect loading, committing and reading. A 700 ms timer uses them to flash a warning and lock
 * the grid while a loaded file has not yet been committed in memory edit mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;
using Ninject;
using Microsoft.Win32;


using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.DataModels;

using System.Windows.Controls.DataVisualization.Charting;

namespace ComTalk
{
    public partial class PIVCalibrationPage : Page
    {
        /// <summary>
        /// Shared controller PIV functions; the grid binds directly to this object's PIV_Table, so
        /// device reads and writes show up in the rows.
        /// </summary>
        private LaserGUI817.ControlClasses._Controller.PIV_Functions piv_controls = CMD_CTRL.PIV_FUNCTIONS;

        // data editing
        System.Windows.Controls.DataGridCellInfo previousCell;

        private bool dataload;          // a PIV file has successfully loaded in to the table
        private bool memcommit;         // data has been committed to memory, tool cannot write back
        private System.Windows.Threading.DispatcherTimer warningTimer;  // timer for flashing warning text
        
        public PIVCalibrationPage()
        {
            InitializeComponent();

            BindData();


            mainGrid.Focusable = true;

            // Hide the memory commit button until memory edit mode is selected.
            memCommitButton.Visibility = Visibility.Hidden;

            // Configure and start timer for flashing memory write warning messages.
            warningTimer = new System.Windows.Threading.DispatcherTimer();
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so each
            // tick comes every 700 ms.
            warningTimer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            warningTimer.Tick += new EventHandler(memcommitWarning);

            // Populate the data grid with ratio values.
            DataGridTextColumn col1 = new DataGridTextColumn();
            // First column shows each row's label and is read-only, which shifts every data
            // column's DisplayIndex by one.
            col1.Binding = new System.Windows.Data.Binding("RowName");
            col1.Header = "";
            col1.IsReadOnly = true;
            this.PIVDataGrid.Columns.Add(col1);

            for (int idx = 0; idx < 10; ++idx)
            {
                DataGridTextColumn col = new DataGridTextColumn();
                // Columns bind to properties "_0" through "_9", with headers "1%" through "10%";
                // for example, idx 4 binds "_4" under "5%".
                col.Binding = new System.Windows.Data.Binding("_" + idx);
                col.Header = (1 + idx) + "%";
                this.PIVDataGrid.Columns.Add(col);
            }
            PIVDataGrid.ItemsSource = piv_controls.PIV_DATA.PIV_Table;

            // The PIV enable control is shown only in factory mode.
            PIV_Enable.Visibility = (DataLister.FactoryMode == true ? Visibility.Visible : Visibility.Collapsed);

            page.Focusable = true;
        }

        #region Notification and Error methods
        /// <summary>
        /// Timer tick handler. It flashes the warning and keeps the grid disabled only while memory
        /// edit mode is selected and a loaded file is uncommitted. In every other case it stops the
        /// timer, so committing or switching modes re-enables the grid within one tick.
        /// </summary>
        private void memcommitWarning(object sender, EventArgs e)
        {
            if (tableEditRadio.IsChecked == false)
            {
                if (!memcommit && dataload) // write not committed to memory; warning, flash the text
                {
                    // normal changes back and forth every flash period
                    if(commitwarning.Visibility == Visibility.Visible)
                        commitwarning.Visibility = Visibility.Hidden;
                    else
                        commitwarning.Visibility = Visibility.Visible;

                    // hold table in read only mode
                    PIVDataGrid.IsEnabled = false;
                }
                else        // data committed to memory; no warning, data writable
                {
                    warningTimer.Stop();
                    commitwarning.Visibility = Visibility.Hidden;
                    PIVDataGrid.IsEnabled = true;
                }
            }
            else        // table edit mode; no warning, data writable
            {
                warningTimer.Stop();
                commitwarning.Visibility = Visibility.Hidden;
                PIVDataGrid.IsEnabled = true;
            }
        }
        #endregion

        #region Status Bindings
        /// <summary>
        /// Both bindings use PropertyChanged on the shared system data. The controls stay live with
        /// the hardware power switch and the PIV settings flag.
        /// </summary>
        private void BindData()
        {
            Binding statusBinding = new Binding();
            statusBinding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            statusBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            statusBinding.Path = new System.Windows.PropertyPath("PWR_SW_ON");
            // Inverted, so the memory commit button, memory edit radio and enable button are
            // disabled while PWR_SW_ON is true.
            statusBinding.Converter = new LaserGUI817.Converters.InverseBoolConverter();

            memCommitButton.SetBinding(IsEnabledProperty, statusBinding);
            memEditRadio.SetBinding(IsEnabledProperty, statusBinding);
            this.EnablePIV_button.SetBinding(IsEnabledProperty, statusBinding);

            statusBinding = new Binding();
            statusBinding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            statusBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            statusBinding.Path = new System.Windows.PropertyPath("PIV_SETTINGS_EN");
            // The button text switches between "Disable" and "Enable" as PIV_SETTINGS_EN changes.
            statusBinding.Converter = new LaserGUI817.Converters.BoolToTextConverter("Disable", "Enable");

            this.EnablePIV_button.SetBinding(ContentProperty, statusBinding);
        }
        #endregion

        #region Button and data grid handlers for Automatic PIV timing interface.
        private void PIVDataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            LaserGUI817.DataModels.Row_Data data = previousCell.Item as LaserGUI817.DataModels.Row_Data;
            // Row numbers in the data are 1-based, while PIV_Table is indexed from 0.
            int RowIndex = data._rownum - 1;

            // if the hardware switch is on, include write back
            if (tableEditRadio.IsChecked == true || CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                piv_controls.PIV_DATA.PIV_Table[RowIndex].WriteBack = true;
                return;
            }
            piv_controls.PIV_DATA.PIV_Table[RowIndex].WriteBack = false;

            // Subtracts the label column; for example, an edit under "3%" has DisplayIndex 3 and
            // maps to index 2, bound to "_2".
            int ColIndex = previousCell.Column.DisplayIndex - 1;
            System.Windows.Controls.TextBox textboxCell = e.EditingElement as System.Windows.Controls.TextBox;
            
            int result;
            // Only a committed edit whose text parses as an integer is sent to the device.
            if (e.EditAction == DataGridEditAction.Commit && Int32.TryParse(textboxCell.Text, out result))
            {
                int existing;
                // If the stored text does not parse, existing stays 0, so entering 0 there is
                // treated as unchanged.
                Int32.TryParse(piv_controls.PIV_DATA.PIV_Table[RowIndex][ColIndex],out existing);
            
                if(result == existing)
                    return;

                piv_controls.PIV_Set_Energy_Ratio_Table(textboxCell.Text, RowIndex, ColIndex);
                // Reads the same cell back after writing, so the grid shows what the device holds.
                piv_controls.PIV_Get_Energy_Ratio_Table(RowIndex, ColIndex);
                return;
            }else{
                // A cancelled edit or non-integer text reloads the cell from the device and
                // replaces what was typed.
                piv_controls.PIV_Get_Energy_Ratio_Table(RowIndex, ColIndex);
            }
        }

        private void PIVDataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            previousCell = PIVDataGrid.CurrentCell;
        }

        private void SavePIVButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog save_file_dialog = new System.Windows.Forms.SaveFileDialog();
            save_file_dialog.DefaultExt = "*.piv.csv";
            save_file_dialog.Filter = "PIV File(*.piv.csv)|*.piv.csv";
            save_file_dialog.RestoreDirectory = false;
            if (save_file_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && save_file_dialog.FileName.Length > 0)
            {
                // Exports by selecting every cell and copying with headers as CSV through the
                // clipboard. This replaces whatever the clipboard held, and the clipboard is
                // cleared afterwards.
                PIVDataGrid.SelectionMode = DataGridSelectionMode.Extended;
                PIVDataGrid.SelectAllCells();
                PIVDataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, PIVDataGrid);
                String result = System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.CommaSeparatedValue);
                Com_Utility.SaveCSV(result, save_file_dialog.FileName);
                PIVDataGrid.UnselectAllCells();
                System.Windows.Clipboard.Clear();
            }
        }

        private void LoadPIVButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog open_file_dialog = new System.Windows.Forms.OpenFileDialog();
            open_file_dialog.DefaultExt = "*.piv.csv";
            open_file_dialog.Filter = "PIV File(*.piv.csv)|*.piv.csv";
            open_file_dialog.RestoreDirectory = false;
            if (open_file_dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Loading marks the table as uncommitted. In memory edit mode it starts the
                    // flashing warning, and the next tick locks the grid. Format or overflow
                    // errors from parsing are shown in a message box, and the flags are left
                    // unchanged.
                    piv_controls.PIV_Load_Energy_Ratio_Table(open_file_dialog.FileName);
                    dataload = true;
                    memcommit = false;
                    if (memEditRadio.IsChecked == true)
                        warningTimer.Start();
                }
                catch (System.FormatException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                catch (System.OverflowException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void memEditRadio_Checked(object sender, RoutedEventArgs e)
        {
            warnLbl.Visibility = Visibility.Visible;
            memCommitButton.Visibility = Visibility.Visible;
            // Entering memory edit mode with an uncommitted loaded file locks the grid right away,
            // rather than waiting for the first tick.
            if (dataload && !memcommit)     // warn the table has not been committed to memory yet
            {
                warningTimer.Start();
                PIVDataGrid.IsEnabled = false;      // lock the table for editing
            }
            else
            {
                warningTimer.Stop();
                PIVDataGrid.IsEnabled = true;       // allow the editing of the table
            }
        }

        private void tableEditRadio_Checked(object sender, RoutedEventArgs e)
        {
            warnLbl.Visibility = Visibility.Hidden;
            // The null check guards against the event firing before the button field is assigned.
            if(memCommitButton != null)
                memCommitButton.Visibility = Visibility.Hidden;
        }

        private void memReadButton_Click(object sender, RoutedEventArgs e)
        {
            // Reading the whole table from memory clears the loaded-file state, so any running
            // warning timer stops on its next tick.
            piv_controls.PIV_Get_Energy_Ratio_Table();
            dataload = false;       // current memory data loaded
            memcommit = true;       // memory data = self
        }

        private void memCommitButton_Click(object sender, RoutedEventArgs e)
        {
            // Writes the whole table to memory. Setting memcommit lets the next timer tick stop
            // the warning and unlock the grid.
            piv_controls.PIV_Set_Energy_Ratio_Table();
            memcommit = true;       // data written to memory
        }
        #endregion

        private void EnablePIV_button_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the PIV setting according to its current flag, then requests the settings
            // again so the flag and the bound button text update.
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PIV_SETTINGS_EN)
                CMD_CTRL.SYS_Functions.Sys_PIV_Setting_Disable();
            else
                CMD_CTRL.SYS_Functions.Sys_PIV_Setting_Enable();

            CMD_CTRL.SYS_Functions.Sys_Get_PIV_Settings();
        }

        // any LMB down on the panel will set the focus on the panel . Use this panel to reset for key press events.
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Moves keyboard focus to the page so later key presses are not caught by a grid cell
            // or button.
            this.page.Focus();
        }
    }
}
