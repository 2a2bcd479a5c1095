/*
 * Groups a phase-match motor object with low and high index limits held as text, raising
 * PropertyChanged when either limit is set.
 */
namespace LaserGUI817.DataModels
{
    using System.ComponentModel;

    public class PhaseData
        : INotifyPropertyChanged
    {
        #region Field and Data OP

        #region Field

        /// <summary>
        /// Created in the constructor and exposed without a setter. The same MotorData instance
        /// therefore stays for this object's lifetime, and no change is raised for it.
        /// </summary>
        private MotorData phase_match_motor;

        public PhaseData()
        {
            this.phase_match_motor = new MotorData();
        }

        public MotorData Phase_Match_Motor
        {
            get { return this.phase_match_motor; }
        }

        #endregion

        #region Data OP

        private string _phase_match_index_low_limit = string.Empty;
        /// <summary>
        /// Stored as given, with no parsing, and raises "Low_Limit" on every set.
        /// </summary>
        public string Low_Limit
        {
            get
            {
                return this._phase_match_index_low_limit;
            }
            set
            {
                this._phase_match_index_low_limit = value;

                this.NotifyPropertyChanged("Low_Limit");
            }
        }

        private string _phase_match_index_high_limit = string.Empty;
        /// <summary>
        /// Stored as given, like Low_Limit, and raises "High_Limit" on every set.
        /// </summary>
        public string High_Limit
        {
            get
            {
                return this._phase_match_index_high_limit;
            }
            set
            {
                this._phase_match_index_high_limit = value;

                this.NotifyPropertyChanged("High_Limit");
            }
        }

        #endregion

        #endregion

        // Event Operation
        #region Event Operation

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
