/*
 * Holds the pulse-energy and FPS table values for data binding and raises change notifications
 * when the scalar properties are set. The constructor creates and fills the tables: five energy
 * rows and ten rows in each FPS list. The fixed-index percent properties and both indexers assume
 * that layout. The two-index indexer reaches the eight cells inside an FPS_Row_Data row, and that
 * row raises its own notifications. The one-index indexer reads and writes the ROW text of
 * FPS_Table entries, and this class raises no notification for it.
 */
namespace LaserGUI817.DataModels
{
    using System.ComponentModel;
    using System.Windows;

    public class PE_Control_Data : INotifyPropertyChanged
    {
        private const string _pe_low = "0";
        private const string _pe_high = "100";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets SELECTED_ROW to 0 and overrides the false initializer of ROW_READ with true. The
        /// lists must be created before the loops below, because the loops add through the get-only
        /// properties that return these fields.
        /// </summary>
        public PE_Control_Data()
        {
            row = 0;
            ROW_READ = true; //Default Value
            fps_table = new BindingList<Data>();
            fps_table_list = new BindingList<FPS_Row_Data>();
            pe_pecents_table = new BindingList<Data>();

            // Produces labels "10 % " for i = 0 and then "25 % ", "50 % ", "75 % " and "100 % "
            // for i = 1 to 4. Energy_Table[0] to [4] therefore line up with _10PERCENT to
            // _100PERCENT.
            for (int i = 0; i < 5; i++)
            {
                if (i == 0)
                    Energy_Table.Add(new Data((i + 10) + " % "));
                else
                    Energy_Table.Add(new Data((i * 25) + " % "));
            }

            // Row i gets Row_Num i and Row_Name i + 1, so the names run from "1" to "10".
            // FPS_Table gets ten entries built with the parameterless Data constructor.
            for (int i = 0; i < 10; i++)
            {
                FPS_Table_List.Add(new FPS_Row_Data(i, (i + 1).ToString()));
                FPS_Table.Add(new Data());
            }
        }

        private string _pulse_energy = string.Empty;
        public string PULSE_ENERGY
        {
            get { return _pulse_energy; }
            set
            {
                _pulse_energy = value;
                NotifyPropertyChanged("PULSE_ENERGY");
            }
        }
        /// <summary>
        /// The empty setter discards any assigned value, so reads always return the constant "0"
        /// and no notification is raised.
        /// </summary>
        public string PE_LOW
        {
            get { return _pe_low; }
            set { }
        }
        /// <summary>
        /// The same applies here, with the constant "100".
        /// </summary>
        public string PE_HIGH
        {
            get { return _pe_high; }
            set { }
        }

        private string _fps_formula = string.Empty;
        public string FPS_FORMULA
        {
            get { return _fps_formula; }
            set
            {
                _fps_formula = value;
                NotifyPropertyChanged("FPS_FORMULA");
            }
        }

        private bool row_read = false;
        public bool ROW_READ
        {
            get
            { return row_read; }
            set
            {
                row_read = value;
                NotifyPropertyChanged("ROW_READ");
            }
        }

        /// <summary>
        /// SELECTED_ROW raises no change notification, so bindings do not see updates to it.
        /// </summary>
        private ushort row = new ushort();
        public ushort SELECTED_ROW
        {
            get { return row; }
            set { row = value; }
        }

        /// <summary>
        /// The collections have only getters, so callers cannot replace them but can change their
        /// contents.
        /// </summary>
        private BindingList<FPS_Row_Data> fps_table_list = null;
        public BindingList<FPS_Row_Data> FPS_Table_List
        {
            get { return fps_table_list; }
        }

        private BindingList<Data> fps_table = null;
        public BindingList<Data> FPS_Table
        {
            get { return fps_table; }
        }

        private BindingList<Data> pe_pecents_table = null;
        public BindingList<Data> Energy_Table
        {
            get { return pe_pecents_table; }
        }

        /// <summary>
        /// i picks one of the ten rows and j picks one of its eight cells. An out-of-range i throws
        /// from BindingList, and an out-of-range j throws from the row's array. A write raises "_"
        /// + j on the row object, not PropertyChanged on this class.
        /// </summary>
        public string this[int i, int j]
        {
            get { return FPS_Table_List[i][j] as string; }
            set
            {
                FPS_Table_List[i][j] = value;
            }
        }

        /// <summary>
        /// index must be 0 to 9 to match the ten entries added by the constructor.
        /// </summary>
        public string this[int index]
        {
            get { return FPS_Table[index].ROW; }
            set
            {
                FPS_Table[index].ROW = value;
            }
        }

