/*
 * Shows a calibration page for ten-row FPS tables kept in the shared pulse-energy data. One grid
 * shows a single loaded table, and another shows eight stored tables whose headers and combo box
 * entries come from eight labels. page_Loaded calls SetUpTableAndBinding, which rebuilds the
 * columns and both combo lists and then calls BindData to tie buttons to the power switch and
 * header boxes to the labels. The combo boxes copy rows between the single-index entries and a
 * stored table. Buttons parse and clamp rows before sending them to the controller and reading
 * them back, and file buttons save or load tables.
 */
namespace ComTalk
{
    using LaserGUI817.ControlClasses;
    using static LaserGUI817.ControlClasses._Controller;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using LaserGUI817.Converters;

    /// <summary>
    /// Interaction logic for FPSCalibrationPage.xaml
    /// </summary>
    public partial class FPSCalibrationPage : Page
    {
        /// <summary>
        /// Shared pulse-energy controller object; every read, write, send and request on this page
        /// goes through it and its PE_DATA.
        /// </summary>
        private Pulse_Energy_Functions pe_control = CMD_CTRL.PE_Functions;

        /// <summary>
        /// One list is the ItemsSource of both combo boxes, so index n in either box means stored
        /// table n (0 to 7).
        /// </summary>
        List<string> comboboxItemList;

        public FPSCalibrationPage()
        {
            InitializeComponent();
            // Lets the page itself take keyboard focus, which the header KeyDown handlers and the
            // mouse-down handler use to pull focus out of a text box.
            page.Focusable = true;

            #region GENERATE TABLE RESPONSE BINDING
            //BUILD loaded table response
            DataGridTextColumn dataGridTextColumn = new DataGridTextColumn();
            // The loaded-table grid has one column, bound to the ROW property of each item in
            // FPS_Table; it is built once here rather than on every load.
            dataGridTextColumn.Binding = new System.Windows.Data.Binding("ROW");
            dataGridTextColumn.Header = "Loaded Table";
            LoadedFPStable.Columns.Add(dataGridTextColumn);
            LoadedFPStable.CanUserAddRows = false;
            LoadedFPStable.ItemsSource = pe_control.PE_DATA.FPS_Table;
            #endregion

            comboboxItemList = new List<string>();
        }

