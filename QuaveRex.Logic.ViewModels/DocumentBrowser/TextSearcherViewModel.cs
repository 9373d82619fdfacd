/*
 * Searches the open document's text through the document transformer, loads the results into an
 * observable list in pages, and tracks a selected hit. SetParams must supply the transformer
 * before Initialize or any command runs. Search replaces the full result list, selects the first
 * hit, turns highlighting on and loads the first page. Each change of the selected index sends a
 * navigation message carrying the hit's element id.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using GalaSoft.MvvmLight.CommandWpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    internal class TextSearcherViewModel : ViewModelBase, ITextSearcherViewModel
    {
        /// <summary>
        /// Number of results that each FetchNextResults call appends.
        /// </summary>
        private const int DefaultResultsCount = 20;

        private IDocumentTransformer _documentTransformer;
        private DocumentMainType _documentMainType;

        private bool _isSearchable;
        private bool _hasResults;
        private int _totalResultsCount;
        private int _selectedResultIndex;
        private string _selectedResultId;
        private bool _isHighlightEnabled;
        private string _searchPhrase;

        /// <summary>
        /// Full result list from the last search; Results holds only the portion loaded so far.
        /// </summary>
        private IList<TextSearchResult> _results;

        public TextSearcherViewModel(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory)
            : base(loggerFactory, unitOfWorkFactory)
        {
            // Search stays disabled while the phrase is null or empty.
            SearchCommand = new RelayCommand(Search, () => _searchPhrase?.Length > 0);
            FetchNextResultsCommand = new RelayCommand(FetchNextResults);
        }

        public bool IsSearchable { get => _isSearchable; private set => SetPropertyValue(ref _isSearchable, value); }
        public bool HasResults { get => _hasResults; private set => SetPropertyValue(ref _hasResults, value); }
        public int TotalResultsCount { get => _totalResultsCount; private set => SetPropertyValue(ref _totalResultsCount, value); }

        public int SelectedResultIndex
        {
            get => _selectedResultIndex;
            set
            {
                // Clamps the index to the results. With 5 results, 9 becomes 4 and -3 becomes -1.
                // With 0 results, 0 becomes -1, which clears the selected id instead of
                // navigating.
                if (value > TotalResultsCount - 1)
                    value = TotalResultsCount - 1;
                else if (value < 0)
                    value = -1;

                SetPropertyValue(ref _selectedResultIndex, value);

                if (_selectedResultIndex >= 0)
                    NavigateToSelectedResult();
                else
                    SelectedResultId = null;
            }
        }

        public string SelectedResultId { get => _selectedResultId; private set => SetPropertyValue(ref _selectedResultId, value); }

        public string SearchPhrase { get => _searchPhrase; set => SetPropertyValue(ref _searchPhrase, value); }

        public bool IsHighlightEnabled
        {
            get => _isHighlightEnabled;
            set
            {
                // The highlight state is pushed to the transformer first. The selected id is
                // recomputed when highlighting is turned on and cleared when it is turned off.
                _documentTransformer.SetHighlight(value);
                SelectedResultId = value ? GetSelectedResultId() : null;
                SetPropertyValue(ref _isHighlightEnabled, value);
            }
        }

        public ICommand SearchCommand { get; }
        public ICommand FetchNextResultsCommand { get; }

        public ObservableCollection<TextSearchResult> Results { get; } = new ObservableCollection<TextSearchResult>();

        public override void SetParams(object @params)
        {
            if (!(@params is TextSearcherParams textSearcherParams))
                throw new InvalidOperationException("Invalid params type.");

            _documentTransformer = textSearcherParams.DocumentTransformer
                ?? throw new ArgumentNullException(nameof(textSearcherParams.DocumentTransformer));

            _documentMainType = textSearcherParams.DocumentMainType;
        }

        public override void Initialize()
        {
            // Jurisprudence documents are never searchable.
            IsSearchable = _documentMainType != DocumentMainType.Jurisprudence;
            TotalResultsCount = 0;
            HasResults = false;
        }

        private void NavigateToSelectedResult()
        {
            SelectedResultId = GetSelectedResultId();

            Messenger.Send(new NavigateToElementMessage() { TargetElementId = SelectedResultId });
        }

        private void Search()
        {
            _results = _documentTransformer.Search(_searchPhrase);

            Results.Clear();

            // The count and HasResults are set before SelectedResultIndex so that the clamp and
            // GetSelectedResultId see the new search. An empty search therefore leaves the index
            // at -1.
            TotalResultsCount = _results.Count;
            HasResults = TotalResultsCount > 0;

            SelectedResultIndex = 0;
            IsHighlightEnabled = true;

            FetchNextResults();
        }

        private void FetchNextResults()
        {
            if (Results == null || _results == null)
                return;

            // Resumes after the items already loaded. With 45 results, the calls load items 0–19,
            // then 20–39, then 40–44, and any further call adds nothing.
            var index = Results.Count;
            var counter = 0;

            while (index < _results.Count && counter < DefaultResultsCount)
            {
                Results.Add(_results[index++]);
                counter++;
            }
        }

        private string GetSelectedResultId()
        {
            // Guards the index against an empty search or no selection.
            if (!HasResults || _selectedResultIndex < 0)
                return null;

            return _results[_selectedResultIndex].Id;
        }
    }
}
