/*
 * Shows the settings menu, deciding which button groups are visible from status words and
 * user-mode flags held in DataLister, and opens a sub-page when a button is clicked.
 * InitializeScreen runs at construction and again after each password match, so the page always
 * reflects the current flags. Clicking the advanced-settings icon reveals a password box, and a
 * matching entry calls ChangeUserSettings, which rewrites the four DataLister mode flags and
 * redraws. The motors button opens either the motor page or the wavelength tuning page, chosen by
 * the tuning flag set while redrawing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using LaserGUI817;
using Caliburn.Micro;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for SettingsPage.xaml
    /// </summary>
    public partial class SettingsPage : Page
    {
        /// <summary>
        /// Copied from DataLister by InitializeScreen on every redraw, so a change made through
        /// DataLister.SetStatusWords shows up once ChangeUserSettings redraws.
        /// </summary>
        private StatusWord PulseSettings;
        private StatusWord MotorSettings;
        private StatusWord OptionSettings;
        /// <summary>
        /// Never assigned, so it holds the enum default, Visibility.Visible; each conditional in
        /// InitializeScreen picks between this and Collapsed.
        /// </summary>
        private Visibility show;
        private Visibility hide = Visibility.Collapsed;
        /// <summary>
        /// Set by InitializeScreen when both the motor and wavelength-tuning bits are on;
        /// MotorsButton_Click reads it to choose the target page.
        /// </summary>
        private bool tuning;

        public SettingsPage()
        {
            InitializeComponent();
            InitializeScreen();
        }

        private void InitializeScreen()
        {
            PulseSettings = DataLister.GuiPulseStatusWord;
            MotorSettings = DataLister.GuiMotorStatusWord;
            OptionSettings = DataLister.GuiOptionStatusWord;
            // Each group is shown only while its bit or mode flag is true; for example,
            // AdvancedUserMode false collapses both the alarm and calibration groups.
            PulseGrid.Visibility = PulseSettings.GetBit("Pulse Settings") ? show : hide;
            MotorGrid.Visibility = MotorSettings.GetBit("Motor Settings") ? show : hide;
            HarmonicGrid.Visibility = MotorSettings.GetBit("Harmonic Settings") ? show : hide;
            AlarmGrid.Visibility = DataLister.AdvancedUserMode ? show : hide;
            CalibrationGrid.Visibility = DataLister.AdvancedUserMode ? show : hide;
            GUIGrid.Visibility = DataLister.SuperUserMode ? show : hide;
            PowerCalGrid.Visibility = OptionSettings.GetBit("Power Monitor") ? show : hide;
            // Collapsed on every redraw, so a password match both applies the new mode and closes
            // the password entry.
            PassWordGrid.Visibility = hide;
            if (MotorSettings.GetBit("Motor Settings") && MotorSettings.GetBit("Wavelength Tuning"))
            {
                MotorsButtonText.Text = "Wavelength Tuning";
                tuning = true;
            }
        }


        private void DiodesButton_Click(object sender, RoutedEventArgs e)
        {
            DiodeSettingsPage page = new DiodeSettingsPage();
            this.NavigationService.Navigate(page);
        }

        private void PulsesButton_Click(object sender, RoutedEventArgs e)
        {
            PulseSettingsPage page = new PulseSettingsPage();
            this.NavigationService.Navigate(page);
        }

        private void HarmonicsButton_Click(object sender, RoutedEventArgs e)
        {
            HarmonicSettingsPage page = new HarmonicSettingsPage();
            this.NavigationService.Navigate(page);
        }

        private void MotorsButton_Click(object sender, RoutedEventArgs e)
        {
            // The choice follows the status words read at the last InitializeScreen call, not
            // their current value.
            if (!tuning)
            {
                MotorSettingsPage page = new MotorSettingsPage();
                this.NavigationService.Navigate(page);
            }
            else
            {
                WavelengthTuning tuningPage = new WavelengthTuning();
                this.NavigationService.Navigate(tuningPage);
            }
        }

        private void AlarmsButton_Click(object sender, RoutedEventArgs e)
        {
            AlarmSettingsPage page = new AlarmSettingsPage();
            this.NavigationService.Navigate(page);
        }

        private void CalibrationButton_Click(object sender, RoutedEventArgs e)
        {
            CalibrationSettingsPage page = new CalibrationSettingsPage();
            this.NavigationService.Navigate(page);
        }

        private void CommunicationsButton_Click(object sender, RoutedEventArgs e)
        {
            RS232CommPage page = new RS232CommPage();
            this.NavigationService.Navigate(page);
        }

        private void GUISettingsButton_Click(object sender, RoutedEventArgs e)
        {
            GUISettingsPage page = new GUISettingsPage();
            this.NavigationService.Navigate(page);
        }

        /// <summary>
        /// Reveals the password grid empty and focused, so typing goes straight into
        /// passwordBox_PasswordChanged.
        /// </summary>
        private void AdvancedSettingsButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            PassWordGrid.Visibility = show;
            passwordBox.Clear();
            passwordBox.Focus();
        }

        private void AdvancedSettingsButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // Grows the icon to 65 x 65 on hover; MouseLeave shrinks it to 56 x 56, so after the
            // first hover its resting size is 56.
            AdvancedSettingsButton.Height = 64 + 1;
            AdvancedSettingsButton.Width = 64 + 1;
        }

        private void AdvancedSettingsButton_MouseLeave(object sender, MouseEventArgs e)
        {
            AdvancedSettingsButton.Height = 64 - 8;
            AdvancedSettingsButton.Width = 64 - 8;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void PowerCalibration_Click(object sender, RoutedEventArgs e)
        {
            // Resolved through the Caliburn.Micro IoC container instead of being constructed here,
            // so the instance comes from that container's registration.
            HarmonicFeedbackPage page = IoC.Get<HarmonicFeedbackPage>();
            this.NavigationService.Navigate(page);
        }

        private void passwordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Runs on every keystroke and compares the whole current text, so a level is applied
            // the moment the text equals one of the six strings; any other text does nothing.
            switch (passwordBox.Password)
            {
                case "<SUPER_USER_PASSWORD>":
                    ChangeUserSettings(0);
                    break;

                case "<ADVANCED_USER_PASSWORD>":
                    ChangeUserSettings(1);
                    break;

                case "<DEVELOPER_PASSWORD>":
                    ChangeUserSettings(2);
                    break;
                case "<USER_PASSWORD>":
                    ChangeUserSettings(3);
                    break;
                case "<FACTORY_PASSWORD>":
                    ChangeUserSettings(4);
                    break;
                case "<DEVELOPER_ALT_PASSWORD>":
                    ChangeUserSettings(5);
                    break;
            }
        }

        /// <summary>
        /// Level 0 sets super and advanced, 1 advanced only, 3 clears all four, 4 adds factory to
        /// super and advanced, and 2 and 5 set all four, with only 2 also calling
        /// SetStatusWords("Developer") first. Any other number changes no flag but still hides the
        /// grid and redraws.
        /// </summary>
        private void ChangeUserSettings(int userlevel)
        {
            PassWordGrid.Visibility = hide;

            if (userlevel == 0)
            {
                DataLister.DeveloperMode = false;
                DataLister.FactoryMode = false;
                DataLister.SuperUserMode = true;
                DataLister.AdvancedUserMode = true;
            }

            if (userlevel == 1)
            {
                DataLister.DeveloperMode = false;
                DataLister.FactoryMode = false;
                DataLister.SuperUserMode = false;
                DataLister.AdvancedUserMode = true;
            }

            if (userlevel == 4)
            {
                DataLister.DeveloperMode = false;
                DataLister.FactoryMode = true;
                DataLister.SuperUserMode = true;
                DataLister.AdvancedUserMode = true;
            }
            if (userlevel == 2)
            {
                DataLister.SetStatusWords("Developer");
                DataLister.DeveloperMode = true;
                DataLister.FactoryMode = true;
                DataLister.SuperUserMode = true;
                DataLister.AdvancedUserMode = true;
            }
            if (userlevel == 5)
            {
                DataLister.DeveloperMode = true;
                DataLister.FactoryMode = true;
                DataLister.SuperUserMode = true;
                DataLister.AdvancedUserMode = true;
            }

            if (userlevel == 3)
            {
                DataLister.DeveloperMode = false;
                DataLister.FactoryMode = false;
                DataLister.SuperUserMode = false;
                DataLister.AdvancedUserMode = false;
            }

            // Redraws last so the visibility checks see the flags just written; for example, level
            // 1 shows the alarm and calibration groups but keeps the GUI group collapsed.
            InitializeScreen();
        }
    }
}
