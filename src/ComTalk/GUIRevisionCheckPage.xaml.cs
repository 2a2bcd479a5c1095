/*
 * Runs a startup check of the GUI version and driver over the controller before the main screens
 * open. The constructor blocks sending, navigation and ComTalk. Page_Loaded starts a one-second
 * timer that requests the GUI version and status on each tick. From the third tick onward, the
 * tick handler either shows the update panel or stops the timer and navigates on. Navigation goes
 * to the loading screen, or back to port selection when the connection is not ready or a command
 * failed. While the update panel is open, the user picks a product and wavelength, which set
 * DataLister's status words, and the update button sends them with the default GUI version.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using LaserGUI817.Converters;
using static LaserGUI817.ControlClasses._Controller;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for GUIRevisionCheckPage.xaml
    /// </summary>
    public partial class GUIRevisionCheckPage : Page
    {
        #region Private Members
        private DispatcherTimer gui_timer;
        private DispatcherTimer error_timer;
        /// <summary>
        /// Counts polling ticks. The first two ticks only issue requests, and a value of zero tells
        /// the wavelength handler that no tick has run yet.
        /// </summary>
        private int startupcounter;

        private Sys_Info_Functions sys_info = CMD_CTRL.SYS_INFO_Funtions;
        private System_Functions sys_func = CMD_CTRL.SYS_Functions;


        #endregion
        #region Constructors
        public GUIRevisionCheckPage()
        {
            this.InitializeComponent();

            BindData();

            //make sure the homsescreen knows the revision check was completed
            HomeScreen.loaded = 0;

            gui_timer = new DispatcherTimer();
            gui_timer.Interval = new TimeSpan(0, 0, 0, 1);
            gui_timer.Tick += new EventHandler(Gui_timer_Status);
            GUIversion.Text = sys_info.SYS_Info_Data.Default_GUI_Verion + " (2012)";


            error_timer = new DispatcherTimer();
            error_timer.Interval = new TimeSpan(0, 0, 0, 0, 700);
            error_timer.Tick += new EventHandler(Error_timer_tick);

            // Blocks sending and disables navigation and ComTalk while the check runs.
            // DisableComtalk is cleared again only in the tick handler, just before moving on to
            // the loading screen.
            CMD_CTRL.SYS_Functions.BLOCK_SENDING = true;
            CMD_CTRL.SYS_Functions.SYS_DATA.DisableNavi = true;
            sys_func.SYS_DATA.DisableComtalk = true;




        }
        #endregion
        #region Data Binding

        /// <summary>
        /// Both bindings follow PWR_SW_ON in opposite ways. While the power switch is on, the
        /// update button is disabled and the power label is shown, so an update can be sent only
        /// with the switch off.
        /// </summary>
        public void BindData()
        {
            Binding bind = new Binding();
            bind.Source = CMD_CTRL.SYS_Functions.SYS_DATA;
            bind.Path = new PropertyPath("PWR_SW_ON");
            bind.Converter = new InverseBoolConverter();
            this.UpdateGUIButton.SetBinding(UIElement.IsEnabledProperty, bind);



            bind = new Binding();
            bind.Source = sys_func.SYS_DATA;
            bind.Path = new PropertyPath("PWR_SW_ON");
            bind.Converter = new BooleanToVisibilityConverter();
            this.pwrLabel.SetBinding(UIElement.VisibilityProperty, bind);



        }
        #endregion
        #region Events
        /// <summary>
        /// Flips the selection label between black and red on every 700 ms tick so it blinks. Any
        /// colour other than black becomes black on the first tick.
        /// </summary>
        private void Error_timer_tick(Object sender, EventArgs e)
        {

            if (selectLbl.Foreground == System.Windows.Media.Brushes.Black)
            {
                selectLbl.Foreground = System.Windows.Media.Brushes.Red;
            }
            else
            {
                selectLbl.Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        private void Gui_timer_Status(Object sender, EventArgs e)
        {
            sys_info.Sys_Info_Get_Gui_Ver();
            sys_func.Sys_Get_Status();

            // The post-increment returns on ticks where the counter is 0 and 1, so decisions start
            // on the third tick, about three seconds after load. The requests above are still sent
            // on every tick.
            if (startupcounter++ < 2) return;


            if (!sys_func.SYS_DATA.CommandFailed)
            {
                if (MainWindow.BackEnd().OkToNavigate)
                {
                    // A null Old_Driver is handled like an old driver: the update panel is shown
                    // and the timer keeps polling. The page stays here until a later tick sees
                    // Old_Driver set to false.
                    if (sys_info.SYS_Info_Data.Old_Driver == null || sys_info.SYS_Info_Data.Old_Driver == true)
                    {
                        updateGrid.Visibility = Visibility.Visible;

                        return;
                    }
                  
                    // ComTalk is re-enabled and the timer stopped before navigating, so later
                    // ticks do not send requests or navigate again from this page.
                    sys_func.SYS_DATA.DisableComtalk = false;

                    gui_timer.Stop();

                    if (MainWindow.BackEnd().OkToNavigate)
                        this.NavigationService.Navigate(new LoadingScreen());
                    else
                        this.NavigationService.Navigate(new PortConnection());
                }
                else
                {
                    // Without a ready connection the page returns to port selection. A
                    // NullReferenceException from that call is swallowed, and the timer is then
                    // left running, so the next tick tries again.
                    try
                    {
                        this.NavigationService.Navigate(new PortConnection());
                        gui_timer.Stop();
                    }
                    catch (NullReferenceException)
                    {
                        //Ignoring the error as well
                    }
                }
            }
            else
            {

                // A failed command ends the check and sends the user back to port selection.
                this.NavigationService.Navigate(new PortConnection());
                gui_timer.Stop();

            }
            
        }
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the backend connection first, then the main window.
            MainWindow.BackEnd().Close_Connection();

            Application.Current.MainWindow.Close();
        }
        private void UpdateGUIButton_Click(object sender, RoutedEventArgs e)
        {
            // CHeck that everything is set before continuing
            //***********************************************

            if (GUIselectComboBox.SelectedIndex == -1)
            {
                // Without a product selection nothing is sent; the label blinks instead until an
                // item is chosen, which stops the blinking.
                error_timer.Start();
                return;
            }

            // Sends the four status words built from the current selection, then writes the
            // default GUI version and reads it back. The polling timer keeps running and checks
            // Old_Driver again on its next ticks.
            if (MainWindow.BackEnd().OkToNavigate)
            {
                // Set Status Words
                sys_func.Sys_Set_Gui_Pulse(DataLister.GuiPulseStatusWord.statusword());
                sys_func.Sys_Set_Gui_Motor(DataLister.GuiMotorStatusWord.statusword());
                sys_func.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
                sys_func.Sys_Set_Gui_Optional(DataLister.GuiOptionStatusWord.statusword());


                sys_info.Sys_Info_Set_Gui_Ver(sys_info.SYS_Info_Data.Default_GUI_Verion);
                sys_info.Sys_Info_Get_Gui_Ver();
            }
            else
            {
                this.NavigationService.Navigate(new PortConnection());

            }




        }


        private void GUIselectComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem selected = GUIselectComboBox.SelectedItem as ComboBoxItem;
            string content = selected.Content as string;

            //Set the status word data based on the gui version selected in the combo box
            DataLister.SetStatusWords(content);
            // Every product other than TS also needs a wavelength, so its combo box is revealed
            // here. It starts collapsed from Page_Loaded.
            if (content != "TS")
            {
                LaserWavelengthComboBox.Visibility = Visibility.Visible;
            }
            
            //stop the error timer
            error_timer.Stop();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Polling starts only once the page is loaded, since the tick handler navigates
            // through NavigationService.
            gui_timer.Start();

            LaserWavelengthComboBox.Visibility = Visibility.Collapsed;
            
        }

        private void LaserWavelengthComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //We want to ignore this event until after the startupcounter is non-zero
            if (startupcounter == 0) return;

            // The status words are set again from the product selection before any wavelength
            // change is applied. TS has no wavelength step.
            ComboBoxItem selected = GUIselectComboBox.SelectedItem as ComboBoxItem;
            string content = selected.Content as string;

            DataLister.SetStatusWords(content);
            if (content == "TS")
                return;
            
           
            //Now we need to set the selected output
            selected = LaserWavelengthComboBox.SelectedItem as ComboBoxItem;
            content = selected.Content as string;

            // Each label passes its first wavelength, e.g. "355/351" passes "355". Any unmatched
            // label, including the 1064 item, falls to the default and passes "1064".
            switch (content)
            {
                case "532/527":        
                    DataLister.ModifyStatusWords("532");
                    break;
                case "355/351":
                    DataLister.ModifyStatusWords("355");               
                    break;
                case "266/263":                
                    DataLister.ModifyStatusWords("266");
                    break;
                default: //1064

                    DataLister.ModifyStatusWords("1064");
                    break;
            }
            DataLister.ModifyStatusWords(content);
        }
        #endregion








    }





}
