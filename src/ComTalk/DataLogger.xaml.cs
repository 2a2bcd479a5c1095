/*
 * Lets the user set up and watch a data-logging session whose settings and results live in a
 * DataLogControl taken from the shared controller. BindData ties the start button, the settings
 * grids and the scrollbars to that object. The check box handlers set its Log* flags and show or
 * hide the matching result grids. The scrollbar handlers wrap the values around and recompute the
 * expected number of samples. The start button starts or stops MainWindow.LogTimer together with
 * the logger. The same copy of summary statistics into text blocks runs on page load, on stop, and
 * when the refresh text box changes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Threading;
using System.Windows.Data;
using LaserGUI817;
using LaserGUI817.ControlClasses;
using ComTalk.Properties;
using LaserGUI817.Converters;

namespace ComTalk
{
    public partial class DataLogger : System.Windows.Controls.Page
    {
        /// <summary>
        /// Collapsed is used rather than Hidden, so hidden grids also give up their layout space.
        /// </summary>
        Visibility show = System.Windows.Visibility.Visible;
        Visibility hide = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Three display slots for power-monitor results. They are filled in order with the stats
        /// of whichever monitor channels are enabled, so at most three of the six channels can be
        /// shown at once.
        /// </summary>
        List<TextBlock> pmtextboxes;

        /// <summary>
        /// A field initializer runs before the constructor body, so this is already set when
        /// handlers fire during InitializeComponent. Every flag and statistic this page reads or
        /// writes goes through this one object, which is why RefreshScreen can rebuild the page
        /// from it.
        /// </summary>
        DataLogControl datalogger = LaserGUI817.ControlClasses._Controller.CMD_CTRL.DataLogger;
        

        public DataLogger()
        {
            // InitializeComponent must come first, because the named controls used by BindData and
            // the list below exist only after it.
            this.InitializeComponent();
            this.BindData();
            
            // The list is built after BindData. A text change raised while the bindings are set
            // can therefore reach refreshTxtBx_TextChanged while this field is still null, which
            // that handler checks for.
            pmtextboxes = new List<TextBlock>();
            pmtextboxes.Add(PM1_DataLog);
            pmtextboxes.Add(PM2_DataLog);
            pmtextboxes.Add(PM3_DataLog);
        }

        /// <summary>
        /// Creates code-side bindings from page controls to datalogger properties. One-way bindings
        /// reflect the logger's state in the UI, and two-way bindings let the scrollbars write the
        /// duration and period settings back.
        /// </summary>
        private void BindData()
        {
            // The start button can be pressed only while the logger reports ReadyToLog.
            Binding bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("ReadyToLog");
            this.StartDataLogButton.SetBinding(Button.IsEnabledProperty, bind);

            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("LoggingStarted");
            // The button caption is picked from two strings by the converter, based on
            // LoggingStarted, so one button serves as both start and stop.
            bind.Converter = new BoolToTextConverter("Stop Logging","Start Logging");
            this.StartDataLogButton.SetBinding(Button.ContentProperty, bind);

            // One Binding instance is reused for three targets. The inverted LoggingStarted
            // disables the time and logging grids and the save button while a session runs, so
            // settings and file name cannot change mid-log.
            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.OneWay;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("LoggingStarted");
            bind.Converter = new InverseBoolConverter();
            this.datatime_Grid.SetBinding(Grid.IsEnabledProperty, bind);
            this.logging_Grid.SetBinding(Grid.IsEnabledProperty, bind);
            this.SaveDataLogButton.SetBinding(Button.IsEnabledProperty, bind);

            // The two-way scrollbar bindings keep the logger's duration and period parts in step
            // with the scrollbars. The ValueChanged handlers below wrap these values around.
            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.TwoWay;
            bind.Path = new PropertyPath("Duration_Hours");
            this.durHrs_Scrl.SetBinding(RangeBase.ValueProperty, bind);

            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.TwoWay;
            bind.Path = new PropertyPath("Duration_Minutes");
            this.durMin_Scrl.SetBinding(RangeBase.ValueProperty, bind);

            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.TwoWay;
            bind.Path = new PropertyPath("Period_Minutes");
            this.periodMin_Scrl.SetBinding(RangeBase.ValueProperty, bind);

            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.TwoWay;
            bind.Path = new PropertyPath("Period_Seconds");
            this.periodSec_Scrl.SetBinding(RangeBase.ValueProperty, bind);

            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.OneWay;
            bind.Path = new PropertyPath("DataPoints");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.DataLogCount.SetBinding(TextBox.TextProperty, bind);

            // RefreshStats is shown in a text box. A change to it changes that box's text, which
            // refreshTxtBx_TextChanged uses to repaint the statistics.
            bind = new Binding();
            bind.Source = datalogger;
            bind.Mode = BindingMode.OneWay;
            bind.Path = new PropertyPath("RefreshStats");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.refreshTxtBx.SetBinding(TextBox.TextProperty, bind);
        }

        /// <summary>
        /// A WinForms save dialog is used from this WPF page. The logger's FileName is replaced
        /// only when the user confirms and the chosen name is not empty, so cancelling keeps the
        /// previous file.
        /// </summary>
        private void SaveDataLogButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.DefaultExt = "*.log.csv";
            sfd.Filter = "DataLog File(*.log.csv)|*.log.csv";
            sfd.RestoreDirectory = false;
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK && sfd.FileName.Length > 0)
            {
                datalogger.FileName = sfd.FileName;
            }
        }

        /// <summary>
        /// CurrentAndPRFpanel is shared by the diode-current and PRF results. Checking either box
        /// shows it, and it is hidden only when both are off.
        /// </summary>
        private void DiodeCurrents_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogDiode = true;
            CurrentAndPRFpanel.Visibility = show;
            DiodeCurrentsGrid.Visibility = show;
        }

        private void DiodeCurrents_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogDiode = false;
            DiodeCurrentsGrid.Visibility = hide;
            // IsChecked is a nullable bool. Comparing with false means an indeterminate PRF box
            // keeps the shared panel visible.
            if (PRF_CheckBox.IsChecked == false)
            {
                CurrentAndPRFpanel.Visibility = hide;
            }
        }

        /// <summary>
        /// Each crystal temperature line is shown only if its option bit is set in the motor status
        /// word. The bits are re-read every time the box is checked.
        /// </summary>
        private void HarmonicTemps_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogTemp = true;
            CrystalTemperatureGrid.Visibility = show;

            if (DataLister.GuiMotorStatusWord.GetBit("SHG Settings")) SHG_DataLog.Visibility = show;
            else SHG_DataLog.Visibility = hide;

            if (DataLister.GuiMotorStatusWord.GetBit("THG Settings")) THG_DataLog.Visibility = show;
            else THG_DataLog.Visibility = hide;

            if (DataLister.GuiMotorStatusWord.GetBit("FHG Settings")) FHG_DataLog.Visibility = show;
            else FHG_DataLog.Visibility = hide;
        }

        private void HarmonicTemps_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogTemp = false;
            CrystalTemperatureGrid.Visibility = hide;
        }

        private void DiodeTemps_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogTemp_Extras = true;
            DiodeBodyTempGrid.Visibility = show;
        }

        private void DiodeTemps_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogTemp_Extras = false;
            DiodeBodyTempGrid.Visibility = hide;
        }

        private void PRF_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPulse = true;
            PRFgrid.Visibility = show;
            CurrentAndPRFpanel.Visibility = show;
        }

        private void PRF_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPulse = false;
            PRFgrid.Visibility = hide;
            // This mirrors the diode-current unchecked handler: the shared panel hides only when
            // both boxes are unchecked.
            if (DiodeCurrents_CheckBox.IsChecked == false)
            {
                CurrentAndPRFpanel.Visibility = hide;
            }
        }

        private void PowerReadings_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPowers = true;
            PowerMonitorGrid.Visibility = show;
        }

        private void PowerReadings_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPowers = false;
            PowerMonitorGrid.Visibility = hide;
        }

        private void FlowRate_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogFLowRate = true;
            FlowRate_Grid.Visibility = show;
        }

        private void FlowRate_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogFLowRate = false;
            FlowRate_Grid.Visibility = hide;
        }


        /// <summary>
        /// These six pairs only set per-channel power flags. They take effect in the logger and in
        /// which pmtextboxes slots receive stats.
        /// </summary>
        private void pmD1_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D1 = true;
        }

        private void pmD1_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D1 = false;
        }

        private void pmD2_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D2 = true;
        }

        private void pmD2_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D2 = false;
        }

        private void pmD3_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D3 = true;
        }

        private void pmD3_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D3 = false;
        }

        private void pmD4_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D4 = true;
        }

        private void pmD4_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_D4 = false;
        }

        private void pmLaser_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_LS = true;
        }

        private void pmLaser_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_LS = false;
        }

        private void pmShg_ChkBx_Checked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_SHG = true;
        }

        private void pmShg_ChkBx_Unchecked(object sender, RoutedEventArgs e)
        {
            datalogger.LogPower_SHG = false;
        }

        /// <summary>
        /// The (int) casts truncate the scrollbar doubles. For example, 2.0 h and 30.0 min give a
        /// duration of 02:30:00, while 0 min and 15 s give a period of 00:00:15. The scrollbars
        /// already hold these values through their two-way bindings; this copies them into the
        /// logger's TimeSpan settings.
        /// </summary>
        private void SetDataLogDurationButton_Click(object sender, RoutedEventArgs e)
        {
            
            datalogger.LogTimeDuration = new TimeSpan((int)this.durHrs_Scrl.Value, (int)this.durMin_Scrl.Value,0);
            datalogger.LogTimePeriod = new TimeSpan(0,(int)this.periodMin_Scrl.Value, (int)this.periodSec_Scrl.Value);
            
        }

        private void StartDataLogButton_Click(object sender, RoutedEventArgs e)
        {
            // The shared LogTimer is started before the logger and stopped before it, so both
            // change state together on one click.
            if (datalogger.LoggingStarted == false)
            {
                MainWindow.LogTimer.Start();
                datalogger.StartLogging();
            }
            else
            {
                MainWindow.LogTimer.Stop();
                datalogger.StopLogging();

                // After stopping, the final summary statistics are copied into the result text
                // blocks. RefreshScreen and the refresh handler use the same sequence.
                LDD1DataLog.Text = datalogger.D1_Stat.ToString();
                LDD2DataLog.Text = datalogger.D2_Stat.ToString();
                SHG_DataLog.Text = datalogger.Temp_SHG_Stat.ToString();
                THG_DataLog.Text = datalogger.Temp_THG_Stat.ToString();
                FHG_DataLog.Text = datalogger.Temp_FHG_Stat.ToString();
                Diode_DataLog.Text = datalogger.Temp_Diode_Stat.ToString();
                LC_DataLog.Text = datalogger.Temp_LC_Stat.ToString();
                QSW_DataLog.Text = datalogger.Temp_QSW_Stat.ToString();
                PrfDataLog.Text = datalogger.Prf_Stat.ToString();
                FlowRate_DataLog.Text = datalogger.FlowRate_Stat.ToString();

                bool[] pboptions = new bool[6];
                string[] pbstats = new string[6];

                pbstats[0] = datalogger.PM_D1_Stat.ToString();
                pbstats[1] = datalogger.PM_D2_Stat.ToString();
                pbstats[2] = datalogger.PM_D3_Stat.ToString();
                pbstats[3] = datalogger.PM_D4_Stat.ToString();
                pbstats[4] = datalogger.PM_LS_Stat.ToString();
                pbstats[5] = datalogger.PM_SHG_Stat.ToString();

                pboptions[0] = datalogger.LogPower_D1;
                pboptions[1] = datalogger.LogPower_D2;
                pboptions[2] = datalogger.LogPower_D3;
                pboptions[3] = datalogger.LogPower_D4;
                pboptions[4] = datalogger.LogPower_LS;
                pboptions[5] = datalogger.LogPower_SHG;

                int item = 0;
                // i walks the three display slots and item walks the six channels. Only enabled
                // channels take a slot. For example, with D2, D4 and SHG enabled, item 1 goes to
                // slot 0, item 3 to slot 1 and item 5 to slot 2. A fourth enabled channel is
                // dropped, and unused slots keep their old text.
                for (int i = 0; i < pmtextboxes.Count && item < pboptions.Length; item++)
                {
                    if (pboptions[item])
                    {
                        pmtextboxes[i].Text = pbstats[item];
                        i++;
                    }
                }

            }

        }

        /// <summary>
        /// The value wraps around: 73 or more becomes 0 and below 0 becomes 72, so hours range over
        /// 0 to 72. Setting Value here raises this handler again, and that nested call, now in
        /// range, also recomputes the count.
        /// </summary>
        private void durHrs_Scrl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.durHrs_Scrl.Value >= 73) this.durHrs_Scrl.Value = 0;
            else if (this.durHrs_Scrl.Value < 0) this.durHrs_Scrl.Value = 72;

            
            // The expected sample count is stored on the logger as a string and also written
            // straight into DataLogCount.
            datalogger.DataPoints = "" + CalcDataPoints();
            DataLogCount.Text = datalogger.DataPoints;
        }

        private void durMin_Scrl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Minutes wrap within 0 to 59 the same way as hours.
            if (this.durMin_Scrl.Value >= 60) this.durMin_Scrl.Value = 0;
            else if (this.durMin_Scrl.Value < 0) this.durMin_Scrl.Value = 59;

            datalogger.DataPoints = "" + CalcDataPoints();
            DataLogCount.Text = datalogger.DataPoints;

        }

        /// <summary>
        /// Period minutes wrap within 0 to 59.
        /// </summary>
        private void periodMin_Scrl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.periodMin_Scrl.Value >= 60) this.periodMin_Scrl.Value = 0;
            else if (this.periodMin_Scrl.Value < 0) this.periodMin_Scrl.Value = 59;

            datalogger.DataPoints = "" + CalcDataPoints();
            DataLogCount.Text = datalogger.DataPoints;
        }

        /// <summary>
        /// Period seconds wrap within 0 to 59.
        /// </summary>
        private void periodSec_Scrl_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.periodSec_Scrl.Value >= 60) this.periodSec_Scrl.Value = 0;
            else if (this.periodSec_Scrl.Value < 0) this.periodSec_Scrl.Value = 59;

            datalogger.DataPoints = "" + CalcDataPoints();
            DataLogCount.Text = datalogger.DataPoints;
        }

        /// <summary>
        /// Gives the number of samples a session would take: the duration in seconds divided by the
        /// period in seconds, using integer division. For example, 1 h 30 min at 2 min 30 s gives
        /// 5400 / 150 = 36, and 1 h at 7 s gives 3600 / 7 = 514, with the remainder dropped.
        /// </summary>
        private int CalcDataPoints()
        {
            int count = 0;
            int durHrs = (int) this.durHrs_Scrl.Value;
            int durMin = (int) this.durMin_Scrl.Value;
            int periodMin = (int) this.periodMin_Scrl.Value;
            int periodSec = (int) this.periodSec_Scrl.Value;

            // Both period parts are kept non-negative by the wrap handlers, so a zero sum means a
            // zero period. Returning 0 here avoids dividing by zero. The largest duration, 72 h 59
            // min = 262740 s, fits easily in an int.
            if ((periodMin + periodSec) == 0)
            {
                return 0;
            }
            else
            {
                count = ((durHrs * 3600) + (durMin * 60)) / ((periodMin * 60) + periodSec);
            }
            return count;
        }

        /// <summary>
        /// A new plot page is created on every click. NavigationService is available only when this
        /// page is hosted in a navigation container such as a Frame or NavigationWindow.
        /// </summary>
        private void PlotButton_Click(object sender, RoutedEventArgs e)
        {
            DataPlotPage plotPage = new DataPlotPage();
            this.NavigationService.Navigate(plotPage);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshScreen();
        }

        /// <summary>
        /// Rebuilds the page from the logger's current state. Setting IsChecked raises the Checked
        /// or Unchecked handlers when the value changes, and they redo the grid visibility and
        /// write the same flags back. It is public so code outside the page can trigger a repaint.
        /// </summary>
        public void RefreshScreen()
        {
            DiodeCurrents_CheckBox.IsChecked = datalogger.LogDiode;
            HarmonicTemps_CheckBox.IsChecked = datalogger.LogTemp;
            DiodeTemps_CheckBox.IsChecked = datalogger.LogTemp_Extras;
            PRF_CheckBox.IsChecked = datalogger.LogPulse;
            PowerReadings_CheckBox.IsChecked = datalogger.LogPowers;

            pmD1_ChkBx.IsChecked = datalogger.LogPower_D1;
            pmD2_ChkBx.IsChecked = datalogger.LogPower_D2;
            pmD3_ChkBx.IsChecked = datalogger.LogPower_D3;
            pmD4_ChkBx.IsChecked = datalogger.LogPower_D4;
            pmLaser_ChkBx.IsChecked = datalogger.LogPower_LS;
            pmShg_ChkBx.IsChecked = datalogger.LogPower_SHG;

            FlowRate_ChkBx.IsChecked = datalogger.LogFLowRate;

            // These option bits only show or hide the check boxes and the LDD2 line. Hiding a box
            // leaves its logging flag as it is in the logger.
            if (DataLister.GuiOptionStatusWord.GetBit("LDD2 Settings")) this.LDD2DataLog.Visibility = show;
            else LDD2DataLog.Visibility = hide;

            if (DataLister.GuiMotorStatusWord.GetBit("Harmonic Settings")) this.HarmonicTemps_CheckBox.Visibility = show;
            else HarmonicTemps_CheckBox.Visibility = hide;

            if (DataLister.GuiPulseStatusWord.GetBit("Pulse Settings")) this.PRF_CheckBox.Visibility = show;
            else PRF_CheckBox.Visibility = hide;

            if (DataLister.GuiOptionStatusWord.GetBit("Power Monitor")) this.PowerReadings_CheckBox.Visibility = show;
            else PowerReadings_CheckBox.Visibility = hide;

            // The statistics are copied after the check boxes so the power-slot mapping below uses
            // the flags just applied.
            LDD1DataLog.Text = datalogger.D1_Stat.ToString();
            LDD2DataLog.Text = datalogger.D2_Stat.ToString();
            SHG_DataLog.Text = datalogger.Temp_SHG_Stat.ToString();
            THG_DataLog.Text = datalogger.Temp_THG_Stat.ToString();
            FHG_DataLog.Text = datalogger.Temp_FHG_Stat.ToString();
            Diode_DataLog.Text = datalogger.Temp_Diode_Stat.ToString();
            LC_DataLog.Text = datalogger.Temp_LC_Stat.ToString();
            QSW_DataLog.Text = datalogger.Temp_QSW_Stat.ToString();
            PrfDataLog.Text = datalogger.Prf_Stat.ToString();
            FlowRate_DataLog.Text = datalogger.FlowRate_Stat.ToString();

            bool[] pboptions = new bool[6];
            string[] pbstats = new string[6];

            pbstats[0] = datalogger.PM_D1_Stat.ToString();
            pbstats[1] = datalogger.PM_D2_Stat.ToString();
            pbstats[2] = datalogger.PM_D3_Stat.ToString();
            pbstats[3] = datalogger.PM_D4_Stat.ToString();
            pbstats[4] = datalogger.PM_LS_Stat.ToString();
            pbstats[5] = datalogger.PM_SHG_Stat.ToString();

            pboptions[0] = datalogger.LogPower_D1;
            pboptions[1] = datalogger.LogPower_D2;
            pboptions[2] = datalogger.LogPower_D3;
            pboptions[3] = datalogger.LogPower_D4;
            pboptions[4] = datalogger.LogPower_LS;
            pboptions[5] = datalogger.LogPower_SHG;

            // Same channel-to-slot mapping as on stop. Only enabled channels fill the three slots,
            // in channel order.
            int item = 0;
            for (int i = 0; i < pmtextboxes.Count && item < pboptions.Length; item++)
            {
                if (pboptions[item])
                {
                    pmtextboxes[i].Text = pbstats[item];
                    i++;
                }
            }
        }

        /// <summary>
        /// Runs when refreshTxtBx's text changes, which follows changes to the logger's
        /// RefreshStats. It repeats the statistics copy so the results update while logging is in
        /// progress.
        /// </summary>
        private void refreshTxtBx_TextChanged(object sender, TextChangedEventArgs e)
        {

            LDD1DataLog.Text = datalogger.D1_Stat.ToString();
            LDD2DataLog.Text = datalogger.D2_Stat.ToString();
            SHG_DataLog.Text = datalogger.Temp_SHG_Stat.ToString();
            THG_DataLog.Text = datalogger.Temp_THG_Stat.ToString();
            FHG_DataLog.Text = datalogger.Temp_FHG_Stat.ToString();
            Diode_DataLog.Text = datalogger.Temp_Diode_Stat.ToString();
            LC_DataLog.Text = datalogger.Temp_LC_Stat.ToString();
            QSW_DataLog.Text = datalogger.Temp_QSW_Stat.ToString();
            PrfDataLog.Text = datalogger.Prf_Stat.ToString();
            FlowRate_DataLog.Text = datalogger.FlowRate_Stat.ToString();

            bool[] pboptions = new bool[6];
            string[] pbstats = new string[6];

            pbstats[0] = datalogger.PM_D1_Stat.ToString();
            pbstats[1] = datalogger.PM_D2_Stat.ToString();
            pbstats[2] = datalogger.PM_D3_Stat.ToString();
            pbstats[3] = datalogger.PM_D4_Stat.ToString();
            pbstats[4] = datalogger.PM_LS_Stat.ToString();
            pbstats[5] = datalogger.PM_SHG_Stat.ToString();

            pboptions[0] = datalogger.LogPower_D1;
            pboptions[1] = datalogger.LogPower_D2;
            pboptions[2] = datalogger.LogPower_D3;
            pboptions[3] = datalogger.LogPower_D4;
            pboptions[4] = datalogger.LogPower_LS;
            pboptions[5] = datalogger.LogPower_SHG;
            // The guard covers text changes that arrive during construction, before pmtextboxes is
            // created. The single-value text blocks above are already usable by then.
            if (pmtextboxes != null)
            {
                int item = 0;
                // The mapping is the same as in RefreshScreen: enabled channels fill the three
                // slots in order, and any further enabled channels are left out.
                for (int i = 0; i < pmtextboxes.Count && item < pboptions.Length; item++)
                {
                    if (pboptions[item])
                    {
                        pmtextboxes[i].Text = pbstats[item];
                        i++;
                    }
                }

            }
        }
    }
}
