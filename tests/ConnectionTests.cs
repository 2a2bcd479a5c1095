using System.IO;
using System.Text;
using DataCollector;
using Xunit;
using static ComTalk.Tests.BoardFixture;

namespace ComTalk.Tests
{
    /// <summary>The connection jobs: the port page's connect, the GUI revision check, a silent board.</summary>
    [Collection("board")]
    public class ConnectionTests
    {
        readonly BoardFixture line;

        public ConnectionTests(BoardFixture line) { this.line = line; }

        [Fact]
        public void ThePortPageConnectsToTheBoardAndNotToAnEmptyLine()
        {
            // Sending waits while the link is down (an up-to-date driver does not bypass the block).
            var info = CTRL.SYS_INFO_Funtions.SYS_Info_Data;
            // The flag is saved here and restored last in the finally block, so later tests in the
            // collection get back the driver flag they had.
            var driver = info.Old_Driver;
            info.Old_Driver = false;
            var empty = Line(Path.Combine(line.Dir, "nothing"), Path.Combine(line.Dir, "empty"));
            bool connected;
            try
            {
                // A silent board fails the check, which closes the port, and the retry on the reopened port.
                line.Board.Silent = true;
                // The second call covers the retry path: the first failure closes the port, so
                // this call reopens it and must still fail while the board stays silent.
                Assert.False(DataLog.DLog.CheckConnection());
                Assert.False(DataLog.DLog.CheckConnection());
                line.Board.Silent = false;

                // This is the end of a fresh pty pair whose other end nobody reads, so no reply
                // can ever come.
                DataLog.DLog.ResetComPort(Path.Combine(line.Dir, "empty"));
                Assert.False(DataLog.DLog.CheckConnection());
                Assert.False(DataLog.DLog.OkToNavigate);
                Assert.True(CTRL.SYS_Functions.BLOCK_SENDING);
            }
            finally
            {
                // These steps are undone before any assertion, so a failed check above cannot
                // leave the shared board silent or the port on the empty line. The connection
                // result is asserted only after the restore.
                line.Board.Silent = false;
                DataLog.DLog.ResetComPort(line.LaserLine);
                empty.Kill();
                connected = DataLog.DLog.CheckConnection();
                info.Old_Driver = driver;
            }
            Assert.True(connected);
            Assert.True(DataLog.DLog.OkToNavigate);
            Assert.False(CTRL.SYS_Functions.BLOCK_SENDING);
        }

        [Fact]
        public void TheRevisionCheckWritesTheGuiVersionToABlankBoard()
        {
            var info = CTRL.SYS_INFO_Funtions.SYS_Info_Data;
            line.Board.Blank();
            // This sentinel must be replaced by a reply, which lets Until tell a fresh read apart
            // from an old value.
            info.Gui_Version = "unread";
            CTRL.SYS_INFO_Funtions.Sys_Info_Get_Gui_Ver();
            Assert.True(Until(() => info.Gui_Version != "unread"));
            Assert.True(info.Old_Driver);

            // The Update button writes the default version.
            CTRL.SYS_INFO_Funtions.Sys_Info_Set_Gui_Ver(info.Default_GUI_Verion);
            CTRL.SYS_INFO_Funtions.Sys_Info_Get_Gui_Ver();

            Assert.True(Until(() => info.Old_Driver == false));
            // After the write, the eight ASCII bytes at 0x400 of the board memory must hold the
            // default version text.
            Assert.Equal("03.02.03", Encoding.ASCII.GetString(line.Board.Memory, 0x400, 8));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoadingReadsTheBoardIntoTheModels(bool keySwitch)
        {
            var d1 = CTRL.D1_Functions;
            d1.D1_Set_Hrs("1234");
            // The value is cleared so the wait below can pass only on a fresh read of the hours.
            d1.D1_Data.Hours = null;
            line.Board.PowerSwitchOn = keySwitch;
            try
            {
                // Among the reads LoadingScreen queues: status 08 and the diode hours.
                CTRL.SYS_Functions.Sys_Get_Status();
                d1.D1_Get_Hrs();
                Assert.True(Until(() => d1.D1_Data.Hours != null && CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON == keySwitch));
                Assert.Equal("1234", d1.D1_Data.Hours);
            }
            finally
            {
                // The switch is put back off and the status read again, so SYS_DATA shows it off
                // for the tests that follow.
                line.Board.PowerSwitchOn = false;
                CTRL.SYS_Functions.Sys_Get_Status();
                Until(() => !CTRL.SYS_Functions.SYS_DATA.PWR_SW_ON);
            }
        }

        [Fact]
        public void ABoardThatStopsAnsweringFailsTheCommand()
        {
            // The status is reset so that the wait below can only pass on a FAILED caused by this
            // silent board.
            CTRL.SYS_Functions.SYS_DATA.Connection_String_Status = "GOOD";   // not a failure left by an earlier test
            line.Board.Silent = true;
            try
            {
                CTRL.D1_Functions.D1_Get_Current();
                Assert.True(Until(() => CTRL.SYS_Functions.SYS_DATA.Connection_String_Status == "FAILED"));
            }
            finally
            {
                line.Board.Silent = false;
            }
        }
    }
}
