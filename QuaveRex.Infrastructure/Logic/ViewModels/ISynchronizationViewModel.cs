/*
 * Synchronization view model contract exposing a progress flag, state text and a command to
 * synchronize.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    public interface ISynchronizationViewModel : IViewModelBase
    {   
        bool IsInProgress { get; }
        
        string State { get; }
        
        ICommand SynchronizeCommand { get; }
    }
}
