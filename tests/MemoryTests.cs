/*
 * Round-trips the board's memory through a saved file. The test writes known values through the
 * controller and snapshots the first 0x800 bytes of the fixture board's memory. It then saves,
 * blanks the board and restores, and waits until those bytes match the snapshot again. Each wait
 * goes through the fixture's Until, whose result is asserted true.
 */
using System.IO;
using System.Linq;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class MemoryTests
    {
        readonly BoardFixture line;

        public MemoryTests(BoardFixture line) { this.line = line; }

        // InfoPage hours boxes, then Save and Load: 128 reads into the .mem file, a blanked board, 128 writes and the hours back.
        [Fact]
        public void ASavedMemoryFileRestoresTheBlankedBoard()
        {
            CTRL.SYS_INFO_Funtions.Sys_Info_Set_Screen1_Line1("ROUND TRIP");
            CTRL.D1_Functions.D1_Set_Hrs("12.5");
            CTRL.D2_Functions.D2_Set_Hrs("3.5");
            CTRL.D1_Functions.D1_Get_Hrs();
            CTRL.D2_Functions.D2_Get_Hrs();
            Assert.True(Until(() => CTRL.D1_Functions.D1_Data.Hours == "12.5" && CTRL.D2_Functions.D2_Data.Hours == "3.5"));
            // The snapshot is taken only after both hours have read back, so it includes the
            // writes above.
            byte[] image = line.Board.Memory.Take(0x800).ToArray();

            CTRL.MemFunctions.SaveMemToFile(Path.Combine(line.Dir, "unit.mem"));
            string saved = null;
            // The saved name gains a part between "unit" and ".mem", so the file is found by
            // pattern and accepted only once Closed says it can be opened exclusively.
            Assert.True(Until(() => (saved = Directory.GetFiles(line.Dir, "unit.*.mem").FirstOrDefault()) != null && Closed(saved)));
            Assert.Equal(128, CTRL.MemFunctions.ProgressData.SaveProgress);

            line.Board.Blank();
            CTRL.MemFunctions.RestoreMemoryFromFile(saved);
            Assert.True(Until(() => line.Board.Memory.Take(0x800).SequenceEqual(image) && CTRL.MemFunctions.ProgressData.SaveProgress >= 128));
        }

        /// <summary>
        /// True when the file opens with no sharing and already has content; an IOException, as
        /// from a writer still holding it, gives false.
        /// </summary>
        static bool Closed(string file)
        {
            try { using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) return new FileInfo(file).Length > 0; }
            catch (IOException) { return false; }
        }
    }
}