        #region SET UP/BINDING
        /// <summary>
        /// Rebuilds the eight stored-table columns and the combo list from the current labels, then
        /// binds buttons and header boxes; called on every page load and after labels are saved.
        /// </summary>
        private void SetUpTableAndBinding()
        {
            comboboxItemList.Clear();
            // Clearing first keeps repeated calls from stacking duplicate columns or combo
            // entries.
            FPStableGrid.Columns.Clear();

            #region GENERATE TABLE DISPLAY LIST BINDING
            //BUILD FPS tables from controller
            //this is done dynamically so that Grid rows can be added.

            DataGridTextColumn dataGridTextColumn;
            StringBuilder stringBuilder = new StringBuilder();

            // One pass per stored table: each pass adds one grid column and one combo entry, so
            // grid column i and combo index i refer to the same table.
            for (int i = 0; i < 8; i++)
            {

                dataGridTextColumn = new DataGridTextColumn();
                // Column i binds to a property named "_" plus i, so the items in FPS_Table_List
                // must expose _0 through _7.
                dataGridTextColumn.Binding = new System.Windows.Data.Binding("_" + i);

                stringBuilder.Clear();

                // Picks the label for table i+1; for example, if FPS_LBL3 is "50", column 2 gets
                // the header "50 KHz" and the combo entry "Table 3 (50 KHz)".
                switch (i)
                {
                    case 0: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL1 + " KHz");
                        comboboxItemList.Add("Table 1 (" + pe_control.PE_DATA.FPS_LBL1 + " KHz)");
                        break;
                    case 1: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL2 + " KHz");
                        comboboxItemList.Add("Table 2 (" + pe_control.PE_DATA.FPS_LBL2 + " KHz)");
                        break;
                    case 2: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL3 + " KHz");
                        comboboxItemList.Add("Table 3 (" + pe_control.PE_DATA.FPS_LBL3 + " KHz)");
                        break;
                    case 3: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL4 + " KHz");
                        comboboxItemList.Add("Table 4 (" + pe_control.PE_DATA.FPS_LBL4 + " KHz)");
                        break;
                    case 4: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL5 + " KHz");
                        comboboxItemList.Add("Table 5 (" + pe_control.PE_DATA.FPS_LBL5 + " KHz)");
                        break;
                    case 5: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL6 + " KHz");
                        comboboxItemList.Add("Table 6 (" + pe_control.PE_DATA.FPS_LBL6 + " KHz)");
                        break;
                    case 6: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL7 + " KHz");
                        comboboxItemList.Add("Table 7 (" + pe_control.PE_DATA.FPS_LBL7 + " KHz)");
                        break;
                    // Reached only when i is 7, since the loop stops before 8.
                    default: stringBuilder.Append(pe_control.PE_DATA.FPS_LBL8 + " KHz");
                        comboboxItemList.Add("Table 8 (" + pe_control.PE_DATA.FPS_LBL8 + " KHz)");
                        break;

                }

                dataGridTextColumn.Header = stringBuilder.ToString();


                FPStableGrid.Columns.Add(dataGridTextColumn);
            }
            //bind data to grids
            FPStableGrid.ItemsSource = pe_control.PE_DATA.FPS_Table_List;
            FPStableSelectComboBox.ItemsSource = comboboxItemList;
            comboBoxSaveTo.ItemsSource = comboboxItemList;
            // The list is changed in place, so both controls are refreshed explicitly to show the
            // new entries.
            FPStableSelectComboBox.Items.Refresh();
            comboBoxSaveTo.Items.Refresh();

            #endregion

            // Bindings are set after the columns and lists exist; since this runs on every
            // rebuild, the bindings are set again each time.
            BindData();
        }

        /// <summary>
        /// Ties button enablement to the system power switch and shows the eight labels in the
        /// header text boxes.
        /// </summary>
        private void BindData()
        {
            #region BUTTON BINDINGS

            Binding bind_to_power = new Binding();
            bind_to_power.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_to_power.Path = new PropertyPath("PWR_SW_ON");
            bind_to_power.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // The inverse converter enables the table-write and label-save buttons only while
            // PWR_SW_ON is false.
            bind_to_power.Converter = new InverseBoolConverter();

            FPSMemsetButton.SetBinding(Button.IsEnabledProperty, bind_to_power);
            lblSave_Btn.SetBinding(Button.IsEnabledProperty, bind_to_power);


            // A second binding without the converter enables the live-set and reload buttons only
            // while PWR_SW_ON is true.
            bind_to_power = new Binding();
            bind_to_power.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind_to_power.Path = new PropertyPath("PWR_SW_ON");
            bind_to_power.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            setLiveButton.SetBinding(Button.IsEnabledProperty, bind_to_power);
            reloadFPSButton.SetBinding(Button.IsEnabledProperty, bind_to_power);


            #endregion

            #region TEXT BINDINGS

            // bind text properties
            Binding bind_static_text_field = new Binding("FPS_LBL1");
            bind_static_text_field.Source = pe_control.PE_DATA;
            // One-way binding: label changes show in the box, but typing does not write back; the
            // KeyDown handlers and lblSave_Btn_Click read the text and store it themselves.
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader1.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL2");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader2.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL3");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader3.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL4");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader4.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL5");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader5.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL6");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader6.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL7");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader7.SetBinding(TextBox.TextProperty, bind_static_text_field);

            bind_static_text_field = new Binding("FPS_LBL8");
            bind_static_text_field.Source = pe_control.PE_DATA;
            bind_static_text_field.Mode = BindingMode.OneWay;
            FPSheader8.SetBinding(TextBox.TextProperty, bind_static_text_field);
            #endregion
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Updates table selected 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FPStableSelectComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int value = FPStableSelectComboBox.SelectedIndex;
            // A SelectedIndex of -1 means nothing is selected, which can happen when the shared
            // list is replaced or refreshed.
            if (value == -1) return;

            for (int i = 0; i < 10; ++i)
            {
                // Copies all ten rows of the chosen stored table into the single-index entries,
                // replacing what they held.
                pe_control.PE_DATA[i] = pe_control.PE_DATA[i, value];
            }
        }
        /// <summary>
        /// Updates table selected 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxSaveTo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int value = comboBoxSaveTo.SelectedIndex;
            // Skip the copy when the selection is cleared.
            if (value == -1) return;

            for (int i = 0; i < 10; ++i)
            {
                // The reverse of the load copy: the ten single-index entries overwrite stored
                // table value as soon as a table is picked.
                pe_control.PE_DATA[i, value] = pe_control.PE_DATA[i];
            }
        }

        /// <summary>
        /// Saves FPS Table to File
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            SaveFileDialog.DefaultExt = "*.fps.csv";
            SaveFileDialog.Filter = "FPS File(*.fps.csv)|*.fps.csv";
            SaveFileDialog.RestoreDirectory = false;

            // Nothing is written if the dialog is cancelled or returns an empty path.
            if (SaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (SaveFileDialog.FileName.Length > 0)
                {
                    FPStableGrid.SelectionMode = DataGridSelectionMode.Extended;
                    // The grid contents are exported through the clipboard: select every cell,
                    // copy with headers, then read the copy back as comma-separated text.
                    FPStableGrid.SelectAllCells();
                    FPStableGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                    ApplicationCommands.Copy.Execute(null, FPStableGrid);
                    String resultat = System.Windows.Clipboard.GetText(TextDataFormat.CommaSeparatedValue);
                    // The CSV text includes the "n KHz" header row taken from the column headers.
                    Com_Utility.SaveCSV(resultat, SaveFileDialog.FileName);

                    FPStableGrid.UnselectAllCells();
                    // Selection is undone and the clipboard is emptied, so whatever the user had
                    // on the clipboard before saving is lost.
                    System.Windows.Clipboard.Clear();                 
                }
            }
        }
        /// <summary>
        /// Loads FPS file to grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog SaveFileDialog = new System.Windows.Forms.OpenFileDialog();

            SaveFileDialog.DefaultExt = "*.fps.csv";
            SaveFileDialog.Filter = "FPS File(*.fps.csv)|*.fps.csv";
            SaveFileDialog.RestoreDirectory = false;

            if (SaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // Parsing happens in PE_Load_FPS_Table_File; only format and overflow errors
                    // are caught here, and any other exception passes up to the caller.
                    pe_control.PE_Load_FPS_Table_File(SaveFileDialog.FileName);
                }
                catch (FormatException fe)
                {
                    // Each caught failure shows its message and leaves without reporting success.
                    System.Windows.Forms.MessageBox.Show(fe.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }
                catch (OverflowException ove)
                {
                    System.Windows.Forms.MessageBox.Show(ove.Message, "Load Failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }
                
            }
            
        }
        /// <summary>
        /// Sets current set Table on Controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void setLiveButton_Click(object sender, RoutedEventArgs e)
        {
            ushort value;
            // Set when any row fails to parse, and checked before anything is sent.
            bool testForException = false;

            string[] data = new string[10];

            for (int i = 0; i < 10; ++i)
            {
                // Each row must parse as an unsigned 16-bit number, then values above 255 are
                // clamped; for example "300" is sent as "255", while "-1", "abc" or "70000" fail.
                if(ushort.TryParse(pe_control.PE_DATA[i], out value))
                {
                    if (value > 255)
                        value = 255;

                    data[i] = value.ToString();
                }
                else
                {
                    // A failed row is replaced with the text ERROR so the user can see which entry
                    // was rejected.
                    pe_control.PE_DATA[i] = "ERROR";
                    testForException = true;
                }
            }

            // The ten values are sent only if all of them parsed.
            if(testForException == false)
                pe_control.PE_Set_FPS_Entry(data);

            // Runs whether or not a send happened, requesting the entries back from the
            // controller.
            pe_control.PE_Get_FPS_Entry();
        }
        /// <summary>
        /// Sets selected Table on Controller
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FPSMemsetButton_Click(object sender, RoutedEventArgs e)
        {
            // Writes the stored table selected in the save-to box; with no selection nothing is
            // sent or requested.
            int index = comboBoxSaveTo.SelectedIndex;
            if (index == -1) return;

            ushort value;
            bool testForException = false;

            string[] data = new string[10];

            for (int i = 0; i < 10; ++i)
            {
                // Same parse-and-clamp rule as the live set, applied to column index of the stored
                // tables.
                if (ushort.TryParse(pe_control.PE_DATA[i, index], out value))
                {
                    if (value > 255)
                        value = 255;

                    data[i] = value.ToString();
                }
                else
                {
                    pe_control.PE_DATA[i, index] = "ERROR";
                    testForException = true;
                }
            }

            if (testForException == false)
                pe_control.PE_Set_FPS_Table(data, index);

            pe_control.PE_Get_FPS_Table(index);

        }

        private void reloadFPSButton_Click(object sender, RoutedEventArgs e)
        {
            // Only requests the entries from the controller; nothing is sent.
            pe_control.PE_Get_FPS_Entry();
        }

        private void page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking empty page space moves focus off any text box; Focusable was set in the
            // constructor for this.
            page.Focus();
        }
        #endregion

        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // The label heading row is shown only in factory mode and is checked on each load.
            FPSTableHeadingGrid.Visibility = DataLister.FactoryMode == true ? Visibility.Visible : Visibility.Collapsed;
            //set up table binding
            SetUpTableAndBinding();
        }

        /// <summary>
        /// Parses the eight header boxes, forces each to at least 1, sends them to the controller
        /// in pairs, requests them back, then rebuilds the columns and combo entries.
        /// </summary>
        private void lblSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            ushort value1, value2, value3, value4, value5, value6, value7, value8;
            ushort min_val = 1;

            // A failed parse sets the value to 0, so blank, negative, non-numeric or over-65535
            // text ends up as 0 before the minimum check.
            UInt16.TryParse(FPSheader1.Text, out value1);
            UInt16.TryParse(FPSheader2.Text, out value2);
            UInt16.TryParse(FPSheader3.Text, out value3);
            UInt16.TryParse(FPSheader4.Text, out value4);
            UInt16.TryParse(FPSheader5.Text, out value5);
            UInt16.TryParse(FPSheader6.Text, out value6);
            UInt16.TryParse(FPSheader7.Text, out value7);
            UInt16.TryParse(FPSheader8.Text, out value8);

            // Labels below 1 become 1; for example, an empty box or "0" is sent as "1".
            if (value1 < min_val) value1 = min_val;
            if (value2 < min_val) value2 = min_val;
            if (value3 < min_val) value3 = min_val;
            if (value4 < min_val) value4 = min_val;
            if (value5 < min_val) value5 = min_val;
            if (value6 < min_val) value6 = min_val;
            if (value7 < min_val) value7 = min_val;
            if (value8 < min_val) value8 = min_val;


            pe_control.PE_Set_Table_Label_1_2(value1.ToString(), value2.ToString());
            pe_control.PE_Set_Table_Label_3_4(value3.ToString(), value4.ToString());
            pe_control.PE_Set_Table_Label_5_6(value5.ToString(), value6.ToString());
            pe_control.PE_Set_Table_Label_7_8(value7.ToString(), value8.ToString());

            // Requests each label pair after sending.
            pe_control.PE_Get_Table_Label_1_2();
            pe_control.PE_Get_Table_Label_3_4();
            pe_control.PE_Get_Table_Label_5_6();
            pe_control.PE_Get_Table_Label_7_8();

            // Rebuilds the headers and combo entries from the current FPS_LBL values.
            SetUpTableAndBinding();
        }

        

        #region KEYBOARD EVENTS
        /// <summary>
        /// On Return, stores the parsed label (minimum 1, with unparsable text giving 1) directly
        /// into FPS_LBL1 without sending it to the controller, then moves focus to the page; the
        /// seven handlers below do the same for labels 2 to 8.
        /// </summary>
        private void FPSheader1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader1.Text, out value);
                if (value < min_val) value = min_val;
                // Only the local label changes here; lblSave_Btn_Click is what sends labels to the
                // controller.
                pe_control.PE_DATA.FPS_LBL1 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader2.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL2 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader3.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL3 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader4.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL4 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader5_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader5.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL5 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader6_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader6.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL6 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader7_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader7.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL7 = value.ToString();
                page.Focus();
            }
        }

        private void FPSheader8_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort value;
                ushort min_val = 1;

                UInt16.TryParse(FPSheader8.Text, out value);
                if (value < min_val) value = min_val;
                pe_control.PE_DATA.FPS_LBL8 = value.ToString();
                page.Focus();
            }
        }
        #endregion

    }
}
