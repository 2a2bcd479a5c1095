/*
 * Lets the user choose a serial port and connect to it. Each time the drop-down opens, the list is
 * refilled from the ports currently present. The Go button resets the connection to the chosen
 * port, checks it, and then either moves to GUIRevisionCheckPage or reports that the port is not
 * connected. On load, the page clears the navigation back stack and the port queues, sets the
 * DisableNavi and BLOCK_SENDING flags, and calls MainWindow.RESET().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;

using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses._Controller;
using Microsoft.Win32;
using System.IO.Ports;

namespace ComTalk {
public partial class PortConnection {

    /// <summary>
    /// These controller objects are read from static members of _Controller and Port_Controller, so
    /// this page works on the objects those members expose.
    /// </summary>
    LaserGUI817.ControlClasses._Controller.Sys_Info_Functions sys_info = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_INFO_Funtions;
    LaserGUI817.ControlClasses._Controller.System_Functions sys_controller = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions;
    LaserGUI817.ControlClasses.Port_Controller port_control = LaserGUI817.ControlClasses.Port_Controller.PORT_CTRL;

    private DataCollector.DataLog backCom;

    private void PortListComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
        // The text is copied from the selection because GoButton_Click passes Text, not
        // SelectedItem, to ResetConnection.
        this.PortListComboBox.Text = this.PortListComboBox.SelectedItem as string;
    }

    private void GoButton_Click(object sender, System.Windows.RoutedEventArgs e) {
        System.Windows.Input.Cursor c = base.Cursor;
        base.Cursor = System.Windows.Input.Cursors.Wait;
        System.Random r = new System.Random();
        byte rd = System.Convert.ToByte(r.Next(255));
        byte gr = System.Convert.ToByte(r.Next(255));
        byte bl = System.Convert.ToByte(r.Next(255));

        // With nothing selected, the cursor is restored and the method returns without touching
        // the connection.
        if (this.PortListComboBox.SelectedIndex == -1) {
            base.Cursor = c;
            return;
        }
        // The connection is reset first, so CheckConnection below tests the port just chosen.
        MainWindow.ResetConnection(this.PortListComboBox.Text);
        if (!backCom.CheckConnection()) {
            System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(rd, gr, bl));
            // The message names whatever port backCom reports, for example "COM3 not connected".
            this.indicatorlabel.Content = backCom.Port() + " not connected";
        }
        else if (sys_info.SYS_Info_Data.Old_Driver == false && sys_info.SYS_Info_Data.Old_Driver  != null) { // Only if Old_Driver has a value and is false
            // After a successful check, both Old_Driver outcomes lead to GUIRevisionCheckPage.
            this.NavigationService.Navigate(new GUIRevisionCheckPage());
        } else { // Old_Driver is null or true
            this.NavigationService.Navigate(new GUIRevisionCheckPage());
        }
        base.Cursor = c;
    }

    public PortConnection() {
        InitializeComponent();
        backCom = (DataCollector.DataLog)MainWindow.BackEnd();
    }

    private void PortListComboBox_DropDownOpened(object sender, System.EventArgs e) {
        // The list is re-read on every open so that ports added or removed since the last look
        // appear; clearing first keeps entries from duplicating.
        string[] ports = SerialPort.GetPortNames();
        this.PortListComboBox.Items.Clear();
        foreach (string port in ports) {
            this.PortListComboBox.Items.Add(port);
        }
    }

    private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
      // Emptying the back stack means Back cannot return from here to pages visited earlier.
      while (NavigationService.CanGoBack) {
        NavigationService.RemoveBackEntry();
      }

      // The queues are cleared and sending is blocked before MainWindow.RESET() runs, so nothing
      // queued earlier goes out during the reset.
      port_control.ClearQues();

      sys_controller.SYS_DATA.DisableNavi = true;

      CMD_CTRL.SYS_Functions.BLOCK_SENDING = true;

      MainWindow.RESET();
      
    }
}

}
