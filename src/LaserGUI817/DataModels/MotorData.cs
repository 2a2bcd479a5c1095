/*
 * Holds the settings and movement state of one motor for data binding; most setters raise
 * PropertyChanged. An eight-entry bool array, Mapping, is the shared store behind the board ID
 * (entries 0 to 2), Channel (3), Home_Enabled (4), Encoder_Enabled (5) and Enabled (6 and 7).
 * MappingData turns that array into hex text through Com_Utility. Assigning Mapping replaces the
 * array and then pushes its entries back through those property setters so bound views refresh.
 * Enum-valued properties such as Current, MICRO_Step and Direction also update a derived index or
 * flag when set.
 */
using System;
using System.ComponentModel;
using System.Windows;
using LaserGUI817.ControlClasses;

namespace LaserGUI817.DataModels
{
    public class MotorData : INotifyPropertyChanged
    {
        #region Private Members

        private string speed_div = string.Empty;
        /// <summary>
        /// The indices start at -1, the same value the index converters return for None or an
        /// unknown setting.
        /// </summary>
        private int micro_step_index = -1, current_index = -1, chan_index = -1;
        private string home_range = string.Empty;
        private string home_pos = string.Empty;
        private string motor_index = string.Empty;
        private bool movement = false;
        private MotorControl._Current current;
        private MotorControl.MicroStep microstep;
        private MotorControl.Dir dir;
        private bool _dir = false;
        /// <summary>
        /// Created with eight entries, and every bit accessor indexes it directly, so a shorter
        /// array assigned through Mapping throws on the first out-of-range access.
        /// </summary>
        private bool[] mapping;
        /// <summary>
        /// stepsTomove, maxIndex, minIndex and resetIndexVal start at -1; offset and
        /// stepsLeftToMove start at 0.
        /// </summary>
        private int offset = 0, stepsLeftToMove = 0, stepsTomove = -1, maxIndex = -1, minIndex = -1, resetIndexVal = -1;
        private bool movingTimerON = false;
        
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        #region Ctor

        public MotorData()
        {
            mapping = new bool[8];

        }

        #endregion

        #region Public Properties

        public string Name { get; set; }

        /// <summary>
        /// The setter stores the new array first, then calls each bit setter so each raises its
        /// notification. Enabled is written as Mapping[6] &amp;&amp; Mapping[7], so both entries
        /// end up equal; for example, entry 6 true and entry 7 false both become false.
        /// </summary>
        public bool[] Mapping
        {
            get
            {
                return mapping;
            }
            set
            {
                mapping = value;
                Encoder_Enabled = Mapping[5];
                Home_Enabled = Mapping[4];
                Channel = Mapping[3];
                Enabled = Mapping[6] && Mapping[7];
            }
        }

        /// <summary>
        /// One byte of hex text built from the array by Com_Utility. It is recomputed on every
        /// read, and no notification fires when bits change.
        /// </summary>
        public string MappingData
        {
            get
            {
                return Com_Utility.BoolToHex(Mapping, Com_Utility.DATA_SIZE.Byte);
            }
        }


        public bool Encoder_Enabled
        {
            get { return Mapping[5]; }
            set { Mapping[5] = value; NotifyPropertyChanged("Encoder_Enabled"); }
        }

        public bool Home_Enabled
        {
            get { return Mapping[4]; }
            set { Mapping[4] = value; NotifyPropertyChanged("Home_Enabled"); }
        }

        /// <summary>
        /// Also keeps Channel_Index in step: 1 when entry 3 is set and 0 otherwise, so a bound
        /// selector follows the bit.
        /// </summary>
        public bool Channel
        {
            get { return Mapping[3]; }
            set
            {
                Mapping[3] = value;
                NotifyPropertyChanged("Channel");
                if (Mapping[3])
                    Channel_Index = 1;
                else
                    Channel_Index = 0;
            }
        }

        public int Channel_Index
        {
            get { return chan_index; }
            set { chan_index = value; NotifyPropertyChanged("Channel_Index"); }
        }

        /// <summary>
        /// The getter turns Mapping into a byte value through Com_Utility and keeps the remainder
        /// modulo 8, which gives 0 to 7. The setter converts the value to a bool array the same way
        /// and copies only its first three entries into Mapping[0..2], leaving entries 3 to 7 as
        /// they were.
        /// </summary>
        public int BoardID
        {
            get
            {
                return Com_Utility.HexToInt(Com_Utility.BoolToHex(Mapping, Com_Utility.DATA_SIZE.Byte)) % 8;
            }
            set
            {
                var idBool = Com_Utility.HexToBoolArray(Com_Utility.IntToHex(value), Com_Utility.DATA_SIZE.Byte);
                for (int i = 0; i < 3; i++)
                {
                    Mapping[i] = idBool[i];
                }
                NotifyPropertyChanged("BoardID");
            }
        }

        public bool Movement
        {
            get { return movement; }
            set { movement = value; NotifyPropertyChanged("Movement"); }
        }

