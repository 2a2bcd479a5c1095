/*
 * Holds the bindable state of a ten-position beam selector. A zero-based string table feeds X0 to
 * X9, and two BindingList tables of Data rows, labelled X1 to X10, carry hours and hours history.
 * Setting Beam_Position updates the rest: it wraps the index and sets one radio flag. It then sets
 * Prism_Hrs_Index, which copies that row's hours into Prism_Hrs_At_Index, and finally sets
 * CurrentIndexHrs, raising notifications by property name.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class BeamData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string[] _beam_table;
        private MotorData beam_sep_motor;
        private BindingList<Data> hrs_table;
        private BindingList<Data> hrs_hist_table;
        String _beam_position = String.Empty;
        /// <summary>
        /// Text that CurrentIndexHrs returns until Beam_Position is first set.
        /// </summary>
        String current_index_hrs = "XXXX.X";
        /// <summary>
        /// Starts at -1, so Prism_Hrs_Position reads "P00" until an index is set.
        /// </summary>
        int prism_index = -1;
        /// <summary>
        /// One flag per position, read through Rad0Checked to Rad9Checked; setting Beam_Position
        /// leaves exactly one of them true.
        /// </summary>
        bool[] radioBtnCheck;
        String prism_hrs_at_index = "";
        
        public BindingList<Data> Hrs_table
        {
            get
            {
                return hrs_table;
            }

        }

        public BindingList<Data> Hrs_Hist_Table 
        {
            get
            {
                return hrs_hist_table;
            }        
        }

        public BeamData()
        {
            _beam_table = new string[10];
            beam_sep_motor = new MotorData();
            radioBtnCheck = new bool[10];
            hrs_table = new BindingList<Data>();
            hrs_hist_table = new BindingList<Data>();

            // Row labels are one-based, X1 to X10, while table indexes and the X property names
            // are zero-based.
            for (int i = 0; i < 10; i++)
            {
                hrs_table.Add(new Data("X" + (i + 1)));
                hrs_hist_table.Add(new Data("X" + (i+1)));
            }
        }

        /// <summary>
        /// The raised name "X" + i matches the properties X0 to X9 for i from 0 to 9; any other i
        /// throws IndexOutOfRangeException before anything is raised.
        /// </summary>
        public void Set_Beam_Table(int i, String value)
        {
            _beam_table[i] = value;
            NotifyPropertyChanged("X" + i);
        }

        /// <summary>
        /// Changes only the row and raises nothing from BeamData. CurrentIndexHrs and
        /// Prism_Hrs_At_Index keep their copied values until a position is set again.
        /// </summary>
        public void Set_Beam_Table_Hrs(int i, String value)
        {
            hrs_table[i].ROW = value;
        }

        public void Set_Beam_Table_Hrs_History(int i, string value)
        {
            hrs_hist_table[i].ROW = value;
        }

        public String Beam_Position
        {
            get
            {
                return _beam_position;
            }
            set
            {
                // The raw value is stored before parsing, so if int.Parse throws on a null or
                // non-numeric value, the field keeps that value and nothing is raised.
                _beam_position = value;

                int ind = int.Parse(_beam_position);
                // Values above 9 wrap to 0: "12" stores "0", checks Rad0Checked and shows the
                // hours of row X1. A negative value is not wrapped and throws
                // IndexOutOfRangeException at the flag array.
                if (ind > 9)
                {
                    _beam_position = "0";
                    ind = 0;
                }

                NotifyPropertyChanged("Beam_Position");

                // Every flag is cleared first, so exactly one position ends up checked. Only the
                // new position's RadNChecked name is raised, built from the stored string.
                for (int i = 0; i < 10; i++)
                {
                    radioBtnCheck[i] = false;
                }

                radioBtnCheck[ind] = true;

                this.Prism_Hrs_Index = ind;

                this.CurrentIndexHrs = hrs_table[ind].ROW;

                NotifyPropertyChanged("Rad" + _beam_position + "Checked");
            }
        }

        public String CurrentIndexHrs
        {
            get
            {
                return current_index_hrs;
            }
            set
            {
                current_index_hrs = value;
                NotifyPropertyChanged("CurrentIndexHrs");
            }
        }

        public int Prism_Hrs_Index
        {
            get
            {
                return prism_index;
            }
            // Copies row prism_index of the hours table into Prism_Hrs_At_Index, then raises
            // Prism_Hrs_Position, whose text is derived from this index. An index outside 0 to 9
            // throws at the row lookup after prism_index has already been stored.
            set
            {
                prism_index = value;
                this.Prism_Hrs_At_Index = hrs_table[prism_index].ROW;
                NotifyPropertyChanged("Prism_Hrs_Position");
            }
        }

        public string Prism_Hrs_Position
        {
            get
            {
                // The {0:00} format pads to two digits, so index 2 reads "P03" and index 9 reads
                // "P10".
                return "P" + (String.Format("{0:00}",this.Prism_Hrs_Index + 1));
            }            
        }

        public string Prism_Hrs_At_Index
        {
            get
            {
                return prism_hrs_at_index;
            }
            set
            {
                prism_hrs_at_index = value;
                NotifyPropertyChanged("Prism_Hrs_At_Index");
            }
        }
        
        /// <summary>
        /// The RadNChecked setters store the flag without raising a notification.
        /// </summary>
        public bool Rad0Checked
        {
            get
            {
                return radioBtnCheck[0];
            }
            set
            {
                radioBtnCheck[0] = value;
            }
        }

        public bool Rad1Checked
        {
            get
            {
                return radioBtnCheck[1];
            }
            set
            {
                radioBtnCheck[1] = value;
            }
        }

        public bool Rad2Checked
        {
            get
            {
                return radioBtnCheck[2];
            }
            set
            {
                radioBtnCheck[2] = value;
            }
        }

        public bool Rad3Checked
        {
            get
            {
                return radioBtnCheck[3];
            }
            set
            {
                radioBtnCheck[3] = value;
            }
        }

        public bool Rad4Checked
        {
            get
            {
                return radioBtnCheck[4];
            }
            set
            {
                radioBtnCheck[4] = value;
            }
        }

        public bool Rad5Checked
        {
            get
            {
                return radioBtnCheck[5];
            }
            set
            {
                radioBtnCheck[5] = value;
            }
        }

        public bool Rad6Checked
        {
            get
            {
                return radioBtnCheck[6];
            }
            set
            {
                radioBtnCheck[6] = value;
            }
        }

        public bool Rad7Checked
        {
            get
            {
                return radioBtnCheck[7];
            }
            set
            {
                radioBtnCheck[7] = value;
            }
        }

        public bool Rad8Checked
        {
            get
            {
                return radioBtnCheck[8];
            }
            set
            {
                radioBtnCheck[8] = value;
            }
        }

        public bool Rad9Checked
        {
            get
            {
                return radioBtnCheck[9];
            }
            set
            {
                radioBtnCheck[9] = value;
            }
        }

        public MotorData Beam_Sep_Motor 
        {
            get
            {
                return beam_sep_motor;
            }
        }

        /// <summary>
        /// The X properties read the table filled by Set_Beam_Table; their setters discard any
        /// assigned value.
        /// </summary>
        public String X0
        {
            get
            {
                return _beam_table[0];
            }
            set
            {
            }
        }

        public String X1
        {
            get
            {
                return _beam_table[1];
            }
            set
            {
            }
        }

        public String X2
        {
            get
            {
                return _beam_table[2];
            }
            set
            {
            }
        }

        public String X3
        {
            get
            {
                return _beam_table[3];
            }
            set
            {
            }
        }

        public String X4
        {
            get
            {
                return _beam_table[4];
            }
            set
            {
            }
        }

        public String X5
        {
            get
            {
                return _beam_table[5];
            }
            set
            {
            }
        }

        public String X6
        {
            get
            {
                return _beam_table[6];
            }
            set
            {
            }
        }

        public String X7
        {
            get
            {
                return _beam_table[7];
            }
            set
            {
            }
        }

        public String X8
        {
            get
            {
                return _beam_table[8];
            }
            set
            {
            }
        }

        public String X9
        {
            get
            {
                return _beam_table[9];
            }
            set
            {
            }
        }

        /// <summary>
        /// With no subscribers PropertyChanged is null, and nothing is raised.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
