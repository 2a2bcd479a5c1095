using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace LaserGUI817.DataModels
{
    /// <summary>
    /// Contains all the data about an AutoCrystal
    ///     The AutoCrystal Data is a set of data pertaining to a specific two position crystal.
    /// </summary>
    /// 

    public class AutoCrystal_Data : INotifyPropertyChanged
    {
        // PropertyChanged to notify the owner gui when a property changes
        public event PropertyChangedEventHandler PropertyChanged;
        private String minwave;
        private String midwave;
        private String maxwave;
        private String homeawave;
        private String homebwave;
        private String scale;
        
        private int number;
        /// <summary>
        /// Shared by all instances and incremented by the constructor. As a ushort in the default
        /// unchecked context it wraps to 0 after 65535, so numbers then repeat.
        /// </summary>
        static ushort count;
        /// <summary>
        /// Starts true, so a new crystal uses the split min–mid–max range until told otherwise.
        /// </summary>
        private Boolean multipleTuningRanges = true;

        /// <summary>
        /// The first crystal built gets CrystalNumber 1, the next 2, and so on. The strings are
        /// stored as given, with no parsing or checks.
        /// </summary>
        public AutoCrystal_Data(String minwave, String midwave, String maxwave, String homeawave, String hombebwave,
                                    String scale)
        {
            this.number = ++AutoCrystal_Data.count;

            this.minwave = minwave;
            this.midwave = midwave;
            this.maxwave = maxwave;
            this.homeawave = homeawave;
            this.homebwave = hombebwave;
           
            this.scale = scale;
           
        }

      

        public Boolean HomeBWith1stRange
        {
            get
            {
                double mintest = Convert.ToDouble(MinWavelength);
                double midtest = Convert.ToDouble(MidWavelength);
                double homeBtest = Convert.ToDouble(HomeBWavelength);

                // With one range this is always true. Otherwise HomeB must lie inside the first
                // range, bounds included. Example: min 700 and mid 850 give true for HomeB 800 and
                // false for 900.
                return (!this.MultipleTuningRanges) || (this.MultipleTuningRanges && ((homeBtest >= mintest) && (homeBtest <= midtest)));
            }
        }

            
        /// <summary>
        /// subrange comes from the bounds alone, whatever MultipleTuningRanges is: 0 for min ≤ WL ≤
        /// mid, 1 for mid &lt; WL ≤ max, -1 otherwise. Only the return value depends on the flag.
        /// Example: min 700, mid 850, max 1000 and WL 900 give subrange 1, returning true with
        /// multiple ranges but false with one.
        /// </summary>
        public Boolean TargetWL_Within_Range(double WL, out int subrange)
        {
            double mintest = Convert.ToDouble(MinWavelength);
            double midtest = Convert.ToDouble(MidWavelength);
            double maxtest = Convert.ToDouble(MaxWavelength);

            if ((WL >= mintest) && (WL <= midtest))
                 subrange = 0;
            else if ((WL > midtest) && (WL <= maxtest))
                 subrange = 1;
            else
            {
                subrange = -1;
            }

            if (this.MultipleTuningRanges)
            {
                return ((WL >= mintest) && (WL <= maxtest));
            }
            else
                return ((WL >= mintest) && (WL <= midtest));            
        }

     

        public int CrystalNumber
        {
            get
            {
                return this.number;
            }
            set
            {
                // Setting the number raises no PropertyChanged and leaves the shared counter
                // untouched.
                number = value;
            }
        }

        public Boolean MultipleTuningRanges
        {
            get
            {
                return multipleTuningRanges;
            }
            set
            {
                multipleTuningRanges = value;
                NotifyPropertyChanged("MultipleTuningRanges");
                NotifyPropertyChanged("HomeBWith1stRange");

            }
        }

        public String MinWavelength
        {
            get
            {
                return this.minwave;
            }
            set
            {
                this.minwave = value;
                NotifyPropertyChanged("MinWavelength");
                NotifyPropertyChanged("HomeBWith1stRange");
            }
        }
        public String MidWavelength
        {
            get
            {
                return this.midwave;
            }
            set
            {
                this.midwave = value;
                NotifyPropertyChanged("MidWavelength");
                NotifyPropertyChanged("HomeBWith1stRange");
            }
        }
        public String MaxWavelength
        {
            get
            {
                return this.maxwave;
            }
            set
            {
                this.maxwave = value;
                NotifyPropertyChanged("MaxWavelength");
                NotifyPropertyChanged("HomeBWith1stRange");
            }
        }

        public String HomeAWavelength
        {
            get
            {
                return this.homeawave;
            }
            set
            {
                this.homeawave = value;
                // No derived property here reads HomeA, so only its own name is raised.
                NotifyPropertyChanged("HomeAWavelength");
            }
        }
        public String HomeBWavelength
        {
            get
            {
                return this.homebwave;
            }
            set
            {
                this.homebwave = value;
                NotifyPropertyChanged("HomeBWavelength");
                NotifyPropertyChanged("HomeBWith1stRange");
            }
        }

        public String Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
                NotifyPropertyChanged("Scale");
            }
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
