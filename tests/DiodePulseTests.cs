/*
 * Tests the diode, pulse, P-C and pulse-energy jobs. Each test queues sets and then gets through
 * the _Controller functions and waits for the board's replies to reach the bound data models. Most
 * tests wait only for the last value they queued and then check the earlier ones directly, so they
 * rely on the replies being applied in the order the requests were queued. Some tests seed
 * readings or memory bytes on the board first. Others check that a write keeps a byte it read
 * earlier, or that setting one half of a value pair resends the other half.
 */
using System;
using LaserDriver;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    /// <summary>
    /// Diode, pulse, P-C and pulse-energy jobs of HomeScreen, DiodeSettingsPage, PulseSettingsPage,
    /// DiodeCalibrationPage, PECalibrationPage and TimerCalibrationPage, through the _Controller
    /// functions their handlers call, to the board stand-in and back to the data models they bind.
    /// </summary>
    [Collection("board")]
    public class DiodePulseTests
    {
        readonly Board board;

        public DiodePulseTests(BoardFixture line) { board = line.Board; }

        /// <summary>Waits for the queues to bring the value back, then compares.</summary>
        internal static void Eventually<T>(T expected, Func<T> actual)
        {
            Until(() => Equals(actual(), expected));
            Assert.Equal(expected, actual());
        }

        [Fact]
        public void LddCurrentsAreSetAndReadBack()
        {
            CTRL.D1_Functions.D1_Set_Current("12.34");
            CTRL.D2_Functions.D2_Set_Current("7.5");
            CTRL.D1_Functions.D1_Get_Current();
            CTRL.D2_Functions.D2_Get_Current();
            Eventually("7.5", () => CTRL.D2_Functions.D2_Data.Current);
            Assert.Equal("12.34", CTRL.D1_Functions.D1_Data.Current);
        }

        [Fact]
        public void TheLimitsTheCurrentClampReadsComeBackForBothDiodes()
        {
            // HomeScreen and DiodeSettingsPage clamp a typed current to UserCurrentLimit, then to High_Current.
            CTRL.D1_Functions.D1_Set_Hi_Current("20.5");
            CTRL.D1_Functions.Set_UserCurrentLimit("15.25");
            CTRL.D2_Functions.D2_Set_Hi_Current("18");
            CTRL.D2_Functions.Set_UserCurrentLimit("9.75");
            CTRL.D1_Functions.D1_Get_Hi_Current();
            CTRL.D1_Functions.Get_UserCurrentLimit();
            CTRL.D2_Functions.D2_Get_Hi_Current();
            CTRL.D2_Functions.Get_UserCurrentLimit();
            Eventually("9.75", () => CTRL.D2_Functions.D2_Data.UserCurrentLimit);
            Assert.Equal("20.5", CTRL.D1_Functions.D1_Data.High_Current);
            Assert.Equal("15.25", CTRL.D1_Functions.D1_Data.UserCurrentLimit);
            Assert.Equal("18", CTRL.D2_Functions.D2_Data.High_Current);
        }

        [Fact]
        public void ThePolledReadoutsReachTheDiodeModels()
        {
            // The test expects the readings in hundredths. Hex 04D2 is 1234 and should read as
            // 12.34, 0237 is 567 and should read as 5.67, 0190 is 400 and should read as 4, and
            // 0064 is 100 and should read as 1.
            board.SetReading(0x0B, "04D2");
            board.SetReading(0x0F, "0237");
            board.SetReading(0x0E, "0190");
            board.SetReading(0x1C, "0064");
            try
            {
                CTRL.D1_Functions.D1_Get_Act_Cur();
                CTRL.D2_Functions.D2_Get_Act_Cur();
                CTRL.D1_Functions.D1_Get_Hi_Volts();
                CTRL.D2_Functions.D2_Get_Hi_Volts();
                Eventually("1", () => CTRL.D2_Functions.D2_Data.Measure_Volts);
            }
            finally
            {
                // The readings are reset in finally, so the other tests on the shared board do not
                // see these values.
                foreach (int code in new[] { 0x0B, 0x0F, 0x0E, 0x1C }) board.SetReading(code, "0000");
            }
            Assert.Equal("12.34", CTRL.D1_Functions.D1_Data.Actual_Current);
            Assert.Equal("5.67", CTRL.D2_Functions.D2_Data.Actual_Current);
            Assert.Equal("4", CTRL.D1_Functions.D1_Data.Measure_Volts);
        }

        [Fact]
        public void Ldd1SimmerCurrentAndPulseWidthAreSetAndReadBack()
        {
            var pulse = CTRL.PULSE_Funtions;
            // The last four hex digits, 04B0, are 1200. In hundredths that is the delay of 12 that
            // the wait below expects.
            board.SetReading(0x3D, "0000000004B0");   // width 0, delay 12.00 (the delay Set_Pulse_Width resends)
            pulse.Pulse_Get_Width();
            // The delay has to be in the model before Set_Pulse_Width runs, because that call
            // resends it. The final assertion checks that the delay is still 12.
            Eventually("12", () => pulse.PULSE_DATA.PW_DELAL_TIME);
            CTRL.D1_Functions.Set_Pulse_Width("35.5");
            CTRL.D1_Functions.D1_Set_Simmer_Current("2.5");
            pulse.Pulse_Get_Width();
            CTRL.D1_Functions.D1_Get_Simmer_Current();
            Eventually("2.5", () => CTRL.D1_Functions.D1_Data.Simmer_Current);
            Assert.Equal("35.5", pulse.PULSE_DATA.PULSE_WIDTH);
            Assert.Equal("12", pulse.PULSE_DATA.PW_DELAL_TIME);
        }

        [Fact]
        public void DiodeTemperaturesAreSetAndReadBack()
        {
            CTRL.D1_Functions.Temp_Set_Norm("25.5");
            CTRL.D2_Functions.Temp_Set_Norm("27.5");
            CTRL.TEMP_Functions.Temp_Get_Norm();
            Eventually("27.5", () => CTRL.TEMP_Functions.Temp_Data.Laser_Normal);
            Assert.Equal("25.5", CTRL.TEMP_Functions.Temp_Data.Diode_Normal);
        }

        [Fact]
        public void DiodeCalibrationSettingsAreStoredAndReadBack()
        {
            var d1 = CTRL.D1_Functions; var d2 = CTRL.D2_Functions;
            d1.D1_Set_Meas_Current_Max("101.5"); d1.D1_Set_Current_Max("102.5"); d1.D1_Set_Max_Volts("3.5");
            d1.D1_Set_Low_Current_Limit("1.25"); d1.D1_Set_High_Current_Limit("99.5");
            d2.D2_Set_Meas_Current_Max("201.5"); d2.D2_Set_Current_Max("202.5"); d2.D2_Set_Max_Volts("4.5");
            d2.D2_Set_Low_Current_Limit("2.25"); d2.D2_Set_High_Current_Limit("199.5");
            d1.D1_Get_Max_Meas_Current(); d1.D1_Get_Max_Set_Current(); d1.D1_Get_Max_Volts();
            d1.D1_Get_Low_Current_Limit(); d1.D1_Get_High_Current_Limit();
            d2.D2_Get_Max_Meas_Current(); d2.D2_Get_Max_Set_Current(); d2.D2_Get_Max_Volts();
            d2.D2_Get_Low_Current_Limit(); d2.D2_Get_High_Current_Limit();
            Eventually("199.5", () => d2.D2_Data.High_Current_Limit);
            Assert.Equal(new[] { "101.5", "102.5", "3.5", "1.25", "99.5" }, new[] { d1.D1_Data.Max_Measure_Current, d1.D1_Data.Max_Set_Current, d1.D1_Data.Max_Voltage, d1.D1_Data.Low_Current_Limit, d1.D1_Data.High_Current_Limit });
            Assert.Equal(new[] { "201.5", "202.5", "4.5", "2.25" }, new[] { d2.D2_Data.Max_Measure_Current, d2.D2_Data.Max_Set_Current, d2.D2_Data.Max_Voltage, d2.D2_Data.Low_Current_Limit });
        }

        [Fact]
        public void CurrentRampRateKeepsTheLowByteItRead()
        {
            var sys = CTRL.SYS_Functions;
            // The board byte is seeded so that the read stores 5A as the low byte. The set that
            // follows has to write that low byte back unchanged.
            board.Memory[0xE8] = 0x5A;
            sys.Sys_Get_RampingCurernt();
            // This read comes before the set, so the set has a low byte to reuse.
            Eventually("5A", () => sys.SYS_DATA.RampCurrentLowByteHex);
            sys.Sys_Set_RampingCurrent("2.5");
            sys.Sys_Get_RampingCurernt();
            Eventually("2.5", () => sys.SYS_DATA.RampCurrent);
            Assert.Equal(0x5A, board.Memory[0xE8]);
        }

        [Fact]
        public void PrfIsSetAndReadBackAsADoubleWord()
        {
            // 150000 is more than 65535, the largest 16-bit value, so it only comes back whole if
            // both words are written and read.
            CTRL.PULSE_Funtions.Pulse_Set_Internal_Freq("150000");
            CTRL.PULSE_Funtions.Pulse_Get_Internal_Freq();
            Eventually("150000", () => CTRL.PULSE_Funtions.PULSE_DATA.INTERNAL_FREQ);
        }

        [Theory]
        [InlineData("trigger")]
        [InlineData("gate")]
        [InlineData("pe control")]
        [InlineData("digital fps")]
        [InlineData("duty control")]
        [InlineData("fpk")]
        [InlineData("thermal gate")]
        public void PulseTogglesShowInTheStatusFlagsThePagesBind(string toggle)
        {
            var p = CTRL.PULSE_Funtions;
            var d = p.PULSE_DATA;
            Action on, off; Func<bool> flag;
            // Each toggle name picks its on and off calls and the status flag that shows it. The
            // flags for trigger, gate and digital FPS are in status 28h, and the others are in
            // 38h. The default branch handles thermal gate.
            switch (toggle)
            {
                case "trigger": on = p.Pulse_Ext_Freq_ON; off = p.Pulse_Ext_Freq_OFF; flag = () => d.STAT28_EXT_FREQ; break;
                case "gate": on = p.Pulse_Ext_Gate_ON; off = p.Pulse_Ext_Gate_OFF; flag = () => d.STAT28_EXT_GATE; break;
                case "digital fps": on = p.Pulse_FPS_ON; off = p.Pulse_FPS_OFF; flag = () => d.STAT28_FPS; break;
                case "pe control": on = p.Pulse_Track_ON; off = p.Pulse_Track_OFF; flag = () => d.STAT38_PULSE_TRACK; break;
                case "duty control": on = p.Pulse_DutyCtrl_ON; off = p.Pulse_DutyCtrl_OFF; flag = () => d.STAT38_DTY_CTRL; break;
                case "fpk": on = p.Pulse_FPK_ON; off = p.Pulse_FPK_OFF; flag = () => d.STAT38_FPK; break;
                default: on = p.Pulse_ThermalGate_ON; off = p.Pulse_ThermalGate_OFF; flag = () => d.STAT38_THERMAL_GATE; break;
            }
            // Both status words are read after each change, because the flag under test is in one
            // of them.
            on(); p.Pulse_Get_Stat_28h(); p.Pulse_Get_Stat_38h();
            Eventually(true, flag);
            off(); p.Pulse_Get_Stat_28h(); p.Pulse_Get_Stat_38h();
            Eventually(false, flag);
        }

        [Fact]
        public void QswButtonTogglesTheQSwitch()
        {
            var sys = CTRL.SYS_Functions;
            sys.Sys_QSW_ON(); sys.Sys_Get_Status();
            Eventually(true, () => sys.SYS_DATA.QSW_ON);
            sys.Sys_QSW_OFF(); sys.Sys_Get_Status();
            Eventually(false, () => sys.SYS_DATA.QSW_ON);
        }

        [Fact]
        public void PulseSettingsValuesComeBackInTheirUnits()
        {
            var p = CTRL.PULSE_Funtions;
            p.Pulse_Set_QSW_Offtime("750");
            p.Pulse_Set_DutyCtrl_Time("1234.56");
            p.Pulse_Set_Ramp_Time("250.5");
            p.Pulse_Set_EXT_Sync_Thresh("2.5");
            p.Pulse_Get_QSW_Offtime(); p.Pulse_Get_DutyCtrl_Time(); p.Pulse_Get_Ramp_Time(); p.Pulse_Get_EXT_Sync_Thresh();
            Eventually("2.5", () => p.PULSE_DATA.EXT_SYNC_THRESH);
            Assert.Equal(new[] { "750", "1234.56", "250.5" }, new[] { p.PULSE_DATA.QSW_OFFTIME, p.PULSE_DATA.DUTY_CTRL_TIME, p.PULSE_DATA.RAMP_TIME });
        }

        [Fact]
        public void UserLimitsTheClampsReadComeBack()
        {
            var p = CTRL.PULSE_Funtions;
            p.Set_UserPRFLimit_Low("70000"); p.Set_UserPRFLimit_High("200000");
            p.Set_UserDtyCtrlMin("1.5"); p.Set_UserDtyCtrlMax("900.25");
            p.Set_UserRampMin("4.5"); p.Set_UserRampMax("3000.5");
            p.Get_UserPRFLimit_Low(); p.Get_UserPRFLimit_High(); p.Get_UserDtyCtrlMin(); p.Get_UserDtyCtrlMax(); p.Get_UserRampMin(); p.Get_UserRampMax();
            Eventually("3000.5", () => p.PULSE_DATA.RampTimeUserMax);
            var d = p.PULSE_DATA;
            Assert.Equal(new[] { "70000", "200000", "1.5", "900.25", "4.5" }, new[] { d.PRFUserLimitMin, d.PRFUserLimitMax, d.DutyUserMin, d.DutyUserMax, d.RampTimeUserMin });
        }

        [Fact]
        public void PulseEnergyPercentIsSetAndReadBack()
        {
            CTRL.PE_Functions.PE_Set_Energy("45.5");
            CTRL.PE_Functions.PE_Get_Energy();
            Eventually("45.5", () => CTRL.PE_Functions.PE_DATA.PULSE_ENERGY);
        }

        [Fact]
        public void PcWindowAndDelayOneResendTheOtherHalfOfThePair()
        {
            var pc = CTRL.PCFunctions;
            // Hex 00C8 is 200 and 0064 is 100. The wait expects the second word, 100, as DELAY1.
            board.SetReading(0x3F, "00C80064");
            pc.PC_Get_Window_Delay();
            Eventually("100", () => pc.PC_DATA.DELAY1);
            pc.PC_Set_Window1("400");
            pc.PC_Get_Window_Delay();
            Eventually("400", () => pc.PC_DATA.WINDOW1);
            // Setting Delay1 must resend the Window1 value of 400 read just before it, and the
            // final assertion checks that value survived.
            pc.PC_Set_Delay1("150");
            pc.PC_Get_Window_Delay();
            Eventually("150", () => pc.PC_DATA.DELAY1);
            Assert.Equal("400", pc.PC_DATA.WINDOW1);
        }

        [Fact]
        public void PcWindowAndDelayTwoTravelWithThePTrainPair()
        {
            var pc = CTRL.PCFunctions;
            // The last word, 0064, is 100 and is expected as DELAY2. The two-word board in the
            // test above has no second pair.
            board.SetReading(0x3F, "0190007800C80064");   // a P-train board answers four words
            pc.PC_Get_Window_Delay();
            Eventually("100", () => pc.PC_DATA.DELAY2);
            pc.PC_Set_Window2("500");
            pc.PC_Get_Window_Delay();
            Eventually("500", () => pc.PC_DATA.WINDOW2);
            pc.PC_Set_Delay2("60");
            pc.PC_Get_Window_Delay();
            Eventually("60", () => pc.PC_DATA.DELAY2);
            // The pair-one setters used here are checked after the pair-two values, and the final
            // assertion checks that none of these writes changed the other pair's values.
            pc.PC_Set_Delay12("130");
            pc.PC_Get_Window_Delay();
            Eventually("130", () => pc.PC_DATA.DELAY1);
            pc.PC_Set_Window12("420");
            pc.PC_Get_Window_Delay();
            Eventually("420", () => pc.PC_DATA.WINDOW1);
            Assert.Equal(new[] { "130", "500", "60" }, new[] { pc.PC_DATA.DELAY1, pc.PC_DATA.WINDOW2, pc.PC_DATA.DELAY2 });
        }

        [Fact]
        public void PcDelayAndWindowLimitsAreStoredAndReadBack()
        {
            var pc = CTRL.PCFunctions;
            pc.PC_Set_Hi_Delay("9000"); pc.PC_Low_Delay_Set("30"); pc.PC_Set_Window_Hi("8000"); pc.PC_Set_Window_Lo("40");
            pc.PC_Get_Hi_Delay(); pc.PC_Get_Low_Delay(); pc.PC_Get_Window_Hi(); pc.PC_Get_Window_Lo();
            Eventually("40", () => pc.PC_DATA.WINDOW_LO);
            Assert.Equal(new[] { "9000", "30", "8000" }, new[] { pc.PC_DATA.DELAY_HI, pc.PC_DATA.DELAY_LO, pc.PC_DATA.WINDOW_HI });
        }

        [Fact]
        public void PeCalibrationEnergyTableIsWrittenWithTheByteItRead()
        {
            var pe = CTRL.PE_Functions;
            // The byte is seeded before the first read, so the table write has a byte to carry
            // over. The assertion at the end checks that the byte is unchanged.
            board.Memory[0x05F5] = 0xAB;
            pe.PE_Get_Energy_Table();
            // The method group is passed as the condition, and the set waits until the table has
            // been received.
            Until(pe.PE_Energy_Table_Received);
            pe.PE_Set_Energy_Table("200", "150", "100", "50", "25");
            pe.PE_Get_Energy_Table();
            Eventually("25", () => pe.PE_DATA._100PERCENT);
            Assert.Equal(new[] { "200", "150", "100", "50" }, new[] { pe.PE_DATA._10PERCENT, pe.PE_DATA._25PERCENT, pe.PE_DATA._50PERCENT, pe.PE_DATA._75PERCENT });
            Assert.Equal(0xAB, board.Memory[0x05F5]);
        }

        [Fact]
        public void GateDelayTimersAreSavedAndTheBoxesAreTold()
        {
            var p = CTRL.PULSE_Funtions;
            var told = new System.Collections.Generic.List<string>();
            // The handler locks the list because it may run on the thread that applies replies
            // while the test thread reads the list.
            System.ComponentModel.PropertyChangedEventHandler tell = (s, e) => { lock (told) told.Add(e.PropertyName); };
            p.PULSE_DATA.PropertyChanged += tell;
            try
            {
                p.Pulse_Set_Gate_Delay_Timer("10", "20", "30", "40");
                p.Pulse_Get_Gate_Delay_Timer();
                Eventually("40", () => p.PULSE_DATA.TIMER_D);
            }
            finally { p.PULSE_DATA.PropertyChanged -= tell; }
            Assert.Equal(new[] { "10", "20", "30" }, new[] { p.PULSE_DATA.TIMER_A, p.PULSE_DATA.TIMER_B, p.PULSE_DATA.TIMER_C });
            // xUnit's Subset takes the superset first. Each of the four timer names must therefore
            // appear among the raised property names, while other names are allowed.
            lock (told) Assert.Subset(new System.Collections.Generic.HashSet<string>(told), new System.Collections.Generic.HashSet<string> { "TIMER_A", "TIMER_B", "TIMER_C", "TIMER_D" });
        }

        [Fact]
        public void QswCompensationWritesOncePerReadAndKeepsTheLowByte()
        {
            var p = CTRL.PULSE_Funtions;
            // Hex 0014, with 00 first and 14 second, gives a compensation of 0. The test expects
            // byte 0x14 at F1 to come through the later writes unchanged.
            board.Memory[0xF0] = 0; board.Memory[0xF1] = 0x14;
            p.Pulse_Get_QSW_Offtime_Gate_Delay_Compensate();
            Eventually("0", () => p.PULSE_DATA.QSW_OFFTIME_COMPENSATE);
            System.Threading.Thread.Sleep(100);   // the low byte and its flag are stored just after
            p.Pulse_Set_QSW_Offtime_Gate_Delay_Compensate("3");
            // No read happened since the first set, so this value must be dropped and the board
            // must keep 3.
            p.Pulse_Set_QSW_Offtime_Gate_Delay_Compensate("5");   // no read between: dropped
            p.Pulse_Get_QSW_Offtime_Gate_Delay_Compensate();
            Eventually("3", () => p.PULSE_DATA.QSW_OFFTIME_COMPENSATE);
            Assert.Equal(0x14, board.Memory[0xF1]);
        }
    }
}
