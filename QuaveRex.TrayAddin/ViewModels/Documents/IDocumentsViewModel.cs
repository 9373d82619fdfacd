/*
 * Defines what the documents view binds to: the history of documents and whether it has any, the
 * latest synchronization date when one is known, commands to open QuaveRex and to open a document,
 * and child view models for the button, network, synchronization, updates and options areas.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;

namespace QuaveRex.TrayAddin.ViewModels.Documents
{
    public interface IDocumentsViewModel : IViewModelBase
    {
        ObservableCollection<DocumentModel> HistoryDocuments { get; }

        bool HasAnyDocumentsInHistory { get; }

        DateTime? RecentSynchronizationDate { get; }

        ICommand OpenQuaveRexCommand { get; }

        ICommand OpenDocumentCommand { get; }

        ISytatiaButtonViewModel SytatiaButton { get; }

        INetworkViewModel Network { get; }

        ISynchronizationViewModel Synchronization { get; }

        IUpdatesViewModel Updates { get; }

        IOptionsViewModel Options { get; }
    }
}
