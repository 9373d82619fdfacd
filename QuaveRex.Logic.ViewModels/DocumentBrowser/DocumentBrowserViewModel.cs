/*
 * Shows one document, identified by Nro and Version, as transformed HTML and connects the child
 * view models (table of contents, search, header, export, go-to unit, view settings) to the same
 * transformers. SetParams stores the identifiers, then Initialize loads the font settings and
 * calls Load. Load reads the document on a worker task, wraps bare content in an HTML shell, feeds
 * the document transformer and configures the children. After loading, transformer events refresh
 * Html, a fragment message reloads only part of the state, and switching to online mode opens the
 * document in the system browser and leaves this view.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Params;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Utils;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;
using DocumentBrowserResources = QuaveRex.Assets.Resources.DocumentBrowser;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser
{
    internal class DocumentBrowserViewModel : ViewModelBase, IDocumentBrowserViewModel
    {
        private const string Style = "QuaveRex.Assets.Files.DocumentBrowserStyle.css";
        /// <summary>
        /// Matches an XML declaration so it can be stripped before non-HTML content is wrapped in
        /// Load; the greedy .* spans from the first "&lt;?xml" to the last "?&gt;" on the same
        /// line.
        /// </summary>
        private static readonly Regex XmlTagRegex = new Regex(@"<\?xml.*version=.*\?>", RegexOptions.Compiled);
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly INavigationService _navigationService;
        private readonly IDocumentTransformer _documentTransformer;
        private readonly IStyleTransformer _styleTransformer;
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        private readonly ISessionService _sessionService;
        private readonly ITelreRexService _telreRexService;
        private readonly IUserContext _userContext;
        /// <summary>
        /// Captured when the view model is constructed; NavigateToOnlineDocument uses it to run
        /// navigation on that thread from a pool task.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
        /// <summary>
        /// Fragment passed to the document transformer on each Load; set to "1" by Initialize and
        /// ReloadDocument and replaced by NavigateToFragmentMessage.
        /// </summary>
        private string _displayedFragmentId;
        /// <summary>
        /// Element to scroll to once after the next load; Load clears it after sending the
        /// navigation message so later reloads don't jump again.
        /// </summary>
        private string _displayedEditorialUnit;
        /// <summary>
        /// Link to the online version, filled by Load from the briefcase or history, otherwise
        /// looked up when switching online in NavigateToOnlineDocument.
        /// </summary>
        private string _documentUrl;

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            private set => SetPropertyValue(ref _isBusy, value);
        }

        private string _html;

        public string Html
        {
            get => _html;
            private set => SetPropertyValue(ref _html, value);
        }

        private string _tooltipHtml;

        public string TooltipHtml
        {
            get => _tooltipHtml;
            private set => SetPropertyValue(ref _tooltipHtml, value);
        }

        private bool _isHtmlModified;

        /// <summary>
        /// Cleared when Load sets Html and set again when ReloadHtml reports a later transformer
        /// change.
        /// </summary>
        public bool IsHtmlModified
        {
            get => _isHtmlModified;
            private set => SetPropertyValue(ref _isHtmlModified, value);
        }

        /// <summary>
        /// Reads through to the style transformer, so the value reflects LoadUserFontSettings until
        /// the setter changes it; setting 0 throws in SetFontSize before any change notification.
        /// </summary>
        public byte FontSize
        {
            get => _styleTransformer.FontSize;
            set
            {
                SetFontSize(value);
                RaisePropertyChanged(() => FontSize);
            }
        }

        private long _nro;

        public long Nro
        {
            get => _nro;
            private set => SetPropertyValue(ref _nro, value);
        }

        private long _version;

        public long Version
        {
            get => _version;
            private set => SetPropertyValue(ref _version, value);
        }

        private bool _isVersioned;

        public bool IsVersioned
        {
            get => _isVersioned;
            set => SetPropertyValue(ref _isVersioned, value);
        }

        public IGoToEditorialUnitViewModel GoToEditorialUnit { get; }

        public ITableOfContentsViewModel TableOfContents { get; }

        public ITextSearcherViewModel TextSearcher { get; }

        public IDocumentHeaderViewModel DocumentHeader { get; }

        public IExportSettingsViewModel ExportSettings { get; }

        public IViewSettingsViewModel ViewSettings { get; }

        public ICommand OpenDocumentCommand { get; }

        public ICommand SetTooltipCommand { get; }

        public ICommand PrintDocumentCommand { get; }

        public ICommand ShowDocumentVersionsCommand { get; }

        public DocumentBrowserViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IUserSettingsManager userSettingsManager,
            INavigationService navigationService,
            IResourceContentReader resourceContentReader,
            IDocumentTransformer documentTransformer,
            ITableOfContentsViewModel tableOfContents,
            ITextSearcherViewModel textSearcher,
            IDocumentHeaderViewModel documentHeader,
            IExportSettingsViewModel exportSettings,
            IGoToEditorialUnitViewModel goToEditorialUnit,
            IViewSettingsViewModel viewSettings,
            ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor,
            ISessionService sessionService,
            IUserContext userContext,
            ITelreRexService telreRexService)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _userSettingsManager = userSettingsManager;
            _navigationService = navigationService;
            _documentTransformer = documentTransformer;
            // The CSS resource is read once; this same StyleTransformer instance is later handed
            // to the export and view-settings children in Load.
            _styleTransformer = new StyleTransformer(resourceContentReader.Read(Style));
            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _sessionService = sessionService;
            _userContext = userContext;
            _telreRexService = telreRexService;

            TableOfContents = tableOfContents;
            TextSearcher = textSearcher;
            DocumentHeader = documentHeader;
            ExportSettings = exportSettings;
            GoToEditorialUnit = goToEditorialUnit;
            ViewSettings = viewSettings;
            
            OpenDocumentCommand = new RelayCommand<string>(OpenDocument);
            SetTooltipCommand = new RelayCommand<string>(SetTooltip);
            PrintDocumentCommand = new RelayCommand(PrintDocument);
            ShowDocumentVersionsCommand = new RelayCommand(ShowDocumentVersions);

            // Transformer changes refresh Html, style changes are pushed into the document
            // transformer, and connectivity changes may open the online document; only the
            // connectivity handler is detached in OnFinish.
            _documentTransformer.DocumentTransformed += ReloadHtml; 
            _styleTransformer.StyleTransformed += ReloadStyle;
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged += NavigateToOnlineDocument;

            RegisterMessageHandlers();
        }

        public override void SetParams(object @params)
        {

            // A restored state carries only Nro and Version and is not persisted again.
            if (@params is DocumentBrowserViewModelState state)
            {
                SetDocumentIdentifiers(new DocumentBrowserParams(state.Nro, state.Version, null, false));
                return;
            }

            var documentParams = @params as DocumentBrowserParams;
            if (documentParams == null)
            {
                Logger.Warn("No valid parameters provided.");
                return;
            }

            SetDocumentIdentifiers(documentParams);

            // Table-of-contents hits set the identifiers but skip PersistState, so they don't
            // replace the saved state.
            if (documentParams.IsTableOfContentsHit)
            {
                return;
            }

            PersistState();
        }

        public override async void Initialize()
        {
            // Fragment "1" is the starting fragment for a fresh open; fonts are set on the style
            // transformer before Load runs.
            _displayedFragmentId = "1";
            LoadUserFontSettings();

            await Load();
        }

        public override bool OnFinish()
        {
            Messenger.Unregister(this);
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged -= NavigateToOnlineDocument;

            return true;
        }

        private void SetDocumentIdentifiers(DocumentBrowserParams documentParams)
        {
            Nro = documentParams.Nro;
            Version = documentParams.Version;
            _displayedEditorialUnit = documentParams.EditorialUnit;
        }

        private void LoadUserFontSettings()
        {
            // Settings are stored as ints; missing values fall back to Arial, high contrast and
            // Consts.DefaultFontSize, and each enum's description string is what the style
            // transformer receives.
            var fontFamily = (FontFamily)_userSettingsManager.Get(SettingKey.User.UserPreferredFontFamilyId, (int)FontFamily.Arial);
            var contrast = (Contrast)_userSettingsManager.Get(SettingKey.User.Contrast, (int)Contrast.High);

            _styleTransformer.FontFamily = fontFamily.GetDescription();
            _styleTransformer.FontSize = _userSettingsManager.Get(SettingKey.User.UserPreferredFontSize, Consts.DefaultFontSize);
            _styleTransformer.FontColor = contrast.GetDescription();
        }

        private async Task Load(bool reloadOnlyFragment = false)
        {
            // A fragment reload keeps the busy flag off and re-initializes only search and export,
            // leaving table of contents, go-to, header and view settings as they were.
            IsBusy = !reloadOnlyFragment;
            Logger.Debug($"Loading document {Nro}/{Version}");

            // Written inside the worker task and read after the await, where the notifications and
            // navigation happen.
            bool notFound = false;
            bool isEmpty = false;

            bool isNotFullySupported = false;

            await Task.Factory.StartNew(() =>
            {
                Document document;
                string html;

                using (var uow = UnitOfWorkFactory.Create())
                {
                    // A missing document or missing content exits the task early; the caller then
                    // reports an error and navigates back to the document list.
                    document = uow.DocumentRepository.GetByNroAndVersion(Nro, Version);
                    if (document == null)
                    {
                        notFound = true;
                        return;
                    }

                    html = uow.DocumentRepository.GetContentById(document.Id);
                    if (html == null)
                    {
                        isEmpty = true;
                        return;
                    }

                    // The briefcase link takes priority; the history link is used only when the
                    // briefcase has none for this user and document.
                    var sipUrl = uow.BriefcaseRepository.GetSipUrlByUserAndDocument(_userContext.User.Id, document.Id);
                    sipUrl = sipUrl ?? uow.HistoryRepository.GetSipUrlByUserAndDocument(_userContext.User.Id, document.Id);

                    _documentUrl = sipUrl;
                    IsVersioned = uow.DocumentRepository.HasHistory(document.Id);
                    document.DocumentHistory = uow.DocumentHistoryRepository.GetByDocumentNro(document.Nro);

                    // The view time is committed before the abstract text is read, so that read is
                    // outside the commit.
                    document.ViewDate = DateTime.UtcNow;
                    uow.DocumentRepository.SaveViewDate(document);
                    uow.Commit();

                    document.AbstractText = uow.DocumentRepository.GetAbstractTextById(document.Id);
                }

                // Content without an <html tag is wrapped, e.g. "<?xml version="1.0"?>text"
                // becomes "<html><body><div><p>text</p></div></body></html>".
                if (!html.Contains("<html"))
                {
                    html = "<html><body><div><p>" + XmlTagRegex.Replace(html, string.Empty) + "</p></div></body></html>";
                }
                
                // Reset runs on every load, full or fragment, before its CSS is passed to the
                // document transformer.
                _styleTransformer.Reset();

                _documentTransformer.Load(document, html, _styleTransformer.ToString(), _displayedFragmentId);

                // Search and export wrap the reloaded transformer, so they are set up again even
                // on a fragment reload.
                TextSearcher.SetParams(new TextSearcherParams(_documentTransformer, document.DocumentMainType));
                TextSearcher.Initialize();

                ExportSettings.SetParams(new ExportSettingsParams(_documentTransformer, _styleTransformer, document.DocumentType));
                ExportSettings.Initialize();

                if (reloadOnlyFragment)
                {
                    return;
                }

                TableOfContents.SetParams(new TableOfContentsParams(_documentTransformer.ToString(), document));
                TableOfContents.Initialize();

                GoToEditorialUnit.SetParams(new GoToEditorialUnitParams(document.DocumentMainType == DocumentMainType.Act, _documentTransformer));
                GoToEditorialUnit.Initialize();

                DocumentHeader.SetParams(new DocumentHeaderParams(document));
                DocumentHeader.Initialize();

                ViewSettings.SetParams(new ViewSettingsParams(_styleTransformer));
                ViewSettings.Initialize();

                // These two decision types still display, but the user is warned to switch to
                // online mode.
                isNotFullySupported = document.DocumentType == DocumentType.ConstitutionalityDecisionForRegulation ||
                                     document.DocumentType == DocumentType.ConstitutionalityDecisionForReference;
            });

            if (notFound || isEmpty)
            {
                Messenger.Send(new NotificationMessage
                {
                    Type = NotificationMessageType.Error, 
                    Message = notFound ? DocumentBrowserResources.DatabaseError : DocumentBrowserResources.NoContentError
                });

                _navigationService.NavigateToView<IDocumentsViewModel>();
                return;
            }

            if (isNotFullySupported)
            {
                Messenger.Send(new NotificationMessage
                {
                    Message = DocumentBrowserResources.SwitchToOnlineModeToUseThisResource, 
                    Type = NotificationMessageType.Warning, 
                    IsTransient = false
                });
            }

            // Html set here with IsHtmlModified cleared marks it as freshly loaded, unlike later
            // changes raised through ReloadHtml.
            IsHtmlModified = false;
            Html = _documentTransformer.ToString();

            IsBusy = false;

            if (string.IsNullOrEmpty(_displayedEditorialUnit))
            {
                return;
            }

            // Sent once and cleared, so fragment reloads don't navigate to the unit again.
            Messenger.Send(new NavigateToElementMessage{ TargetElementId = _displayedEditorialUnit });
            _displayedEditorialUnit = null;
        }

        /// <summary>
        /// Identifiers have the form "nro&amp;version", e.g. "123&amp;4" opens Nro 123 version 4;
        /// parts after the second are ignored, and fewer parts or non-numeric values throw
        /// InvalidOperationException.
        /// </summary>
        private void OpenDocument(string documentIdentifier)
        {
            var documentDetails = documentIdentifier.Split('&');
            if (documentDetails.Length < 2)
            {
                throw new InvalidOperationException("Passed document identifier is invalid");
            }

            try
            {
                var nro = long.Parse(documentDetails[0]);
                var version = long.Parse(documentDetails[1]);
                ReloadDocument(nro, version);
            }
            catch (FormatException)
            {
                throw new InvalidOperationException("Passed document identifier is invalid");
            }
        }

        /// <summary>
        /// Opening a linked document always persists the new state and restarts at fragment "1"
        /// before loading.
        /// </summary>
        private async void ReloadDocument(long nro, long version)
        {
            SetDocumentIdentifiers(new DocumentBrowserParams(nro, version, null, false));
            _displayedFragmentId = "1";

            PersistState();

            await Load();
        }

        private void PersistState()
        {
            base.PersistState(new DocumentBrowserViewModelState
            {
                Nro = Nro,
                Version = Version,
                TargetViewModelType = typeof(IDocumentBrowserViewModel)
            });
        }

        /// <summary>
        /// Clearing to null first means that requesting the same note twice still changes the
        /// property.
        /// </summary>
        private void SetTooltip(string data)
        {
            TooltipHtml = null;
            TooltipHtml = _documentTransformer.GetNote(data);
        }

        private void SetFontSize(byte fontSize)
        {
            // Zero is rejected; any other byte is applied and the style transformed at once.
            if (fontSize == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(fontSize));
            }

            _styleTransformer.FontSize = fontSize;
            _styleTransformer.Transform();
        }

        private void PrintDocument()
        {
            Messenger.Send(new PrintDocumentMessage {DocumentTitle = DocumentHeader.Title});
        }

        private void ShowDocumentVersions()
        {
            _navigationService.NavigateToView<IDocumentVersionsViewModel>(true, new DocumentVersionsParams(_nro, _version));
        }

        /// <summary>
        /// Runs on DocumentTransformed and publishes the transformer's current HTML.
        /// </summary>
        private void ReloadHtml()
        {
            IsHtmlModified = true;
            Html = _documentTransformer.ToString();
        }

        /// <summary>
        /// Style changes are pushed into the document transformer instead of re-running Load.
        /// </summary>
        private void ReloadStyle()
        {
            _documentTransformer.SetStyle(_styleTransformer.ToString());
        }

        /// <summary>
        /// Only a change that ends in Online acts; the requested mode is ignored. The work runs on
        /// a pool thread, so the final navigation goes through the captured context.
        /// </summary>
        private void NavigateToOnlineDocument(NetworkConnectionMode requestedConnectionMode, NetworkConnectionMode resultConnectionMode)
        {
            Task.Run(async () =>
            {
                if (resultConnectionMode != NetworkConnectionMode.Online)
                {
                    return;
                }

                // Without a stored link, the document's effective date, or now when it has none,
                // is used to ask the service for one; the result is cached in _documentUrl.
                if (string.IsNullOrEmpty(_documentUrl))
                {
                    DateTime effectiveDate;
                    using (var uow = UnitOfWorkFactory.CreateReadOnly())
                    {
                        effectiveDate = uow.DocumentRepository.GetByNroAndVersion(_nro, _version).EffectiveDate ?? DateTime.UtcNow;
                    }

                    _documentUrl = await _telreRexService.GetDocumentLinkBasedOnPit(_userContext.Session, _nro, effectiveDate);
                }

                OpenDocumentInExternalBrowser(_documentUrl);
                // Send blocks this pool task until the navigation to the document list has run on
                // the captured context.
                _synchronizationContext.Send(_ => _navigationService.NavigateToView<IDocumentsViewModel>(), null);
            });
        }

        private void OpenDocumentInExternalBrowser(string documentUrl)
        {
            // The stored URL becomes a redirect URL tied to the current session id, and
            // UseShellExecute lets the system's default handler open it.
            Process.Start(new ProcessStartInfo(_sessionService.GetSeamlessAuthRedirectUrl(documentUrl, _userContext.Session.SessionId)) { UseShellExecute = true });
        }

        private void RegisterMessageHandlers()
        {
            // Fragment navigation reloads with reloadOnlyFragment, keeping the table of contents
            // and header as they are.
            Messenger.Register<NavigateToFragmentMessage>(this, async msg =>
            {
                _displayedFragmentId = msg.TargetFragmentId;
                await Load(true);
            });
        }
    }
}
