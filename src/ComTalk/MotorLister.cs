/*
 * Holds shared motor configuration in static fields: display names, current and microstep option
 * strings, board and channel choices, and defaults for speed, position and hours. The static
 * constructor fills these arrays and then calls InitializeChoices, which turns the first four
 * current and microstep strings into SettingChoice lists. InitializeMotors reads those lists, so
 * it relies on the constructor having run, and builds five default motor entries in a new
 * MotorDataStructures.
 */
namespace ComTalk
{
    using System.Collections.Generic;

    public static class MotorLister
    {
        public static MotorDataStructures mymotors;
        private static int speedfactor;
        public static int initialindex;
        public static int initialmotorhours;
        public static int motorhourhistory;
        public static string[] motornamelist;
        public static string[] motornamelist2;
        public static string[] motortypelist;
        public static List<SettingChoice> currrentchoices;
        public static List<SettingChoice> microstepchoices;
        public static List<string> EnabledMotorList;
        public static string[] currentchoicelist;
        public static string[] microstepchoicelist;
        public static string[] boardchoicelist;
        public static string[] channellist;

        static MotorLister()
        {
            speedfactor = 20;
            initialindex = 30000;
            initialmotorhours = 0;
            motorhourhistory = 0;
            motornamelist = new string[] { "Phase Match", "Beam Separation", "X Motor", "Y Motor", "Power Attenuator" };
            motornamelist2 = new string[] { "Phase Match", "Beam Separation", "X Motor", "Y Motor", "Power Attenuator", "Gen Mtr 1", "Gen Mtr 2", "Gen Mtr 3" };
            motortypelist = new string[] { "Phase Match", "Beam Separation", "X Motor", "Y Motor", "Power Attenuator" };
            currrentchoices = new List<SettingChoice>();
            microstepchoices = new List<SettingChoice>();
            EnabledMotorList = new List<string>();
            currentchoicelist = new string[] { "1A", "4/5A", "3/4A", "1/2A", "3/10mA", "250mA", "50mA", "25mA" };
            microstepchoicelist = new string[] { "full step", "half-step", "quarter step", "eighth step" };
            boardchoicelist = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
            channellist = new string[] { "Channel-0,J7", "Channel-1,J6" };
            InitializeChoices();
        }

        public static void InitializeChoices()
        {
            // Once the microstep list holds as many choices as there are microstep strings (four),
            // repeat calls return early instead of adding duplicate entries.
            if (microstepchoices.Count >= microstepchoicelist.Length)
            {
                return;
            }
            SettingChoice choice;
            SettingChoice choice2;
            // Only the first four current strings become choices, matching the four microstep
            // strings, and each choice's index equals its position x.
            for (int x = 0; x < 4; x++)
            {
                choice = new SettingChoice(currentchoicelist[x], x);
                choice2 = new SettingChoice(microstepchoicelist[x], x);
                currrentchoices.Add(choice);
                microstepchoices.Add(choice2);
            }
        }

        public static void InitializeMotors()
        {
            // A new instance replaces any earlier one, so each call discards previous motor state.
            mymotors = new MotorDataStructures();
            mymotors.motorlist.Clear();
            // Five motors, one for each motornamelist entry; the extra names in motornamelist2 are
            // not used here.
            for (int p = 0; p < 5; p++)
            {
                MotorListItem item = new MotorListItem();
                MotorSetting setting = new MotorSetting();
                SettingChoiceList list = new SettingChoiceList();
                // Every setting's choice list refers to the same microstepchoices list object, so
                // a change to that list shows up in all motors.
                list.list = microstepchoices;
                item.motorname = motornamelist[p];
                item.enabled = false;
                setting.boardID = 0;
                setting.channel = true;
                // Element 3 is "1/2A", whose choiceindex is 3.
                setting.currentsetting = currrentchoices[3].choiceindex;
                setting.reversedirection = false;
                setting.encoder = false;
                setting.home_switch = false;
                setting.speed_divisor = speedfactor;
                // Element 1 is "half-step", whose choiceindex is 1.
                setting.microstepchoice = microstepchoices[1].choiceindex;
                setting.microstepchoicelist = list;
                item.setting = setting;
                item.motorhours = initialmotorhours;
                item.motorhourshistory = motorhourhistory;
                // Every motor starts at initialindex, which is 30000.
                item.currentposition = initialindex;
                mymotors.motorlist.Add(item);
            }
        }
        
    }
}
