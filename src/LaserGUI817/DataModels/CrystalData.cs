/*
 * Holds crystal position state for data binding on a six-by-six grid of positions 0 to 35, where
 * position p sits in column p % 6 and row p / 6. Two tables of six rows hold hours text per
 * position and are filled through Set_Hrs and Set_Hrs_Hist, while Set_X_table and Set_Y_table fill
 * the X0–X5 and Y0–Y5 labels. Setting Crystal_M_Position selects one radio flag on each axis,
 * copies that position's hours, and sets Sesam_Hrs_Index, which in turn updates Sesam_Hrs_At_Index
 * and the "Pnn" label. Hours should be loaded before a position is set, because the lookup copies
 * the value at that moment.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class CrystalData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Six rows, one per grid row, each indexed by column; hrshist_table has the same shape.
        /// </summary>
        private BindingList<Power_Mon_Data.PMon_Row> hrs_table;
        private BindingList<Power_Mon_Data.PMon_Row> hrshist_table;

        private string[] _crystal_X_table;
        private string[] _crystal_Y_table;
        /// <summary>
        /// Radio flags per axis. After Crystal_M_Position runs, exactly one flag in each array is
        /// true.
        /// </summary>
        private bool[] radXcheck;
        private bool[] radYcheck;
        private string _crystal_M_position = String.Empty;
        private string current_indexhrs = "YYYY.Y";
        /// <summary>
        /// Stays -1 until a position is chosen, which makes Sesam_Hrs_Position read "P00".
        /// </summary>
        private int sesam_index = -1; 
        private string sesam_hrs_at_index;

        /// <summary>
        /// Both tables get six rows labelled "Y1" to "Y6" with indexes 0 to 5, each with WriteBack
        /// set.
        /// </summary>
        public CrystalData()
        {
            _crystal_X_table = new string[6];
            _crystal_Y_table = new string[6];
            radXcheck = new bool[6];
            radYcheck = new bool[6];

            hrs_table = new BindingList<Power_Mon_Data.PMon_Row>();
            hrshist_table = new BindingList<Power_Mon_Data.PMon_Row>();

            for (int i = 0; i < 6; i++)
            {
                this.hrs_table.Add(new Power_Mon_Data.PMon_Row(i, "Y" + (i+1))); 
                this.hrs_table[i].WriteBack = true;
                this.hrshist_table.Add(new Power_Mon_Data.PMon_Row(i, "Y" + (i+1))); 
                this.hrshist_table[i].WriteBack = true;
            }
        }

        /// <summary>
        /// The setter parses the text with int.Parse, so empty or non-numeric text throws after the
        /// change notification has already been raised. Values above 35 fall back to position 0.
        /// Example: "14" gives column 2 and row 2, checks RadX_2 and RadY_2, and copies
        /// Hrs_Table[2][2] into CurrentIndexHrs. Only the newly checked radio properties are
        /// announced.
        /// </summary>
        public String Crystal_M_Position
        {
            get { return _crystal_M_position; }
            set
            {
                this._crystal_M_position = value;
                NotifyPropertyChanged("Crystal_M_Position");
                
                  int position_number = int.Parse(_crystal_M_position);

                  // The reset writes "0" to the field without another notification, so bound
                  // readers may still hold the earlier text.
                  if (position_number > 35)
                  {
                      _crystal_M_position = "0";
                      position_number = 0;
                  }
                  this.Sesam_Hrs_Index = position_number;

                int xpos = position_number % 6;
                int ypos = position_number / 6;
                for (int i = 0; i < 6; i++)
                {
                    this.radXcheck[i] = false;
                    this.radYcheck[i] = false;
                }

                radXcheck[xpos] = true;
                radYcheck[ypos] = true;
                this.CurrentIndexHrs = hrs_table[ypos][xpos];

                NotifyPropertyChanged("RadX_" + xpos + "_Checked");
                NotifyPropertyChanged("RadY_" + ypos + "_Checked");
            }                            
        }

        public String CurrentIndexHrs
        {
            get { return current_indexhrs; }
            set
            {
                this.current_indexhrs = value;                
                NotifyPropertyChanged("CurrentIndexHrs");
            }
        }

        /// <summary>
        /// Read-only views of the radio flags; they refresh only through the names raised in
        /// Crystal_M_Position.
        /// </summary>
        public bool RadX_0_Checked { get { return radXcheck[0]; } }
        public bool RadX_1_Checked { get { return radXcheck[1]; } }
        public bool RadX_2_Checked { get { return radXcheck[2]; } }
        public bool RadX_3_Checked { get { return radXcheck[3]; } }
        public bool RadX_4_Checked { get { return radXcheck[4]; } }
        public bool RadX_5_Checked { get { return radXcheck[5]; } }

        public bool RadY_0_Checked { get { return radYcheck[0]; } }
        public bool RadY_1_Checked { get { return radYcheck[1]; } }
        public bool RadY_2_Checked { get { return radYcheck[2]; } }
        public bool RadY_3_Checked { get { return radYcheck[3]; } }
        public bool RadY_4_Checked { get { return radYcheck[4]; } }
        public bool RadY_5_Checked { get { return radYcheck[5]; } }

        /// <summary>
        /// The X and Y label setters discard values; the labels change only through Set_X_table and
        /// Set_Y_table.
        /// </summary>
        public String X0
        {
            get { return _crystal_X_table[0]; }
            set { }
        }

        public String X1
        {
            get { return _crystal_X_table[1]; }
            set { }
        }

        public String X2
        {
            get { return _crystal_X_table[2]; }
            set { }
        }

        public String X3
        {
            get { return _crystal_X_table[3]; }
            set { }
        }

        public String X4
        {
            get { return _crystal_X_table[4]; }
            set { }
        }
        public String X5
        {
            get { return _crystal_X_table[5]; }
            set { }
        }

        public BindingList<Power_Mon_Data.PMon_Row> Hrs_Table
        {
            get { return hrs_table; }
        }

        public BindingList<Power_Mon_Data.PMon_Row> Hrs_Hist_Table
        {
            get { return hrshist_table; }
        }

        public String Y0
        {
            get { return _crystal_Y_table[0]; }
            set { }
        }

        public String Y1
        {
            get { return _crystal_Y_table[1]; }
            set { }
        }

        public String Y2
        {
            get { return _crystal_Y_table[2]; }
            set { }
        }

        public String Y3
        {
            get { return _crystal_Y_table[3]; }
            set { }
        }

        public String Y4
        {
            get { return _crystal_Y_table[4]; }
            set { }
        }

        public String Y5
        {
            get { return _crystal_Y_table[5]; }
            set { }
        }

        /// <summary>
        /// i must be 0 to 5, so that the raised name "X"+i matches one of X0 to X5; Set_Y_table
        /// follows the same rule.
        /// </summary>
        public void Set_X_table(int i, String value)
        {
            _crystal_X_table[i] = value;
            NotifyPropertyChanged("X" + i);
        }

        public void Set_Y_table(int i, String value)
        {
            _crystal_Y_table[i] = value;
            NotifyPropertyChanged("Y" + i);
        }

        /// <summary>
        /// Writes hours text at grid position 0 to 35, in row position / 6 and column position % 6.
        /// Positions above 35 are ignored, and this method raises no PropertyChanged itself.
        /// </summary>
        public void Set_Hrs(int position, String hrs)
        {
            if (position > 35)
                return;

            int xpos = position % 6;
            int ypos = position / 6;
            
            this.Hrs_Table[ypos][xpos] = hrs;
        }

        public void Set_Hrs_Hist(int position, String hrs)
        {
            if (position > 35)
                return;

            int xpos = position % 6;
            int ypos = position / 6;

            this.Hrs_Hist_Table[ypos][xpos] = hrs;
        }

        public String Sesam_Hrs_At_Index
        {
            get
            {
                return this.sesam_hrs_at_index;
            }
            set
            {
                this.sesam_hrs_at_index = value;
                NotifyPropertyChanged("Sesam_Hrs_At_Index");
            }
        }

        /// <summary>
        /// The setter stores the index even when it is above 35, but only indexes 0 to 35 refresh
        /// Sesam_Hrs_At_Index and announce Sesam_Hrs_Position.
        /// </summary>
        public int Sesam_Hrs_Index
        {
            get
            {
                return this.sesam_index;
            }
            set
            {
                this.sesam_index = value;
                if (this.sesam_index > 35)
                    return;

                int xpos = this.sesam_index % 6;
                int ypos = this.sesam_index / 6;

                Sesam_Hrs_At_Index = Hrs_Table[ypos][xpos];

                NotifyPropertyChanged("Sesam_Hrs_Position");
            }
        }

        /// <summary>
        /// Formats the one-based position as two digits: index 14 gives "P15" and index 35 gives
        /// "P36".
        /// </summary>
        public String Sesam_Hrs_Position
        {
            get
            {
                return "P" + string.Format("{0:00}", Sesam_Hrs_Index + 1);
            }
        }


        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
