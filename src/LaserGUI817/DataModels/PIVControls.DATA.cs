/*
 * Backs the PIV controls with bindable state: energy ratio, delay, pulse separation, two
 * off-times, the offset and three coefficients of a cubic formula, and a ten-row table. Every
 * setter raises PropertyChanged, and the Off_Time1, formula and scaling setters also raise it for
 * UserDisplayedOfftime, whose value they feed. When PIVScalingEnabled is true, the shown off-time
 * is Off_Time1 minus a cubic in the internal frequency divided by 1000, and SetOffTime1Value adds
 * the same cubic to the user's entry. When it is false, both return Off_Time1. The frequency is
 * read from PULSECTRL.PUSLSE_DATA.INTERNAL_FREQ at each get.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using LaserGUI817;
using CommandList;
using LaserGUI817.ControlClasses;
using static LaserGUI817.ControlClasses.PulseControl;

namespace LaserGUI817.DataModels
{
    /// <summary>
    /// Contains all the data required for the laser PIV controls.
    ///     - Usage:
    ///       var controlsdata = new PIVControls_DATA();
    /// </summary>
    /// 
    public class PIVControls_DATA : INotifyPropertyChanged
    {
        // PropertyChanged to notify the owner gui when a property changes
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Ten rows built by the constructor. The indexer below reads and writes cells through it.
        /// </summary>
        public BindingList<Row_Data> PIV_Table;

        private string _energy_ratio;
        private string _delay;
        private string _pulse_sep_time;
        private string _off_time1;
        private string _off_time2;
        private string formula_offset;
        private string formula_A;
        private string formula_B;
        private string formula_C;
        /// <summary>
        /// The raw entry stored by the SetOffTime1Value setter and read only by its getter when
        /// scaling is on. Like the formula fields it starts null, which double.TryParse turns into
        /// 0.
        /// </summary>
        private string setofftimevalue;

        /// <summary>
        /// Off by default, so both off-time views pass Off_Time1 through until scaling is turned
        /// on.
        /// </summary>
        private bool pivScalingEnabled = false;
      
        //  Constructor
        public PIVControls_DATA()
        {
            // These five start empty, while the formula fields and setofftimevalue stay null.
            this._energy_ratio = String.Empty;
            this._delay = String.Empty;
            this._pulse_sep_time = String.Empty;
            this._off_time1 = String.Empty;
            this._off_time2 = String.Empty;

            this.PIV_Table = new BindingList<Row_Data>();
            // Rows are numbered 1 to 10. The first is labelled "1%" and the rest i*10 percent,
            // giving 10% through 90%.
            for (int i = 0; i < 10; i++)
            {
                if (i != 0)
                    this.PIV_Table.Add(new Row_Data(i + 1, (i * 10).ToString() + "%"));
                else
                    this.PIV_Table.Add(new Row_Data(i + 1, (i + 1).ToString() + "%"));
            }
        }

        public String Energy_Ratio
        {
            get
            {
                return this._energy_ratio;
            }
            set
            {
                this._energy_ratio = value;
                NotifyPropertyChanged("Energy_Ratio");
            }
        }
        /// <summary>
        /// Forwards to the cell of the Row_Data at that row. A row outside the table makes the
        /// BindingList throw ArgumentOutOfRangeException. The notification name joins row and
        /// column, e.g. row 2, column 3 raises "_23".
        /// </summary>
        public String this[Int32 row, Int32 column]
        {
            get
            {
                return this.PIV_Table[row][column];
            }
            set
            {
                this.PIV_Table[row][column] = value;
                NotifyPropertyChanged("_" + row + column);
            }
        }
        public String Delay
        {
            get
            {
                return this._delay;
            }
            set
            {
                this._delay = value;
                NotifyPropertyChanged("Delay");
            }
        }
        public String Pulse_Sep_Time
        {
            get
            {
                return this._pulse_sep_time;
            }
            set
            {
                this._pulse_sep_time = value;
                NotifyPropertyChanged("Pulse_Sep_Time");
            }
        }
        public String Off_Time1
        {
            get
            {
                return this._off_time1;
            }
            set
            {
                this._off_time1 = value;
                NotifyPropertyChanged("Off_Time1");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }
        public String Off_Time2
        {
            get
            {
                return this._off_time2;
            }
            set
            {
                this._off_time2 = value;
                NotifyPropertyChanged("Off_Time2");
            }
        }

        /// <summary>
        ///  constant a
        /// </summary>
        public String FormulaOffset
        {
            get
            {
                return this.formula_offset;
            }
            set
            {
                this.formula_offset = value;
                NotifyPropertyChanged("FormulaOffset");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }

        /// <summary>
        /// Linear term
        /// </summary>
        public String Formula_A
        {
            get
            {
                return this.formula_A;
            }
            set
            {
                this.formula_A = value;
                NotifyPropertyChanged("Formula_A");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }

        /// <summary>
        /// quadratic term
        /// </summary>
        public String Formula_B
        {
            get
            {
                return this.formula_B;
            }
            set
            {
                this.formula_B = value;
                NotifyPropertyChanged("Formula_B");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }

        /// <summary>
        /// qubic term
        /// </summary>
        public String Formula_C
        {
            get
            {
                return this.formula_C;
            }
            set
            {
                this.formula_C = value;
                NotifyPropertyChanged("Formula_C");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }


        ///<summary>
        /// the variable for displaying "user selected" offtimes
        ///</summary>
        public String UserDisplayedOfftime
        {
            get
            {
                // The TryParse results are not checked, so any unparsable or empty input counts as
                // 0.
                if (pivScalingEnabled)
                {
                    double ot, prf, offset1, A, B, C;

                    double.TryParse(Off_Time1, out ot);
                    double.TryParse(PULSECTRL.PUSLSE_DATA.INTERNAL_FREQ, out prf);

                    double.TryParse(FormulaOffset, out offset1);
                    double.TryParse(Formula_A, out A);
                    double.TryParse(Formula_B, out B);
                    double.TryParse(Formula_C, out C);

                    // Example: Off_Time1 "500", INTERNAL_FREQ "2000" (2 after the division),
                    // offset 10, A 5, B 1, C 0 gives 500 − 10 − 10 − 4 − 0 = 476, shown as "476".
                    return delayreversed(ot, prf / 1000, offset1, A, B, C);
                }
                else
                {
                    return Off_Time1;
                }
            }
            set
            {
                // The assigned value is discarded. Assigning only re-raises the notification, so
                // bindings re-read the computed getter.
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }

        public Boolean PIVScalingEnabled
        {
            get
            {
                return pivScalingEnabled;
            }
            set
            {
                pivScalingEnabled = value;
                NotifyPropertyChanged("PIVScalingEnabled");
                NotifyPropertyChanged("UserDisplayedOfftime");
            }
        }

        /// <summary>
        /// the variable for setting the offtimes when pivscalingenabled is true... 
        /// </summary>
        public String SetOffTime1Value
        {
            get
            {
                if (PIVScalingEnabled)
                {
                    double setofftime, prf, offset1, A, B, C;

                    double.TryParse(setofftimevalue, out setofftime);
                    double.TryParse(PULSECTRL.PUSLSE_DATA.INTERNAL_FREQ, out prf);

                    double.TryParse(FormulaOffset, out offset1);
                    double.TryParse(Formula_A, out A);
                    double.TryParse(Formula_B, out B);
                    double.TryParse(Formula_C, out C);

                    // Example: an entry of "476" with the same frequency and coefficients as above
                    // gives 476 + 10 + 10 + 4 = 500. For whole-number results this undoes
                    // UserDisplayedOfftime.
                    return delayformula(prf / 1000, setofftime, offset1, A, B, C);
                }
                else
                {
                    // With scaling off, the stored entry is ignored and Off_Time1 is returned.
                    return Off_Time1;
                }
            }
            set
            {
                setofftimevalue = value;
                NotifyPropertyChanged("SetOffTime1Value");
            }
        }

        /// <summary>
        /// Adds the offset and the cubic in prf to delay. Results from 0 to 10000 are kept,
        /// negatives become 0 and anything above 10000 becomes 2800, then the fraction is dropped.
        /// Examples: −3 gives "0", 9999.7 gives "9999", 10001 gives "2800".
        /// </summary>
        public string delayformula(double prf, double delay, double offset, double paramA, double paramB, double paramC)
        {
            double calcval = delay + offset + paramA * prf + paramB * Math.Pow(prf, 2) + paramC * Math.Pow(prf, 3);

            if (calcval < 0)
            {
                calcval = 0.0;
            }
            else if (calcval > 10000)
            {
                calcval = 2800;
            }

            return ((int)calcval).ToString();
        }

        /// <summary>
        /// Subtracts the offset and the cubic in prf from offtime. Unlike delayformula nothing is
        /// clamped, so the result can be negative, and the cast cuts the fraction toward zero (−2.7
        /// gives "-2").
        /// </summary>
        private string delayreversed(double offtime, double prf, double offset, double paramA, double paramB, double paramC)
        {
            double calcval = offtime - offset - paramA * prf - paramB * Math.Pow(prf, 2) - paramC * Math.Pow(prf, 3);

            return ((int)calcval).ToString();
        }

        //  NotifyPropertyChanged will raise the PropertyChanged event, passing the source property that is being updated.
        private void NotifyPropertyChanged(String name)
        {
            // With no subscribers the event is null and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
