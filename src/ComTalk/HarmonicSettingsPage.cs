using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using LaserGUI817.ControlClasses;
using LaserGUI817.Converters;
using System.Windows.Threading;
using LaserGUI817;

using Common;
using static LaserGUI817.ControlClasses._Controller;
using Caliburn.Micro;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for HarmonicSettingsPage.xaml
    /// </summary>
    public partial class HarmonicSettingsPage : Page
    {
        #region Members
        private Temperature_Functions temp_control = CMD_CTRL.TEMP_Functions;
        private Sys_Info_Functions sys_info_control = CMD_CTRL.SYS_INFO_Funtions;

        private DispatcherTimer no_temp_board_timer;
        private DispatcherTimer shgtempScrlBr_Timer;
        private DispatcherTimer thgtempScrlBr_Timer;
        private DispatcherTimer fhgtempScrlBr_Timer;
        private DispatcherTimer refresh_timer;
        private DispatcherTimer delaytimer;
        /// <summary>
        /// False blocks the scroller and mode handlers; only delaytimer_Tick sets it true again.
        /// </summary>
        private bool init = false;                                  // used to delay processing until after initialization
        #endregion
        #region Constructors
        public HarmonicSettingsPage()
        {
            InitializeComponent();
            this.page.Focusable = true;
            // initialize the sources for the Oven Combo Boxes
            this.oven_CbBx1.ItemsSource = temp_control.Temp_Data.OvenList;
            this.oven_CbBx2.ItemsSource = temp_control.Temp_Data.OvenList;
            this.oven_CbBx3.ItemsSource = temp_control.Temp_Data.OvenList;

            // set up the timers
            this.no_temp_board_timer = new DispatcherTimer();
            this.no_temp_board_timer.Tick += new EventHandler(no_temp_board_timer_Tick);
            this.no_temp_board_timer.Interval = new TimeSpan(0, 0, 1); // update this every 1 seconds


            this.refresh_timer = new DispatcherTimer();
            // Log_RefreshTime is taken as whole seconds.
            this.refresh_timer.Interval = new TimeSpan(0, 0, MainWindow.Log_RefreshTime);
            this.refresh_timer.Tick += new EventHandler(refresh_timer_Tick);

            this.delaytimer = new DispatcherTimer();
            // Length of the quiet period after load, a mode change or loss of focus, during which
            // init stays false.
            this.delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);       //500ms delay seems safe
            this.delaytimer.Tick += new EventHandler(delaytimer_Tick);

            this.shgtempScrlBr_Timer = new DispatcherTimer();
            // Each harmonic has its own debounce timer, so a setpoint is sent only after that
            // scroller has been still for 2 s; ValueChanged restarts the window on every move.
            this.shgtempScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);       //2s delay to let scroller be still before setting temp
            this.shgtempScrlBr_Timer.Tick += new EventHandler(shgtempScrlBr_Timer_Tick);
            this.thgtempScrlBr_Timer = new DispatcherTimer();
            this.thgtempScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);       //2s delay to let scroller be still before setting temp
            this.thgtempScrlBr_Timer.Tick += new EventHandler(thgtempScrlBr_Timer_Tick);
            this.fhgtempScrlBr_Timer = new DispatcherTimer();
            this.fhgtempScrlBr_Timer.Interval = new TimeSpan(0, 0, 2);       //2s delay to let scroller be still before setting temp
            this.fhgtempScrlBr_Timer.Tick += new EventHandler(fhgtempScrlBr_Timer_Tick);
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Fires once per burst of scroller moves; stopping first makes it a one-shot until the
        /// scroller restarts it.
        /// </summary>
        void fhgtempScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.fhgtempScrlBr_Timer.Stop();
            // Need to set the temperature if we are in the Non_Oven Mode or in the oven_mode
            // check to see what mode we are in
            if (this.StandardFHGcontrolRadioButton.IsChecked == true)
            {
                // Normal mode
                // set the temperature
                this.temp_control.Temp_Set_Norm(this.FHGset.Text, TemperatureControl.TEMPERATURE._4HG);
            }
            else
            {
                // Check to see if the oven combo box is set for a oven else do nothing
                if (this.oven_CbBx3.SelectedIndex == 0)
                {
                    // Set the temp setpoint for the oven
                    this.temp_control.SHGOven_Set_Temp(this.FHGset.Text);
                }
            }

        }
        void thgtempScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.thgtempScrlBr_Timer.Stop();
            // Need to set the temperature if we are in the Non_Oven Mode or in the oven_mode
            // check to see what mode we are in
            if (this.StandardTHGControlRadioButton.IsChecked == true)
            {
                // Normal mode
                // set the temperature
                this.temp_control.Temp_Set_Norm(this.THGset.Text, TemperatureControl.TEMPERATURE.THG);
            }
            else
            {
                // Check to see if the oven combo box is set for a oven else do nothing
                if (this.oven_CbBx2.SelectedIndex == 0)
                {
                    // Set the temp setpoint for the oven
                    this.temp_control.SHGOven_Set_Temp(this.THGset.Text);
                }
            }

        }
        void shgtempScrlBr_Timer_Tick(object sender, EventArgs e)
        {
            this.shgtempScrlBr_Timer.Stop();
            // Need to set the temperature if we are in the Non_Oven Mode or in the oven_mode
            // check to see what mode we are in
            if (this.StandardSHGcontrolRadioButton.IsChecked == true)
            {
                // Normal mode
                // set the temperature
                this.temp_control.Temp_Set_Norm(this.SHGset.Text, TemperatureControl.TEMPERATURE.SHG);
            }
            else
            {
                // Check to see if the oven combo box is set for a oven else do nothing
                if (this.oven_CbBx1.SelectedIndex == 0)
                {
                    // Set the temp setpoint for the oven
                    this.temp_control.SHGOven_Set_Temp(this.SHGset.Text);
                }
            }
        }
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            // One-shot: sets init true, which re-enables the scroller and radio handlers.
            this.delaytimer.Stop();
            this.init = true;
        }
        /// <summary>
        /// Polls only while the power switch is on. Oven data is read only when at least one
        /// harmonic is in oven mode.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            // get all the data from the temperature control
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON == true)
            {
                this.temp_control.Temp_Get_Norm();
                this.temp_control.Temp_Get_Actual();
                if ((this.temp_control.Temp_Data.SHG_Standard == false)
                    || (this.temp_control.Temp_Data.FHG_Standard == false)
                    || (this.temp_control.Temp_Data.THG_Standard == false))
                {

                    this.temp_control.SHGOven_Get_Data();
                }
            }
        }
        private void no_temp_board_timer_Tick(object sender, EventArgs e)
        {
            // flash the No Temperature Board Message
            this.selOv_l1.Foreground = (this.selOv_l1.Foreground == Brushes.Black) ? Brushes.Red : Brushes.Black;
            this.selOv_L3.Foreground = this.selOv_l2.Foreground = this.selOv_l1.Foreground;
            // Stops flashing and leaves all labels black once a board is reported.
            if (this.temp_control.Temp_Data.Has_Temperature_Board == true)
            {
                this.no_temp_board_timer.Stop();
                this.selOv_L3.Foreground = this.selOv_l2.Foreground = this.selOv_l1.Foreground = Brushes.Black;
            }

        }
        /// <summary>
        /// Shows the group for each harmonic that the motor status word reports. Hidden, not
        /// Collapsed, keeps the layout space.
        /// </summary>
        private void InitializeScreen()
        {
            // make sure data is read to initialize the stuff

            // get the statusword
            var pulseStatus = DataLister.GuiPulseStatusWord;
            var motorStatus = DataLister.GuiMotorStatusWord;

            if (motorStatus.GetBit("SHG Settings"))
            {
                // this is for the SHG Settings
                this.SHGgrid.Visibility = Visibility.Visible;
            }
            else
            {
                this.SHGgrid.Visibility = Visibility.Hidden;
            }
            if (motorStatus.GetBit("THG Settings"))
            {
                // this is for the THG Settings
                this.THGgrid.Visibility = Visibility.Visible;
            }
            else
            {
                this.THGgrid.Visibility = Visibility.Hidden;
            }
            if (motorStatus.GetBit("FHG Settings"))
            {
                // this is for the FHG Settings
                this.FHGgrid.Visibility = Visibility.Visible;
            }
            else
            {
                this.FHGgrid.Visibility = Visibility.Hidden;
            }

            // this is initialized as not visible until they are checked
            this.SHGIndexingGrid.Visibility = Visibility.Hidden;
            this.THGIndexingGrid.Visibility = Visibility.Hidden;
            this.FHGIndexingGrid.Visibility = Visibility.Hidden;

            // Indexing grids become visible only if the status word has both the "Motor Settings"
            // bit and that harmonic's index bit; otherwise they stay hidden.
            if (motorStatus.GetBit("Motor Settings"))
            {
                // only check these if it is available as not everything had it
                if (motorStatus.GetBit("SHG Index"))
                {
                    this.SHGIndexingGrid.Visibility = Visibility.Visible;
                }
                if (motorStatus.GetBit("THG Index"))
                {
                    this.THGIndexingGrid.Visibility = Visibility.Visible;
                }
                if (motorStatus.GetBit("FHG Index"))
                {
                    this.FHGIndexingGrid.Visibility = Visibility.Visible;
                }
            }
            // Code for determining what level the User Level the user is at
            if (DataLister.SuperUserMode == true)
            {
                // Visible
                this.SHGControlSelectGrid.Visibility = Visibility.Visible;
                this.THGControlSelectGrid.Visibility = Visibility.Visible;
                this.FHGControlSelectGrid.Visibility = Visibility.Visible;
                this.SHGTemperatureRangeGrid.Visibility = Visibility.Visible;
                this.THGTemperatureRangeGrid.Visibility = Visibility.Visible;
                this.FHGTemperatureRangeGrid.Visibility = Visibility.Visible;
            }
            else
            {
                // Invisible
                this.SHGControlSelectGrid.Visibility = Visibility.Hidden;
                this.THGControlSelectGrid.Visibility = Visibility.Hidden;
                this.FHGControlSelectGrid.Visibility = Visibility.Hidden;
                this.SHGTemperatureRangeGrid.Visibility = Visibility.Hidden;
                this.THGTemperatureRangeGrid.Visibility = Visibility.Hidden;
                this.FHGTemperatureRangeGrid.Visibility = Visibility.Hidden;
            }
        }
        private void SHGlabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The group header follows the editable label, e.g. a label "SHG" gives "SHG
            // Settings".
            this.SHGgroupBox.Header = this.SHGlabel.Text + " Settings";
        }
        private void THGlabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.THGgroupBox.Header = this.THGlabel.Text + " Settings";
        }
        private void FHGLabel_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.FHGgroupBox.Header = this.FHGLabel.Text + " Settings";
        }
        private void SHGtempScroller_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dont run this code the first time
            if ((this.init == false) || (this.SHGset.IsFocused))
            {
                return;
            }
            // Example: a scroller value of 45.678 rounds to 45.68 and is shown as "45.68"; the
            // Enter path rounds to one decimal instead.
            double temp = Math.Round(this.SHGtempScroller.Value, 2);            //Note: only 2dp of precision here is needed due to how we use temperatures
            this.SHGset.Text = String.Format("{0:0.00}", temp); //String is convenient for databinding
            // Code to make a timer, then set the temp
            this.shgtempScrlBr_Timer.Stop();
            this.shgtempScrlBr_Timer.Start();
        }
        private void THGtempScroller_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dont run this code the first time
            if ((this.init == false) || (this.THGset.IsFocused))
            {
                return;
            }
            double temp = Math.Round(this.THGtempScroller.Value, 2);            //Note: only 2dp of precision here is needed due to how we use temperatures
            this.THGset.Text = string.Format("{0:0.00}", temp); //String is convenient for databinding
            // Code to make a timer, then set the temp
            this.thgtempScrlBr_Timer.Stop();
            this.thgtempScrlBr_Timer.Start();
        }
        private void FHGtempScroller_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dont run this code the first time
            if ((this.init == false) || (this.FHGset.IsFocused))
            {
                return;
            }
            double temp = Math.Round(this.FHGtempScroller.Value, 2);            //Note: only 2dp of precision here is needed due to how we use temperatures
            this.FHGset.Text = string.Format("{0:0.00}", temp); //String is convenient for databinding
            // Code to make a timer, then set the temp
            this.fhgtempScrlBr_Timer.Stop();
            this.fhgtempScrlBr_Timer.Start();
        }

        private void SHGset_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double temp;
                if (double.TryParse(SHGset.Text, out temp))
                {
                    //Clip the value if needed
                    if (this.temp_control.Temp_Data.SHG_Limits_Enabled)
                    {
                        double low;
                        double.TryParse(this.temp_control.Temp_Data.SHG_Low_Limit, out low);
                        double high;
                        double.TryParse(this.temp_control.Temp_Data.SHG_High_Limit, out high);
                        // Because of else-if, a value raised to the low limit is not compared with
                        // the high limit again. Example: with low 20 and high 60, 65.27 becomes 60
                        // and 12 becomes 20.
                        if (temp < low)
                        {
                            temp = low;
                        }
                        else if (temp > high)
                        {
                            temp = high;
                        }
                    }

                    //Round to the appropriate precision

                    temp = Math.Round(temp, 1);

                    // The box is focused here, so GotFocus has already cleared the bindings and
                    // set init false. The scroller's ValueChanged therefore returns early, and the
                    // setpoint is sent directly below instead of through the debounce timer.
                    this.SHGtempScroller.Value = temp; //update the scroller. CAUTION: do not use direct scrollerSetting methods
                    //since this will cancel the setting event below, and so the device won't be updated.
                    SHGset.Text = "" + temp;

                    // Copied from shgtempScrlBr_Timer_Tick:
                    if (this.StandardSHGcontrolRadioButton.IsChecked == true)
                    {
                        // Check to see if Host
                        // set the temperature
                        this.temp_control.Temp_Set_Norm(this.SHGset.Text, TemperatureControl.TEMPERATURE.SHG);
                    }
                    else if (this.oven_CbBx1.SelectedIndex == 0)
                    {
                        //Check to see if oven on SHG
                        this.temp_control.SHGOven_Set_Temp(this.SHGset.Text);
                    }

                    // Moving focus to the page raises LostFocus, which restores the bindings and
                    // restarts the 500 ms delay.
                    page.Focus(); //give focus to page when Enter pressed (since we will have a highlighted textbox beforehand)
                }
                else
                {
                    //Not a number, so tell user. Leave focus for another chance
                    SHGset.Text = "ERROR";
                }

            }
        }

        private void THGset_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double temp;
                // Same rules as SHGset_KeyDown: clip to the THG limits if enabled, round to one
                // decimal, then send through the THG mode and oven checks.
                if (double.TryParse(THGset.Text, out temp))
                {
                    //Clip the value if needed
                    if (this.temp_control.Temp_Data.THG_Limits_Enabled)
                    {
                        double low;
                        double.TryParse(this.temp_control.Temp_Data.THG_Low_Limit, out low);
                        double high;
                        double.TryParse(this.temp_control.Temp_Data.THG_High_Limit, out high);
                        if (temp < low)
                        {
                            temp = low;
                        }
                        else if (temp > high)
                        {
                            temp = high;
                        }
                    }

                    //Round to the appropriate precision
                    temp = Math.Round(temp, 1);

                    this.THGtempScroller.Value = temp; //update the scroller. CAUTION: do not use direct scrollerSetting methods
                    //since this will cancel the setting event below, and so the device won't be updated.
                    THGset.Text = "" + temp;

                    // Copied from thgtempScrlBr_Timer_Tick:
                    if (this.StandardTHGControlRadioButton.IsChecked == true)
                    {
                        // Check to see if Host
                        // set the temperature
                        this.temp_control.Temp_Set_Norm(this.THGset.Text, TemperatureControl.TEMPERATURE.THG);
                    }
                    else if (this.oven_CbBx2.SelectedIndex == 0)
                    {
                        //Check to see if oven on THG
                        this.temp_control.SHGOven_Set_Temp(this.THGset.Text);
                    }

                    page.Focus(); //give focus to page when Enter pressed (since we will have a highlighted textbox beforehand)
                }
                else
                {
                    //Not a number, so tell user. Leave focus for another chance
                    THGset.Text = "ERROR";
                }

            }
        }

        private void FHGset_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double temp;
                // Same rules as SHGset_KeyDown, applied to the FHG limits, the _4HG channel and
                // the third oven box.
                if (double.TryParse(FHGset.Text, out temp))
                {
                    //Clip the value if needed
                    if (this.temp_control.Temp_Data.FHG_Limits_Enabled)
                    {
                        double low;
                        double.TryParse(this.temp_control.Temp_Data.FHG_Low_Limit, out low);
                        double high;
                        double.TryParse(this.temp_control.Temp_Data.FHG_High_Limit, out high);
                        if (temp < low)
                        {
                            temp = low;
                        }
                        else if (temp > high)
                        {
                            temp = high;
                        }
                    }

                    //Round to the appropriate precision
                    temp = Math.Round(temp, 1);

                    this.FHGtempScroller.Value = temp; //update the scroller. CAUTION: do not use direct scrollerSetting methods
                    //since this will cancel the setting event below, and so the device won't be updated.
                    FHGset.Text = "" + temp;

                    // Copied from fhgtempScrlBr_Timer_Tick:
                    if (this.StandardFHGcontrolRadioButton.IsChecked == true)
                    {
                        // Check to see if Host
                        // set the temperature
                        this.temp_control.Temp_Set_Norm(this.FHGset.Text, TemperatureControl.TEMPERATURE._4HG);
                    }
                    else if (this.oven_CbBx3.SelectedIndex == 0)
                    {
                        //Check to see if oven on FHG
                        this.temp_control.SHGOven_Set_Temp(this.FHGset.Text);
                    }

                    page.Focus(); //give focus to page when Enter pressed (since we will have a highlighted textbox beforehand)
                }
                else
                {
                    //Not a number, so tell user. Leave focus for another chance
                    FHGset.Text = "ERROR";
                }

            }
        }
        #endregion
        #region Datat Binding functions
        /// <summary>
        /// Radio buttons are bound first, because the set and measured paths below depend on their
        /// IsChecked state at this point.
        /// </summary>
        private void BindData()
        {
            // SHG Tab data Bindings
            // SHG Control Radio Button
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Standard");
            b.Mode = BindingMode.TwoWay;
            this.StandardSHGcontrolRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Standard");
            // Both radio buttons are bound two-way to the same flag, with the oven button
            // inverted, so checking one always clears the other.
            b.Converter = new InverseBoolConverter();
            b.Mode = BindingMode.TwoWay;
            this.OvenSHGcontrolRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Standard");
            // The oven selection grid is shown only when the channel is not in standard mode.
            b.Converter = new InverseBooleanToVisibility();
            b.Mode = BindingMode.TwoWay;
            this.selectOvenGrid1.SetBinding(Grid.VisibilityProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Chosen_Oven");
            this.oven_CbBx1.SetBinding(ComboBox.SelectedIndexProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            if (this.StandardSHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("SHG_Actual");
            }
            else
            {
                if (this.OvenSHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx1.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                    }
                    else if (this.oven_CbBx1.SelectedIndex == -1)
                    {
                        // With no oven selected the binding points to "Uninit"; any index other
                        // than 0 or -1 leaves Path unset.
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            this.SHGmeas.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            if (this.StandardSHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("SHG_Normal");
            }
            else
            {
                if (this.OvenSHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx1.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx1.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            // The box and the scroller share one binding, so each updates the other through the
            // same source property.
            this.SHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.SHGtempScroller.SetBinding(Slider.ValueProperty, b);

            // THG Tab Data Bindings
            // THG Control Radio Button
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Standard");
            b.Mode = BindingMode.TwoWay;
            this.StandardTHGControlRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Standard");
            b.Converter = new InverseBoolConverter();
            b.Mode = BindingMode.TwoWay;
            this.OvenTHGcontrolRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Standard");
            b.Converter = new InverseBooleanToVisibility();
            b.Mode = BindingMode.TwoWay;
            this.selectOvenGrid2.SetBinding(Grid.VisibilityProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Chosen_Oven");
            this.oven_CbBx2.SetBinding(ComboBox.SelectedIndexProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            if (this.StandardTHGControlRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("THG_Normal");
            }
            else
            {
                if (this.OvenTHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx2.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx2.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.THGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.THGtempScroller.SetBinding(Slider.ValueProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            if (this.StandardTHGControlRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("THG_Actual");
            }
            else
            {
                if (this.OvenTHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx2.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                    }
                    else if (this.oven_CbBx2.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.THGmeas.SetBinding(TextBox.TextProperty, b);
            // FHG Tab Data Bindings
            // FHG Control Radio Button
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Standard");
            b.Mode = BindingMode.TwoWay;
            this.StandardFHGcontrolRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Standard");
            b.Converter = new InverseBoolConverter();
            b.Mode = BindingMode.TwoWay;
            this.OvenFHGControlRadioButton.SetBinding(RadioButton.IsCheckedProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Standard");
            b.Converter = new InverseBooleanToVisibility();
            b.Mode = BindingMode.TwoWay;
            this.selectOvenGrid3.SetBinding(Grid.VisibilityProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Chosen_Oven");
            this.oven_CbBx3.SetBinding(ComboBox.SelectedIndexProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            if (this.StandardFHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("_4HG_Normal");
            }
            else
            {
                if (this.OvenFHGControlRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx3.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx3.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.FHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.FHGtempScroller.SetBinding(Slider.ValueProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            if (this.StandardFHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("_4HG_Actual");
            }
            else
            {
                if (this.OvenFHGControlRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx3.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                    }
                    else if (this.oven_CbBx3.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.FHGmeas.SetBinding(TextBox.TextProperty, b);

            // Data Bindings for the Settings

            // SHG Settings Binding 
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Low_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SHGlowLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_High_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SHGhighLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("SHG_Limits_Enabled");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.SHGLimitsEnableCheckBox.SetBinding(CheckBox.IsCheckedProperty, b);

            // THG Setting Binding 
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Low_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.THGlowLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_High_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.THGhighLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Limits_Enabled");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.THGLimitsEnableCheckBox.SetBinding(CheckBox.IsCheckedProperty, b);

            // FHG Setting Binding 
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Low_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.FHGlowLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_High_Limit");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.FHGhighLimit.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("FHG_Limits_Enabled");
            b.Mode = BindingMode.TwoWay;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.FHGLimitsEnableCheckBox.SetBinding(CheckBox.IsCheckedProperty, b);

            // label name binding
            b = new Binding("SHG_Label");
            b.Source = this.sys_info_control.SYS_Info_Data;
            b.Mode = BindingMode.TwoWay;
            this.SHGlabel.SetBinding(TextBox.TextProperty, b);
            b = new Binding("THG_Label");
            b.Source = this.sys_info_control.SYS_Info_Data;
            b.Mode = BindingMode.TwoWay;
            this.THGlabel.SetBinding(TextBox.TextProperty, b);
            b = new Binding("_4HG_Label");
            b.Source = this.sys_info_control.SYS_Info_Data;
            b.Mode = BindingMode.TwoWay;
            this.FHGLabel.SetBinding(TextBox.TextProperty, b);

            // Bind the temperature controls to the power status. Notice that we don't do this for the oven
            //   reset buttons, and we don't do it for the temperature scrollers either. This allows the
            //   operator to stop the ovens running, though it won't allow the user to call Temp_Set_Norm
            //   which would attempt to return control to the host. We don't want to do this

            //Code for the number entry boxes
            b = new Binding();
            // Entry boxes and scrollers are enabled only while the power switch is on.
            b.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            b.Path = new PropertyPath("PWR_SW_ON");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.THGset.SetBinding(UIElement.IsEnabledProperty, b);
            this.THGtempScroller.SetBinding(UIElement.IsEnabledProperty, b);
            this.SHGset.SetBinding(UIElement.IsEnabledProperty, b);
            this.SHGtempScroller.SetBinding(UIElement.IsEnabledProperty, b);
            this.FHGset.SetBinding(UIElement.IsEnabledProperty, b);
            this.FHGtempScroller.SetBinding(UIElement.IsEnabledProperty, b);

            //Code for the Save buttons
            b = new Binding();
            b.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            b.Path = new PropertyPath("PWR_SW_ON");
            // The inverted binding enables the Save buttons only while the power switch is off.
            b.Converter = new InverseBoolConverter();
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            this.shgOvenSave_Btn.SetBinding(UIElement.IsEnabledProperty, b);
            this.thgOvenSave_Btn.SetBinding(UIElement.IsEnabledProperty, b);
            this.fhgOvenSave_btn.SetBinding(UIElement.IsEnabledProperty, b);
            this.shgRangeSave_Btn.SetBinding(UIElement.IsEnabledProperty, b);
            this.thgRangeSave_Btn.SetBinding(UIElement.IsEnabledProperty, b);
            this.fhgRangeSave_Btn.SetBinding(UIElement.IsEnabledProperty, b);
        }
        #endregion

        #region UI Events
        /// <summary>
        /// Event control that change what the value in the textbox should be depending on the control type
        /// </summary>
        private void OvenSHGcontrolRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                // Checked also fires when the radio button's binding changes from data, for
                // example on load. The init guard ignores those changes so they are not treated as
                // operator choices.
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;
            // setting the mode to SHG_Standard to Oven Mode
            this.temp_control.Temp_Data.SHG_Standard = false;

            // Without a temperature board, no oven can be chosen: the combo box is disabled and
            // the label flashes until the board is reported.
            if (this.temp_control.Temp_Data.Has_Temperature_Board == false)
            {
                this.no_temp_board_timer.Start();
                this.oven_CbBx1.IsEnabled = false;
                this.selOv_l1.Content = "No Temp Board";
            }
            else
            {
                this.oven_CbBx1.IsEnabled = true;
                this.selOv_l1.Content = "Select An Oven";
            }
            this.delaytimer.Start();
        }
        private void StandardSHGcontrolRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;

            // Selection is cleared before standard mode is set, so an oven index saved later is -1
            // for this channel. The SelectionChanged handler does nothing for -1.
            this.oven_CbBx1.SelectedIndex = -1;

            // setting the mode to SHG_Standard to Normal Mode
            this.temp_control.Temp_Data.SHG_Standard = true;

            //re-establish data binding as rest of code (SHGset_GotFocus) have cleared them
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("SHG_Actual");
            this.SHGmeas.SetBinding(TextBox.TextProperty, b);
            //
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            b.Path = new PropertyPath("SHG_Normal");
            this.SHGset.SetBinding(TextBox.TextProperty, b);
            this.SHGtempScroller.SetBinding(Slider.ValueProperty, b);
            //
            this.no_temp_board_timer.Stop();
            this.delaytimer.Start();
        }
        private void oven_CbBx1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ony need to do something in the case when Oven 0 is selected because that is the only oven we will wantto control
            // like that right now
            if (oven_CbBx1.SelectedIndex == 0)
            {
                // Need to change the bindings on display to reflect what is needed.
                Binding b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                this.SHGmeas.SetBinding(TextBox.TextProperty, b);
                //
                b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                this.SHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
                this.SHGtempScroller.SetBinding(Slider.ValueProperty, b);
            }
        }
        private void StandardTHGControlRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;
            // setting the mode to THG_ to Normal Mode
            this.temp_control.Temp_Data.THG_Standard = true;

            // Same order of steps as the SHG standard handler.
            this.oven_CbBx2.SelectedIndex = -1;

            // re-establish data binding as the THGset_GotFocus have cleared them
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Normal");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.THGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.THGtempScroller.SetBinding(Slider.ValueProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("THG_Actual");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.THGmeas.SetBinding(TextBox.TextProperty, b);
            this.no_temp_board_timer.Stop();
            this.delaytimer.Start();
        }
        private void OvenTHGcontrolRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;
            // setting the mode to THG_Standard to Oven Mode
            this.temp_control.Temp_Data.THG_Standard = false;

            // Same handling as the SHG oven handler, using the second combo box and label.
            if (this.temp_control.Temp_Data.Has_Temperature_Board == false)
            {
                this.no_temp_board_timer.Start();
                this.oven_CbBx2.IsEnabled = false;
                this.selOv_l2.Content = "No Temp Board";
            }
            else
            {
                this.oven_CbBx2.IsEnabled = true;
                this.selOv_l2.Content = "Select An Oven";
            }
            this.delaytimer.Start();
        }
        private void oven_CbBx2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ony need to do something in the case when Oven 0 is selected because that is the only oven we will wantto control
            // like that right now
            if (oven_CbBx2.SelectedIndex == 0)
            {
                // Need to change the bindings on display to reflect what is needed.
                Binding b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                this.THGmeas.SetBinding(TextBox.TextProperty, b);
                //
                b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                this.THGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
                this.THGtempScroller.SetBinding(Slider.ValueProperty, b);
            }
        }

        private void StandardFHGcontrolRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;

            // Same order of steps as the SHG standard handler.
            this.oven_CbBx3.SelectedIndex = -1;

            // setting the mode to FHG_Standard to Normal Mode
            this.temp_control.Temp_Data.FHG_Standard = true;
            // re-establish data binding as the FHGset_GotFocus have cleared them
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("_4HG_Normal");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.FHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.FHGtempScroller.SetBinding(Slider.ValueProperty, b);
            b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.Path = new PropertyPath("_4HG_Actual");
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            this.FHGmeas.SetBinding(TextBox.TextProperty, b);
            this.no_temp_board_timer.Stop();
            this.delaytimer.Start();
        }
        private void OvenFHGControlRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Dont run this code the first time
            if (this.init == false)
            {
                return;
            }
            // to reset it back so it doesnt run until is is read
            this.init = false;
            // setting the mode to FHG_Standard to Oven Mode
            this.temp_control.Temp_Data.FHG_Standard = false;

            // Same handling as the SHG oven handler, using the third combo box and label.
            if (this.temp_control.Temp_Data.Has_Temperature_Board == false)
            {
                this.no_temp_board_timer.Start();
                this.oven_CbBx3.IsEnabled = false;
                this.selOv_L3.Content = "No Temp Board";
            }
            else
            {
                this.oven_CbBx3.IsEnabled = true;
                this.selOv_L3.Content = "Select An Oven";
            }
            this.delaytimer.Start();
        }
        private void oven_CbBx3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ony need to do something in the case when Oven 0 is selected because that is the only oven we will wantto control
            // like that right now
            if (oven_CbBx3.SelectedIndex == 0)
            {
                // Need to change the bindings on display to reflect what is needed.
                Binding b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Act_Temp");
                this.FHGmeas.SetBinding(TextBox.TextProperty, b);
                //
                b = new Binding();
                b.Source = this.temp_control.Temp_Data;
                b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                b.Mode = BindingMode.TwoWay;
                b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                this.FHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
                this.FHGtempScroller.SetBinding(Slider.ValueProperty, b);
            }
        }

        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            // init stays false until the delay timer fires, so control events raised while
            // bindings are first applied are ignored.
            this.init = false;
            // Initialize Screen Visibility based on what is going on....
            InitializeScreen();
            // Bind Controls to the correct data controller
            BindData();
            // start the update for the screen
            this.refresh_timer.Start();
            // give ample time for all the settings and readbacks to be accomplished before turning the change the temp settings
            this.delaytimer.Start();
        }
        /// <summary>
        /// Events for the control of the temperature range for the TEC's
        /// </summary>
        private void shgOvenSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            // save the selections made for the controllers
            this.temp_control.SaveOvenSelections(this.oven_CbBx1.SelectedIndex,
                this.oven_CbBx2.SelectedIndex,
                this.oven_CbBx3.SelectedIndex);
            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            this.temp_control.GetOvenSelections();
            this.temp_control.GetOvenSettingsBits();
        }
        private void thgOvenSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            // save the selections made for the controllers
            this.temp_control.SaveOvenSelections(this.oven_CbBx1.SelectedIndex,
                this.oven_CbBx2.SelectedIndex,
                this.oven_CbBx3.SelectedIndex);
            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            this.temp_control.GetOvenSelections();
            this.temp_control.GetOvenSettingsBits();
        }
        private void fhgOvenSave_btn_Click(object sender, RoutedEventArgs e)
        {
            // save the selections made for the controllers
            this.temp_control.SaveOvenSelections(this.oven_CbBx1.SelectedIndex,
                this.oven_CbBx2.SelectedIndex,
                this.oven_CbBx3.SelectedIndex);
            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            this.temp_control.GetOvenSelections();
            this.temp_control.GetOvenSettingsBits();
        }

        private void SHGlowLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // A low limit above the current high limit is rejected; an equal one is accepted.
                // Example: with high 60, entering 61 shows ERROR and 60 is stored as "60".
                if (double.TryParse(SHGlowLimit.Text, out dtemp))
                {
                    //valid, so for error return check for what would lock up control (i.e. low limit > high impossible)
                    double highLimit;
                    double.TryParse(this.temp_control.Temp_Data.SHG_High_Limit, out highLimit);
                    // An unparsable stored high limit counts as 0, so any positive low limit is
                    // then rejected.
                    if (highLimit < dtemp)
                    {
                        SHGlowLimit.Text = "ERROR";
                    }
                    else {
                        // The parsed value is written back as text, so "40.50" is stored and shown
                        // as "40.5". It only changes Temp_Data; the range Save button sends it to
                        // the controller.
                        SHGlowLimit.Text = this.temp_control.Temp_Data.SHG_Low_Limit = "" + dtemp;
                    }
                }
                else {
                    SHGlowLimit.Text = "ERROR";
                }
                page.Focus(); //give focus to the page to avoid highlighting annoyance
            }
        }

        private void SHGhighLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // A high limit below the current low limit is rejected; an equal one is accepted.
                if (double.TryParse(SHGhighLimit.Text, out dtemp))
                {
                    //valid, so for error return check for what would lock up control (i.e. low limit > high impossible)
                    double lowLimit;
                    double.TryParse(this.temp_control.Temp_Data.SHG_Low_Limit, out lowLimit);
                    if (dtemp < lowLimit)
                    {
                        SHGhighLimit.Text = "ERROR";
                    }
                    else {
                        SHGhighLimit.Text = this.temp_control.Temp_Data.SHG_High_Limit = "" + dtemp;
                    }
                }
                else {
                    SHGhighLimit.Text = "ERROR";
                }
                page.Focus(); //give focus to the page to avoid highlighting annoyance
            }
        }

        private void THGlowLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // Same rule as the SHG low limit, checked against the THG high limit.
                if (double.TryParse(THGlowLimit.Text, out dtemp))
                {
                    //valid, so for error return check for what would lock up control (i.e. low limit > high impossible)
                    double highLimit;
                    double.TryParse(this.temp_control.Temp_Data.THG_High_Limit, out highLimit);
                    if (highLimit < dtemp)
                    {
                        THGlowLimit.Text = "ERROR";
                    }
                    else {
                        THGlowLimit.Text = this.temp_control.Temp_Data.THG_Low_Limit = "" + dtemp;
                    }
                }
                else {
                    THGlowLimit.Text = "ERROR";
                }
                page.Focus(); //give focus to the page to avoid highlighting annoyance
            }
        }

        private void THGhighLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // Same rule as the SHG high limit, checked against the THG low limit.
                if (double.TryParse(THGhighLimit.Text, out dtemp))
                {
                    //valid, so for error return check for what would lock up control (i.e. low limit > high impossible)
                    double lowLimit;
                    double.TryParse(this.temp_control.Temp_Data.THG_Low_Limit, out lowLimit);
                    if (dtemp < lowLimit)
                    {
                        THGhighLimit.Text = "ERROR";
                    }
                    else {
                        THGhighLimit.Text = this.temp_control.Temp_Data.THG_High_Limit = "" + dtemp;
                    }
                }
                else {
                    THGhighLimit.Text = "ERROR";
                }
                page.Focus(); //give focus to the page to avoid highlighting annoyance
            }
        }

        private void FHGlowLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // Same rule as the SHG low limit, checked against the FHG high limit.
                if (double.TryParse(FHGlowLimit.Text, out dtemp))
                {
                    double highLimit;
                    double.TryParse(this.temp_control.Temp_Data.FHG_High_Limit, out highLimit);
                    if (highLimit < dtemp)
                    {
                        FHGlowLimit.Text = "ERROR";
                    }
                    else {
                        FHGlowLimit.Text = this.temp_control.Temp_Data.FHG_Low_Limit = "" + dtemp;
                    }
                }
                else {
                    FHGlowLimit.Text = "ERROR";
                }
                page.Focus(); //give focus to the page to avoid highlighting annoyance
            }
        }

        private void FHGhighLimit_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double dtemp;
                // Same rule as the SHG high limit, checked against the FHG low limit.
                if (double.TryParse(FHGhighLimit.Text, out dtemp))
                {
                    double lowLimit;
                    double.TryParse(this.temp_control.Temp_Data.FHG_Low_Limit, out lowLimit);
                    if (dtemp < lowLimit)
                    {
                        FHGhighLimit.Text = "ERROR";
                    }
                    else {
                        FHGhighLimit.Text = this.temp_control.Temp_Data.FHG_High_Limit = "" + dtemp;
                    }
                }
                else {
                    FHGhighLimit.Text = "ERROR";
                }
                page.Focus();
            }
        }

        private void shgRangeSave_Btn_Click(object sender, RoutedEventArgs e)
        {

            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            // Set the range of the SHG lower bound
            this.temp_control.SetRange_Low(this.temp_control.Temp_Data.SHG_Low_Limit, TemperatureControl.TEMPERATURE.SHG);
            // Set the range of the SHG higher bound
            this.temp_control.SetRange_High(this.temp_control.Temp_Data.SHG_High_Limit, TemperatureControl.TEMPERATURE.SHG);
            this.temp_control.GetOvenSettingsBits();
            this.temp_control.GetRange_Low(TemperatureControl.TEMPERATURE.SHG);
            this.temp_control.GetRange_High(TemperatureControl.TEMPERATURE.SHG);
        }
        private void thgRangeSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            // Set the range of the THG lower bound
            this.temp_control.SetRange_Low(this.temp_control.Temp_Data.THG_Low_Limit, TemperatureControl.TEMPERATURE.THG);
            // Set the range of the THG higher bound
            this.temp_control.SetRange_High(this.temp_control.Temp_Data.THG_High_Limit, TemperatureControl.TEMPERATURE.THG);
            this.temp_control.GetOvenSettingsBits();
            this.temp_control.GetRange_Low(TemperatureControl.TEMPERATURE.THG);
            this.temp_control.GetRange_High(TemperatureControl.TEMPERATURE.THG);
        }
        private void fhgRangeSave_Btn_Click(object sender, RoutedEventArgs e)
        {
            // save all the setting bits
            this.temp_control.SaveOvenSettingsBits();
            // Set the range of the FHG lower bound
            this.temp_control.SetRange_Low(this.temp_control.Temp_Data.FHG_Low_Limit, TemperatureControl.TEMPERATURE._4HG);
            // Set the range of the FHG higher bound
            this.temp_control.SetRange_High(this.temp_control.Temp_Data.FHG_High_Limit, TemperatureControl.TEMPERATURE._4HG);
            this.temp_control.GetOvenSettingsBits();
            this.temp_control.GetRange_Low(TemperatureControl.TEMPERATURE._4HG);
            this.temp_control.GetRange_High(TemperatureControl.TEMPERATURE._4HG);
        }
        #endregion

        private void page_Unloaded(object sender, RoutedEventArgs e)
        {
            // stop the refresh timer running
            this.refresh_timer.Stop();
        }

        private void SHGLimitsEnableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Sets the same flag that the checkbox already updates through its two-way binding.
            this.temp_control.Temp_Data.SHG_Limits_Enabled = true;
        }

        private void SHGLimitsEnableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.temp_control.Temp_Data.SHG_Limits_Enabled = false;
        }
        private void THGLimitsEnableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.temp_control.Temp_Data.THG_Limits_Enabled = true;
        }

        private void THGLimitsEnableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.temp_control.Temp_Data.THG_Limits_Enabled = false;
        }
        private void FHGLimitsEnableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            this.temp_control.Temp_Data.FHG_Limits_Enabled = true;
        }

        private void FHGLimitsEnableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.temp_control.Temp_Data.FHG_Limits_Enabled = false;
        }

        private void mainGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking the page background takes focus from an entry box, which raises its
            // LostFocus and restores the bindings.
            page.Focus(); //give focus to page when clicked on page, since avoid general focus issues
        }

        private void SHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false; //so that values being keyed are inserted, and not overwritten by reverse databinding
            // Clearing both bindings stops the scroller and refresh-driven updates from
            // overwriting what the operator types. Setting init false keeps the scroller from
            // starting a send while the box is edited.
            BindingOperations.ClearBinding(SHGset, TextBox.TextProperty);
            BindingOperations.ClearBinding(SHGtempScroller, Slider.ValueProperty);
        }

        private void SHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            //Reinstate the data binding (disabled when editing, so keyed in values are displayed)
            //re-establish data binding as the SHGset_GotFocus have cleared them
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // The path is chosen the same way as in BindData: the standard setpoint, the first
            // oven's setpoint, or "Uninit" when no oven is selected. Any other oven index leaves
            // Path unset.
            if (this.StandardSHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("SHG_Normal");
            }
            else
            {
                if (this.OvenSHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx1.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx1.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            this.SHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.SHGtempScroller.SetBinding(Slider.ValueProperty, b);

            // init becomes true again only after this 500 ms delay, so readbacks landing through
            // the new bindings do not count as operator scroller moves.
            this.delaytimer.Start(); //give time for any readbacks to complete
        }

        private void THGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false; //so that values being keyed are inserted, and not overwritten by reverse databinding
            // Same reason as SHGset_GotFocus.
            BindingOperations.ClearBinding(THGset, TextBox.TextProperty);
            BindingOperations.ClearBinding(THGtempScroller, Slider.ValueProperty);
        }

        private void THGset_LostFocus(object sender, RoutedEventArgs e)
        {
            //Reinstate the data binding (disabled when editing, so keyed in values are displayed)
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // Path selection as in SHGset_LostFocus, using the THG radio buttons and the second
            // oven box.
            if (this.StandardTHGControlRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("THG_Normal");
            }
            else
            {
                if (this.OvenTHGcontrolRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx2.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx2.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            this.THGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.THGtempScroller.SetBinding(Slider.ValueProperty, b);

            this.delaytimer.Start(); //give time for any readbacks to complete
        }

        private void FHGset_GotFocus(object sender, RoutedEventArgs e)
        {
            init = false; //so that values being keyed are inserted, and not overwritten by reverse databinding
            // Same reason as SHGset_GotFocus.
            BindingOperations.ClearBinding(FHGset, TextBox.TextProperty);
            BindingOperations.ClearBinding(FHGtempScroller, Slider.ValueProperty);
        }

        private void FHGset_LostFocus(object sender, RoutedEventArgs e)
        {
            //Reinstate the data binding (disabled when editing, so keyed in values are displayed)
            Binding b = new Binding();
            b.Source = this.temp_control.Temp_Data;
            b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            b.Mode = BindingMode.TwoWay;
            // Path selection as in SHGset_LostFocus, using the FHG radio buttons and the third
            // oven box.
            if (this.StandardFHGcontrolRadioButton.IsChecked == true)
            {
                b.Path = new PropertyPath("_4HG_Normal");
            }
            else
            {
                if (this.OvenFHGControlRadioButton.IsChecked == true)
                {
                    if (this.oven_CbBx3.SelectedIndex == 0)
                    {
                        b.Path = new PropertyPath("SHG_Oven_Set_Temp");
                    }
                    else if (this.oven_CbBx3.SelectedIndex == -1)
                    {
                        b.Path = new PropertyPath("Uninit");
                    }
                }
            }
            this.FHGset.SetBinding(TextBox.TextProperty, b);//Allow scroller and textbox to update each other
            this.FHGtempScroller.SetBinding(Slider.ValueProperty, b);

            this.delaytimer.Start(); //give time for any readbacks to complete
        }

    }
}
