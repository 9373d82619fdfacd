/*
 * Options menu view model contract: a display name plus commands for settings, help, contact and
 * logging out.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.MainWindow
{
    public interface IOptionsViewModel : IViewModelBase
    {
        string Name { get; }

        ICommand OpenSettingsCommand { get; }

        ICommand OpenHelpCommand { get; }

        ICommand OpenContactCommand { get; }

        ICommand LogOutCommand { get; }
    }
}
