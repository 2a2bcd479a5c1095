/*
 * Holds temperature readings and oven settings for a bindable view model, raising change
 * notifications through the NotifyPropertyChangedBase base class. Readings sit in an 8×5 string
 * grid. The indexer writes a cell and then raises a notification whose name is built from the row
 * and column names, so the matching read-only property such as SHG_Actual refreshes. The SHG
 * oven's enabled state follows bit 7 of the OvenBits word. Standard and limit flags share one bool
 * array: entries 0–2 and 8–10 back the SHG, THG and FHG properties. The constructor creates all
 * arrays, so no accessor works on a default-constructed field.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;

namespace LaserGUI817.DataModels
{
    public class Temperature_Data : ComTalk.Common.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Constant text returned by Uninit.
        /// </summary>
        private const string _uninit = "N/A";

        string _lbl1 = string.Empty;
        string _lbl2 = string.Empty;
        string _lbl3 = string.Empty;
        string _lbl4 = string.Empty;
        string _lbl5 = string.Empty;
        string _lbl6 = string.Empty;


        /// <summary>
        /// Rows are sources, numbered as in get_temp_name; columns are value kinds, numbered as in
        /// get_type_name. The constructor fills every cell with "0".
        /// </summary>
        private string[,] temperatures;
        /// <summary>
        /// After construction this holds only "SHG Oven". OvenList hands out this same instance, so
        /// a caller that adds to it changes it here.
        /// </summary>
        private List<string> avail_Ovens_List;
        /// <summary>
        /// Sixteen flags, all true at construction. The OvenBits setter reads bit 7, inverted, to
        /// set SHG_Oven_Enabled.
        /// </summary>
        private bool[] ovenWordBits;

        private bool _shgOven_enabled;
        /// <summary>
        /// Initial display text for the set and actual temperatures until a value is written.
        /// </summary>
        private string _shgOven_Set_Temp = "XX.xx";
        private string _shgOven_Act_Temp = "XX.xx";
        private string _shgOven_Pwm_value = string.Empty;
        private string _shgOven_Reserve_Val = string.Empty;
        /// <summary>
        /// Defaults to true; changing it raises no notification.
        /// </summary>
        private bool _has_temp_board = true;

        /// <summary>
        /// Indexes 0, 1, 2 are the SHG, THG and FHG standard flags; 8, 9, 10 are their
        /// limits-enabled flags. The constructor sets 0–7 true and leaves 8–15 false, so limits
        /// start disabled.
        /// </summary>
        private bool[] temp_stand_n_limits_en;
        /// <summary>
        /// Limits are kept as text and are not parsed or range-checked here. The SHG and THG pairs
        /// default to 0..300; the FHG pair starts at 0..0.
        /// </summary>
        private string shgLowLimit = "0", shgHighLimit = "300";
        private string thgLowLimit = "0", thgHighLimit = "300";
        private string _4hgLowLimit = "0", _4hgHighLimit = "0";

        /// <summary>
        /// -1 marks no chosen oven; the setters below replace any out-of-range value with -1.
        /// </summary>
        private int shg_chosen_oven = -1;
        private int thg_chosen_oven = -1;
        private int fhg_chosen_oven = -1;

        public List<string> OvenList
        {
            get { return this.avail_Ovens_List; }
        }

        public bool[] OvenBits
        {
            get { return ovenWordBits; }
            // Indexes [7] directly, so the array must have at least 8 elements. False at bit 7
            // enables the oven. Only this assignment updates SHG_Oven_Enabled; editing elements of
            // the stored array later does not.
            set { ovenWordBits = value; this.SHG_Oven_Enabled = !ovenWordBits[7]; }
        }

        public string Uninit { get { return _uninit; } }

        public bool[] Temp_Standards_n_Limits
        {
            get { return temp_stand_n_limits_en; }
            // Replacing the whole array raises notifications for all six dependent properties so
            // bound views re-read them. The getters below read up to index 10, so the array needs
            // at least 11 elements.
            set
            {
                temp_stand_n_limits_en = value;
                NotifyPropertyChanged("SHG_Standard");
                NotifyPropertyChanged("SHG_Limits_Enabled");
                NotifyPropertyChanged("THG_Standard");
                NotifyPropertyChanged("THG_Limits_Enabled");
                NotifyPropertyChanged("FHG_Standard");
                NotifyPropertyChanged("FHG_Limits_Enabled");
            }
        }

        public string Dummy_Chosen_Nibble { get; set; }

        /// <summary>
        /// chosen oven to set temp, in Nibble
        /// </summary>
        public int SHG_Chosen_Oven
        {
            get { return this.shg_chosen_oven; }
            set
            {
                // Keeps the value within 0..7: for example 3 is stored as 3, while 8 or -5 become
                // -1.
                if (value < 0 || value > 7)
                    value = -1;  // proper index

                this.shg_chosen_oven = value;
            }
        }

        /// <summary>
        /// chosen oven to set temp, in Nibble
        /// </summary>
        public int THG_Chosen_Oven
        {
            get { return this.thg_chosen_oven; }
            set
            {
                // Same 0..7 rule as SHG_Chosen_Oven, with anything else stored as -1.
                if (value < 0 || value > 7)
                    value = -1;  // proper index

                this.thg_chosen_oven = value;
            }
        }

        /// <summary>
        /// chosen oven to set temp, in Nibble
        /// </summary>
        public int FHG_Chosen_Oven
        {
            get { return this.fhg_chosen_oven; }
            set
            {
                // Same 0..7 rule as SHG_Chosen_Oven, with anything else stored as -1.
                if (value < 0 || value > 7)
                    value = -1;  // proper index

                this.fhg_chosen_oven = value;
            }
        }

        /// <summary>
        /// Plain flag with no notification, so a bound view does not refresh when it changes.
        /// </summary>
        public bool Has_Temperature_Board
        {
            get { return _has_temp_board; }
            set { _has_temp_board = value; }
        }

        /// <summary>
        /// Reads and writes slot 0 of the shared flag array in place. An array passed in through
        /// Temp_Standards_n_Limits sees the change too.
        /// </summary>
        public bool SHG_Standard
        {
            get { return temp_stand_n_limits_en[0]; }
            set { temp_stand_n_limits_en[0] = value; NotifyPropertyChanged("SHG_Standard"); }
        }

        /// <summary>
        /// Slot 8 of the shared array. The setter raises no notification, so views see a change
        /// only after Temp_Standards_n_Limits is reassigned.
        /// </summary>
        public bool SHG_Limits_Enabled
        {
            get { return temp_stand_n_limits_en[8]; }
            set { temp_stand_n_limits_en[8] = value; }
        }

        public string SHG_Low_Limit
        {
            get { return shgLowLimit; }
            set { shgLowLimit = value; NotifyPropertyChanged("SHG_Low_Limit"); }
        }

        public string SHG_High_Limit
        {
            get { return shgHighLimit; }
            set { shgHighLimit = value; NotifyPropertyChanged("SHG_High_Limit"); }
        }

        /// <summary>
        /// Slot 1 of the shared flag array; slot 9 holds the THG limits flag.
        /// </summary>
        public bool THG_Standard
        {
            get { return temp_stand_n_limits_en[1]; }
            set { temp_stand_n_limits_en[1] = value; NotifyPropertyChanged("THG_Standard"); }
        }

        public bool THG_Limits_Enabled
        {
            get { return temp_stand_n_limits_en[9]; }
            set { temp_stand_n_limits_en[9] = value; }
        }

        public string THG_Low_Limit
        {
            get { return thgLowLimit; }
            set { thgLowLimit = value; NotifyPropertyChanged("THG_Low_Limit"); }
        }

        public string THG_High_Limit
        {
            get { return thgHighLimit; }
            set { thgHighLimit = value; NotifyPropertyChanged("THG_High_Limit"); }
        }

        /// <summary>
        /// Slot 2 of the shared flag array; slot 10 holds the FHG limits flag.
        /// </summary>
        public bool FHG_Standard
        {
            get { return temp_stand_n_limits_en[2]; }
            set { temp_stand_n_limits_en[2] = value; NotifyPropertyChanged("FHG_Standard"); }
        }

        public bool FHG_Limits_Enabled
        {
            get { return temp_stand_n_limits_en[10]; }
            set { temp_stand_n_limits_en[10] = value; }
        }

        /// <summary>
        /// Backed by the _4hg fields, which start at "0" for both low and high.
        /// </summary>
        public string FHG_Low_Limit
        {
            get { return _4hgLowLimit; }
            set { _4hgLowLimit = value; NotifyPropertyChanged("FHG_Low_Limit"); }
        }

        public string FHG_High_Limit
        {
            get { return _4hgHighLimit; }
            set { _4hgHighLimit = value; NotifyPropertyChanged("FHG_High_Limit"); }
        }


        /// <summary>
        /// Also set from the OvenBits setter, which raises this same notification.
        /// </summary>
        public bool SHG_Oven_Enabled
        {
            get { return _shgOven_enabled; }
            set { _shgOven_enabled = value; NotifyPropertyChanged("SHG_Oven_Enabled"); }
        }

        public string SHG_Oven_Set_Temp
        {
            get { return _shgOven_Set_Temp; }
            set { _shgOven_Set_Temp = value; NotifyPropertyChanged("SHG_Oven_Set_Temp"); }
        }

        public string SHG_Oven_Act_Temp
        {
            get { return _shgOven_Act_Temp; }
            set
            {
                _shgOven_Act_Temp = value;
                NotifyPropertyChanged("SHG_Oven_Act_Temp");
            }
        }

        public string SHG_Oven_Pwm_value
        {
            get { return _shgOven_Pwm_value; }
            set { _shgOven_Pwm_value = value; NotifyPropertyChanged("SHG_Oven_Pwm_value"); }
        }

        public string SHG_Oven_Reserved_Val
        {
            get { return _shgOven_Reserve_Val; }
            set { _shgOven_Reserve_Val = value; NotifyPropertyChanged("SHG_Oven_Reserved_Val"); }
        }


        public Temperature_Data()
        {
            // 8 sources by 5 kinds; every cell starts as "0" rather than empty.
            temperatures = new string[8, 5];
            for (int temp = 0; temp < 8; temp++)
                for (int type = 0; type < 5; type++)
                    temperatures[temp, type] = "0";

            avail_Ovens_List = new List<string>();
            avail_Ovens_List.Add("SHG Oven");

            ovenWordBits = new bool[16];
            for (int i = 0; i < 16; i++)
                ovenWordBits[i] = true;

            // Only the first eight flags are set true: the three standard flags are on and every
            // limits flag (8–10) is off.
            temp_stand_n_limits_en = new bool[16];
            for (int i = 0; i < 8; i++)
                temp_stand_n_limits_en[i] = true;
        }

        /// <summary>
        /// Maps a grid column to the suffix used in notification names: 0 Normal, 1 High, 2 Low, 3
        /// Percentage, 4 Actual. Any other value gives an empty string.
        /// </summary>
        private string get_type_name(int val)
        {
            string s = string.Empty;

            switch (val)
            {
                case 0:
                    s = "Normal";
                    break;
                case 1:
                    s = "High";
                    break;
                case 2:
                    s = "Low";
                    break;
                case 3:
                    s = "Percentage";
                    break;
                case 4:
                    s = "Actual";
                    break;
            }

            return s;
        }

        /// <summary>
        /// Maps a grid row to the prefix used in notification names. "_4HG" and "_5HG" keep the
        /// leading underscore so the built name matches the property names _4HG_* and _5HG_*.
        /// </summary>
        private string get_temp_name(int val)
        {
            string s = string.Empty;

            switch (val)
            {
                case 0:
                    s = "Diode";
                    break;
                case 1:
                    s = "Chiller";
                    break;
                case 2:
                    s = "SHG";
                    break;
                case 3:
                    s = "THG";
                    break;
                case 4:
                    s = "_4HG";
                    break;
                case 5:
                    s = "_5HG";
                    break;
                case 6:
                    s = "Laser";
                    break;
                case 7:
                    s = "QSW";
                    break;
            }

            return s;
        }

        #region public accessors

        /// <summary>
        /// Setting [2, 4] stores the text in temperatures[2, 4] and raises "SHG" + "_" + "Actual" =
        /// "SHG_Actual", which refreshes the SHG_Actual property. An index outside 0..7 or 0..4
        /// throws at the array store before any name is built.
        /// </summary>
        public string this[int temp, int type]
        {
            get { return temperatures[temp, type]; }
            set
            {
                temperatures[temp, type] = value;
                string t = get_temp_name(temp);
                string s = get_type_name(type);
                NotifyPropertyChanged(t + "_" + s);
            }
        }

        /// <summary>
        /// Read-only view of cell [0, 0]. The empty setter discards two-way binding writes; updates
        /// arrive only through the indexer, which raises "Diode_Normal".
        /// </summary>
        public string Diode_Normal
        {
            get { return temperatures[0, 0]; }
            set { }
        }

        public string Diode_High
        {
            get { return temperatures[0, 1]; }
            set { }
        }

        public string Diode_Low
        {
            get { return temperatures[0, 2]; }
            set { }
        }

        public string Diode_Percentage
        {
            get { return temperatures[0, 3]; }
            set { }
        }

        public string Diode_Actual
        {
            get { return temperatures[0, 4]; }
            set { }
        }

        /// <summary>
        /// Chiller row is grid row 1; its five properties read columns 0–4 and ignore writes.
        /// </summary>
        public string Chiller_Normal
        {
            get { return temperatures[1, 0]; }
            set { }
        }

        public string Chiller_High
        {
            get { return temperatures[1, 1]; }
            set { }
        }

        public string Chiller_Low
        {
            get { return temperatures[1, 2]; }
            set { }
        }

        public string Chiller_Percentage
        {
            get { return temperatures[1, 3]; }
            set { }
        }

        public string Chiller_Actual
        {
            get { return temperatures[1, 4]; }
            set { }
        }

        /// <summary>
        /// SHG row is grid row 2; these properties ignore writes and are refreshed by indexer
        /// writes to row 2.
        /// </summary>
        public string SHG_Normal
        {
            get { return temperatures[2, 0]; }
            set { }
        }

        public string SHG_High
        {
            get { return temperatures[2, 1]; }
            set { }
        }

        public string SHG_Low
        {
            get { return temperatures[2, 2]; }
            set { }
        }

        public string SHG_Percentage
        {
            get { return temperatures[2, 3]; }
            set { }
        }

        public string SHG_Actual
        {
            get { return temperatures[2, 4]; }
            set { }
        }

        /// <summary>
        /// THG row is grid row 3, read-only in the same way.
        /// </summary>
        public string THG_Normal
        {
            get { return temperatures[3, 0]; }
            set { }
        }

        public string THG_High
        {
            get { return temperatures[3, 1]; }
            set { }
        }

        public string THG_Low
        {
            get { return temperatures[3, 2]; }
            set { }
        }

        public string THG_Percentage
        {
            get { return temperatures[3, 3]; }
            set { }
        }

        public string THG_Actual
        {
            get { return temperatures[3, 4]; }
            set { }
        }

        /// <summary>
        /// Row 4; the names must stay "_4HG_" + suffix to match what the indexer raises.
        /// </summary>
        public string _4HG_Normal
        {
            get { return temperatures[4, 0]; }
            set { }
        }

        public string _4HG_High
        {
            get { return temperatures[4, 1]; }
            set { }
        }

        public string _4HG_Low
        {
            get { return temperatures[4, 2]; }
            set { }
        }

        public string _4HG_Percentage
        {
            get { return temperatures[4, 3]; }
            set { }
        }

        public string _4HG_Actual
        {
            get { return temperatures[4, 4]; }
            set { }
        }

        /// <summary>
        /// Row 5; the names must stay "_5HG_" + suffix to match what the indexer raises.
        /// </summary>
        public string _5HG_Normal
        {
            get { return temperatures[5, 0]; }
            set { }
        }

        public string _5HG_High
        {
            get { return temperatures[5, 1]; }
            set { }
        }

        public string _5HG_Low
        {
            get { return temperatures[5, 2]; }
            set { }
        }

        public string _5HG_Percentage
        {
            get { return temperatures[5, 3]; }
            set { }
        }

        public string _5HG_Actual
        {
            get { return temperatures[5, 4]; }
            set { }
        }

        /// <summary>
        /// Laser row is grid row 6; its five properties read columns 0–4 and ignore writes.
        /// </summary>
        public string Laser_Normal
        {
            get { return temperatures[6, 0]; }
            set { }
        }

        public string Laser_High
        {
            get { return temperatures[6, 1]; }
            set { }
        }

        public string Laser_Low
        {
            get { return temperatures[6, 2]; }
            set { }
        }

        public string Laser_Percentage
        {
            get { return temperatures[6, 3]; }
            set { }
        }

        public string Laser_Actual
        {
            get { return temperatures[6, 4]; }
            set { }
        }

        /// <summary>
        /// QSW row is grid row 7, the last row of the grid; these properties ignore writes like the
        /// others.
        /// </summary>
        public string QSW_Normal
        {
            get { return temperatures[7, 0]; }
            set { }
        }

        public string QSW_High
        {
            get { return temperatures[7, 1]; }
            set { }
        }

        public string QSW_Low
        {
            get { return temperatures[7, 2]; }
            set { }
        }

        public string QSW_Percentage
        {
            get { return temperatures[7, 3]; }
            set { }
        }

        public string QSW_Actual
        {
            get { return temperatures[7, 4]; }
            set { }
        }

        #endregion
    }
}
