/*
 * Holds the PC Control tab's two window and delay values and the low and high window and delay
 * fields, all as strings. Each setter raises PropertyChanged with its property's name, so bound
 * widgets refresh whenever a value is assigned. Fixed limit strings are exposed through read-only
 * properties.
 */
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    /// <summary>
    /// This class Describes PC Control Tab input Data
    /// Implements the PropertyChanged interface in order
    /// for property changes to update the UI widgets automatically 
    /// </summary>
    public class PC_Control_Data : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by NotifyPropertyChanged with the public property's name, e.g. "WINDOW1".
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers nothing is raised. The name passed in must match the property name
        /// exactly, because bindings match on that text.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #region HardCoded Limits

        /// <summary>
        /// The first window and delay both range from 20 to 10000. These limits are exposed to
        /// callers, but the setters below store any text without checking it against them.
        /// </summary>
        private const string win1lowlimit = "20";
        private const string win1highlimit = "10000";
        private const string delay1lowlimit = "20";
        private const string delay1highlimit = "10000";

        /// <summary>
        /// The second window allows up to 30000, while the second delay keeps the 10000 ceiling.
        /// </summary>
        private const string win2lowlimit = "20";
        private const string win2highlimit = "30000";
        private const string delay2lowlimit = "20";
        private const string delay2highlimit = "10000";


        #endregion

        /// <summary>
        /// Read-only and backed by a constant, so it never needs a change notification.
        /// </summary>
        public string Win1LowLimit
        {
            get
            {
                return win1lowlimit;
            }
        }

        public string Win1HighLimit
        {
            get
            {
                return win1highlimit;
            }
        }

        public string Delay1LowLimit
        {
            get
            {
                return delay1lowlimit;
            }
        }

        public string Delay1HighLimit
        {
            get
            {
                return delay1highlimit;
            }
        }

        public string Win2LowLimit
        {
            get
            {
                return win2lowlimit;
            }
        }

        public string Win2HighLimit
        {
            get
            {
                return win2highlimit;
            }
        }

        public string Delay2LowLimit
        {
            get
            {
                return delay2lowlimit;
            }
        }

        public string Delay2HighLimit
        {
            get
            {
                return delay2highlimit;
            }
        }


        #region Properties
        /// <summary>
        /// Starts as an empty string rather than null, so a bound field shows blank.
        /// </summary>
        private string window1 = string.Empty;
        public string WINDOW1
        {
            get
            {
                return window1;
            }
            set
            {
                // Raises the notification on every assignment, even when the value is unchanged.
                window1 = value;
                this.NotifyPropertyChanged("WINDOW1");
            }
        }

        private string delay1 = string.Empty;
        public string DELAY1
        {
            get
            {
                return delay1;
            }
            set
            {
                delay1 = value;
                this.NotifyPropertyChanged("DELAY1");
            }
        }

        private string window2 = string.Empty;
        public string WINDOW2
        {
            get
            {
                return window2;
            }
            set
            {
                window2 = value;
                this.NotifyPropertyChanged("WINDOW2");
            }
        }

        private string delay2 = string.Empty;
        public string DELAY2
        {
            get
            {
                return delay2;
            }
            set
            {
                delay2 = value;
                this.NotifyPropertyChanged("DELAY2");
            }
        }

        /// <summary>
        /// Settable fields that notify on change, unlike the fixed limits above.
        /// </summary>
        private string delayLo = string.Empty;
        public string DELAY_LO
        {
            get
            {
                return delayLo;
            }
            set
            {
                delayLo = value;
                this.NotifyPropertyChanged("DELAY_LO");
            }
        }

        private string delayHi = string.Empty;
        public string DELAY_HI
        {
            get
            {
                return delayHi;
            }
            set
            {
                delayHi = value;
                this.NotifyPropertyChanged("DELAY_HI");
            }
        }

        private string windowLo = string.Empty;
        public string WINDOW_LO
        {
            get
            {
                return windowLo;
            }
            set
            {
                windowLo = value;
                this.NotifyPropertyChanged("WINDOW_LO");
            }
        }

        private string windowHi = string.Empty;
        public string WINDOW_HI
        {
            get
            {
                return windowHi;
            }
            set
            {
                windowHi = value;
                this.NotifyPropertyChanged("WINDOW_HI");
            }
        }
        #endregion
    }
}
