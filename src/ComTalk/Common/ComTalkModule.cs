/*
 * Registers the Ninject bindings for the ComTalk pages, view models and services: pages and view
 * models bind to themselves, and service interfaces bind to their implementations.
 */
namespace ComTalk.Common
{
    using System.Diagnostics.CodeAnalysis;
    using Services;
    using ViewModels;
    using Ninject.Modules;
    using Communications;


    [ExcludeFromCodeCoverage]
    public class ComTalkModule : NinjectModule
    {
        public override void Load()
        {
            // PEC Calibration bindings
            Bind<PECalibrationPage>().ToSelf();
            Bind<PecCalibrationViewModel>().ToSelf();
            Bind<IPecCalibrationService>().To<PecCalibrationService>();
            // InSingletonScope makes every request for ISerialConnection return one shared
            // SerialConnection, while the other bindings here use Ninject's default and build a
            // new object per request.
            Bind<ISerialConnection>().To<SerialConnection>().InSingletonScope();
            
            // Harmonic Feedback Control bindings
            Bind<HarmonicFeedbackPage>().ToSelf();
            Bind<HarmonicFeedbackControlViewModel>().ToSelf();
            Bind<IHarmonicFeedbackControlService>().To<HarmonicFeedbackControlService>();

            // ComTalk Home
            Bind<ComTalkHomeViewModel>().ToSelf();
        }
    }
}
