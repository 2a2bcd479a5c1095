using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using DataCollector;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    /// <summary>
    /// WavelengthTuning and AutoTrackSettingsPage: WaveLenthTuningControl and SHGAutoTrackingControl,
    /// whose hidden TextBoxes (tests/WpfTypes.cs under Mono) carry the board's read-backs into their
    /// data models; their tuning timers tick on this thread's dispatcher, which the tests pump.
    /// </summary>
    [Collection("board")]
    public class WavelengthTests
    {
        readonly BoardFixture line;

        public WavelengthTests(BoardFixture line) { this.line = line; }

        /// <summary>The two controls, joined as the WavelengthTuning page's constructor joins them.</summary>
        static WaveLenthTuningControl Wave
        {
            get
            {
                var wave = CTRL.Wavelength_Control;
                wave.WaveLength_Data.AutoTrackData = CTRL.AutoTracking_Control.SHGAutoData;
                CTRL.AutoTracking_Control.WaveControl = wave;
                return wave;
            }
        }

        /// <summary>The page's calibration fields: one range, 700-800 nm, home A 710 nm at index 2000, the motor at home.</summary>
        static WaveLengthTuning_Data Calibrate()
        {
            var wave = Wave;
            var data = wave.WaveLength_Data;
            data.MultipleTuningRanges = false;
            Assert.True(wave.Set_Min_Wavelength_A("700") && wave.Set_Max_Wavelength_A("800") && wave.Set_HomeWavelength_A("710")
                && wave.Set_Grating_Factor("1740") && wave.Set_Scan_Factor("1") && wave.Set_Home_Position("2000")
                && wave.Set_Home_Offset("0") && wave.Set_Current_Index("2000") && wave.Set_Current_Offset("0"));
            wave.Set_Range(false);
            Assert.True(Pump(() => data.Current_Index == "2000" && data.Current_Offset == "0" && data.Current_Wavelength == "710.000", 20000),
                "calibrated: index " + data.Current_Index + ", offset " + data.Current_Offset + ", " + data.Current_Wavelength + " nm");
            return data;
        }

        /// <summary>
        /// Runs the job, then this thread's dispatcher until done, reading the motors' indexes each second as the
        /// page's caliCheckTimer does. Returns the beam (01) and phase match (00) motors' moves and homes the board
        /// received: motor byte, then 60 (CCW), 61 (CW) or 63 (home).
        /// </summary>
        List<string> Moves(Action job, Func<bool> done, int milliseconds)
        {
            var moves = new List<string>();
            Action<string, string> seen = (request, reply) =>
            {
                if (request.StartsWith("026") && "01".Contains(request.Substring(3, 1)) || request.StartsWith("0263") && request.Substring(6, 2) == "40")
                    lock (moves) moves.Add(request.Substring(4, 2) + request.Substring(2, 2));
            };
            var read = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            read.Tick += (s, e) => { CTRL.BeamMotorFunctions.Mtr_Get_Stepper_Index_Beam(); CTRL.PhaseMotorFunctions.Mtr_Get_Stepper_Index_PM(); };
            line.Board.Answered += seen;
            try
            {
                job();
                read.Start();
                Assert.True(Pump(done, milliseconds));
            }
            finally
            {
                read.Stop();
                line.Board.Answered -= seen;
            }
            lock (moves) return moves.ToList();
        }

        /// <summary>
        /// AutoTrackSettingsPage: crystal 1 (SaveSettings_Click) 350-400-450 nm, homes A/B 360/410 nm, 100 steps
        /// a nm; the phase match motor at its home 2000 in range 1A.
        /// </summary>
        static SHGAutoTrack_Data CalibrateTracking()
        {
            var shg = CTRL.AutoTracking_Control;
            var data = shg.SHGAutoData;
            Assert.True(shg.SetMinWavelength("350", 0) && shg.SetMidWavelength("400", 0) && shg.SetMaxWavelength("450", 0)
                && shg.SetHomeAWavelength("360", 0) && shg.SetHomeBWavelength("410", 0) && shg.SetScale("100", 0)
                && shg.Set_Home_Position("2000") && shg.Set_Home_Offset("0") && shg.Set_Current_Index("2000")
                && shg.Set_Current_Offset("0") && shg.Set_Current_Range(0));
            Assert.True(Pump(() => data.Current_Index == "2000" && data.Current_Offset == "0" && data.Current_Wavelength == "360.000", 10000));
            return data;
        }

        [Fact]
        public void TheTuningCalibrationIsKeptOnTheBoardAndReadBackIntoTheTuningModel()
        {
            // The calibration fields (Set_*): wavelengths and grating factor in PA table rows 0-1, the home
            // position in memory, the scan factor x100 and the range as beam positions 3 and 4.
            var data = Calibrate();
            var beam = CTRL.BeamMotorFunctions;
            Assert.Equal(new[] { 700, 800, 710, 1740, 2000 }, new[] { line.Word(0x0802), line.Word(0x0806), line.Word(0x080E), line.Word(0x0816), line.Word(0x0752) });
            Assert.True(Until(() => beam.Beam_Sep_Data.X3 == "100" && beam.Beam_Sep_Data.X4 == "1"));

            // What the board holds comes into the model through the control's bindings (LoadingScreen's reads).
            var pwr = CTRL.POWER_Functions;
            try
            {
                pwr.Power_Set_PA_Table("712", 0, 6); pwr.Power_Set_PA_Table("250", 0, 7);
                pwr.Power_Get_PA_Table(0, 6); pwr.Power_Get_PA_Table(0, 7);
                beam.Mtr_Set_BeamP3_Index("150"); beam.Mtr_Get_BeamP3_Index();
                beam.Mtr_Set_BeamP2_Index("40"); beam.Mtr_Get_BeamP2_Index();
                beam.Mtr_Set_Stepper_Beam_Pos_to_Index("2100"); beam.Mtr_Get_Stepper_Index_Beam();
                Assert.True(Pump(() => data.HomeA_Wavelength == "712.250" && data.ScanCalibrationFactor == "1.50"
                    && data.Current_Offset == "40" && data.Current_Index == "2100", 10000));
                Assert.Equal(40, beam.Beam_Sep_Data.Beam_Sep_Motor.MotorOffset);
            }
            finally { Calibrate(); }
        }

        [Fact]
        public void CalibratingTheCurrentWavelengthWorksOutTheScanFactor()
        {
            // CurrentWaveLengthEntry_KeyDown (Set_Current_Wavelength with the factor): the motor 1000 steps above
            // home is said to be at 713 nm; the scan factor that makes it so is kept x100 as beam position 3.
            var data = Calibrate();
            var beam = CTRL.BeamMotorFunctions.Beam_Sep_Data;
            try
            {
                Assert.True(Wave.Set_Current_Index("3000"));
                Assert.True(Pump(() => data.Current_Index == "3000", 10000));
                Assert.True(Wave.Set_Current_Wavelength("713", true));
                Assert.True(Pump(() => beam.X0 == "713" && beam.X3 != "100", 10000));
                Assert.Equal(713, Convert.ToDouble(data.Current_Wavelength), 1);
            }
            finally { Calibrate(); }
        }

        [Fact]
        public void TuningToATargetMovesTheBeamMotorThereAndKeepsTheWavelengthOnTheBoard()
        {
            // TargetWaveLength_KeyDown: the Tune stage moves the beam motor by the grating equation's steps;
            // once the queue is empty the wavelength is written as beam positions 0 and 1.
            var data = Calibrate();
            var beam = CTRL.BeamMotorFunctions.Beam_Sep_Data;
            Assert.False(Wave.TuneWavelengthTo("900"));     // out of range: refused, the controls stay free
            // a second target while the tune runs is ignored and does not become the written wavelength
            var moves = Moves(() => Assert.True(Wave.TuneWavelengthTo("750") && Wave.TuneWavelengthTo("760")),
                () => data.TuningComplete && beam.X0 == "750", 60000);
            Assert.Equal(new[] { "0161" }, moves);
            Assert.Equal(750, Convert.ToDouble(data.Current_Wavelength), 2);
            Assert.False(data.Lock_Controls);
        }

        [Fact]
        public void ATargetInTheOtherRangeGoesThroughHomeBAndTheUnlockAndLockSteps()
        {
            // Multiple ranges (range 2: 780-900 nm, home B 790 nm): to home B against home A, unlock (the page's
            // unlock button), the same spot against home B, lock (range 2 written; the lock button), then the target.
            var data = Calibrate();
            var wave = Wave;
            try
            {
                Assert.True(wave.Set_Min_Wavelength_B("780") && wave.Set_Max_Wavelength_B("900") && wave.Set_HomeWavelength_B("790"));
                data.MultipleTuningRanges = true;
                var beam = CTRL.BeamMotorFunctions.Beam_Sep_Data;
                var moves = Moves(() => Assert.True(wave.TuneWavelengthTo("850")), () =>
                {
                    if (data.UnlockStage) data.UnlockStage = false;
                    if (data.LockStage) data.LockStage = false;
                    return data.TuningComplete && beam.X4 == "2";
                }, 90000);
                Assert.Equal(new[] { "0161", "0160", "0161" }, moves);
                Assert.True(data.In2ndRange);
                Assert.Equal(850, Convert.ToDouble(data.Current_Wavelength), 2);
            }
            finally { Calibrate(); }
        }

        [Fact]
        public void AScanTunesStepByStepToItsStop()
        {
            // scanning_Btn_Click: the first tune goes to the start; each finished tune starts the delay
            // timer, whose tick tunes one step on until the stop is reached.
            var data = Calibrate();
            data.ScanStartWL = 720;
            data.ScanStopWL = 721;
            data.ScanStepSize = 1;
            Wave.SetScanningDelay(100);
            var moves = Moves(() =>
            {
                data.ScanScanningHasStarted = true;
                Assert.True(Wave.TuneWavelengthTo("720"));
                data.RepeatScanCount = 0;
            }, () => !data.ScanScanningHasStarted, 120000);
            Assert.Equal(new[] { "0161", "0161" }, moves);
            Assert.Equal(721, Convert.ToDouble(data.Current_Wavelength), 2);
        }

        [Fact]
        public void ResetTunesAboveHomeHomesAndTunesBackWithTheTrackerToo()
        {
            // ResetButton_Click with tracking on: the beam motor tunes 10 nm above its range's home, homes and
            // tunes back; the tracker first tunes to half the target (355 nm), then 5 nm above its home A, homes
            // and tunes back.
            var data = Calibrate();
            var shg = CalibrateTracking();
            data.AutoTrackingEnabled = true;
            try
            {
                var moves = Moves(() => Wave.ResetWavelengthTuning(), () => data.TuningComplete && shg.TuningComplete && data.Current_Wavelength == "710.000", 120000);
                Assert.Equal(new[] { "0161", "0163", "0161" }, moves.Where(m => m.StartsWith("01")));
                Assert.Equal(new[] { "0060", "0061", "0063", "0061" }, moves.Where(m => m.StartsWith("00")));
                Assert.Equal("355.000", shg.Current_Wavelength);
            }
            finally { data.AutoTrackingEnabled = false; }
        }

        [Fact]
        public void CrystalSettingsAreKeptInThePaTableAndReadBackIntoTheCrystals()
        {
            // SaveSettings_Click: crystal n's wavelengths go to PA table row n+2 (whole nm, then thousandths), its
            // scale to rows 8 and 9 at column n; 32-bit offsets are split in two words (home: row 8 columns 6-7,
            // current: beam positions 8-9).
            var data = CalibrateTracking();
            var shg = CTRL.AutoTracking_Control;
            var pwr = CTRL.POWER_Functions;
            try
            {
                Assert.True(shg.SetMinWavelength("351.5", 1) && shg.SetScale("50.25", 1) && shg.Set_Current_Offset("70000"));
                Assert.True(Until(() => line.Word(0x083E) == 351 && line.Word(0x0840) == 500 && line.Word(0x08A4) == 50 && line.Word(0x08B8) == 250));

                // What the board holds comes into the crystal list through the control's bindings.
                pwr.Power_Set_PA_Table("352", 3, 0); pwr.Power_Set_PA_Table("750", 3, 1);
                pwr.Power_Set_PA_Table("1", 8, 6); pwr.Power_Set_PA_Table("4464", 8, 7);
                foreach (var cell in new[] { 0, 1, 6, 7 })
                    pwr.Power_Get_PA_Table(cell < 2 ? 3 : 8, cell);
                Assert.True(Pump(() => data.Crystals[1].MinWavelength == "352.750" && data.HomeOffset == "70000"
                    && data.Current_Offset == "70000", 10000));
                Assert.Equal(70000, CTRL.PhaseMotorFunctions.PHASE_DATA.Phase_Match_Motor.MotorOffset);
            }
            finally { CalibrateTracking(); }
        }

        [Fact]
        public void WithTrackingOnATuneAlsoTunesThePhaseMatchMotorToTheHarmonic()
        {
            // SHGtrackCheckBox_Checked, then a target: the tracker tunes the phase match motor to half the
            // fundamental, (375 - 360) nm x 100 steps from crystal 1's home A.
            var data = Calibrate();
            var shg = CalibrateTracking();
            data.AutoTrackingEnabled = true;
            try
            {
                var moves = Moves(() => Assert.True(Wave.TuneWavelengthTo("750")), () => data.TuningComplete && shg.TuningComplete, 60000);
                Assert.Equal(new[] { "0061", "0161" }, moves.OrderBy(m => m));
                Assert.Equal("375.000", shg.Current_Wavelength);
                Assert.Equal(750, Convert.ToDouble(data.Current_Wavelength), 2);
            }
            finally { data.AutoTrackingEnabled = false; }
        }

        [Fact]
        public void ACrystalFileSetsTheCrystalsAndTheirCount()
        {
            // LoadFile_Btn_Click reads the columns SaveToFile_Btn_Click copies from the crystal grid;
            // CrystalCount_CmbBx_SelectionChanged sets the count back.
            var shg = CTRL.AutoTracking_Control;
            string file = Path.Combine(line.Dir, "two.crys.csv");
            File.WriteAllLines(file, new[] { "Home B in 1st range,Crystal,Multiple ranges,Min,Mid,Max,Home A,Home B,Scale",
                "True,1,True,350,400,450,360,410,100", "True,2,False,450,500,550,460,510,50" });
            try
            {
                shg.LoadCrystalFile(file);
                Assert.Equal(2, shg.SHGAutoData.NoCrystals);
                var second = shg.SHGAutoData.Crystals[1];
                Assert.Equal(new[] { "450", "500", "550", "460", "510", "50" },
                    new[] { second.MinWavelength, second.MidWavelength, second.MaxWavelength, second.HomeAWavelength, second.HomeBWavelength, second.Scale });
                Assert.False(second.MultipleTuningRanges);
            }
            finally
            {
                shg.SetNoCrystals(3);
                Assert.Equal(3, shg.SHGAutoData.Crystals.Count);
            }
        }

        [Fact]
        public void ShgAutoTrackingOnAndOffTravelInTheOverallStatusWord()
        {
            // SHGtrackCheckBox_Checked/_Unchecked, then the next start's LoadingScreen read-back. The bit
            // goes by its position (13, "SHG AutoTracking"): StatusWord's by-name calls hold a WPF MessageBox.
            if (DataLister.GuiOverallStatusWord == null)
                DataLister.AddDataList(DataLog.DLog);
            var overall = DataLister.GuiOverallStatusWord;
            var sys = BoardFixture.CTRL.SYS_Functions;
            try
            {
                foreach (bool on in new[] { true, false })
                {
                    overall.SetBit(13, on);
                    sys.Sys_Set_Gui_Overall(overall.statusword());
                    sys.Sys_Get_Gui_Overall();
                    Assert.True(BoardFixture.Until(() => sys.SYS_DATA.GuiOverall_Status_Word.Length == 4
                        && (Convert.ToInt32(sys.SYS_DATA.GuiOverall_Status_Word, 16) & 0x2000) == (on ? 0x2000 : 0)));
                    Assert.Equal(on, (line.Board.Memory[0x04A8] & 0x20) != 0);

                    overall.SetBit(13, !on);
                    overall.Setword(sys.SYS_DATA.GuiOverall_Status_Word);
                    Assert.Equal(on, overall.GetBit(13));
                }
            }
            finally { overall.SetBit(13, false); }
        }

        [Fact]
        public void TheShownWavelengthCountsFromHomeBOnlyInTheSecondOfTwoRanges()
        {
            // Current_Wavelength (display, tuning start point, scan): index totals through the grating
            // equation from home A, or home B in the 2nd of two ranges.
            var wave = new WaveLengthTuning_Data { HomePosition = "2000", HomeOffset = "0", Current_Index = "2000", Current_Offset = "0",
                HomeA_Wavelength = "700", HomeB_Wavelength = "900", GratingFactor = "1740", ScanCalibrationFactor = "1", In2ndRange = true };
            Assert.Equal("700.000", wave.Current_Wavelength);
            wave.MultipleTuningRanges = true;
            Assert.Equal("900.000", wave.Current_Wavelength);
        }

        [Theory]
        [InlineData(false, 705, 760, 0.1, true)]
        [InlineData(false, 704, 760, 0.1, false)]    // the start is approached from 5 nm below it
        [InlineData(false, 705, 760, 0, false)]
        [InlineData(true, 750, 790, 0.1, true)]
        [InlineData(true, 750, 850, 0.1, false)]     // a scan may not cross from range 1 into range 2
        [InlineData(true, 850, 950, 0.1, true)]
        public void AScanMustStayInOneTuningRange(bool twoRanges, double start, double stop, double step, bool ok)
        {
            // OkToScan enables the page's scan button.
            var wave = new WaveLengthTuning_Data { A_Min_Wavelength = "700", A_Max_Wavelength = "800", B_Max_Wavelength = "1000",
                MultipleTuningRanges = twoRanges, ScanStartWL = start, ScanStopWL = stop, ScanStepSize = step };
            Assert.Equal(ok, wave.OkToScan);
        }

        [Fact]
        public void AnShgTargetPicksTheFirstRangeThatReachesItFromTheCurrentOne()
        {
            // SHGAutoTrackingControl.TuneWavelengthTo queues its stages from these: keep the range, unlock
            // to the crystal's other range, or change crystal. A one-range crystal ends at its mid.
            var shg = new SHGAutoTrack_Data { NoCrystals = 2 };
            Assert.Equal(new[] { "1A", "1B", "2A", "2B" }, shg.RangeList);
            shg.Crystals[0] = new AutoCrystal_Data("350", "400", "450", "360", "410", "100");
            shg.Crystals[1] = new AutoCrystal_Data("450", "500", "550", "460", "510", "50");
            shg.CurrentRange = 0;

            shg.TuneWavelengthTo = "380";
            Assert.Equal(0, shg.TargetRange);
            Assert.False(shg.UnlockRequired || shg.CrystalChangeRequired);
            shg.TuneWavelengthTo = "420";
            Assert.Equal(1, shg.TargetRange);
            Assert.True(shg.UnlockRequired && !shg.CrystalChangeRequired);
            Assert.Equal(410, shg.TargetHomeWavelength);
            shg.TuneWavelengthTo = "520";
            Assert.Equal(3, shg.TargetRange);
            Assert.True(shg.UnlockRequired && shg.CrystalChangeRequired);
            Assert.Equal(510, shg.TargetHomeWavelength);
            Assert.Equal(50, shg.TargetScale);

            shg.Crystals[1].MultipleTuningRanges = false;
            shg.TuneWavelengthTo = "520";
            Assert.Equal(0, shg.TargetRange);

            // In range 1B the shown harmonic counts from home B: 100 steps at 100 steps/nm.
            shg.CurrentRange = 1;
            shg.HomePosition = "2000";
            shg.Current_Index = "2100";
            Assert.Equal("411.000", shg.Current_Wavelength);
        }
    }
}
