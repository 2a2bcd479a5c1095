  /*
   * Plots logged data as line charts, with one radio button for each data group the chart can
   * show, and each button is visible only when the data logger logs that group. Checking a button
   * clears the chart and adds one LineSeries per log, bound to that stat's LogInformation with Key
   * on the x axis and Value on the y axis. A text box is bound to the logger's RefreshStats, and
   * each change to its text rebuilds the chart for whichever button is checked. That rebuild
   * repeats the Checked handlers' series building, adding line colours in some branches.
   */
  using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LaserGUI817.ControlClasses;
using System.Windows.Controls.DataVisualization.Charting;
using System.Collections.Generic;



namespace ComTalk
{
  /// <summary>
  /// Interaction logic for DataPlotPage.xaml
  /// </summary>
  public partial class DataPlotPage : Page
  {
    /// <summary>
    /// The logger whose Log flags and stats the page reads; the reference is taken once, when the
    /// page is created.
    /// </summary>
    private DataLogControl datalogger = _Controller.CMD_CTRL.DataLogger;
    /// <summary>
    /// Never assigned, so it keeps the enum default, Visibility.Visible, and RefreshScreen uses it
    /// as the shown state against hide.
    /// </summary>
    private Visibility show;
    private Visibility hide = Visibility.Collapsed;
    /// <summary>
    /// Power-monitor stats in the fixed order D1, D2, D3, D4, LS, SHG; the islogged arrays in the
    /// power branches index by this same position, so the two orders must change together.
    /// </summary>
    private List<LaserGUI817.ControlClasses.StatData> pmstatlist;

	  public DataPlotPage()
	  {
      // When an assembly fails to load, looks for an embedded resource named from the prefix plus
      // the assembly's simple name plus ".dll" and loads it from bytes; returning null when no
      // such resource exists lets normal resolution failure proceed.
      AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
      {
        String resourceName = "AssemblyLoadingAndReflection." + new System.Reflection.AssemblyName(args.Name).Name + ".dll";
        using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
        {
          if (stream == null)
            return null;
          Byte[] assemblyData = new Byte[stream.Length];
          stream.Read(assemblyData, 0, assemblyData.Length);
          return System.Reflection.Assembly.Load(assemblyData);
        }
      };
	  // Must run before BindData, because refreshTxtBx exists only once the XAML has been loaded.
	  this.InitializeComponent();
      BindData();
      // Filled after construction's binding step; only the power-reading branches read this list.
      pmstatlist = new List<StatData>();
      pmstatlist.Add(datalogger.PM_D1_Stat);
      pmstatlist.Add(datalogger.PM_D2_Stat);
      pmstatlist.Add(datalogger.PM_D3_Stat);
      pmstatlist.Add(datalogger.PM_D4_Stat);
      pmstatlist.Add(datalogger.PM_LS_Stat);
      pmstatlist.Add(datalogger.PM_SHG_Stat);
	  }

    private void BindData()
    {
      // TwoWay with a PropertyChanged trigger: typing in the box writes RefreshStats at once, and
      // a RefreshStats change the logger reports updates the text, which fires
      // refreshTxtBx_TextChanged and redraws the chart.
      Binding b= new Binding();
      b.Source = datalogger;
      b.Mode = BindingMode.TwoWay;
      b.Path = new PropertyPath("RefreshStats");
      b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
     this.refreshTxtBx.SetBinding(TextBox.TextProperty, b);
    }

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
      // Button visibility is worked out only here, so Log flags that change later show up only
      // when the page loads again.
      RefreshScreen();
    }

    private void RefreshScreen()
    {
      this.DiodeCurrents_radioButton.Visibility = datalogger.LogDiode ? show : hide;
      this.HarmonicTemps_radioButton.Visibility = datalogger.LogTemp ? show : hide;
      this.PRF_radioButton.Visibility = datalogger.LogPulse ? show : hide;
      this.PowerReadings_radioButton.Visibility = datalogger.LogPowers ? show : hide;
      // Follows LogTemp, the same flag as the harmonic button, so the two temperature views always
      // appear or hide together.
      this.DiodeBodyTemps_radioButton.Visibility = datalogger.LogTemp ? show : hide; 
      this.flowRate_RadioBtn.Visibility = datalogger.LogFLowRate ? show : hide;
      
    }