        /// <summary>
        /// The getter is true only when entries 6 and 7 are both false; the setter writes the same
        /// value to both entries.
        /// </summary>
        public bool Enabled
        {
            get { return !(Mapping[7] || Mapping[6]); }
            set { Mapping[7] = Mapping[6] = value; NotifyPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// CCW sets Reverse to true and CW sets it to false; any other value leaves Reverse as it
        /// was. Direction is notified after Reverse.
        /// </summary>
        public MotorControl.Dir Direction
        {
            get { return dir; }
            set
            {
                dir = value;
                if (dir == MotorControl.Dir.CCW)
                    Reverse = true;
                else if (dir == MotorControl.Dir.CW)
                    Reverse = false;
                NotifyPropertyChanged("Direction");
            }
        }

        public bool Reverse
        {
            get { return _dir; }
            set { _dir = value; NotifyPropertyChanged("Reverse"); }
        }

        public string SpeedDiv
        {
            get { return speed_div; }
            set { speed_div = value; NotifyPropertyChanged("SpeedDiv"); }
        }

        public int MICRO_Step_Index
        {
            get { return micro_step_index; }
            set { micro_step_index = value; NotifyPropertyChanged("MICRO_Step_Index"); }
        }

        /// <summary>
        /// Raises no notification of its own; the view refreshes through MICRO_Step_Index, which
        /// micro_to_index derives from the new value.
        /// </summary>
        public MotorControl.MicroStep MICRO_Step
        {
            get { return microstep; }
            set
            {
                microstep = value;
                MICRO_Step_Index = micro_to_index(microstep);
            }
        }

        public int Current_Index
        {
            get { return current_index; }
            set { current_index = value; NotifyPropertyChanged("Current_Index"); }
        }

        public string HomeRange
        {
            get { return home_range; }
            set { home_range = value; NotifyPropertyChanged("HomeRange"); }
        }

        public string HomePos
        {
            get { return home_pos; }
            set { home_pos = value; NotifyPropertyChanged("HomePos"); }
        }

        public string MotorIndex
        {
            get { return motor_index; }
            set { motor_index = value; NotifyPropertyChanged("MotorIndex"); }
        }

        public int MotorOffset
        {
            get { return offset; }
            set { offset = value; NotifyPropertyChanged("MotorOffset"); }
        }

        public int MaxMoveIndex
        {
            get { return maxIndex; }
            set { maxIndex = value; NotifyPropertyChanged("MaxMoveIndex"); }
        }

        public int MinMoveIndex
        {
            get { return minIndex; }
            set { minIndex = value; NotifyPropertyChanged("MinMoveIndex"); }
        }

        /// <summary>
        /// The difference of the two limits, computed on each read and never notified. With both
        /// limits at their starting -1 it is 0; with min 10 and max 250 it is 240.
        /// </summary>
        public int MovementRange
        {
            get { return MaxMoveIndex - MinMoveIndex; }
        }

        public int StepLeftToMove
        {
            get { return stepsLeftToMove; }
            set { stepsLeftToMove = value; NotifyPropertyChanged("StepLeftToMove"); }
        }

        public int StepToMove
        {
            get { return stepsTomove; }
            set { stepsTomove = value; NotifyPropertyChanged("StepToMove"); }
        }

        public int ResetIndexValue
        {
            get { return resetIndexVal; }
            set { resetIndexVal = value; NotifyPropertyChanged("ResetIndexValue"); }
        }
        
        /// <summary>
        /// Plain flag with no notification, unlike its neighbours.
        /// </summary>
        public bool MovementTimerOn
        {
            get { return movingTimerON; }
            set { movingTimerON = value; }
        }

        /// <summary>
        /// Like MICRO_Step, this notifies only through Current_Index, which current_to_index fills.
        /// </summary>
        public MotorControl._Current Current
        {
            get { return current; }
            set
            {
                current = value;
                Current_Index = current_to_index(current);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Maps each current setting to an index that rises as the current falls: _1Amp gives 0,
        /// _4_5Amp 1, _3_4Amp 2, and so on down to _25mA at 7. None and any unlisted value give -1.
        /// </summary>
        private int current_to_index(MotorControl._Current cur)
        {
            int result = -1;
            switch (cur)
            {
                case MotorControl._Current.None
                    : result = -1; break;
                case MotorControl._Current._25mA
                    : result = 7; break;
                case MotorControl._Current._50mA
                    : result = 6; break;
                case MotorControl._Current._250mA
                    : result = 5; break;
                case MotorControl._Current._3_10Amp
                    : result = 4; break;
                case MotorControl._Current._1_2Amp
                    : result = 3; break;
                case MotorControl._Current._3_4Amp
                    : result = 2; break;
                case MotorControl._Current._4_5Amp
                    : result = 1; break;
                case MotorControl._Current._1Amp
                    : result = 0; break;
                default: result = -1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Full gives 0, Half 1, Quarter 2 and Eighth 3; None and any unlisted value give -1.
        /// </summary>
        private int micro_to_index(MotorControl.MicroStep step)
        {
            int result = -1;
            switch (step)
            {
                case MotorControl.MicroStep.None
                    : result = -1; break;
                case MotorControl.MicroStep.Eighth
                    : result = 3; break;
                case MotorControl.MicroStep.Quarter
                    : result = 2; break;
                case MotorControl.MicroStep.Half
                    : result = 1; break;
                case MotorControl.MicroStep.Full
                    : result = 0; break;
                default:
                    result = -1;
                    break;
            }
            return result;
        }

        /// <summary>
        /// The null check lets setters run before anything has subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        } 

        #endregion
    }
}
