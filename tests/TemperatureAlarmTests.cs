/*
 * Drives the controller's temperature and alarm functions against the shared test board: each test
 * writes through a setter, overwrites the matching fields of the local data model, then reads back
 * and polls with Until until the board's reply shows up there. Overwriting between write and read
 * makes each assertion depend on the read-back, not on the value the setter left locally. Every
 * test uses the same CTRL data models and board memory, so several restore that state in finally
 * blocks.
 */
using System;
using LaserGUI817.ControlClasses;
using Xunit;
using static ComTalk.Tests.BoardFixture;
using T = LaserGUI817.ControlClasses.TemperatureControl.TEMPERATURE;

namespace ComTalk.Tests
{
    /// <summary>
    /// xUnit does not run tests in the same collection in parallel, so these tests take turns with
    /// the other "board" tests on the one fixture.
    /// </summary>
    [Collection("board")]
    public class TemperatureAlarmTests
    {
        readonly BoardFixture line;

        public TemperatureAlarmTests(BoardFixture line) { this.line = line; }

        static _Controller.Temperature_Functions Temp { get { return CTRL.TEMP_Functions; } }
        static _Controller.Alarm_Functions Alarms { get { return CTRL.ALARM_Functions; } }

        [Fact]
        public void ResetTemperaturesSetsAllEightChannelsInOrder()
        {
            Temp.ResetTemperatureValues("25", "20", "45", "46", "47", "48", "30", "35");
            // Column 0 of every row is set to "x" so that the named *_Normal properties checked
            // below can only match after Temp_Get_Norm's reply fills them.
            for (int i = 0; i < 8; i++) Temp.Temp_Data[i, 0] = "x";
            Temp.Temp_Get_Norm();

            // QSW is the last of the eight channels, so the test waits for it before checking all
            // of them.
            Assert.True(Until(() => Temp.Temp_Data.QSW_Normal == "35"));
            Assert.Equal(new[] { "25", "20", "45", "46", "47", "48", "30", "35" },
                new[] { Temp.Temp_Data.Diode_Normal, Temp.Temp_Data.Chiller_Normal, Temp.Temp_Data.SHG_Normal, Temp.Temp_Data.THG_Normal,
                        Temp.Temp_Data._4HG_Normal, Temp.Temp_Data._5HG_Normal, Temp.Temp_Data.Laser_Normal, Temp.Temp_Data.QSW_Normal });
        }

        [Fact]
        public void HighAndLowLimitsOfEachChannelComeBackToThatChannel()
        {
            foreach (T t in Enum.GetValues(typeof(T)))
            {
                // Each channel gets values offset by its enum number; channel 7, for example, gets
                // high "67" and low "17".
                Temp.Temp_Set_High((60 + (int)t).ToString(), t);
                Temp.Temp_Set_Low((10 + (int)t).ToString(), t);
            }
            // Columns 1 and 2 are overwritten so the loop below can only pass on values read back
            // from the board.
            for (int i = 0; i < 8; i++) { Temp.Temp_Data[i, 1] = "x"; Temp.Temp_Data[i, 2] = "x"; }
            foreach (T t in Enum.GetValues(typeof(T))) { Temp.Temp_Get_High(t); Temp.Temp_Get_Low(t); }

            Assert.True(Until(() => Temp.Temp_Data.QSW_Low == "17"));
            // The expected values are rebuilt from the row index, so this check also confirms that
            // the enum's numbers match the indexer's rows.
            for (int i = 0; i < 8; i++)
                Assert.Equal(new[] { (60 + i).ToString(), (10 + i).ToString() }, new[] { Temp.Temp_Data[i, 1], Temp.Temp_Data[i, 2] });
        }

        [Fact]
        public void ActualTemperaturesAreReadIntoTheirChannels()
        {
            try
            {
                // Eight 16-bit hex words, one per channel; the model shows each divided by ten, so
                // 0x00FA = 250 becomes "25" and 0x015E = 350 becomes "35".
                line.Board.SetReading(0x7D, "00FA00C801C201CC01D601E0012C015E");
                Temp.Temp_Get_Actual();

                Assert.True(Until(() => Temp.Temp_Data.QSW_Actual == "35"));
                Assert.Equal(new[] { "25", "20", "45", "46" }, new[] { Temp.Temp_Data.Diode_Actual, Temp.Temp_Data.Chiller_Actual, Temp.Temp_Data.SHG_Actual, Temp.Temp_Data.THG_Actual });
            }
            finally { line.Board.SetReading(0x7D, new string('0', 32)); }
        }

