/*
 * View model contract for searching inside a document. It offers a settable phrase and a search
 * command, an observable results collection with a total count, and a selectable result given by
 * index along with its id. It also has a highlight toggle and a command for fetching further
 * results.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser
{
    public interface ITextSearcherViewModel : IViewModelBase
    {
        bool IsSearchable { get; }

        ObservableCollection<TextSearchResult> Results { get; }

        bool HasResults { get; }

        int TotalResultsCount { get; }

        int SelectedResultIndex { get; set; }
        
        string SelectedResultId { get; }

        bool IsHighlightEnabled { get; set; }

        string SearchPhrase { get; set; }

        ICommand SearchCommand { get; }

        ICommand FetchNextResultsCommand { get; }
    }
}
