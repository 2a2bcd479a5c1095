/*
 * Shows a grid of energy-ratio text boxes and ties each one to a cell of the PIV data object. The
 * constructor calls BindData once. BindData walks rows 0 to 9 and gets each row's boxes from
 * Get_Text_Boxes. It binds each box's text two-way to the property named for its row and column,
 * and binds its enabled state to the inverse of the power switch flag. When Enter is pressed in a
 * box handled by the KeyDown method, the row and column are read from the box name and the text is
 * checked as an unsigned whole number. The value is then set through the PIV functions object and
 * read back for that cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using LaserGUI817.Converters;
using System.Windows.Data;
using static LaserGUI817.ControlClasses._Controller;

namespace LaserGUI817.Calibration
{
    public partial class CEnergy_Table : UserControl
    {
        /// <summary>
        /// Taken from the shared controller when the control is created; the Enter handler sends
        /// both the set and the get through it.
        /// </summary>
        PIV_Functions piv_function = CMD_CTRL.PIV_FUNCTIONS;

        #region Constructors

        public CEnergy_Table()
        {
            // Must run before BindData, because InitializeComponent creates the named text boxes
            // that Get_Text_Boxes returns.
            InitializeComponent();

            this.BindData();
        }

        #endregion

        #region ControlBinding

        void BindData()
        {
            Binding t = new Binding();

            // Row index i goes from 0 to 9, and the column count is however many boxes
            // Get_Text_Boxes returns for that row, so a row with fewer boxes simply binds fewer
            // cells.
            for (int i = 0; i < 10; i++)
            {
                List<TextBox> boxes = Get_Text_Boxes(i);

                for (int j = 0; j < boxes.Count; j++)
                {
                    t = new Binding();
                    t.Mode = BindingMode.TwoWay;
                    t.Source = CMD_CTRL.PIV_FUNCTIONS.PIV_DATA;
                    // PropertyChanged pushes every keystroke into the PIV data at once rather than
                    // waiting for focus to leave the box.
                    t.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // The path is built by string concatenation, so row 3, column 7 gives "_" + 3
                    // + 7 = "_37"; this maps one to one only while both indexes are single digits.
                    t.Path = new PropertyPath("_" + i + j);
                    boxes[j].SetBinding(TextBox.TextProperty, t);
                    // Caps typed input at five characters; the KeyDown handler still checks that
                    // the text is a whole number.
                    boxes[j].MaxLength = 5;

                    t = new Binding();
                    t.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
                    // Inverted so a box is enabled only while PWR_SW_ON is false, meaning the
                    // table can be edited only with the power switch off.
                    t.Converter = new InverseBoolConverter();
                    t.Path = new PropertyPath("PWR_SW_ON");
                    boxes[j].SetBinding(TextBox.IsEnabledProperty, t);

               }

            }
            

        }

        /// <summary>
        /// Maps a row index to that row's named text boxes in column order, so list position equals
        /// column index. Any row outside 0 to 9 returns an empty list, which makes the caller's
        /// inner loop skip it.
        /// </summary>
        private List<TextBox> Get_Text_Boxes(int row)
        {
            List<TextBox> boxes = new List<TextBox>();
            switch (row)
            {
                case 0:
                    boxes.Add(txtBx_0_0);
                    boxes.Add(txtBx_0_1);
                    boxes.Add(txtBx_0_2);
                    boxes.Add(txtBx_0_3);
                    boxes.Add(txtBx_0_4);
                    boxes.Add(txtBx_0_5);
                    boxes.Add(txtBx_0_6);
                    boxes.Add(txtBx_0_7);
                    boxes.Add(txtBx_0_8);
                    boxes.Add(txtBx_0_9);
                    break;

                case 1:
                    boxes.Add(txtBx_1_0);
                    boxes.Add(txtBx_1_1);
                    boxes.Add(txtBx_1_2);
                    boxes.Add(txtBx_1_3);
                    boxes.Add(txtBx_1_4);
                    boxes.Add(txtBx_1_5);
                    boxes.Add(txtBx_1_6);
                    boxes.Add(txtBx_1_7);
                    boxes.Add(txtBx_1_8);
                    boxes.Add(txtBx_1_9);
                    break;
                case 2:
                    boxes.Add(txtBx_2_0);
                    boxes.Add(txtBx_2_1);
                    boxes.Add(txtBx_2_2);
                    boxes.Add(txtBx_2_3);
                    boxes.Add(txtBx_2_4);
                    boxes.Add(txtBx_2_5);
                    boxes.Add(txtBx_2_6);
                    boxes.Add(txtBx_2_7);
                    boxes.Add(txtBx_2_8);
                    boxes.Add(txtBx_2_9);
                    break;
                case 3:
                    boxes.Add(txtBx_3_0);
                    boxes.Add(txtBx_3_1);
                    boxes.Add(txtBx_3_2);
                    boxes.Add(txtBx_3_3);
                    boxes.Add(txtBx_3_4);
                    boxes.Add(txtBx_3_5);
                    boxes.Add(txtBx_3_6);
                    boxes.Add(txtBx_3_7);
                    boxes.Add(txtBx_3_8);
                    boxes.Add(txtBx_3_9);
                    break;
                case 4:
                    boxes.Add(txtBx_4_0);
                    boxes.Add(txtBx_4_1);
                    boxes.Add(txtBx_4_2);
                    boxes.Add(txtBx_4_3);
                    boxes.Add(txtBx_4_4);
                    boxes.Add(txtBx_4_5);
                    boxes.Add(txtBx_4_6);
                    boxes.Add(txtBx_4_7);
                    boxes.Add(txtBx_4_8);
                    boxes.Add(txtBx_4_9);
                    break;
                case 5:
                    boxes.Add(txtBx_5_0);
                    boxes.Add(txtBx_5_1);
                    boxes.Add(txtBx_5_2);
                    boxes.Add(txtBx_5_3);
                    boxes.Add(txtBx_5_4);
                    boxes.Add(txtBx_5_5);
                    boxes.Add(txtBx_5_6);
                    boxes.Add(txtBx_5_7);
                    boxes.Add(txtBx_5_8);
                    boxes.Add(txtBx_5_9);
                    break;
                case 6:
                    boxes.Add(txtBx_6_0);
                    boxes.Add(txtBx_6_1);
                    boxes.Add(txtBx_6_2);
                    boxes.Add(txtBx_6_3);
                    boxes.Add(txtBx_6_4);
                    boxes.Add(txtBx_6_5);
                    boxes.Add(txtBx_6_6);
                    boxes.Add(txtBx_6_7);
                    boxes.Add(txtBx_6_8);
                    boxes.Add(txtBx_6_9);
                    break;
                case 7:
                    boxes.Add(txtBx_7_0);
                    boxes.Add(txtBx_7_1);
                    boxes.Add(txtBx_7_2);
                    boxes.Add(txtBx_7_3);
                    boxes.Add(txtBx_7_4);
                    boxes.Add(txtBx_7_5);
                    boxes.Add(txtBx_7_6);
                    boxes.Add(txtBx_7_7);
                    boxes.Add(txtBx_7_8);
                    boxes.Add(txtBx_7_9);
                    break;
                case 8:
                    boxes.Add(txtBx_8_0);
                    boxes.Add(txtBx_8_1);
                    boxes.Add(txtBx_8_2);
                    boxes.Add(txtBx_8_3);
                    boxes.Add(txtBx_8_4);
                    boxes.Add(txtBx_8_5);
                    boxes.Add(txtBx_8_6);
                    boxes.Add(txtBx_8_7);
                    boxes.Add(txtBx_8_8);
                    boxes.Add(txtBx_8_9);
                    break;
                case 9:
                    boxes.Add(txtBx_9_0);
                    boxes.Add(txtBx_9_1);
                    boxes.Add(txtBx_9_2);
                    boxes.Add(txtBx_9_3);
                    boxes.Add(txtBx_9_4);
                    boxes.Add(txtBx_9_5);
                    boxes.Add(txtBx_9_6);
                    boxes.Add(txtBx_9_7);
                    boxes.Add(txtBx_9_8);
                    break;
            }
            return boxes;
        }		


        #endregion

  
        #region Send Command to device

        /// <summary>
        /// Does nothing for keys other than Enter or for senders that are not TextBoxes.
        /// </summary>
        private void txtBx_9_0_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox txtBx = sender as TextBox;
                if (txtBx == null)
                    return;


                // The name must follow the txtBx_row_col form, so "txtBx_4_2" splits into "txtBx",
                // "4" and "2", giving row 4 and column 2. A name without that shape makes the
                // indexing or int.Parse throw.
                string[] return_arr = txtBx.Name.Split('_');

                int row = int.Parse(return_arr[1]);
                int col = int.Parse(return_arr[2]);

                // TryParse to uint rejects empty text, signs, decimal points and values above
                // uint.MaxValue; in those cases nothing is sent and the text stays as typed.
                uint val;
                //Stop user supplying floating point
                if (uint.TryParse(txtBx.Text, out val))
                {
                    // Rewrites the box with the parsed number, so "007" becomes "7", and this
                    // normalised string is what gets sent.
                    txtBx.Text = string.Concat(val);
                    piv_function.PIV_Set_Energy_Ratio_Table(txtBx.Text, row, col);
                    // Runs right after the set for the same row and column, so the read for that
                    // cell follows the write.
                    piv_function.PIV_Get_Energy_Ratio_Table(row, col);
                }
            }
        }

        #endregion
    }
}
