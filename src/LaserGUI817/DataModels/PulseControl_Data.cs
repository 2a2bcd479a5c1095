/*
 * Holds pulse settings and two eight-bit status words as bindable properties, raising
 * PropertyChanged through NotifyPropertyChanged from NotifyPropertyChangedBase. The status words
 * live in bool arrays. Assigning a whole array through STAT_28H or STAT_38H raises notices for the
 * named bit properties and then clears their lock flags, while setting a single bit property
 * writes into the current array without notice. String values such as PULSE_WIDTH, the timers and
 * the user min and max pairs are stored as given, without parsing or range checks. Four limit
 * properties return fixed strings and ignore assignment.
 */
using ComTalk.Common;

namespace LaserGUI817.DataModels
{
    public class PulseControl_Data : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Each status array has a parallel lock array, and each bit property and its _Lock twin
        /// use the same index.
        /// </summary>
        private bool[] status_28h;
        private bool[] status_28h_lock;
        private bool[] status_38h;
        private bool[] status_38h_lock;
        private string _pulseWidth = string.Empty;
        private string _pw_delay_time = string.Empty;
        private string _internal_freq = string.Empty;
        /// <summary>
        /// These are constants, so FREQ_LOW_LIMIT, FREQ_HIGH_LIMIT, QSW_MIN and QSW_MAX always
        /// return these strings.
        /// </summary>
        private const string _freq_low_limit = "0";
        private const string _freq_high_limit = "300000";
        private string _duty_ctrl_time = string.Empty;
        private string _ext_sync_thresh = string.Empty;
        private string _qsw_offtime = string.Empty;
        private const string _qsw_min = "20";
        private const string _qsw_max = "3000";
        private string _ramp_time = string.Empty;
        private string _gate_delay_to_compensate_qsw_offtime = string.Empty;
        private string _timerA = string.Empty;
        private string _timerB = string.Empty;
        private string _timerC = string.Empty;
        private string _timerD = string.Empty;        
        //Adding User Set Min max values.
        string prfUserLimitLow = string.Empty;
        string prfUserLimitHigh = string.Empty;
        bool prfUserlimitEnabled = false;

        /// <summary>
        /// Each user-limit setter notifies only under its own property name. Nothing in this class
        /// compares these values with INTERNAL_FREQ, the fixed limits or each other.
        /// </summary>
        public string PRFUserLimitMin { get { return prfUserLimitLow; } set { prfUserLimitLow = value; NotifyPropertyChanged("PRFUserLimitMin"); } }
        public string PRFUserLimitMax { get { return prfUserLimitHigh; } set { prfUserLimitHigh = value; NotifyPropertyChanged("PRFUserLimitMax"); } }
        public bool PRFUserLimitEnabled { get { return prfUserlimitEnabled; } set { prfUserlimitEnabled = value; NotifyPropertyChanged("PRFUserLimitEnabled"); } }


        string dtyctrlUserMin = string.Empty;
        string dtyctrlUserMax = string.Empty;
        bool dtyUserLimitEnabled = false;

        public string DutyUserMin { get { return dtyctrlUserMin; } set { dtyctrlUserMin = value; NotifyPropertyChanged("DutyUserMin"); } }
        public string DutyUserMax { get { return dtyctrlUserMax; } set { dtyctrlUserMax = value; NotifyPropertyChanged("DutyUserMax"); } }
        public bool DutyUserLimitEnabled { get { return dtyUserLimitEnabled; } set { dtyUserLimitEnabled = value; NotifyPropertyChanged("DutyUserLimitEnabled"); } }

        string ramptimeUserMin = string.Empty;
        string ramptimeUserMax = string.Empty;
        bool ramptimeUserLimitEnabled = false;

        public string RampTimeUserMin { get { return ramptimeUserMin; } set { ramptimeUserMin = value; NotifyPropertyChanged("RampTimeUserMin"); } }
        public string RampTimeUserMax { get { return ramptimeUserMax; } set { ramptimeUserMax = value; NotifyPropertyChanged("RampTimeUserMax"); } }
        public bool RampTimeUserLimitEnabled { get { return ramptimeUserLimitEnabled; } set { ramptimeUserLimitEnabled = value; NotifyPropertyChanged("RampTimeUserLimitEnabled"); } }


