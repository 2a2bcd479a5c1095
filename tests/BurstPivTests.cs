/*
 * Drives the pulse-related controller functions against the fixture's simulated board and checks
 * what each job writes or reads back: the burst table, the RGH timing settings, the FPS live and
 * memory tables, the PIV energy, delay, off-time and ratio settings, and the PIV menu and enable
 * flags. Most tests write values, issue the matching read, wait with Eventually for the last value
 * to arrive, and then assert the rest. The two file tests load CSV tables straight into the data
 * models without the board. All tests share one fixture through the "board" collection and the
 * static CTRL controller, so each test's reads see state left by the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LaserDriver;
using Xunit;
using static ComTalk.Tests.BoardFixture;
using static ComTalk.Tests.DiodePulseTests;

namespace ComTalk.Tests
{
    /// <summary>
    /// Burst, RGH burst, FPS and PIV jobs of PulseSettingsPage, BurstSequenceDesignPage,
    /// FPSCalibrationPage, PIVSettingsPage and PIVCalibrationPage, through the _Controller
    /// functions their handlers call.
    /// </summary>
    [Collection("board")]
    public class BurstPivTests
    {
        /// <summary>
        /// Shared fixture that gives the tests the board, the frame capture and a working directory
        /// for files.
        /// </summary>
        readonly BoardFixture line;
        readonly Board board;

        /// <summary>
        /// xUnit injects the one fixture of the "board" collection into every test of this class.
        /// </summary>
        public BurstPivTests(BoardFixture line) { this.line = line; board = line.Board; }

        /// <summary>
        /// Writes the lines to a file in the fixture's directory and returns its full path. Because
        /// this method is named File, it hides the System.IO.File type inside the class, so the
        /// body has to name that type in full.
        /// </summary>
        string File(string name, IEnumerable<string> lines)
        {
            string path = Path.Combine(line.Dir, name);
            System.IO.File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void BurstTableEntriesAreSetAndReadBack()
        {
            var burst = CTRL.BURST_Funtions;
            // Row 0 gets five values and row 1 gets four plus "100". The indices are passed as
            // strings, just as the pages pass them.
            burst.Burst_Set_Entry_For_Table("0", "100000", "800", "12", "25", "55.5");
            burst.Burst_Set_Entry_For_Table("1", "2000", "900", "3", "7", "100");
            burst.Burst_Get_Table("0");   // each reply adds a row, so entries are read in order
            burst.Burst_Get_Table("1");
            // Row 1's last cell is the final value to arrive. The Count check stops the reader
            // from indexing row 1 before its reply has added that row.
            Eventually("100", () => burst.Burst_Data.Burst_Table.Count > 1 ? burst.Burst_Data[1, 4] : null);
            Assert.Equal(new[] { "100000", "800", "12", "25", "55.5" }, Enumerable.Range(0, 5).Select(c => burst.Burst_Data[0, c]));
            // Row 1's fifth cell was already confirmed by the wait, so only its first four are
            // compared here.
            Assert.Equal(new[] { "2000", "900", "3", "7" }, Enumerable.Range(0, 4).Select(c => burst.Burst_Data[1, c]));
        }

        [Fact]
        public void FireBurstSendsThePulseCount()
        {
            // Captures the frames sent while firing 21 pulses, using the fixture's Frames helper
            // with a "015D" filter.
            var frames = line.Frames(() => CTRL.BURST_Funtions.Burst_Fire_Cycle("21"), "015D");
            Assert.Contains("015D00150073", frames);
        }

        [Fact]
        public void RghBurstSettingsGoToTheTimingBoard()
        {
            var rgh = CTRL.RGH_Burst_Functions;
            // Every RGH call runs inside one capture, and the whole sequence ends with
            // RGH_Disable.
            var frames = line.Frames(() =>
            {
                rgh.RGH_Enable();
                rgh.Set_No_Pulses_GrpA("5");
                rgh.Set_Group_Delay("12.5");
                rgh.Set_Pulse_Interval("3.5");
                rgh.RGH_Disable();
            }, "0442123100000000");
            // Only prefixes are compared, so the rest of each frame does not affect the test.
            Assert.Contains(frames, f => f.StartsWith("04421231000100000000"));
            Assert.Contains(frames, f => f.StartsWith("0442123305"));
            Assert.Contains(frames, f => f.StartsWith("04421237007D00000000"));
            Assert.Contains(frames, f => f.StartsWith("04421235002300000000"));
        }

        [Fact]
        public void FpsLiveEntryIsSetAndReloaded()
        {
            var pe = CTRL.PE_Functions;
            // The ten entries count down by 20 from 250: 250, 230, …, 70.
            pe.PE_Set_FPS_Entry(Enumerable.Range(0, 10).Select(i => (250 - i * 20).ToString()).ToArray());
            pe.PE_Get_FPS_Entry();
            // ROW_READ is the flag that the wait polls. The values are compared only after it is
            // set.
            Eventually(true, () => pe.PE_DATA.ROW_READ);
            Assert.Equal(Enumerable.Range(0, 10).Select(i => (250 - i * 20).ToString()), Enumerable.Range(0, 10).Select(i => pe.PE_DATA[i]));
        }

        [Fact]
        public void FpsMemoryTablesAndLabelsAreSetAndReadBack()
        {
            var pe = CTRL.PE_Functions;
            for (int t = 0; t < 8; t++)
                pe.PE_Set_FPS_Table(Enumerable.Range(0, 10).Select(i => (t * 20 + i).ToString()).ToArray(), t);
            pe.PE_Set_Table_Label_1_2("10", "20"); pe.PE_Set_Table_Label_3_4("30", "40");
            pe.PE_Set_Table_Label_5_6("50", "60"); pe.PE_Set_Table_Label_7_8("70", "80");
            for (int t = 0; t < 8; t++)
                pe.PE_Get_FPS_Table(t);
            pe.PE_Get_Table_Label_1_2(); pe.PE_Get_Table_Label_3_4(); pe.PE_Get_Table_Label_5_6(); pe.PE_Get_Table_Label_7_8();
            // The eighth label is read last, so once it reads "80" the earlier table and label
            // reads can be checked directly.
            Eventually("80", () => pe.PE_DATA.FPS_LBL8);
            for (int t = 0; t < 8; t++)
                Assert.Equal(Enumerable.Range(0, 10).Select(i => (t * 20 + i).ToString()), Enumerable.Range(0, 10).Select(i => pe.PE_DATA[i, t]));
            var d = pe.PE_DATA;
            // Label 8 was confirmed by the wait, so only the first seven are compared.
            Assert.Equal(new[] { "10", "20", "30", "40", "50", "60", "70" }, new[] { d.FPS_LBL1, d.FPS_LBL2, d.FPS_LBL3, d.FPS_LBL4, d.FPS_LBL5, d.FPS_LBL6, d.FPS_LBL7 });
        }

        [Fact]
        public void FpsFileFillsTheEightTables()
        {
            // A header row of eight labels is followed by ten rows. Row j, column i holds i*100+j,
            // so the entry j of table i reads back as that number.
            var rows = new[] { "1 KHz,2 KHz,3 KHz,4 KHz,5 KHz,6 KHz,7 KHz,8 KHz" }
                .Concat(Enumerable.Range(0, 10).Select(j => string.Join(",", Enumerable.Range(0, 8).Select(i => (i * 100 + j).ToString()))));
            CTRL.PE_Functions.PE_Load_FPS_Table_File(File("t.fps.csv", rows));
            Assert.Equal("0", CTRL.PE_Functions.PE_DATA[0, 0]);
            // Row 9, column 7 gives 7*100+9 = 709. Row 2, column 3 gives 302.
            Assert.Equal("709", CTRL.PE_Functions.PE_DATA[9, 7]);
            Assert.Equal("302", CTRL.PE_Functions.PE_DATA[2, 3]);
        }

        [Theory]
        [InlineData("fps", 7, "1", typeof(FormatException))]
        [InlineData("fps", 8, "70000", typeof(OverflowException))]
        [InlineData("piv", 10, "1", typeof(FormatException))]
        [InlineData("piv", 11, "70000", typeof(OverflowException))]
        public void BadTableFilesAreRefused(string kind, int columns, string cell, Type error)
        {
            // Eleven lines: a header of "h" cells and ten rows of the same cell. A good FPS file
            // has 8 columns and a good PIV file has 11 (a label plus 10 values). So 7 and 10 are
            // one column short and throw FormatException, while the full width with 70000 throws
            // OverflowException.
            var lines = Enumerable.Range(0, 11).Select(r => string.Join(",", Enumerable.Repeat(r == 0 ? "h" : cell, columns)));
            string path = File("bad." + kind + ".csv", lines);
            if (kind == "fps")
                Assert.Throws(error, () => CTRL.PE_Functions.PE_Load_FPS_Table_File(path));
            else
                Assert.Throws(error, () => CTRL.PIV_FUNCTIONS.PIV_Load_Energy_Ratio_Table(path));
        }

        [Fact]
        public void PivEnergyDelayAndSeparationAreSetAndReadBack()
        {
            var piv = CTRL.PIV_FUNCTIONS;
            piv.PIV_Get_Delay_Pulse();
            // The first read sets the starting separation of "0", so the later waits can only pass
            // on new values.
            Eventually("0", () => piv.PIV_DATA.Pulse_Sep_Time);
            piv.PIV_Set_Energy("30.5");
            piv.PIV_Set_Delay_Time("25");
            // Both reads are issued, but the wait covers only Delay. Energy_Ratio is checked at
            // the end, after further reads have been answered.
            piv.PIV_Get_Energy(); piv.PIV_Get_Delay_Pulse();
            Eventually("25", () => piv.PIV_DATA.Delay);
            piv.PIV_Set_Pulse_Sep_Time("40");
            piv.PIV_Get_Delay_Pulse();
            Eventually("40", () => piv.PIV_DATA.Pulse_Sep_Time);
            // Setting the separation leaves the delay that was set earlier unchanged.
            Assert.Equal("25", piv.PIV_DATA.Delay);
            Assert.Equal("30.5", piv.PIV_DATA.Energy_Ratio);
        }

        [Fact]
        public void PivOffTimesAreSetInPairs()
        {
            var piv = CTRL.PIV_FUNCTIONS;
            piv.PIV_Get_Off_Time();
            // Both off times are read together. The wait on Off_Time2 starts from "0" so the later
            // waits see real changes.
            Eventually("0", () => piv.PIV_DATA.Off_Time2);
            piv.PIV_Set_Offtime1("300");
            piv.PIV_Get_Off_Time();
            Eventually("300", () => piv.PIV_DATA.Off_Time1);
            piv.PIV_Set_Offtime2("450");
            piv.PIV_Get_Off_Time();
            Eventually("450", () => piv.PIV_DATA.Off_Time2);
            // Setting the second off time does not overwrite the first one.
            Assert.Equal("300", piv.PIV_DATA.Off_Time1);
        }

        [Fact]
        public void PivFormulaParametersAndMaxCurrentAreSavedAndReadBack()
        {
            var piv = CTRL.PIV_FUNCTIONS;
            piv.PIV_Set_Formula_Offset("1.5"); piv.PIV_Set_Formula_ParamA("0.25");
            piv.PIV_Set_Formula_ParamB("2"); piv.PIV_Set_Formula_ParamC("0.0625");
            CTRL.D1_Functions.Set_PivMaxCurrent("9.5");
            piv.PIV_Get_Formula_Offset(); piv.PIV_Get_Formula_ParamA(); piv.PIV_Get_Formula_ParamB(); piv.PIV_Get_Formula_ParamC();
            CTRL.D1_Functions.Get_PivMaxCurrent();
            // The max-current read is issued last, so once it arrives the formula reads are taken
            // as answered.
            Eventually("9.5", () => CTRL.D1_Functions.D1_Data.MaxPIVLimit);
            var d = piv.PIV_DATA;
            // The formula values come back with four decimals, so "2" reads as "2.0000" and "0.25"
            // as "0.2500".
            Assert.Equal(new[] { "1.5000", "0.2500", "2.0000", "0.0625" }, new[] { d.FormulaOffset, d.Formula_A, d.Formula_B, d.Formula_C });
        }

        [Fact]
        public void PivRatioTableIsCommittedAndReadBackByRows()
        {
            var piv = CTRL.PIV_FUNCTIONS;
            // k runs from 0 to 98, giving rows k/10 and columns k%10. Cell (9,9) is therefore
            // never included. Each cell gets r*100+c+1, so (9,8) gets 909.
            var cells = Enumerable.Range(0, 99).Select(k => new { r = k / 10, c = k % 10 }).ToList();
            foreach (var x in cells) piv.PIV_DATA[x.r, x.c] = (x.r * 100 + x.c + 1).ToString();
            piv.PIV_Set_Energy_Ratio_Table();
            // Clearing the cells makes sure the values checked next came from the board, not from
            // the writes above.
            foreach (var x in cells) piv.PIV_DATA[x.r, x.c] = null;
            piv.PIV_Get_Energy_Ratio_Table();
            Eventually("909", () => piv.PIV_DATA[9, 8]);
            Assert.Equal(cells.Select(x => (x.r * 100 + x.c + 1).ToString()), cells.Select(x => piv.PIV_DATA[x.r, x.c]));
            // This overload writes and reads a single cell, here (3,4), instead of the whole
            // table.
            piv.PIV_Set_Energy_Ratio_Table("777", 3, 4);   // a cell edited on PIVCalibrationPage
            piv.PIV_Get_Energy_Ratio_Table(3, 4);
            Eventually("777", () => piv.PIV_DATA[3, 4]);
        }

        [Fact]
        public void PivFileFillsTheRatioTable()
        {
            // The header is a blank corner followed by 1% to 10%. Each row starts with its "r%"
            // label, followed by r*10+c for columns 0 to 9. So (3,7) is 37 and (9,8) is 98.
            var rows = new[] { "," + string.Join(",", Enumerable.Range(1, 10).Select(c => c + "%")) }
                .Concat(Enumerable.Range(0, 10).Select(r => r + "%," + string.Join(",", Enumerable.Range(0, 10).Select(c => (r * 10 + c).ToString()))));
            var piv = CTRL.PIV_FUNCTIONS;
            piv.PIV_DATA[9, 9] = null;   // (9,9) is not in the device table: a table read from the board leaves it empty
            piv.PIV_Load_Energy_Ratio_Table(File("t.piv.csv", rows));
            Assert.Equal("0", piv.PIV_DATA[0, 0]);
            Assert.Equal("37", piv.PIV_DATA[3, 7]);
            Assert.Equal("98", piv.PIV_DATA[9, 8]);

            // A table saved to a file loads back from it.
            string saved = Path.Combine(line.Dir, "saved.piv.csv");
            piv.PIV_Save_Energy_Ratio_Table(saved);
            // The cell is changed before reloading, so the assert proves the value came from the
            // saved file.
            piv.PIV_DATA[3, 7] = "5";
            piv.PIV_Load_Energy_Ratio_Table(saved);
            Assert.Equal("37", piv.PIV_DATA[3, 7]);
        }

        [Fact]
        public void PivMenuButtonSwitchesBetweenTwinPulseAndDm()
        {
            // The DataLister lists are built only if no earlier test has built them yet.
            if (DataLister.PulseMenuStatusWord == null)
                DataLister.AddDataList(DataCollector.DataLog.DLog);
            var sys = CTRL.SYS_Functions;
            // Choosing "Twin Pulse" must turn TwinPulseEnabled on, and choosing "DM" must turn it
            // off again. The order makes each wait depend on a real change.
            foreach (var (menu, twin) in new[] { ("Twin Pulse", true), ("DM", false) })
            {
                DataLister.SetPulseMenustatusWord(menu);
                // The menu choice is turned into its status word before it is sent.
                sys.Sys_Set_Pulse_Menu(DataLister.PulseMenuStatusWord.statusword());
                sys.Sys_Get_Pulse_Menu();
                Eventually(twin, () => sys.SYS_DATA.TwinPulseEnabled);
            }
        }

        [Fact]
        public void PivCalibrationEnablesAndDisablesPiv()
        {
            var sys = CTRL.SYS_Functions;
            // Each enable or disable is followed by a read so that PIV_SETTINGS_EN reflects the
            // board.
            sys.Sys_PIV_Setting_Enable(); sys.Sys_Get_PIV_Settings();
            Eventually(true, () => sys.SYS_DATA.PIV_SETTINGS_EN);
            sys.Sys_PIV_Setting_Disable(); sys.Sys_Get_PIV_Settings();
            Eventually(false, () => sys.SYS_DATA.PIV_SETTINGS_EN);
        }
    }
}
