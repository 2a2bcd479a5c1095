/*
 * A notifying row: a name fixed at construction and a ROW text that raises PropertyChanged on each
 * set, even when the value is unchanged.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class Data : INotifyPropertyChanged
    {
        private String _row=String.Empty, _rowname=String.Empty;

        public Data() { }

        public Data(String rowname)
        {
            this._rowname = rowname;
        }

        /// <summary>
        /// Read-only; it stays empty when the parameterless constructor is used.
        /// </summary>
        public String RowName
        { get { return _rowname; }}

        public String ROW
        {
            get
            {
                return _row;
            }
            set
            {
                this._row = value;
                this.NotifyPropertyChanged("ROW");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