        /// <summary>
        /// All four arrays start with eight false entries, so the bit getters can read indices up
        /// to 7 before any status arrives.
        /// </summary>
        public PulseControl_Data()
        {
            status_28h = new bool[8];
            status_28h_lock = new bool[8];
            status_38h = new bool[8];
            status_38h_lock = new bool[8];
        }
        /// <summary>
        /// The getter returns the array itself, so a caller that changes an element alters this
        /// object's state without any notice.
        /// </summary>
        public bool[] STAT_28H
        {
            get { return status_28h; }
            // The new array is stored by reference, not copied, and must have at least eight
            // elements or the bit getters throw IndexOutOfRangeException. No notice is raised for
            // STAT_28H itself, and indices 1 and 2 have no named property.
            set { status_28h = value;              
                NotifyPropertyChanged("STAT28_DIODE_MODE");
                NotifyPropertyChanged("STAT28_FPS");
                NotifyPropertyChanged("STAT28_QSW_KEY");
                NotifyPropertyChanged("STAT28_PIV");
                NotifyPropertyChanged("STAT28_EXT_FREQ");
                NotifyPropertyChanged("STAT28_EXT_GATE");

                // The locks are cleared after the bit notices, and each reset raises its own
                // notice. For example, if STAT28_FPS_Lock is true, assigning any new array makes
                // it false again.
                STAT28_D_Mode_Lock = false;
                STAT28_FPS_Lock = false;
                STAT28_QSW_Lock = false;
                STAT28_PIV_Lock = false;
                STAT28_EXT_FREQ_Lock = false;
                STAT28_EXT_GATE_Lock = false; 
                  }
        }
        /// <summary>
        /// The setter writes into status_28h without raising PropertyChanged, so a binding shows
        /// the change only after the next STAT_28H assignment.
        /// </summary>
        public bool STAT28_DIODE_MODE
        {
            get { return status_28h[0]; }
            set { status_28h[0] = value; }
        }
        /// <summary>
        /// Lock flags, unlike the bits, notify on every set.
        /// </summary>
        public bool STAT28_D_Mode_Lock
        {
            get { return status_28h_lock[0]; }
            set
            {
                status_28h_lock[0] = value;
                NotifyPropertyChanged("STAT28_D_Mode_Lock");
            }
        }

        /// <summary>
        /// The getter reads whichever array is current at the time of the call, so it reflects a
        /// replacement array straight away.
        /// </summary>
        public bool STAT28_FPS
        {
            get { return status_28h[3]; }
            set { status_28h[3] = value; }
        }
        public bool STAT28_FPS_Lock
        {
            get { return status_28h_lock[3]; }
            set
            {
                status_28h_lock[3] = value;
                NotifyPropertyChanged("STAT28_FPS_Lock");
            }
        }

        public bool STAT28_QSW_KEY
        {
            get { return status_28h[4]; }
            set { status_28h[4] = value; }
        }
        public bool STAT28_QSW_Lock
        {
            get { return status_28h_lock[4]; }
            set
            {
                status_28h_lock[4] = value;
                NotifyPropertyChanged("STAT28_QSW_Lock");
            }
        }
        public bool STAT28_PIV
        {
            get { return status_28h[5]; }
            set { status_28h[5] = value; }
        }
        public bool STAT28_PIV_Lock
        {
            get { return status_28h_lock[5]; }
            set
            {
                status_28h_lock[5] = value;
                NotifyPropertyChanged("STAT28_PIV_Lock");
            }
        }
        public bool STAT28_EXT_FREQ
        {
            get { return status_28h[6]; }
            set { status_28h[6] = value; }
        }
        public bool STAT28_EXT_FREQ_Lock
        {
            get { return status_28h_lock[6]; }
            set
            {
                status_28h_lock[6] = value;
                NotifyPropertyChanged("STAT28_EXT_FREQ_Lock");
            }
        }
        public bool STAT28_EXT_GATE
        {
            get { return status_28h[7]; }
            set { status_28h[7] = value; }
        }
        public bool STAT28_EXT_GATE_Lock
        {
            get { return status_28h_lock[7]; }
            set
            {
                status_28h_lock[7] = value;
                NotifyPropertyChanged("STAT28_EXT_GATE_Lock");
            }
        }

