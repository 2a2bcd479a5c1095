/*
 * Edits the power attenuator table with eleven value columns bound to properties _0 to _10
 * (headers 0% to 100%) and a read-only row name column, all backed by the shared controller's
 * Pow_Atten_Table. Two radio modes decide where edits go: in table mode they stay in the local
 * rows, and in memory mode each changed cell is sent to the device and read back. The dataload and
 * memcommit flags record whether a file was loaded but not yet committed with Set. While that
 * holds in memory mode, a timer blinks a warning and keeps the grid disabled. Save and load use
 * .pa.csv files.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using LaserGUI817.ControlClasses;
using System.IO;
using LaserGUI817.DataModels;
using System.Windows.Threading;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for PowerAttenuatorCalibrationPage.xaml
    /// </summary>
    public partial class PowerAttenuatorCalibrationPage : Page
    {
        /// <summary>
        /// Shared controller object; every device read and write, file load and table generation on
        /// this page goes through it.
        /// </summary>
        LaserGUI817.ControlClasses._Controller.Power_Functions pwr_controls = LaserGUI817.ControlClasses._Controller.CMD_CTRL.POWER_Functions;
        /// <summary>
        /// Set in BeginningEdit and read in CellEditEnding, so an edit's row and column come from
        /// the cell that was current when editing started.
        /// </summary>
        DataGridCellInfo previousCell;

        /// <summary>
        /// True after a file load succeeds, and false again after Get reads the device table.
        /// </summary>
        bool dataload;
        /// <summary>
        /// True after Set or Get and false after a load; a load without a commit is what makes the
        /// warning blink.
        /// </summary>
        bool memcommit;
        DispatcherTimer warningTimer;

        

        public PowerAttenuatorCalibrationPage()
        {
            InitializeComponent();
            
            BindData();
            
            page.Focusable = true;
            SetPAButton.Visibility = System.Windows.Visibility.Hidden;
            warnLbl.Visibility = System.Windows.Visibility.Hidden;

            warningTimer = new DispatcherTimer();
            warningTimer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            warningTimer.Tick += new EventHandler(memcommitWarning);

            // The row name column is added after these, so it takes display index 11 and the value
            // columns keep indexes 0 to 10.
            for (int i = 0; i < 11; i++)
            {
                DataGridTextColumn dc = new DataGridTextColumn();
                dc.Binding = new Binding("_" + i);
                dc.Header = (i * 10) + "%";
                PADataGrid.Columns.Add(dc);

            }
            
            DataGridTextColumn dc2 = new DataGridTextColumn();
            dc2.Binding = new Binding("RowName");
            dc2.Header = "";
            dc2.IsReadOnly = true;
           
            PADataGrid.Columns.Add(dc2);
            
            PADataGrid.ItemsSource = pwr_controls.POW_DATA.Pow_Atten_Table;
        }

        private void BindData()
        {
            
            Binding b = new Binding();
            b.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Path = new PropertyPath("PWR_SW_ON");
            b.Converter = new LaserGUI817.Converters.InverseBoolConverter();

            // Both the Set button and the memory edit radio are enabled only while PWR_SW_ON is
            // false.
            SetPAButton.SetBinding(Button.IsEnabledProperty, b);
            memEditRadio.SetBinding(RadioButton.IsEnabledProperty, b);
        }

        /// <summary>
        /// In memory mode with a loaded, uncommitted table, each 700 ms tick toggles the warning
        /// and keeps the grid disabled. In every other case the timer stops itself, hides the
        /// warning and re-enables the grid, so setting memcommit or switching to table mode ends
        /// the blink on the next tick.
        /// </summary>
        private void memcommitWarning(object sender, EventArgs e)
        {
            if (tableEditRadio.IsChecked == false)
            {
                if (!memcommit && dataload)
                {
                    if (commitwarning.Visibility == System.Windows.Visibility.Visible)
                    {
                        commitwarning.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        commitwarning.Visibility = System.Windows.Visibility.Visible;
                    }
                    PADataGrid.IsEnabled = false;
                }
                else
                {
                    warningTimer.Stop();
                    commitwarning.Visibility = System.Windows.Visibility.Hidden;
                    PADataGrid.IsEnabled = true;
                }
            }
            else
            {
                warningTimer.Stop();
                commitwarning.Visibility = System.Windows.Visibility.Hidden;
                PADataGrid.IsEnabled = true;
            }
        }

        private void tableEditRadio_Checked(object sender, RoutedEventArgs e)
        {
            // The null checks let the handler run before these named elements are assigned. Grid
            // enabling is left to the timer's next tick, which stops it and re-enables the grid.
            if (warnLbl != null)
            {
                warnLbl.Visibility = System.Windows.Visibility.Hidden;
            }
            if (SetPAButton != null)
            {
                SetPAButton.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void memEditRadio_Checked(object sender, RoutedEventArgs e)
        {
            warnLbl.Visibility = System.Windows.Visibility.Visible;
            SetPAButton.Visibility = System.Windows.Visibility.Visible;
            // Entering memory mode with a loaded, uncommitted table blocks cell edits until Set
            // commits it.
            if (dataload && !memcommit)
            {
                warningTimer.Start();
                PADataGrid.IsEnabled = false;
            }
            else
            {
                warningTimer.Stop();
                PADataGrid.IsEnabled = true;
            }
        }

        private void PADataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            previousCell = PADataGrid.CurrentCell;

            object o = previousCell.Item;
        }

        private void PADataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            int row_num = (previousCell.Item as LaserGUI817.DataModels.PowerControl_Data.PA_Row_Data)._rownum;

            // In table mode, or while the power switch flag is true, the edit stays local and the
            // row is marked WriteBack. Otherwise the cell goes to the device and WriteBack is
            // cleared.
            if (tableEditRadio.IsChecked == true || LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                pwr_controls.POW_DATA.Pow_Atten_Table[row_num].WriteBack = true;
                return;
            }
            else
            {
                pwr_controls.POW_DATA.Pow_Atten_Table[row_num].WriteBack = false;
            }

            // DisplayIndex counts from the first value column, so 0 is the _0 column.
            int col_num = previousCell.Column.DisplayIndex;

            // Outside row 0 the first column is neither sent nor read back; only row 0 has a
            // device call for it.
            if (row_num != 0 && col_num == 0)
            {
                return;
            }

            if (e.EditAction == DataGridEditAction.Cancel)
            {
                return;
            }

            TextBox t = e.EditingElement as TextBox;


            int set_val;

            // When the text is not an integer, nothing is sent and col_num keeps its display index
            // for the read-back below.
            if (int.TryParse(t.Text, out set_val))
            {
                int cur_val;
                // The current value is read through the row indexer with the display index; an
                // unchanged value returns before any device call or read-back.
                int.TryParse(pwr_controls.POW_DATA.Pow_Atten_Table[row_num][col_num], out cur_val);

                if( set_val == cur_val)  
                {
                    return;
                }

                if (row_num == 0 && col_num == 0)
                {
                    pwr_controls.Power_Set_0_percent(t.Text);
                }
                else
                {
                    // Device columns are one less than display indexes. Example: editing display
                    // index 3 in row 2 calls Power_Set_PA_Table(text, 2, 2).
                    col_num--;
                    pwr_controls.Power_Set_PA_Table(t.Text, row_num, col_num);
                }
            }
            // Reads back from the device after a send or a parse failure, so the cell shows the
            // device value and not the typed text. After the decrement, col_num is 0 for the 1%
            // cell, so a 1% edit in row 0 is read back by Get_0percent, which also reads row 0.
            if (row_num == 0 && col_num == 0)
            {
                pwr_controls.Power_Get_0_percent();
            }
            else
            {
                pwr_controls.Power_Get_PA_Table(row_num, col_num);
            }
        }

        private void SavePAButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog path = new System.Windows.Forms.SaveFileDialog();
            path.DefaultExt = "*.pa.csv";
            path.Filter = "PA File(*.pa.csv)|*.pa.csv";
            path.RestoreDirectory = false;
            if (path.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (path.FileName == "" || path.FileName.Length == 0)
                {
                    return;
                }

                // Copies every cell with headers through the clipboard to get CSV text, including
                // the row name column. The selection is then cleared and the clipboard emptied, so
                // anything the user had copied before is lost.
                PADataGrid.SelectionMode = DataGridSelectionMode.Extended;
                PADataGrid.SelectAllCells();
                PADataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, PADataGrid);
                String csv = Clipboard.GetText(TextDataFormat.CommaSeparatedValue);
                Com_Utility.SaveCSV(csv, path.FileName);
                PADataGrid.UnselectAllCells();
                Clipboard.Clear();
            }
        }

        private void SetPAButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting memcommit lets the next tick stop the warning and enable the grid.
            pwr_controls.Power_Set_PA_Table_Full();
            memcommit = true;
        }

        private void LoadPAButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog path = new System.Windows.Forms.OpenFileDialog();
            path.DefaultExt = "*.pa.csv";
            path.Filter = "PA File(*.pa.csv)|*.pa.csv";
            path.RestoreDirectory = false;

            if (path.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The flags change only if the load returns. On a format or overflow error a
                    // message box shows and the previous state stays; other exception types are
                    // not caught here.
                    pwr_controls.Power_Load_PA_Table(path.FileName);
                    dataload = true;
                    memcommit = false;
                    if (memEditRadio.IsChecked == true)
                    {
                        warningTimer.Start();
                    }
                }
                catch (System.FormatException fe)
                {
                    System.Windows.Forms.MessageBox.Show(fe.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
                catch (System.OverflowException oe)
                {
                    System.Windows.Forms.MessageBox.Show(oe.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
 
        }

        private void GetPAButton_Click(object sender, RoutedEventArgs e)
        {
            // A table read from the device counts as committed, so the warning stops and the grid
            // is re-enabled on the next tick.
            pwr_controls.Power_Get_PA_Table_Full();
            dataload = false;
            memcommit = true;
        }

        private void LoadPAvalues_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Convert.ToUInt16 throws FormatException for non-numeric text and
                // OverflowException outside 0 to 65535, such as "70000"; both show a message and
                // skip generation.
                ushort V_Start = Convert.ToUInt16(PAtableStart.Text);
                ushort V_Stop = Convert.ToUInt16(PAtableEnd.Text);

                pwr_controls.Power_Generate_PA_Table(V_Start, V_Stop);
            }
            catch (System.FormatException fe)
            {
                System.Windows.Forms.MessageBox.Show(fe.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            catch (System.OverflowException oe)
            {
                System.Windows.Forms.MessageBox.Show(oe.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }
    }
}
