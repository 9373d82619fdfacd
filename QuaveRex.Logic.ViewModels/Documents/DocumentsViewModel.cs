/*
 * Shows the signed-in user's documents as a list that is paged, sorted and filtered. The list is
 * built by merging the newest synchronized history entries with briefcase entries. _userDocuments
 * holds the full merged set, _workingDocuments the filtered and sorted subset, and
 * VisibleDocuments the page taken from it, which FetchNextDocuments grows step by step. Each
 * filter command clears the other filter flags, filters from the full set, re-sorts, rebuilds the
 * page and persists a state object that SetParams can later restore. Synchronization events
 * trigger reloads once Initialize has run, and OnFinish detaches them together with the messenger
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using QuaveRex.Logic.Attributes;
using QuaveRex.Logic.Utils;
using QuaveRex.Logic.ViewModels.Documents.Filters;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.Logic.ViewModels.Documents
{
    [IgnoreNestedInitialization]
    public class DocumentsViewModel : ViewModelBase, IDocumentsViewModel
    {
        /// <summary>
        /// Page length used when a filter command starts a new list, and the lowest value
        /// _visibleDocumentsCount can hold after a page is filled.
        /// </summary>
        private const int FetchInitialDocumentsCount = 10;
        /// <summary>
        /// How many more items each FetchNextDocuments call tries to append.
        /// </summary>
        private const int FetchNextDocumentsCount = 5;

        private readonly INavigationService _navigationService;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly ISessionService _sessionService;
        private readonly IUserContext _userContext;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly DocumentsMerger _documentsMerger = new DocumentsMerger();
        private readonly IDocumentsSorter _documentsSorter;
        private readonly ITelemetryService _telemetryService;

        /// <summary>
        /// The list that paging reads from. LoadData assigns _userDocuments to it directly, so with
        /// no filter both fields can refer to one list.
        /// </summary>
        private IList<DocumentModel> _workingDocuments;
        private IList<DocumentModel> _userDocuments;
        /// <summary>
        /// How many items ResetDisplayedDocuments refills, so a reload or re-sort keeps the length
        /// the user has already scrolled to.
        /// </summary>
        private int _visibleDocumentsCount;
        private DocumentsSortingMode _sortingMode;
        private ObservableCollection<DocumentModel> _visibleDocuments;
        private string _filterPhrase;
        private bool _isFilterApplied;
        private bool _isHistoryFilterApplied;
        private bool _isHistorySectionFilterApplied;
        private bool _isBriefcaseFilterApplied;
        private int _briefcaseDocumentsCount;
        private int _historyDocumentsCount;
        private HistorySectionType _selectedHistorySectionType;
        /// <summary>
        /// One list per history section, always computed from all user documents, whatever filter
        /// is active.
        /// </summary>
        private Dictionary<HistorySectionType, List<DocumentModel>> _historySectionsDocuments;

        public DocumentsSortingMode SortingMode
        {
            get => _sortingMode;

            set
            {
                // The steps after this run on every assignment: re-sort, save the mode to user
                // settings, rebuild the page.
                SetPropertyValue(ref _sortingMode, value);
                ApplyAndStoreSortingMode();
                ResetDisplayedDocuments();
            }
        }

        public ObservableCollection<DocumentModel> VisibleDocuments
        {
            get => _visibleDocuments;

            private set => SetPropertyValue(ref _visibleDocuments, value);
        }

        /// <summary>
        /// Computed from the working list, so each Set...Filter method raises its change
        /// notification by hand.
        /// </summary>
        public int DocumentsCount => _workingDocuments.Count;

        public int BriefcaseDocumentsCount
        {
            get => _briefcaseDocumentsCount;

            private set => SetPropertyValue(ref _briefcaseDocumentsCount, value);
        }

        public int HistoryDocumentsCount
        {
            get => _historyDocumentsCount;

            private set => SetPropertyValue(ref _historyDocumentsCount, value);
        }

        public string FilterPhrase
        {
            get => _filterPhrase;

            set => SetPropertyValue(ref _filterPhrase, value);
        }

        public bool IsFilterApplied
        {
            get => _isFilterApplied;

            set => SetPropertyValue(ref _isFilterApplied, value);
        }

        public bool IsHistoryFilterApplied
        {
            get => _isHistoryFilterApplied;

            private set => SetPropertyValue(ref _isHistoryFilterApplied, value);
        }

        public bool IsHistorySectionFilterApplied
        {
            get => _isHistorySectionFilterApplied;

            private set => SetPropertyValue(ref _isHistorySectionFilterApplied, value);
        }

        public bool IsBriefcaseFilterApplied
        {
            get => _isBriefcaseFilterApplied;

            private set => SetPropertyValue(ref _isBriefcaseFilterApplied, value);
        }

        public HistorySectionType SelectedHistorySectionType
        {
            get => _selectedHistorySectionType;

            private set => SetPropertyValue(ref _selectedHistorySectionType, value);
        }

        public Dictionary<HistorySectionType, List<DocumentModel>> HistorySectionsDocuments
        {
            get => _historySectionsDocuments;

            private set => SetPropertyValue(ref _historySectionsDocuments, value);
        }

        public ICommand OpenDocumentCommand { get; }

        public ICommand FetchNextDocumentsCommand { get; }

        public ICommand FilterToHistoryDocumentsCommand { get; }

        public ICommand FilterToHistorySectionDocumentsCommand { get; }

        public ICommand FilterToBriefcaseDocumentsCommand { get; }

        /// <summary>
        /// Only commands and empty lists are set up here; documents load in Initialize. The message
        /// handler is live at once, so a FilterDocumentsMessage arriving earlier filters an empty
        /// set.
        /// </summary>
        public DocumentsViewModel(INavigationService navigationService,
                                  ILoggerFactory loggerFactory,
                                  IUnitOfWorkFactory unitOfWorkFactory,
                                  IGlobalSettingsManager globalSettingsManager,
                                  IUserSettingsManager userSettingsManager,
                                  ISessionService sessionService,
                                  IUserContext userContext,
                                  ISynchronizationNotificationsService synchronizationNotificationsService,
                                  IDocumentsSorter documentsSorter,
                                  ITelemetryService telemetryService)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _navigationService = navigationService;
            _globalSettingsManager = globalSettingsManager;
            _userSettingsManager = userSettingsManager;
            _sessionService = sessionService;
            _userContext = userContext;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _documentsSorter = documentsSorter;
            _telemetryService = telemetryService;

            OpenDocumentCommand = new RelayCommand<DocumentModel>(OpenDocument);
            FetchNextDocumentsCommand = new RelayCommand(FetchNextDocuments);
            FilterToHistoryDocumentsCommand = new RelayCommand(FilterToHistoryDocuments);
            FilterToHistorySectionDocumentsCommand = new RelayCommand<HistorySectionType>(FilterToHistorySectionDocuments);
            FilterToBriefcaseDocumentsCommand = new RelayCommand(FilterToBriefcaseDocuments);

            _workingDocuments = new List<DocumentModel>();
            _userDocuments = new List<DocumentModel>();
            _visibleDocumentsCount = FetchInitialDocumentsCount;
            VisibleDocuments = new ObservableCollection<DocumentModel>();

            RegisterMessageHandlers();
        }

        /// <summary>
        /// Any other parameter type is ignored. Restored flags take effect only when RestoreFilter
        /// runs, which Initialize and LoadData do.
        /// </summary>
        public override void SetParams(object @params)
        {
            if (!(@params is DocumentsViewModelState documentsViewModelState))
            {
                return;
            }

            RestoreState(documentsViewModelState);
        }

        public override void Initialize()
        {
            // Loads documents and history sections first. RestoreSortingMode's setter then sorts
            // and rebuilds, and RestoreFilter re-filters from the full set, so a restored filter
            // wins over the plain sorted list.
            LoadData(hasSucceeded: true);
            RestoreSortingMode();
            RestoreFilter();
            ResetDisplayedDocuments();

            // Events are subscribed only after the first load, and OnFinish removes exactly these
            // three handlers.
            _synchronizationNotificationsService.SynchronizationFinished += LoadData;
            _synchronizationNotificationsService.NewDocumentsAdded += ReloadDocumentsWhenNewDocumentsAdded;
            _synchronizationNotificationsService.DocumentContentDownloaded += UpdateDocumentAvailabilityWhenDocumentContentDownloaded;

            // With no restored filter, earlier states are announced as cleared and an unfiltered
            // state is persisted.
            if (!_isBriefcaseFilterApplied && !_isFilterApplied && !_isHistoryFilterApplied && !_isHistorySectionFilterApplied)
            {
                ResetPersistedState();
            }
        }

        public override bool OnFinish()
        {
            _synchronizationNotificationsService.SynchronizationFinished -= LoadData;
            _synchronizationNotificationsService.NewDocumentsAdded -= ReloadDocumentsWhenNewDocumentsAdded;
            _synchronizationNotificationsService.DocumentContentDownloaded -= UpdateDocumentAvailabilityWhenDocumentContentDownloaded;
            Messenger.Unregister(this);

            return true;
        }

        private void RestoreState(DocumentsViewModelState state)
        {
            // Restores one filter in priority order: non-empty phrase, then briefcase, then
            // history, then history section. For example, a state with phrase "tax" and
            // IsFilteredToBriefcase true restores only the phrase filter.
            ClearFilters();

            if (!string.IsNullOrEmpty(state.FilterPhrase))
            {
                // Written to the field, so no FilterPhrase change notification is raised here.
                _filterPhrase = state.FilterPhrase;
                IsFilterApplied = true;

                return;
            }

            if (state.IsFilteredToBriefcase)
            {
                IsBriefcaseFilterApplied = true;

                return;
            }

            if (state.IsFilteredToHistory)
            {
                IsHistoryFilterApplied = true;

                return;
            }

            // Reached only when no other filter was found; the section type is copied even when
            // the section flag is false.
            IsHistorySectionFilterApplied = state.IsFilteredToHistorySection;
            SelectedHistorySectionType = state.SelectedHistorySectionType;
        }

        /// <summary>
        /// Also the SynchronizationFinished handler. A false argument means synchronization failed,
        /// and the current data is kept.
        /// </summary>
        private void LoadData(bool hasSucceeded)
        {
            if (!hasSucceeded)
            {
                return;
            }

            ReloadDocuments();
            UpdateHistorySectionsDocuments();
            // Resets the working list to all documents before any saved filter or sort is applied
            // again.
            _workingDocuments = _userDocuments;

            if (_isFilterApplied || _isBriefcaseFilterApplied || _isHistoryFilterApplied || _isHistorySectionFilterApplied)
            {
                // RestoreFilter sorts and rebuilds the page itself, so the steps below are
                // skipped.
                RestoreFilter();

                return;
            }

            ApplySortingMode();
            ResetDisplayedDocuments();
        }

        private void UpdateHistorySectionsDocuments()
        {
            // One filter per section type; each is run over all user documents, not over the
            // filtered list.
            var filters = new[]
            {
                new HistorySectionFilter(HistorySectionType.Today),
                new HistorySectionFilter(HistorySectionType.Yesterday),
                new HistorySectionFilter(HistorySectionType.OlderFromThisWeek),
                new HistorySectionFilter(HistorySectionType.OlderFromPreviousWeek),
                new HistorySectionFilter(HistorySectionType.OlderFromThisMonth),
                new HistorySectionFilter(HistorySectionType.Older)
            };

            // Replacing the dictionary, rather than editing it, raises a change notification for
            // bindings.
            HistorySectionsDocuments = filters.ToDictionary(
                                                       filter => filter.HistorySectionType,
                                                       filter => _userDocuments.Where(filter.IsMatch)
                                                                               .ToList());
        }

        private void RestoreFilter()
        {
            // A phrase filter takes precedence and returns early; the other flags are each checked
            // in turn.
            if (_isFilterApplied)
            {
                SetPhraseDocumentFilter(_filterPhrase);

                return;
            }

            // Each Set... call recomputes from _userDocuments instead of narrowing a previous
            // result.
            if (_isBriefcaseFilterApplied)
            {
                SetBriefcaseFilter();
            }

            if (_isHistorySectionFilterApplied)
            {
                SetHistorySectionFilter(SelectedHistorySectionType);
            }

            if (_isHistoryFilterApplied)
            {
                SetHistoryFilter();
            }
        }

        private void FilterToBriefcaseDocuments()
        {
            // Selecting the active filter again is a no-op, so it sends no duplicate telemetry and
            // keeps the current page length.
            if (_isBriefcaseFilterApplied)
            {
                return;
            }

            _telemetryService.Send<ViewBriefcaseScreenOperationEvent>();

            // A newly chosen filter starts from the initial page length rather than the length of
            // the previous list.
            _visibleDocumentsCount = FetchInitialDocumentsCount;

            ClearFilters();
            SetBriefcaseFilter();
            PersistState();
        }

        private void SetBriefcaseFilter()
        {
            // Filter, mark active, sort, then rebuild; sorting must follow filtering because
            // ApplyFilter replaces the working list.
            ApplyFilter(new BriefcaseDocumentFilter());

            IsBriefcaseFilterApplied = true;

            ApplySortingMode();
            ResetDisplayedDocuments();

            RaisePropertyChanged(() => DocumentsCount);
        }

        private void FilterToHistoryDocuments()
        {
            // Same flow as the briefcase command, but no telemetry event is sent.
            if (_isHistoryFilterApplied)
            {
                return;
            }

            _visibleDocumentsCount = FetchInitialDocumentsCount;

            ClearFilters();
            SetHistoryFilter();
            PersistState();
        }

        private void SetHistoryFilter()
        {
            IsHistoryFilterApplied = true;
            ApplyFilter(new HistoryDocumentFilter());

            ApplySortingMode();
            ResetDisplayedDocuments();

            RaisePropertyChanged(() => DocumentsCount);
        }

        private void FilterToHistorySectionDocuments(HistorySectionType historySectionType)
        {
            // Choosing the section already shown does nothing; choosing another section switches
            // to it.
            if (_isHistorySectionFilterApplied && historySectionType == SelectedHistorySectionType)
            {
                return;
            }

            _visibleDocumentsCount = FetchInitialDocumentsCount;

            ClearFilters();
            SetHistorySectionFilter(historySectionType);
            PersistState();
        }

        private void SetHistorySectionFilter(HistorySectionType historySectionType)
        {
            IsHistorySectionFilterApplied = true;
            // Set before filtering so PersistState, called afterwards, records this section.
            SelectedHistorySectionType = historySectionType;

            ApplyFilter(new HistorySectionFilter(historySectionType));

            ApplySortingMode();
            ResetDisplayedDocuments();

            RaisePropertyChanged(() => DocumentsCount);
        }

        /// <summary>
        /// Driven by FilterDocumentsMessage; sends a search telemetry event even when the phrase is
        /// empty.
        /// </summary>
        private void FilterDocumentsByPhrase(string phrase)
        {
            _telemetryService.Send<SearchDocumentsOperationEvent>();

            ClearFilters();

            // An empty or null phrase removes filtering: all documents, sorted, keeping the
            // current page length, and an unfiltered state persisted.
            if (string.IsNullOrEmpty(phrase))
            {
                _workingDocuments = _userDocuments;

                ApplySortingMode();
                ResetDisplayedDocuments();
                ResetPersistedState();

                return;
            }

            // A real phrase restarts paging at the initial length.
            _visibleDocumentsCount = FetchInitialDocumentsCount;

            SetPhraseDocumentFilter(phrase);
            PersistState();
        }

        private void SetPhraseDocumentFilter(string phrase)
        {
            // Goes through the property so bound search fields see the phrase, for example when it
            // is restored from saved state.
            FilterPhrase = phrase;

            ApplyFilter(new PhraseDocumentFilter(phrase));

            IsFilterApplied = true;

            ApplySortingMode();
            ResetDisplayedDocuments();

            RaisePropertyChanged(() => DocumentsCount);
        }

        private void ClearFilters()
        {
            // Resets flags and the phrase only; _workingDocuments stays as it is until a filter or
            // LoadData reassigns it.
            ClearFilter();
            ClearHistoryFilter();
            ClearHistorySectionFilter();
            ClearBriefcaseFilter();
        }

        private void ClearFilter()
        {
            // Setting the phrase to null also affects the message handler's equality check below.
            FilterPhrase = null;
            IsFilterApplied = false;
        }

        private void ClearHistoryFilter()
        {
            IsHistoryFilterApplied = false;
        }

        private void ClearHistorySectionFilter()
        {
            IsHistorySectionFilterApplied = false;
        }

        private void ClearBriefcaseFilter()
        {
            IsBriefcaseFilterApplied = false;
        }

        private void ApplyFilter(IDocumentFilter filter)
        {
            // Always starts from the full set into a new list, so filters never stack.
            _workingDocuments = _userDocuments.Where(filter.IsMatch)
                                              .ToList();
        }

        private void ResetDisplayedDocuments()
        {
            // Replaces the collection instead of clearing it, which raises a VisibleDocuments
            // change. After two fetches from 10 the count is 20, so a re-sort shows 20 items
            // again.
            VisibleDocuments = new ObservableCollection<DocumentModel>();

            AppendHistoryEntries(startFromIndex: 0, count: _visibleDocumentsCount);
        }

        private void ApplySortingMode()
        {
            // Sorts only the working list; _userDocuments keeps its newest-first order.
            _workingDocuments = _documentsSorter.Sort(_workingDocuments, SortingMode);
        }

        private void ApplyAndStoreSortingMode()
        {
            ApplySortingMode();

            // Stored as an int under the user setting key that RestoreSortingMode reads back.
            _userSettingsManager.Set(SettingKey.User.SortingMode, (int)_sortingMode);
        }

        private void ReloadDocuments()
        {
            _userDocuments = GetUserDocumentModels();

            // Counts come from the full merged set, so they do not change with the active filter.
            HistoryDocumentsCount = _userDocuments.Count(d => d.IsHistory);
            BriefcaseDocumentsCount = _userDocuments.Count(d => d.IsBriefcase);
        }

        private List<DocumentModel> GetUserDocumentModels()
        {
            IList<History> synchronizedHistoryDocuments;
            IList<Briefcase> briefcaseDocuments;

            // Both repositories are read for the current user inside one read-only unit of work,
            // which is disposed before any processing.
            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                synchronizedHistoryDocuments = unitOfWork.HistoryRepository.GetAll(_userContext.User.Id);
                briefcaseDocuments = unitOfWork.BriefcaseRepository.GetAll(_userContext.User.Id);
            }

            // History entries are reduced to the newest synchronized ones before being joined with
            // briefcase entries.
            IList<History> actualHistoryDocuments = SynchronizedHistoryDocumentsFilterer.FilterToNewestSynchronizedDocuments(synchronizedHistoryDocuments);

            IEnumerable<DocumentModel> documentModels = _documentsMerger.Join(actualHistoryDocuments, briefcaseDocuments);

            // Sorted newest entry first; this is the order shown before any sorting mode is
            // applied.
            return documentModels.OrderByDescending(x => x.EntryDateTime)
                                 .ToList();
        }

        private void RestoreSortingMode()
        {
            // Falls back to Default when nothing is stored. Assigning the property runs the
            // setter, which sorts, writes the setting back and rebuilds the page.
            SortingMode = (DocumentsSortingMode)_userSettingsManager.Get(SettingKey.User.SortingMode, (int)DocumentsSortingMode.Default);

            if (SortingMode != DocumentsSortingMode.Default)
            {
                ApplySortingMode();
            }
        }

        private void OpenDocument(DocumentModel document)
        {
            // When the global IsInternetVerified flag is true, the document's SipUrl opens in the
            // system browser; the in-app path and its telemetry are skipped.
            if (_globalSettingsManager.Get<bool>(SettingKey.Global.IsInternetVerified))
            {
                OpenDocumentInExternalBrowser(document.SipUrl);

                return;
            }

            _telemetryService.Send<ViewDocumentFromBriefcaseOperationEvent, string>(document.DocumentSubtype);

            // The in-app browser is opened by document number and version.
            var documentBrowserParams = new DocumentBrowserParams(document.Nro, document.Version, null, false);
            _navigationService.NavigateToView<IDocumentBrowserViewModel>(documentBrowserParams);
        }

        private void FetchNextDocuments()
        {
            // Continues after the items already shown; near the end of the list it adds fewer
            // items, or none.
            AppendHistoryEntries(startFromIndex: VisibleDocuments.Count, count: FetchNextDocumentsCount);
        }

        private void AppendHistoryEntries(int startFromIndex, int count)
        {
            // Stops at count or at the end of the working list. With 23 documents and 20 shown, a
            // fetch of 5 adds indexes 20 to 22.
            for (int i = 0; i < count && startFromIndex + i < _workingDocuments.Count; i++)
            {
                VisibleDocuments.Add(_workingDocuments[startFromIndex + i]);
            }

            // Records the resulting length, but never below 10. A filter with 4 matches leaves the
            // value at 10, not 4, so later lists start full.
            _visibleDocumentsCount = Math.Max(VisibleDocuments.Count, FetchInitialDocumentsCount);
        }

        private void OpenDocumentInExternalBrowser(string documentUrl)
        {
            // Wraps the URL in a redirect tied to the current session id.
            string seamlessAuthDocumentUrl = _sessionService.GetSeamlessAuthRedirectUrl(documentUrl, _userContext.Session.SessionId);

            // UseShellExecute is needed for Process.Start to hand a URL to the system's default
            // handler instead of treating it as an executable.
            Process.Start(new ProcessStartInfo(seamlessAuthDocumentUrl) { UseShellExecute = true });
        }

        private void PersistState()
        {
            // Holds the same fields that RestoreState reads. The sorting mode is not included; it
            // lives in user settings.
            var documentsViewModelState = new DocumentsViewModelState
            {
                FilterPhrase = _filterPhrase,
                IsFilteredToBriefcase = IsBriefcaseFilterApplied,
                IsFilteredToHistory = IsHistoryFilterApplied,
                IsFilteredToHistorySection = IsHistorySectionFilterApplied,
                SelectedHistorySectionType = SelectedHistorySectionType,
                TargetViewModelType = typeof(IDocumentsViewModel),
            };

            base.PersistState(documentsViewModelState);
        }

        private void ResetPersistedState()
        {
            // Announces that earlier states are to be cleared, then persists the current, usually
            // unfiltered, state.
            Messenger.Send(new ClearPreviousStatesMessage());
            PersistState();
        }

        private void RegisterMessageHandlers()
        {
            Messenger.Register<FilterDocumentsMessage>(
                this,
                message =>
                {
                    // Skips phrases equal to the current one. Because ClearFilter sets the phrase
                    // to null, a null phrase sent while the briefcase or history filter is active
                    // is ignored, but an empty string clears that filter.
                    if (_filterPhrase == message.FilterPhrase)
                    {
                        return;
                    }

                    FilterDocumentsByPhrase(message.FilterPhrase);
                });
        }

        private void ReloadDocumentsWhenNewDocumentsAdded()
        {
            // New documents trigger a full reload treated as a successful synchronization, so the
            // active filter, sort and page length are applied again.
            LoadData(hasSucceeded: true);
        }

        private void UpdateDocumentAvailabilityWhenDocumentContentDownloaded(long nro, long version)
        {
            // Searches all user documents by number and version. SingleOrDefault throws if two
            // models share both, and unknown documents are ignored.
            DocumentModel document = _userDocuments.SingleOrDefault(d => d.Nro == nro && d.Version == version);

            if (document == null)
            {
                return;
            }

            using (IUnitOfWork unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                // Updates the model in place without rebuilding any list; the filtered and visible
                // lists built with Where hold the same objects.
                document.IsAvailable = unitOfWork.DocumentRepository.HasContent(document.Nro, document.Version);
            }
        }
    }
}