        /// <summary>
        /// Follows the same pattern as STAT_28H but names only indices 4 to 7, clears those four
        /// locks and likewise needs an array of at least eight elements.
        /// </summary>
        public bool[] STAT_38H
        {
            get { return status_38h; }
            set
            {
                status_38h = value;
                NotifyPropertyChanged("STAT38_DTY_CTRL");
                NotifyPropertyChanged("STAT38_FPK");
                NotifyPropertyChanged("STAT38_PULSE_TRACK");
                NotifyPropertyChanged("STAT38_THERMAL_GATE");
                STAT38_DTY_CTRL_Lock = false;
                STAT38_FPK_Lock = false;
                STAT38_PULSE_TRACK_Lock = false;
                STAT38_THERMAL_GATE_Lock = false;
            }
        }
        /// <summary>
        /// This setter is silent like the STAT28 bits and writes index 4 of status_38h.
        /// </summary>
        public bool STAT38_DTY_CTRL
        {
            get { return status_38h[4]; }
            set { status_38h[4] = value; }
        }
        public bool STAT38_DTY_CTRL_Lock
        {
            get { return status_38h_lock[4]; }
            set
            {
                status_38h_lock[4] = value;
                NotifyPropertyChanged("STAT38_DTY_CTRL_Lock");
            }
        }
        public bool STAT38_FPK
        {
            get { return status_38h[5]; }
            set { status_38h[5] = value; }
        }
        public bool STAT38_FPK_Lock
        {
            get { return status_38h_lock[5]; }
            set
            {
                status_38h_lock[5] = value;
                NotifyPropertyChanged("STAT38_FPK_Lock");
            }
        }
        public bool STAT38_PULSE_TRACK
        {
            get { return status_38h[6]; }
            set { status_38h[6] = value; }
        }
        public bool STAT38_PULSE_TRACK_Lock
        {
            get { return status_38h_lock[6]; }
            set
            {
                status_38h_lock[6] = value;
                NotifyPropertyChanged("STAT38_PULSE_TRACK_Lock");
            }
        }
        public bool STAT38_THERMAL_GATE
        {
            get { return status_38h[7]; }
            set { status_38h[7] = value; }
        }
        public bool STAT38_THERMAL_GATE_Lock
        {
            get { return status_38h_lock[7]; }
            set
            {
                status_38h_lock[7] = value;
                NotifyPropertyChanged("STAT38_THERMAL_GATE_Lock");
            }
        }
        /// <summary>
        /// Each string setting below stores the value as given and notifies under its own property
        /// name; no parsing, trimming or range check happens here.
        /// </summary>
        public string PULSE_WIDTH
        {
            get { return _pulseWidth; }
            set
            {
                _pulseWidth = value;
                NotifyPropertyChanged("PULSE_WIDTH");
            }
        }
        /// <summary>
        /// The property name is spelled PW_DELAL_TIME, and the notice is raised under that
        /// same name, so a binding to this property gets the change notice.
        /// </summary>
        public string PW_DELAL_TIME
        {
            get { return _pw_delay_time; }
            set
            {
                _pw_delay_time = value;
                NotifyPropertyChanged("PW_DELAL_TIME");
            }
        }
        public string INTERNAL_FREQ
        {
            get { return _internal_freq; }
            set
            {
                _internal_freq = value;
                NotifyPropertyChanged("INTERNAL_FREQ");
            }
        }
        /// <summary>
        /// The empty setter lets a two-way binding assign without error, but the value is discarded
        /// and no notice is raised, so the getter keeps returning "0".
        /// </summary>
        public string FREQ_LOW_LIMIT
        {
            get { return _freq_low_limit; }
            set
            {
            }
        }
        /// <summary>
        /// Works like FREQ_LOW_LIMIT and always returns "300000".
        /// </summary>
        public string FREQ_HIGH_LIMIT
        {
            get { return _freq_high_limit; }
            set
            {
            }
        }
        public string DUTY_CTRL_TIME
        {
            get { return _duty_ctrl_time; }
            set
            {
                _duty_ctrl_time = value;
                NotifyPropertyChanged("DUTY_CTRL_TIME");
            }
        }
        public string EXT_SYNC_THRESH
        {
            get { return _ext_sync_thresh; }
            set
            {
                _ext_sync_thresh = value;
                NotifyPropertyChanged("EXT_SYNC_THRESH");
            }
        }
        public string QSW_OFFTIME
        {
            get { return _qsw_offtime; }
            set
            {
                _qsw_offtime = value;
                NotifyPropertyChanged("QSW_OFFTIME");
            }
        }
        /// <summary>
        /// Fixed at "20"; assignments are ignored.
        /// </summary>
        public string QSW_MIN
        {
            get { return _qsw_min; }
            set
            {
            }
        }
        /// <summary>
        /// Fixed at "3000"; assignments are ignored.
        /// </summary>
        public string QSW_MAX
        {
            get { return _qsw_max; }
            set
            {
            }
        }
        public string RAMP_TIME
        {
            get { return _ramp_time; }
            set
            {
                _ramp_time = value;
                NotifyPropertyChanged("RAMP_TIME");
            }
        }
        /// <summary>
        /// Stored in _gate_delay_to_compensate_qsw_offtime, separate from QSW_OFFTIME, and notified
        /// under its own name.
        /// </summary>
        public string QSW_OFFTIME_COMPENSATE
        {
            get { return _gate_delay_to_compensate_qsw_offtime; }
            set
            {
                _gate_delay_to_compensate_qsw_offtime = value;
                NotifyPropertyChanged("QSW_OFFTIME_COMPENSATE");
            }
        }
        /// <summary>
        /// TIMER_A to TIMER_D are four independent strings, and setting one notifies only its own
        /// name.
        /// </summary>
        public string TIMER_A
        {
            get { return _timerA; }
            set
            {
                _timerA = value;
                NotifyPropertyChanged("TIMER_A");
            }
        }
        public string TIMER_B
        {
            get { return _timerB; }
            set
            {
                _timerB = value;
                NotifyPropertyChanged("TIMER_B");
            }
        }
        public string TIMER_C
        {
            get { return _timerC; }
            set
            {
                _timerC = value;
                NotifyPropertyChanged("TIMER_C");
            }
        }
        public string TIMER_D
        {
            get { return _timerD; }
            set
            {
                _timerD = value;
                NotifyPropertyChanged("TIMER_D");
            }
        }
    }
}
