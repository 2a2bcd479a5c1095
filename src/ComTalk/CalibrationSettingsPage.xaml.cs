/*
 * Shows a hub page of calibration and settings buttons and opens the page behind each one. When
 * the page loads, each button is shown or collapsed according to named bits in DataLister's status
 * words and its factory and super-user flags. Every click handler follows the same pattern: it
 * shows the wait cursor, then checks backCom.OkToNavigate. If the check passes, the matching page
 * is loaded into the embedded CalibrationFrame; if not, the whole page is replaced by
 * PortConnection. The saved cursor is restored afterwards.
 */
using System.Windows;
using Caliburn.Micro;

namespace ComTalk {

public partial class CalibrationSettingsPage {

    /// <summary>
    /// Shared back end obtained in the constructor; every click handler reads its OkToNavigate flag
    /// before opening anything.
    /// </summary>
    private DataCollector.DataLog backCom;

    private System.Windows.Visibility show = System.Windows.Visibility.Visible;

    /// <summary>
    /// Collapsed rather than Hidden, so a button that is turned off takes no layout space and the
    /// remaining buttons close up.
    /// </summary>
    private System.Windows.Visibility hide = System.Windows.Visibility.Collapsed;

    /// <summary>
    /// Each button's visibility depends on one condition, and the whole set is re-evaluated on
    /// every Loaded, so flag changes show up when the page is shown again.
    /// </summary>
    private void InitializePage() {
        PIVCalibrationButton.Visibility = DataLister.GuiOptionStatusWord.GetBit("Twin Pulse") ? show : hide;
        // Needs both the "Power Monitor" bit and FactoryMode: with the bit set but FactoryMode
        // false, this button collapses while PowerMonitorCalibration below stays visible.
        PowerFeedbackButton.Visibility = DataLister.GuiOptionStatusWord.GetBit("Power Monitor") && DataLister.FactoryMode ? show : hide;
        PowerMonitorCalibration.Visibility = DataLister.GuiOptionStatusWord.GetBit("Power Monitor") ? show : hide;
        // This bit is read from MenuOptionStatusWord, unlike the other option buttons, which use
        // GuiOptionStatusWord.
        PowerAttenuatorCalibrationButton.Visibility = DataLister.MenuOptionStatusWord.GetBit("Power Attenuator Enable") ? show : hide;
        MenuSettingsButton.Visibility = DataLister.SuperUserMode ? show : hide;
        UserLimitsButton.Visibility = DataLister.FactoryMode ? show : hide;
        TimerSettingsButton.Visibility = DataLister.FactoryMode ? show : hide;
        TemperatureCalibrationButton.Visibility = DataLister.GuiMotorStatusWord.GetBit("Harmonic Settings") ? show : hide;
        FPSCalibrationButton.Visibility = DataLister.GuiOptionStatusWord.GetBit("FPS Enable") ? show : hide;
        MotorCalibrationButton.Visibility = DataLister.GuiMotorStatusWord.GetBit("Motor Settings") ? show : hide;

    }

  public CalibrationSettingsPage() {
    InitializeComponent();
    // MainWindow.BackEnd() must return a DataCollector.DataLog, otherwise this explicit cast
    // throws and the page cannot be constructed.
    backCom = (DataCollector.DataLog)MainWindow.BackEnd();
  }

  private void DiodeCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    // The current cursor is kept so it can be restored on both branches below.
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    // When OkToNavigate is false, no calibration page is built and the user is sent to port
    // selection instead.
    if (backCom.OkToNavigate) {
        DiodeCalibrationPage dcp = new DiodeCalibrationPage();
        // Navigating the inner CalibrationFrame keeps this page and its buttons on screen, with
        // the chosen page shown inside the frame.
        this.CalibrationFrame.NavigationService.Navigate(dcp);
    }
    else {
        PortConnection p = new PortConnection();
        // base.NavigationService belongs to the host that holds this page, so this whole hub is
        // replaced by PortConnection rather than just the frame's content.
        base.NavigationService.Navigate(p);
    }

    // WPF navigation completes asynchronously, so the wait cursor covers only building the target
    // page and starting Navigate, not loading it.
    base.Cursor = c;
  }

  private void PowerMonitorCalibration_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;
    
    if (backCom.OkToNavigate) {
        PowerMonitorCalibrationPage pmcp = new PowerMonitorCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(pmcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
    
  }

  private void TemperatureCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        TemperatureCalibrationPage tcp = new TemperatureCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(tcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }
    
    base.Cursor = c;
  }

  private void PulseEnergyCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        // Unlike the other handlers, this page is resolved through Caliburn.Micro's IoC container,
        // so the instance shown is whatever the container's registration yields rather than a
        // freshly constructed page.
        PECalibrationPage pcp = IoC.Get<PECalibrationPage>();
        this.CalibrationFrame.NavigationService.Navigate(pcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void PowerAttenuatorCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        PowerAttenuatorCalibrationPage pac = new PowerAttenuatorCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(pac);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void FPSCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        FPSCalibrationPage fcp = new FPSCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(fcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void PIVCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        PIVCalibrationPage pcp = new PIVCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(pcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void MotorCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        MotorCalibrationPage mcp = new MotorCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(mcp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void MenuSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        MenuSettingsPage msp = new MenuSettingsPage();
        this.CalibrationFrame.NavigationService.Navigate(msp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  /// <summary>
  /// Only reachable while the button is visible, which InitializePage allows only with the "Power
  /// Monitor" bit and FactoryMode.
  /// </summary>
  private void PowerFeedbackButton_Click(object sender, RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        PowerFeedbackCalibrationPage msp = new PowerFeedbackCalibrationPage();
        this.CalibrationFrame.NavigationService.Navigate(msp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void UserLimitsButton_Click(object sender, System.Windows.RoutedEventArgs e) {
    System.Windows.Input.Cursor c = base.Cursor;
    base.Cursor = System.Windows.Input.Cursors.Wait;

    if (backCom.OkToNavigate) {
        ParameterLimitsPage plp = new ParameterLimitsPage();
        this.CalibrationFrame.NavigationService.Navigate(plp);
    }
    else {
        PortConnection p = new PortConnection();
        base.NavigationService.Navigate(p);
    }

    base.Cursor = c;
  }

  private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
      // Loaded can fire again each time the page is shown, for example after navigating back,
      // which refreshes the button visibilities.
      InitializePage();
  }

  /// <summary>
  /// Same gate as the other handlers; the button itself is only visible in FactoryMode.
  /// </summary>
  private void TimerSettingsButton_Click(object sender, System.Windows.RoutedEventArgs e) {
      System.Windows.Input.Cursor c = base.Cursor;
      base.Cursor = System.Windows.Input.Cursors.Wait;

      if (backCom.OkToNavigate) {
          TimerCalibrationPage tcp = new TimerCalibrationPage();
          this.CalibrationFrame.NavigationService.Navigate(tcp);
      }
      else {
          PortConnection p = new PortConnection();
          base.NavigationService.Navigate(p);
      }

      base.Cursor = c;
  }
}

}
