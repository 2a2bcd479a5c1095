/// TestForm.xaml.cs
///
/// A very minimal user control for Command/response testing with System
///
using DataCollector;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;




namespace ComTalk
{
    /// <summary>
    /// Interaction logic for TestForm.xaml
    /// </summary>
    public partial class TestForm : System.Windows.Controls.Page
    {
        /// <summary>
        /// Source of the drop-down entries; each CommandList item is read as a ComStruct to get its
        /// CommandName.
        /// </summary>
        CommandList.Commands serialcommands = new CommandList.Commands();
        /// <summary>
        /// Static, so all TestForm instances share it; each constructor assigns it again from
        /// MainWindow.BackEnd().
        /// </summary>
        static DataLog backCom;

        public TestForm()
        {
            InitializeComponent();
            backCom = MainWindow.BackEnd();
            // Runs after InitializeComponent so that CommandSelect exists when items are added.
            InitializeCommandSelectionList();
        }

        private void InitializeCommandSelectionList()
        {
            int numCommands = serialcommands.CommandList.Count;
            for (int j = 0; j < numCommands; j++)
            {
                // Adds the names in list order as plain strings, which is what the "is string"
                // check in TestButton_Click relies on.
                this.CommandSelect.Items.Add((serialcommands.CommandList[j] as CommandList.ComStruct).CommandName);
            }
        }

        private void CommandSelect_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

        }

        private void WordCount_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void InputBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void TestButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            // A word count that is not a valid integer, or a missing command selection, returns
            // early.
            int wordCount;
            // The command is built only if the word count parses as an int, InputBox has text and
            // a command name is selected; otherwise the method returns without sending anything.
            if ((int.TryParse(WordCount.Text, out wordCount)) &&
                (InputBox.Text != null) &&
                (CommandSelect.SelectedItem is string))
                ResponseBox.Text = CommandList.Commands.CreateCommandString(wordCount,
                    ((CommandSelect.SelectedItem) as string),
                     InputBox.Text);
            else
                return;
            ResponseBox.Text.Substring(2, 2);
            // The built string is sent through the shared back end, and setting ReplyBox.Text
            // triggers ReplyBox_TextChanged, which fills InterpretedResponse.
            ReplyBox.Text = backCom.SendCommand(ResponseBox.Text);
        }

        /// <summary>
        /// Checks run in a fixed order: length of at least 8, first four characters equal to the
        /// expected response, then the echoed command code when the header is "01FF", then the
        /// status code in characters 6-7. For example, if sent "xx1A…" expects "01FF", the reply
        /// "01FF1A00" yields "Valid Transmission".
        /// </summary>
        private string EvaluateResponseString(string response, string sentcommand)
        {
            string expectedcommand;
            string result = "";
            int resultlength = response.Length;
            if (resultlength < 8)
            {
                result = "Invalid response";
                return result;
            }
            expectedcommand = CommandList.Commands.ExpectedResponse(sentcommand);
            if (response.Substring(0, 4) != expectedcommand)
            {
                result = "Invalid response \n"
                + response.Substring(0, 4)
                + " != " + expectedcommand;
                return result;
            }

            if ((response.Substring(0, 4) == "01FF") && (response.Substring(4, 2) != sentcommand.Substring(2, 2)))
            {
                result = "Invalid command value sent in response\n"
                    + response.Substring(4, 2)
                    + " != " + sentcommand.Substring(2, 2);
                return result;
            }
            // A status code not listed here leaves result as the empty string.
            switch (response.Substring(6, 2))
            {
                case "00":
                    result = "Valid Transmission";
                    break;
                case "01":
                    result = "Checksum error";
                    break;
                case "02":
                    result = "# of words over max:15";
                    break;
                case "03":
                    result = "Response Length mismatch";
                    break;
                case "04":
                    result = "Invalid command code";
                    break;
                case "05":
                    result = "Invalide Data value";
                    break;
                case "06":
                    result = "Motor driver busy: command ignored";
                    break;
                case "07":
                    result = "System is ON. Command ignored.";
                    break;
                case "08":
                    result = "System is OFF. Command Ignored";
                    break;


            }
            return result;
        }

        private void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void ResponseBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void InterpretationBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void ReplyBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Drops the first four and last four characters and decodes the rest; for a
            // 12-character reply, Substring(4, 4) passes the middle four hex digits. Replies of 8
            // characters or fewer are left undecoded.
            if (ReplyBox.Text.Length > 8)
                InterpretedResponse.Text = global::Common.CommonFunctions.HexToAscii(ReplyBox.Text.Substring(4, (ReplyBox.Text.Length - 8)), 2);
        }

        private void Grid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void testinput_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {

        }

        private void GoButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            global::Common.StatusWord sw = new global::Common.StatusWord(this.testinput.Text);
            this.testoutput.Text = sw.binarystatus();
            this.functionlabel.Content = "adding bits";
            // Both fields are parsed as hex, so "0F" and "3C" show "F  3C", AND gives "C" and OR
            // gives "3F"; an entry that is not hex makes Convert.ToInt32 throw FormatException.
            this.testoutput.Text =
                Convert.ToInt32(positiontext.Text, 16).ToString("X")
                 + "  " + Convert.ToInt32(flipposition.Text, 16).ToString("X");
            this.resultbox.Text = (Convert.ToInt32(positiontext.Text, 16) & Convert.ToInt32(flipposition.Text, 16)).ToString("X");
            this.resultbox2.Text = (Convert.ToInt32(positiontext.Text, 16) | Convert.ToInt32(flipposition.Text, 16)).ToString("X");
        }



        private void Go2Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Shows six status words in a fixed order, separated by " , ".
            this.testinput.Text = DataLister.GuiOverallStatusWord.statusword();
            this.testinput.Text += " , " + DataLister.GuiPulseStatusWord.statusword();
            this.testinput.Text += " , " + DataLister.GuiMotorStatusWord.statusword();
            this.testinput.Text += " , " + DataLister.GuiOptionStatusWord.statusword();
            this.testinput.Text += " , " + DataLister.PolarityStatusWord.statusword();
            this.testinput.Text += " , " + DataLister.MenuOptionStatusWord.statusword();

        }



        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Moves focus to the page so that clicking the background takes focus off the text
            // boxes.
            this.testpage.Focus();
        }


    }
}
