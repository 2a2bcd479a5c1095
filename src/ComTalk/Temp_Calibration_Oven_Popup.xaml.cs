/*
 * Code-behind for a WPF page that edits settings for a chosen oven and per-channel temperature
 * calibration percentages, passing entered values to the shared temperature functions object taken
 * from CMD_CTRL. On Loaded it builds the bindings, shows or hides the oven panel by user mode and
 * board presence, starts a refresh timer and starts a 500 ms delay timer that sets the init flag.
 * Scroll bars and text boxes mirror each other: scrolling rewrites the text, and Enter in a text
 * box parses the text, normalises it and writes it back to the scroll bar before calling a setter.
 * Oven setters run only when the combo box has index 0. With no oven selected, the select label
 * flashes instead.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using static LaserGUI817.ControlClasses._Controller;
using TemperatureControl = LaserGUI817.ControlClasses.TemperatureControl;
using LaserGUI817.Converters;
using LaserGUI817.DataModels;

namespace ComTalk
{
    public partial class TemperatureCalibrationPage : Page
    {

        /// <summary>
        /// Both controller objects are read once, when the page is constructed, so every handler
        /// and binding here works on those same instances.
        /// </summary>
        private Temperature_Functions temp_ctrl = CMD_CTRL.TEMP_Functions;
        private Sys_Info_Functions sys_info_control = CMD_CTRL.SYS_INFO_Funtions;

        /// <summary>
        /// Set in the constructor to the same object as temp_ctrl.Temp_Data. The percentage
        /// bindings use this reference, so they do not follow a later replacement of Temp_Data.
        /// </summary>
        private Temperature_Data temp_data = null;
        /// <summary>
        /// Gates the Enter handlers for time, Ki and Kd. page_Loaded clears it, and delaytimer_Tick
        /// or mainGrid_Loaded set it again. The PWM Max and Kp handlers do not check it.
        /// </summary>
        private bool init = false;

        private DispatcherTimer flash_combo_timer;
        private DispatcherTimer no_temp_board_timer;
        private DispatcherTimer refresh_timer;
        private DispatcherTimer delaytimer;
        /// <summary>
        /// Counts ticks of flash_combo_timer. It is reset to zero when the flash ends, so each
        /// Start gives a full run of five ticks.
        /// </summary>
        private int timer_count = 0;

        private Visibility show=Visibility.Visible;
        private Visibility hide = Visibility.Collapsed;

        public TemperatureCalibrationPage()
        {
            InitializeComponent();

            temp_data = temp_ctrl.Temp_Data;

            this.ovenListComboBox.ItemsSource = temp_ctrl.Temp_Data.OvenList;
            // Page.Focus only succeeds on a focusable element, and the handlers below call it to
            // pull keyboard focus out of the text boxes.
            page.Focusable = true;
            flash_combo_timer = new DispatcherTimer();
            flash_combo_timer.Tick += new EventHandler(flash_combo_timer_Tick);
            // 300 ms per colour change. With the stop after five ticks, one flash run lasts about
            // 1.5 s.
            flash_combo_timer.Interval = new TimeSpan(0, 0, 0, 0, 300);

            no_temp_board_timer = new DispatcherTimer();
            no_temp_board_timer.Tick += new EventHandler(no_temp_board_timer_Tick);
            no_temp_board_timer.Interval = new TimeSpan(0, 0, 1);

            refresh_timer = new DispatcherTimer();
            // The interval is MainWindow.Log_RefreshTime whole seconds.
            refresh_timer.Interval = new TimeSpan(0, 0, MainWindow.Log_RefreshTime);
            refresh_timer.Tick += new EventHandler(refresh_timer_Tick);

            delaytimer = new DispatcherTimer();
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            delaytimer.Tick += new EventHandler(delaytimer_Tick);

            // Placeholder caption. ovenListComboBox_SelectionChanged replaces it once index 0 is
            // chosen.
            this.enable_Btn.Content = "Select An Oven";
        }

        /// <summary>
        /// Runs once a second while the missing-board warning is shown and blinks the label between
        /// red and white. It stops, and hides the label, as soon as Has_Temperature_Board becomes
        /// true.
        /// </summary>
        void no_temp_board_timer_Tick(object sender, EventArgs e)
        {
            // Brushes.Red returns one shared frozen instance, so the reference compare works. A
            // first tick that finds any other brush sets it to red.
            noTempBd_Lbl.Foreground = (noTempBd_Lbl.Foreground == Brushes.Red) ? Brushes.White : Brushes.Red;

            // Only the label is hidden here. ovenSettingsGrid stays collapsed until
            // InitializeScreen runs again on the next Loaded.
            if (temp_ctrl.Temp_Data.Has_Temperature_Board)
            {
                no_temp_board_timer.Stop();
                noTempBd_Lbl.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Flash the selection for a user selection if one has not been made
        /// Not user selected then timer goes off
        /// </summary>
        private void flash_combo_timer_Tick(object sender, EventArgs e)
        {
            //Flash the Oven Label

            select_Lbl.Foreground = (select_Lbl.Foreground == Brushes.Black) ? Brushes.Red : Brushes.Black;

            //count flashes
            timer_count++;

            // Ticks 1 to 5 each toggle the colour. On tick 5 the count resets, the timer stops and
            // the label is forced back to black, whatever colour the last toggle left.
            if (timer_count > 4)
            {
                timer_count = 0;

                flash_combo_timer.Stop();

                select_Lbl.Foreground = Brushes.Black;
            }
        }

        /// <summary>
        /// Single-shot: it stops itself on the first tick, so init becomes true about 500 ms after
        /// page_Loaded starts it.
        /// </summary>
        private void delaytimer_Tick(object sender, EventArgs e)
        {
            delaytimer.Stop();
            init = true;
        }

        /// <summary>
        /// Polls only while the power switch flag is on, and only while at least one of the SHG,
        /// FHG or THG Standard flags is false. When all three are true, no data is requested.
        /// </summary>
        private void refresh_timer_Tick(object sender, EventArgs e)
        {
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                if (!temp_ctrl.Temp_Data.SHG_Standard|| !temp_ctrl.Temp_Data.FHG_Standard || !temp_ctrl.Temp_Data.THG_Standard)
                    temp_ctrl.SHGOven_Get_Data();
            }
        }

        #region Binding Control

        /// <summary>
        /// Builds every binding in code. It is called from page_Loaded, so each load replaces the
        /// bindings set on the previous load.
        /// </summary>
        private void BindData()
        {
            Binding tempBind = null;

            // Assign enable state of oven controls to the PWR_SW_ON state:
            tempBind = new Binding();
            // One Binding instance can serve many targets. All ten PID, time and PWM controls are
            // enabled exactly while SYS_DATA.PWR_SW_ON is true.
            tempBind.Source = CMD_CTRL.SYS_Functions;
            tempBind.Path = new PropertyPath("SYS_DATA.PWR_SW_ON");
            pwmMax_ScrBar.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            pwmMax_TxtBx.SetBinding(TextBox.IsEnabledProperty, tempBind);
            time_ScrBar.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            time_TxBx.SetBinding(TextBox.IsEnabledProperty, tempBind);
            kp_ScrBar.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            kp_TxtBx.SetBinding(TextBox.IsEnabledProperty, tempBind);
            kd_SrcBar.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            kd_TxtBx.SetBinding(TextBox.IsEnabledProperty, tempBind);
            ki_ScrBar.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            ki_TxtBx.SetBinding(TextBox.IsEnabledProperty, tempBind);

            //Assign temperature scaling enable state:
            tempBind = new Binding();
            tempBind.Source = CMD_CTRL.SYS_Functions;
            tempBind.Path = new PropertyPath("SYS_DATA.PWR_SW_ON");
            // The inverse converter makes this the opposite rule: the enable button and the
            // scaling grid are usable only while power is off.
            tempBind.Converter = new InverseBoolConverter();

            // ScrollBar.IsEnabledProperty resolves to the inherited UIElement.IsEnabledProperty,
            // so it applies to the button and the grid as well.
            this.enable_Btn.SetBinding(ScrollBar.IsEnabledProperty, tempBind);
            this.TempScaling_Grid.SetBinding(ScrollBar.IsEnabledProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("_4HG_Percentage");
            // One-way: typed text never flows back to temp_data. Values reach the device only
            // through the KeyDown handlers below.
            tempBind.Mode = BindingMode.OneWay;
            txtBxScal4HG.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("_5HG_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScal5HG.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("Diode_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScalD1.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("Laser_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScalD2.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("QSW_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScalSesam.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("SHG_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScalSHG.SetBinding(TextBox.TextProperty, tempBind);

            tempBind = new Binding();
            tempBind.Source = temp_data;
            tempBind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            tempBind.Path = new PropertyPath("THG_Percentage");
            tempBind.Mode = BindingMode.OneWay;
            txtBxScalTHG.SetBinding(TextBox.TextProperty, tempBind);

            // The label captions come from the system info data and follow its property changes if
            // that object raises them.
            tempBind = new Binding("SHG_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            SHG_Lbl.SetBinding(Label.ContentProperty, tempBind);

            tempBind = new Binding("THG_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            THG_Lbl.SetBinding(Label.ContentProperty, tempBind);

            tempBind = new Binding("_4HG_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            _4HG_Lbl.SetBinding(Label.ContentProperty, tempBind);

            tempBind = new Binding("_5HG_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            _5HG_Lbl.SetBinding(Label.ContentProperty, tempBind);

            tempBind = new Binding("QSW_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            QSW_Lbl.SetBinding(Label.ContentProperty, tempBind);

            tempBind = new Binding("LC_Label");
            tempBind.Source = sys_info_control.SYS_Info_Data;
            // D2_Lbl takes its caption from LC_Label, while its text box txtBxScalD2 is bound to
            // Laser_Percentage.
            D2_Lbl.SetBinding(Label.ContentProperty, tempBind);
        }
        #endregion

        #region Screen Init

        /// <summary>
        /// The oven settings grid appears only in super user mode with a temperature board present.
        /// In super user mode without a board, the grid is hidden and the warning label starts
        /// blinking. Outside super user mode the grid is hidden and no warning is shown.
        /// </summary>
        private void InitializeScreen()
        {
            bool has_temp_board = false;

            if (DataLister.SuperUserMode == true)
            {
                has_temp_board = temp_ctrl.Temp_Data.Has_Temperature_Board;

                this.ovenSettingsGrid.Visibility = show;

                if (has_temp_board == false)
                {
                    no_temp_board_timer.Start();
                    this.noTempBd_Lbl.Visibility = show;
                    this.ovenSettingsGrid.Visibility = hide;
                }
            }
            else
            {
                this.ovenSettingsGrid.Visibility = hide;
            }
        }
        #endregion

        #region Time Section

        private void time_ScrBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Shows the scroll value in the default double format. For example, 12 shows as "12"
            // and 12.5 as "12.5".
            time_TxBx.Text = "" + time_ScrBar.Value;
        }
        #endregion

        #region PWM Max Section
        private void pwmMax_ScrBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            pwmMax_TxtBx.Text = "" + pwmMax_ScrBar.Value;
        }
        #endregion

        #region PID Section
        private void kp_ScrBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Writing a changed Value raises ValueChanged again. On that second pass rounding
            // changes nothing, so the recursion ends. For example, 1.23456 becomes 1.235 and the
            // text shows "1.235".
            kp_ScrBar.Value = Math.Round(kp_ScrBar.Value, 3);
            kp_TxtBx.Text = string.Format("{0:0.000}", kp_ScrBar.Value);
        }
        private void ki_ScrBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ki_ScrBar.Value = Math.Round(ki_ScrBar.Value, 3);
            ki_TxtBx.Text = string.Format("{0:0.000}", ki_ScrBar.Value);
        }
        private void kd_SrcBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            kd_SrcBar.Value = Math.Round(kd_SrcBar.Value, 3);
            kd_TxtBx.Text = string.Format("{0:0.000}", kd_SrcBar.Value);
        }
        #endregion

        /// <summary>
        /// Also sets init, so the Enter handlers may pass before the 500 ms delay timer fires,
        /// depending on when the grid loads.
        /// </summary>
        private void mainGrid_Loaded(object sender, RoutedEventArgs e)
        {

            init = true;
        }

        #region Key Down Section

        /// <summary>
        /// Enter commits the PWM Max text: it requires a selected oven, accepts only whole numbers,
        /// normalises the text and moves the scroll bar. The value is sent only for oven index 0.
        /// </summary>
        private void pwmMax_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (ovenListComboBox.SelectedIndex == -1)
                {
                    flash_combo_timer.Start();
                    return;
                }

                int value = 0;

                if (int.TryParse(pwmMax_TxtBx.Text, out value))
                {
                    // Normalises the text, for example "007" becomes "7", so the text sent matches
                    // the parsed number.
                    pwmMax_TxtBx.Text = "" + value;

                    // If the scroll bar's range coerces the value, ValueChanged overwrites the
                    // text with the coerced number before the send below. The device then gets the
                    // clamped value, not the typed one.
                    pwmMax_ScrBar.Value = value;

                    if (ovenListComboBox.SelectedIndex == 0)
                    {
                        // The text box text is passed, not the int, so the coercion described
                        // above is included.
                        temp_ctrl.SHGOven_Set_PWM_Max(pwmMax_TxtBx.Text);
                    }
                }
                else
                {
                    // On a parse failure, for example "12.5" or an empty box, nothing is sent and
                    // the scroll bar keeps its value.
                    pwmMax_TxtBx.Text = "ERROR";
                }
                //refocus page
                this.page.Focus();
            }
        }

        /// <summary>
        /// Works like the PWM Max handler, but it also returns early before init is set, so Enter
        /// does nothing during the first moments after load.
        /// </summary>
        private void time_TxBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (init == false)
                    return;

                if (ovenListComboBox.SelectedIndex == -1)
                {
                    flash_combo_timer.Start();
                    return;
                }

                int value = 0;

                if (int.TryParse(time_TxBx.Text, out value))
                {
                    time_TxBx.Text = "" + value;

                    time_ScrBar.Value = value;

                    if (ovenListComboBox.SelectedIndex == 0)
                    {
                        temp_ctrl.SHGOven_Set_Time(time_TxBx.Text);

                    }
                }
                else
                {
                    time_TxBx.Text = "ERROR";
                }

                //refocus page
                this.page.Focus();
            }
        }

        /// <summary>
        /// Enter commits Kp: the text is parsed as a double with the current culture, rounded to
        /// three decimals, reformatted with the same culture and mirrored to the scroll bar. For
        /// example, "0.12345" becomes "0.123" and is sent for oven index 0.
        /// </summary>
        private void kp_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (ovenListComboBox.SelectedIndex == -1)
                {
                    flash_combo_timer.Start();
                    return;
                }

                double value = 0;

                if (double.TryParse(kp_TxtBx.Text, out value))
                {
                    value = Math.Round(value, 3);

                    kp_TxtBx.Text = string.Format("{0:0.000}", value);

                    // The scroll bar's ValueChanged may round or coerce again and rewrite
                    // kp_TxtBx, and the send below then uses that rewritten text.
                    kp_ScrBar.Value = value;

                    if (ovenListComboBox.SelectedIndex == 0)
                    {

                        temp_ctrl.SHGOven_Set_Kp(kp_TxtBx.Text);
                    }
                }
                else
                {
                    kp_TxtBx.Text = "ERROR";
                }

                //refocus page
                this.page.Focus();
            }
        }

        /// <summary>
        /// Same flow as kp_TxtBx_KeyDown, with an added init check so input is ignored until the
        /// page has finished loading.
        /// </summary>
        private void ki_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (init == false)
                    return;

                if (ovenListComboBox.SelectedIndex == -1)
                {
                    flash_combo_timer.Start();
                    return;
                }

                double value = 0;

                if (double.TryParse(ki_TxtBx.Text, out value))
                {
                    value = Math.Round(value, 3);

                    ki_TxtBx.Text = string.Format("{0:0.000}", value);

                    ki_ScrBar.Value = value;

                    if (ovenListComboBox.SelectedIndex == 0)
                    {
                        temp_ctrl.SHGOven_Set_Ki(ki_TxtBx.Text);
                    }
                }
                else
                {
                    ki_TxtBx.Text = "ERROR";
                }

                //refocus page
                this.page.Focus();
            }
        }

        /// <summary>
        /// Same flow as the Ki handler, for Kd and kd_SrcBar.
        /// </summary>
        private void kd_TxtBx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (init == false)
                    return;

                if (ovenListComboBox.SelectedIndex == -1)
                {
                    flash_combo_timer.Start();
                    return;
                }
                double value = 0;

                if (double.TryParse(kd_TxtBx.Text, out value))
                {
                    value = Math.Round(value, 3);

                    kd_TxtBx.Text = string.Format("{0:0.000}", value);

                    kd_SrcBar.Value = value;

                    if (ovenListComboBox.SelectedIndex == 0)
                    {

                        temp_ctrl.SHGOven_Set_Kd(kd_TxtBx.Text);
                    }
                }
                else
                {
                    kd_TxtBx.Text = "ERROR";
                }

                //refocus page
                this.page.Focus();
            }
        }


        #endregion

        #region Button and Combo_Box Event Handler

        /// <summary>
        /// With no selection the label flashes and nothing is sent. With index 0 the enable flag is
        /// toggled from the current SHG_Oven_Enabled value, and other indices do nothing. The
        /// caption is set at once to the opposite action, and OvenBits_Get then requests the bits.
        /// </summary>
        private void enable_Btn_Click(object sender, RoutedEventArgs e)
        {
            //Oven not selected
            if (ovenListComboBox.SelectedIndex == -1)
            {
                flash_combo_timer.Start();
            }

            //SHG Oven selected
            if (ovenListComboBox.SelectedIndex == 0)
            {
                if (temp_ctrl.Temp_Data.SHG_Oven_Enabled)
                {
                    temp_ctrl.SHGOven_Disable();
                    this.enable_Btn.Content = "Enable";
                }
                else
                {
                    temp_ctrl.SHGOven_Enable();
                    this.enable_Btn.Content = "Disable";
                }
                temp_ctrl.OvenBits_Get();
            }
        }

        /// <summary>
        /// Only index 0 updates the caption, from SHG_Oven_Enabled as it is now. Choosing any other
        /// index leaves the previous caption.
        /// </summary>
        private void ovenListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //SHG Oven selected
            if (ovenListComboBox.SelectedIndex == 0)
            {
                if (temp_ctrl.Temp_Data.SHG_Oven_Enabled)
                {
                    this.enable_Btn.Content = "Disable";
                }
                else
                {
                    this.enable_Btn.Content = "Enable";
                }
            }
        }

        /// <summary>
        /// Enter commits the 4HG calibration percentage. ushort parsing rejects negatives, decimals
        /// and values above 65535, and a rejected entry sends nothing and keeps the page focus
        /// where it is. Accepted values above 100 are clamped, so "250" is sent as "100".
        /// </summary>
        private void txtBxScal4HG_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScal4HG.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    // The clamped value replaces the text before sending. The following Get
                    // reloads all calibration percentages, and the one-way bindings then show the
                    // stored values.
                    txtBxScal4HG.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScal4HG.Text, TemperatureControl.TEMPERATURE._4HG);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        private void txtBxScal5HG_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScal5HG.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    // SetCurrentValue changes the shown text but keeps the one-way binding. A
                    // plain Text assignment would replace the binding with a local value.
                    txtBxScal5HG.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScal5HG.Text, TemperatureControl.TEMPERATURE._5HG);
                    // Reads back all calibration percentages after the write, and the bound boxes
                    // then show what the controller reports.
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        private void txtBxScalBody_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Same parse, clamp, set and read-back flow as the 4HG handler, sent for the Diode
        /// channel.
        /// </summary>
        private void txtBxScalD1_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScalD1.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    txtBxScalD1.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScalD1.Text, TemperatureControl.TEMPERATURE.Diode);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        /// <summary>
        /// Same flow, sent for the Laser channel. The matching label shows LC_Label.
        /// </summary>
        private void txtBxScalD2_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScalD2.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    txtBxScalD2.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScalD2.Text, TemperatureControl.TEMPERATURE.Laser);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        /// <summary>
        /// Same flow, sent for the QSW channel from the box named Sesam.
        /// </summary>
        private void txtBxScalSesam_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScalSesam.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    txtBxScalSesam.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScalSesam.Text, TemperatureControl.TEMPERATURE.QSW);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        /// <summary>
        /// Same flow, sent for the SHG channel.
        /// </summary>
        private void txtBxScalSHG_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {
                if (ushort.TryParse(txtBxScalSHG.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    txtBxScalSHG.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScalSHG.Text, TemperatureControl.TEMPERATURE.SHG);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        /// <summary>
        /// Same flow, sent for the THG channel.
        /// </summary>
        private void txtBxScalTHG_KeyDown(object sender, KeyEventArgs e)
        {
            ushort value;

            if (e.Key == Key.Enter)
            {

                if (ushort.TryParse(txtBxScalTHG.Text, out value))
                {
                    if (value > 100)
                        value = 100;

                    txtBxScalTHG.SetCurrentValue(TextBox.TextProperty, value.ToString());

                    temp_ctrl.Temp_Set_Calibration_Percent(txtBxScalTHG.Text, TemperatureControl.TEMPERATURE.THG);
                    temp_ctrl.Temp_Get_Calibration_Percent();

                    //refocus page
                    this.page.Focus();
                }
            }
        }

        /// <summary>
        /// Clicking empty grid space moves focus to the page, so a text box being edited loses
        /// keyboard focus.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            page.Focus();
        }

        #endregion

        /// <summary>
        /// Order matters here. init is cleared first, so Enter handlers that check it wait for
        /// delaytimer. The bindings exist before InitializeScreen changes visibility, and the
        /// timers start last.
        /// </summary>
        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            this.init = false;
            BindData();
            InitializeScreen();

            //Start Refresh timer
            refresh_timer.Start();

            delaytimer.Start();
        }

        private void page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the polling timer is stopped here, so no oven data requests are made while the
            // page is unloaded. page_Loaded starts it again on the next load.
            refresh_timer.Stop();
        }


    }
}
