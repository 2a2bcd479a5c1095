/*
 * Drives the burst design page for the laser: a table of up to 20 burst rows, single or continuous
 * AOM bursts, and an RGH group burst with group A and B pulse counts, a group delay and a pulse
 * interval. Entries are taken on the Return key, parsed and clamped, then sent through the shared
 * CMD_CTRL function objects. Device-reported values return through OneWay bindings built in
 * BindData. Page_Loaded picks the visible grids from the "RGH Burst Mode" status bit, binds, then
 * starts a 500 ms timer that sets init. The radio-button handlers ignore Checked events until init
 * is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using Common;
using LaserGUI817.Converters;
using System.Windows.Media;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for BurstSequenceDesignPage.xaml
    /// </summary>
    public partial class BurstSequenceDesignPage : Page
    {
        /// <summary>
        /// The page keeps no burst state of its own; it reads and writes these shared controller
        /// objects, chiefly burst_control.Burst_Data, which the grid and every binding use as their
        /// source.
        /// </summary>
        private Burst_Functions burst_control = CMD_CTRL.BURST_Funtions;
        private RGH_Functions rgh_control = CMD_CTRL.RGH_Burst_Functions;
        private Pulse_Functions pulse_control = CMD_CTRL.PULSE_Funtions;
        /// <summary>
        /// Queued as an ON then OFF pair by rghFireBurst_Btn_Click for one RGH single-shot burst;
        /// the text goes to Port_Controller.AddQue as it is.
        /// </summary>
        const string rghONCommand = "02070027012700000028";
        const string rghOFFCommand = "02070027012701000029";
        /// <summary>
        /// Gate for the radio-button Checked handlers. Page_Loaded clears it before BindData sets
        /// IsChecked through bindings, which raises Checked, so those events send nothing.
        /// delaytimer sets it again 500 ms later.
        /// </summary>
        bool init;
        /// <summary>Burst table columns, in the order of Burst_Set_Entry_For_Table's arguments.</summary>
        public enum ColumnID { PULSE_FREQ, PULSE_OFF_TIME, DELAY, PULSE_COUNT, PULSE_ENERGY, ENTIRE_COUNT }
        /// <summary>
        /// One-shot timer: its tick sets init and stops the timer, so each Start gives one 500 ms
        /// quiet period.
        /// </summary>
        System.Windows.Threading.DispatcherTimer delaytimer;
        /// <summary>
        /// One-shot timer: its tick turns the external gate on and stops it; SetRGHTimerValue can
        /// change its 4000 ms interval.
        /// </summary>
        System.Windows.Threading.DispatcherTimer rghSingleShotTimer;
        
        /// <summary>
        /// Builds the grid columns in code and sets the burst button text from the current shared
        /// state, so the text matches a burst already running when the page is created.
        /// </summary>
        public BurstSequenceDesignPage()
        {
            InitializeComponent();
            page.Focusable = true;

            delaytimer = new System.Windows.Threading.DispatcherTimer();
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);

            rghSingleShotTimer = new System.Windows.Threading.DispatcherTimer();
            rghSingleShotTimer.Interval = new TimeSpan(0, 0, 0, 0, 4000);
            rghSingleShotTimer.Tick += new EventHandler(rghSingleShotTimer_Tick); 

            //Init the dynamic burst table column
            var row_name = new DataGridTextColumn();
            // Row label column; read-only, so only the five data columns can be edited.
            row_name.Binding = new Binding("Row_Name");
            row_name.Header = "Table#";
            row_name.IsReadOnly = true;
            BurstDataGrid.Columns.Add(row_name);
            // Rows come only from addRowButton through AddTableRow, never from the grid's blank
            // new-row line.
            BurstDataGrid.CanUserAddRows = false;
            // Adds one column per ColumnID value before ENTIRE_COUNT, five in all. Column i binds
            // the property "_" + i, and the same index i is used as the column argument of the
            // Burst_Data[row, col] indexer in the handlers below.
            for (int i = 0; i < (int)ColumnID.ENTIRE_COUNT; i++)
            {
                var column = new DataGridTextColumn();
                column.Binding = new Binding("_" + i);
                if(i == (int)ColumnID.PULSE_FREQ)
                {
                    column.Header = "PRF(Hz)";
                }
                else if (i == (int)ColumnID.PULSE_OFF_TIME)
                {
                    column.Header = "Offtime(ns)";
                }
                else if (i == (int)ColumnID.DELAY)
                {
                    column.Header = "Delay(ms)";
                }
                else if (i == (int)ColumnID.PULSE_COUNT)
                {
                    column.Header = "Pulse Count";
                }
                else if (i == (int)ColumnID.PULSE_ENERGY)
                {
                    column.Header = "Pulse Energy(%)";
                }
                
                BurstDataGrid.Columns.Add(column);
            }

            // The grid edits the shared Burst_Table directly, so typed values sit there as text
            // until a send handler parses and normalizes them.
            BurstDataGrid.ItemsSource = burst_control.Burst_Data.Burst_Table;
            // Continuous_ON is checked first: a running continuous burst shows "Stop Burst"
            // whatever the mode flag says.
            if (burst_control.Burst_Data.Continuous_ON)
            {
                BurstButton.Content = "Stop Burst";
            }
            else if(!burst_control.Burst_Data.Single_Burst_Mode)
            {
                BurstButton.Content = "Start Burst";
            }
            else
            {
                BurstButton.Content = "Fire Burst";
            }
        }

        /// <summary>
        /// Runs once per Start: turns the external gate on, then stops so it does not repeat every
        /// interval.
        /// </summary>
        private void rghSingleShotTimer_Tick(object sender, EventArgs e)
        { 
            pulse_control.Pulse_Ext_Gate_ON();
            rghSingleShotTimer.Stop();
        }

        /// <summary>
        /// Ends the quiet period begun by Page_Loaded or a mode handler; after this the
        /// radio-button handlers act again.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            init = true;
            delaytimer.Stop();
        }


        /// <summary>
        /// Bind all the Text Boxes and radio button to the data binding class
        /// </summary>
        private void BindData()
        {
            // PWR_SW_ON drives IsEnabled of the send button and both BRF settings grids, so burst
            // settings can only be changed while it is true.
            Binding OpenTimeBind = new Binding();
            OpenTimeBind.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            OpenTimeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            OpenTimeBind.Path = new PropertyPath("PWR_SW_ON");

            SetBurstSettingsButton.SetBinding(Button.IsEnabledProperty, OpenTimeBind);
            BRFSettings_Grid.SetBinding(Grid.IsEnabledProperty, OpenTimeBind);
            PC_BRFSettingsGrid.SetBinding(Grid.IsEnabledProperty, OpenTimeBind);


            // Add and delete buttons follow CanAddRow and CanDeleteRow on the shared data, so
            // table size limits are enforced there, not here.
            Binding AddRowBind = new Binding();
            AddRowBind.Source = burst_control.Burst_Data;
            AddRowBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            AddRowBind.Path = new PropertyPath("CanAddRow");

            addRowButton.SetBinding(Button.IsEnabledProperty, AddRowBind);

            Binding DelRowBind = new Binding();
            DelRowBind.Source = burst_control.Burst_Data;
            DelRowBind.Path = new PropertyPath("CanDeleteRow");
            DelRowBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            deleteRowButton.SetBinding(Button.IsEnabledProperty, DelRowBind);


            // OneWay: typing never writes back. Only the Return handlers store a value, after
            // parsing and clamping it.
            Binding BrfMaxBind = new Binding();
            BrfMaxBind.Source = burst_control.Burst_Data;
            BrfMaxBind.Path = new PropertyPath("No_Pulse_Per_Burst");
            BrfMaxBind.Mode = BindingMode.OneWay;

            pulsePerBurstTextBox.SetBinding(TextBox.TextProperty, BrfMaxBind);

            Binding BrfFreqBind = new Binding();
            BrfFreqBind.Source = burst_control.Burst_Data;
            BrfFreqBind.Path = new PropertyPath("Brf_Freq");
            BrfFreqBind.Mode = BindingMode.OneWay;

            BRFTextBox.SetBinding(TextBox.TextProperty, BrfFreqBind);

            // Shows the internal frequency reported for the pulse controller; PRFTextBox_GotFocus
            // removes this binding while the user types.
            Binding PrfFreqBind = new Binding();
            PrfFreqBind.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            PrfFreqBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PrfFreqBind.Mode = BindingMode.OneWay;
            PrfFreqBind.Path = new PropertyPath("INTERNAL_FREQ");

            PRFTextBox.SetBinding(TextBox.TextProperty, PrfFreqBind);


            // Inverted Continuous_ON: both AOM mode radio buttons are disabled while a continuous
            // burst runs, so the mode cannot change mid-burst.
            Binding singleAOMBRFModeBind = new Binding();
            singleAOMBRFModeBind.Source = burst_control.Burst_Data;
            singleAOMBRFModeBind.Path = new PropertyPath("Continuous_ON");
            singleAOMBRFModeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            singleAOMBRFModeBind.Mode = BindingMode.OneWay;
            singleAOMBRFModeBind.Converter = new InverseBoolConverter();
            single_RadBtn.SetBinding(IsEnabledProperty, singleAOMBRFModeBind);
            cont_RadBtn.SetBinding(IsEnabledProperty, singleAOMBRFModeBind);

            // The burst button background follows Continuous_ON through BoolToCustomBG with its
            // default colours.
            Binding bgAOMRFColor = new Binding();
            bgAOMRFColor.Source = burst_control.Burst_Data;
            bgAOMRFColor.Path = new PropertyPath("Continuous_ON");
            bgAOMRFColor.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bgAOMRFColor.Mode = BindingMode.OneWay;
            bgAOMRFColor.Converter = new BoolToCustomBG();

            BurstButton.SetBinding(Button.BackgroundProperty, bgAOMRFColor);

   
            // Single_Burst_Mode checks the single button and enables the pulses-per-burst box; a
            // separate inverted binding below does the opposite for the continuous button and the
            // BRF box.
            Binding SingleModeBind = new Binding();
            SingleModeBind.Source = burst_control.Burst_Data;
            SingleModeBind.Path = new PropertyPath("Single_Burst_Mode");
            SingleModeBind.Mode = BindingMode.OneWay;

            single_RadBtn.SetBinding(RadioButton.IsCheckedProperty, SingleModeBind);
            pulsePerBurstTextBox.SetBinding(TextBox.IsEnabledProperty, SingleModeBind);

            Binding ContModeBind = new Binding();
            ContModeBind.Source = burst_control.Burst_Data;
            ContModeBind.Path = new PropertyPath("Single_Burst_Mode");
            ContModeBind.Mode = BindingMode.OneWay;
            ContModeBind.Converter = new InverseBoolConverter();

            cont_RadBtn.SetBinding(RadioButton.IsCheckedProperty, ContModeBind);
            BRFTextBox.SetBinding(TextBox.IsEnabledProperty, ContModeBind);


            // The enable button shows one of two labels by RGH_Enabled; rghEnable_Btn_Click
            // toggles that state, and this binding updates the label once the status is read back.
            Binding RGHEnabledBinding = new Binding();
            RGHEnabledBinding.Source = burst_control.Burst_Data;
            RGHEnabledBinding.Path = new PropertyPath("RGH_Enabled");
            RGHEnabledBinding.Mode = BindingMode.OneWay;
            RGHEnabledBinding.Converter = new BoolToTextConverter("Disable", "Enable");
            rghEnable_Btn.SetBinding(Button.ContentProperty, RGHEnabledBinding);

            Binding RGHDelayBinding = new Binding();
            RGHDelayBinding.Source = burst_control.Burst_Data;
            RGHDelayBinding.Path = new PropertyPath("RGH_Group_Delay");
            RGHDelayBinding.Mode = BindingMode.OneWay;
            BurstSetDelay.SetBinding(TextBox.TextProperty, RGHDelayBinding);

            Binding RGHPulseCountABinding = new Binding();
            RGHPulseCountABinding.Source = burst_control.Burst_Data;
            RGHPulseCountABinding.Path = new PropertyPath("RGH_No_Pulses_GrpA");
            RGHPulseCountABinding.Mode = BindingMode.OneWay;
            BRFPulseCountA.SetBinding(TextBox.TextProperty, RGHPulseCountABinding);
            
            Binding RGHPulseCountBBinding = new Binding();
            RGHPulseCountBBinding.Source = burst_control.Burst_Data;
            RGHPulseCountBBinding.Path = new PropertyPath("RGH_No_Pulses_GrpB");
            RGHPulseCountBBinding.Mode = BindingMode.OneWay;
            BRFPulseCountB.SetBinding(TextBox.TextProperty, RGHPulseCountBBinding);

            Binding RGHPulseIntervalBinding = new Binding();
            RGHPulseIntervalBinding.Source = burst_control.Burst_Data;
            RGHPulseIntervalBinding.Path = new PropertyPath("RGH_Pulse_Interval");
            RGHPulseIntervalBinding.Mode = BindingMode.OneWay;
            pulseInterval_Txtbx.SetBinding(TextBox.TextProperty, RGHPulseIntervalBinding);

            // The timing-board label's visibility follows RGH_Has_Timing_Board through an
            // inverting converter.
            Binding RGHTimingBoardVisibleBinding = new Binding();
            RGHTimingBoardVisibleBinding.Source = burst_control.Burst_Data;
            RGHTimingBoardVisibleBinding.Path = new PropertyPath("RGH_Has_Timing_Board");
            RGHTimingBoardVisibleBinding.Converter = new InverseBooleanToVisibility();
            timingBD_Lbl.SetBinding(Label.VisibilityProperty, RGHTimingBoardVisibleBinding);

            // Without a timing board the interval grid, both group count boxes, the group delay
            // box and the PRF box are disabled, because this binding feeds the raw bool to
            // IsEnabled.
            Binding RGHTimingBoardEnabledBinding = new Binding();
            RGHTimingBoardEnabledBinding.Source = burst_control.Burst_Data;
            RGHTimingBoardEnabledBinding.Path = new PropertyPath("RGH_Has_Timing_Board");
            PulseInterval_Grid.SetBinding(UserControl.IsEnabledProperty, RGHTimingBoardEnabledBinding);
            BRFPulseCountA.SetBinding(TextBox.IsEnabledProperty, RGHTimingBoardEnabledBinding);
            BRFPulseCountB.SetBinding(TextBox.IsEnabledProperty, RGHTimingBoardEnabledBinding);
            BurstSetDelay.SetBinding(TextBox.IsEnabledProperty, RGHTimingBoardEnabledBinding);
            PRFTextBox.SetBinding(TextBox.IsEnabledProperty, RGHTimingBoardEnabledBinding);


            // The RGH fire button turns red or lime by the external gate status from status 28h.
            Binding extGateBinding = new Binding();
            extGateBinding.Source = pulse_control.PULSE_DATA;
            extGateBinding.Path = new PropertyPath("STAT28_EXT_GATE");
            extGateBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            extGateBinding.Mode = BindingMode.OneWay;
            extGateBinding.Converter = new BoolToCustomBG(Colors.Red, Colors.Lime);
            rghFireBurst_Btn.SetBinding(Button.BackgroundProperty, extGateBinding);


            //Setup RGH Mode Binding
            Binding RGHModeBind = new Binding("RGH_Single_Burst_Mode");
            RGHModeBind.Source = burst_control.Burst_Data;
            RGHModeBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RGHModeBind.Mode = BindingMode.OneWay;
            rghSingle_RadBtn.SetBinding(RadioButton.IsCheckedProperty, RGHModeBind);

            //Setup RGH Mode Binding
            Binding RGHMode2Bind = new Binding("RGH_Single_Burst_Mode");
            RGHMode2Bind.Source = burst_control.Burst_Data;
            RGHMode2Bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            RGHMode2Bind.Mode = BindingMode.OneWay;
            RGHMode2Bind.Converter = new InverseBoolConverter();
            rghCont_RadBtn.SetBinding(RadioButton.IsCheckedProperty, RGHMode2Bind);

            //Setup RGH Button Text
            Binding rghFileTextBinding = new Binding("STAT28_EXT_GATE");
            rghFileTextBinding.Source = pulse_control.PULSE_DATA;
            rghFileTextBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            rghFileTextBinding.Mode = BindingMode.OneWay;
            if (burst_control.Burst_Data.RGH_Single_Burst_Mode)
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Fire Burst", " ");
            }
            else
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Start Burst", "Stop Burst");
            }

            rghFireBurst_Btn.SetBinding(Button.ContentProperty, rghFileTextBinding);
        }

        /// <summary>
        /// init is cleared before BindData so the Checked events its IsChecked bindings raise are
        /// ignored; delaytimer re-enables the handlers 500 ms later.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        { 
            init = false;
            InitializeScreen();
            BindData();
            delaytimer.Start();
            
        }

        /// <summary>
        /// The status bit "RGH Burst Mode" chooses the layout: when set, the PC BRF grid shows and
        /// both AOM BRF grids hide; when clear, the reverse. The pulse interval grid shows only in
        /// RGH mode with SuperUserMode on.
        /// </summary>
        private void InitializeScreen()
        {
            Visibility hidden = Visibility.Hidden;
            Visibility visible = Visibility.Visible;

            StatusWord sw = DataLister.GuiPulseStatusWord;
            bool rghMode = sw.GetBit("RGH Burst Mode"); 
            
            PC_BRFSettingsGrid.Visibility = rghMode ? visible : hidden;
            if (rghMode)
            {
                PulseInterval_Grid.Visibility = DataLister.SuperUserMode ?visible : hidden;
            }
            else
            {
                PulseInterval_Grid.Visibility = hidden;
            }
            AOM_BRFSettingsGrid.Visibility = rghMode ? hidden : visible;
            BRFSettings_Grid.Visibility = rghMode ? hidden : visible;

            //check settings in bin file for pri limits
            CMD_CTRL.PULSE_Funtions.PULSE_DATA.PRFUserLimitEnabled = DataLister.GuiOverallStatusWord.GetBit("PRF Limits");
        }

        /// <summary>
        /// Caps the typed BRF at the highest rate the current table allows. For example, if
        /// calcBrfMax gives 17 and the user types 100, 17 is stored. The minimum period and last
        /// row found on the way are saved too.
        /// </summary>
        private void BRFTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint v1;
                // Text that does not parse leaves v1 at 0, so a bad entry stores a BRF of 0 rather
                // than an error.
                uint.TryParse(BRFTextBox.Text, out v1);
                double period; int ent;
                uint temp1 = (uint)calcBrfMax(out period, out ent);
                burst_control.Burst_Data.Brf_Minimum_Period = period;
                burst_control.Burst_Data.Last_Table_Entry = ent;
                if (v1 > temp1)
                    v1 = temp1;
                
                BRFTextBox.Text = v1.ToString();
                burst_control.Burst_Data.Brf_Freq = BRFTextBox.Text;
                // Pulses per burst is derived as BRF times brfscalefactor plus one and kept in
                // step with every BRF change.
                burst_control.Burst_Data.No_Pulse_Per_Burst = (v1 * burst_control.Burst_Data.brfscalefactor + 1).ToString();
                // Moving focus to the page fires BRFTextBox_LostFocus, which restores the Brf_Freq
                // binding.
                page.Focus();
            }
        }

        private void pulsePerBurstTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort v1;
                // Non-numeric text or a value above 65535 fails the parse and becomes 0.
                ushort.TryParse(pulsePerBurstTextBox.Text, out v1);
                pulsePerBurstTextBox.Text = v1.ToString();
                burst_control.Burst_Data.No_Pulse_Per_Burst = pulsePerBurstTextBox.Text;
                page.Focus();
            }
        }

        private void addRowButton_Click(object sender, RoutedEventArgs e)
        {
            burst_control.Burst_Data.AddTableRow();
        }

        private void deleteRowButton_Click(object sender, RoutedEventArgs e)
        {
            burst_control.Burst_Data.DeleteTableRow();
        }

        /// <summary>
        /// Normalizes every table row in place, sends each row up to the first with a PRF of 0,
        /// then zeros the rest of the device table. Missing or non-numeric fields become 0, so the
        /// grid afterwards shows exactly the values sent.
        /// </summary>
        private void SetBurstSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            uint v1;
            ushort v2, v3, v4;
            float v5;

            int lastEntry = 0;
            int i = 0;
            for (i = 0; i < burst_control.Burst_Data.Burst_Table.Count; i++)
            {
                // Set before the PRF test, so when a zero-PRF row ends the loop, lastEntry holds
                // that row's index.
                lastEntry = i;
                uint.TryParse(burst_control.Burst_Data[i, 0], out v1);
                burst_control.Burst_Data[i, 0] = v1.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 1], out v2);
                burst_control.Burst_Data[i, 1] = v2.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 2], out v3);
                // A row with a nonzero PRF gets a column-2 value of at least 1; a row whose PRF is
                // 0 is left at 0.
                if (v1 != 0 && v3 == 0)
                    v3 = 1;
                burst_control.Burst_Data[i, 2] = v3.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 3], out v4);
                burst_control.Burst_Data[i, 3] = v4.ToString();
                float.TryParse(burst_control.Burst_Data[i, 4], out v5);
                // Column 4 is clamped to 0..100; for example, 120 becomes 100 and -5 becomes 0.
                if (v5 > 100)
                    v5 = 100;
                else if (v5 < 0)
                    v5 = 0;
                burst_control.Burst_Data[i, 4] = v5.ToString();
                // The first zero-PRF row ends the table: it is normalized in the grid but not
                // sent, and every later row is ignored.
                if (v1 == 0)
                    break;
                burst_control.Burst_Set_Entry_For_Table(i.ToString(), burst_control.Burst_Data[i, 0], burst_control.Burst_Data[i, 1],
                                                        burst_control.Burst_Data[i, 2], burst_control.Burst_Data[i, 3], burst_control.Burst_Data[i, 4]);
            }
            burst_control.Burst_Data.Last_Table_Entry = lastEntry;
            // The device table has 20 slots. Every slot from the first unsent row on is cleared
            // with zeros, so rows left over from an earlier longer table do not fire.
            for (int j = i; j < 20; j++)
            {
                burst_control.Burst_Set_Entry_For_Table(j.ToString(), "0", "0", "0", "0", "0");
            }
        }

        /// <summary>
        /// Estimates the shortest burst period in seconds from the table and returns its
        /// reciprocal, rounded up, in Hz. Starting from 2 ms, each row with a nonzero PRF adds 1000
        /// × count / PRF plus its delay. The division is integer division. For example, one row of
        /// 1000 Hz, 50 pulses and 10 ms gives 2 + 50 + 10 = 62 ms, a period of 0.062 s, and
        /// ceiling(16.13) = 17.
        /// </summary>
        private uint calcBrfMax(out double period, out int lasttable_entry)
        {
            double time = 2;
            lasttable_entry = 0;
            for (int i = 0; i < 20; i++)
            {
                ushort response;
                ushort v0, v2;
                ushort.TryParse(burst_control.Burst_Data[i, (int)ColumnID.PULSE_COUNT], out response);
                ushort.TryParse(burst_control.Burst_Data[i, (int)ColumnID.PULSE_FREQ], out v0);
                ushort.TryParse(burst_control.Burst_Data[i, (int)ColumnID.DELAY], out v2);

                // A zero PRF ends the scan, which also keeps the division from dividing by zero;
                // lasttable_entry stays at the last nonzero row, or 0 if the first row is zero.
                if (v0 == 0) 
                    break;
                lasttable_entry = i;
                time += 1000 * response / v0 + v2;
            }
            period = time / 1000;
            
            return (uint)Math.Ceiling((1 / period));
        }

        /// <summary>
        /// Switches the AOM burst to single mode: the pulses-per-burst box becomes editable, the
        /// BRF box is disabled and the button reads "Fire Burst".
        /// </summary>
        private void single_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            burst_control.Burst_Data.Single_Burst_Mode = true;
            pulsePerBurstTextBox.IsEnabled = true;
            
            burst_control.Burst_Data.Single_Burst_Mode = true;
            BurstButton.Content = "Fire Burst";
            BRFTextBox.IsEnabled = false;
        }

        /// <summary>
        /// Switches to continuous mode and recalculates what that mode needs. Clearing init and
        /// restarting delaytimer makes any further Checked event within 500 ms do nothing.
        /// </summary>
        private void cont_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;
            burst_control.Burst_Data.Single_Burst_Mode = false;

            pulsePerBurstTextBox.IsEnabled = false;
            BRFTextBox.IsEnabled = true;

            ushort v1;
            ushort.TryParse(burst_control.Burst_Data.Brf_Freq, out v1);
            // Pulses per burst is rebuilt from the stored BRF with the same formula used in
            // BRFTextBox_KeyDown; text that does not parse counts as a BRF of 0, giving 1.
            burst_control.Burst_Data.No_Pulse_Per_Burst = (v1 * burst_control.Burst_Data.brfscalefactor + 1).ToString();
            double period; int ent;
            calcBrfMax(out period, out ent);
            burst_control.Burst_Data.Brf_Minimum_Period = period;
            burst_control.Burst_Data.Last_Table_Entry = ent;
           
            burst_control.Burst_Data.Single_Burst_Mode = false;
            BurstButton.Content = "Start Burst";

            delaytimer.Start();
        }

        /// <summary>
        /// Puts RGH into single-shot mode. It turns the gate on, re-reads status 28h so
        /// STAT28_EXT_GATE and the button update, and rebuilds the button text binding for the new
        /// mode. init is cleared until delaytimer runs again.
        /// </summary>
        private void rghSingle_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (init == false)
                return;
            init = false;

            pulse_control.Pulse_Ext_Gate_ON();
            pulse_control.Pulse_Get_Stat_28h();
           

            burst_control.Burst_Data.RGH_Single_Burst_Mode = true;
            //Setup RGH Button Text
            Binding rghFileTextBinding = new Binding("STAT28_EXT_GATE");
            rghFileTextBinding.Source = pulse_control.PULSE_DATA;
            rghFileTextBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            rghFileTextBinding.Mode = BindingMode.OneWay;
            if (burst_control.Burst_Data.RGH_Single_Burst_Mode)
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Fire Burst", " ");
            }
            else
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Start Burst", "Stop Burst");
            }

            rghFireBurst_Btn.SetBinding(Button.ContentProperty, rghFileTextBinding);

            // With a timing board, single-shot mode forces group B to 0 pulses and recomputes PC
            // window 1 with B = 0. For example, a default of 100, A = 10, an interval of 2.5 and a
            // delay of 3 give 100 + 25 + 3 = 128.
            if(burst_control.Burst_Data.RGH_Has_Timing_Board)
            {
                ushort count = 0;

                BRFPulseCountB.Text = count.ToString();
                rgh_control.Set_No_Pulses_GrpB(BRFPulseCountB.Text);

                uint val;
                uint.TryParse(burst_control.Burst_Data.PC_Win1_Default, out val);
                ushort count2, count1;
                ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpA, out count1);
                count2 = count; 
                double delay, interval;
                double.TryParse(burst_control.Burst_Data.RGH_Group_Delay, out delay);
                double.TryParse(burst_control.Burst_Data.RGH_Pulse_Interval, out interval);
                val = CalcPcWin1Val(val, count1, count2, interval, delay);
                CMD_CTRL.PCFunctions.PC_Set_Window1(val.ToString());
                CMD_CTRL.PCFunctions.PC_Get_Window_Delay();

                // Reads the pulse counts back so the group count boxes show the device values.
                rgh_control.Get_No_Pulses();

            }

            delaytimer.Start();
        }

        /// <summary>
        /// Puts RGH into continuous mode: the gate goes on, status 28h is re-read and the button
        /// text binding is rebuilt with the start/stop labels. Unlike single-shot mode, the group
        /// counts and the PC window are left unchanged.
        /// </summary>
        private void rghCont_RadBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            init = false;

            pulse_control.Pulse_Ext_Gate_ON();
            pulse_control.Pulse_Get_Stat_28h();
             

            burst_control.Burst_Data.RGH_Single_Burst_Mode = false;

            //Setup RGH Button Text
            Binding rghFileTextBinding = new Binding("STAT28_EXT_GATE");
            rghFileTextBinding.Source = pulse_control.PULSE_DATA;
            rghFileTextBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            rghFileTextBinding.Mode = BindingMode.OneWay;
            if (burst_control.Burst_Data.RGH_Single_Burst_Mode)
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Fire Burst", " ");
            }
            else
            {
                rghFileTextBinding.Converter = new BoolToTextConverter("Start Burst", "Stop Burst");
            }

            rghFireBurst_Btn.SetBinding(Button.ContentProperty, rghFileTextBinding);

            delaytimer.Start();
        }
        
        /// <summary>
        /// Used when a continuous burst starts: it normalizes and sends rows as
        /// SetBurstSettingsButton_Click does. lastentry advances only on rows that were sent, and
        /// that row is then sent again with a stretched delay so the whole burst fills Brf_Period.
        /// </summary>
        private void SetUpBurstTable()
        {
            uint v1 = 0;
            ushort v2 = 0, v3 = 0, v4 = 0;
            float v5 = 0;
            int lastentry = 0;
            int i;
            for (i = 0; i < burst_control.Burst_Data.Burst_Table.Count; i++)
            {
                uint.TryParse(burst_control.Burst_Data[i, 0], out v1);
                burst_control.Burst_Data[i, 0] = v1.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 1], out v2);
                burst_control.Burst_Data[i, 1] = v2.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 2], out v3);
                if (v1 != 0 && v3 == 0)
                    v3 = 1;
                burst_control.Burst_Data[i, 2] = v3.ToString();
                ushort.TryParse(burst_control.Burst_Data[i, 3], out v4);
                burst_control.Burst_Data[i, 3] = v4.ToString();
                float.TryParse(burst_control.Burst_Data[i, 4], out v5);
                if (v5 > 100)
                    v5 = 100;
                else if (v5 < 0)
                    v5 = 0;
                burst_control.Burst_Data[i, 4] = v5.ToString();
                if (v1 == 0)
                    break;
                lastentry = i;
                burst_control.Burst_Set_Entry_For_Table(i.ToString(), burst_control.Burst_Data[i, 0], burst_control.Burst_Data[i, 1],
                                                        burst_control.Burst_Data[i, 2], burst_control.Burst_Data[i, 3], burst_control.Burst_Data[i, 4]);
            }
            // The stretch adds the gap between the BRF period and the minimum period, in ms, to
            // column 2 of the last row as sent. For example, a period of 0.1 s, a minimum of 0.017 s
            // and a stored value of 5 give 83 + 5 = 88. The cast to ushort drops the fraction. The
            // table keeps the stored value, so the next start stretches it afresh.
            ushort.TryParse(burst_control.Burst_Data[lastentry, 2], out v3);

            double delayVal = ((burst_control.Burst_Data.Brf_Period - burst_control.Burst_Data.Brf_Minimum_Period) * 1000 + v3);
            v3 = (ushort)delayVal;
            burst_control.Burst_Data.Last_Table_Entry = lastentry;
            
            burst_control.Burst_Set_Entry_For_Table(lastentry.ToString(), burst_control.Burst_Data[lastentry, 0], burst_control.Burst_Data[lastentry, 1],
                                                        v3.ToString(), burst_control.Burst_Data[lastentry, 3], burst_control.Burst_Data[lastentry, 4]);
            // Zeros every device slot after the last sent row, up to slot 19.
            for (i = lastentry + 1; i < 20; i++)
            {
                burst_control.Burst_Set_Entry_For_Table(i.ToString(), "0", "0", "0", "0", "0");
            }
        }

        /// <summary>
        /// Single mode fires one burst of No_Pulse_Per_Burst pulses. Continuous mode toggles: start
        /// loads the table first and only then sets Continuous_ON and starts
        /// MainWindow.Burst_Timer; stop clears the flag and stops the timer.
        /// </summary>
        private void BurstButton_Click(object sender, RoutedEventArgs e)
        {
            ushort v2, v3;
            if (single_RadBtn.IsChecked == true)
            {
                // A count that is non-numeric or above 65535 becomes 0, and the normalized count
                // is written back before it is used, so the field shows what was fired.
                ushort.TryParse(CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst, out v2);
                CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst = v2.ToString();
                CMD_CTRL.BURST_Funtions.Burst_Fire_Cycle(CMD_CTRL.BURST_Funtions.Burst_Data.No_Pulse_Per_Burst);
            }
            else if (cont_RadBtn.IsChecked == true)
            {
                if (!burst_control.Burst_Data.Continuous_ON)
                {
                    SetUpBurstTable();
                    ushort.TryParse(burst_control.Burst_Data.Brf_Freq, out v3);
                    // Pulses per burst is recomputed from the stored BRF each time a burst starts,
                    // with the same formula used elsewhere on the page.
                    burst_control.Burst_Data.No_Pulse_Per_Burst = (v3 * burst_control.Burst_Data.brfscalefactor + 1).ToString();
                    burst_control.Burst_Data.Continuous_ON = true;
                    BurstButton.Content = "Stop Burst";
                    MainWindow.Burst_Timer.Start();
                }
                else
                {
                    burst_control.Burst_Data.Continuous_ON = false;
                    BurstButton.Content = "Start Burst";
                    MainWindow.Burst_Timer.Stop();
                }
            }

        }

        private void rghFireBurst_Btn_Click(object sender, RoutedEventArgs e)
        {
            //order matters multiple start signals while in burst one shot mode cause things to move around 
            if (burst_control.Burst_Data.RGH_Single_Burst_Mode)
            {
                Port_Controller.AddQue(rghONCommand);
                Port_Controller.AddQue(rghOFFCommand);
            }
            else
            {
                // Continuous RGH toggles the gate from the last reported status, then re-reads
                // status 28h so the flag, the button colour and the button text follow the device.
                if (pulse_control.PULSE_DATA.STAT28_EXT_GATE)
                {
                    pulse_control.Pulse_Ext_Gate_OFF();
                }
                else
                {
                    pulse_control.Pulse_Ext_Gate_ON();
                }
                pulse_control.Pulse_Get_Stat_28h(); 
            }
              
        }

        /// <summary>
        /// Toggles RGH by the last known RGH_Enabled, then reads the status so the flag and the
        /// button label refresh.
        /// </summary>
        private void rghEnable_Btn_Click(object sender, RoutedEventArgs e)
        {
            if(burst_control.Burst_Data.RGH_Enabled)
            {
                rgh_control.RGH_Disable();
            }
            else
            {
                rgh_control.RGH_Enable(); 
            }
            rgh_control.Get_RGH_Status();
        }

        /// <summary>
        /// On Return, a valid group A count is sent and PC window 1 is recomputed with the stored
        /// group B, delay and interval. Text that does not parse shows "ERROR" and sends nothing.
        /// </summary>
        private void BRFPulseCountA_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key ==Key.Return)
            {
                ushort val;
                if(ushort.TryParse(BRFPulseCountA.Text, out val))
                {
                    BRFPulseCountA.Text = val.ToString();
                    rgh_control.Set_No_Pulses_GrpA(BRFPulseCountA.Text);

                    uint winVal;
                    uint.TryParse(burst_control.Burst_Data.PC_Win1_Default, out winVal);
                    // The new A count is used directly rather than being read back from
                    // RGH_No_Pulses_GrpA.
                    ushort pulseB, pulseA = val;
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpB, out pulseB);
                    double delay, interval;
                    double.TryParse(burst_control.Burst_Data.RGH_Group_Delay, out delay);
                    double.TryParse(burst_control.Burst_Data.RGH_Pulse_Interval, out interval);
                    winVal = CalcPcWin1Val(winVal, pulseA, pulseB, interval, delay);
                    CMD_CTRL.PCFunctions.PC_Set_Window1(winVal.ToString());
                    CMD_CTRL.PCFunctions.PC_Get_Window_Delay();
                    
                    rgh_control.Get_No_Pulses();

                    //refocus so the text is cleared
                    mainGrid.Focus();
                }
                else
                {
                    BRFPulseCountA.Text = "ERROR";
                }
                // Runs on both paths, so the counts are re-read whether or not the entry parsed.
                rgh_control.Get_No_Pulses();


            }
        }

        /// <summary>
        /// Mirror of BRFPulseCountA_KeyDown: the typed B count is used directly and the stored
        /// group A count is read from Burst_Data.
        /// </summary>
        private void BRFPulseCountB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort val;
                if (ushort.TryParse(BRFPulseCountB.Text, out val))
                {
                    BRFPulseCountB.Text = val.ToString();
                    rgh_control.Set_No_Pulses_GrpB(BRFPulseCountB.Text);

                    uint winVal;
                    uint.TryParse(burst_control.Burst_Data.PC_Win1_Default, out winVal);
                    ushort pulseB = val, pulseA;
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpA, out pulseA);
                    double delay, interval;
                    double.TryParse(burst_control.Burst_Data.RGH_Group_Delay, out delay);
                    double.TryParse(burst_control.Burst_Data.RGH_Pulse_Interval, out interval);
                    winVal = CalcPcWin1Val(winVal, pulseA, pulseB, interval, delay);
                    CMD_CTRL.PCFunctions.PC_Set_Window1(winVal.ToString());
                    CMD_CTRL.PCFunctions.PC_Get_Window_Delay();
                   
                    rgh_control.Get_No_Pulses();

                    //refocus so the text is cleared
                    mainGrid.Focus();
                }
                else
                {
                    BRFPulseCountB.Text = "ERROR";
                }
                rgh_control.Get_No_Pulses();

            }
        }

        /// <summary>
        /// The group delay is capped at 6553.5 and rounded to 0.1 before sending; for example, 7000
        /// becomes 6553.5 and 12.34 becomes 12.3. PC window 1 is then recomputed with the new
        /// delay.
        /// </summary>
        private void BurstSetDelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(BurstSetDelay.Text, out val))
                {
                    double maxVal = 6553.5;
                    if(val > maxVal)
                    {
                        val = maxVal;
                    }
                    val = Math.Round(val, 1);
                    BurstSetDelay.Text = val.ToString();
                    rgh_control.Set_Group_Delay(BurstSetDelay.Text);

                    uint winVal;
                    uint.TryParse(burst_control.Burst_Data.PC_Win1_Default, out winVal);
                    ushort pulseA, pulseB;
                    double delay = val;
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpA, out pulseA);
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpB, out pulseB);
                    double interval;
                    double.TryParse(burst_control.Burst_Data.RGH_Pulse_Interval, out interval);
                    winVal = CalcPcWin1Val(winVal, pulseA, pulseB, interval, delay);
                    CMD_CTRL.PCFunctions.PC_Set_Window1(winVal.ToString());
                    CMD_CTRL.PCFunctions.PC_Get_Window_Delay();
                    
                    //refocus so the text is cleared
                    mainGrid.Focus();
                }
                else
                {
                    BurstSetDelay.Text = "ERROR";
                }
                // Re-reads the group delay from the device whether or not the entry parsed.
                rgh_control.Get_Group_Delay();

            }
        }

        /// <summary>
        /// The pulse interval is rounded to 0.1 with no range clamp, sent, and used in place of the
        /// stored interval to recompute PC window 1.
        /// </summary>
        private void pulseInterval_Txtbx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                double val;
                if (double.TryParse(pulseInterval_Txtbx.Text, out val))
                {
                    val = Math.Round(val, 1);
                    pulseInterval_Txtbx.Text = val.ToString();
                    rgh_control.Set_Pulse_Interval(pulseInterval_Txtbx.Text);

                    uint winVal;
                    uint.TryParse(burst_control.Burst_Data.PC_Win1_Default, out winVal);
                    ushort pulseA, pulseB;
                    double interval = val, delay;
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpA, out pulseA);
                    ushort.TryParse(burst_control.Burst_Data.RGH_No_Pulses_GrpB, out pulseB);
                    double.TryParse(burst_control.Burst_Data.RGH_Group_Delay, out delay);
                    winVal = CalcPcWin1Val(winVal, pulseA, pulseB, interval, delay);
                    CMD_CTRL.PCFunctions.PC_Set_Window1(winVal.ToString());
                    CMD_CTRL.PCFunctions.PC_Get_Window_Delay();

                    //refocus so the text is cleared
                    mainGrid.Focus();
                }
                else
                {
                    pulseInterval_Txtbx.Text = "ERROR";
                }

                rgh_control.Get_Pulse_Interval();
            }

        }

        /// <summary>
        /// A valid PRF is first clamped to the user limits when PRFUserLimitEnabled is set, then to
        /// 1..300000. For example, with limits of 1000..50000, an entry of 60000 becomes 50000.
        /// With limits off, 0 becomes 1.
        /// </summary>
        private void PRFTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                uint v1;
                if (uint.TryParse(PRFTextBox.Text, out v1))
                {
                    uint UserMax, UserMin;
                    uint.TryParse(pulse_control.PULSE_DATA.PRFUserLimitMax, out UserMax);
                    uint.TryParse(pulse_control.PULSE_DATA.PRFUserLimitMin, out UserMin);
                    //check against the PRF Limits Bit
                    if (pulse_control.PULSE_DATA.PRFUserLimitEnabled)
                    {
                        if (v1 > UserMax)
                        {
                            v1 = UserMax;
                        }
                        else if (v1 < UserMin)
                        {
                            v1 = UserMin;
                        }
                    }
                    //shenanigans to make sure data is within bounds
                    if (v1 > 300000)
                    {
                        v1 = 300000;
                    }
                    else if (v1 < 1)
                    {
                        v1 = 1;
                    }
                    PRFTextBox.Text = v1.ToString();
                    // Set, then get, so INTERNAL_FREQ holds the device's value when the binding
                    // returns on LostFocus.
                    CMD_CTRL.PULSE_Funtions.Pulse_Set_Internal_Freq(PRFTextBox.Text);
                    CMD_CTRL.PULSE_Funtions.Pulse_Get_Internal_Freq();

                    page.Focus();
                }
                else
                {
                    PRFTextBox.Text = "ERROR";
                }
            }
        }

        /// <summary>
        /// Clicking the background moves focus to the page, so any focused text box loses focus and
        /// gets its binding back.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }

        /// <summary>
        /// While the box has focus its binding is removed, so a change to Brf_Freq cannot overwrite
        /// what the user is typing.
        /// </summary>
        private void BRFTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            BindingOperations.ClearBinding(BRFTextBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Restores the same OneWay Brf_Freq binding as BindData; the two must stay identical.
        /// </summary>
        private void BRFTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding BrfFreqBind = new Binding();
            BrfFreqBind.Source = burst_control.Burst_Data;
            BrfFreqBind.Path = new PropertyPath("Brf_Freq");
            BrfFreqBind.Mode = BindingMode.OneWay;

            BRFTextBox.SetBinding(TextBox.TextProperty, BrfFreqBind);
        }

        /// <summary>
        /// Same pattern as the BRF box: the INTERNAL_FREQ binding is dropped while the user types.
        /// </summary>
        private void PRFTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            BindingOperations.ClearBinding(PRFTextBox, TextBox.TextProperty);
        }

        /// <summary>
        /// Restores the PRF binding exactly as BindData builds it.
        /// </summary>
        private void PRFTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            Binding PrfFreqBind = new Binding();
            PrfFreqBind.Source = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            PrfFreqBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PrfFreqBind.Mode = BindingMode.OneWay;
            PrfFreqBind.Path = new PropertyPath("INTERNAL_FREQ");

            PRFTextBox.SetBinding(TextBox.TextProperty, PrfFreqBind);
        }

        /// <summary>
        /// PC window 1 = default + (A + B) × interval + delay, rounded down. A + B is computed as
        /// int, so two large ushort counts do not wrap. For example, 100 + (10 + 5) × 2.5 + 3.2 =
        /// 140.7 gives 140.
        /// </summary>
        public uint CalcPcWin1Val(uint pcwin1default, ushort pulseA, ushort pulseB, double interval, double delay)
        {
            return (uint)Math.Floor((pcwin1default + ((pulseA + pulseB) * interval)+ delay));
        }

        /// <summary>
        /// Changes the single-shot interval; the uint is cast to int for TimeSpan.
        /// </summary>
        private void SetRGHTimerValue(uint milliseconds)
        {
            rghSingleShotTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)milliseconds);
        }
    }
}