        [Fact]
        public void OvenSelectionsAreSavedAndOutOfRangeMeansNone()
        {
            Temp.GetOvenSelections();
            // The selections are read first, so the model is filled before SaveOvenSelections
            // writes them.
            Assert.True(Until(() => Temp.Temp_Data.Dummy_Chosen_Nibble != null));
            Temp.SaveOvenSelections(0, 2, 9);
            // FHG is set locally to 5, so -1 can only come from the read-back of the saved 9.
            Temp.Temp_Data.FHG_Chosen_Oven = 5;
            Temp.GetOvenSelections();

            Assert.True(Until(() => Temp.Temp_Data.FHG_Chosen_Oven == -1));
            Assert.Equal(new[] { 0, 2 }, new[] { Temp.Temp_Data.SHG_Chosen_Oven, Temp.Temp_Data.THG_Chosen_Oven });
        }

        [Fact]
        public void OvenStandardAndLimitBitsAndRangesAreSaved()
        {
            var data = Temp.Temp_Data;
            // The bit array is cloned so the finally block can restore the original bits and write
            // them back to the board.
            var before = (bool[])data.Temp_Standards_n_Limits.Clone();
            try
            {
                data.THG_Standard = false;
                data.THG_Limits_Enabled = true;
                data.THG_Low_Limit = "40.5";
                data.THG_High_Limit = "62";
                Temp.SaveOvenSettingsBits();
                Temp.SetRange_Low(data.THG_Low_Limit, T.THG);
                Temp.SetRange_High(data.THG_High_Limit, T.THG);
                data.Temp_Standards_n_Limits = new bool[16];
                data.THG_Low_Limit = data.THG_High_Limit = "0";
                Temp.GetOvenSettingsBits();
                Temp.GetRange_Low(T.THG);
                Temp.GetRange_High(T.THG);

                Assert.True(Until(() => data.THG_High_Limit == "62"));
                Assert.Equal("40.5", data.THG_Low_Limit);
                Assert.True(data.THG_Limits_Enabled);
                Assert.False(data.THG_Standard);
                // SHG's standard bit is asserted to show it is still set after THG's bits were
                // saved.
                Assert.True(data.SHG_Standard);
            }
            finally { data.Temp_Standards_n_Limits = before; Temp.SaveOvenSettingsBits(); }
        }

        [Fact]
        public void OvenEnableIsTheInvertedBitSeven()
        {
            Temp.OvenBits_Get();
            Assert.True(Until(() => !Temp.Temp_Data.OvenBits[0]));
            Temp.SHGOven_Disable();
            Temp.OvenBits_Get();
            // Disabling sets bit 7 and clears SHG_Oven_Enabled, so the enable flag is the inverse
            // of that bit.
            Assert.True(Until(() => !Temp.Temp_Data.SHG_Oven_Enabled && Temp.Temp_Data.OvenBits[7]));
            Temp.SHGOven_Enable();
            Temp.OvenBits_Get();
            Assert.True(Until(() => Temp.Temp_Data.SHG_Oven_Enabled));
        }

