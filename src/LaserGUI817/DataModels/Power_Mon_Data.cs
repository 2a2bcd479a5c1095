/*
 * Holds the data behind a power-monitor view: an eleven-row table of string cells, plus label and
 * maximum-power strings that raise PropertyChanged when set so bound controls refresh. Cells are
 * written through the two-index indexer, which forwards to the nested row's own indexer. The row
 * then raises a change event named after the matching _0.._5 property, so a binding on that column
 * re-reads it. Edits that arrive through the _N properties themselves are stored only while the
 * row's WriteBack flag is true.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class Power_Mon_Data : INotifyPropertyChanged
    {
        public class PMon_Row : INotifyPropertyChanged
        {
            /// <summary>
            /// Six cells per row, index 0 to 5; any other index throws IndexOutOfRangeException,
            /// both here and through the table indexer.
            /// </summary>
            private string[] row_s;

            private string _rowname;
            private int _rownum;

            /// <summary>
            /// Gates the _0.._5 setters and starts false, so values pushed back by a bound grid are
            /// dropped until a caller turns it on; the integer indexer ignores this flag.
            /// </summary>
            public bool WriteBack { get; set; }

            public PMon_Row(int rownum, string rowname)
            {
                row_s = new string[6];
                _rowname = rowname;
                _rownum = rownum;
            }

            public string Row_Name { get { return _rowname; } }
            public int Row_Num { get { return _rownum; } }
            public string this[int index]
            {
                get
                {
                    return row_s[index];
                }
                set
                {
                    row_s[index] = value;
                    // The event name "_" + index equals one of the property names below, e.g.
                    // index 3 raises "_3", which is what makes a bound column refresh.
                    NotifyPropertyChanged("_" + index);
                }
            }

            /// <summary>
            /// These setters raise no change event, unlike the indexer.
            /// </summary>
            public string _0 { get { return row_s[0]; } set { if (WriteBack) row_s[0] = value; } }
            public string _1 { get { return row_s[1]; } set { if (WriteBack) row_s[1] = value; } }
            public string _2 { get { return row_s[2]; } set { if (WriteBack) row_s[2] = value; } }
            public string _3 { get { return row_s[3]; } set { if (WriteBack) row_s[3] = value; } }
            public string _4 { get { return row_s[4]; } set { if (WriteBack) row_s[4] = value; } }
            public string _5 { get { return row_s[5]; } set { if (WriteBack) row_s[5] = value; } }

            public event PropertyChangedEventHandler PropertyChanged;
            void NotifyPropertyChanged(String name)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private string _pshglbl;
        private string _pthglbl;
        private string _p4hglbl;

        /// <summary>
        /// The maximum-power strings start empty, while the three label fields above stay null
        /// until set.
        /// </summary>
        private string _max_diode_1 = string.Empty;
        private string _max_diode_2 = string.Empty;
        private string _max_diode_3 = string.Empty;
        private string _max_diode_4 = string.Empty;
        private string _max_laser = string.Empty;
        private string _max_shg = string.Empty;

        BindingList<PMon_Row> pmontable;

        public BindingList<PMon_Row> Pwr_Meter_Table { get { return pmontable; } }

        public Power_Mon_Data()
        {
            pmontable = new BindingList<PMon_Row>();
            // Builds eleven rows, numbered 0 to 10 and named in tens of percent: row 0 is "0% ",
            // row 4 is "40% ", row 10 is "100% ".
            for (int i = 0; i < 11; i++)
            {
                pmontable.Add(new PMon_Row(i, (i * 10).ToString() + "% "));
            }
        }

        /// <summary>
        /// The first index picks the row (0 to 10) and the second the cell (0 to 5); the change
        /// event fires on the row object, not on this class.
        /// </summary>
        public string this[int i, int j]
        {
            get
            {
                return pmontable[i][j];
            }
            set
            {
                pmontable[i][j] = value;
            }
        }

        public string PSHG_Lbl
        {
            get { return _pshglbl; }
            set { _pshglbl = value; NotifyPropertyChanged("PSHG_Lbl"); }
        }

        public string PTHG_Lbl
        {
            get { return _pthglbl; }
            set { _pthglbl = value; NotifyPropertyChanged("PTHG_Lbl"); }
        }

        public string P4HG_Lbl
        {
            get { return _p4hglbl; }
            set { _p4hglbl = value; NotifyPropertyChanged("P4HG_Lbl"); }
        }

        public string MAX_DIODE_1_POW
        {
            get { return _max_diode_1; }
            set { _max_diode_1 = value; NotifyPropertyChanged("MAX_DIODE_1_POW"); }
        }

        public string MAX_DIODE_2_POW
        {
            get { return _max_diode_2; }
            set { _max_diode_2 = value; NotifyPropertyChanged("MAX_DIODE_2_POW"); }
        }

        public string MAX_DIODE_3_POW
        {
            get { return _max_diode_3; }
            set { _max_diode_3 = value; NotifyPropertyChanged("MAX_DIODE_3_POW"); }
        }

        public string MAX_DIODE_4_POW
        {
            get { return _max_diode_4; }
            set { _max_diode_4 = value; NotifyPropertyChanged("MAX_DIODE_4_POW"); }
        }

        public string MAX_LASER_POW
        {
            get { return _max_laser; }
            set { _max_laser = value; NotifyPropertyChanged("MAX_LASER_POW"); }
        }

        public string MAX_SHG_POW
        {
            get { return _max_shg; }
            set { _max_shg = value; NotifyPropertyChanged("MAX_SHG_POW"); }
        }
    }
}
