/*
 * This page manages three front-panel menu selections (diode, pulse and harmonic) and six
 * error-label texts. On load it sets its radio buttons from bits of DataLister's three status
 * words. It then binds the Set button and TemperatureGrpBx to the controller's PWR_SW_ON flag, and
 * binds six text boxes to label properties of sys_info_control.SYS_Info_Data. Checking a radio
 * button writes its option name into the matching DataLister word, and the Set button sends all
 * three words through sys_control before requesting them back. The diode DP and pulse DP buttons
 * are kept in step by paired Checked and Unchecked handlers, and a label edit reaches the
 * controller only when Return is pressed in its box.
 */
namespace ComTalk
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using LaserGUI817.ControlClasses;
    using static LaserGUI817.ControlClasses._Controller;
    using LaserGUI817.Converters;

    /// <summary>
    /// Interaction logic for MenuSettingsPage.xaml
    /// </summary>
    public partial class MenuSettingsPage : System.Windows.Controls.Page
    {
        // CMD Control Class Declarations
        System_Functions sys_control = CMD_CTRL.SYS_Functions;
        /// <summary>
        /// Both controller objects are read once, when the page is constructed, and every later
        /// call made through these two fields goes to those same instances.
        /// </summary>
        Sys_Info_Functions sys_info_control = CMD_CTRL.SYS_INFO_Funtions;

        public MenuSettingsPage()
        {
            this.InitializeComponent();
            // Calling Focus on a Grid succeeds only when Focusable is true. The Return-key and
            // mouse handlers below depend on this to pull focus out of a text box.
            this.mainGrid.Focusable = true; //Allows TextBoxes to lose focus when "Return" is pressed
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // InitializeScreen runs before BindData. Setting a radio button's IsChecked to true
            // raises its Checked event, so any attached _Checked handler below runs here and
            // writes into the DataLister words while the screen is being filled.
            InitializeScreen();
            BindData();
        }
        private void BindData()
        {
            var PwrOnBoolToIntConverter = new InverseBoolConverter();
            Binding PwrOn_Binding = new Binding();
            // The source is taken straight from CMD_CTRL, not through the sys_control field.
            PwrOn_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            PwrOn_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            PwrOn_Binding.Path = new PropertyPath("PWR_SW_ON"); // Property  
            PwrOn_Binding.Converter = PwrOnBoolToIntConverter;
            // One Binding object is applied to two targets, and WPF builds a separate binding
            // expression for each. The Set button and the temperature group box therefore follow
            // PWR_SW_ON together, after it passes through the converter.
            SetButton.SetBinding(UserControl.IsEnabledProperty, PwrOn_Binding);
            TemperatureGrpBx.SetBinding(GroupBox.IsEnabledProperty, PwrOn_Binding);

            Binding FHG_Binding = new Binding();
            FHG_Binding.Source = sys_info_control.SYS_Info_Data;
            FHG_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // With OneWay, text typed in the box is never written back to SYS_Info_Data; it
            // reaches the controller only through the Return-key handlers. The five bindings below
            // repeat this pattern for their own label properties.
            FHG_Binding.Mode = BindingMode.OneWay;
            FHG_Binding.Path = new PropertyPath("_4HG_Label");
            FHGerrorLabel.SetBinding(TextBox.TextProperty, FHG_Binding);

            Binding FIHG_Binding = new Binding();
            FIHG_Binding.Source = sys_info_control.SYS_Info_Data;
            FIHG_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            FIHG_Binding.Mode = BindingMode.OneWay;
            FIHG_Binding.Path = new PropertyPath("_5HG_Label");
            FIHGerrorLabel.SetBinding(TextBox.TextProperty, FIHG_Binding);


            Binding LC_Binding = new Binding();
            LC_Binding.Source = sys_info_control.SYS_Info_Data;
            LC_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            LC_Binding.Mode = BindingMode.OneWay;
            LC_Binding.Path = new PropertyPath("LC_Label");
            LCerrorLabel.SetBinding(TextBox.TextProperty, LC_Binding);


            Binding THG_Binding = new Binding();
            THG_Binding.Source = sys_info_control.SYS_Info_Data;
            THG_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            THG_Binding.Mode = BindingMode.OneWay;
            THG_Binding.Path = new PropertyPath("THG_Label");
            THGerrorLabel.SetBinding(TextBox.TextProperty, THG_Binding);

            Binding SHG_Binding = new Binding();
            SHG_Binding.Source = sys_info_control.SYS_Info_Data;
            SHG_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            SHG_Binding.Mode = BindingMode.OneWay;
            SHG_Binding.Path = new PropertyPath("SHG_Label");
            SHGerrorLabel.SetBinding(TextBox.TextProperty, SHG_Binding);

            Binding QSW_Binding = new Binding();
            QSW_Binding.Source = sys_info_control.SYS_Info_Data;
            QSW_Binding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            QSW_Binding.Mode = BindingMode.OneWay;
            QSW_Binding.Path = new PropertyPath("QSW_Label");
            QSWerrorLabel.SetBinding(TextBox.TextProperty, QSW_Binding);
        }
        /// <summary>
        /// Each button's IsChecked is set directly from GetBit on one named bit of its group's
        /// word. The names passed here do not always match the names that the _Checked handlers
        /// pass to the Set...Menustatusword methods.
        /// </summary>
        private void InitializeScreen()
        {
            // Diode Menu Radiobutton Initialization
            RGPS_dmRadiobutton.IsChecked = DataLister.DiodeMenuStatusWord.GetBit("RG/PS");
            DH_dmRadioButton.IsChecked = DataLister.DiodeMenuStatusWord.GetBit("Dual Head");
            PP_dmRadioButton.IsChecked = DataLister.DiodeMenuStatusWord.GetBit("DP");
            DSDM_dmRadioButton.IsChecked = DataLister.DiodeMenuStatusWord.GetBit("DS/DM");
            DC_dmRadioButton.IsChecked = DataLister.DiodeMenuStatusWord.GetBit("DC");

            // Pulse Menu Radiobutton Initialization  
            RGH2_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("RGH2");
            DH_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("Dual Head");
            TP_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("Twin Pulse");
            RGH_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("RGH");
            RGL_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("RGL");
            DP_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("DP");
            DM_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("DM");
            DCDS_pmRadioButton.IsChecked = DataLister.PulseMenuStatusWord.GetBit("DC/DS");

            // Harmonic Menu Radiobutton Initialization
            TS_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("Ti:sapphire");
            FHGDCDS_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("5HG (DC/DS)");
            FHGDS_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("4HG (DS)");
            FHGDC_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("4HG (DC)");
            THG_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("THG");
            SHG_hmRadioButton.IsChecked = DataLister.HarmonicMenuStatusWord.GetBit("SHG");
        }

        // Diode Radio buttons
        private void RGPS_dmRadiobutton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetDiodeMenustatusWord("RG-PS");
        }
        private void DH_dmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetDiodeMenustatusWord("Dual Head");
        }
        /// <summary>
        /// Choosing diode DP also selects DP in the pulse menu, so both words and both groups
        /// agree.
        /// </summary>
        private void PP_dmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetDiodeMenustatusWord("DP");
            DataLister.SetPulseMenustatusWord("DP");
            // If DP_pm was unchecked, this raises its Checked event. When DP_pmRadioButton_Checked
            // is attached, it writes both words again and sets PP_dm to true. PP_dm is already
            // true at that point, so no further event is raised and the chain stops after one
            // round.
            DP_pmRadioButton.IsChecked = true;
        }
        private void DSDM_dmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetDiodeMenustatusWord("DS-DM");
        }
        private void DC_dmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetDiodeMenustatusWord("DC");
        }


        // Pulse Menu Radio buttons
        private void RGH2_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("RGH2");
        }
        private void DH_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("Dual Head");
        }
        private void TP_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("Twin Pulse");
        }
        private void RGH_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("RGH");
        }
        private void RGL_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("RGL");
        }
        /// <summary>
        /// This mirrors PP_dmRadioButton_Checked, so choosing pulse DP also selects diode DP.
        /// </summary>
        private void DP_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("DP");
            DataLister.SetDiodeMenustatusWord("DP");
            // When this runs from PP_dmRadioButton_Checked, PP_dm is already checked, so no new
            // Checked event follows.
            PP_dmRadioButton.IsChecked = true;
        }
        private void DM_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("DM");
        }
        private void DCDS_pmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetPulseMenustatusWord("DC-DS");
        }

        // Harmonic Menu Radio buttons
        private void TS_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("TS");
        }
        private void FHGDCDS_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("5HG-DCDS");
        }
        private void FHGDS_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("4HG-DS");
        }
        private void FHGDC_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("4HG-DC");
        }
        private void THG_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("THG");
        }
        private void SHG_hmRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetHarmonicMenustatusWord("SHG");
        }

        /// <summary>
        /// Choosing any other diode option unchecks DP, and that also clears DP in the pulse menu:
        /// its button and its status word, so Set sends no option that is not shown. The new
        /// option's Checked handler runs after this and sets its own word.
        /// </summary>
        private void PP_dmRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            // This raises DP_pm's Unchecked event only if DP_pm was checked. If
            // DP_pmRadioButton_Unchecked is attached, it writes "0000" into the diode word and
            // sets PP_dm to false, which it already is, so nothing further fires.
            DP_pmRadioButton.IsChecked = false;
            DataLister.PulseMenuStatusWord.Setword("0000");
        }

        /// <summary>
        /// Leaving pulse DP clears the diode DP button and writes "0000" into the diode word. That
        /// value stays until some diode option's Checked handler replaces it.
        /// </summary>
        private void DP_pmRadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            PP_dmRadioButton.IsChecked = false;
            DataLister.DiodeMenuStatusWord.Setword("0000");
        }

        // front panel menu errors events
        private void SetButton_Click(object sender, RoutedEventArgs e)
        {
            // Diode systemstatusword
            sys_control.Sys_Set_Diode_Menu(DataLister.DiodeMenuStatusWord.statusword());
            // Pulse systemstatusword
            sys_control.Sys_Set_Pulse_Menu(DataLister.PulseMenuStatusWord.statusword());
            // Harmonic systemstatusword
            sys_control.Sys_Set_Harmonic_Menu(DataLister.HarmonicMenuStatusWord.statusword());
            // update buttons with correct state
            sys_control.Sys_Get_Diode_Menu();
            // The three Get calls run only after all three Set calls, so each read-back follows
            // every write. statusword() is read at click time, so it carries whatever the radio
            // handlers wrote last.
            sys_control.Sys_Get_Pulse_Menu();
            sys_control.Sys_Get_Harmonic_Menu();
        }

        /// <summary>
        /// Any key other than Return leaves the text only in the box. On Return, the text is sent,
        /// the stored label is requested back, and focus moves to the grid so the box loses
        /// keyboard focus. The five handlers below follow the same three steps for their own label.
        /// </summary>
        private void SHGerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_SHG_Lbl(this.SHGerrorLabel.Text);
                // This request comes after the Set call. Any change it causes in SHG_Label then
                // replaces the box text through the OneWay binding.
                sys_info_control.Sys_Get_SHG_lbl();
                this.mainGrid.Focus();
            }
        }

        private void THGerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_THG_Lbl(this.THGerrorLabel.Text);
                sys_info_control.Sys_Get_THG_lbl();
                this.mainGrid.Focus();
            }
        }

        /// <summary>
        /// FHGerrorLabel is paired with the 4HG calls and the _4HG_Label property.
        /// </summary>
        private void FHGerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_4HG_Lbl(this.FHGerrorLabel.Text);
                sys_info_control.Sys_Get_4HG_lbl();
                this.mainGrid.Focus();
            }
        }

        /// <summary>
        /// FIHGerrorLabel is paired with the 5HG calls and the _5HG_Label property.
        /// </summary>
        private void FIHGerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_5HG_Lbl(this.FIHGerrorLabel.Text);
                sys_info_control.Sys_Get_5HG_lbl();
                this.mainGrid.Focus();
            }
        }

        private void LCerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_LC_Lbl(this.LCerrorLabel.Text);
                sys_info_control.Sys_Get_LC_lbl();
                this.mainGrid.Focus();
            }
        }

        private void QSWerrorLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                sys_info_control.Sys_Set_QSW_Lbl(this.QSWerrorLabel.Text);
                sys_info_control.Sys_Get_QSW_lbl();
                this.mainGrid.Focus();
            }
        }

        /// <summary>
        /// Clicking the grid takes focus from a text box without going through the Return path. An
        /// edited label that was not confirmed with Return is therefore not sent to the controller.
        /// </summary>
        private void mainGrid_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.mainGrid.Focus();
        }

    }
}
