/*
 * A WPF user control that edits an eight-row by ten-column table of numbers and a formula value,
 * all held in the shared PE_DATA object. BindData ties each text box two-way to a PE_DATA property
 * named Row_<row>_<column>, and the formula box to FPS_FORMULA, so typed text reaches PE_DATA as
 * the user types. Enabling follows ROW_READ for the row radio buttons and PWR_SW_ON from SYS_DATA
 * for the buttons and the formula box. Read and Write first take the checked radio button's index,
 * store it in SELECTED_ROW, and then call the controller. Get_Text_Boxes maps a row index to that
 * row's ten boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using static LaserGUI817.ControlClasses._Controller;

namespace LaserGUI817
{
    public partial class CFPS : UserControl
    {
        /// <summary>
        /// Taken once when the control is built. The handlers use this reference, while BindData
        /// reads CMD_CTRL.PE_Functions.PE_DATA again, so both point at the same data only as long
        /// as CMD_CTRL.PE_Functions keeps the same instance.
        /// </summary>
        Pulse_Energy_Functions fps_controller = CMD_CTRL.PE_Functions;

        public CFPS()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because BindData touches the named elements
            // that InitializeComponent creates; before that call those fields are still null.
            BindData();
        }

        private void BindData()
        {
            // TwoWay with a PropertyChanged trigger pushes every keystroke into FPS_FORMULA, not
            // just the text that is there when focus leaves the box.
            var fps_formula_binding = new System.Windows.Data.Binding();
            fps_formula_binding.Source = CMD_CTRL.PE_Functions.PE_DATA;
            fps_formula_binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            fps_formula_binding.Path = new PropertyPath("FPS_FORMULA");
            fps_formula_binding.Mode = System.Windows.Data.BindingMode.TwoWay;
            txtbx_Fps_formula.SetBinding(TextBox.TextProperty, fps_formula_binding);

            // No Mode is set, so IsEnabled takes its default one-way binding. All eight row
            // selectors are enabled only while ROW_READ is true.
            var row_read_binding = new System.Windows.Data.Binding();
            row_read_binding.Source = CMD_CTRL.PE_Functions.PE_DATA;
            row_read_binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            row_read_binding.Path = new PropertyPath("ROW_READ");
            radioButton1.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton2.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton3.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton4.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton5.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton6.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton7.SetBinding(UIElement.IsEnabledProperty, row_read_binding);
            radioButton8.SetBinding(UIElement.IsEnabledProperty, row_read_binding);

            // One binding object is shared by three targets, so Read, Write and the formula box
            // are all disabled together while PWR_SW_ON is false.
            var power_switch_binding = new System.Windows.Data.Binding();
            power_switch_binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            power_switch_binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
            power_switch_binding.Path = new PropertyPath("PWR_SW_ON");
            btnRead.SetBinding(Button.IsEnabledProperty, power_switch_binding);
            btnWrite.SetBinding(Button.IsEnabledProperty, power_switch_binding);
            // This sets IsEnabled and leaves the Text binding made above in place, since they are
            // different properties.
            txtbx_Fps_formula.SetBinding(IsEnabledProperty, power_switch_binding);

            // Row i runs 0–7 and column j runs 0–9. For example, i=2 and j=7 binds txtBx_2_7 to
            // the property Row_2_7.
            for (byte i = 0; i < 8; i++)
            {
                var textboxes = Get_Text_Boxes(i);

                for (byte j = 0; j < 10; j++)
                {
                    var energy_binding = new System.Windows.Data.Binding();
                    energy_binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                    energy_binding.Source = CMD_CTRL.PE_Functions.PE_DATA;
                    energy_binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged;
                    energy_binding.Path = new PropertyPath("Row_" + i.ToString() + "_" + j.ToString());
                    textboxes[j].SetBinding(TextBox.TextProperty, energy_binding);
                    // Five characters is enough for the largest UInt16, 65535, which the Write
                    // handler parses.
                    textboxes[j].MaxLength = 5;
                }
            }
        }

        private void btnWrite_Click(object sender, RoutedEventArgs e)
        {
            string[] data = new string[10];
            // -1 marks the case where no row is chosen. In that case the handler returns before
            // SELECTED_ROW is changed.
            int row = -1;

            if (radioButton1.IsChecked == true) { row = 0; }
            else if (radioButton2.IsChecked == true) { row = 1; }
            else if (radioButton3.IsChecked == true) { row = 2; }
            else if (radioButton4.IsChecked == true) { row = 3; }
            else if (radioButton5.IsChecked == true) { row = 4; }
            else if (radioButton6.IsChecked == true) { row = 5; }
            else if (radioButton7.IsChecked == true) { row = 6; }
            else if (radioButton8.IsChecked == true) { row = 7; }
            else { return; }

            // Set before PE_Set_FPS_Entry is called, so the selected row is already in PE_DATA
            // when the write runs.
            fps_controller.PE_DATA.SELECTED_ROW = (UInt16)row;

            var textboxes = Get_Text_Boxes(row);

            int count = 0;
            // Each of the ten boxes is parsed on its own. Empty text, non-digits, negative numbers
            // or values above 65535 fail, and that column's slot in data stays null.
            foreach (TextBox textbox in textboxes)
            {
                UInt16 fps_val = 0;
                if (UInt16.TryParse(textbox.Text, out fps_val))
                {
                    // Rewrites the box with the parsed number, for example " 007" becomes "7".
                    // Through the two-way binding this also updates the matching Row_r_c property.
                    textbox.Text = "" + fps_val;
                    // The ten boxes are distinct objects, so IndexOf gives the column 0–9 and each
                    // value lands in its own slot.
                    data[textboxes.IndexOf(textbox)] = textbox.Text;
                    count++;
                }
            }

            // If not one box parses, nothing is sent. Otherwise data can still hold nulls for the
            // columns that failed.
            if (count == 0) { return; }

            fps_controller.PE_Set_FPS_Entry(data);
        }

        private void btnRead_Click(object sender, RoutedEventArgs e)
        {
            // The 0 start value is never used, because the final else returns when no radio button
            // is checked.
            UInt16 row = 0;

            if (radioButton1.IsChecked == true) { row = 0; }
            else if (radioButton2.IsChecked == true) { row = 1; }
            else if (radioButton3.IsChecked == true) { row = 2; }
            else if (radioButton4.IsChecked == true) { row = 3; }
            else if (radioButton5.IsChecked == true) { row = 4; }
            else if (radioButton6.IsChecked == true) { row = 5; }
            else if (radioButton7.IsChecked == true) { row = 6; }
            else if (radioButton8.IsChecked == true) { row = 7; }
            else { return; }

            fps_controller.PE_DATA.SELECTED_ROW = row;
            // Takes no row argument and relies on the SELECTED_ROW value stored on the line
            // before.
            fps_controller.PE_Get_FPS_Entry();
        }

        private void txtbx_Fps_formula_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Enter key sends the formula; other keys just edit the text.
            if (e.Key == Key.Return)
            {
                UInt16 val = 0;
                if (UInt16.TryParse(txtbx_Fps_formula.Text, out val))
                {
                    // Folds any parsed value into 0–2, for example 5 becomes 2 and 3 becomes 0.
                    // Text that does not parse is ignored and nothing is sent.
                    val = (UInt16)(val % 3);
                    // Writing the reduced value back also updates FPS_FORMULA through the two-way
                    // text binding.
                    txtbx_Fps_formula.Text = "" + val;
                    fps_controller.PE_Set_Formula(txtbx_Fps_formula.Text);
                    // Called right after the set, so the value is read back after it is written.
                    fps_controller.PE_Get_Formula();
                }
            }
        }

        /// <summary>
        /// Returns the row's ten boxes in column order 0–9. A row outside 0–7 matches no case and
        /// gives an empty list; the handlers only pass 0–7.
        /// </summary>
        private List<TextBox> Get_Text_Boxes(int row)
        {
            List<TextBox> textboxes = new List<TextBox>();

            switch (row)
            {
                case 0:
                    textboxes.Add(txtBx_0_0);
                    textboxes.Add(txtBx_0_1);
                    textboxes.Add(txtBx_0_2);
                    textboxes.Add(txtBx_0_3);
                    textboxes.Add(txtBx_0_4);
                    textboxes.Add(txtBx_0_5);
                    textboxes.Add(txtBx_0_6);
                    textboxes.Add(txtBx_0_7);
                    textboxes.Add(txtBx_0_8);
                    textboxes.Add(txtBx_0_9);
                    break;
                case 1:
                    textboxes.Add(txtBx_1_0);
                    textboxes.Add(txtBx_1_1);
                    textboxes.Add(txtBx_1_2);
                    textboxes.Add(txtBx_1_3);
                    textboxes.Add(txtBx_1_4);
                    textboxes.Add(txtBx_1_5);
                    textboxes.Add(txtBx_1_6);
                    textboxes.Add(txtBx_1_7);
                    textboxes.Add(txtBx_1_8);
                    textboxes.Add(txtBx_1_9);
                    break;
                case 2:
                    textboxes.Add(txtBx_2_0);
                    textboxes.Add(txtBx_2_1);
                    textboxes.Add(txtBx_2_2);
                    textboxes.Add(txtBx_2_3);
                    textboxes.Add(txtBx_2_4);
                    textboxes.Add(txtBx_2_5);
                    textboxes.Add(txtBx_2_6);
                    textboxes.Add(txtBx_2_7);
                    textboxes.Add(txtBx_2_8);
                    textboxes.Add(txtBx_2_9);
                    break;
                case 3:
                    textboxes.Add(txtBx_3_0);
                    textboxes.Add(txtBx_3_1);
                    textboxes.Add(txtBx_3_2);
                    textboxes.Add(txtBx_3_3);
                    textboxes.Add(txtBx_3_4);
                    textboxes.Add(txtBx_3_5);
                    textboxes.Add(txtBx_3_6);
                    textboxes.Add(txtBx_3_7);
                    textboxes.Add(txtBx_3_8);
                    textboxes.Add(txtBx_3_9);
                    break;
                case 4:
                    textboxes.Add(txtBx_4_0);
                    textboxes.Add(txtBx_4_1);
                    textboxes.Add(txtBx_4_2);
                    textboxes.Add(txtBx_4_3);
                    textboxes.Add(txtBx_4_4);
                    textboxes.Add(txtBx_4_5);
                    textboxes.Add(txtBx_4_6);
                    textboxes.Add(txtBx_4_7);
                    textboxes.Add(txtBx_4_8);
                    textboxes.Add(txtBx_4_9);
                    break;
                case 5:
                    textboxes.Add(txtBx_5_0);
                    textboxes.Add(txtBx_5_1);
                    textboxes.Add(txtBx_5_2);
                    textboxes.Add(txtBx_5_3);
                    textboxes.Add(txtBx_5_4);
                    textboxes.Add(txtBx_5_5);
                    textboxes.Add(txtBx_5_6);
                    textboxes.Add(txtBx_5_7);
                    textboxes.Add(txtBx_5_8);
                    textboxes.Add(txtBx_5_9);
                    break;
                case 6:
                    textboxes.Add(txtBx_6_0);
                    textboxes.Add(txtBx_6_1);
                    textboxes.Add(txtBx_6_2);
                    textboxes.Add(txtBx_6_3);
                    textboxes.Add(txtBx_6_4);
                    textboxes.Add(txtBx_6_5);
                    textboxes.Add(txtBx_6_6);
                    textboxes.Add(txtBx_6_7);
                    textboxes.Add(txtBx_6_8);
                    textboxes.Add(txtBx_6_9);
                    break;
                case 7:
                    textboxes.Add(txtBx_7_0);
                    textboxes.Add(txtBx_7_1);
                    textboxes.Add(txtBx_7_2);
                    textboxes.Add(txtBx_7_3);
                    textboxes.Add(txtBx_7_4);
                    textboxes.Add(txtBx_7_5);
                    textboxes.Add(txtBx_7_6);
                    textboxes.Add(txtBx_7_7);
                    textboxes.Add(txtBx_7_8);
                    textboxes.Add(txtBx_7_9);
                    break;
            }

            return textboxes;
        }
    }
}
