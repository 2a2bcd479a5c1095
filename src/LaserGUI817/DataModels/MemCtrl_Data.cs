/*
 * Tracks a save progress value for binding and raises PropertyChanged through a private backing
 * event, which the public event's add and remove accessors forward to.
 */
using System;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class MemCtrl_Data : INotifyPropertyChanged
    {
        private event PropertyChangedEventHandler PropertyChangedEvent;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this.PropertyChangedEvent += value;
            }
            remove
            {
                this.PropertyChangedEvent -= value;
            }
        }

        /// <summary>
        /// Clears the field directly, so no change is raised and bound views keep the old progress
        /// until SaveProgress is next set.
        /// </summary>
        public void Reset()
        {
            this.saveprogress = 0.0;
        }
        double saveprogress;
        public double SaveProgress
        {
            get { return this.saveprogress; }
            set
            {
                this.saveprogress = value;
                NotifyPropertyChanged("SaveProgress");
            }
        }


        void NotifyPropertyChanged(String name)
        {
            if (this.PropertyChangedEvent != null)
            {
                this.PropertyChangedEvent(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
