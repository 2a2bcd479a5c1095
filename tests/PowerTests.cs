using Caliburn.Micro;
using ComTalk.Enums;
using ComTalk.ViewModels;
using Xunit;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class PowerTests
    {
        readonly BoardFixture line;

        public PowerTests(BoardFixture line) { this.line = line; }

        [Fact]
        public void PecSettingSetThenGetReturnsIt()
        {
            WpfTypes.Provide();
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
                Assert.Equal(new byte[] { 0xFE, 0x34 }, new[] { line.Board.Memory[0x5F5], line.Board.Memory[0x5F6] });
            }
            finally { line.Board.Memory[0x5F5] = 0; line.Board.Memory[0x5F6] = low; }
        }
    }
}
