/*
 * A WPF page that shows the laser's system information and lets the user edit it: the info and
 * welcome text lines, the GUI and firmware version strings, and the diode hours. It also shows the
 * SESAM and prism index stacks, and it saves or restores the device memory to and from a .mem
 * file. The constructor takes the shared function objects from the static CMD_CTRL controller. On
 * load, the page sets panel visibility from the status words, registers the text boxes, binds them
 * to the controller's data objects, and then builds the summary text. An edit is sent when the
 * user presses Return, followed by the matching Get call. A save or restore shows a progress bar
 * and blocks navigation until the bound progress value reaches 128.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows.Input;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;

using Common;
using LaserGUI817;
using LaserGUI817.DataModels;
using static LaserGUI817.ControlClasses._Controller;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for InfoPage.xaml
    /// </summary>
    public partial class InfoPage : System.Windows.Controls.Page
    {

        #region Fields (12) 

        /// <summary>
        /// Function objects copied from the static controller in the constructor, so this page
        /// works on the same data objects as any other page that uses CMD_CTRL.
        /// </summary>
        private Sys_Info_Functions sys_info_functions;
        private Diode1_Functions d1_functions;
        private Diode2_Functions d2_functions;
        private MemoryFunctions mem_functions;

        // Motors: X, Y, Pa, Phase, Crystal, Beam separation
        private XMotorFunctions x_motor;
        private YMotorFunctions y_motor;
        private PhaseMatchMotorFunctions phase_motor;
        private PAMotorFunctions pa_motor;
        private BeamSepMotorFunctions beam_motor;
        private MotorFunctions Mtr_general;
        private CrystalMotorFunctions crystal_motor;

        /// <summary>
        /// Text boxes whose contents are joined into InfoTextBlock by RefreshScreen; Page_Loaded
        /// appends the six info and welcome boxes to this list.
        /// </summary>
        List<System.Windows.Controls.TextBox> textboxes;

        /// <summary>
        /// Stays false until Page_Loaded has bound the data, so TextChanged events raised while
        /// bindings first fill the boxes do not rebuild the summary early.
        /// </summary>
        bool started;
        /// <summary>
        /// Copied from the "LDD2 Settings" option bit in InitializeScreen; it selects whether
        /// RefreshScreen labels one diode or two.
        /// </summary>
        bool twodiodes;

        /// <summary>
        /// Static, so the value outlives page instances. While it is 0, the next Page_Loaded clears
        /// the navigation back stack. RWprogressbar_ValueChanged sets it back to 0 after a memory
        /// restore.
        /// </summary>
        public static int loaded;

        /// <summary>
        /// Set to true by a restore and false by a save, so the end of a transfer navigates away
        /// only after a restore.
        /// </summary>
        bool loadrequested;
        #endregion Fields 
        #region Constructors (1) 

        public InfoPage()
        {
            this.InitializeComponent();

            // The page must be focusable so that the Return handlers and page_MouseDown can move
            // focus off a text box by calling page.Focus().
            this.page.Focusable = true;

            textboxes = new System.Collections.Generic.List<System.Windows.Controls.TextBox>();

            // All function objects come from the static CMD_CTRL instance; this page creates none
            // of them.
            sys_info_functions = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_INFO_Funtions;
            d1_functions = LaserGUI817.ControlClasses._Controller.CMD_CTRL.D1_Functions;
            d2_functions = LaserGUI817.ControlClasses._Controller.CMD_CTRL.D2_Functions;
            mem_functions = LaserGUI817.ControlClasses._Controller.CMD_CTRL.MemFunctions;

            // Motors: X, Y, Pa, Phase, Crystal, Beam separation
            x_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.X_MotorFunctions;
            y_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.Y_MotorFunctions;
            phase_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.PhaseMotorFunctions;
            pa_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.PaMotorFunctions;
            beam_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.BeamMotorFunctions;
            Mtr_general = LaserGUI817.ControlClasses._Controller.CMD_CTRL.MtrFunctions;
            crystal_motor = LaserGUI817.ControlClasses._Controller.CMD_CTRL.CrysMotorFunctions;

        } 
        #endregion Constructors 
        #region Methods (38) 
        // Private Methods (38) 

        private void InitializeScreen()
        {
            // These status words decide which panels exist on this page. Each GetBit call picks
            // Visible or Collapsed for one grid, so a hidden panel takes up no layout space.
            StatusWord guipulsesw = DataLister.GuiPulseStatusWord;
            StatusWord guimotorsw = DataLister.GuiMotorStatusWord;
            StatusWord guioption_sw = DataLister.GuiOptionStatusWord;
            System.Windows.Visibility hide = System.Windows.Visibility.Collapsed;
            System.Windows.Visibility show = System.Windows.Visibility.Visible;

            // The InfoSetGrid editing panel is shown only in factory mode.
            if ( DataLister.FactoryMode )
                this.InfoSetGrid.Visibility = show;
            else
                this.InfoSetGrid.Visibility = hide;
            if (guimotorsw.GetBit("Motor Settings"))
                this.IndexInfoGrid.Visibility = show;
            else
                this.IndexInfoGrid.Visibility = hide;
            if (guimotorsw.GetBit("SESAM Index"))
                this.SESAMIndexGrid.Visibility = show;
            else
                this.SESAMIndexGrid.Visibility = hide;
            if (guimotorsw.GetBit("SHG Index"))
                this.SHGIndexGrid.Visibility = show;
            else
                this.SHGIndexGrid.Visibility = hide;
            if (guimotorsw.GetBit("THG Index"))
                this.THGIndexGrid.Visibility = show;
            else
                this.THGIndexGrid.Visibility = hide;
            if (guimotorsw.GetBit("Prism Index"))
                this.PrismIndexGrid.Visibility = show;
            else
                this.PrismIndexGrid.Visibility = hide;
            if (guioption_sw.GetBit("LDD2 Settings"))
                this.Diode2InfoTextBlock.Visibility = show;
            else
                this.Diode2InfoTextBlock.Visibility = hide;
            // The same bit that shows the second diode text also sets twodiodes, which
            // RefreshScreen uses later.
            twodiodes = guioption_sw.GetBit("LDD2 Settings");

            GUItext.Text = "GUI version : " + GUIversion.Text;

			//welcome lines
			if( String.Compare(LaserGUI817.DataModels.SystemInfo_Data.Firmware_Version, "1.4D") < 0 )
			{
			    InfoLine5.Margin = WelcomeLine1.Margin;
                WelcomeLine1.Visibility = hide;
                InfoLine6.Margin = WelcomeLine2.Margin;
                WelcomeLine2.Visibility = hide;
			}
        }
        /// <summary>
        /// Rebuilds the summary from the registered text boxes and the diode and firmware boxes.
        /// Until started is set, it returns without doing anything.
        /// </summary>
        private void RefreshScreen()
        {
            if (!started)
                return;
            // Each box's text is padded with spaces to 40 characters and the results are
            // concatenated. For example, "ABC" becomes "ABC" plus 37 spaces. Text longer than 40
            // characters is kept whole, so it shifts the positions of all later lines.
            this.InfoTextBlock.Text = "";
            foreach (System.Windows.Controls.TextBox tb in textboxes)
            {
                this.InfoTextBlock.Text += tb.Text.PadRight(40, ' ');
            }
            // With two diodes, both hour labels are written. With one diode, only the first label
            // is written, with the wording "Diode hours".
            if (twodiodes)
            {
                this.Diode1InfoTextBlock.Text = "Diode1 hours " + this.D1Hours.Text;
                this.Diode2InfoTextBlock.Text = "Diode2 hours " + this.D2Hours.Text;
            }
            else
                this.Diode1InfoTextBlock.Text = "Diode hours " + this.D1Hours.Text;
            this.FirmwareText.Text = "Firmware revision : " + this.FirmVersion.Text;
        }
        /// <summary>
        /// Each info line's TextChanged handler calls RefreshScreen. Because the boxes are bound
        /// with a PropertyChanged trigger, the summary follows every keystroke and every update
        /// from the data source.
        /// </summary>
        private void InfoLine1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void InfoLine2_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void InfoLine3_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void InfoLine4_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void textBox1_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void textBox2_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void InfoLine1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Screen1_Line1(this.InfoLine1.Text);
                sys_info_functions.Sys_Info_Get_Info1();
                this.page.Focus();
            }
        }
        private void InfoLine2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Screen1_Line2(this.InfoLine2.Text);
                sys_info_functions.Sys_Info_Get_Info1();
                this.page.Focus();
            }
        }
        private void InfoLine3_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Screen1_Line3(this.InfoLine3.Text);
                sys_info_functions.Sys_Info_Get_Info1();
                this.page.Focus();
            }
        }
        private void InfoLine4_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Screen2_Line1(this.InfoLine4.Text);
                sys_info_functions.Sys_Info_Get_Info2();
                this.page.Focus();
            }
        }
        private void WelcomeLine1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Each welcome line uses its own Set/Get pair: Wel1 and Wel2 here, while InfoLine5
                // and InfoLine6 map to Wel3 and Wel4.
                sys_info_functions.Sys_Info_Set_Wel1(this.WelcomeLine1.Text);
                sys_info_functions.Sys_Info_Get_Wel1();
                this.page.Focus();
            }
        }
        private void WelcomeLine2_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Wel2(this.WelcomeLine2.Text);
                sys_info_functions.Sys_Info_Get_Wel2();
                this.page.Focus();
            }
        }
        private void InfoLine5_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // InfoLine5 holds the third welcome line. Under firmware older than 1.4D it is
                // moved into WelcomeLine1's place on screen.
                sys_info_functions.Sys_Info_Set_Wel3(this.InfoLine5.Text);
                sys_info_functions.Sys_Info_Get_Wel3();
                this.page.Focus();
            }
        }
        private void InfoLine6_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                sys_info_functions.Sys_Info_Set_Wel4(this.InfoLine6.Text);
                sys_info_functions.Sys_Info_Get_Wel4();
                this.page.Focus();
            }
        }
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the first load since the counter was last reset empties the navigation back
            // stack, so Back cannot return to earlier pages. Later loads leave the history as it
            // is.
            if (loaded == 0)
            {
                loaded++;
                while (this.NavigationService.CanGoBack)
                {
                    this.NavigationService.RemoveBackEntry();
                }
            }

            // Visibility and twodiodes must be set before BindData and the first RefreshScreen,
            // which both depend on them.
            InitializeScreen();

            // Entries are appended in this order, which fixes the order of the lines in
            // InfoTextBlock.
            textboxes.Add(this.InfoLine1);
            textboxes.Add(this.InfoLine2);
            textboxes.Add(this.InfoLine3);
            textboxes.Add(this.InfoLine4);
            textboxes.Add(this.InfoLine5);
            textboxes.Add(this.InfoLine6);

            // The data is bound first, then started is set, then the summary is built once from
            // the filled boxes. After that, TextChanged keeps it current.
            BindData();
            started = true;
            RefreshScreen();
        }
        private void D1Hours_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // On Return, the typed hours are parsed, clamped, rounded and sent. A negative value
            // becomes 0. A value above double.MaxValue, such as positive infinity, becomes
            // double.MaxValue. The value is rounded to two decimals, so "12.3456" becomes 12.35,
            // and the rounded text is written back before D1_Set_Hrs sends it. Text that does not
            // parse is replaced with "ERROR" and nothing is sent. D1_Get_Hrs is called in both
            // cases. Focus moves to the page only on success.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double temp;
                if (double.TryParse(D1Hours.Text, out temp))
                {
                    if (temp > double.MaxValue) temp = double.MaxValue;
                    else if (temp < 0) temp = 0;
                    temp = System.Math.Round(temp,2);
                    D1Hours.Text = temp.ToString();
                    d1_functions.D1_Set_Hrs(D1Hours.Text);
                    this.page.Focus();
                }
                else
                {
                    D1Hours.Text = "ERROR";
                }
                d1_functions.D1_Get_Hrs();
            }
        }

        /// <summary>
        /// Same parse, clamp, round and send sequence as D1Hours_KeyDown, using the second diode's
        /// Set and Get calls.
        /// </summary>
        private void D2Hours_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                double temp;
                if (double.TryParse(D2Hours.Text, out temp))
                {
                    if (temp > double.MaxValue) temp = double.MaxValue;
                    else if (temp < 0) temp = 0;
                    temp = System.Math.Round(temp, 2);
                    D2Hours.Text = temp.ToString();
                    d2_functions.D2_Set_Hrs(D2Hours.Text);
                    this.page.Focus();
                }
                else
                    D2Hours.Text = "ERROR";
                d2_functions.D2_Get_Hrs();
            }
        }
        /// <summary>
        /// Hour edits also rebuild the summary, because RefreshScreen copies D1Hours and D2Hours
        /// into the diode labels.
        /// </summary>
        private void D1Hours_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void D2Hours_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }

        /// <summary>
        /// Bind System Information data 
        /// </summary>
        private void BindData()
        {            
            //System Information Bindings
            System.Windows.Data.Binding bind = new System.Windows.Data.Binding();
            // Each binding is a new Binding object that reads one property of the shared
            // SYS_Info_Data. TextBox.Text binds two-way by default, so with the PropertyChanged
            // trigger every keystroke updates the data object right away. The device write happens
            // only on Return.
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Gui_Version");
            GUIversion.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Firmware_Version");
            FirmVersion.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("S1_L1");
            InfoLine1.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("S1_L2");
            InfoLine2.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("S1_L3");
            InfoLine3.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("S2_L1");
            InfoLine4.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            // The first two welcome lines are bound only for firmware "1.4D" or later, which
            // matches InitializeScreen collapsing them otherwise. Under older firmware they keep
            // whatever text they already had.
            if (String.Compare(LaserGUI817.DataModels.SystemInfo_Data.Firmware_Version, "1.4D") >= 0)
            {
                bind = new System.Windows.Data.Binding();
                bind.Source = this.sys_info_functions.SYS_Info_Data;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind.Path = new PropertyPath("Wel_1st");
                WelcomeLine1.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
                bind = new System.Windows.Data.Binding();
                bind.Source = this.sys_info_functions.SYS_Info_Data;
                bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                bind.Path = new PropertyPath("Wel_2nd");
                WelcomeLine2.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            }
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Wel_3rd");
            InfoLine5.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.sys_info_functions.SYS_Info_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Wel_4th");
            InfoLine6.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            //Diode Information Bindings
            bind = new System.Windows.Data.Binding();
            // The diode hour boxes bind to the hours on each diode's data object, reached through
            // CMD_CTRL.
            bind.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.D1_Functions.D1_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Hours");
            D1Hours.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.D2_Functions.D2_Data;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Path = new PropertyPath("Hours");
            D2Hours.SetBinding(System.Windows.Controls.TextBox.TextProperty, bind);
            bind = new System.Windows.Data.Binding();
            // The progress bar follows SaveProgress one way. Its value changes drive
            // RWprogressbar_ValueChanged, which ends a save or restore.
            bind.Source = mem_functions.ProgressData;
            bind.Path = new PropertyPath("SaveProgress");
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Mode = BindingMode.OneWay;
            this.RWprogressbar.SetBinding(System.Windows.Controls.ProgressBar.ValueProperty, bind);
            // Stacks
            bind = new System.Windows.Data.Binding();
            // The index and hours labels are read-only views of the beam separation and crystal
            // motor data, bound one way.
            bind.Source = this.beam_motor.Beam_Sep_Data;
            bind.Path = new PropertyPath("Prism_Hrs_Position");
            bind.Mode = BindingMode.OneWay;
            this.prismIndex_Lbl.SetBinding(System.Windows.Controls.Label.ContentProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.beam_motor.Beam_Sep_Data;
            bind.Path = new PropertyPath("Prism_Hrs_At_Index");
            bind.Mode = BindingMode.OneWay;
            this.prismHrs_Lbl.SetBinding(System.Windows.Controls.Label.ContentProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.crystal_motor.CRYS_DATA;
            bind.Path = new PropertyPath("Sesam_Hrs_Position");
            bind.Mode = BindingMode.OneWay;
            this.sesamIndex_Lbl.SetBinding(System.Windows.Controls.Label.ContentProperty, bind);
            bind = new System.Windows.Data.Binding();
            bind.Source = this.crystal_motor.CRYS_DATA;
            bind.Path = new PropertyPath("Sesam_Hrs_At_Index");
            bind.Mode = BindingMode.OneWay;
            this.sesamHrs_Lbl.SetBinding(System.Windows.Controls.Label.ContentProperty, bind);

            bind = new System.Windows.Data.Binding();
            // The inverse converter means the factory grid and the Load button are enabled only
            // while PWR_SW_ON is false. A single Binding instance serves both targets.
            bind.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            bind.Path = new PropertyPath("PWR_SW_ON");
            bind.Converter = new LaserGUI817.Converters.InverseBoolConverter();
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            InfoSetGrid.SetBinding(System.Windows.UIElement.IsEnabledProperty, bind);
            LoadButton.SetBinding(System.Windows.UIElement.IsEnabledProperty, bind);
        }
        private void GUIversion_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // The GUI version label is updated here directly instead of through RefreshScreen, so
            // it does not wait for started.
            GUItext.Text = "GUI version : " + GUIversion.Text;
        }
        private void GUIversion_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The new GUI version string is sent on Return and followed by its Get call, in
                // the same way as the text lines.
                sys_info_functions.Sys_Info_Set_Gui_Ver(GUIversion.Text);
                sys_info_functions.Sys_Info_Get_Gui_Ver();
                this.page.Focus();
            }
        }
        private void FirmVersion_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshScreen();
        }
        private void FirmVersion_KeyDown( object sender, System.Windows.Input.KeyEventArgs e )
        {
            if ( e.Key == Key.Return )
            {
                // The firmware version is edited on Return. The same string is compared with
                // "1.4D" in InitializeScreen and BindData, but those checks run only when the page
                // loads.
                this.sys_info_functions.Sys_Info_Set_Firmware_ver( this.FirmVersion.Text );
                this.sys_info_functions.Sys_Info_Get_Firmware_ver();
                this.page.Focus();
            }
        }
        private void SaveButton_Click( object sender, RoutedEventArgs e )
        {
            // A Windows Forms dialog asks the user for a .mem file name and asks for confirmation
            // before overwriting an existing file.
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

            dlg.OverwritePrompt = true;
            dlg.RestoreDirectory = false;
            dlg.FileName = "MemFile";
            dlg.DefaultExt = ".mem";
            dlg.Filter = "Memory files (*.mem)|*.mem";

            // Show save file dialog box
            bool? result = dlg.ShowDialog() == DialogResult.OK;

            // Process save file dialog box results
            if ( result == true )
            {
                if ( dlg.FileName.Length > 0 )
                {
                    // The save is started before the progress UI is shown. DisableNavi is then set
                    // so navigation stays blocked until the progress bar reaches 128. Clearing
                    // loadrequested stops the end of the save from navigating away.
                    mem_functions.SaveMemToFile( dlg.FileName );

                    this.RWprogressbar.Visibility = System.Windows.Visibility.Visible;
                    this.saveLbl.Visibility = System.Windows.Visibility.Visible;

                    LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = true;
                    loadrequested = false;
                }
            }
        }
        private void LoadButton_Click( object sender, RoutedEventArgs e )
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.DefaultExt = ".mem";
            dlg.Filter = "Memory files (*.mem)|*.mem";
            dlg.RestoreDirectory = false;
            // Show open file dialog box
            bool? result = dlg.ShowDialog() == DialogResult.OK;
            // Process open file dialog box results
            if (result == true)
            {
                try
                {
                    // If RestoreMemoryFromFile throws a FormatException or OverflowException, the
                    // lines after it are skipped. In that case a warning box shows the message, no
                    // progress is shown, navigation stays enabled and loadrequested is unchanged.
                    // Any other exception type is not caught here.
                    mem_functions.RestoreMemoryFromFile(dlg.FileName);

                    this.RWprogressbar.Visibility = System.Windows.Visibility.Visible;
                    this.restoreLbl.Visibility = System.Windows.Visibility.Visible;

                    LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = true;
                    // Marks this transfer as a restore, so that reaching the end of the progress
                    // opens GUIRevisionCheckPage.
                    loadrequested = true;
                }
                catch (FormatException err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "Load Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                catch (OverflowException err)
                {
                    System.Windows.Forms.MessageBox.Show(err.Message, "Load Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }
        private void RWprogressbar_ValueChanged( object sender, RoutedPropertyChangedEventArgs<double> e )
        {
            // Once the bound progress reaches 128, the transfer counts as done. The bar and both
            // labels are hidden, and navigation is allowed again.
            if ( RWprogressbar.Value >= 128 )
            {
                this.RWprogressbar.Visibility = System.Windows.Visibility.Hidden;

                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = false;

                this.saveLbl.Visibility = System.Windows.Visibility.Hidden;
                this.restoreLbl.Visibility = System.Windows.Visibility.Hidden;

                if ( loadrequested )
                {
                    // After a restore, the flag is cleared and loaded is reset to 0, so the next
                    // InfoPage load clears the back stack again. The page then moves to
                    // GUIRevisionCheckPage.
                    loadrequested = false;
                    loaded = 0;
                    this.NavigationService.Navigate( new GUIRevisionCheckPage() );
                }
            }
        }

        /// <summary>
        /// Clear Focus from elements such as text boxes by forcing the focus onto the page
        /// </summary>
        private void page_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            this.page.Focus();
        }
        #endregion Methods 
    }
}
