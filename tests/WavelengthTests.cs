using System;
using DataCollector;
using Xunit;

namespace ComTalk.Tests
{
    /// <summary>
    /// WavelengthTuning and AutoTrackSettingsPage. WaveLenthTuningControl and SHGAutoTrackingControl
    /// hold WPF TextBoxes as binding targets, so they do not load under Mono; what runs here is the
    /// part of their jobs that goes through _Controller and the status words.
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
    }
}
