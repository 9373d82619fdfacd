/*
 * Network view model contract: a settable online flag, API reachability, and a command that
 * switches online mode.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels
{
    public interface INetworkViewModel : IViewModelBase
    {
        bool IsOnline { get; set; }

        bool CanAccessToApiServices { get; }

        ICommand SwitchOnlineModeCommand { get; }
    }
}
