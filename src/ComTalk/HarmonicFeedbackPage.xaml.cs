using System.Windows.Controls;
using Caliburn.Micro;
using ComTalk.ViewModels;

namespace ComTalk
{
    /// <summary>
    /// Interaction logic for HarmonicFeedbackPage.xaml: the view of HarmonicFeedbackControlViewModel,
    /// joined to it by name through Caliburn.Micro.
    /// </summary>
    public partial class HarmonicFeedbackPage : Page
    {
        public HarmonicFeedbackPage(HarmonicFeedbackControlViewModel viewModel)
        {
            InitializeComponent();
            Guard.NotNull(() => viewModel, viewModel);
            ViewModelBinder.Bind(viewModel, this, null);
        }
    }
}
