/*
 * This code-behind shows a single input box and a 10-by-10 grid of text boxes bound to properties
 * of CMD_CTRL.POWER_Functions.POW_DATA, and passes edited values to the power functions object.
 * The constructor runs BindData, which binds each box's text one-way to a POW_DATA property. It
 * also binds each box's enabled state to SYS_DATA.PWR_SW_ON through InverseBoolConverter.
 * Get_Text_Boxes turns a row index into that row's ten named boxes. On Return, each KeyDown
 * handler parses the text as an unsigned integer, writes the parsed form back, calls a set method
 * and then the matching get method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using System.Collections.Generic;

using static LaserGUI817.ControlClasses._Controller;

using LaserGUI817.Converters;

namespace LaserGUI817
{
    public partial class CPowerAtten : UserControl
    {
        
        /// <summary>
        /// Cached reference used by both KeyDown handlers for the set and get calls, while BindData
        /// reads CMD_CTRL directly.
        /// </summary>
        Power_Functions power_function = CMD_CTRL.POWER_Functions;
        
        public CPowerAtten()
        {
            InitializeComponent();
            // BindData must come after InitializeComponent, because the txtBx_ fields it binds are
            // only assigned there and would still be null before it.
            BindData();
        }


        private void BindData()
        {
            Binding BndRowoffset = new Binding();
            Binding BndTemp = new Binding();

            //------Rowoffset
            BndRowoffset = new Binding();
            // One-way, so typing never writes into POW_DATA; the typed value leaves this control
            // only through txtBx_input_KeyDown.
            BndRowoffset.Mode = BindingMode.OneWay;
            BndRowoffset.Source = CMD_CTRL.POWER_Functions.POW_DATA;
            BndRowoffset.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            BndRowoffset.Path = new PropertyPath("Rowoffset");
            txtBx_input.SetBinding(TextBox.TextProperty, BndRowoffset);

            BndTemp = new Binding();
            BndTemp.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            // IsEnabled follows PWR_SW_ON as passed through InverseBoolConverter; with no Mode
            // set, the property's default binding mode applies.
            BndTemp.Converter = new InverseBoolConverter();
            BndTemp.Path = new PropertyPath("PWR_SW_ON");
            txtBx_input.SetBinding(TextBox.IsEnabledProperty, BndTemp);

                                    
            // Both loops run 0 to 9, matching the ten cases of Get_Text_Boxes; a row outside that
            // range would give an empty list, and list_textboxs[j] would then throw.
            for (int i = 0; i < 10; i++)
            {
                List<TextBox> list_textboxs = Get_Text_Boxes(i);
                for (int j = 0; j < 10; j++)
                {

                    BndRowoffset = new Binding();
                    BndRowoffset.Mode = BindingMode.OneWay;
                    BndRowoffset.Source = CMD_CTRL.POWER_Functions.POW_DATA;
                    BndRowoffset.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                    // The path is built from the indices, e.g. i = 3 and j = 7 gives "_3_7", so
                    // txtBx_3_7 shows POW_DATA's _3_7 property.
                    BndRowoffset.Path = new PropertyPath("_" + i + "_" + j);
                    list_textboxs[j].SetBinding(TextBox.TextProperty, BndRowoffset);
                    // MaxLength caps only what the user types at five characters (e.g. 65535 fits,
                    // 123456 does not); text arriving through the binding is not cut.
                    list_textboxs[j].MaxLength = 5;

                    BndTemp = new Binding();
                    BndTemp.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
                    BndTemp.Converter = new InverseBoolConverter();
                    BndTemp.Path = new PropertyPath("PWR_SW_ON");
                    list_textboxs[j].SetBinding(TextBox.IsEnabledProperty, BndTemp);



                }
            }


        }//end BindData


        /// <summary>
        /// Boxes are added in column order 0 to 9, so a list index equals the column number
        /// BindData uses in its paths; any row outside 0 to 9 matches no case and returns an empty
        /// list.
        /// </summary>
        private List<TextBox> Get_Text_Boxes(int row)
        {
            List<TextBox> rtn = new List<TextBox>();

            switch(row)
            {
                case 0:
                    rtn.Add(txtBx_0_0);
                    rtn.Add(txtBx_0_1);
                    rtn.Add(txtBx_0_2);
                    rtn.Add(txtBx_0_3);
                    rtn.Add(txtBx_0_4);
                    rtn.Add(txtBx_0_5);
                    rtn.Add(txtBx_0_6);
                    rtn.Add(txtBx_0_7);
                    rtn.Add(txtBx_0_8);
                    rtn.Add(txtBx_0_9);
                    break;
                case 1:
                    rtn.Add(txtBx_1_0);
                    rtn.Add(txtBx_1_1);
                    rtn.Add(txtBx_1_2);
                    rtn.Add(txtBx_1_3);
                    rtn.Add(txtBx_1_4);
                    rtn.Add(txtBx_1_5);
                    rtn.Add(txtBx_1_6);
                    rtn.Add(txtBx_1_7);
                    rtn.Add(txtBx_1_8);
                    rtn.Add(txtBx_1_9);
                    break;
                case 2:
                    rtn.Add(txtBx_2_0);
                    rtn.Add(txtBx_2_1);
                    rtn.Add(txtBx_2_2);
                    rtn.Add(txtBx_2_3);
                    rtn.Add(txtBx_2_4);
                    rtn.Add(txtBx_2_5);
                    rtn.Add(txtBx_2_6);
                    rtn.Add(txtBx_2_7);
                    rtn.Add(txtBx_2_8);
                    rtn.Add(txtBx_2_9);
                    break;
                case 3:
                    rtn.Add(txtBx_3_0);
                    rtn.Add(txtBx_3_1);
                    rtn.Add(txtBx_3_2);
                    rtn.Add(txtBx_3_3);
                    rtn.Add(txtBx_3_4);
                    rtn.Add(txtBx_3_5);
                    rtn.Add(txtBx_3_6);
                    rtn.Add(txtBx_3_7);
                    rtn.Add(txtBx_3_8);
                    rtn.Add(txtBx_3_9);
                    break;
                case 4:
                    rtn.Add(txtBx_4_0);
                    rtn.Add(txtBx_4_1);
                    rtn.Add(txtBx_4_2);
                    rtn.Add(txtBx_4_3);
                    rtn.Add(txtBx_4_4);
                    rtn.Add(txtBx_4_5);
                    rtn.Add(txtBx_4_6);
                    rtn.Add(txtBx_4_7);
                    rtn.Add(txtBx_4_8);
                    rtn.Add(txtBx_4_9);
                    break;

                case 5:
                    rtn.Add(txtBx_5_0);
                    rtn.Add(txtBx_5_1);
                    rtn.Add(txtBx_5_2);
                    rtn.Add(txtBx_5_3);
                    rtn.Add(txtBx_5_4);
                    rtn.Add(txtBx_5_5);
                    rtn.Add(txtBx_5_6);
                    rtn.Add(txtBx_5_7);
                    rtn.Add(txtBx_5_8);
                    rtn.Add(txtBx_5_9);
                    break;
                case 6:
                    rtn.Add(txtBx_6_0);
                    rtn.Add(txtBx_6_1);
                    rtn.Add(txtBx_6_2);
                    rtn.Add(txtBx_6_3);
                    rtn.Add(txtBx_6_4);
                    rtn.Add(txtBx_6_5);
                    rtn.Add(txtBx_6_6);
                    rtn.Add(txtBx_6_7);
                    rtn.Add(txtBx_6_8);
                    rtn.Add(txtBx_6_9);
                    break;
                case 7:
                    rtn.Add(txtBx_7_0);
                    rtn.Add(txtBx_7_1);
                    rtn.Add(txtBx_7_2);
                    rtn.Add(txtBx_7_3);
                    rtn.Add(txtBx_7_4);
                    rtn.Add(txtBx_7_5);
                    rtn.Add(txtBx_7_6);
                    rtn.Add(txtBx_7_7);
                    rtn.Add(txtBx_7_8);
                    rtn.Add(txtBx_7_9);
                    break;
                case 8:
                    rtn.Add(txtBx_8_0);
                    rtn.Add(txtBx_8_1);
                    rtn.Add(txtBx_8_2);
                    rtn.Add(txtBx_8_3);
                    rtn.Add(txtBx_8_4);
                    rtn.Add(txtBx_8_5);
                    rtn.Add(txtBx_8_6);
                    rtn.Add(txtBx_8_7);
                    rtn.Add(txtBx_8_8);
                    rtn.Add(txtBx_8_9);
                    break;
                case 9:
                    rtn.Add(txtBx_9_0);
                    rtn.Add(txtBx_9_1);
                    rtn.Add(txtBx_9_2);
                    rtn.Add(txtBx_9_3);
                    rtn.Add(txtBx_9_4);
                    rtn.Add(txtBx_9_5);
                    rtn.Add(txtBx_9_6);
                    rtn.Add(txtBx_9_7);
                    rtn.Add(txtBx_9_8);
                    rtn.Add(txtBx_9_9);
                    break;
            }



            return rtn;
        }

        private void txtBx_input_KeyDown(object sender, KeyEventArgs e)
        {

            if(e.Key == Key.Return)
            {
                uint temp;
                // uint.TryParse fails for text such as "-5", "12a", or anything above 4294967295,
                // and then nothing is sent and the text is left as typed.
                if (uint.TryParse(this.txtBx_input.Text, out temp))
                {
                    // Writing the parsed number back normalises the text, e.g. "007" becomes "7",
                    // before it is passed on; SetCurrentValue keeps the one-way binding, whereas
                    // assigning Text directly would replace it.
                    this.txtBx_input.SetCurrentValue(TextBox.TextProperty, temp.ToString());
                    this.power_function.Power_Set_0_percent(this.txtBx_input.Text);
                    // The get call is made only after the set call, and only when parsing
                    // succeeded.
                    this.power_function.Power_Get_0_percent();
                }
                
            }


        }

     

        /// <summary>
        /// Row and column come from the sender's Name rather than fixed values, so this handler
        /// works for any box named txtBx_row_col, not just txtBx_9_0.
        /// </summary>
        private void txtBx_9_0_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {

                TextBox tbx = sender as TextBox;
                // A sender that is not a TextBox is ignored.
                if (tbx == null)
                    return;

                int row, col;
                // For example, "txtBx_4_2" splits into "txtBx", "4", "2", giving row 4 and column
                // 2; a name without two numeric parts after underscores makes int.Parse throw or
                // the index run out of range.
                string[] name = tbx.Name.Split('_');
                row = int.Parse(name[1]);
                col = int.Parse(name[2]);


           
                uint temp;
                if (uint.TryParse(tbx.Text, out temp))
                {
                    tbx.SetCurrentValue(TextBox.TextProperty, temp.ToString());
                    // The normalised text goes out with the cell's row and column, and then that
                    // same cell is read with the get call.
                    this.power_function.Power_Set_PA_Table(tbx.Text, row,col);
                    this.power_function.Power_Get_PA_Table(row,col);
                }
  
            }//end enter




        }


    }
}
