/*
 * Exposes the system keypad state and a keypad toggle to a Caliburn.Micro view, reading from the
 * system data object held by the controller. The constructor subscribes to that object's change
 * events. The handler turns changes of the power switch and keypad flags into change notifications
 * for the view properties built from them, so the button's enabled state and text follow the
 * hardware data.
 */
using Caliburn.Micro;
using ComTalk.Common;
using static LaserGUI817.ControlClasses._Controller;
using LaserGUI817.DataModels;
using System.ComponentModel;

namespace ComTalk.ViewModels
{
    public class ComTalkHomeViewModel : Screen
    {
        readonly SystemControl_Data sysData;

        public ComTalkHomeViewModel()
        {
            sysData = LaserGUI817.ControlClasses._Controller.CMD_CTRL.SYS_Functions.SYS_DATA;
            sysData.PropertyChanged += OnSystemDataPropertyChanged;
        }

        /// <summary>
        /// True when the KEY_PAD_ON flag is false; both the button text and the branch taken in
        /// EnableKeypad depend on this inverted value.
        /// </summary>
        public bool KeypadEnabled { get { return !sysData.KEY_PAD_ON; } }
        public string EnableKeypadText
        {
            get
            {
                if (KeypadEnabled)
                    return "Disable Keypad";
                else
                    return "Enable Keypad";
            }
        }

        public bool CanEnableKeypad { get { return sysData.PWR_SW_ON; } }
        /// <summary>
        /// Caliburn.Micro pairs this action with CanEnableKeypad, so it is available only while
        /// PWR_SW_ON is set. The method changes no local state, and the label refreshes only when
        /// sysData raises a KEY_PAD_ON change.
        /// </summary>
        public void EnableKeypad()
        {
            if (KeypadEnabled)
                CMD_CTRL.SYS_Functions.Sys_Keypad_Editing_ON();
            else
                CMD_CTRL.SYS_Functions.Sys_Keypad_Editing_OFF();
        }

        private void OnSystemDataPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            if (ExtensionMethods.IsChangedProperty<SystemControl_Data, bool>(sysData, e, x => x.PWR_SW_ON))
                NotifyOfPropertyChange(() => CanEnableKeypad);

            // KeypadEnabled and EnableKeypadText both come from KEY_PAD_ON, so both must be raised
            // here or the button label would go stale.
            if (ExtensionMethods.IsChangedProperty<SystemControl_Data, bool>(sysData, e, x => x.KEY_PAD_ON))
            {
                NotifyOfPropertyChange(() => KeypadEnabled);
                NotifyOfPropertyChange(() => EnableKeypadText);
            }
        }
    }
}
