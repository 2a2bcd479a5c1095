/*
 * Hosts the main frame of the laser control GUI: it wires a new shared data log into the port
 * controller singleton, binds the page's controls straight to the controller's status objects, and
 * routes every navigation button. Each page button first checks `OkToNavigate` on the data log and
 * sends the frame to `PortConnection` when it is false. A 4-second timer rebuilds the alarm and
 * system error texts and starts or stops two 500 ms blink timers. A 10-second timer is started
 * only when the connection status reads "FAILED" and then navigates to `PortConnection` once.
 */
namespace ComTalk
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System;
    using DataCollector;
    using LaserGUI817.ControlClasses;
    using System.Windows.Threading;
    using System.Windows.Media.Animation;
    using System.Windows.Navigation;
    using ComTalk.Properties;
    using LaserGUI817.Converters;
    using System.Windows.Data;
    using Caliburn.Micro;
    using ComTalk.ViewModels;

    /// <summary>Interaction logic for ComTalkPage.xaml</summary>
    public partial class ComTalkHome : Page
    {
        /// <summary>
        /// Static, so every `ComTalkHome` instance shares it, and each new instance's constructor
        /// replaces it with a fresh `DataLog` for the controller and `DataLister` as well.
        /// </summary>
        static DataLog _DATA_LOG_OBJECT;
        Port_Controller PORT_CONTROLLER;
        /// <summary>
        /// Polls alarm and system errors every 4 seconds for the page's lifetime.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Toggles the alarm text background while alarms exist.
        /// </summary>
        DispatcherTimer blinkAlarm;
        /// <summary>
        /// Toggles the system error text background while system errors exist.
        /// </summary>
        DispatcherTimer blinksys;
        /// <summary>
        /// One-shot delay before falling back to the port connection page after a failed
        /// connection.
        /// </summary>
        DispatcherTimer connectiontimer;
        SolidColorBrush myONbackbrush = new SolidColorBrush();
        SolidColorBrush myONfrontbrush = new SolidColorBrush();
        SolidColorBrush myOFFbackbrush = new SolidColorBrush();
        SolidColorBrush myOFFfrontbrush = new SolidColorBrush();
        /// <summary>
        /// Resolved from the Caliburn.Micro IoC container in the constructor.
        /// </summary>
        private readonly ComTalkHomeViewModel viewModel;

        public ComTalkHome()
        {
            // Must come before `BindData`, which sets bindings on named elements that exist only
            // after the XAML is loaded.
            InitializeComponent();
            BindData();

            // Collect Data
            _DATA_LOG_OBJECT = new DataLog(0);

            // Set Data field to DATA Log (for all Data Logs)
            PORT_CONTROLLER = Port_Controller.PORT_CTRL;
            // From here on the controller singleton writes to this page's log, so a second page
            // instance would redirect it to a new log.
            PORT_CONTROLLER.DATA_LOG = _DATA_LOG_OBJECT;

            // Adds data to be use global
            DataLister.AddDataList(_DATA_LOG_OBJECT);

            //Information Event Handler
            timer = new DispatcherTimer();
            // Started immediately, so the first error refresh happens 4 seconds after
            // construction; until then the error boxes show their initial XAML text.
            timer.Tick += new EventHandler(timer_Status_Error);
            timer.Interval = new TimeSpan(0, 0, 4);
            timer.Start();
            connectiontimer = new DispatcherTimer();
            // Deliberately not started here; only `connectionTxtBx_TextChanged` starts it when the
            // status becomes "FAILED".
            connectiontimer.Interval = new TimeSpan(0, 0, 10);
            connectiontimer.Tick += new EventHandler(connectiontimer_Tick);

            // alarm blink timer
            blinkAlarm = new DispatcherTimer();
            blinkAlarm.Tick += new EventHandler(alarm_ticker);
            // A background toggle every 500 ms gives one full red/clear blink per second.
            blinkAlarm.Interval = new TimeSpan(0, 0, 0, 0, 500);

            //system blink timer
            blinksys = new DispatcherTimer();
            blinksys.Tick += new EventHandler(sys_ticker);
            blinksys.Interval = new TimeSpan(0, 0, 0, 0, 500);

            ////Information Event Handler End

            myONbackbrush.Color = Color.FromArgb(250, 250, 10, 00);
            myONfrontbrush.Color = Color.FromArgb(190, 150, 10, 00);

            myOFFbackbrush.Color = Color.FromArgb(250, 10, 250, 00);
            myOFFfrontbrush.Color = Color.FromArgb(190, 10, 150, 00);

            // Runs after `BindData`; the code bindings there set an explicit `Source`, so the data
            // context that Caliburn.Micro assigns does not affect them.
            this.viewModel = IoC.Get<ComTalkHomeViewModel>();
            ViewModelBinder.Bind(viewModel, this, null);
        }

        /// <summary>
        /// Fires 10 seconds after a "FAILED" status unless a later status change stops it first.
        /// </summary>
        void connectiontimer_Tick(object sender, EventArgs e)
        {
            // Stopped before navigating so it fires only once per failure instead of redirecting
            // to `PortConnection` every 10 seconds.
            connectiontimer.Stop();
            HomeFrame.NavigationService.Navigate(new PortConnection());
        }

        // initialize the home page screen settings
        void InitializeScreen()
        {
            // Collapsed rather than Hidden, so the test grid takes no layout space outside
            // developer mode.
            Visibility vsblTrue = Visibility.Visible;
            Visibility vsblFalse = Visibility.Collapsed;

            TestGrid.Visibility = DataLister.DeveloperMode ? vsblTrue : vsblFalse;
            // Copies the developer flag into the controller data as well, keeping the controller
            // side in step with what the screen shows; called on load and before each navigation.
            LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.DevMode = DataLister.DeveloperMode;
        }

        // change error color for the text area
        void alarm_ticker(object sender, EventArgs e)
        {
            // Flips between red and no background on each tick; a non-null brush set elsewhere
            // would simply be cleared on the next tick.
            if (Aerror_TxtBlock.Background == null)
                Aerror_TxtBlock.Background = Brushes.Red;
            else
                Aerror_TxtBlock.Background = null;
        }

        // change system error color for the text area
        void sys_ticker(object sender, EventArgs e)
        {
            if (sysError_TxtBlock.Background == null)
                sysError_TxtBlock.Background = Brushes.Red;
            else
                sysError_TxtBlock.Background = null;
        }

        // check for the alarm and error status for our controller and other connected devices
        void timer_Status_Error(object sender, EventArgs e)
        {
            // Rebuilt from scratch each tick, so cleared alarms disappear; every entry is followed
            // by a newline, so alarms "A" and "B" give "A\nB\n".
            Aerror_TxtBlock.Text = String.Empty;
            foreach (string s in LaserGUI817.ControlClasses._Controller.CMD_CTRL.ALARM_Functions.ALARM_DATA.ALARM_ERRORS)
            {
                Aerror_TxtBlock.Text += s + "\n";
            }
            // Power switch off overrides the list: even with alarms present, the box shows "NONE"
            // and stops blinking.
            if (Aerror_TxtBlock.Text == string.Empty || !LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                Aerror_TxtBlock.Text = "NONE";
                blinkAlarm.Stop();
                // Background is cleared explicitly because stopping the blink timer during a red
                // phase would otherwise leave the box red.
                Aerror_TxtBlock.Background = null;
            }
            else
                blinkAlarm.Start();

            sysError_TxtBlock.Text = String.Empty;
            foreach (string s in LaserGUI817.ControlClasses._Controller.CMD_CTRL.ALARM_Functions.ALARM_DATA.SYS_ERRORS)
            {
                // Blank system entries are skipped, so a list holding only empty strings still
                // yields an empty text and therefore "NONE".
                if (s == "")
                    continue;
                sysError_TxtBlock.Text += s + "\n";
            }
            // Same rule as the alarm box: no text, or power switch off, shows "NONE", stops the
            // blink and clears the red background.
            if (sysError_TxtBlock.Text == string.Empty || !LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON)
            {
                sysError_TxtBlock.Text = "NONE";
                blinksys.Stop();
                sysError_TxtBlock.Background = null;
            }
            else
                blinksys.Start();
        }
        /// <summary>
        /// Run from `HomePage_Loaded`, so motor initialisation happens each time the page's Loaded
        /// event fires.
        /// </summary>
        void InitializeSettings()
        {
            MotorLister.InitializeMotors();
        }
        /// <summary>
        /// Opens the RS232 command page when the data log allows navigation; otherwise sends the
        /// user to the connection page.
        /// </summary>
        void GoButton_Click(object sender, RoutedEventArgs e)
        {
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                var nextpage = new RS232CommPage();
                // Navigate to the after response page
                this.HomeFrame.NavigationService.Navigate(nextpage);
            }
            else
            {

                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }

        /// <summary>
        /// Ignores a null result, leaving the current response text in place; any other returned
        /// string replaces the response box's text.
        /// </summary>
        void nextpage_return(object sender, ReturnEventArgs<String> e)
        {
            if (e.Result == null)
                return;
            pfresponse.Text = e.Result;
        }

        void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Same gate as the other page buttons: `TestForm` only when `OkToNavigate`, otherwise
        /// `PortConnection`.
        /// </summary>
        void TestFormButton_Click(object sender, RoutedEventArgs e)
        {
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                var nextpage = new TestForm();
                // Navigate to the after response page
                this.HomeFrame.NavigationService.Navigate(nextpage);
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        /// <summary>
        /// Motors and screen are set up before the first navigation, so `DevMode` is already in the
        /// controller data when the revision check or connection page loads.
        /// </summary>
        void HomePage_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeSettings();
            InitializeScreen();

            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                // Navigate to the after response page
                this.HomeFrame.NavigationService.Navigate(new GUIRevisionCheckPage());
                // The explicit return ends the handler after the revision-check navigation.
                return;
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }

        /// <summary>
        /// Toggles by the current `SHUTTER_ON` state; only the opening path marks
        /// `SHUTTER_OPEN_Sent`, and closing leaves that flag as it was.
        /// </summary>
        private void ShutterButton_Click(object sender, RoutedEventArgs e)
        {
            if (LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.SHUTTER_ON)
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_Shutter_OFF();
            else
            {
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_Shutter_ON();
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.SHUTTER_OPEN_Sent = true;
            }

        }

        /// <summary>
        /// Turning the laser driver off also sends shutter off, but turning it on leaves the
        /// shutter untouched.
        /// </summary>
        private void LaserButton_Click(object sender, RoutedEventArgs e)
        {
            if (LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.LDD_ON)
            {
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_LDD_OFF();
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_Shutter_OFF();

            }
            else
            {
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_LDD_ON();
            }
        }

        /// <summary>
        /// Logging is stopped and the data log connection closed before the window goes. The page
        /// must be the direct content of a `Window` for `Parent` to cast.
        /// </summary>
        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            if (LaserGUI817.ControlClasses._Controller.CMD_CTRL.DataLogger.LoggingStarted)
                LaserGUI817.ControlClasses._Controller.CMD_CTRL.DataLogger.StopLogging();
            _DATA_LOG_OBJECT.Close_Connection();
            (this.Parent as Window).Close();
        }

        /// <summary>
        /// Each binding names a controller singleton object as its `Source`, so these controls
        /// track controller state no matter what data context the page has.
        /// </summary>
        private void BindData()
        {
            // set box to connect response
            Binding txtbxresponse_Binding = new Binding();
            // The response box mirrors `Reply_Information` from the command feedback object.
            txtbxresponse_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.cmd_feedback;
            txtbxresponse_Binding.Path = new PropertyPath("Reply_Information");
            pfresponse.SetBinding(TextBox.TextProperty, txtbxresponse_Binding);

            // All buttons interface
            Binding navigationgrid_Binding = new Binding();
            navigationgrid_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // One binding object is applied to four targets, so setting `DisableNavi` to true
            // disables the navigation grid, test form, go and close buttons together.
            navigationgrid_Binding.Converter = new InverseBoolConverter();
            navigationgrid_Binding.Path = new PropertyPath("DisableNavi");
            navigationGrid.SetBinding(Grid.IsEnabledProperty, navigationgrid_Binding);
            TestFormButton.SetBinding(Button.IsEnabledProperty, navigationgrid_Binding);

            // Go and close buttons interface
            GoButton.SetBinding(Button.IsEnabledProperty, navigationgrid_Binding);
            CloseButton.SetBinding(Button.IsEnabledProperty, navigationgrid_Binding);

            // Laser button interface
            Binding laserbutton_Binding = new Binding();
            laserbutton_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // The laser, shutter and reset buttons are enabled only while `PWR_SW_ON` is true.
            laserbutton_Binding.Path = new PropertyPath("PWR_SW_ON");
            LaserButton.SetBinding(Button.IsEnabledProperty, laserbutton_Binding);
            ShutterButton.SetBinding(Button.IsEnabledProperty, laserbutton_Binding);
            ControllerResetButton.SetBinding(Button.IsEnabledProperty, laserbutton_Binding);

            Binding laserColor_Binding = new Binding();
            laserColor_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // `LDD_ON` drives both the laser button's background and, in the next binding, its
            // ON/OFF label, so colour and text always change together.
            laserColor_Binding.Path = new PropertyPath("LDD_ON");
            laserColor_Binding.Converter = new BoolToCustomBG();
            LaserButton.SetBinding(Control.BackgroundProperty, laserColor_Binding);

            Binding laserLabel_Binding = new Binding();
            laserLabel_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            laserLabel_Binding.Path = new PropertyPath("LDD_ON");
            laserLabel_Binding.Converter = new BoolToTextConverter("Laser\n ON", "Laser\n OFF");
            LaserButton.SetBinding(ContentProperty, laserLabel_Binding);

            // Laser Enabled
            Binding laserEnabledPropGrid_Binding = new Binding();
            laserEnabledPropGrid_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // `lddEnabledGrid` is enabled only while `LASER_ENABLED` is true; the turn-key label
            // below follows the same flag through its converter.
            laserEnabledPropGrid_Binding.Path = new PropertyPath("LASER_ENABLED");
            lddEnabledGrid.SetBinding(Grid.IsEnabledProperty, laserEnabledPropGrid_Binding);

            Binding TurnKeyLblProp_Binding = new Binding();
            TurnKeyLblProp_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            TurnKeyLblProp_Binding.Path = new PropertyPath("LASER_ENABLED");
            TurnKeyLblProp_Binding.Converter = new InverseBooleanToVisibility();
            turnKeyLbl.SetBinding(Label.VisibilityProperty, TurnKeyLblProp_Binding);
            Binding interlockWarningProp_Binding = new Binding();
            interlockWarningProp_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // The interlock warning label and `shutterLockGrid` both follow
            // `SHUTTER_INTERLOCK_CONNECTED`.
            interlockWarningProp_Binding.Path = new PropertyPath("SHUTTER_INTERLOCK_CONNECTED");
            interlockWarningProp_Binding.Converter = new InverseBooleanToVisibility();
            interlockWarningLbl.SetBinding(Label.VisibilityProperty, interlockWarningProp_Binding);
            // Shutter_Interlock_Connected
            Binding SIntlockPropGrid_Binding = new Binding();
            SIntlockPropGrid_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            SIntlockPropGrid_Binding.Path = new PropertyPath("SHUTTER_INTERLOCK_CONNECTED");
            shutterLockGrid.SetBinding(Grid.IsEnabledProperty, SIntlockPropGrid_Binding);

            // devmode locked out
            Binding devModePropGrid_Binding = new Binding();
            devModePropGrid_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // `devLockGrid` is enabled only while `UsersMode` is true.
            devModePropGrid_Binding.Path = new PropertyPath("UsersMode");
            devLockGrid.SetBinding(Grid.IsEnabledProperty, devModePropGrid_Binding);

            Binding shutterColor_Binding = new Binding();
            shutterColor_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // `SHUTTER_ON` drives the shutter button's background and label the same way `LDD_ON`
            // drives the laser button.
            shutterColor_Binding.Path = new PropertyPath("SHUTTER_ON");
            shutterColor_Binding.Converter = new BoolToCustomBG();
            ShutterButton.SetBinding(Control.BackgroundProperty, shutterColor_Binding);

            Binding shutterLabel_Binding = new Binding();
            shutterLabel_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            shutterLabel_Binding.Path = new PropertyPath("SHUTTER_ON");
            shutterLabel_Binding.Converter = new BoolToTextConverter("Shutter\n   ON", "Shutter\n   OFF");
            ShutterButton.SetBinding(ContentProperty, shutterLabel_Binding);

            // laser button grid
            Binding lsbuttonGridVisibility_Binding = new Binding();
            lsbuttonGridVisibility_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            lsbuttonGridVisibility_Binding.Converter = new InverseBoolConverter();
            // `DisableComtalk` set to true disables the whole laser/shutter button grid through
            // the inverting converter.
            lsbuttonGridVisibility_Binding.Path = new PropertyPath("DisableComtalk");
            LSButtonGrid.SetBinding(Grid.IsEnabledProperty, lsbuttonGridVisibility_Binding);

            // connect led label
            Binding connectionLabel_Binding = new Binding();
            connectionLabel_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            // Changes to this status text raise `connectionTxtBx_TextChanged`, which drives the
            // connection fallback timer.
            connectionLabel_Binding.Path = new PropertyPath("Connection_String_Status");
            connectionTxtBx.SetBinding(TextBox.TextProperty, connectionLabel_Binding);

            // labels for data logger
            Binding loggingLabel_Binding = new Binding("FlashONLabel");

            loggingLabel_Binding.Source = LaserGUI817.ControlClasses._Controller.CMD_CTRL.DataLogger;
            // WPF's `BooleanToVisibilityConverter` shows the logging label when `FlashONLabel` is
            // true and collapses it when false.
            loggingLabel_Binding.Converter = new BooleanToVisibilityConverter();
            logginLabel.SetBinding(Label.VisibilityProperty, loggingLabel_Binding);

        }

        // **************************************************************************
        // Request Functions to run when a button is pressed
        // to navigate from one page to another
        // **************************************************************************
        void InfoButton_Click(object sender, RoutedEventArgs e)
        {
            // Each navigation button re-applies the developer-mode screen settings before moving
            // on.
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                var nextpage = new InfoPage();
                this.HomeFrame.NavigationService.Navigate(nextpage);
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        void BackButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                // With navigation allowed but no back history, the click does nothing; the
                // connection page fallback applies only when `OkToNavigate` is false.
                if (this.HomeFrame.NavigationService.CanGoBack)
                    this.HomeFrame.NavigationService.GoBack();
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                var nextpage = new SettingsPage();
                this.HomeFrame.NavigationService.Navigate(nextpage);
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        void HomeButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                // A new `HomeScreen` is navigated to each time instead of going back, so each
                // click adds a journal entry.
                HomeScreen homepage = new HomeScreen();
                this.HomeFrame.NavigationService.Navigate(homepage);

            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }

        void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                // Mirrors the back button: no forward history means no action.
                if (this.HomeFrame.NavigationService.CanGoForward)
                    this.HomeFrame.NavigationService.GoForward();
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        void GraphButton_Click(object sender, RoutedEventArgs e)
        {
            InitializeScreen();
            if (_DATA_LOG_OBJECT.OkToNavigate)
            {
                // Opens the data logger view when navigation is allowed.
                var nextpage = new DataLogger();
                this.HomeFrame.NavigationService.Navigate(nextpage);
            }
            else
            {
                // soft navigation
                PortConnection portconpage = new PortConnection();
                this.HomeFrame.NavigationService.Navigate(portconpage);
            }
        }
        // End Request Functions
        private void ControllerResetButton_Click(object sender, RoutedEventArgs e)
        {
            // Sends the controller reset command; the button is only enabled while `PWR_SW_ON` is
            // true through the binding in `BindData`.
            LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.Sys_Reset_LPS();
        }

        /// <summary>
        /// watch connection text state
        /// we need to stop any active connection response form
        /// attempting to connect and keep a normal start up way
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void connectionTxtBx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // `BindData` runs before the constructor creates `connectiontimer`, so a text change
            // arriving that early must be ignored.
            if (connectiontimer == null)
                return;
            // Reads the controller's status rather than the box text. "FAILED" starts the
            // 10-second countdown, and any other status stops it, so a recovery within 10 seconds
            // cancels the redirect.
            if (String.Compare(LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA.Connection_String_Status, "FAILED") == 0)
                connectiontimer.Start();
            else
                connectiontimer.Stop();
        }

    }
}
