using Caliburn.Micro;
using ComTalk.Common.Communications;
using ComTalk.ViewModels;
using Xunit;

namespace ComTalk.Tests
{
    [Collection("board")]
    public class StartTests
    {
        public StartTests(BoardFixture line) { }

        // The PEC view model and its service are built through IoC in PowerTests.
        [Fact]
        public void TheBootstrapperHandsIoCTheModulesClasses()
        {
            new ComTalkBootstrapper();

            Assert.NotNull(IoC.Get<HarmonicFeedbackControlViewModel>());
            Assert.Same(IoC.Get<ISerialConnection>(), IoC.Get<ISerialConnection>());
        }
    }
}
