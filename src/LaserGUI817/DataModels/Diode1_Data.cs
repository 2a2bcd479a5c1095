/*
 * Holds one diode's readings and settings as strings, raising PropertyChanged with the property
 * name on every set, even when the value is unchanged. PIVLimitsAtMax has no backing field; it is
 * recomputed on each read from Actual_Current, MaxPIVLimit and PIVLimitsEnabled. The setters of
 * those three also raise its change, so bound views re-read it.
 */
namespace LaserGUI817.DataModels
{
    using System.ComponentModel;

    public class Diode1_Data
        : INotifyPropertyChanged
    {
        #region Fields and Data OP

        #region Fields

        /// <summary>
        /// Starts at "0" rather than empty like the other fields. This is the value PIVLimitsAtMax
        /// parses until a limit is assigned.
        /// </summary>
        private string maxPivLimit = "0";

        /// <summary>
        /// An empty value here fails to parse in PIVLimitsAtMax and counts as 0.
        /// </summary>
        private string actual_current = string.Empty;
        private string current = string.Empty;
        private string high_current = string.Empty;
        private string simmer_current = string.Empty;
        private string measured_volts = string.Empty;
        private string max_measured_current = string.Empty;
        private string max_set_current = string.Empty;
        private string max_voltage = string.Empty;
        private string hrs = string.Empty;
        private string high_current_limit = string.Empty;
        private string low_current_limit = string.Empty;
        private string actual_temperature = string.Empty;
        private string set_temperature = string.Empty;

        #endregion

        #region Data OP

        private bool pivLimitsEnabled;

        public bool PIVLimitsEnabled
        {
            get { return pivLimitsEnabled; }
            set
            {
                pivLimitsEnabled = value;

                this.NotifyPropertyChanged("PIVLimitsEnabled");
                // Raised because PIVLimitsAtMax reads this flag.
                this.NotifyPropertyChanged("PIVLimitsAtMax");
            }
        }

        private bool userLimitEnabled;

        public bool UserLimitEnabled
        {
            get { return userLimitEnabled; }
            set
            {
                userLimitEnabled = value;

                this.NotifyPropertyChanged("UserLimitEnabled");
            }
        }

        /// <summary>
        /// Both strings go through double.TryParse with the current culture, and a failed parse
        /// leaves 0. With limits enabled, Actual_Current "4.2" and MaxPIVLimit "5" give false, and
        /// raising Actual_Current to "5" gives true because the test is &lt;=. With Actual_Current
        /// still empty and MaxPIVLimit at its initial "0", 0 &lt;= 0 makes it true as soon as
        /// limits are enabled.
        /// </summary>
        public bool PIVLimitsAtMax
        {
            get
            {
                double dblCurrentSetpoint, dblPIVLimit;

                double.TryParse(actual_current, out dblCurrentSetpoint);
                double.TryParse(maxPivLimit, out dblPIVLimit);

                return dblPIVLimit <= dblCurrentSetpoint && PIVLimitsEnabled;
            }
        }

        /// <summary>
        /// Starts null, unlike the string fields above that start empty.
        /// </summary>
        private string userCurrentLimit;
        public string UserCurrentLimit
        {
            get { return userCurrentLimit; }
            set
            {
                userCurrentLimit = value;

                this.NotifyPropertyChanged("UserCurrentLimit");
            }
        }

        public string MaxPIVLimit
        {
            get { return maxPivLimit; }
            set
            {
                maxPivLimit = value;

                this.NotifyPropertyChanged("MaxPIVLimit");
                // Raised because PIVLimitsAtMax compares against this value.
                this.NotifyPropertyChanged("PIVLimitsAtMax");
            }
        }

        public string Actual_Current
        {
            get { return this.actual_current; }
            set
            {
                this.actual_current = value;

                this.NotifyPropertyChanged("Actual_Current");
                // Raised because PIVLimitsAtMax reads the actual current.
                this.NotifyPropertyChanged("PIVLimitsAtMax");
            }
        }

        /// <summary>
        /// Unlike Actual_Current, setting this does not raise PIVLimitsAtMax, which never reads it.
        /// </summary>
        public string Current
        {
            get { return this.current; }
            set
            {
                this.current = value;

                this.NotifyPropertyChanged("Current");
            }
        }

        public string High_Current
        {
            get { return this.high_current; }
            set
            {
                this.high_current = value;

                this.NotifyPropertyChanged("High_Current");
            }
        }

        public string Simmer_Current
        {
            get { return this.simmer_current; }
            set
            {
                this.simmer_current = value;

                this.NotifyPropertyChanged("Simmer_Current");
            }
        }

        public string Measure_Volts
        {
            get { return this.measured_volts; }
            set
            {
                this.measured_volts = value;

                this.NotifyPropertyChanged("Measure_Volts");
            }
        }

        public string Max_Measure_Current
        {
            get { return this.max_measured_current; }
            set
            {
                this.max_measured_current = value;

                this.NotifyPropertyChanged("Max_Measure_Current");
            }
        }

        public string Max_Set_Current
        {
            get { return this.max_set_current; }
            set
            {
                this.max_set_current = value;

                this.NotifyPropertyChanged("Max_Set_Current");
            }
        }

        public string Max_Voltage
        {
            get { return this.max_voltage; }
            set
            {
                this.max_voltage = value;

                this.NotifyPropertyChanged("Max_Voltage");
            }
        }

        public string High_Current_Limit
        {
            get { return this.high_current_limit; }
            set
            {
                this.high_current_limit = value;

                this.NotifyPropertyChanged("High_Current_Limit");
            }
        }

        public string Low_Current_Limit
        {
            get { return this.low_current_limit; }
            set
            {
                this.low_current_limit = value;

                this.NotifyPropertyChanged("Low_Current_Limit");
            }
        }

        /// <summary>
        /// Backed by hrs, and the name raised is "Hours". A binding must use that name.
        /// </summary>
        public string Hours
        {
            get { return this.hrs; }
            set
            {
                this.hrs = value;

                this.NotifyPropertyChanged("Hours");
            }
        }

        #endregion

        #endregion

        // Event Operation
        #region Event Operation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached. The name must match the property
        /// exactly, since WPF bindings compare it with their Path.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
