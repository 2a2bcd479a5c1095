using Caliburn.Micro;
using ComTalk.Common.Communications;
using ComTalk.Services;
using ComTalk.ViewModels;
using Xunit;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class StartTests
    {
        readonly BoardFixture line;

        public StartTests(BoardFixture line) { this.line = line; }

        [Fact]
        public void TheBootstrapperHandsIoCTheModulesClasses()
        {
            new ComTalkBootstrapper();

            var pec = IoC.Get<PecCalibrationViewModel>();
            var feedback = IoC.Get<HarmonicFeedbackControlViewModel>();

            Assert.NotNull(pec);
            Assert.NotNull(feedback);
            Assert.Same(IoC.Get<ISerialConnection>(), IoC.Get<ISerialConnection>());
            Assert.IsType<PecCalibrationService>(IoC.Get<IPecCalibrationService>());
        }
    }
}
