/*
 * Shows a harmonic feedback service's laser power, SHG and THG temperatures and status as display
 * strings, and runs crystal optimization on a background task. Each service PropertyChanged event
 * is turned into change notifications for the view model properties built from that value, so the
 * view refreshes when the service changes. WaitTime is shown in seconds while the service holds
 * milliseconds, and PowerFactor scales every displayed power. OptimizeCrystals and StopCalibration
 * share one CancellationTokenSource, which is replaced at each run. The CurrentlyOptimizing flag
 * drives CanOptimizeCrystals, CanStopCalibration and Status.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using ComTalk.Common;
using ComTalk.Common.Validation;
using ComTalk.Services;

namespace ComTalk.ViewModels
{
    public class HarmonicFeedbackControlViewModel : ViewModelBase<HarmonicFeedbackControlViewModel>
    {
        private readonly IHarmonicFeedbackControlService _service;
        /// <summary>
        /// Replaced at the start of each optimization run; _token caches its token so a finished
        /// task can tell whether it is still the latest run.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private CancellationToken _token;
        private bool currentlyOptimizing;
        /// <summary>
        /// Holds the text as the user typed it, which may not be a number, so the validation
        /// attributes on WaitTime can report it.
        /// </summary>
        private string _waitTime;
        /// <summary>
        /// The last PowerFactor that parsed as a decimal; it starts at 1 because the constructor
        /// sets PowerFactor to "1".
        /// </summary>
        private decimal _factor;
        private string _powerFactor;

        public HarmonicFeedbackControlViewModel()
            : this(new HarmonicFeedbackControlService())
        {
        }

        public HarmonicFeedbackControlViewModel(IHarmonicFeedbackControlService service)
        {
            this._service = service;
            CreateNewCancellationTokenSource();

            // Goes through the setter, so _factor becomes 1 and powers show unscaled until the
            // user changes the factor.
            PowerFactor = "1";
            // Milliseconds become seconds for display, e.g. 5000 shows as "5".
            _waitTime = (_service.PowerWaitTime / 1000).ToString();

            _service.PropertyChanged += service_PropertyChanged;
        }

        ~HarmonicFeedbackControlViewModel()
        {
            _tokenSource.Cancel();
        }

        /// <summary>
        /// A Frequency change refreshes both power strings. PowerOn and PulseEnergy100 changes
        /// refresh the CanOptimizeCrystals guard.
        /// </summary>
        private void service_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_service.IsChangedProperty(e, x => x.LaserPower))
                NotifyOfPropertyChange(() => LaserPower);

            if (_service.IsChangedProperty(e, x => x.ShgTemperature))
                NotifyOfPropertyChange(() => ShgTemperature);

            if (_service.IsChangedProperty(e, x => x.ThgTemperature))
                NotifyOfPropertyChange(() => ThgTemperature);

            if (_service.IsChangedProperty(e, x => x.Status))
                NotifyOfPropertyChange(() => Status);

            if (_service.IsChangedProperty(e, x => x.PeakLaserPower))
                NotifyOfPropertyChange(() => PeakLaserPower);

            if (_service.IsChangedProperty(e, x => x.PeakShgTemperature))
                NotifyOfPropertyChange(() => PeakShgTemperature);

            if (_service.IsChangedProperty(e, x => x.PeakThgTemperature))
                NotifyOfPropertyChange(() => PeakThgTemperature);

            if (_service.IsChangedProperty(e, x => x.PowerWaitTime))
            {
                // WaitTime returns the cached text, not the service value, so the cache must be
                // rebuilt before notifying.
                _waitTime = (_service.PowerWaitTime / 1000).ToString();
                NotifyOfPropertyChange(() => WaitTime);
            }

            if (_service.IsChangedProperty(e, x => x.Frequency))
            {
                NotifyOfPropertyChange(() => LaserPower);
                NotifyOfPropertyChange(() => PeakLaserPower);
            }

            if (_service.IsChangedProperty(e, x => x.PowerOn))
                NotifyOfPropertyChange(() => CanOptimizeCrystals);

            if (_service.IsChangedProperty(e, x => x.PulseEnergy100))
            {
                NotifyOfPropertyChange(() => CanOptimizeCrystals);
                NotifyOfPropertyChange(() => Status);
            }
        }

        public string LaserPower
        {
            get { return FormatPower(_service.LaserPower); }
        }

        public string ShgTemperature
        {
            // Uses the value's default formatting, while the peak temperatures use one decimal,
            // e.g. 35.27 shows as "35.3 °C".
            get { return _service.ShgTemperature + " °C"; }
        }

        public string ThgTemperature
        {
            get { return _service.ThgTemperature + " °C"; }
        }

        public string PeakLaserPower
        {
            get { return FormatPower(_service.PeakLaserPower); }
        }

        public string PeakShgTemperature
        {
            get { return string.Format("{0:F1} °C", _service.PeakShgTemperature); }
        }

        public string PeakThgTemperature
        {
            get { return string.Format("{0:F1} °C", _service.PeakThgTemperature); }
        }

        /// <summary>
        /// Set from the background task as well. Each set raises four notifications because
        /// CanOptimizeCrystals, CanStopCalibration and Status all read this flag.
        /// </summary>
        private bool CurrentlyOptimizing
        {
            get
            {
                return currentlyOptimizing;
            }
            set
            {
                currentlyOptimizing = value;
                NotifyOfPropertyChange(() => CurrentlyOptimizing);
                NotifyOfPropertyChange(() => CanOptimizeCrystals);
                NotifyOfPropertyChange(() => CanStopCalibration);
                NotifyOfPropertyChange(() => Status);
            }
        }

        /// <summary>
        /// A running optimization takes precedence: it shows the service's own status, or
        /// "Optimizing Power" when that is empty. Otherwise the PEC message appears until
        /// PulseEnergy100 is true.
        /// </summary>
        public string Status
        {
            get
            {
                if (CurrentlyOptimizing)
                    return string.IsNullOrEmpty(_service.Status) ? "Optimizing Power" : _service.Status;

                if (!_service.PulseEnergy100)
                    return "PEC must be set to 100% in order to calibrate the power.";
                
                return string.Empty;
            }
        }

        [IntValidator(ErrorMessage = "This value should a number")]
        [Required(ErrorMessage = "A value is required")]
        public string WaitTime
        {
            get { return _waitTime; }
            // The text is kept even when it is not an integer, but only an integer reaches the
            // service, in milliseconds: "3" becomes 3000. Other text leaves the service value
            // unchanged.
            set
            {
                _waitTime = value;

                int intValue;

                if (int.TryParse(value, out intValue))
                {
                    _service.PowerWaitTime = intValue * 1000;
                    NotifyOfPropertyChange(() => WaitTime);
                }
            }
        }

        [DecimalValidator(ErrorMessage = "The power calibration factor should be a number")]
        [Required(ErrorMessage = "Power calibration factor is required")]
        public string PowerFactor
        {
            get { return _powerFactor; }
            // Only a parsed value changes _factor and refreshes the powers, e.g. "1.2" turns a
            // reading of 1.5 into "1.80 W".
            set
            {
                _powerFactor = value;
                decimal decimalValue;

                if (decimal.TryParse(value, out decimalValue))
                {
                    _factor = decimalValue;
                    NotifyOfPropertyChange(() => PowerFactor);
                    NotifyOfPropertyChange(() => LaserPower);
                    NotifyOfPropertyChange(() => PeakLaserPower);
                }
            }
        }

        /// <summary>
        /// True only when no run is active, the laser is powered on and PulseEnergy100 is set.
        /// </summary>
        public bool CanOptimizeCrystals
        {
            get
            {
                return !CurrentlyOptimizing && _service.PowerOn && _service.PulseEnergy100;
            }
        }

        /// <summary>
        /// A new token source is made first so this run's token differs from any earlier run's. The
        /// task copies that token into a local variable and later compares it with the field.
        /// CheckPec runs before the PulseEnergy100 test, then THG and SHG are optimized in that
        /// order.
        /// </summary>
        public void OptimizeCrystals()
        {
            CreateNewCancellationTokenSource();

            var token = _token;
            // With the token passed in, a task that is cancelled before it starts never runs its
            // body.
            Task.Factory.StartNew(() =>
            {
                CurrentlyOptimizing = true;
                _service.CheckPec();
                if (_service.PulseEnergy100)
                {
                    _service.OptimizeThg(token);
                    _service.OptimizeShg(token);
                }
                // The flag is cleared once both steps return, unless a newer run has started since.
                if (token == _token)
                    CurrentlyOptimizing = false;
            }, token);
        }

        public bool CanStopCalibration
        {
            get
            {
                return CurrentlyOptimizing;
            }
        }

        /// <summary>
        /// Clears the flag at once rather than waiting for the background steps to return.
        /// </summary>
        public void StopCalibration()
        {
            _tokenSource.Cancel();
            CurrentlyOptimizing = false;
        }

        /// <summary>
        /// Text that does not parse as a decimal gives an empty string, e.g. "abc" becomes "".
        /// </summary>
        private string FormatPower(string power)
        {
            decimal value;

            if (decimal.TryParse(power, out value))
                return FormatPower(value);

            return string.Empty;
        }

        private string FormatPower(decimal power)
        {
            // Scaled by the power calibration factor, with two decimals plus a unit, e.g. 1.5
            // with a factor of 1 becomes "1.50 W".
            return string.Format("{0:F2} W", power * _factor);
        }

        /// <summary>
        /// The old source is disposed before it is replaced, and _token is updated together with
        /// it.
        /// </summary>
        private void CreateNewCancellationTokenSource()
        {
            if (_tokenSource != null)
                _tokenSource.Dispose();

            _tokenSource = new CancellationTokenSource();
            _token = _tokenSource.Token;
        }
    }
}