        [Fact]
        public void OvenParametersGoOutScaledAndOvenReadingsNeedNoTimingBoard()
        {
            var burst = CTRL.BURST_Funtions.Burst_Data;
            // The scaled value is visible in the frame: Kp "1.5" goes out as 0x05DC = 1500
            // (x1000), and the "40" set temperature as 0x0FA0 = 4000 (x100).
            Assert.True(line.Frames(() => Temp.SHGOven_Set_Kp("1.5"), "044200000000001305DC").Exists(f => f.StartsWith("044200000000001305DC")));
            Assert.True(line.Frames(() => Temp.SHGOven_Set_Temp("40"), "04420000000000110FA0").Exists(f => f.StartsWith("04420000000000110FA0")));
            try
            {
                // 0x11AE = 4526 becomes "45.26", 0x1194 = 4500 becomes "45", 0x0064 is read as
                // "100" and the last word as "0".
                line.Board.SetReading(0x43, "11AE119400640000");
                // While RGH_Has_Timing_Board is set, the read marks no temperature board and shows
                // the "XX.xx" placeholder in place of the reading.
                burst.RGH_Has_Timing_Board = true;
                Temp.SHGOven_Get_Data();
                Assert.True(Until(() => !Temp.Temp_Data.Has_Temperature_Board));
                Assert.Equal("XX.xx", Temp.Temp_Data.SHG_Oven_Act_Temp);

                burst.RGH_Has_Timing_Board = false;
                Temp.SHGOven_Get_Data();
                Assert.True(Until(() => Temp.Temp_Data.SHG_Oven_Reserved_Val == "0"));
                Assert.Equal(new[] { "45.26", "45", "100" }, new[] { Temp.Temp_Data.SHG_Oven_Act_Temp, Temp.Temp_Data.SHG_Oven_Set_Temp, Temp.Temp_Data.SHG_Oven_Pwm_value });
            }
            finally
            {
                line.Board.SetReading(0x43, new string('0', 16));
                burst.RGH_Has_Timing_Board = Temp.Temp_Data.Has_Temperature_Board = true;
            }
        }

        [Fact]
        public void ScalingPercentagesAreSavedPerChannel()
        {
            Temp.Temp_Set_Calibration_Percent("80", T.SHG);
            Temp.Temp_Set_Calibration_Percent("95", T.QSW);
            // Only the two channels that were set are overwritten; Temp_Get_Calibration_Percent
            // takes no channel and fills every row's column 3.
            Temp.Temp_Data[(int)T.SHG, 3] = Temp.Temp_Data[(int)T.QSW, 3] = "x";
            Temp.Temp_Get_Calibration_Percent();

            Assert.True(Until(() => Temp.Temp_Data.QSW_Percentage == "95"));
            Assert.Equal("80", Temp.Temp_Data.SHG_Percentage);
        }

        [Fact]
        public void AlarmEnableIsWrittenAndReadBack()
        {
            try
            {
                Alarms.Alarm_Get_Alarms();
                Alarms.Alarm_THG_ON();
                Alarms.Alarm_Flow_ON();
                // The local bits are cleared so the assertions below show only what
                // Alarm_Get_Alarms brings back.
                Alarms.ALARM_DATA.Alarm_Bits = new bool[16];
                Alarms.Alarm_Get_Alarms();

                Assert.True(Until(() => Alarms.ALARM_DATA.ALARMS_LOW_FLOW));
                Assert.True(Alarms.ALARM_DATA.ALARMS_THG_TEMP);
                // SHG staying off shows that the two ON calls set only their own bits.
                Assert.False(Alarms.ALARM_DATA.ALARMS_SHG_TEMP);
                Alarms.Alarm_THG_OFF();
                Alarms.Alarm_Get_Alarms();
                Assert.True(Until(() => !Alarms.ALARM_DATA.ALARMS_THG_TEMP));
                Assert.True(Alarms.ALARM_DATA.ALARMS_LOW_FLOW);
            }
            finally { Alarms.Alarms_Clear_All(); Alarms.Alarm_Get_Alarms(); Until(() => !Alarms.ALARM_DATA.ALARMS_LOW_FLOW); }
        }

        [Fact]
        public void FlowCalibrationAndThresholdsAreSetThenReadBack()
        {
            Alarms.Alarm_Set_FlowRate_Calibration("3");
            Alarms.Alarm_Set_Low_Flow_Threshold("2.50");
            Alarms.Alarm_Set_High_Humidity_Threshold("85.00");
            Alarms.Alarm_Get_FlowRate_Calibration();
            Alarms.Alarm_Get_Low_Flow_Threshold();
            Alarms.Alarm_Get_High_Humidity_Threshold();

            // The read-back comes back normalized ("85.00" becomes "85", "2.50" becomes "2.5");
            // the last read is awaited before the two earlier ones are checked.
            Assert.True(Until(() => Alarms.ALARM_DATA.HIGH_HUMID_THRESH == "85"));
            Assert.Equal("3", Alarms.ALARM_DATA.FLOW_RATE_CALI);
            Assert.Equal("2.5", Alarms.ALARM_DATA.LOW_FLOWRATE_THRESH);
        }
    }
}
