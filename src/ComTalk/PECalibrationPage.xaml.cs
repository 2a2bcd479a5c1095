/*
 * Shows the pulse energy calibration table in a two-column grid bound to the shared controller's
 * Energy_Table, lets the user edit the scaling values, and sends them to the device only after
 * they pass validation. The Set button is bound to the system power switch flag through an inverse
 * converter, so it is enabled only while that flag is false. The Set handler rewrites the first
 * five rows in place. If the order check fails, it starts a timer that blinks the warning label.
 * Get asks the controller to refresh the table.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using System.Windows.Threading;
using Caliburn.Micro;
using ComTalk.ViewModels;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for PECalibrationPage.xaml
    /// </summary>
    public partial class PECalibrationPage : Page
    {
        /// <summary>
        /// Taken from the shared controller when the page is built; the grid and the Set and Get
        /// handlers all work on its PE_DATA.
        /// </summary>
        LaserGUI817.ControlClasses._Controller.Pulse_Energy_Functions pe_control = LaserGUI817.ControlClasses._Controller.CMD_CTRL.PE_Functions;
        /// <summary>
        /// Counts the blink toggles of the warning label; it is reset to 0 when the blink ends, so
        /// the next start blinks again.
        /// </summary>
        int error_counter;
        private readonly PecCalibrationViewModel _viewModel;
        DispatcherTimer error_timer;
        public PECalibrationPage()
        {
            InitializeComponent();

            page.Focusable = true;

            DataGridTextColumn dc0 = new DataGridTextColumn();
            dc0.Binding = new Binding("RowName");
            dc0.Header = "Pulse Energy (%)";
            dc0.IsReadOnly = true;

            PECDataGrid.Columns.Add(dc0);
            

            PECDataGrid.CanUserAddRows = false;

            DataGridTextColumn dc = new DataGridTextColumn();
            dc.Binding = new Binding("ROW");
            dc.Header = "RF Scaling Factor(0-255)";
            PECDataGrid.CanUserAddRows = false;


            PECDataGrid.Columns.Add(dc);
            // The rows come straight from the controller's table, so edits in the ROW column
            // change that data, which the Set handler then reads back.
            PECDataGrid.ItemsSource = pe_control.PE_DATA.Energy_Table;

            BindData();
            error_timer = new DispatcherTimer();
            // A 700 ms tick with five toggles gives about 3.5 seconds of red/white blinking before
            // the tick that resets the label to white.
            error_timer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            error_timer.Tick += new EventHandler(error_timer_Tick);
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the grid and timer exist before
        /// Caliburn.Micro binds the view model to this page.
        /// </summary>
        public PECalibrationPage(PecCalibrationViewModel viewModel)
            : this()
        {
            Guard.NotNull(() => viewModel, viewModel);
            _viewModel = viewModel;
            ViewModelBinder.Bind(_viewModel, this, null);
        }

        void error_timer_Tick(object sender, EventArgs e)
        {
            if (error_counter < 5)
            {
                error_counter++;
                warningLbl.Foreground = (warningLbl.Foreground == Brushes.White ? Brushes.Red : Brushes.White);
            }
            else
            {
                warningLbl.Foreground = Brushes.White;
                error_timer.Stop();
                error_counter = 0;
            }
        }

        private void BindData()
        {
            Binding b = new Binding();
            b.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Path = new PropertyPath("PWR_SW_ON");
            b.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            PECSetButton.SetBinding(Button.IsEnabledProperty, b);
        }

        private void PECSetButton_Click(object sender, RoutedEventArgs e)
        {
            bool error = false;
            bool eqLsEq_error = false;
            ushort val = 0;
            ushort p_val = 0;

            // Checks rows 0 to 4 in order; p_val carries the previous row's value, and each row
            // must be no greater than the one before. Example: 200, 150, 300, 100, 50 gives 300
            // clamped to 255, which exceeds 150, so the table is rewritten but not sent and the
            // label blinks.
            for (int i = 0; i < 5; i++)
            {
                if (!ushort.TryParse(pe_control.PE_DATA.Energy_Table[i].ROW, out val))
                {
                    // The text is replaced in the table so the user can see which cell failed;
                    // later rows still parse, but they skip the order check once error is set.
                    pe_control.PE_DATA.Energy_Table[i].ROW = "ERROR";
                    error = true;
                }
                else
                {
                    if (val > 255)
                    {
                        val = 255;
                    }
                    
                    if(i != 0)
                    {
                        if (!error && val > p_val)
                       {
                            eqLsEq_error = true ;
                        }
                    }
                    
                    // Writes the clamped, normalized number back, so "0300" becomes "255".
                    pe_control.PE_DATA.Energy_Table[i].ROW = "" + val;
                }
                p_val = val;
            }

            // Sends only when every row parsed and the order held; the five PE_DATA percentage
            // properties are passed, not the row strings themselves.
            if (!error && !eqLsEq_error)
            {
                pe_control.PE_Set_Energy_Table(pe_control.PE_DATA._10PERCENT, pe_control.PE_DATA._25PERCENT, pe_control.PE_DATA._50PERCENT, pe_control.PE_DATA._75PERCENT, pe_control.PE_DATA._100PERCENT);
            }

            if (eqLsEq_error)
            {
                error_timer.Start();
            }
        }

        private void PECGetButton_Click(object sender, RoutedEventArgs e)
        {
            pe_control.PE_Get_Energy_Table();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Focus succeeds because the constructor made the page focusable, so clicking the
            // background moves focus off the grid.
            page.Focus();
        }
    }
}
