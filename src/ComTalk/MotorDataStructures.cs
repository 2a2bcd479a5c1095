/*
 * Plain data holders for motor configuration with no behaviour of their own. A container keeps a
 * list of motor entries, and each entry carries its name, enabled flag, position, hour counters
 * and a settings object. The settings object holds a list of choices, each pairing a display
 * string with an index number.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Ninject;

namespace ComTalk
{
    public class MotorDataStructures
    {
        /// <summary>
        /// Initialised to an empty list, so callers can add entries without creating the list
        /// first.
        /// </summary>
        public List<MotorListItem> motorlist = new List<MotorListItem>();
    }

    public class MotorListItem
    {
        public bool enabled { get; set; }
        public string motorname { get; set; }
        public MotorSetting setting { get; set; }
        public int currentposition  { get; set; }
        public int motorhours { get; set; }
        public int motorhourshistory { get; set; }
    }

    //small class for setting values
    public class MotorSetting
    {
        public string type {get; set;}
        public int speed_divisor { get; set; }
        public bool reversedirection			{ get; set; }
        public bool encoder			{ get; set; }
		public bool home_switch		{ get; set; }
		public bool channel			{ get; set; }
		public int boardID			{ get; set; }
        public int microstepchoice			{ get; set; }
        public SettingChoiceList microstepchoicelist { get; set; }
        public int currentsetting { get; set; }
        public int indexcount { get; set; }
      
    }

    public class SettingChoiceList
    {
        public List<SettingChoice> list { get; set; } 
    }

    public class SettingChoice
    {
        public string listedvalue {get; set;}
        public int choiceindex {get; set;}

        public SettingChoice(string value, int choice)
        {
            listedvalue = value;
            choiceindex = choice;
        }
    }
}
