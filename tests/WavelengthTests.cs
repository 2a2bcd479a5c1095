using System;
using DataCollector;
using LaserGUI817.ControlClasses;
using LaserGUI817.DataModels;
using Xunit;

namespace ComTalk.Tests
{
    /// <summary>
    /// WavelengthTuning and AutoTrackSettingsPage. WaveLenthTuningControl and SHGAutoTrackingControl
    /// hold WPF TextBoxes as binding targets, so they do not load under Mono; what runs here is the
    /// part of their jobs that goes through _Controller and the status words, and the data models with
    /// the controls' static index and wavelength sums (those load).
    /// </summary>
    [Collection("board")]
    public class WavelengthTests
    {
        readonly BoardFixture line;

        public WavelengthTests(BoardFixture line) { this.line = line; }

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
        public void TheShownWavelengthComesFromTheCurrentRangesHomeAndTheCalibratedScanFactor()
        {
            // Current_Wavelength (display, tuning start point, scan): index totals through the grating
            // equation from home A, or home B in the 2nd of two ranges.
            var wave = new WaveLengthTuning_Data { HomePosition = "2000", HomeOffset = "0", Current_Index = "2000", Current_Offset = "0",
                HomeA_Wavelength = "700", HomeB_Wavelength = "900", GratingFactor = "1740", ScanCalibrationFactor = "1", In2ndRange = true };
            Assert.Equal("700.000", wave.Current_Wavelength);
            wave.MultipleTuningRanges = true;
            Assert.Equal("900.000", wave.Current_Wavelength);

            // Calibration (Set_Current_Wavelength(.., true)): the scan factor worked out for 710 nm at
            // 1000 steps above home A brings the shown wavelength to 710 nm.
            wave.MultipleTuningRanges = false;
            wave.Current_Offset = "1000";
            wave.ScanCalibrationFactor = WaveLenthTuningControl.CalcScanFactor(710, 700, 3000, 2000, 1740).ToString();
            Assert.Equal(710, Convert.ToDouble(wave.Current_Wavelength), 1);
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
