using System;
using System.IO;
using LaserGUI817.ControlClasses;
using Xunit;

namespace ComTalk.Tests
{
    /// <summary>PowerAttenuatorCalibrationPage: the PA table in board memory 0x0800-0x08C9 and its .pa.csv file.</summary>
    [Collection("board")]
    public class PowerAttenuatorTests
    {
        readonly BoardFixture line;
        static _Controller.Power_Functions Pwr { get { return BoardFixture.CTRL.POWER_Functions; } }

        public PowerAttenuatorTests(BoardFixture line) { this.line = line; }

        int Word(int address) { return line.Board.Memory[address] << 8 | line.Board.Memory[address + 1]; }

        [Fact]
        public void SetAndGetTheWholeTableRoundTripThroughBoardMemory()
        {
            Pwr.Power_Generate_PA_Table(100, 1100);   // 0% = 100, device cell (i,j) = 100 + 10 * (10i + j + 1)
            Pwr.Power_Set_PA_Table_Full();
            Assert.True(BoardFixture.Until(() => Word(0x08C8) == 1100));
            Assert.Equal(100, Word(0x0800));
            Assert.Equal(110, Word(0x0802));

            Pwr.Power_Generate_PA_Table(0, 0);
            Pwr.Power_Get_PA_Table_Full();
            Assert.True(BoardFixture.Until(() => Pwr.POW_DATA[9, 9] == "1100"));
            Assert.Equal("100", Pwr.POW_DATA.Rowoffset);
            Assert.Equal("110", Pwr.POW_DATA.Pow_Atten_Table[0][1]);
            Assert.Equal("200", Pwr.POW_DATA.Pow_Atten_Table[1][0]);   // a row's 0% cell is the row before's last
        }

        [Fact]
        public void EditingThe1PercentCellReadsItBackThroughThe0PercentRead()
        {
            // The page's cell edit in row 0, column 1%: a write of device cell (0,0), then Get_0percent.
            Pwr.Power_Set_PA_Table("4321", 0, 0);
            Pwr.Power_Get_0_percent();
            Assert.True(BoardFixture.Until(() => Pwr.POW_DATA[0, 0] == "4321"));
        }

        // The page's save layout: a header row, then for each grid row its 0%..10% cells and its name.
        string PaFile(Func<int, int, string> cell)
        {
            string file = Path.Combine(line.Dir, Guid.NewGuid() + ".pa.csv");
            var rows = new string[11];
            for (int r = 0; r < 11; r++)
            {
                var cells = new string[12];
                for (int c = 0; c < 12; c++) cells[c] = r == 0 ? c + "%" : cell(r - 1, c);
                rows[r] = string.Join(",", cells);
            }
            File.WriteAllLines(file, rows);
            return file;
        }

        [Fact]
        public void LoadingAPaFileFillsTheTable()
        {
            Pwr.Power_Load_PA_Table(PaFile((row, c) => (5 + row * 10 + c).ToString()));

            Assert.Equal("5", Pwr.POW_DATA.Rowoffset);
            Assert.Equal("6", Pwr.POW_DATA[0, 0]);
            Assert.Equal("105", Pwr.POW_DATA[9, 9]);
        }

        [Fact]
        public void APaFileOfAnotherShapeOrWithValuesPastAWordIsRefused()
        {
            string shape = Path.Combine(line.Dir, "shape.pa.csv");
            File.WriteAllText(shape, "0%,1%\n1,2\n");
            Assert.Throws<FormatException>(() => Pwr.Power_Load_PA_Table(shape));
            Assert.Throws<OverflowException>(() => Pwr.Power_Load_PA_Table(PaFile((row, c) => "70000")));
        }
    }
}
