/*
 * Contract for reading and writing a Pec100Settings value, listing the settings on offer and
 * reporting power state, with Caliburn.Micro change notification.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using ComTalk.Enums;

namespace ComTalk.Services
{
    public interface IPecCalibrationService : INotifyPropertyChangedEx
    {
        List<Pec100Settings> PecSettingsList { get; }

        bool PowerOn { get; }

        bool SetPec100Setting(Pec100Settings setting);

        Pec100Settings GetPec100Setting();
    }
}
