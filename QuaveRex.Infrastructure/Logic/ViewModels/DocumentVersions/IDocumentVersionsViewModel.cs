/*
 * Document versions view model contract: the list of versions, the selected one, flags for whether
 * the document is an act or a commentary, and an open command.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions
{
    public interface IDocumentVersionsViewModel : IViewModelBase
    {
        DocumentVersionModel SelectedVersion { get; }

        IList<DocumentVersionModel> Versions { get; }

        bool IsDocumentAct { get; }

        bool IsDocumentCommentary { get; }

        ICommand OpenDocumentCommand { get; }
    }
}
