/*
 * Shows and edits the index values for two motor groups, a beam-separation motor with ten
 * positions and a crystal motor laid out as a six-by-six X/Y grid. It also moves either motor to a
 * chosen position and views or edits per-position hour tables. Two mode radio buttons decide which
 * data object the shared X radio buttons, X text boxes and hours box are bound to, so switching
 * mode rebinds them and shows or hides positions 7–10 and the Y column. While the page is loaded,
 * a ten-second timer asks the controller for every index and the current position, but only when
 * the PWR_SW_ON flag is set. Pressing Enter in an index box checks the text as an unsigned 16-bit
 * number before passing the text to the matching set call.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using static LaserGUI817.ControlClasses._Controller;
using System.Windows.Data;
using System.Collections.Generic;
using System.Windows.Threading;

namespace LaserGUI817
{
    /// <summary>
    /// Interaction logic for CMotorIndex.xaml
    /// </summary>
    public partial class CMotorIndex : Page
    {       
        
        /// <summary>
        /// Both objects are taken from CMD_CTRL when the page is built, and every command and
        /// binding source on this page goes through them or through CMD_CTRL directly.
        /// </summary>
        BeamSepMotorFunctions beam_functions = CMD_CTRL.BeamMotorFunctions;
        CrystalMotorFunctions crystal_functions = CMD_CTRL.CrysMotorFunctions;

        /// <summary>
        /// Polls the controller for indexes. It is started in UserControl_Loaded and stopped in
        /// UserControl_Unloaded, so polling runs only while the page is loaded.
        /// </summary>
        private DispatcherTimer refresh_timer;
        /// <summary>
        /// Written only by Int32.TryParse in Init; when parsing fails it holds 0, but the switch
        /// that uses it is skipped.
        /// </summary>
        private int current_beam_pos;
        /// <summary>
        /// Written only by Int32.TryParse in InitY, which splits it into an X remainder and a Y
        /// quotient of 6.
        /// </summary>
        private int current_sesam_pos;
        /// <summary>
        /// Each control list holds ten entries in screen order, so list index i is screen position
        /// i+1 and matches data property suffix i; for example, index 0 is radbtn_x1 and binds to
        /// Rad0Checked or RadX_0_Checked.
        /// </summary>
        private List<RadioButton> XRadioBtn_List;
        private List<RadioButton> YRadioBtn_List;
        private List<TextBox> xValueTxtBx_List;
        private List<TextBox> yValueTxtBx_List;
        private List<Label> xlabels_List;
        private List<Label> ylabels_List;
        /// <summary>
        /// Collapsed rather than Hidden, so controls hidden in crystal mode take up no layout
        /// space.
        /// </summary>
        private Visibility show = Visibility.Visible;
        private Visibility hide = Visibility.Collapsed;


        public CMotorIndex()
        {
            InitializeComponent();
            current_sesam_pos = 0;
            current_beam_pos = 0;
            refresh_timer = new DispatcherTimer();
            // Every tick issues 24 get calls: eleven for the beam motor and thirteen for the
            // crystal motor.
            refresh_timer.Interval = new TimeSpan(0, 0, 10);
            refresh_timer.Tick += new EventHandler(refresh_timer_Tick);
            XRadioBtn_List = GetXRadios();
            YRadioBtn_List = GetYRadios();
            xValueTxtBx_List = GetXTextBoxes();
            xlabels_List = GetXLabels();
            yValueTxtBx_List = GetYTextBoxes();
            ylabels_List = GetYLabels();
            BindData();
            radioBtnBeamSep.IsChecked = true;
            this.UserControl.Focusable = true;

            // The crystal hours grid gets a read-only row-name column bound to Row_Name, then six
            // editable columns. Column i binds to property "_i" and is headed X(i+1), so i = 0
            // gives binding "_0" with header "X1".
            DataGridTextColumn rowColumn = new DataGridTextColumn();
            rowColumn.Binding = new Binding("Row_Name");
            rowColumn.Header = "";
            rowColumn.IsReadOnly = true;

            crystalHrs_Grid.Columns.Add(rowColumn);

            for(int i = 0; i < 6; i++)
            {
                DataGridTextColumn textColumn = new DataGridTextColumn();
                textColumn.Binding = new Binding("_" +i);
                textColumn.Header = "X" + (i+1);
                crystalHrs_Grid.Columns.Add(textColumn);
            }

            

            // The beam hours grid has only a read-only name column and a single editable Hours
            // column bound to ROW, one row per beam position.
            DataGridTextColumn rowColumn1 = new DataGridTextColumn();
            rowColumn1.Binding = new Binding("RowName");
            rowColumn1.Header = "";
            rowColumn1.IsReadOnly = true;
            beamHrs_Grid.Columns.Add(rowColumn1);

            DataGridTextColumn textColumn1 = new DataGridTextColumn();
            textColumn1.Binding = new Binding("ROW");
            textColumn1.Header = "Hours";
            beamHrs_Grid.Columns.Add(textColumn1);
            // Starts on the hours table; hrsRadioBtn_Checked and hrsHistRadioBtn_Checked change
            // this source later.
            beamHrs_Grid.ItemsSource = beam_functions.Beam_Sep_Data.Hrs_table;
           
        }

        /// <summary>
        /// Runs only while SYS_DATA.PWR_SW_ON is true; otherwise the tick does nothing. The get
        /// calls return nothing that this method uses, so new values reach the screen only through
        /// the properties of the bound data objects.
        /// </summary>
        void refresh_timer_Tick(object sender, EventArgs e)
        {
            
            if (CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                beam_functions.Mtr_Get_BeamP0_Index();
                beam_functions.Mtr_Get_BeamP1_Index();
                beam_functions.Mtr_Get_BeamP2_Index();
                beam_functions.Mtr_Get_BeamP3_Index();
                beam_functions.Mtr_Get_BeamP4_Index();
                beam_functions.Mtr_Get_BeamP5_Index();
                beam_functions.Mtr_Get_BeamP6_Index();
                beam_functions.Mtr_Get_BeamP7_Index();
                beam_functions.Mtr_Get_BeamP8_Index();
                beam_functions.Mtr_Get_BeamP9_Index();
                beam_functions.Mtr_Get_Current_Beam_Position();

                crystal_functions.Mtr_Get_Crys_X0_Index();
                crystal_functions.Mtr_Get_Crys_X1_Index();
                crystal_functions.Mtr_Get_Crys_X2_Index();
                crystal_functions.Mtr_Get_Crys_X3_Index();
                crystal_functions.Mtr_Get_Crys_X4_Index();
                crystal_functions.Mtr_Get_Crys_X5_Index();
                crystal_functions.Mtr_Get_Crys_Y0_Index();
                crystal_functions.Mtr_Get_Crys_Y1_Index();
                crystal_functions.Mtr_Get_Crys_Y2_Index();
                crystal_functions.Mtr_Get_Crys_Y3_Index();
                crystal_functions.Mtr_Get_Crys_Y4_Index();
                crystal_functions.Mtr_Get_Crys_Y5_Index();
                crystal_functions.Mtr_Get_Current_Crystal_Position();

            }

            
        }

        /// <summary>
        /// Switches the page to beam mode. It shows the beam grid, hides the Y controls, restores
        /// positions 7–10 and rebinds the shared X controls and the hours box from crystal data to
        /// Beam_Sep_Data.
        /// </summary>
        private void radioBtnBeamSep_Checked(object sender, RoutedEventArgs e)
        {
            beamHrs_Grid.Visibility = show;
            crystalHrs_Grid.Visibility = hide;
            yVal_lbl.Visibility = hide;

            // String.Compare is a culture-aware text comparison, not a numeric version comparison.
            // For example, a firmware string of "1.3" sorts before "1.4A", so the history option
            // is disabled.
            if (String.Compare(DataModels.SystemInfo_Data.Firmware_Version, "1.4A") < 0)
            {
                hrsHistRadioBtn.IsEnabled = false;
            }
            else
            {
                hrsHistRadioBtn.IsEnabled = true;
            }
            // Checking hrsRadioBtn each time the mode is entered returns the table view to current
            // hours.
            hrsRadioBtn.IsChecked = true;

            grid_radioy.Visibility = hide;
            BeamGrid_Y.Visibility = hide;

            if (hrsRadioBtn.IsChecked == true)
            {
                crystalHrs_Grid.ItemsSource = crystal_functions.CRYS_DATA.Hrs_Table;
            }
            else
            {
                crystalHrs_Grid.ItemsSource = crystal_functions.CRYS_DATA.Hrs_Hist_Table;
            }
            



            beamHrs_Grid.ItemsSource = beam_functions.Beam_Sep_Data.Hrs_table;
           
            

            // Positions 7–10 exist only in beam mode. radioBtnSesam_Checked collapses indices 6–9,
            // so they are made visible again here.
            for (int i = 6; i < 10; i++)
            {
                XRadioBtn_List[i].Visibility = show;
                xlabels_List[i].Visibility = show;
                xValueTxtBx_List[i].Visibility = show;
            }

            // Binds each X radio button one way to Rad{i}Checked on the beam data, so radbtn_x1
            // follows Rad0Checked. SetBinding replaces any RadX_i_Checked binding left by crystal
            // mode.
            for (int i = 0; i < XRadioBtn_List.Count; i++)
            {
                Binding binding = new Binding();
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Source = beam_functions.Beam_Sep_Data;
                binding.Path = new System.Windows.PropertyPath("Rad" + i + "Checked");
                XRadioBtn_List[i].SetBinding(RadioButton.IsCheckedProperty, binding);
            }
            Binding bb;

            // Binds X text box i one way to property X{i} of the beam data, so txtBxBeamX1 shows
            // X0 and txtBxBeamX10 shows X9. This replaces the crystal X{i} bindings made in
            // crystal mode.
            for (int i = 0; i < xValueTxtBx_List.Count; i++)
            {
                bb = new Binding();
                bb.Mode = BindingMode.OneWay;
                bb.Source = CMD_CTRL.BeamMotorFunctions.Beam_Sep_Data;
                bb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bb.Path = new System.Windows.PropertyPath("X" + i);
                
                xValueTxtBx_List[i].SetBinding(TextBox.TextProperty, bb);
            }

            // The current-hours box follows CurrentIndexHrs of the beam data;
            // radioBtnSesam_Checked rebinds it to the crystal data.
            bb = new Binding();
            bb.Mode = BindingMode.OneWay;
            bb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bb.Source = beam_functions.Beam_Sep_Data;
            bb.Path = new System.Windows.PropertyPath("CurrentIndexHrs");
            curHrs_TxtBx.SetBinding(TextBox.TextProperty, bb);
        }

        /// <summary>
        /// The order of these controls sets the list index used by the loops and bindings, so
        /// X1_Lbl must stay first.
        /// </summary>
        private List<Label> GetXLabels()
        {
            List<Label> list_o_labels = new List<Label>() { X1_Lbl, X2_Lbl, X3_Lbl, X4_Lbl, X5_Lbl, X6_Lbl, X7_Lbl, X8_Lbl, X9_Lbl, X10_Lbl };

            return list_o_labels;
        }

        private List<Label> GetYLabels()
        {
            List<Label> list_o_labels = new List<Label>() { Y1_Lbl, Y2_Lbl, Y3_Lbl, Y4_Lbl, Y5_Lbl, Y6_Lbl, Y7_Lbl, Y8_Lbl, Y9_Lbl, Y10_Lbl };

            return list_o_labels;
        }

        private List<RadioButton> GetXRadios()
        {
            // Entry order sets the mapping from list index to data property Rad{i}Checked or
            // RadX_i_Checked, so reordering would bind a button to the wrong position.
            List<RadioButton> list_o_radbtns = new List<RadioButton>() { radbtn_x1, radbtn_x2, radbtn_x3, radbtn_x4, radbtn_x5, radbtn_x6, radbtn_x7, radbtn_x8, radbtn_x9, radbtn_x10 };

            return list_o_radbtns;
        }

        private List<RadioButton> GetYRadios()
        {
            List<RadioButton> list_o_radbtns = new List<RadioButton>() { radbtn_y1, radbtn_y2, radbtn_y3, radbtn_y4, radbtn_y5, radbtn_y6, radbtn_y7, radbtn_y8, radbtn_y9, radbtn_y10 };

            return list_o_radbtns;
        }

        private List<TextBox> GetXTextBoxes()
        {
            // Entry i is bound to property X{i} and its KeyDown handler sets index i, so
            // txtBxBeamX1 sits at index 0.
            List<TextBox> list_o_txtBxs = new List<TextBox>() { txtBxBeamX1, txtBxBeamX2, txtBxBeamX3, txtBxBeamX4, txtBxBeamX5, txtBxBeamX6, txtBxBeamX7, txtBxBeamX8, txtBxBeamX9, txtBxBeamX10 };

            return list_o_txtBxs;
        }

        private List<TextBox> GetXHrsTextBoxes()
        {
            List<TextBox> list_o_txtBxs = new List<TextBox>() {};

            return list_o_txtBxs;
        }

        private List<TextBox> GetXHrsHistTextBoxes()
        {
            List<TextBox> list_o_txtBxs = new List<TextBox>() { };

            return list_o_txtBxs;
        }

        private List<TextBox> GetYTextBoxes()
        {
            // Entry i is bound to property Y{i} in crystal mode, and only the first six boxes have
            // KeyDown handlers that send anything.
            List<TextBox> list_o_txtBxs = new List<TextBox>() { txtBxBeamY1, txtBxBeamY2, txtBxBeamY3, txtBxBeamY4, txtBxBeamY5, txtBxBeamY6, txtBxBeamY7, txtBxBeamY8, txtBxBeamY9, txtBxBeamY10 };

            return list_o_txtBxs;
        }

        private List<TextBox> GetYHrsTextBoxes()
        {
            List<TextBox> list_o_txtBxs = new List<TextBox>() { };

            return list_o_txtBxs;
        }

        private List<TextBox> GetYHrsHistTextBoxes()
        {
            List<TextBox> list_o_txtBxs = new List<TextBox>() { };

            return list_o_txtBxs;
        }



        /// <summary>
        /// Selects the X radio button that matches the beam position text: 0–9 map to
        /// radbtn_x1–radbtn_x10, so "3" checks radbtn_x4. Text that does not parse, or a number
        /// outside 0–9, leaves every radio button unchanged.
        /// </summary>
        public  void Init()
        {
            
            if (Int32.TryParse(CMD_CTRL.BeamMotorFunctions.Beam_Sep_Data.Beam_Position, out current_beam_pos))
            {
                switch (current_beam_pos)
                {
                    case 0:
                        radbtn_x1.IsChecked = true;
                        break;

                    case 1:
                        radbtn_x2.IsChecked = true;
                        break;

                    case 2:
                        radbtn_x3.IsChecked = true;
                        break;

                    case 3:
                        radbtn_x4.IsChecked = true;
                        break;

                    case 4:
                        radbtn_x5.IsChecked = true;
                        break;

                    case 5:
                        radbtn_x6.IsChecked = true;
                        break;

                    case 6:
                        radbtn_x7.IsChecked = true;
                        break;

                    case 7:
                        radbtn_x8.IsChecked = true;
                        break;

                    case 8:
                        radbtn_x9.IsChecked = true;
                        break;

                    case 9:
                        radbtn_x10.IsChecked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Splits the crystal position into an X column (the remainder after dividing by 6) and a Y
        /// row (the quotient). For example, 14 gives remainder 2, which checks radbtn_x3, and
        /// quotient 2, which checks radbtn_y3. A position of 36 or more changes only the X button,
        /// and text that does not parse changes neither.
        /// </summary>
        public void InitY()
        {
            if (Int32.TryParse(CMD_CTRL.CrysMotorFunctions.CRYS_DATA.Crystal_M_Position, out current_sesam_pos))
            {
                int cr_remainder = current_sesam_pos % 6;
                int cr_divisor = current_sesam_pos / 6;

                switch (cr_remainder)
                {
                    case 0:
                        radbtn_x1.IsChecked = true;
                        break;

                    case 1:
                        radbtn_x2.IsChecked = true;
                        break;

                    case 2:
                        radbtn_x3.IsChecked = true;
                        break;

                    case 3:
                        radbtn_x4.IsChecked = true;
                        break;

                    case 4:
                        radbtn_x5.IsChecked = true;
                        break;

                    case 5:
                        radbtn_x6.IsChecked = true;
                        break;
                }

                switch (cr_divisor)
                {
                    case 0:
                        radbtn_y1.IsChecked = true;
                        break;

                    case 1:
                        radbtn_y2.IsChecked = true;
                        break;

                    case 2:
                        radbtn_y3.IsChecked = true;
                        break;

                    case 3:
                        radbtn_y4.IsChecked = true;
                        break;

                    case 4:
                        radbtn_y5.IsChecked = true;
                        break;

                    case 5:
                        radbtn_y6.IsChecked = true;
                        break;
                }


            }
        }

        /// <summary>
        /// Switches the page to crystal mode. It shows the crystal grid and the Y controls,
        /// collapses positions 7–10 and rebinds the shared X controls, the Y controls and the hours
        /// box to CRYS_DATA.
        /// </summary>
        private void radioBtnSesam_Checked(object sender, RoutedEventArgs e)
        {
            this.BeamGrid.Margin = new Thickness(12, 137, 177, 0);

            yVal_lbl.Visibility = show;
            hrsRadioBtn.IsChecked = true;
            // History is enabled here with no firmware check, unlike radioBtnBeamSep_Checked.
            hrsHistRadioBtn.IsEnabled = true;
            beamHrs_Grid.Visibility = hide;
            crystalHrs_Grid.Visibility = show;

            hrsRadioBtn.IsChecked = true;
            grid_radioy.Visibility = show;
            BeamGrid_Y.Visibility = show;

            // Collapses indices 6–9 of all six lists, which leaves a six-by-six grid of X and Y
            // controls.
            for (int i = 6; i < 10; i++)
            {
                XRadioBtn_List[i].Visibility = hide;
                YRadioBtn_List[i].Visibility = hide;
                xlabels_List[i].Visibility = hide;
                ylabels_List[i].Visibility = hide;
                xValueTxtBx_List[i].Visibility = hide;
                yValueTxtBx_List[i].Visibility = hide;
            }

            Binding binding;
            
            // Runs over all ten entries, so the collapsed radio buttons 7–10 are also bound. X
            // radio i follows RadX_i_Checked and Y radio i follows RadY_i_Checked; for example,
            // radbtn_y2 follows RadY_1_Checked.
            for (int i = 0; i < YRadioBtn_List.Count; i++)
            {
                binding = new Binding();
                binding.Mode = BindingMode.OneWay;
                binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding.Source = crystal_functions.CRYS_DATA;
                binding.Path = new System.Windows.PropertyPath("RadX_" + i + "_Checked");
                XRadioBtn_List[i].SetBinding(RadioButton.IsCheckedProperty, binding);

                Binding binding2 = new Binding();
                binding2.Mode = BindingMode.OneWay;
                binding2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                binding2.Source = crystal_functions.CRYS_DATA;
                binding2.Path = new System.Windows.PropertyPath("RadY_" + i + "_Checked");
                YRadioBtn_List[i].SetBinding(RadioButton.IsCheckedProperty, binding2);
                
            }
            Binding bb;

            // The count comes from the X list, and the Y list is indexed with it, so both lists
            // must stay the same length. Box i is bound to Y{i} and X{i} of CRYS_DATA, which
            // replaces the beam X{i} bindings.
            for (int i = 0; i < xValueTxtBx_List.Count; i++)
            {
                bb = new Binding();
                bb.Source = CMD_CTRL.CrysMotorFunctions.CRYS_DATA;
                bb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bb.Mode = BindingMode.OneWay;
                bb.Path = new System.Windows.PropertyPath("Y" + i);
                yValueTxtBx_List[i].SetBinding(TextBox.TextProperty, bb);

                Binding bb2;
                bb2 = new Binding();
                bb2.Source = CMD_CTRL.CrysMotorFunctions.CRYS_DATA;
                bb2.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bb2.Mode = BindingMode.OneWay;
                bb2.Path = new System.Windows.PropertyPath("X" + i);

                xValueTxtBx_List[i].SetBinding(TextBox.TextProperty, bb2);
            }
            

            // The current-hours box now follows CurrentIndexHrs of the crystal data instead of the
            // beam data.
            bb = new Binding();
            bb.Mode = BindingMode.OneWay;
            bb.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bb.Source = crystal_functions.CRYS_DATA;
            bb.Path = new System.Windows.PropertyPath("CurrentIndexHrs");
            curHrs_TxtBx.SetBinding(TextBox.TextProperty, bb);

            
        }

        private void radioBtnFHG_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radioBtnSHG_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void radioBtnTHG_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// One Binding instance is shared by the move button and all forty index inputs, so all of
        /// them are enabled only while PWR_SW_ON is true. The fixed loop bound of 10 requires each
        /// of the four lists to hold at least ten entries.
        /// </summary>
        private void BindData() 
        {

            
            Binding binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Path = new PropertyPath("PWR_SW_ON");
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;

            btnMove.SetBinding(IsEnabledProperty, binding);

            for (int i = 0; i < 10; i++)
            {
                xValueTxtBx_List[i].SetBinding(IsEnabledProperty, binding);
                yValueTxtBx_List[i].SetBinding(IsEnabledProperty, binding);
                XRadioBtn_List[i].SetBinding(IsEnabledProperty, binding);
                YRadioBtn_List[i].SetBinding(IsEnabledProperty, binding);
            }

            //sets binding for the set and reset buttons for the crystal hrs
            binding = new Binding();
            binding.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            binding.Path = new PropertyPath("PWR_SW_ON");
            binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Unlike the binding above, this one passes PWR_SW_ON through
            // Converters.InverseBoolConverter before it reaches IsEnabled.
            binding.Converter = new Converters.InverseBoolConverter();

            set_Btn.SetBinding(IsEnabledProperty, binding);
            reset_Btn.SetBinding(IsEnabledProperty, binding);


            // Checking beam mode here, after the lists are built, sets up the mode bindings during
            // construction.
            radioBtnBeamSep.IsChecked = true;

        }

        /// <summary>
        /// Reads the checked radio buttons and sends one move command. In beam mode the first
        /// checked button among x1–x10 gives an index from 0 to 9; if none is checked, nothing is
        /// sent. In crystal mode an X button (x1–x6) and a Y button (y1–y6) must both be checked.
        /// Their zero-based indexes are passed as strings, so x3 with y2 sends ("2", "1"). If
        /// neither mode is checked, nothing happens.
        /// </summary>
        private void btnMove_Click(object sender, RoutedEventArgs e)
        {
            if (radioBtnBeamSep.IsChecked == true)
            {
                int radio_checked = -1;

                if (radbtn_x1.IsChecked == true) radio_checked = 0;
                else if (radbtn_x2.IsChecked == true) radio_checked = 1;
                else if (radbtn_x3.IsChecked == true) radio_checked = 2;
                else if (radbtn_x4.IsChecked == true) radio_checked = 3;
                else if (radbtn_x5.IsChecked == true) radio_checked = 4;
                else if (radbtn_x6.IsChecked == true) radio_checked = 5;
                else if (radbtn_x7.IsChecked == true) radio_checked = 6;
                else if (radbtn_x8.IsChecked == true) radio_checked = 7;
                else if (radbtn_x9.IsChecked == true) radio_checked = 8;
                else if (radbtn_x10.IsChecked == true) radio_checked = 9;
                else return;

                // radio_checked is always between 0 and 9 here, because the else branch above
                // returns before -1 could be sent.
                beam_functions.Mtr_Move_Beam_To_Position(radio_checked);
            }

            else if (radioBtnSesam.IsChecked == true)
            {
                int x_checked = -1;
                int y_checked = -1;

                // Only x1–x6 are read, because radio buttons 7–10 are collapsed in crystal mode.
                if (radbtn_x1.IsChecked == true) x_checked = 0;
                else if (radbtn_x2.IsChecked == true) x_checked = 1;
                else if (radbtn_x3.IsChecked == true) x_checked = 2;
                else if (radbtn_x4.IsChecked == true) x_checked = 3;
                else if (radbtn_x5.IsChecked == true) x_checked = 4;
                else if (radbtn_x6.IsChecked == true) x_checked = 5;

                if (radbtn_y1.IsChecked == true) y_checked = 0;
                else if (radbtn_y2.IsChecked == true) y_checked = 1;
                else if (radbtn_y3.IsChecked == true) y_checked = 2;
                else if (radbtn_y4.IsChecked == true) y_checked = 3;
                else if (radbtn_y5.IsChecked == true) y_checked = 4;
                else if (radbtn_y6.IsChecked == true) y_checked = 5;

                // Both axes are required; if either has no checked button, nothing is sent.
                if (x_checked == -1 || y_checked == -1)
                    return;
                else
                {
                    CMD_CTRL.CrysMotorFunctions.Mtr_Move_Crys_To_XY(x_checked.ToString(), y_checked.ToString());
                }

            }


        }

        /// <summary>
        /// Acts only on Return. UInt16.TryParse accepts whole numbers from 0 to 65535, so "-1" or
        /// "70000" puts "ERROR" in the box and sends nothing. The original text is sent, not the
        /// parsed value. Box X1 sets beam index P0 in beam mode and crystal X0 in crystal mode.
        /// Focus then moves to UserControl, so the box gives up keyboard focus.
        /// </summary>
        private void txtBxBeamX1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX1.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP0_Index(this.txtBxBeamX1.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X0_Index(this.txtBxBeamX1.Text);
                }
                else
                {
                    this.txtBxBeamX1.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X10 sends beam index P9 in beam mode only; in crystal mode a valid number is
        /// accepted but sent nowhere.
        /// </summary>
        private void txtBxBeamX10_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX10.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP9_Index(this.txtBxBeamX10.Text);
                }
                else
                {
                    this.txtBxBeamX10.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X9 maps to beam index P8 and acts only in beam mode, the same as the X10 handler.
        /// </summary>
        private void txtBxBeamX9_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX9.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP8_Index(this.txtBxBeamX9.Text);
                }
                else
                {
                    this.txtBxBeamX9.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X8 maps to beam index P7 and acts only in beam mode.
        /// </summary>
        private void txtBxBeamX8_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX8.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP7_Index(this.txtBxBeamX8.Text);
                }
                else
                {
                    this.txtBxBeamX8.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X7 maps to beam index P6 and acts only in beam mode; crystal mode collapses this
        /// box.
        /// </summary>
        private void txtBxBeamX7_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX7.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP6_Index(this.txtBxBeamX7.Text);
                }
                else
                {
                    this.txtBxBeamX7.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X6 is the last box shared by both modes: it sets beam P5 in beam mode or crystal X5
        /// in crystal mode.
        /// </summary>
        private void txtBxBeamX6_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX6.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP5_Index(this.txtBxBeamX6.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X5_Index(this.txtBxBeamX6.Text);
                }
                else
                {
                    this.txtBxBeamX6.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X5 sets beam P4 or crystal X4, depending on which mode radio button is checked.
        /// </summary>
        private void txtBxBeamX5_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX5.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP4_Index(this.txtBxBeamX5.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X4_Index(this.txtBxBeamX5.Text);
                }
                else
                {
                    this.txtBxBeamX5.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X4 sets beam P3 or crystal X3, depending on the checked mode.
        /// </summary>
        private void txtBxBeamX4_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX4.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP3_Index(this.txtBxBeamX4.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X3_Index(this.txtBxBeamX4.Text);
                }
                else
                {
                    this.txtBxBeamX4.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X3 sets beam P2 or crystal X2, depending on the checked mode.
        /// </summary>
        private void txtBxBeamX3_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX3.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP2_Index(this.txtBxBeamX3.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X2_Index(this.txtBxBeamX3.Text);
                }
                else
                {
                    this.txtBxBeamX3.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box X2 sets beam P1 or crystal X1, depending on the checked mode.
        /// </summary>
        private void txtBxBeamX2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamX2.Text, out value))
                {
                    if (radioBtnBeamSep.IsChecked == true)
                        beam_functions.Mtr_Set_BeamP1_Index(this.txtBxBeamX2.Text);
                    else if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_X1_Index(this.txtBxBeamX2.Text);
                }
                else
                {
                    this.txtBxBeamX2.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// The Y boxes act only in crystal mode. Box Y1 sets crystal Y0, and an invalid number
        /// shows "ERROR" in either mode.
        /// </summary>
        private void txtBxBeamY1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY1.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y0_Index(this.txtBxBeamY1.Text);
                }
                else
                {
                    this.txtBxBeamY1.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box Y2 sets crystal Y1 and acts only in crystal mode.
        /// </summary>
        private void txtBxBeamY2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY2.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y1_Index(this.txtBxBeamY2.Text);
                }
                else
                {
                    this.txtBxBeamY2.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box Y3 sets crystal Y2 and acts only in crystal mode.
        /// </summary>
        private void txtBxBeamY3_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY3.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y2_Index(this.txtBxBeamY3.Text);
                }
                else
                {
                    this.txtBxBeamY3.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box Y4 sets crystal Y3 and acts only in crystal mode.
        /// </summary>
        private void txtBxBeamY4_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY4.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y3_Index(this.txtBxBeamY4.Text);
                }
                else
                {
                    this.txtBxBeamY4.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box Y5 sets crystal Y4 and acts only in crystal mode.
        /// </summary>
        private void txtBxBeamY5_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY5.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y4_Index(this.txtBxBeamY5.Text);
                }
                else
                {
                    this.txtBxBeamY5.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        /// <summary>
        /// Box Y6 sets crystal Y5; it is the last Y box that sends anything.
        /// </summary>
        private void txtBxBeamY6_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                UInt16 value;
                if (UInt16.TryParse(this.txtBxBeamY6.Text, out value))
                {
                    if (radioBtnSesam.IsChecked == true)
                        crystal_functions.Mtr_Set_Crys_Y5_Index(this.txtBxBeamY6.Text);
                }
                else
                {
                    this.txtBxBeamY6.Text = "ERROR";
                }

                this.UserControl.Focus();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Polling begins only after the page is loaded, and the first request waits a full
            // interval.
            refresh_timer.Start();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stopping the timer here ends polling when the page leaves the tree; Loaded starts it
            // again if the page returns.
            refresh_timer.Stop();
        }

        private void txtBxBeamY7_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void txtBxBeamY8_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void txtBxBeamY9_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        private void txtBxBeamY10_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {

        }

        /// <summary>
        /// Shows the grid for the current mode and points it at that mode's current-hours table.
        /// The other grid is collapsed, so only one table is visible at a time.
        /// </summary>
        private void hrsRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (radioBtnBeamSep.IsChecked == true)
            {
                crystalHrs_Grid.Visibility = hide;
                beamHrs_Grid.Visibility = show;
                beamHrs_Grid.ItemsSource = beam_functions.Beam_Sep_Data.Hrs_table;
            }

            else if (radioBtnSesam.IsChecked == true)
            {
                beamHrs_Grid.Visibility = hide;
                crystalHrs_Grid.Visibility = show;
                crystalHrs_Grid.ItemsSource = crystal_functions.CRYS_DATA.Hrs_Table;
            }
        }

        /// <summary>
        /// Only changes ItemsSource to the history table of the current mode. Visibility is left as
        /// the mode handler or hrsRadioBtn_Checked last set it.
        /// </summary>
        private void hrsHistRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            if (radioBtnSesam.IsChecked == true)
            {
                crystalHrs_Grid.ItemsSource = crystal_functions.CRYS_DATA.Hrs_Hist_Table;
            }
            else if (radioBtnBeamSep.IsChecked == true)
            {
                beamHrs_Grid.ItemsSource = beam_functions.Beam_Sep_Data.Hrs_Hist_Table;
            }

              
        }

        /// <summary>
        /// Writes "0" to every hour entry of the selected table, then requests that same entry
        /// back. Beam mode covers positions 0–9. Crystal mode covers 36 entries, with the inner
        /// loop variable j passed first, so the calls run (0,0), (1,0) … (5,0), then (0,1), and so
        /// on. If neither table radio button is checked, nothing is sent.
        /// </summary>
        private void reset_Btn_Click(object sender, RoutedEventArgs e)
        {

            if (radioBtnBeamSep.IsChecked == true)
            {
                if (this.hrsRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        beam_functions.Mtr_Set_Beam_Hrs(i, "0");
                        beam_functions.Mtr_Get_Beam_Hrs(i);
                    }
                }
                else if (this.hrsHistRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        beam_functions.Mtr_Set_Beam_Hrs_History(i, "0");
                        beam_functions.Mtr_Get_Beam_Hrs_History(i);
                    }
                }
            }

            else if (radioBtnSesam.IsChecked == true)
            {
                if (this.hrsRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            crystal_functions.Mtr_Crys_Set_Hrs(j, i, "0");
                            crystal_functions.Mtr_Crys_Get_Hrs(j, i);
                        }
                    }
                }
                else if (this.hrsHistRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            crystal_functions.Mtr_Crys_Set_Hrs_Hist(j, i, "0");
                            crystal_functions.Mtr_Crys_Get_Hrs_Hist(j, i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the edited grid values back to the controller, then reads each entry back. Each
        /// cell is parsed as a double, limited to the range 0 to 6553.5 and sent as text, so "7000"
        /// is sent as "6553.5", "-3" as "0", and text that cannot be parsed such as "abc" as "0".
        /// Double.TryParse and ToString both use the current culture.
        /// </summary>
        private void set_Btn_Click(object sender, RoutedEventArgs e)
        {

            Double row_val;

            if (radioBtnBeamSep.IsChecked == true)
            {
                if (this.hrsRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // Reads the ROW text of beam row i, the same property the Hours column
                        // edits.
                        if (Double.TryParse(beam_functions.Beam_Sep_Data.Hrs_table[i].ROW, out row_val))
                        {
                            // Hours go to the device in tenths, one word, so entries above
                            // 6553.5 are sent as 6553.5. Negative entries are sent as 0.
                            if (row_val > 6553.5)
                            {
                                row_val = 6553.5;
                            }
                            else if (row_val < 0)
                            {
                                row_val = 0;
                            }

                            beam_functions.Mtr_Set_Beam_Hrs(i, row_val.ToString());
                        }
                        else
                        {
                            beam_functions.Mtr_Set_Beam_Hrs(i, "0");
                        }

                        // Each set is followed at once by a get of the same position.
                        beam_functions.Mtr_Get_Beam_Hrs(i);
                    }
                }
                else if (this.hrsHistRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // The history table goes through the same parse and 0–6553.5 limit as the
                        // hours table above.
                        if (Double.TryParse(beam_functions.Beam_Sep_Data.Hrs_Hist_Table[i].ROW, out row_val))
                        {
                            if (row_val > 6553.5)
                            {
                                row_val = 6553.5;
                            }
                            else if (row_val < 0)
                            {
                                row_val = 0;
                            }

                            beam_functions.Mtr_Set_Beam_Hrs_History(i, row_val.ToString());
                        }
                        else
                        {
                            beam_functions.Mtr_Set_Beam_Hrs_History(i, "0");
                        }

                        beam_functions.Mtr_Get_Beam_Hrs_History(i);
                    }
                }
            }

            else if (radioBtnSesam.IsChecked == true)
            {
                if (this.hrsRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // Cell [i][j] of the crystal table is sent with the arguments swapped,
                            // as (j, i). For example, row 1, column 4 becomes Mtr_Crys_Set_Hrs(4,
                            // 1, value).
                            if (Double.TryParse(crystal_functions.CRYS_DATA.Hrs_Table[i][j], out row_val))
                            {
                                if (row_val > 6553.5)
                                {
                                    row_val = 6553.5;
                                }
                                else if (row_val < 0)
                                {
                                    row_val = 0;
                                }

                                crystal_functions.Mtr_Crys_Set_Hrs(j, i, row_val.ToString());
                            }
                            else
                            {
                                crystal_functions.Mtr_Crys_Set_Hrs(j, i, "0");
                            }

                            crystal_functions.Mtr_Crys_Get_Hrs(j, i);
                        }
                    }
                }
                else if (this.hrsHistRadioBtn.IsChecked == true)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 6; j++)
                        {
                            // History cells use the same swapped (j, i) order and the same
                            // 0–6553.5 limit as the crystal hours table.
                            if (Double.TryParse(crystal_functions.CRYS_DATA.Hrs_Hist_Table[i][j], out row_val))
                            {
                                if (row_val > 6553.5)
                                {
                                    row_val = 6553.5;
                                }
                                else if (row_val < 0)
                                {
                                    row_val = 0;
                                }

                                crystal_functions.Mtr_Crys_Set_Hrs_Hist(j, i, row_val.ToString());
                            }
                            else
                            {
                                crystal_functions.Mtr_Crys_Set_Hrs_Hist(j, i, "0");
                            }

                            crystal_functions.Mtr_Crys_Get_Hrs_Hist(j, i);
                        }
                    }
                }
            }
        }
    }
}
