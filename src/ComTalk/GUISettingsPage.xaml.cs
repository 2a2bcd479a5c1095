namespace ComTalk {
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using global::Common;
    using static LaserGUI817.ControlClasses._Controller;
    using LaserGUI817;
    using System.Windows.Input;

    /// <summary>
    /// GUI Settings page
    /// </summary>
    public partial class GUISettingsPage : System.Windows.Controls.Page
    {
        #region Fields

        // Set Property Bitword from Display control class
        private StatusWord propertystatus;
        private StatusWord polaritystatus;
        private StatusWord menuoptionstatus;

        private bool lasertypeselected = false;

        #endregion Fields

        #region Fields

        private System_Functions sys_control = CMD_CTRL.SYS_Functions;

        private string selectedlist = "";

        private bool startup = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GUISettingsPage"/> class.
        /// </summary>
        public GUISettingsPage()
        {
            // The pulse word is the default list shown before any settings radio button is
            // checked.
            this.propertystatus = DataLister.GuiPulseStatusWord;
            this.PropertyList = new ObservableCollection<StatusBitLister>(this.propertystatus.statuslist());

            this.polaritystatus = DataLister.PolarityStatusWord;
            this.PolarityList = new ObservableCollection<StatusBitLister>(this.polaritystatus.statuslist());

            this.menuoptionstatus = DataLister.MenuOptionStatusWord;
            this.MenuOptionsList = new ObservableCollection<StatusBitLister>(this.menuoptionstatus.statuslist());

            this.Focusable = true;

            this.InitializeComponent();
            this.BindData();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the property list.
        /// </summary>
        /// <value>
        /// The property list.
        /// </value>
        public ObservableCollection<StatusBitLister> PropertyList { get; private set; }

        /// <summary>
        /// Gets or sets the polarity list.
        /// </summary>
        /// <value>
        /// The polarity list.
        /// </value>
        public ObservableCollection<StatusBitLister> PolarityList { get; private set; }

        /// <summary>
        /// Gets or sets the menu options list.
        /// </summary>
        /// <value>
        /// The menu options list.
        /// </value>
        public ObservableCollection<StatusBitLister> MenuOptionsList { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates the data source.
        /// </summary>
        private void UpdateDataSource()
        {
            //Update Collection
            this.GUIPropertySelectDataGrid.ItemsSource = this.PropertyList;
            this.PolaritySelectionDataGrid.ItemsSource = this.PolarityList;
            this.MenuOptionsDataGrid.ItemsSource = this.MenuOptionsList;
            
            //Refrsh Collection
            this.GUIPropertySelectDataGrid.Items.Refresh();
            this.PolaritySelectionDataGrid.Items.Refresh();
            this.MenuOptionsDataGrid.Items.Refresh();

            //Visibility control
            this.LaserSelectGrid.Visibility = DataLister.SuperUserMode == true
                                                  ? Visibility.Visible
                                                  : Visibility.Collapsed;
            this.OverallSettingsRadioButton.Visibility = DataLister.DeveloperMode == true
                                                             ? Visibility.Visible
                                                             : Visibility.Collapsed;
            // The bitwise OR binds tighter than the comparison, so this reads as FactoryMode |
            // (TemporaryKey == true); with bool operands the grid shows when either flag is set.
            this.GuiSettingsGrid.Visibility = DataLister.FactoryMode | DataLister.TemporaryKey == true
                                                  ? Visibility.Visible
                                                  : Visibility.Collapsed;
            this.WavelengthGrid.Visibility = this.lasertypeselected == true
                                                 ? Visibility.Visible
                                                 : Visibility.Collapsed;

            // TemporaryKey is cleared once the grid's visibility has read it, so a later refresh
            // shows the GUI grid only through FactoryMode until the next handler calls KeySet.
            this.KeyReset();
        }

        /// <summary>
        /// Keys the set.
        /// </summary>
        private void KeySet()
        {
            DataLister.TemporaryKey = true;
        }

        /// <summary>
        /// Keys the reset.
        /// </summary>
        private void KeyReset()
        {
            DataLister.TemporaryKey = false;
        }

        /// <summary>
        /// Handles the Click event of the SetGUIsettingsButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SetGUIsettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the word from whatever grid is currently shown; which stored word receives
            // it depends on selectedlist, so nothing is stored until a settings radio button has
            // been checked.
            this.propertystatus = new StatusWord(this.PropertyList.Cast<StatusBitLister>().ToList());

            // An unknown or empty selectedlist matches no case and the edited values are
            // discarded.
            switch (this.selectedlist)
            {
                case "PulseSettings":
                    DataLister.GuiPulseStatusWord = this.propertystatus;
                    break;
                case "MotorSettings":
                    DataLister.GuiMotorStatusWord = this.propertystatus;
                    break;
                case "OverallSettings":
                    DataLister.GuiOverallStatusWord = this.propertystatus;
                    // Only the Overall set copies DeveloperMode into the device data.
                    this.sys_control.SYS_DATA.DevMode = DataLister.DeveloperMode;
                    break;
                case "OptionSettings":
                    DataLister.GuiOptionStatusWord = this.propertystatus;
                    break;
            }
        }

        /// <summary>
        /// Handles the Checked event of the PulseSettingsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void PulseSettingsRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.KeySet();
            this.UpdateDataGrid("PulseSettings", DataLister.GuiPulseStatusWord);
        }

        /// <summary>
        /// Handles the Checked event of the MotorSettingsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MotorSettingsRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.KeySet();
            this.UpdateDataGrid("MotorSettings", DataLister.GuiMotorStatusWord);
        }

        /// <summary>
        /// Handles the Checked event of the OverallSettingsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OverallSettingsRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.KeySet();
            this.UpdateDataGrid("OverallSettings", DataLister.GuiOverallStatusWord);
        }

        /// <summary>
        /// Handles the Checked event of the OptionSettingsRadioButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OptionSettingsRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.KeySet();
            this.UpdateDataGrid("OptionSettings", DataLister.GuiOptionStatusWord);
        }

        /// <summary>
        /// Updates the data grid.
        /// </summary>
        /// <param name="settingsName">Name of the settings.</param>
        /// <param name="status">The status.</param>
        private void UpdateDataGrid(string settingsName, StatusWord status)
        {
            this.selectedlist = settingsName;
            // The stored word itself is held here; PropertyList is a fresh collection built from
            // it, so grid edits reach DataLister only through the Set button.
            this.propertystatus = status;
            this.PropertyList = new ObservableCollection<StatusBitLister>(this.propertystatus.statuslist());

            // Radio buttons can raise Checked while InitializeComponent runs, before the grids and
            // Loaded exist; during startup only the list is rebuilt and Page_Loaded pushes it to
            // the grids.
            if (this.startup == false)
            {
                this.UpdateDataSource();
            }
        }

        /// <summary>
        /// Handles the Loaded event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.startup = false;
            this.UpdateDataSource();
        }

        /// <summary>
        /// Handles the Click event of the PolaritySettingsButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void PolaritySettingsButton_Click(object sender, RoutedEventArgs e)
        {
            this.polaritystatus = new StatusWord(this.PolarityList.Cast<StatusBitLister>().ToList());
            DataLister.PolarityStatusWord = this.polaritystatus;
        }

        #region Wavelength Selection
        private void DCradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("DC");
            this.lasertypeselected = true;
            // Forces the wavelength back to 1064 whenever one of these laser types is picked;
            // after startup this also raises FundamentalRadioButton_Checked, which applies
            // ModifyStatusWords("1064") on top of the new type's words.
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }
        
        private void DSradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("DS");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }
        
        private void DMradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("DM");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }

        private void PSradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("PS");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }
        
        private void RGLradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("RGL");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }

        private void RGHradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("RGH");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }

        private void SNradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("SN");
            this.lasertypeselected = true;
            this.FundamentalRadioButton.IsChecked = true;
            this.KeySet();
            this.UpdateDataSource();
        }
        
        private void TSradioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("TS");
            // TS is the only type that clears lasertypeselected, which hides the wavelength grid;
            // unlike most types it does not reset the wavelength to 1064.
            this.lasertypeselected = false;
            this.KeySet();
            this.UpdateDataSource();
        }

        private void DP10radioButton_Checked(object sender, RoutedEventArgs e)
        {
            // DP10 and DP20 show the wavelength grid but leave the current wavelength selection
            // unchanged.
            DataLister.SetStatusWords("DP10");
            this.lasertypeselected = true;
            this.KeySet();
            this.UpdateDataSource();
        }

        private void DP20radioButton_Checked(object sender, RoutedEventArgs e)
        {
            DataLister.SetStatusWords("DP20");
            this.lasertypeselected = true;
            this.KeySet();
            this.UpdateDataSource();
        }
        #endregion Wavelength Selection

        /// <summary>
        /// Binds the data.
        /// </summary>
        private void BindData()
        {
            //Set Button Availability Based on open communications port
            var portbinding = new Binding
                {
                    Source = CMD_CTRL.SYS_Functions.SYS_DATA,
                    Path = new PropertyPath("PWR_SW_ON"),
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                    Converter = new LaserGUI817.Converters.InverseBoolConverter()
                };
            // Save and the external-board button are enabled only while PWR_SW_ON is false,
            // through the inverse converter.
            this.SaveSettingsButton.SetBinding(UIElement.IsEnabledProperty, portbinding);
            this.extBoards_Btn.SetBinding(UIElement.IsEnabledProperty, portbinding);


            //Button text binding
            var buttontextbinding = new Binding
            {
                Source = this.sys_control.SYS_DATA,
                Path = new PropertyPath("Ext_Boards_Enabled"),
                Mode = BindingMode.OneWay,
                Converter = new LaserGUI817.Converters.BoolToTextConverter("Disable\nExternal\nBoards", "Enable\nExternal\nBoards")
            };
            this.extBoards_Btn.SetBinding(ContentControl.ContentProperty, buttontextbinding);

        }

        /// <summary>
        /// Handles the Click event of the MenuOptionSettingButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuOptionSettingButton_Click(object sender, RoutedEventArgs e)
        {
            this.menuoptionstatus = new StatusWord(this.MenuOptionsList.Cast<StatusBitLister>().ToList());
            DataLister.MenuOptionStatusWord = this.menuoptionstatus;
        }

        /// <summary>
        /// Handles the Click event of the SaveSettingsButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SaveSettingsButton_Click(object sender, RoutedEventArgs e)
        {
            // The overall word is sent only in factory mode; the other GUI words are always sent.
            if (DataLister.FactoryMode)
            {
                this.sys_control.Sys_Set_Gui_Overall(DataLister.GuiOverallStatusWord.statusword());
            }

            this.sys_control.Sys_Set_Gui_Pulse(DataLister.GuiPulseStatusWord.statusword());
            this.sys_control.Sys_Set_Gui_Motor(DataLister.GuiMotorStatusWord.statusword());
            this.sys_control.Sys_Set_Gui_Optional(DataLister.GuiOptionStatusWord.statusword());

            // Menu and polarity are sent from this page's fields, which hold the last value
            // applied with their Set buttons, or the one read when the page was built.
            this.sys_control.Sys_Set_MainMenu(this.menuoptionstatus.statusword());

            this.sys_control.Sys_Set_IO_Polarity(this.polaritystatus.statusword());
        }

        private void SHGradioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped during startup so that a default-checked wavelength button does not rewrite
            // the status words before the page has loaded.
            if (this.startup == false)
            {
                DataLister.ModifyStatusWords("532");
                this.KeySet();
                this.UpdateDataSource();
            }
        }

        private void THGradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.startup == false)
            {
                DataLister.ModifyStatusWords("355");
                this.KeySet();
                this.UpdateDataSource();
            }
        }

        private void FHGradioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.startup == false)
            {
                DataLister.ModifyStatusWords("266");
                this.KeySet();
                this.UpdateDataSource();
            }
        }

        private void FundamentalRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            if (this.startup == false)
            {
                DataLister.ModifyStatusWords("1064");
                this.KeySet();
                this.UpdateDataSource();
            }
        }

        private void extBoards_Btn_Click(object sender, RoutedEventArgs e)
        {
            if (this.sys_control.SYS_DATA.Ext_Boards_Enabled)
            {
                this.sys_control.Sys_Disable_External_Boards();
            }
            else
            {
                this.sys_control.Sys_Enable_External_Boards();
            }

            // Re-reads the board status after the toggle so Ext_Boards_Enabled, and with it the
            // button text, follows the device.
            this.sys_control.Sys_Get_External_Boards_Status();
        }

        private void page_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking empty space moves focus to the page, so an edit in progress in a data grid
            // loses focus and is committed.
            this.page.Focus();
        }

        #endregion Methods
    }
}
