/*
 * Reads and writes a Pec100Settings value kept in the top byte of a stored 16-bit word, over a
 * serial connection. It also exposes the power-switch state from the shared system data for
 * binding. Writes are read-modify-write: the word is read first so its low byte is kept, and
 * nothing is written if that read fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using ComTalk.Common;
using ComTalk.Common.Communications;
using ComTalk.Enums;
using LaserGUI817.ControlClasses;
using Caliburn.Micro;
using LaserGUI817.DataModels;

namespace ComTalk.Services
{
    public class PecCalibrationService : PropertyChangedBase, IPecCalibrationService
    {
        private const int MemoryAddress = 1525;

        private SystemControl_Data sysData;

        private readonly ISerialConnection _serial;

        public PecCalibrationService(ISerialConnection serial)
        {
            Guard.NotNull(() => serial, serial);
            _serial = serial;

            // This object comes from the controller singleton and is shared. The handler below
            // raises PowerOn change notifications whenever PWR_SW_ON changes.
            this.sysData = _Controller.CMD_CTRL.SYS_Functions.SYS_DATA;

            sysData.PropertyChanged += (s, e) =>
            {
                if (this.sysData.IsChangedProperty(e, x => x.PWR_SW_ON))
                {
                    NotifyOfPropertyChange(() => PowerOn);
                }
            };
        }

        public List<Pec100Settings> PecSettingsList
        {
            get
            {
                var pecSettings = Enum.GetValues(typeof (Pec100Settings)).Cast<Pec100Settings>().ToList();



                // Unknown is left out because SetPec100Setting refuses it.
                var pecSettingsCopy = pecSettings.Where(x => x != Pec100Settings.Unknown);

                return pecSettingsCopy.ToList();
            }
        }

        public bool PowerOn
        {
            get { return this.sysData.PWR_SW_ON; }
        }

        public bool SetPec100Setting(Pec100Settings setting)
        {
            if (setting == Pec100Settings.Unknown)
            {
                return false;
            }

            int currentSetting = ReadStoredPecSettingWord();
            // A value of -1 marks a failed read, and anything above 0xFFFF cannot be a 16-bit
            // word.
            if (currentSetting == -1 || currentSetting > ushort.MaxValue)
            {
                //Can't read current settings. Abort operation before overwriting with 
                //some garbage value.
                return false;
            }

            // Example: a stored word 0x1234 with setting 3 becomes 0x0034, then 0x0334. That value
            // is sent as the four hex digits "0334" after the fixed command prefix.
            currentSetting &= 0xFF; //Clear top byte containing Pec100Setting
            currentSetting |= (((int)setting) & 0xFF) << 8; //Stuff new setting into place
            
            var result = _serial.SendCommandWithoutChecksum("027E05F5" + currentSetting.ToString("X4"));

            // Only a null reply counts as failure; the reply's contents are not checked.
            if (result == null) return false;
            return true;
        }

        public Pec100Settings GetPec100Setting()
        {
            int settingWord = ReadStoredPecSettingWord();
            // If the read fails, -1 shifted and masked gives 0xFF, and that value is cast to the
            // enum.
            return (Pec100Settings)((settingWord >> 8) & 0xFF);
        }

        private int ReadStoredPecSettingWord()
        {
            var result = _serial.SendCommandWithoutChecksum("027F05F50100");
            // The reply must carry exactly one item; any other length returns -1.
            if (result == null || result.Length != 1)
            {
                return -1;
            }
            return result.Data.FirstOrDefault();
        }

        private void handlePropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (this.sysData.IsChangedProperty(e, x => x.PWR_SW_ON))
            {
                NotifyOfPropertyChange(() => PowerOn);
            }
        }
    }
}
