/*
 * Tunes the set temperature of a laser's SHG or THG crystal to the point that gives the most laser
 * power, and exposes live power, temperature, frequency, power-switch and pulse-energy readings
 * for binding. The constructor takes function and data objects from CMD_CTRL, subscribes to their
 * PropertyChanged events to re-raise its own notifications, then requests first readings.
 * OptimizeShg and OptimizeThg run OptimizeCrystal, which searches upward with FindPeakPower, walks
 * back to the start, searches downward, then settles on the best temperature found. One PeakPower
 * instance is passed through and mutated by every helper. All waits use Thread.Sleep, so
 * optimizing blocks the calling thread, and the helpers check the CancellationToken between steps.
 */
namespace ComTalk.Services
{
    using Caliburn.Micro;
    using ComTalk.Common;
    using ComTalk.Enums;
    using static global::LaserGUI817.ControlClasses._Controller;
    using static global::LaserGUI817.ControlClasses.TemperatureControl;
    using global::LaserGUI817.DataModels;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Threading;

    /// <summary>
    /// Provides laser temperature checking functionality.
    /// </summary>
    public class HarmonicFeedbackControlService : PropertyChangedBase, IHarmonicFeedbackControlService, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// PM
        /// </summary>
        private Power_Functions pmFunctions;

        /// <summary>
        /// THG/SHG
        /// </summary>
        private Temperature_Functions tempFunctions;

        private Pulse_Functions pulseFunctions;

        private Pulse_Energy_Functions peFunctions;

        /// <summary>
        /// States the temperature going up or down.
        /// </summary>
        private const decimal TemperatureChange = .2m;

        /// <summary>
        /// If the temperature is closer than TemperatureChange than the setpoint, I need set it to a minor chagne to prevent it from going past it.
        /// </summary>
        private const decimal MinorTemperatureChange = .1m;

        /// <summary>
        /// PM
        /// </summary>
        private PowerControl_Data pmData;

        /// <summary>
        /// THG/SHG
        /// </summary>
        private Temperature_Data tempData;

        private PulseControl_Data pulseData;

        private SystemControl_Data sysData;

        private PE_Control_Data peData;
        private decimal _peakLaserPower;
        private decimal _peakShgTemperature;
        private decimal _peakThgTemperature;
        private string _status;
        /// <summary>
        /// Milliseconds slept after each measuring temperature set, before a power reading is
        /// requested.
        /// </summary>
        private int _powerWaitTime;
        /// <summary>
        /// Name of the PowerControl_Data property read as laser power; it is also compared against
        /// PropertyChanged names to decide when LaserPower changed.
        /// </summary>
        private string _powerMonitor;
        private int freqency;

