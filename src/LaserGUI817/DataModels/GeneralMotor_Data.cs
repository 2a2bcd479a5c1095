/*
 * Holds shutter interlock flags in a sixteen-slot bool array and exposes slots 0 to 7 as bindable
 * properties that raise PropertyChanged when set. Slots 0 to 4 each back one named lock, while
 * slots 5 to 7 are read and written together through ShutterLock_Enabled. ShutterData hands out
 * and replaces the whole array, so writes made through it raise no notification.
 */
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    public class GeneralMotor_Data : INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        bool[] shutterInterlock;
        public GeneralMotor_Data()
        {
            shutterInterlock = new bool[16];
        }
        /// <summary>
        /// The same array instance is returned and stored. The properties below index up to slot 7,
        /// so a replacement needs at least eight elements, and assigning here announces no change.
        /// </summary>
        public bool[] ShutterData
        {
            get { return this.shutterInterlock; }
            set { this.shutterInterlock = value; }
        }

        /// <summary>
        /// Reads true only when slots 5, 6 and 7 are all false. The setter writes one value into
        /// all three, so setting false makes it read true and setting true makes it read false.
        /// </summary>
        public bool ShutterLock_Enabled
        {
            get 
            {
                if(this.shutterInterlock[7] || this.shutterInterlock[6] || this.shutterInterlock[5])
                {
                    return false;
                }
                else
                {
                    return true;
                }
               
            }
            set 
            {
                this.shutterInterlock[7] = this.shutterInterlock[6] = this.shutterInterlock[5] = value;
                NotifyPropertyChanged("ShutterLock_Enabled");
            }
        }

        public bool PMShutterLock
        {
            get { return this.shutterInterlock[0]; }
            set 
            {
                
                this.shutterInterlock[0] = value;
                NotifyPropertyChanged("PMShutterLock");
            }
        }

        public bool BeamShutterLock
        {
            get { return this.shutterInterlock[1]; }
            set
            {
                
                this.shutterInterlock[1] = value;
                NotifyPropertyChanged("BeamShutterLock");
            }
        }

        public bool XShutterLock
        {
            get { return this.shutterInterlock[2]; }
            set
            {
               
                this.shutterInterlock[2] = value;
                NotifyPropertyChanged("XShutterLock");
            }
        }

        public bool YShutterLock
        {
            get { return this.shutterInterlock[3]; }
            set
            {
                
                this.shutterInterlock[3] = value;
                NotifyPropertyChanged("YShutterLock");
            }
        }

        public bool PAShutterLock
        {
            get { return this.shutterInterlock[4]; }
            set
            {
                
                this.shutterInterlock[4] = value;
                NotifyPropertyChanged("PAShutterLock");
            }
        }

       
        

        /// <summary>
        /// The names passed here must match the property names exactly, or bound views will not
        /// refresh.
        /// </summary>
        void NotifyPropertyChanged(string name) 
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
