/*
 * Covers the power, power monitor, PEC and harmonic feedback functions against the fixture board.
 * Readings are planted with SetReading and pulled through the controller's get calls. Set and get
 * pairs are checked through the data objects or board memory. The harmonic feedback tests attach
 * Crystals to the board's Answered event, so the laser reading follows each crystal temperature
 * set-point. Tests that change shared state put it back in finally, since the controller and board
 * outlive each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using ComTalk.Enums;
using ComTalk.Services;
using ComTalk.ViewModels;
using LaserGUI817.ControlClasses;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class PowerTests
    {
        readonly BoardFixture line;

        public PowerTests(BoardFixture line) { this.line = line; }

        static _Controller.Power_Functions Power { get { return CTRL.POWER_Functions; } }
        static _Controller.Power_Monitor_Functions Pmon { get { return CTRL.PWR_MON_Functions; } }

        /// <summary>Answers the DLS power reading (D1-D4, laser, SHG) with these watts and reads it.</summary>
        void DlsPower(params double[] watts)
        {
            // Each value becomes one 4-digit hex word of hundredths, truncated: 10.25 W → 1025 →
            // 0401. Six values are needed, since the fifth and sixth are read back as laser and
            // SHG.
            line.Board.SetReading(0x13, string.Concat(watts.Select(w => ((int)(w * 100)).ToString("X4"))));
            string laser = watts[4].ToString(), shg = watts[5].ToString();
            Power.Power_Get_DLS();
            Assert.True(Until(() => Power.POW_DATA.LASER_POWER == laser && Power.POW_DATA.SHG_POWER == shg));
        }

        [Fact]
        public void PecSettingSetThenGetReturnsIt()
        {
            // Building the bootstrapper sets up Caliburn.Micro's container so IoC.Get can resolve
            // the view model.
            new ComTalkBootstrapper();
            var pec = IoC.Get<PecCalibrationViewModel>();
            byte low = line.Board.Memory[0x5F6];
            try
            {
                line.Board.Memory[0x5F6] = 0x34;
                pec.SelectedPecSetting = Pec100Settings.Analog;
                pec.SetPecSetting();
                pec.SelectedPecSetting = Pec100Settings.Unknown;
                pec.GetPecSetting();

                Assert.Equal(Pec100Settings.Analog, pec.SelectedPecSetting);
                // Setting Analog wrote 0xFE at 0x5F5 and left the planted 0x34 at 0x5F6; only
                // 0x5F6 was saved, and finally puts 0x5F5 back to 0.
                Assert.Equal(new byte[] { 0xFE, 0x34 }, new[] { line.Board.Memory[0x5F5], line.Board.Memory[0x5F6] });
            }
            finally { line.Board.Memory[0x5F5] = 0; line.Board.Memory[0x5F6] = low; }
        }

        [Fact]
        public void PowerReadoutsComeBackPerMonitor()
        {
            try
            {
                DlsPower(1, 2, 3.5, 4, 10.25, 6);
                Assert.Equal(new[] { "1", "2", "3.5", "4", "6" }, new[] { Power.POW_DATA.DIODE_1_POWER, Power.POW_DATA.DIODE_2_POWER,
                    Power.POW_DATA.DIODE_3_POWER, Power.POW_DATA.DIODE_4_POWER, Power.POW_DATA.SHG_POWER });
                // 0x0190 is 400 hundredths, read back as "4".
                line.Board.SetReading(0x12, "0190");
                Power.Power_Get_Act();
                Assert.True(Until(() => Power.POW_DATA.ACT_POWER == "4"));
            }
            finally { DlsPower(0, 0, 0, 0, 0, 0); line.Board.SetReading(0x12, "0000"); }
        }

        [Fact]
        public void FeedbackLimitsAreSavedAndReadBack()
        {
            var data = Power.POW_DATA;
            data.PowerDivHighPercent = 0.1; data.PowerDivLowPercent = 0.05; data.CurrentDivHighPercent = 0.2; data.CurrentDivLowPercent = 0.15;
            Power.Set_Feedback_Power_High("" + data.PowerDivHighPercent);
            Power.Set_Feedback_Power_Low("" + data.PowerDivLowPercent);
            Power.Set_Feedback_Current_High("" + data.CurrentDivHighPercent);
            Power.Set_Feedback_Current_Low("" + data.CurrentDivLowPercent);
            // Zeroed locally so each value asserted below must come from a get; the gets run in a
            // different order from the sets.
            data.PowerDivHighPercent = data.PowerDivLowPercent = data.CurrentDivHighPercent = data.CurrentDivLowPercent = 0;
            Power.Get_Feedback_Current_High();
            Power.Get_Feedback_Current_Low();
            Power.Get_Feedback_Power_High();
            Power.Get_Feedback_Power_Low();

            // Waits on the last get issued, then checks the other three.
            Assert.True(Until(() => data.PowerDivLowPercent == 0.05));
            Assert.Equal(new[] { 0.1, 0.2, 0.15 }, new[] { data.PowerDivHighPercent, data.CurrentDivHighPercent, data.CurrentDivLowPercent });
        }

        [Fact]
        public void ShutterSensorIsTheOnePmChosen()
        {
            var data = Power.POW_DATA;
            Power.Get_PMShutterSensor();
            // Index 2 is the third monitor, so PM3 alone is expected enabled below.
            data.SelectedPM_Shutter = 2;
            Power.Set_PMShutterSensor();
            // Cleared locally so the flags asserted depend on the second read.
            data.PMShutterSenseBits = new bool[16];
            Power.Get_PMShutterSensor();

            Assert.True(Until(() => data.PM3_Shutter_Enable));
            Assert.Equal(new[] { false, false, false }, new[] { data.PM1_Shutter_Enable, data.PM2_Shutter_Enable, data.PM4_Shutter_Enable });
            Assert.Equal(2, data.SelectedPM_Shutter);
        }

        [Fact]
        public void ConstantPowerStepsTheFeedbackDiodeCurrentTowardTheTargetPower()
        {
            var data = Power.POW_DATA;
            var d1 = CTRL.D1_Functions.D1_Data; var d2 = CTRL.D2_Functions.D2_Data;
            string c1 = d1.Current, c2 = d2.Current;
            try
            {
                d1.Current = "20";   // the diode currents as the poll left them
                d2.Current = "10";
                data.Ldd1Selected = true;
                data.SelectedPower = 4;
                data.PowerDivLowPercent = data.PowerDivHighPercent = 0.05;
                // 10 W is read before constant power is turned on, and the changes below are
                // judged against it with a 5 % band each way.
                DlsPower(0, 0, 0, 0, 10, 0);
                data.ConstantPowerEnabled = true;

                DlsPower(0, 0, 0, 0, 9.6, 0);
                // 9.6 W is inside the band's low edge, 10 × 0.95 = 9.5 W, so no change.
                Assert.Equal(0, data.CalculateCurrentChange());
                DlsPower(0, 0, 0, 0, 8, 0);
                // The expected changes fit current × (10 / reading − 1): LDD1's 20 gives 20 ×
                // (10/8 − 1) = 5 at 8 W.
                Assert.Equal(5, data.CalculateCurrentChange(), 6);
                DlsPower(0, 0, 0, 0, 12.5, 0);
                // At 12.5 W: 20 × (10/12.5 − 1) = −4.
                Assert.Equal(-4, data.CalculateCurrentChange(), 6);
                data.Ldd1Selected = false;
                // With LDD1 deselected, LDD2's current 10 is used: 10 × (−0.2) = −2.
                Assert.Equal(-2, data.CalculateCurrentChange(), 6);
                data.ConstantPowerEnabled = false;
                // With constant power off, no change whatever the reading.
                Assert.Equal(0, data.CalculateCurrentChange());
            }
            finally { data.Reset(); d1.Current = c1; d2.Current = c2; DlsPower(0, 0, 0, 0, 0, 0); }
        }

        [Fact]
        public void ConstantPowerIsAllowedOnlyWithinTheUserLimitsWhenEnabled()
        {
            var data = Power.POW_DATA;
            try
            {
                data.SelectedPower = 4;
                Power.Set_ConstantPowerUserLimitLow("5");
                Power.Set_ConstantPowerUserLimitHigh("11.5");
                Power.Get_ConstantPowerUserLimitLow();
                Power.Get_ConstantPowerUserLimitHigh();
                Assert.True(Until(() => data.UserConstantPowerHigh == "11.5" && data.UserConstantPowerLow == "5"));

                // 12.5 W is above the 11.5 limit, yet counts as within threshold until the user
                // limit is enabled.
                DlsPower(0, 0, 0, 0, 12.5, 0);
                Assert.True(data.PowerWithinThreshold);
                data.UserConstantPowerLimitEnabled = true;
                Assert.False(data.PowerWithinThreshold);
                DlsPower(0, 0, 0, 0, 8, 0);
                Assert.True(data.PowerWithinThreshold);
            }
            finally { data.UserConstantPowerLimitEnabled = false; DlsPower(0, 0, 0, 0, 0, 0); }
        }

        [Fact]
        public void PowerMonitorTablesAreCommittedAndReadBack()
        {
            var data = Pmon.PWR_MON_Data;
            // The default table, as the asserts show, holds i × 100 in every column of row i.
            Pmon.PMON_Load_Table_Default();
            Pmon.PMON_Set_D1_Full_Table(); Pmon.PMON_Set_D2_Full_Table(); Pmon.PMON_Set_D3_Full_Table();
            Pmon.PMON_Set_D4_Full_Table(); Pmon.PMON_Set_PMLaser_Full_Table(); Pmon.PMON_Set_PMSHG_Full_Table();
            // All 66 local cells are nulled so each must be filled by the gets.
            for (int i = 0; i < 11; i++) for (int j = 0; j < 6; j++) data[i, j] = null;
            Pmon.PMON_Get_D1_Table(); Pmon.PMON_Get_D2_Table(); Pmon.PMON_Get_D3_Table();
            Pmon.PMON_Get_D4_Table(); Pmon.PMON_Get_Las_Table(); Pmon.PMON_Get_SHG_Table();

            // Waits on the last cell of the last table fetched.
            Assert.True(Until(() => data[10, 5] == "1000"));
            for (int i = 0; i < 11; i++)
                Assert.Equal(Enumerable.Repeat((i * 100).ToString(), 6), Enumerable.Range(0, 6).Select(j => data[i, j]));
        }

        [Fact]
        public void PowerMonitorCellEditedInMemoryReadsBackAsTyped()
        {
            // Column 1 of the monitor data is D2; nulling the cell first means the wait ends only
            // once the read has landed.
            Pmon.PMON_Set_D2_Table("550", 3);
            Pmon.PWR_MON_Data[3, 1] = null;
            Pmon.PMON_Get_D2_Table(3);

            Assert.True(Until(() => Pmon.PWR_MON_Data[3, 1] != null));
            Assert.Equal("550", Pmon.PWR_MON_Data[3, 1]);
        }

        [Fact]
        public void PowerMonitorScalesAndLabelsAreSetThenReadBack()
        {
            var data = Pmon.PWR_MON_Data;
            Pmon.PMON_Set_Max_Scale_D1("1.5"); Pmon.PMON_Set_Max_Scale_D4("4.25"); Pmon.PMON_Set_Max_Scale_SHG("60");
            Pmon.PMON_Set_PTHG_Lbl("THG");
            Pmon.PMON_Get_Max_Scale_DLS();
            Pmon.PMON_Get_PTHG_Lbl();

            // The label comes back padded to four characters.
            Assert.True(Until(() => data.MAX_SHG_POW == "60" && data.PTHG_Lbl == "THG "));
            Assert.Equal(new[] { "1.5", "4.25" }, new[] { data.MAX_DIODE_1_POW, data.MAX_DIODE_4_POW });
        }

        [Fact]
        public void PmCsvFileLoadsIntoTheTableAndBadFilesAreRefused()
        {
            string file = Path.Combine(line.Dir, "table.pm.csv");
            // A header plus 11 rows, each a label i×10 % followed by six values i×10 + j. Cell
            // (4,2) is replaced by the argument, so [10,5] is 105 and [0,0] is 0.
            Func<string, string> rows = cell => "Power (%),PM#1,PM#2,PM#3,PM#4,PM Laser,PM SHG\n"
                + string.Concat(Enumerable.Range(0, 11).Select(i => i * 10 + "% ," + string.Join(",", Enumerable.Range(0, 6).Select(j => i == 4 && j == 2 ? cell : (i * 10 + j).ToString())) + "\n"));

            File.WriteAllText(file, rows("777"));
            Pmon.PMON_Load_Table_File(file);
            Assert.Equal(new[] { "777", "105", "0" }, new[] { Pmon.PWR_MON_Data[4, 2], Pmon.PWR_MON_Data[10, 5], Pmon.PWR_MON_Data[0, 0] });

            File.WriteAllText(file, rows("70000"));
            Assert.Throws<OverflowException>(() => Pmon.PMON_Load_Table_File(file));
            // Dropping the last header column is refused, although every row still has six values.
            File.WriteAllText(file, rows("1").Replace(",PM SHG", ""));
            Assert.Throws<FormatException>(() => Pmon.PMON_Load_Table_File(file));
        }

        [Theory]
        [InlineData("WaitTime", "", "A value is required")]
        [InlineData("WaitTime", "2.5", "This value should a number")]
        [InlineData("WaitTime", "3", "")]
        [InlineData("PowerFactor", "x1", "The power calibration factor should be a number")]
        [InlineData("PowerFactor", "1.5", "")]
        public void FeedbackEntriesAreValidated(string property, string value, string error)
        {
            var model = new HarmonicFeedbackControlViewModel(new HarmonicFeedbackControlService());
            // Sets the named property by reflection so one theory covers both entries; the indexer
            // and Error must both give the message, or an empty string when valid.
            typeof(HarmonicFeedbackControlViewModel).GetProperty(property).SetValue(model, value, null);

            Assert.Equal(error, model[property]);
            Assert.Equal(error, model.Error);
        }

        /// <summary>
        /// A crystal pair for the stand-in: the laser power peaks at 10 W with SHG at 45.6 and THG at
        /// 50 degrees, falling off by 5 W per square degree, and follows each 7B set-point frame.
        /// </summary>
        void Crystals(string request, string reply)
        {
            // Only 7B frames move the set-points; other requests leave the reading as it is.
            if (!request.StartsWith("087B")) return;
            // Characters 12-15 and 16-19 are the SHG and THG set-points in tenths of a degree.
            double shg = Convert.ToInt32(request.Substring(12, 4), 16) / 10.0, thg = Convert.ToInt32(request.Substring(16, 4), 16) / 10.0;
            double watts = Math.Max(0, 10 - 5 * (shg - 45.6) * (shg - 45.6) - 5 * (thg - 50) * (thg - 50));
            // Four zero words for D1-D4, the laser word in hundredths of a watt, then a zero SHG
            // word. At SHG 45.0 and THG 50: 10 − 5 × 0.6² = 8.2 W, the 8.20 W that PoweredFeedback
            // waits for.
            line.Board.SetReading(0x13, new string('0', 16) + ((int)Math.Round(watts * 100)).ToString("X4") + "0000");
        }

        HarmonicFeedbackControlViewModel PoweredFeedback()
        {
            // The switch is turned on and the status read so the controller sees it; energy 100
            // meets the PEC 100 % condition the optimizer checks.
            line.Board.PowerSwitchOn = true;
            line.Board.Answered += Crystals;
            CTRL.SYS_Functions.Sys_Get_Status();
            CTRL.PE_Functions.PE_Set_Energy("100");
            Power.POW_DATA.SelectedPower = 4;
            CTRL.TEMP_Functions.Temp_Set_Norm("50", TemperatureControl.TEMPERATURE.THG);
            CTRL.TEMP_Functions.Temp_Set_Norm("45", TemperatureControl.TEMPERATURE.SHG);
            var service = new HarmonicFeedbackControlService { SetWaitTime = 300 };
            var model = new HarmonicFeedbackControlViewModel(service) { WaitTime = "0" };
            // Ready only once optimization is allowed and the shown power reflects the 45 and 50
            // set-points.
            Assert.True(Until(() => model.CanOptimizeCrystals && model.LaserPower == "8.20 W"));
            return model;
        }

        void Unpower()
        {
            // Undoes PoweredFeedback: detaches the handler, turns the switch off, zeroes the
            // readings and waits until status shows the switch off.
            line.Board.Answered -= Crystals;
            line.Board.PowerSwitchOn = false;
            CTRL.SYS_Functions.Sys_Get_Status();
            line.Board.SetReading(0x13, new string('0', 24));
            Assert.True(Until(() => !CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON));
        }

        [Fact]
        public void OptimizingSetsBothCrystalsToTheirPeakPower()
        {
            try
            {
                var model = PoweredFeedback();
                model.OptimizeCrystals();
                // First waits for the run to start, shown by Stop being enabled, then waits up to
                // 60 s for it to end.
                Assert.True(Until(() => model.CanStopCalibration, 2000));
                Assert.True(Until(() => !model.CanStopCalibration, 60000));

                var temp = CTRL.TEMP_Functions.Temp_Data;
                // Both set-points end at the peak of the Crystals model, 45.6 and 50, where it
                // reads 10 W.
                Assert.Equal(new[] { "45.6", "50" }, new[] { temp.SHG_Normal, temp.THG_Normal });
                Assert.Equal(new[] { "10.00 W", "45.6 °C" }, new[] { model.PeakLaserPower, model.PeakShgTemperature });
            }
            finally { Unpower(); }
        }

        [Fact]
        public void ThePowerFactorScalesTheShownPower()
        {
            try
            {
                var model = PoweredFeedback();
                model.PowerFactor = "2";
                // 8.20 W × 2 = 16.40 W.
                Assert.Equal("16.40 W", model.LaserPower);
            }
            finally { Unpower(); }
        }

        [Fact]
        public void StopEndsTheOptimizationWhereItIs()
        {
            try
            {
                var model = PoweredFeedback();
                model.OptimizeCrystals();
                Assert.True(Until(() => model.Status.StartsWith("Setting THG"), 10000));
                // Stopped while THG is being set; Stop turns off at once.
                model.StopCalibration();
                Assert.False(model.CanStopCalibration);
                // THG is sampled after a second and again a second later. An unchanged value shows
                // nothing is still stepping it, and SHG never left 45.
                Thread.Sleep(1000);
                string thg = CTRL.TEMP_Functions.Temp_Data.THG_Normal;
                Thread.Sleep(1000);

                Assert.Equal(thg, CTRL.TEMP_Functions.Temp_Data.THG_Normal);
                Assert.Equal("45", CTRL.TEMP_Functions.Temp_Data.SHG_Normal);
                Assert.True(model.CanOptimizeCrystals);
            }
            finally { Unpower(); }
        }

        [Fact]
        public void OptimizingNeedsThePowerSwitchAndPec100()
        {
            var model = new HarmonicFeedbackControlViewModel(new HarmonicFeedbackControlService());
            // With the power switch not yet on, optimization is off.
            Assert.False(model.CanOptimizeCrystals);
            try
            {
                line.Board.PowerSwitchOn = true;
                CTRL.SYS_Functions.Sys_Get_Status();
                // Energy 50, so the PEC check fails even with the switch on.
                CTRL.PE_Functions.PE_Set_Energy("50");
                CTRL.PE_Functions.PE_Get_Energy();
                Assert.True(Until(() => CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON && CTRL.PE_Functions.PE_DATA.PULSE_ENERGY == "50"));
                Assert.False(model.CanOptimizeCrystals);
                Assert.StartsWith("PEC must be set to 100%", model.Status);
            }
            finally { Unpower(); }
        }
    }
}
