/*
 * Holds system identification text for data binding: two screens of text lines, four welcome
 * lines, six label strings, and GUI and firmware version strings. Each instance setter stores its
 * value and raises PropertyChanged with the property name, even when the value is unchanged.
 * Setting Gui_Version also sets Old_Driver by comparing it with a built-in version constant,
 * raising Old_Driver before Gui_Version. Firmware_Version is static, shared by every instance and
 * raises no notification.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class SystemInfo_Data : INotifyPropertyChanged
    {
        /// <summary>
        /// Reference version for Gui_Version: a match makes Old_Driver false, and anything else
        /// makes it true.
        /// </summary>
        private const string default_gui_ver = "03.02.03";

        
        public event PropertyChangedEventHandler PropertyChanged;

        private string screen1_l1;
        private string screen1_l2;
        private string screen1_l3;
        private string screen2_l1;
        private string screen2_l2;
        private string screen2_l3;
        private string screen2_l4;

        private string wel1st;
        private string wel2nd;
        private string wel3rd;
        private string wel4th;

        private string lbl_SHG;
        private string lbl_THG;
        private string lbl_4HG;
        private string lbl_5HG;
        private string lbl_LC;
        private string lbl_QSW;
        
        /// <summary>
        /// Static field, so there is one value for the whole process, read and written through
        /// Firmware_Version with no change notification.
        /// </summary>
        private static string firm_ver;
        private string gui_ver;
        /// <summary>
        /// Null until Old_Driver or Gui_Version is first set, so bindings can tell an unknown state
        /// from a known result.
        /// </summary>
        private System.Nullable<bool> old_driver = null;

        /// <summary>
        /// Sets the screen and welcome lines; the six label fields and gui_ver are left null.
        /// </summary>
        public SystemInfo_Data()
        {
            //default values
            screen1_l1 = "SN:";
            screen1_l2 = "CN:";
            screen1_l3 = "Example Lasers";
            screen2_l1 = "Incorporated";
            screen2_l2 = "Incorporated";
            screen2_l3 = string.Empty;
            screen2_l4 = string.Empty;
            
            wel1st = "Example Lasers";
            wel2nd = "Incorporated";
            wel3rd = "Model Series";
            wel4th = "Date";
        }

        public static string Firmware_Version
        {
            get { return firm_ver; }
            set { firm_ver = value; }
        }

        /// <summary>
        /// Returns the constant, not gui_ver.
        /// </summary>
        public string Default_GUI_Verion
        {
            get { return default_gui_ver; }
        }

        public System.Nullable<bool> Old_Driver
        {
            get { return old_driver; }
            set
            {
                old_driver = value;
                NotifyPropertyChanged("Old_Driver");
            }
        }

        public string Gui_Version
        {
            get { return gui_ver; }
            set
            {
                gui_ver = value;
                // string.Compare returns 0 when the strings match; a null gui_ver compares below
                // the constant and sets Old_Driver to true. Example: "03.02.04" gives true,
                // "03.02.03" gives false.
                if (string.Compare(gui_ver, default_gui_ver) == 0)
                {
                    // Assigns through the property so that Old_Driver listeners are notified as
                    // well.
                    Old_Driver = false;
                }
                else
                {
                    Old_Driver = true;
                }
                NotifyPropertyChanged("Gui_Version");
            }
        }


        public string SHG_Label
        {
            get { return lbl_SHG; }
            set
            {
                lbl_SHG = value;
                NotifyPropertyChanged("SHG_Label");
            }
        }

        public string THG_Label
        {
            get { return lbl_THG; }
            set
            {
                lbl_THG = value;
                NotifyPropertyChanged("THG_Label");
            }
        }

        public string _4HG_Label
        {
            get { return lbl_4HG; }
            set
            {
                lbl_4HG = value;
                NotifyPropertyChanged("_4HG_Label");
            }
        }

        public string _5HG_Label
        {
            get { return lbl_5HG; }
            set
            {
                lbl_5HG = value;
                NotifyPropertyChanged("_5HG_Label");
            }
        }

        public string LC_Label
        {
            get { return lbl_LC; }
            set
            {
                lbl_LC = value;
                NotifyPropertyChanged("LC_Label");
            }
        }

        public string QSW_Label
        {
            get { return lbl_QSW; }
            set
            {
                lbl_QSW = value;
                NotifyPropertyChanged("QSW_Label");
            }
        }

        public string S1_L1
        {
            get { return screen1_l1; }
            set
            {
                screen1_l1 = value;
                NotifyPropertyChanged("S1_L1");
            }
        }

        public string S1_L2
        {
            get { return screen1_l2; }
            set
            {
                screen1_l2 = value;
                NotifyPropertyChanged("S1_L2");
            }
        }

        public string S1_L3
        {
            get { return screen1_l3; }
            set
            {
                screen1_l3 = value;
                NotifyPropertyChanged("S1_L3");
            }
        }

        public string S2_L1
        {
            get { return screen2_l1; }
            set
            {
                screen2_l1 = value;
                NotifyPropertyChanged("S2_L1");
            }
        }

        public string S2_L2
        {
            get { return screen2_l2; }
            set
            {
                screen2_l2 = value;
                NotifyPropertyChanged("S2_L2");
            }
        }

        public string S2_L3
        {
            get { return screen2_l3; }
            set
            {
                screen2_l3 = value;
                NotifyPropertyChanged("S2_L3");
            }
        }

        public string S2_L4
        {
            get { return screen2_l4; }
            set
            {
                screen2_l4 = value;
                NotifyPropertyChanged("S2_L4");
            }
        }

        public string Wel_1st
        {
            get { return wel1st; }
            set
            {
                wel1st = value;
                NotifyPropertyChanged("Wel_1st");
            }

        }

        public string Wel_2nd
        {
            get { return wel2nd; }
            set
            {
                wel2nd = value;
                NotifyPropertyChanged("Wel_2nd");
            }

        }

        public string Wel_3rd
        {
            get { return wel3rd; }
            set
            {
                wel3rd = value;
                NotifyPropertyChanged("Wel_3rd");
            }
        }

        public string Wel_4th
        {
            get { return wel4th; }
            set
            {
                wel4th = value;
                NotifyPropertyChanged("Wel_4th");
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// check and the call cannot make it null; with no subscribers, nothing happens.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
