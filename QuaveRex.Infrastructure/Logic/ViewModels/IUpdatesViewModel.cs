/*
 * Updates view model contract: a new-updates flag and a command that opens the application
 * updater.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    public interface IUpdatesViewModel : IViewModelBase
    {
        bool HasNewUpdates { get; }

        ICommand OpenApplicationUpdaterCommand { get; }
    }
}
