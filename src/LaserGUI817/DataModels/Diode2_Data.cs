/*
 * Holds a diode's readings, limits and hours as strings, plus a user current limit and an enabled
 * flag, in a form data bindings can follow. Every setter stores the value and then raises
 * PropertyChanged with the property's own name, so bound controls update.
 */
namespace LaserGUI817.DataModels
{
    using System.ComponentModel;

    public class Diode2_Data : INotifyPropertyChanged
    {
        #region Member Variables

        /// <summary>
        /// The string fields start empty rather than null; userCurrentLimit has no initializer, so
        /// it is null until set.
        /// </summary>
        private string actual_current = string.Empty;
        private string current = string.Empty;

        private string high_current = string.Empty;
        private string measured_volts = string.Empty;
        private string max_measured_current = string.Empty;
        private string max_set_current = string.Empty;
        private string max_voltage = string.Empty;
        private string hrs = string.Empty;
        private string high_current_limit = string.Empty;
        private string low_current_limit = string.Empty;
        private string userCurrentLimit;
        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool userLimitEnabled;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Like every other setter here, this one raises the change event even when the new value
        /// equals the old one.
        /// </summary>
        public bool UserLimitEnabled
        {
            get { return userLimitEnabled; }
            set
            {
                this.userLimitEnabled = value;
                this.NotifyPropertyChanged("UserLimitEnabled");
            }
        }
        public string UserCurrentLimit
        {
            get { return userCurrentLimit; }
            set
            {
                this.userCurrentLimit = value;
                this.NotifyPropertyChanged("UserCurrentLimit");
            }
        }
        public string Actual_Current
        {
            get { return actual_current; }
            set
            {
                this.actual_current = value;
                this.NotifyPropertyChanged("Actual_Current");
            }
        }
        public string Current
        {
            get
            {
                return current;
            }
            set
            {
                this.current = value;
                this.NotifyPropertyChanged("Current");
            }
        }
        public string High_Current
        {
            get
            {
                return high_current;
            }
            set
            {
                this.high_current = value;
                this.NotifyPropertyChanged("High_Current");
            }
        }
        /// <summary>
        /// The event name must match the property name Measure_Volts, not the field name, for
        /// bindings on this property to refresh.
        /// </summary>
        public string Measure_Volts
        {
            get
            {
                return measured_volts;
            }
            set
            {
                this.measured_volts = value;
                this.NotifyPropertyChanged("Measure_Volts");
            }
        }
        public string Max_Measure_Current
        {
            get
            {
                return max_measured_current;
            }
            set
            {
                this.max_measured_current = value;
                this.NotifyPropertyChanged("Max_Measure_Current");
            }
        }
        public string Max_Set_Current
        {
            get
            {
                return max_set_current;
            }
            set
            {
                this.max_set_current = value;
                this.NotifyPropertyChanged("Max_Set_Current");
            }
        }
        public string Max_Voltage
        {
            get
            {
                return max_voltage;
            }
            set
            {
                this.max_voltage = value;
                this.NotifyPropertyChanged("Max_Voltage");
            }
        }
        public string High_Current_Limit
        {
            get
            {
                return high_current_limit;
            }
            set
            {
                this.high_current_limit = value;
                this.NotifyPropertyChanged("High_Current_Limit");
            }
        }
        public string Low_Current_Limit
        {
            get
            {
                return low_current_limit;
            }
            set
            {
                this.low_current_limit = value;
                this.NotifyPropertyChanged("Low_Current_Limit");
            }
        }
        public string Hours
        {
            get
            {
                return hrs;
            }
            set
            {
                this.hrs = value;
                this.NotifyPropertyChanged("Hours");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, so setting properties with no
        /// listeners does nothing beyond storing the value.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
