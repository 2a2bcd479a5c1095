namespace ComTalk
{
    using Caliburn.Micro;
    using ComTalk.Common;
    using Ninject;

    /// <summary>
    /// The start: builds the Ninject kernel from ComTalkModule and hands Caliburn.Micro's IoC to
    /// it, so IoC.Get builds the pages, view models and services with their constructor arguments.
    /// </summary>
    public class ComTalkBootstrapper
    {
        public ComTalkBootstrapper()
        {
            var kernel = new StandardKernel(new ComTalkModule());
            IoC.GetInstance = (service, key) => kernel.Get(service);
            IoC.GetAllInstances = service => kernel.GetAll(service);
            IoC.BuildUp = instance => kernel.Inject(instance);
        }
    }
}
