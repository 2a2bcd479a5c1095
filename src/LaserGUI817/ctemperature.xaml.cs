/*
 * Provides a WPF user control where calibration percentages for seven temperature channels are
 * shown and edited. The constructor takes the temperature data object from the shared temperature
 * controller and binds each text box to one of its percentage properties, six labels to properties
 * of the system-info data, and each box's IsEnabled to the power-switch state. When Return is
 * pressed in a box holding a whole number, its handler clamps the value to 0–100, writes it back,
 * sends it to the controller for that box's channel, calls the controller's read method and moves
 * focus to the control itself.
 */
#region Using directives

using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using LaserGUI817.DataModels;

using LaserGUI817.Converters;
#endregion

namespace LaserGUI817
{
    public partial class CTemperature : UserControl
    {
        #region Variable
        //Command Controller
        //Temp Calibration
        Temperature_Functions temp_cali_control = CMD_CTRL.TEMP_Functions;
        /// <summary>
        /// Taken from the static CMD_CTRL at field initialisation, before the constructor body
        /// runs; its SYS_Info_Data is the source for the label bindings.
        /// </summary>
        Sys_Info_Functions sys_info_control = CMD_CTRL.SYS_INFO_Funtions;
        /// <summary>
        /// Set in the constructor from temp_cali_control.Temp_Data and used as the Source of all
        /// seven text-box bindings.
        /// </summary>
        Temperature_Data temp_data;

        #endregion
        public CTemperature()
        {
            InitializeComponent();

            // Must be assigned before BindData runs, because each text-box binding captures
            // temp_data as its Source when it is created; a later assignment would not move the
            // existing bindings.
            temp_data = temp_cali_control.Temp_Data;

            // Without this, the UserControl.Focus() calls in the key handlers could not take
            // focus, and focus would stay in the text box just edited.
            UserControl.Focusable = true;

            BindData();
        }

        /// <summary>
        /// Sets IsEnabled to false on all seven calibration boxes by calling
        /// Disable_Power_Switch_Off_Controls. A local IsEnabled assignment replaces the one-way
        /// IsEnabled binding made in BindData, so afterwards the boxes stop following PWR_SW_ON.
        /// </summary>
        public void Enable_Power_Switch_On_Controls()
        {
                Disable_Power_Switch_Off_Controls();
        }

        /// <summary>
        /// Sets IsEnabled to true on all seven calibration boxes by calling
        /// Enable_Power_Switch_Off_Controls, with the same effect on the IsEnabled bindings.
        /// </summary>
        public void Disable_Power_Switch_On_Controls()
        {
            Enable_Power_Switch_Off_Controls();
        }
        private void Enable_Power_Switch_Off_Controls()
        {
            txtBxScal4HG.IsEnabled = true;
            txtBxScal5HG.IsEnabled = true;
            txtBxScalD1.IsEnabled = true;
            txtBxScalD2.IsEnabled = true;
            txtBxScalSesam.IsEnabled = true;
            txtBxScalSHG.IsEnabled = true;
            txtBxScalTHG.IsEnabled = true;
          
        }
        private void Disable_Power_Switch_Off_Controls()
        {
            txtBxScal4HG.IsEnabled = false;
            txtBxScal5HG.IsEnabled = false;
            txtBxScalD1.IsEnabled = false;
            txtBxScalD2.IsEnabled = false;
            txtBxScalSesam.IsEnabled = false;
            txtBxScalSHG.IsEnabled = false;
            txtBxScalTHG.IsEnabled = false;
           
        }

        public void RefreshData()
        {
        }

        /// <summary>
        /// Acts only on Return; any other key, or text that int.TryParse rejects (empty, decimal,
        /// letters), leaves the box and the controller untouched. The same steps appear in the
        /// other six handlers, each with its own box and channel.
        /// </summary>
        private void txtBxScal4HG_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScal4HG.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                // Writes the clamped value back so the box shows the number that is then sent,
                // e.g. "150" is replaced by "100".
                txtBxScal4HG.Text = percentage.ToString();
                // Passes the value as a string, not as the int, together with the channel that
                // this box stands for.
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScal4HG.Text, TemperatureControl.TEMPERATURE._4HG);
                // Called right after the set, so the read is issued after the new value has been
                // passed on.
                temp_cali_control.Temp_Get_Calibration_Percent();

