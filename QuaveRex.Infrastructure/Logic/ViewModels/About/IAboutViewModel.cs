/*
 * View model contract for the About view: version text plus commands that open the website and
 * email.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.About
{
    public interface IAboutViewModel : IViewModelBase
    {
        ICommand OpenWebsiteCommand { get; }

        ICommand OpenEmailCommand { get; }

        string Version { get; }
    }
}
