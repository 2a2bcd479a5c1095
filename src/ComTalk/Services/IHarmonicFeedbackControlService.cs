/*
 * Contract for a service that optimizes SHG and THG, exposes live readings as strings and peak
 * readings as decimals, and raises INotifyPropertyChanged events so a view can bind to these
 * values.
 */
using System.ComponentModel;
using System.Threading;

namespace ComTalk.Services
{
    public interface IHarmonicFeedbackControlService : INotifyPropertyChanged
    {
        /// <summary>
        /// The CancellationToken lets a caller stop an optimization that is running.
        /// </summary>
        bool OptimizeThg(CancellationToken token);

        string LaserPower { get; }
        string ShgTemperature { get; }
        string ThgTemperature { get; }

        decimal PeakLaserPower { get; }
        decimal PeakShgTemperature { get; }
        decimal PeakThgTemperature { get; }

        string Status { get; }

        /// <summary>
        /// The two wait times are settable; every other property here is read-only.
        /// </summary>
        int PowerWaitTime { get; set; }
        string PowerMonitor { get; }

        int SetWaitTime { get; set; }

        //Output Frequency
        int Frequency { get; }

        //Laser Power is on
        bool PowerOn { get; }
        // Pulse Energy
        bool PulseEnergy100 { get; }

        bool OptimizeShg(CancellationToken token);

        void CheckPec();
    }
}
