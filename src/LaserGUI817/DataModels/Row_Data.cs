/*
 * A single bindable table row of ten string cells with a fixed number and name. The integer
 * indexer writes a cell and raises a change event named "_" + index, matching the _0.._9
 * properties so bound columns refresh. Writes through those properties are kept only when
 * WriteBack is true, and they raise no event.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class Row_Data : INotifyPropertyChanged
    {
        private string[] row_s;
        private int rownum;
        private string rowname;

        /// <summary>
        /// Starts false, so edits coming back through _0.._9 are ignored until a caller sets it.
        /// </summary>
        public bool WriteBack { get; set; }

        public string RowName { get { return rowname; } }

        public int _rownum { get { return rownum; } }

        public string _0 { get { return row_s[0]; } set { if (WriteBack) row_s[0] = value; } }
        public string _1 { get { return row_s[1]; } set { if (WriteBack) row_s[1] = value; } }
        public string _2 { get { return row_s[2]; } set { if (WriteBack) row_s[2] = value; } }
        public string _3 { get { return row_s[3]; } set { if (WriteBack) row_s[3] = value; } }
        public string _4 { get { return row_s[4]; } set { if (WriteBack) row_s[4] = value; } }
        public string _5 { get { return row_s[5]; } set { if (WriteBack) row_s[5] = value; } }
        public string _6 { get { return row_s[6]; } set { if (WriteBack) row_s[6] = value; } }
        public string _7 { get { return row_s[7]; } set { if (WriteBack) row_s[7] = value; } }
        public string _8 { get { return row_s[8]; } set { if (WriteBack) row_s[8] = value; } }
        public string _9 { get { return row_s[9]; } set { if (WriteBack) row_s[9] = value; } }

        public string this[int index]
        {
            get
            {
                return row_s[index];
            }
            set
            {
                row_s[index] = value;
                // Index 7 raises "_7", the name a binding on property _7 listens for.
                NotifyPropertyChanged("_" + index);
            }
        }

        public Row_Data(int row, string _rowname)
        {
            rownum = row;
            rowname = _rowname;
            // Ten cells, index 0 to 9; any other index throws IndexOutOfRangeException.
            row_s = new string[10];
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