        /// <summary>
        /// True only while the last pulse energy reading that parsed as a decimal was exactly 100.
        /// </summary>
        private bool pulseEnergy100;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="HarmonicFeedbackControlService"/> class.
        /// </summary>
        public HarmonicFeedbackControlService()
            : base()
        {
            // Function and data objects come from the static CMD_CTRL controller rather than being
            // created here, so commands and readings go through those shared instances.
            this.pmFunctions = CMD_CTRL.POWER_Functions;
            this.tempFunctions = CMD_CTRL.TEMP_Functions;
            this.pulseFunctions = CMD_CTRL.PULSE_Funtions;
            this.peFunctions = CMD_CTRL.PE_Functions;

            this.pmData = this.pmFunctions.POW_DATA;
            this.tempData = this.tempFunctions.Temp_Data;
            this.pulseData = CMD_CTRL.PULSE_Funtions.PULSE_DATA;
            this.sysData = CMD_CTRL.SYS_Functions.SYS_DATA;
            this.peData = this.peFunctions.PE_DATA;

            // The reply reaches Frequency through the pulseData handler subscribed below.
            this.pulseFunctions.Pulse_Get_Internal_Freq();

            // PowerWaitTime is slept after each measuring temperature set; SetWaitTime after each
            // reading request and after each step of a slow temperature change.
            this.PowerWaitTime = 15000;
            this.SetWaitTime = 5000;

            // The selected monitor value is turned into its PowerMonitorPropertyName name, which
            // is then used as a PowerControl_Data property name; Enum.GetName gives null for a
            // value with no name, and LASER_POWER is used instead.
            var powerMonitor = this.pmData.SelectedPower;
            string powerMonitorName = Enum.GetName(typeof(PowerMonitorPropertyName), powerMonitor);
            if (!string.IsNullOrEmpty(powerMonitorName))
            {
                this.PowerMonitor = powerMonitorName;
            }
            else
            {
                this.SetPowerMonitor(x => x.LASER_POWER);
            }

            // Only a change to the property named by PowerMonitor re-raises LaserPower; changes to
            // other power readings are ignored.
            this.pmData.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == this.PowerMonitor)
                    {
                        this.NotifyOfPropertyChange(() => this.LaserPower);
                    }
                };

            this.tempData.PropertyChanged += (s, e) =>
                {
                    if (tempData.IsChangedProperty(e, x => x.SHG_Normal))
                    {
                        this.NotifyOfPropertyChange(() => this.ShgTemperature);
                    }

                    if (tempData.IsChangedProperty(e, x => x.THG_Normal))
                    {
                        this.NotifyOfPropertyChange(() => this.ThgTemperature);
                    }
                };

            // INTERNAL_FREQ arrives as a string; a value that doesn't parse as an int leaves
            // Frequency at its last value.
            this.pulseData.PropertyChanged += (s, e) =>
            {
                if (pulseData.IsChangedProperty(e, x => x.INTERNAL_FREQ))
                {
                    int freq;
                    if (int.TryParse(this.pulseData.INTERNAL_FREQ, out freq))
                    {
                        this.Frequency = freq;
                    }
                }
            };

            this.sysData.PropertyChanged += (s, e) =>
            {
                if (this.sysData.IsChangedProperty(e, x => x.PWR_SW_ON))
                {
                    this.NotifyOfPropertyChange(() => this.PowerOn);
                }
            };

            // The comparison is on the parsed decimal, so "100.0" sets PulseEnergy100 to true and
            // "99.9" sets it to false; unparseable text leaves it unchanged.
            this.peData.PropertyChanged += (s, e) =>
            {
                if (this.peData.IsChangedProperty(e, x => x.PULSE_ENERGY))
                {
                    decimal energy;
                    if (decimal.TryParse(this.peData.PULSE_ENERGY, out energy))
                    {
                        this.PulseEnergy100 = energy == 100m;
                    }
                }
            };
                
            // Requests fresh readings, then seeds the peak properties from whatever the data
            // objects hold at this point; an empty value leaves its peak at zero.
            this.pmFunctions.Power_Get_DLS();
            this.tempFunctions.Temp_Get_Norm();
            this.peFunctions.PE_Get_Energy();
            if (!string.IsNullOrEmpty(this.LaserPower))
            {
                PeakLaserPower = Convert.ToDecimal(this.LaserPower);
            }

            if (!string.IsNullOrEmpty(this.ShgTemperature))
            {
                PeakShgTemperature = Convert.ToDecimal(this.ShgTemperature);
            }

            if (!string.IsNullOrEmpty(this.ThgTemperature))
            {
                PeakThgTemperature = Convert.ToDecimal(this.ThgTemperature);
            }
        }

        #endregion

        #region Public Properties

        public string LaserPower 
        {
            get
            {
                // Reads the PowerControl_Data property whose name is held in PowerMonitor, so the
                // source changes with the selected monitor.
                return this.pmData.GetPropertyValue<string>(this.PowerMonitor);
            }
        }

        public string ShgTemperature
        {
            get
            {
                return this.tempData.SHG_Normal;
            }
        }

        public string ThgTemperature
        {
            get
            {
                return this.tempData.THG_Normal;
            }
        }
        public decimal PeakLaserPower
        {
            get
            {
                return this._peakLaserPower;
            }

            private set
            {
                this._peakLaserPower = value;
                this.NotifyOfPropertyChange(() => this.PeakLaserPower);
            }
        }

        public decimal PeakShgTemperature
        {
            get
            {
                return this._peakShgTemperature;
            }

            private set
            {
                this._peakShgTemperature = value;
                this.NotifyOfPropertyChange(() => this.PeakShgTemperature);
            }
        }

        public decimal PeakThgTemperature
        {
            get
            {
                return this._peakThgTemperature;
            }

            private set
            {
                this._peakThgTemperature = value;
                this.NotifyOfPropertyChange(() => this.PeakThgTemperature);
            }
        }

        public string Status
        {
            get { return this._status; }
            set
            {
                // The value must not be null, since Equals is called on it; notification is raised
                // only when the text differs, and the first assignment always differs from the
                // initial null.
                if (!value.Equals(this._status))
                {
                    this._status = value;
                    this.NotifyOfPropertyChange(() => this.Status);
                }
            }
        }

        public int PowerWaitTime
        {
            get
            {
                return this._powerWaitTime;
            }
            set
            {
                this._powerWaitTime = value;
                this.NotifyOfPropertyChange(() => this.PowerWaitTime);
            }
        }

        /// <summary>
        /// Unlike PowerWaitTime, changing this raises no property-change notification.
        /// </summary>
        public int SetWaitTime { get; set; }


        public string PowerMonitor
        {
            get { return this._powerMonitor; }
            private set
            {
                this._powerMonitor = value;
                this.NotifyOfPropertyChange(() => this.PowerMonitor);
            }
        }
        
        /// <summary>
        /// Gets the laser freq.
        /// </summary>
        /// <value>The laser freq.</value>
        public int Frequency
        {
            get
            {
                return this.freqency;
            }

            private set
            {
                this.freqency = value;
                this.NotifyOfPropertyChange(() => this.Frequency);
            }
        }

        public bool PowerOn
        {
            get
            {
                // Read straight from sysData; change notification comes from the PWR_SW_ON handler
                // in the constructor.
                return this.sysData.PWR_SW_ON;
            }
        }

        public bool PulseEnergy100
        {
            get
            {
                return this.pulseEnergy100;
            }

            private set
            {
                this.pulseEnergy100 = value;
                this.NotifyOfPropertyChange(() => this.PulseEnergy100);
            }
        }
        #endregion

        /// <summary>
        /// Returns false only when the token is cancelled, either before starting or by the end of
        /// the search.
        /// </summary>
        public bool OptimizeThg(CancellationToken token)
        {
            return OptimizeCrystal(TEMPERATURE.THG, token);
        }

        public bool OptimizeShg(CancellationToken token)
        {
            return OptimizeCrystal(TEMPERATURE.SHG, token);
        }

        /// <summary>
        /// Requests a new pulse energy reading and waits for it to come back.
        /// </summary>
        public void CheckPec()
        {
            // Blocks for a fixed three seconds rather than waiting on a change; the reading lands
            // in peData and updates PulseEnergy100 through the constructor's handler.
            this.peFunctions.PE_Get_Energy();
            Thread.Sleep(3000);
        }

        private void SetPowerMonitor(System.Linq.Expressions.Expression<Func<PowerControl_Data, string>> powerMonitor)
        {
            // GetPropertyInfo takes the property selected by the lambda, and only its name is
            // kept.
            PropertyInfo propInfo = powerMonitor.GetPropertyInfo();
            this.PowerMonitor = propInfo.Name;
        }

        /// <summary>
        /// Slowlies changes the set temperature of the crystal to get the max laser power.
        /// </summary>
        private bool OptimizeCrystal(TEMPERATURE crystalType, CancellationToken token)
        {
            // Cancels before any reading is requested or temperature set.
            if (token.IsCancellationRequested)
            {
                this.Status = "Optimization Canceled";
                return false;
            }

            string crystalTypeString = Enum.GetName(typeof(TEMPERATURE), crystalType);
            this.Status = string.Format("Optimizing {0} Temperature", crystalTypeString);

            // Requests readings, pauses SetWaitTime, then uses whatever the data objects hold; an
            // empty string at this point makes Convert.ToDecimal throw FormatException, whereas
            // the constructor skips empty values.
            this.pmFunctions.Power_Get_DLS();
            this.tempFunctions.Temp_Get_Norm();

            Thread.Sleep(SetWaitTime);

            decimal currentPower = Convert.ToDecimal(this.pmData.GetPropertyValue<string>(this.PowerMonitor));
            decimal currentSetTemp;
            if (crystalType == TEMPERATURE.THG)
            {
                currentSetTemp = Convert.ToDecimal(this.tempData.THG_Normal);
            }
            else
            {
                currentSetTemp = Convert.ToDecimal(this.tempData.SHG_Normal);
            }

            // Best and current start as the same pair, so a search only records a temperature
            // whose power beats the starting reading.
            var peak = new PeakPower 
            { 
                MaxPower = currentPower, 
                MaxSetTemperature = currentSetTemp,
                CurrentPower = currentPower,
                CurrentSetTemperature = currentSetTemp
            };

            // Example from 40.0: the upward search measures 40.2, 40.4 and so on until power falls
            // to 85% of the best, then moves near the best; the set point is walked back to 40.0;
            // the downward search measures 39.8, 39.6 and so on; the last call walks to the best
            // temperature found in either direction. MaxPower carries over, so the downward 85%
            // limit is measured against the overall best.
            peak = this.FindPeakPower(peak, crystalType, true, token);
            this.SlowlyChangeTheSetTemperature(peak, currentSetTemp, crystalType, token);
            peak = this.FindPeakPower(peak, crystalType, false, token);
            this.SlowlyChangeTheSetTemperature(peak, peak.MaxSetTemperature, crystalType, token);
            // Cancellation inside the helpers only sets Status and returns early, so it is
            // detected here and reported as false.
            if (token.IsCancellationRequested)
            {
                this.Status = "Optimization Canceled";
                return false;
            }

            this.Status = "";

            return true;
        }

        private PeakPower FindPeakPower(PeakPower peak, TEMPERATURE crystalType, bool aboveOriginalTemp, CancellationToken token)
        {
            // Kept to decide, after the search, whether to travel to the best point or back to
            // where this search began.
            decimal originalTemp = peak.CurrentSetTemperature;

            bool searchPeak = true;
            // Each pass moves 0.2 further and measures; the loop ends only when a reading is at or
            // below 85% of the best so far, or when the token is cancelled. Example: with a best
            // of 10.0, a reading of 8.5 or lower ends it.
            while (searchPeak)
            {
                if (token.IsCancellationRequested)
                {
                    this.Status = "Optimization Canceled";
                    return peak;
                }

                // Move where we are going to check the laser power.
                if (aboveOriginalTemp)
                {
                    peak.CurrentSetTemperature += TemperatureChange;
                }
                else
                {
                    peak.CurrentSetTemperature -= TemperatureChange;
                }

                SetTempeartureAndCheckPeak(peak, crystalType, token);

                // lets make sure we expand our optimization to a point where the power has dropped nicely, not just one measurement.
                if (peak.CurrentPower <= (peak.MaxPower * .85m))
                {
                    searchPeak = false;
                }
            }

            // This would be where we found the peak power.
            decimal possiblePeak = peak.MaxSetTemperature;

            // Let's get to the found point.
            if (aboveOriginalTemp)
            {
                // Only a best point on the searched side of originalTemp is travelled to;
                // otherwise the set point is walked back to originalTemp, so the downward pass
                // does not revisit a best point found above its start.
                if (originalTemp < possiblePeak)
                {
                    this.SlowlyChangeTheSetTemperature(peak, possiblePeak, crystalType, token);
                }
                else
                {
                    this.SlowlyChangeTheSetTemperature(peak, originalTemp, crystalType, token);
                }
            }
            else
            {
                if (originalTemp > possiblePeak)
                {
                    this.SlowlyChangeTheSetTemperature(peak, possiblePeak, crystalType, token);
                }
                else
                {
                    this.SlowlyChangeTheSetTemperature(peak, originalTemp, crystalType, token);
                }
            }

            // Check the points just beside the found peak.
            if (!aboveOriginalTemp && originalTemp != possiblePeak ||
                aboveOriginalTemp)
            {
                peak.CurrentSetTemperature = possiblePeak + .1m;
                this.SetTempeartureAndCheckPeak(peak, crystalType, token);
            }

            if (aboveOriginalTemp && originalTemp != possiblePeak ||
                !aboveOriginalTemp)
            {
                peak.CurrentSetTemperature = possiblePeak - .1m;
                this.SetTempeartureAndCheckPeak(peak, crystalType, token);
            }

            return peak;
        }

        /// <summary>
        /// Sets the tempearture on the crystal and checks the power.
        /// </summary>
        /// <param name="peak">The peak.</param>
        /// <param name="crystalType">Type of the crystal.</param>
        private PeakPower SetTempeartureAndCheckPeak(PeakPower peak, TEMPERATURE crystalType, CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                this.Status = "Optimization Canceled";
                return peak;
            }

            // The return value is not used by callers; results are written into the same peak
            // instance.
            peak.CurrentPower = this.SetCrystalTempeartureAndReadBackPower(peak.CurrentSetTemperature, crystalType, token);

            // Check for a new max.
            if (peak.CurrentPower > peak.MaxPower)
            {
                peak.MaxPower = peak.CurrentPower;
                peak.MaxSetTemperature = peak.CurrentSetTemperature;
                this.PeakLaserPower = peak.MaxPower;
                if (crystalType == TEMPERATURE.THG)
                {
                    this.PeakThgTemperature = peak.MaxSetTemperature;
                }
                else if (crystalType == TEMPERATURE.SHG)
                {
                    this.PeakShgTemperature = peak.MaxSetTemperature;
                }
            }

            return peak;
        }

        /// <summary>
        /// Slowlies the change the set temperature.
        /// </summary>
        /// <param name="peak">The peak.</param>
        /// <param name="finalTemp">The final temp.</param>
        /// <param name="crystalType">Type of the crystal.</param>
        private void SlowlyChangeTheSetTemperature(PeakPower peak, decimal finalTemp, TEMPERATURE crystalType, CancellationToken token)
        {
            // Moves the set point without measuring power, one SetWaitTime pause per step.
            decimal originalTemp = peak.CurrentSetTemperature;

            if (originalTemp == finalTemp)
            {
                return;
            }

            string crystalTypeString = Enum.GetName(typeof(TEMPERATURE), crystalType);
            this.Status = string.Format("Changing the {0} temperature from {1}°C to {2}°C", crystalTypeString, originalTemp, finalTemp);

            bool tempIsGreater;
            if (finalTemp > originalTemp)
            {
                tempIsGreater = true;
            }
            else
            {
                tempIsGreater = false;
            }

            bool searchPeak = true;
            while (searchPeak)
            {
                if (token.IsCancellationRequested)
                {
                    this.Status = "Optimization Canceled";
                    return;
                }

                decimal currentSetPoint = peak.CurrentSetTemperature;
                // Steps by 0.2 while at least 0.2 remains, else by 0.1. Example: 40.0 to 40.5 sets
                // 40.2, 40.4, then 40.5.
                if (tempIsGreater)
                {
                    if (finalTemp - currentSetPoint >= TemperatureChange)
                    {
                        currentSetPoint += TemperatureChange;
                    }
                    else
                    {
                        currentSetPoint += MinorTemperatureChange;
                    }
                }
                else
                {
                    if (currentSetPoint - finalTemp >= TemperatureChange)
                    {
                        currentSetPoint -= TemperatureChange;
                    }
                    else
                    {
                        currentSetPoint -= MinorTemperatureChange;
                    }
                }

                this.tempFunctions.Temp_Set_Norm(currentSetPoint.ToString(), crystalType);
                Thread.Sleep(this.SetWaitTime);

                // The loop ends only once a step lands exactly on finalTemp; decimal arithmetic
                // keeps the 0.2 and 0.1 steps exact.
                if (currentSetPoint == finalTemp)
                {
                    searchPeak = false;
                }

                // Updated after each step, so on cancellation it holds the last set point sent.
                peak.CurrentSetTemperature = currentSetPoint;
            }
        }

        private decimal SetCrystalTempeartureAndReadBackPower(decimal setTemp, TEMPERATURE crystalType, CancellationToken token)
        {
            // On cancellation no temperature is set, and the currently held power reading is
            // returned.
            if (token.IsCancellationRequested)
            {
                this.Status = "Optimization Canceled";
                return Convert.ToDecimal(this.pmData.GetPropertyValue<string>(this.PowerMonitor));
            }

            string crystalTypeString = Enum.GetName(typeof(TEMPERATURE), crystalType);
            this.Status = string.Format("Setting {0} temperature to {1}°C", crystalTypeString, setTemp);

            // With the default waits each measurement takes about 20 seconds: PowerWaitTime after
            // the set, then SetWaitTime after the power request.
            this.tempFunctions.Temp_Set_Norm(setTemp.ToString(), crystalType);
            Thread.Sleep(this.PowerWaitTime);

            this.pmFunctions.Power_Get_DLS();
            Thread.Sleep(this.SetWaitTime);

            return Convert.ToDecimal(this.pmData.GetPropertyValue<string>(this.PowerMonitor));
        }

        /// <summary>
        /// Holds the best and the current power and set temperature found while optimizing.
        /// </summary>
        private class PeakPower
        {
            public decimal MaxPower { get; set; }

            public decimal MaxSetTemperature { get; set; }

            /// <summary>
            /// CurrentSetTemperature is the last set point sent and CurrentPower the power measured
            /// there; MaxPower and MaxSetTemperature hold the best pair and change only in
            /// SetTempeartureAndCheckPeak.
            /// </summary>
            public decimal CurrentPower { get; set; }

            public decimal CurrentSetTemperature { get; set; }
        }
    }
}