                // Moves keyboard focus from the text box to this control, which has been made
                // focusable in the constructor.
                UserControl.Focus();
            }
        }

        private void txtBxScal5HG_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScal5HG.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScal5HG.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScal5HG.Text, TemperatureControl.TEMPERATURE._5HG);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
        private void txtBxScalBody_KeyDown(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Box D1 is sent to the Diode channel.
        /// </summary>
        private void txtBxScalD1_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScalD1.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScalD1.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScalD1.Text, TemperatureControl.TEMPERATURE.Diode);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
        /// <summary>
        /// Box D2 is sent to the Laser channel, and its label D2_Lbl is bound to LC_Label.
        /// </summary>
        private void txtBxScalD2_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScalD2.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScalD2.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScalD2.Text, TemperatureControl.TEMPERATURE.Laser);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
        /// <summary>
        /// Box Sesam is sent to the QSW channel and is bound to QSW_Percentage.
        /// </summary>
        private void txtBxScalSesam_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScalSesam.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScalSesam.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScalSesam.Text, TemperatureControl.TEMPERATURE.QSW);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
        /// <summary>
        /// Box SHG is sent to the SHG channel and bound to SHG_Percentage.
        /// </summary>
        private void txtBxScalSHG_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScalSHG.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScalSHG.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScalSHG.Text, TemperatureControl.TEMPERATURE.SHG);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
        /// <summary>
        /// Box THG is sent to the THG channel and bound to THG_Percentage.
        /// </summary>
        private void txtBxScalTHG_KeyDown(object sender, KeyEventArgs e)
        {
            int percentage;
            //only numbers input
            if (e.Key == Key.Return && int.TryParse(txtBxScalTHG.Text, out percentage))
            {
                //max value is 100
                if (percentage > 100)
                {
                    percentage = 100;
                }
                    //min value is zero
                else if (percentage < 0)
                {
                    percentage = 0;
                }
                txtBxScalTHG.Text = percentage.ToString();
                temp_cali_control.Temp_Set_Calibration_Percent(txtBxScalTHG.Text, TemperatureControl.TEMPERATURE.THG);
                temp_cali_control.Temp_Get_Calibration_Percent();

                UserControl.Focus();
            }
        }
   

        /// <summary>
        /// Creates all bindings in code. It is called once, from the constructor, after temp_data
        /// has been set.
        /// </summary>
        private void BindData()
        {
            // A TextBox Text binding is two-way by default, and with the PropertyChanged trigger
            // each keystroke is pushed to the bound property of temp_data before Return is
            // pressed; the key handler then overwrites the text with the clamped value.
            txtBxScal4HG.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("_4HG_Percentage")
            });

            txtBxScal5HG.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("_5HG_Percentage")
            });
            txtBxScalD1.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("Diode_Percentage")
            });
            txtBxScalD2.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("Laser_Percentage")
            });
            txtBxScalSesam.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("QSW_Percentage")
            });
            txtBxScalSHG.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("SHG_Percentage")
            });
            txtBxScalTHG.SetBinding(TextBox.TextProperty, new Binding
            {
                Source = temp_data,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("THG_Percentage")
            });
            // These label bindings set only a path and a source, so each label shows the named
            // property of SYS_Info_Data and updates if that object raises change notifications.
            SHG_Lbl.SetBinding(Label.ContentProperty, new Binding("SHG_Label")
            {
                Source = sys_info_control.SYS_Info_Data
            });
            THG_Lbl.SetBinding(Label.ContentProperty, new Binding("THG_Label")
            {
                Source = sys_info_control.SYS_Info_Data
            });
            _4HG_Lbl.SetBinding(Label.ContentProperty, new Binding("_4HG_Label")
                {
                    Source = sys_info_control.SYS_Info_Data
                });
            _5HG_Lbl.SetBinding(Label.ContentProperty, new Binding("_5HG_Label")
                {
                    Source = sys_info_control.SYS_Info_Data
                });
            QSW_Lbl.SetBinding(Label.ContentProperty, new Binding("QSW_Label")
            {
                Source = sys_info_control.SYS_Info_Data
            });
            D2_Lbl.SetBinding(Label.ContentProperty, new Binding("LC_Label")
            {
                Source = sys_info_control.SYS_Info_Data
            });
        

            //disable
            Binding binding = new Binding
            {
                Source = CMD_CTRL.SYS_Functions.SYS_DATA,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Path = new PropertyPath("PWR_SW_ON"),
                Converter = new InverseBoolConverter()
            };
            // Each SetBinding creates its own binding expression from the shared Binding, so every
            // box follows PWR_SW_ON on its own until a local IsEnabled value is assigned to it.
            txtBxScal4HG.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScal5HG.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScalD1.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScalD2.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScalSesam.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScalSHG.SetBinding(TextBox.IsEnabledProperty, binding);
            txtBxScalTHG.SetBinding(TextBox.IsEnabledProperty, binding);
        }
    }
}
