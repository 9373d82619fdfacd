/*
 * Presents a text search view model that the constructor preloads with a search phrase,
 * highlighting turned on and four results. The search commands stay null, so nothing here runs a
 * search. The lifecycle members are empty and OnFinish returns false.
 */
using System.Collections.ObjectModel;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;


namespace QuaveRex.Logic.ViewModels.Design.DocumentBrowser
{
    public class TextSearcherViewModel : ITextSearcherViewModel
    {
        public bool IsValidationEnabled { get; set; }
        public bool IsFinished { get; }
        public event System.Action Finished;

        public void SetParams(object @params)
        {
        }

        public void Initialize()
        {
        }

        public bool OnFinish()
        {
            return false;
        }

        public bool IsSearchable { get; }
        public ObservableCollection<TextSearchResult> Results { get; }
        public bool HasResults { get; }
        /// <summary>
        /// It is never assigned, so it reads 0 while Results holds four entries.
        /// SelectedResultIndex also starts at 0.
        /// </summary>
        public int TotalResultsCount { get; }
        public int SelectedResultIndex { get; set; }
        public string SelectedResultId { get; }
        public bool IsHighlightEnabled { get; set; }
        public string SearchPhrase { get; set; }
        public System.Windows.Input.ICommand SearchCommand { get; }
        public System.Windows.Input.ICommand FetchNextResultsCommand { get; }

        public TextSearcherViewModel()
        {
            IsHighlightEnabled = true;
            // A getter-only auto-property can still be assigned in the constructor, and this is
            // the only place HasResults is set.
            HasResults = true;
            SearchPhrase = "ogórek";
            // Each entry gets a string id followed by three strings. The third string equals
            // SearchPhrase.
            Results = new ObservableCollection<TextSearchResult>()
            {
                new TextSearchResult("1","Lorem ipsum ipsum ipsum ipsum dolor sit amet", "ogórek", "amet sit dolor ipsum lorem lorem lorem."),
                new TextSearchResult("2","Lorem ipsum dolor sit amet", "ogórek", "amet sit dolor ipsum lorem."),
                new TextSearchResult("3","Lorem ipsum dolor sit amet", "ogórek", "amet sit dolor ipsum lorem."),
                new TextSearchResult("4","Lorem ipsum dolor sit amet", "ogórek", "amet sit dolor ipsum lorem.")
            };
        }
    }
}
