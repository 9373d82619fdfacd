/*
 * Main window view model contract that composes the network, updates, button, synchronization and
 * options child view models. It has a settable active child and commands for navigating to
 * documents, setting a filter phrase and restoring the previous state.
 */
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.MainWindow
{
    public interface IMainWindowViewModel : IViewModelBase
    {
        INetworkViewModel Network { get; }

        IUpdatesViewModel Updates { get; }

        ISytatiaButtonViewModel SytatiaButton { get; }

        ISynchronizationViewModel Synchronization { get; }

        IOptionsViewModel Options { get; }

        IViewModelBase ActiveChildViewModel { get; set; }

        ICommand NavigateToDocumentsCommand { get; }

        ICommand SetFilterPhraseCommand { get; }

        ICommand RestorePreviousStateCommand { get; }
    }
}
