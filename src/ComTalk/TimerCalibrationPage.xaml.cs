/*
 * Drives the timer calibration page. Once loaded, it binds four gate delay boxes and a Q-switch
 * compensation box two-way to the shared pulse data. The compensation box and the save button get
 * their IsEnabled from the system PWR_SW_ON value. Pressing Return in a box parses it as an
 * unsigned 16-bit number, and a failed parse puts "ERR" into the bound pulse field. A valid delay
 * value is stored back as normalized text, while a valid compensation value goes straight to the
 * pulse control's set call and then its get call. Moving focus to the page is how typed text
 * leaves a box.
 */
using static LaserGUI817.ControlClasses._Controller;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComTalk
{
    /// <summary>
    /// TimerCalibrationPage.xaml 的交互逻辑
    /// </summary>
    public partial class TimerCalibrationPage : Page
    {
        /// <summary>
        /// Read from CMD_CTRL once, when the page instance is constructed. The key handlers, the
        /// buttons and the text bindings below all go through this reference.
        /// </summary>
        Pulse_Functions pulse_control = CMD_CTRL.PULSE_Funtions;
        public TimerCalibrationPage()
        {
            InitializeComponent();
            // A page is not focusable by default, and Focus() on a non-focusable element does
            // nothing. Without this line, the page.Focus() calls below would leave the edited
            // TextBox focused.
            page.Focusable = true;
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void BindData()
        {
            // This one binding drives IsEnabled on both the save button and the compensation box,
            // so both follow PWR_SW_ON as passed through InverseBoolConverter.
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            binding.Path = new PropertyPath("PWR_SW_ON");
            delaysave_Btn.SetBinding(IsEnabledProperty, binding);
            QSWDelay.SetBinding(IsEnabledProperty, binding);
            // WPF seals a Binding once it has been applied, and changing its Path or Source
            // afterwards throws, so each text box gets a new Binding. These TwoWay text bindings
            // keep the default LostFocus trigger, so typed text reaches PULSE_DATA only when the
            // box loses focus.
            binding = new System.Windows.Data.Binding("QSW_OFFTIME_COMPENSATE");
            binding.Source = pulse_control.PULSE_DATA;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            QSWDelay.SetBinding(TextBox.TextProperty, binding);
            binding = new System.Windows.Data.Binding("TIMER_A");
            binding.Source = pulse_control.PULSE_DATA;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            DelayACal.SetBinding(TextBox.TextProperty, binding);
            binding = new System.Windows.Data.Binding("TIMER_B");
            binding.Source = pulse_control.PULSE_DATA;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            DelayBCal.SetBinding(TextBox.TextProperty, binding);
            binding = new System.Windows.Data.Binding("TIMER_C");
            binding.Source = pulse_control.PULSE_DATA;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            DelayCCal.SetBinding(TextBox.TextProperty, binding);
            binding = new System.Windows.Data.Binding("TIMER_D");
            binding.Source = pulse_control.PULSE_DATA;
            binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            DelayDCal.SetBinding(TextBox.TextProperty, binding);
        }

        /// <summary>
        /// 调Q正延时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayACal_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Return is acted on. Other keys are left to the TextBox, since Handled is never
            // set.
            if (e.Key == Key.Return)
            {
                ushort usVal;
                // ushort.TryParse accepts 0 to 65535 with surrounding spaces. For example, " 007"
                // stores "7", while "70000", "-1", "1.5" or an empty box fail.
                if (ushort.TryParse(DelayACal.Text, out usVal))
                {
                    pulse_control.PULSE_DATA.TIMER_A = usVal.ToString();
                    // Focus leaves the box only after a valid value. After "ERR" the box stays
                    // focused for correction.
                    this.page.Focus();
                }
                else
                {
                    pulse_control.PULSE_DATA.TIMER_A = "ERR";
                }
            }
        }

        /// <summary>
        /// 激光偏压
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayBCal_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort usVal;
                // Same parse-and-store rule as DelayACal_KeyDown, applied to TIMER_B.
                if (ushort.TryParse(DelayBCal.Text, out usVal))
                {
                    pulse_control.PULSE_DATA.TIMER_B = usVal.ToString();
                    this.page.Focus();
                }
                else
                {
                    pulse_control.PULSE_DATA.TIMER_B = "ERR";
                }
            }
        }

        /// <summary>
        /// 允许出光
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayCCal_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort usVal;
                // Same rule again for TIMER_C, with focus kept in the box on failure.
                if (ushort.TryParse(DelayCCal.Text, out usVal))
                {
                    pulse_control.PULSE_DATA.TIMER_C = usVal.ToString();
                    this.page.Focus();
                }
                else
                {
                    pulse_control.PULSE_DATA.TIMER_C = "ERR";
                }
            }
        }

        /// <summary>
        /// 停止输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayDCal_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort usVal;
                // Same rule again for TIMER_D.
                if (ushort.TryParse(DelayDCal.Text, out usVal))
                {
                    pulse_control.PULSE_DATA.TIMER_D = usVal.ToString();
                    this.page.Focus();
                }
                else
                {
                    pulse_control.PULSE_DATA.TIMER_D = "ERR";
                }
            }
        }

        /// <summary>
        /// 通信时序补偿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QSWDelay_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ushort usVal;
                // Unlike the delay boxes, a valid value is not written into PULSE_DATA here. It
                // goes to the set call, followed by the get call.
                if (ushort.TryParse(QSWDelay.Text, out usVal))
                {
                    pulse_control.Pulse_Set_QSW_Offtime_Gate_Delay_Compensate(usVal.ToString());
                    pulse_control.Pulse_Get_QSW_Offtime_Gate_Delay_Compensate();
                }
                else
                {
                    pulse_control.PULSE_DATA.QSW_OFFTIME_COMPENSATE = "ERR";
                }

                // Runs on both outcomes, unlike the delay handlers, where a failed parse leaves
                // focus in the box.
                this.page.Focus();
            }
        }

        /// <summary>
        /// Checks the box texts in order A to D and stops at the first one that fails, marking only
        /// that field "ERR" and sending nothing. For example, with B = "abc" and D = "x", only
        /// TIMER_B becomes "ERR". When all four parse, they go together in one set call, followed
        /// by the get call.
        /// </summary>
        private void delaysave_Btn_Click(object sender, RoutedEventArgs e)
        {
            ushort usVal_A;
            if (!ushort.TryParse(DelayACal.Text, out usVal_A))
            {
                pulse_control.PULSE_DATA.TIMER_A = "ERR";
                return;
            }
            ushort usVal_B;
            if (!ushort.TryParse(DelayBCal.Text, out usVal_B))
            {
                pulse_control.PULSE_DATA.TIMER_B = "ERR";
                return;
            }
            ushort usVal_C;
            if (!ushort.TryParse(DelayCCal.Text, out usVal_C))
            {
                pulse_control.PULSE_DATA.TIMER_C = "ERR";
                return;
            }

            ushort usVal_D;
            if (!ushort.TryParse(DelayDCal.Text, out usVal_D))
            {
                pulse_control.PULSE_DATA.TIMER_D = "ERR";
                return;
            }
            pulse_control.Pulse_Set_Gate_Delay_Timer(usVal_A.ToString(), usVal_B.ToString(), usVal_C.ToString(), usVal_D.ToString());
            pulse_control.Pulse_Get_Gate_Delay_Timer();
        }

        /// <summary>
        /// Mirrors Return in the compensation box, except that focus is not moved afterwards.
        /// </summary>
        private void qswDelaySv_Btn_Click(object sender, RoutedEventArgs e)
        {
            ushort usVal;
            if (!ushort.TryParse(QSWDelay.Text, out usVal))
            {
                pulse_control.PULSE_DATA.QSW_OFFTIME_COMPENSATE = "ERR";
                return;
            }
            pulse_control.Pulse_Set_QSW_Offtime_Gate_Delay_Compensate(usVal.ToString());
            pulse_control.Pulse_Get_QSW_Offtime_Gate_Delay_Compensate();
        }

        /// <summary>
        /// Clicking empty grid area takes focus off any box being edited, which lets its LostFocus
        /// binding push the text to the source.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.page.Focus();
        }

        /// <summary>
        /// Loaded can fire again when the page is shown again. SetBinding then replaces each
        /// earlier binding on the same property, so repeated calls do not stack bindings.
        /// </summary>
        private void page_Loaded(object sender, RoutedEventArgs e)
        {
            this.BindData();
        }
    }
}
