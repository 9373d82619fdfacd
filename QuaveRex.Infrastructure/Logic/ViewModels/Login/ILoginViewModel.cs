/*
 * Login view model contract: settable email, password and remember-credentials values, with a
 * login command and a busy flag. Switches for a preproduction API and ShouldDisableBorg sit
 * alongside IsApiVersionSwitchingEnabled and a command named for enabling it. The contract also
 * composes the network, updates and button child view models.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.Login
{
    public interface ILoginViewModel : IViewModelBase
    {
        string Email { get; set; }

        string Password { get; set; }

        bool ShouldRememberUserCredentials { get; set; }

        bool IsBusy { get; }

        bool IsMainPageVisible { get; }

        bool ShouldUsePreproductionApi { get; set; }
        
        bool ShouldDisableBorg { get; set; }
        
        bool IsApiVersionSwitchingEnabled { get; }

        ICommand LoginCommand { get; }

        ICommand EnableApiVersionSwitchingCommand { get; }

        INetworkViewModel Network { get; }

        IUpdatesViewModel Updates { get; }

        ISytatiaButtonViewModel SytatiaButton { get; }
    }
}
