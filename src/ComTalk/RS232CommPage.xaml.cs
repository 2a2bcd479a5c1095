/*
 * Provides a raw RS232 console. The typed command is sent through the shared RawCommandControl and
 * its checksum is shown, while the controller's RESPONSE property is bound one-way into the
 * Response box. Each change to that text cuts off the first and last four characters and shows the
 * rest decoded as ASCII and as numbers. The decoding grid appears only in developer mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Navigation;
using System.Windows.Shapes;
using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using Common;


namespace ComTalk
{
    /// <summary>
    /// Interaction logic for RS232CommPage.xaml
    /// </summary>
    public partial class RS232CommPage : Page
    {
        static DataCollector.DataLog backCom;

        private RawCommandControl Rs232 = CMD_CTRL.RS232;

        public RS232CommPage()
        {
            this.InitializeComponent();

            InitializeScreen();

            BindData();
        }

        private void InitializeScreen()
        {
            // Show developer mode options

            Visibility hide = Visibility.Hidden;
            Visibility show = Visibility.Visible;

            // Developer mode is read once, when the page is built, so changing it later does not
            // affect a page that is already open.
            responsegrid.Visibility = DataLister.DeveloperMode ? show : hide;
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            Rs232.SendCommand(command.Text);
            // The checksum comes from the command box text at the time of sending.
            CheckSum.Text = CommonFunctions.CommandCheckSum(command.Text);
        }


        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
        }


        private void RS232CommPage_Loaded(object sender, RoutedEventArgs e)
        {
            backCom = MainWindow.BackEnd();
        }

        private void ChangePortButton_Click(object sender, RoutedEventArgs e)
        {
            //Navigate to the portconnection page
            PortConnection pc = new PortConnection();
            this.NavigationService.Navigate(pc);
        }

        private void BindData()
        {
            Binding bind = new Binding();
            bind.Source = Rs232.Response;
            bind.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bind.Mode = BindingMode.OneWay;
            bind.Path = new PropertyPath("RESPONSE");
            // Being one-way, the box only shows RESPONSE updates from the controller; edits made
            // in the box are not written back.
            this.Response.SetBinding(TextBox.TextProperty, bind);
        }

        private void Response_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only responses longer than eight characters have a payload between the four leading
            // and four trailing characters. For example, a 12-character response yields the four
            // characters at positions 4 to 7. That payload is decoded once as ASCII and twice as
            // numbers, with the second argument set to 4 and then to 2.
            if (Response.Text.Length > 8)
            {
                AsciiResponse.Text = CommonFunctions.HexToAscii(Response.Text.Substring(4, Response.Text.Length - 8), 2);
                NumberResponse.Text = CommonFunctions.HexToNum(Response.Text.Substring(4, Response.Text.Length - 8), 4);
                NumberResponse2.Text = CommonFunctions.HexToNum(Response.Text.Substring(4, Response.Text.Length - 8), 2);
                CheckSum.Text = CommonFunctions.CommandCheckSum(command.Text);
            }
        }

    }


}
