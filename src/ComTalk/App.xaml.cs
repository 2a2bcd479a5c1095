/*
 * Starts the application: the constructor calls AssemblyLoader.Load before any other setup, and
 * App_Startup then creates a ComTalkBootstrapper without keeping a reference to it.
 */
using System.Windows;
using ComTalk.Common;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        public App()
        {
            AssemblyLoader.Load();
        }

        void App_Startup(object sender, StartupEventArgs e)
        {
            new ComTalkBootstrapper();
        }
    }
}