    private void DiodeCurrents_radioButton_Checked(object sender, RoutedEventArgs e)
    {
      // Clearing first makes the next added series index 0, which the cast on Series[0] below
      // depends on.
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "Diode Results";
      // LDD1 curretnt series
      LineSeries oLineSeries = new LineSeries() { Title = "LDD1 Current",
                                                    IndependentValuePath="Key",
                                                    DependentValuePath="Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.D1_Stat.LogInformation;
      // The LDD2 series, at index 1, is added only when the "LDD2 Settings" bit is set; otherwise
      // the chart shows LDD1 alone.
      if (DataLister.GuiOptionStatusWord.GetBit("LDD2 Settings"))
      {
        // LDD2 curretnt series
        oLineSeries = new LineSeries() { Title = "LDD2 Current", IndependentValuePath = "Key", DependentValuePath = "Value" };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.D2_Stat.LogInformation;
      }

    }

    private void HarmonicTemps_radioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "Harmonic Results";
      LineSeries oLineSeries = new LineSeries() { Title = "SHG",
                                                    IndependentValuePath="Key",
                                                    DependentValuePath="Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Temp_SHG_Stat.LogInformation;
      oLineSeries = new LineSeries() { Title = "THG", IndependentValuePath = "Key", DependentValuePath = "Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.Temp_THG_Stat.LogInformation;
      oLineSeries = new LineSeries() { Title = "FHG", IndependentValuePath = "Key", DependentValuePath = "Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[2])).ItemsSource = datalogger.Temp_FHG_Stat.LogInformation;
    }

    private void DiodeBodyTemps_radioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "Diode and Body Results";
      LineSeries oLineSeries = new LineSeries() { Title = "Diode", IndependentValuePath = "Key", DependentValuePath = "Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Temp_Diode_Stat.LogInformation;
      oLineSeries = new LineSeries() { Title = "LC", IndependentValuePath = "Key", DependentValuePath = "Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.Temp_LC_Stat.LogInformation;
      oLineSeries = new LineSeries() { Title = "QSW", IndependentValuePath = "Key", DependentValuePath = "Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[2])).ItemsSource = datalogger.Temp_QSW_Stat.LogInformation;
    }

    private void PRF_radioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "PRF Results";
      LineSeries oLineSeries = new LineSeries() { Title = "PRF",
                                                    IndependentValuePath="Key",
                                                    DependentValuePath="Value" };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Prf_Stat.LogInformation;
    }

    private void flowRate_RadioBtn_Checked(object sender, RoutedEventArgs e)
    {
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "Flow Rate Results";
      LineSeries oLineSeries = new LineSeries()
      {
        Title = "Flow Rate",
        IndependentValuePath = "Key",
        DependentValuePath = "Value"
      };
      this.plottingChart.Series.Add(oLineSeries);
      ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.FlowRate_Stat.LogInformation;
    }

    private void PowerReadings_radioButton_Checked(object sender, RoutedEventArgs e)
    {
      this.plottingChart.Series.Clear();
      this.plottingChart.Title = "Power Monitor Results";
      LineSeries oLineSeries;
      bool[] islogged = new bool[] {datalogger.LogPower_D1, datalogger.LogPower_D2, datalogger.LogPower_D3,
                                    datalogger.LogPower_D4, datalogger.LogPower_LS,datalogger.LogPower_SHG
                                    };
      Int32 j = 0;
      // Adds series for logged monitors in list order, stopping once three are added. Example:
      // with D2, D4, LS and SHG logged, i=1 adds D2 as Series[0], i=3 adds D4 as Series[1], i=4
      // adds LS as Series[2], and j reaching 3 ends the loop before SHG; with none logged the
      // chart stays empty.
      for (Int32 i = 0; (j < 3) && (i < pmstatlist.Count); i++)
      {
        if (islogged[i])
        {
          oLineSeries = new LineSeries() { Title = pmstatlist[i].Header, IndependentValuePath = "Key", DependentValuePath = "Value" };
          this.plottingChart.Series.Add(oLineSeries);
          ((LineSeries)(this.plottingChart.Series[j])).ItemsSource = pmstatlist[i].LogInformation;
          j++;
        }

      }

      
    }

    /// <summary>
    /// Redraws from the current stat logs for the checked button; with no button checked, nothing
    /// changes.
    /// </summary>
    private void refreshTxtBx_TextChanged(object sender, TextChangedEventArgs e)
    {
      // IsChecked is a nullable bool, so comparing with true treats the indeterminate null state
      // as unchecked.
      if (this.DiodeCurrents_radioButton.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "Diode Results";
        // LDD1 curretnt series
        LineSeries oLineSeries = new LineSeries()
        {
          Title = "LDD1 Current",
          Foreground = System.Windows.Media.Brushes.Red,
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.D1_Stat.LogInformation;
        if (DataLister.GuiOptionStatusWord.GetBit("LDD2 Settings"))
        {
          // LDD2 curretnt series
          oLineSeries = new LineSeries()
          {
            Title = "LDD2 Current",
            Foreground = System.Windows.Media.Brushes.Green,
            IndependentValuePath = "Key",
            DependentValuePath = "Value"
          };
          this.plottingChart.Series.Add(oLineSeries);
          ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.D2_Stat.LogInformation;
        }

      }
      else if (this.HarmonicTemps_radioButton.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "Harmonic Results";
        LineSeries oLineSeries = new LineSeries()
        {
          Title = "SHG",
          Foreground = System.Windows.Media.Brushes.Red,
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Temp_SHG_Stat.LogInformation;
        oLineSeries = new LineSeries()
        {
          Title = "THG",
          Foreground = System.Windows.Media.Brushes.Green,
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };

        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.Temp_THG_Stat.LogInformation;
        oLineSeries = new LineSeries()
        {
          Title = "FHG",
          Foreground = System.Windows.Media.Brushes.Yellow,
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[2])).ItemsSource = datalogger.Temp_FHG_Stat.LogInformation;
      }
      else if (this.DiodeBodyTemps_radioButton.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "Diode and Body Results";
        LineSeries oLineSeries = new LineSeries() { Title = "Diode", IndependentValuePath = "Key", DependentValuePath = "Value" };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Temp_Diode_Stat.LogInformation;
        oLineSeries = new LineSeries() { Title = "LC", IndependentValuePath = "Key", DependentValuePath = "Value" };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[1])).ItemsSource = datalogger.Temp_LC_Stat.LogInformation;
        oLineSeries = new LineSeries() { Title = "QSW", IndependentValuePath = "Key", DependentValuePath = "Value" };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[2])).ItemsSource = datalogger.Temp_QSW_Stat.LogInformation;
      }
      else if (this.PRF_radioButton.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "PRF Results";
        LineSeries oLineSeries = new LineSeries()
        {
          Title = "PRF",
          Foreground = System.Windows.Media.Brushes.Red,
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.Prf_Stat.LogInformation;
      }
      else if (this.flowRate_RadioBtn.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "Flow Rate Results";
        LineSeries oLineSeries = new LineSeries()
        {
          Title = "Flow Rate",
          IndependentValuePath = "Key",
          DependentValuePath = "Value"
        };
        this.plottingChart.Series.Add(oLineSeries);
        ((LineSeries)(this.plottingChart.Series[0])).ItemsSource = datalogger.FlowRate_Stat.LogInformation;
      }
      else if (this.PowerReadings_radioButton.IsChecked == true)
      {
        this.plottingChart.Series.Clear();
        this.plottingChart.Title = "Power Monitor Results";
        LineSeries oLineSeries;
        bool[] islogged = new bool[] {datalogger.LogPower_D1, datalogger.LogPower_D2, datalogger.LogPower_D3,
                                      datalogger.LogPower_D4, datalogger.LogPower_LS,datalogger.LogPower_SHG
                                      };
        Int32 j = 0;
        // Same rule as the power handler: the first three logged monitors, taken in pmstatlist
        // order.
        for (Int32 i = 0; (j < 3) && (i < pmstatlist.Count); i++)
        {
          if (islogged[i])
          {
            oLineSeries = new LineSeries() { Title = pmstatlist[i].Header, IndependentValuePath = "Key", DependentValuePath = "Value" };
            this.plottingChart.Series.Add(oLineSeries);
            ((LineSeries)(this.plottingChart.Series[j])).ItemsSource = pmstatlist[i].LogInformation;
            j++;
          }

        }


      }
    }
	}
}