        /// <summary>
        /// _10PERCENT to _100PERCENT read and write Energy_Table positions 0 to 4. Each setter
        /// raises its own name, and the labels are overwritten with the assigned values.
        /// </summary>
        public string _10PERCENT
        {
            get { return Energy_Table[0].ROW; }
            set
            {
                Energy_Table[0].ROW = value;
                NotifyPropertyChanged("_10PERCENT");
            }
        }
        public string _25PERCENT
        {
            get { return Energy_Table[1].ROW; }
            set
            {
                Energy_Table[1].ROW = value;
                NotifyPropertyChanged("_25PERCENT");
            }
        }
        public string _50PERCENT
        {
            get { return Energy_Table[2].ROW; }
            set
            {
                Energy_Table[2].ROW = value;
                NotifyPropertyChanged("_50PERCENT");
            }
        }
        public string _75PERCENT
        {
            get { return Energy_Table[3].ROW; }
            set 
            {
                Energy_Table[3].ROW = value;
                NotifyPropertyChanged("_75PERCENT");
            }
        }
        public string _100PERCENT
        {
            get { return Energy_Table[4].ROW; }
            set 
            {
                Energy_Table[4].ROW = value;
                NotifyPropertyChanged("_100PERCENT");
            }
        }

        /// <summary>
        /// FPS_LBL1 to FPS_LBL8 are independent strings that start empty. Each setter raises its
        /// own property name.
        /// </summary>
        private string fps_lbl1 = string.Empty;
        public string FPS_LBL1
        {
            get { return fps_lbl1; }
            set
            {
                fps_lbl1 = value;
                NotifyPropertyChanged("FPS_LBL1");
            }
        }
        private string fps_lbl2 = string.Empty;
        public string FPS_LBL2
        {
            get { return fps_lbl2; }
            set
            {
                fps_lbl2 = value;
                NotifyPropertyChanged("FPS_LBL2");
            }
        }
        private string fps_lbl3 = string.Empty;
        public string FPS_LBL3
        {
            get { return fps_lbl3; }
            set
            {
                fps_lbl3 = value;
                NotifyPropertyChanged("FPS_LBL3");
            }
        }
        private string fps_lbl4 = string.Empty;
        public string FPS_LBL4
        {
            get { return fps_lbl4; }
            set
            {
                fps_lbl4 = value;
                NotifyPropertyChanged("FPS_LBL4");
            }
        }
        private string fps_lbl5 = string.Empty;
        public string FPS_LBL5
        {
            get { return fps_lbl5; }
            set
            {
                fps_lbl5 = value;
                NotifyPropertyChanged("FPS_LBL5");
            }
        }
        private string fps_lbl6 = string.Empty;
        public string FPS_LBL6
        {
            get { return fps_lbl6; }
            set
            {
                fps_lbl6 = value;
                NotifyPropertyChanged("FPS_LBL6");
            }
        }
        private string fps_lbl7 = string.Empty;
        public string FPS_LBL7
        {
            get { return fps_lbl7; }
            set
            {
                fps_lbl7 = value;
                NotifyPropertyChanged("FPS_LBL7");
            }
        }
        private string fps_lbl8 = string.Empty;
        public string FPS_LBL8
        {
            get { return fps_lbl8; }
            set
            {
                fps_lbl8 = value;
                NotifyPropertyChanged("FPS_LBL8");
            }
        }

        /// <summary>
        /// Raises the event only when at least one handler is attached. The name must match the
        /// property's exact spelling for bindings to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// One FPS row of eight string cells, plus a number and a name that are fixed at
        /// construction.
        /// </summary>
        public class FPS_Row_Data : INotifyPropertyChanged
        {
            public FPS_Row_Data(int rownum, string rowname)
            {
                // All eight cells start as null, so reads return null until a value is set.
                row_s = new string[8];
                _rowname = rowname;
                _rownum = rownum;
            }

            private string[] row_s = null;
            private string _rowname;
            public string Row_Name { get { return _rowname; } }
            private int _rownum;
            public int Row_Num {get { return _rownum; } }
            /// <summary>
            /// The setter raises "_" + index; for example, index 3 raises "_3", which matches the
            /// _3 property so bindings to it refresh.
            /// </summary>
            public string this[int index]
            {
                get { return row_s[index] as string; }
                set
                {
                    row_s[index] = value;
                    NotifyPropertyChanged("_" + index);
                }
            }


            /// <summary>
            /// _0 to _7 address the same cells as the indexer, but their setters raise no
            /// notification. Only writes through the indexer update bound views.
            /// </summary>
            public string _0 {
                get { return row_s[0] as string; }
                set { row_s[0] = value;  }
            }
            public string _1
            {
                get { return row_s[1] as string; }
                set { row_s[1] = value;  }
            }
            public string _2
            {
                get { return row_s[2] as string; }
                set { row_s[2] = value;  }
            }
            public string _3
            {
                get { return row_s[3] as string; }
                set { row_s[3] = value;  }
            }
            public string _4
            {
                get { return row_s[4] as string; }
                set { row_s[4] = value; }
            }
            public string _5
            {
                get { return row_s[5] as string; }
                set { row_s[5] = value; }
            }
            public string _6
            {
                get { return row_s[6] as string; }
                set { row_s[6] = value; }
            }
            public string _7
            {
                get { return row_s[7] as string; }
                set { row_s[7] = value; }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void NotifyPropertyChanged(string name)
            {
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
