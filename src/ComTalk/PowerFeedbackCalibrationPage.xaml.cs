/*
 * Lets the user turn power feedback on or off, choose LDD1 or LDD2 as the feedback source and edit
 * four percentage limits, then send those limits with Save. On load, the page reads the saved
 * choices from GuiOverallStatusWord, copies the LDD choice into POW_DATA.Ldd1Selected, binds the
 * controls to POW_DATA and SYS_DATA, and starts a 500 ms timer. Until that timer fires, the init
 * flag makes the checkbox and radio handlers ignore events, so setting IsChecked during load does
 * not write back to the status word. Typed limits reach POW_DATA only through the Enter-key
 * handlers, and the one-way bindings then show the stored value. RawResp_Data is a small
 * change-notifying holder for one response string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using LaserGUI817.ControlClasses;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for PowerFeedbackCalibrationPage.xaml
    /// </summary>
    public partial class PowerFeedbackCalibrationPage : Page
    {
        /// <summary>
        /// Every binding and handler on this page reads and writes the same POW_DATA object through
        /// this reference.
        /// </summary>
        LaserGUI817.ControlClasses._Controller.Power_Functions power_control = LaserGUI817.ControlClasses._Controller.CMD_CTRL.POWER_Functions;
        #region DataBinding of UI Controls

        /// <summary>
        /// Started on load and after each checkbox toggle; its tick re-arms the handlers and then
        /// stops it, so it fires once per start.
        /// </summary>
        DispatcherTimer delaytimer;
        /// <summary>
        /// While false, all four toggle handlers return at once; the timer tick is the only place
        /// it becomes true.
        /// </summary>
        bool init;                        //component selection finished?
        /// <summary>
        /// Stays null until the first toggle, so the tick after the first load has no box to
        /// re-enable.
        /// </summary>
        CheckBox activeCheckBox;

        public PowerFeedbackCalibrationPage()
        {
            this.InitializeComponent();
            delaytimer = new DispatcherTimer();
            // 500 ms is both the settle time after load and the lockout after each toggle.
            delaytimer.Interval = new TimeSpan(0, 0, 0, 0, 500);    //delay to start checking so things can be set-up first
            delaytimer.Tick += delaytimer_Tick;
            // Pages are not focusable by default, and page.Focus() below only moves focus off a
            // text box if this is set.
            this.page.Focusable = true;
        }

        void delaytimer_Tick(object sender, EventArgs e)
        {
            init = true;
            // This undoes the IsEnabled = false that delayChkBx applies, so the box can be clicked
            // again.
            if (activeCheckBox != null) activeCheckBox.IsEnabled = true;
            delaytimer.Stop();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Set before the IsChecked assignments below, because those raise Checked events and
            // the handlers must skip them.
            init = false;
            PowerFeedbackEnableCheckBox.IsChecked = DataLister.GuiOverallStatusWord.GetBit("Power Feedback Enabled"); 
            // One bit covers both radio buttons: set selects LDD1, clear selects LDD2, so one of
            // them is always checked after load.
            if (DataLister.GuiOverallStatusWord.GetBit("LDD1 Feedback"))
            {
                LDD1feedbackButton.IsChecked = true;
                power_control.POW_DATA.Ldd1Selected = true;
            }
            else
            {
                LDD2feedbackButton.IsChecked = true;
                power_control.POW_DATA.Ldd1Selected = false;
            }

            // Runs on each load; SetBinding replaces any earlier binding on the same property, so
            // reloading does not stack bindings.
            this.BindData();
            delaytimer.Start();
        }

        void BindData()
        {
            // The inverse converter enables Save only while PWR_SW_ON is false.
            Binding bind = new Binding();                  //Save Button - disabled while power is on
            bind.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("PWR_SW_ON");
            bind.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            this.SaveSettingsButton.SetBinding(Button.IsEnabledProperty, bind);

            // OneWay means typed text never flows back on its own; only the KeyDown handlers below
            // write these four POW_DATA values.
            bind = new Binding("PowerDivLowPercent");
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            PowerShiftLowLimit.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding("PowerDivHighPercent");
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            PowerShiftHighLimit.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding("CurrentDivLowPercent");
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            LDDcontrolLowLimit.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding("CurrentDivHighPercent");
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            LDDcontrolHighLimit.SetBinding(TextBox.TextProperty, bind);

            bind = new Binding("ConstantPowerEnabled"); //disable while constant power enabled
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            bind.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            // While ConstantPowerEnabled is true the whole page, with all its inputs, is disabled.
            this.page.SetBinding(Page.IsEnabledProperty, bind);

            //show feedback-on-warning when constant power enabled
            bind = new Binding("ConstantPowerEnabled"); //show while constant power enabled
            // The converter turns true into Visible and false into Collapsed, so the label appears
            // only while the page is disabled.
            bind.Source = power_control.POW_DATA;
            bind.Mode = BindingMode.OneWay;
            bind.Converter = new System.Windows.Controls.BooleanToVisibilityConverter();
            this.cnstFeedbackOn_Lbl.SetBinding(Label.VisibilityProperty, bind);

        }

        /// <summary>
        /// Blocks further handler actions until the timer tick. The box is disabled here and only
        /// the tick re-enables it.
        /// </summary>
        private void delayChkBx(CheckBox bx)
        {
            // Clearing init also blocks the LDD radio handlers for the 500 ms, not only the box
            // passed in.
            init = false;
            bx.IsEnabled = false;
            activeCheckBox = bx;
            delaytimer.Start();
        }

        private void PowerFeedbackEnableCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Skips the event raised by the load-time IsChecked assignment and events during the
            // lockout.
            if (!init) return;
            delayChkBx(PowerFeedbackEnableCheckBox);
            // The box is locked before the bit is written, so a quick second click cannot toggle
            // the bit again inside 500 ms.
            DataLister.GuiOverallStatusWord.SetBit("Power Feedback Enabled", true);
        }

        private void PowerFeedbackEnableCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            delayChkBx(PowerFeedbackEnableCheckBox);
            DataLister.GuiOverallStatusWord.SetBit("Power Feedback Enabled", false);
           }

       #endregion


        private void SaveSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Each limit is sent as its text form, so a stored 12.5 is sent as "12.5".
            power_control.Set_Feedback_Power_High("" + power_control.POW_DATA.PowerDivHighPercent);
            power_control.Set_Feedback_Power_Low("" + power_control.POW_DATA.PowerDivLowPercent  );
            power_control.Set_Feedback_Current_High("" + power_control.POW_DATA.CurrentDivHighPercent);
            power_control.Set_Feedback_Current_Low("" + power_control.POW_DATA.CurrentDivLowPercent);

           
            // After the four values are sent, the same four limits are requested again in the
            // order current high, current low, power high, power low.
            power_control.Get_Feedback_Current_High();
            power_control.Get_Feedback_Current_Low();
            power_control.Get_Feedback_Power_High();
            power_control.Get_Feedback_Power_Low();

}

        private void LDD1feedbackButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            // LDD1 and LDD2 share one status bit, so this handler sets it and the LDD2 handler
            // clears it.
            DataLister.GuiOverallStatusWord.SetBit("LDD1 Feedback", true);
            power_control.POW_DATA.Ldd1Selected = true;
        }

        private void LDD2feedbackButton_Checked(object sender, RoutedEventArgs e)
        {
            if (!init) return;
            DataLister.GuiOverallStatusWord.SetBit("LDD1 Feedback", false);
            power_control.POW_DATA.Ldd1Selected = false;
        }

        private void LDDcontrolLowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            double db;

            // Only Enter commits the text; a value typed without Enter is never written to
            // POW_DATA.
            if (e.Key == Key.Return)
            {
                if (double.TryParse(this.LDDcontrolLowLimit.Text, out db))
                {
                    // Rounded to two decimal places, so "7.126" is stored as 7.13; focus then
                    // leaves the box and the binding shows the stored value.
                    power_control.POW_DATA.CurrentDivLowPercent = Math.Round(db, 2);
                    this.page.Focus();
                }
                else
                {
                    // SetCurrentValue keeps the one-way binding in place, so "Error" stays shown
                    // until the POW_DATA property next changes.
                    this.LDDcontrolLowLimit.SetCurrentValue(TextBox.TextProperty, "Error");
                }
            }
        }

        private void LDDcontrolHighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            double db;

            if (e.Key == Key.Return)
            {
                if (double.TryParse(this.LDDcontrolHighLimit.Text, out db))
                {
                    // Same Enter, parse, round and refocus sequence as the low current limit,
                    // writing CurrentDivHighPercent.
                    power_control.POW_DATA.CurrentDivHighPercent = Math.Round(db, 2);
                    this.page.Focus();
                }
                else
                {
                    this.LDDcontrolHighLimit.SetCurrentValue(TextBox.TextProperty, "Error");
                }
            }
        }

        private void PowerShiftLowLimit_KeyDown(object sender, KeyEventArgs e)
        {
            double db;

            if (e.Key == Key.Return)
            {
                if (double.TryParse(this.PowerShiftLowLimit.Text, out db))
                {
                    // Same sequence, writing PowerDivLowPercent, which is shown in
                    // PowerShiftLowLimit.
                    power_control.POW_DATA.PowerDivLowPercent = Math.Round(db, 2);
                    this.page.Focus();
                }
                else
                {
                    this.PowerShiftLowLimit.SetCurrentValue(TextBox.TextProperty, "Error");
                }
            }
        }

        private void PowerShiftHighLimit_KeyDown(object sender, KeyEventArgs e)
        {
            double db;

            if (e.Key == Key.Return)
            {
                if (double.TryParse(this.PowerShiftHighLimit.Text, out db))
                {
                    // Same sequence, writing PowerDivHighPercent, which is shown in
                    // PowerShiftHighLimit.
                    power_control.POW_DATA.PowerDivHighPercent = Math.Round(db, 2);
                    this.page.Focus();
                }
                else
                {
                    this.PowerShiftHighLimit.SetCurrentValue(TextBox.TextProperty, "Error");
                }
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the background takes focus off any text box; an uncommitted entry stays as
            // typed text only.
            this.page.Focus();
        }
    }
}  // end of namespace ComTalk



namespace LaserGUI817.DataModels
{
    /// <summary>
    /// Holds one response string and raises PropertyChanged each time RESPONSE is set, even when
    /// the new value is the same.
    /// </summary>
    public class RawResp_Data : System.ComponentModel.INotifyPropertyChanged
    {
        private string response;

        public string RESPONSE
        {
            get { return response; }
            set
            {
                response = value;
                NotifyPropertyChanged("RESPONSE");

            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string name)
        {
            // With no subscribers the event is null, so the check avoids invoking it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));

            }
        }  // end of NotifyPropertyChanged(string name) 
    }  // end of public class RawResp_Data : System.ComponentModel.INotifyPropertyChanged                                

} // end of namespace LaserGUI817.DataModels
