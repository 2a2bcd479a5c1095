/*
 * Holds the burst settings shown in the GUI and reports changes through PropertyChanged for data
 * binding. The settings are a table of up to 20 power-monitor rows, the pulse count, the burst
 * frequency and the RGH group values. Rows are added and removed only at the end, through
 * AddTableRow and DeleteTableRow, which also re-raise the CanAddRow and CanDeleteRow
 * notifications. Cells are read and written through the two-index indexer, and writing any cell of
 * row 0 marks Burst_Value_Read. Reset returns the mode flags and pulse count to their starting
 * values but leaves the table, the frequency values and the RGH strings alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using LaserGUI817.ControlClasses;

namespace LaserGUI817.DataModels
{
    public class BurstControl_Data : INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// Rows of the burst table; AddTableRow caps it at 20 entries, and each row is read and
        /// written by column through the indexer.
        /// </summary>
        private List<Power_Mon_Data.PMon_Row> burst_table;
        /// <summary>
        /// Written only by the CanAddRow and CanDeleteRow setters; the getters compute their answer
        /// from the table size instead.
        /// </summary>
        private bool can_add_rows = true, can_delete_rows = false;
        private string no_pulse = "0";
        /// <summary>
        /// last_burst_read turns true when row 0 is written through the indexer and back to false
        /// on Reset.
        /// </summary>
        private bool burst_mode_single = true, last_burst_read = false;
        private bool continuous_on = false;
        private bool rgh_burst_mode_single = false;
        private bool rgh_continuous_on = false;
        private bool rgh_enabled = false;
        private bool has_timing_board = true;
        private string pcwin1Default = "400";
        private string rgh_no_pulse_grpA = string.Empty;
        private string rgh_no_pulse_grpB = string.Empty;
        private string rgh_pulse_interval = string.Empty;
        private string rgh_group_delays = string.Empty;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Public Properties

        /// <summary>
        /// Plain flag with no change notification; the indexer sets it when row 0 is written and
        /// Reset clears it.
        /// </summary>
        public bool Burst_Value_Read
        {
            get
            {
                return last_burst_read;
            }
            set
            {
                last_burst_read = value;
            }
        }

        /// <summary>
        /// Plain flag with no notification, so bound views do not see changes made here; Reset puts
        /// it back to true.
        /// </summary>
        public bool Single_Burst_Mode
        {
            get
            {
                return burst_mode_single;
            }
            set
            {
                burst_mode_single = value;
            }
        }

        public bool RGH_Single_Burst_Mode
        {
            get
            {
                return rgh_burst_mode_single;
            }
            set
            {
                rgh_burst_mode_single = value;
                NotifyPropertyChanged("RGH_Single_Burst_Mode");
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no notification fires and bound views keep their
        /// old values until the properties are set through their setters.
        /// </summary>
        public void Reset()
        {
            last_burst_read = false;
            can_add_rows = true;
            can_delete_rows = false;
            burst_mode_single = true;
            continuous_on = false;
            rgh_enabled = false;
            has_timing_board = true;
            rgh_burst_mode_single = false;
            rgh_continuous_on = false;
            no_pulse = "0";
        }

        public bool  Continuous_ON
        {
	        get { return continuous_on; }
	        set { continuous_on = value;
                    NotifyPropertyChanged("Continuous_ON");
                }
        }

        public bool RGH_Continuous_ON
        {
            get { return rgh_continuous_on; }
            set
            {
                rgh_continuous_on = value;
                NotifyPropertyChanged("RGH_Continuous_ON");
            }
        }

        /// <summary>
        /// The setter swaps the whole list without notifying and without refreshing the add and
        /// delete flags.
        /// </summary>
        public List<Power_Mon_Data.PMon_Row> Burst_Table
        {
            get { return burst_table; }
            set { burst_table = value; }

        }

        #endregion

        #region Contsructor

        /// <summary>
        /// Starts with an empty table, pulse count and frequency "0" (so Brf_Period reads 0), a
        /// minimum period of 1000 and Last_Table_Entry at -1.
        /// </summary>
        public BurstControl_Data()
        {
            burst_table = new List<Power_Mon_Data.PMon_Row>();
            No_Pulse_Per_Burst = "0";
            Brf_Freq = "0";
            Brf_Minimum_Period = 1000;
            Last_Table_Entry = -1;
            brfscalefactor = 5;

        }

        #endregion

        #region Table Operations

        /// <summary>
        /// Row and column index straight into the list and then the row, so a row outside the list
        /// throws from List. Writing any column of row 0 also sets Burst_Value_Read.
        /// </summary>
        public string this[int row, int column]
        {
            get 
            {
                return burst_table[row][column];
            }
            set 
            {
                burst_table[row][column] = value;
                if (row == 0)
                {
                    Burst_Value_Read = true;
                }
            }
        }

        /// <summary>
        /// The getter is true while fewer than 20 rows exist. The setter stores a value the getter
        /// never reads; it exists to raise CanAddRow for bound controls.
        /// </summary>
        public bool CanAddRow
        {
            get
            {
                return burst_table.Count < 20;
            }
            set
            {
                can_add_rows = value;
                NotifyPropertyChanged("CanAddRow");
            }
        }

        /// <summary>
        /// The getter is true once at least one row exists; like CanAddRow, the setter only serves
        /// to raise the notification.
        /// </summary>
        public bool CanDeleteRow
        {
            get
            {
                return burst_table.Count > 0;
            }
            set
            {
                can_delete_rows = value;
                NotifyPropertyChanged("CanDeleteRow");
            }
        }

        /// <summary>
        /// Appends at the end, passing the row's position and a one-based label, so with 3 rows it
        /// adds PMon_Row(3, "4"), and sets WriteBack on the new row. At 20 rows nothing is added
        /// and only the flags are refreshed.
        /// </summary>
        public void AddTableRow()
        {
            if (burst_table.Count < 20)
            {
                burst_table.Add(new Power_Mon_Data.PMon_Row(burst_table.Count, (burst_table.Count + 1).ToString()));
                burst_table[burst_table.Count - 1].WriteBack = true;
                if (burst_table.Count < 20)
                {
                    CanAddRow = true;
                }
                else
                {
                    CanAddRow = false;
                }
                CanDeleteRow = true;
            }
            else
            {
                CanAddRow = false;
                CanDeleteRow = true;
            }
            
        }

        /// <summary>
        /// Removes only the last row, so the remaining rows keep their position numbers. On an
        /// empty table it only refreshes the flags.
        /// </summary>
        public void DeleteTableRow()
        {
            if (burst_table.Count > 0)
            {
                burst_table.RemoveAt(burst_table.Count - 1);
                if (burst_table.Count > 0)
                {
                    CanDeleteRow = true;
                }
                else
                {
                    CanDeleteRow = false;
                }
                CanAddRow = true;
            }
            else
            {
                CanDeleteRow = false;
                CanAddRow = true;
            }

        }

        #endregion

        public string No_Pulse_Per_Burst
        {
            get { return no_pulse; }
            set
            {
                no_pulse = value;
                NotifyPropertyChanged("No_Pulse_Per_Burst");
            }
        }

        public string Brf_Freq { get; set; }

        public double Brf_Minimum_Period { get; set; }

        public int Last_Table_Entry { get; set; }

        /// <summary>
        /// Parses Brf_Freq and returns its reciprocal. Text that is zero or cannot be parsed yields
        /// 0 instead of a division by zero; for example "2000" gives 0.0005 and "abc" gives 0.
        /// </summary>
        public double Brf_Period
        {
            get
            {
                double BrfFrequency;
                double.TryParse(Brf_Freq, out BrfFrequency);

                if (BrfFrequency == 0)
                    return 0;
                else
                    return 1 / BrfFrequency;
            }
        }

        /// <summary>
        /// Set to 5 by the constructor; stored without notification.
        /// </summary>
        public int brfscalefactor
        { get; set; }

        #region RGH Power Control Variables

        /// <summary>
        /// This setter and the RGH setters below raise PropertyChanged on every set, even when the
        /// value is unchanged.
        /// </summary>
        public bool RGH_Enabled
        {
            get { return rgh_enabled; }
            set
            {
                rgh_enabled = value;
                NotifyPropertyChanged("RGH_Enabled");
            }
        }

        public string RGH_No_Pulses_GrpA
        {
            get { return rgh_no_pulse_grpA; }
            set
            {
                rgh_no_pulse_grpA = value;
                NotifyPropertyChanged("RGH_No_Pulses_GrpA");
            }
        }

        public string RGH_No_Pulses_GrpB
        {
            get { return rgh_no_pulse_grpB; }
            set
            {
                rgh_no_pulse_grpB = value;
                NotifyPropertyChanged("RGH_No_Pulses_GrpB");
            }
        }

        public string RGH_Group_Delay
        {
            get { return rgh_group_delays; }
            set
            {
                rgh_group_delays = value;
                NotifyPropertyChanged("RGH_Group_Delay");
            }
        }

        public string RGH_Pulse_Interval
        {
            get { return rgh_pulse_interval; }
            set
            {
                rgh_pulse_interval = value;
                NotifyPropertyChanged("RGH_Pulse_Interval");
            }
        }

        /// <summary>
        /// Defaults to "400"; Reset does not touch it.
        /// </summary>
        public string PC_Win1_Default
        {
            get { return pcwin1Default; }
            set
            {
                pcwin1Default = value;
                NotifyPropertyChanged("PC_Win1_Default");
            }
        }

        public bool RGH_Has_Timing_Board
        {
            get { return has_timing_board; }
            set
            {
                has_timing_board = value;
                NotifyPropertyChanged("RGH_Has_Timing_Board");
            }
        }

        #endregion

        /// <summary>
        /// The null check lets setters run before any view has subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            } 
        } 
    }
}
