/*
 * Backs the tray's documents panel. Initialize checks the signed-in user. If there is none, it
 * goes to the login view and stops there. Otherwise it loads the newest documents from both
 * history and the briefcase and hooks events from the user context and the synchronization
 * notifications. Those events reload the list, update one document's availability or move to login
 * on sign-out. OnFinish removes the same handlers. A document opens in the browser through a
 * seamless-auth URL when the network is online. Otherwise the desktop executable is started with
 * the document number and version as arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using QuaveRex.Logic.Utils;
using QuaveRex.Logic.ViewModels;
using QuaveRex.UI.Wpf.Common.Utils;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.TrayAddin.ViewModels.Documents
{
    public class DocumentsViewModel : ViewModelBase, IDocumentsViewModel
    {
        /// <summary>
        /// Serves both as the briefcase query limit and as the cap on the merged list.
        /// </summary>
        private const int MaxDocuments = 5;

        /// <summary>
        /// DocumentsMerger joins history and briefcase records into DocumentModel items.
        /// </summary>
        private readonly DocumentsMerger _documentsMerger = new DocumentsMerger();

        private readonly IUserContext _userContext;
        private readonly ISessionService _sessionService;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly INavigationService _navigationService;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ITelemetryService _telemetryService;

        // Binding properties
        private ObservableCollection<DocumentModel> _historyDocuments;
        private bool _hasAnyDocumentsInHistory;
        private DateTime? _recentSynchronizationDate;

        #region Properties
        public ObservableCollection<DocumentModel> HistoryDocuments
        {
            get => _historyDocuments;
            private set => SetPropertyValue(ref _historyDocuments, value);
        }

        public bool HasAnyDocumentsInHistory
        {
            get => _hasAnyDocumentsInHistory;
            private set => SetPropertyValue(ref _hasAnyDocumentsInHistory, value);
        }

        public DateTime? RecentSynchronizationDate
        {
            get => _recentSynchronizationDate;
            private set => SetPropertyValue(ref _recentSynchronizationDate, value);
        }

        public ICommand OpenQuaveRexCommand { get; }
        public ICommand OpenDocumentCommand { get; }

        public ISytatiaButtonViewModel SytatiaButton { get; }
        public INetworkViewModel Network { get; }
        public ISynchronizationViewModel Synchronization { get; }
        public IUpdatesViewModel Updates { get; }
        public IOptionsViewModel Options { get; }
        #endregion

        /// <summary>
        /// The nested view models are injected and only exposed here. Their Initialize and Finish
        /// calls go through InitializeNestedViewModels and FinishNestedViewModels.
        /// </summary>
        public DocumentsViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IUserContext userContext,
            ISessionService sessionService,
            IUserSettingsManager userSettingsManager,
            INavigationService navigationService,
            ISytatiaButtonViewModel sytatiaButtonViewModel,
            INetworkViewModel network,
            ISynchronizationViewModel synchronization,
            IUpdatesViewModel updates,
            IOptionsViewModel options,
            ISynchronizationNotificationsService synchronizationNotificationsService,
            ITelemetryService telemetryService)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _userContext = userContext;
            _sessionService = sessionService;
            _userSettingsManager = userSettingsManager;
            _navigationService = navigationService;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _telemetryService = telemetryService;

            OpenQuaveRexCommand = new RelayCommand(OpenAndromedaWithoutArguments);
            OpenDocumentCommand = new RelayCommand<DocumentModel>(OpenDocument);

            SytatiaButton = sytatiaButtonViewModel;
            Network = network;
            Synchronization = synchronization;
            Updates = updates;
            Options = options;
        }

        public override void Initialize()
        {
            // With no user there is nothing to load, so the method returns without subscribing
            // anything.
            if(_userContext.User == null)
            {
                NavigateToLoginIfUserLoggedOut(UserContextChangeType.SignedOut);
                return;
            }
            
            // Passing true forces a load, because LoadDocuments only runs after a successful
            // synchronization.
            LoadDocuments(true);
            InitializeNestedViewModels();

            _userContext.ContextChanged += NavigateToLoginIfUserLoggedOut;

            // SynchronizationFinished reports whether the synchronization succeeded. LoadDocuments
            // receives that flag directly, so a failed run leaves the list as it is.
            _synchronizationNotificationsService.SynchronizationFinished += LoadDocuments;
            _synchronizationNotificationsService.NewDocumentsAdded += ReloadDocumentsWhenNewDocumentsAdded;
            _synchronizationNotificationsService.DocumentContentDownloaded += UpdateDocumentAvailabilityWhenDocumentContentDownloaded;
        }

        public override bool OnFinish()
        {
            // Each handler added in Initialize is removed here. Removing a handler that is no
            // longer attached, such as after a sign-out, has no effect.
            _userContext.ContextChanged -= NavigateToLoginIfUserLoggedOut;

            _synchronizationNotificationsService.SynchronizationFinished -= LoadDocuments;
            _synchronizationNotificationsService.NewDocumentsAdded -= ReloadDocumentsWhenNewDocumentsAdded;
            _synchronizationNotificationsService.DocumentContentDownloaded -= UpdateDocumentAvailabilityWhenDocumentContentDownloaded;

            FinishNestedViewModels();

            return true;
        }

        private void OpenDocument(DocumentModel document)
        {
            // Online, the document opens on the web platform. Offline, the desktop application
            // opens it from local content by number and version.
            if(Network.IsOnline)
            {
                var documentSipUrl = _sessionService.GetSeamlessAuthRedirectUrl(document.SipUrl, _userContext.Session.SessionId);
                OpenDocumentInExternalBrowser(documentSipUrl);
                return;
            }

            // The arguments alternate switch and value, for example four items: DocumentNro
            // switch, "123", DocumentVersion switch, "1".
            OpenQuaveRex(new[]
            {
                ArgumentType.DocumentNro.GetDescription(), document.Nro.ToString(),
                ArgumentType.DocumentVersion.GetDescription(), document.Version.ToString()
            });
        }

        private void OpenDocumentInExternalBrowser(string website)
        {
            // UseShellExecute lets the operating system open the URL in the default browser.
            Process.Start(new ProcessStartInfo(website) { UseShellExecute = true });
            _telemetryService.Send<GoToSytatiaPlatformOperationEvent>();
        }

        private void OpenAndromedaWithoutArguments()
        {
            OpenQuaveRex(new string[]{ });

            _telemetryService.Send<GoToSytatiaConnectOperationEvent>();
        }

        /// <summary>
        /// Finds the desktop executable next to this assembly. It replaces the assembly's original
        /// file name with the product name plus ".exe" in the assembly path, then starts it with
        /// the arguments joined by spaces.
        /// </summary>
        private void OpenQuaveRex(string[] arguments)
        {
            var assemblyLocation = Assembly.GetExecutingAssembly().Location;

            var fileVersionInfo = FileVersionInfo.GetVersionInfo(assemblyLocation);

            Process.Start(assemblyLocation.Replace(fileVersionInfo.OriginalFilename, fileVersionInfo.ProductName + ".exe"), string.Join(" ", arguments));
        }

        /// <summary>
        /// Reads all history rows and up to MaxDocuments newest briefcase rows for the current user
        /// inside one read-only unit of work. It filters history to the newest synchronized entries
        /// and merges the two sets. The result is ordered by EntryDateTime, newest first, and cut
        /// to five. For example, 4 history items and 5 briefcase items give at most 9 merged items,
        /// and the 5 newest are kept.
        /// </summary>
        private void LoadDocuments(bool isSynchronizationSuccess)
        {
            if(!isSynchronizationSuccess)
            {
                return;
            }

            IList<History> historyDocuments;
            IList<Briefcase> briefcaseDocuments;

            // The lists are materialized with ToList inside the using block, so they are filled
            // before the unit of work is disposed.
            using(var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                historyDocuments = unitOfWork.HistoryRepository.GetAll(_userContext.User.Id).ToList();
                briefcaseDocuments = unitOfWork.BriefcaseRepository.GetNewestByUser(_userContext.User.Id, MaxDocuments).ToList();
            }

            var newestHistoryDocuments = SynchronizedHistoryDocumentsFilterer.FilterToNewestSynchronizedDocuments(historyDocuments);

            var mergedDocuments = _documentsMerger.Join(newestHistoryDocuments, briefcaseDocuments);

            var topMergedDocuments = mergedDocuments.OrderByDescending(x => x.EntryDateTime).Take(MaxDocuments);

            // The collection is replaced rather than edited, and the flag below is recomputed from
            // the new count.
            HistoryDocuments = new ObservableCollection<DocumentModel>(topMergedDocuments);
            HasAnyDocumentsInHistory = HistoryDocuments.Count > 0;

            SetRecentSynchronizationDate();
        }

        /// <summary>
        /// Shows the later of the two stored synchronization times. The settings hold UTC tick
        /// counts, which are converted to local time here.
        /// </summary>
        private void SetRecentSynchronizationDate()
        {
            var lexikonosSynchronizationUtcDate = _userSettingsManager.Get<long>(SettingKey.User.LastSynchronizationDateTime);
            var sytatiaConnectSynchronizationUtcDate = _userSettingsManager.Get<long>(SettingKey.User.LastShortSynchronizationSuccessDate);

            // Zero in both settings means no synchronization has been recorded, so no date is
            // shown.
            if(lexikonosSynchronizationUtcDate == 0 && sytatiaConnectSynchronizationUtcDate == 0)
            {
                RecentSynchronizationDate = null;
                return;
            }

            var lexikonosSynchronizationDate = new DateTime(lexikonosSynchronizationUtcDate).ConvertFromUtc();
            var sytatiaConnectSynchronizationDate = new DateTime(sytatiaConnectSynchronizationUtcDate).ConvertFromUtc();

            // For example, stored ticks of 100 and 200 give the date built from 200.
            RecentSynchronizationDate = sytatiaConnectSynchronizationDate > lexikonosSynchronizationDate
                ? sytatiaConnectSynchronizationDate
                : lexikonosSynchronizationDate;
        }

        /// <summary>
        /// Any change other than SignedOut is ignored. On sign-out, the handler unsubscribes
        /// itself, navigates to login and finishes this view model.
        /// </summary>
        private void NavigateToLoginIfUserLoggedOut(UserContextChangeType changeType)
        {
            if(changeType != UserContextChangeType.SignedOut)
            {
                return;
            }

            _userContext.ContextChanged -= NavigateToLoginIfUserLoggedOut;

            _navigationService.NavigateToView<ILoginViewModel>();
            Finish();
        }

        /// <summary>
        /// This event carries no flag, so the reload is always forced.
        /// </summary>
        private void ReloadDocumentsWhenNewDocumentsAdded()
        {
            LoadDocuments(true);
        }

        /// <summary>
        /// Updates one loaded document in place. Notifications for documents that are not in the
        /// list are ignored, because the match needs both number and version.
        /// </summary>
        private void UpdateDocumentAvailabilityWhenDocumentContentDownloaded(long nro, long version)
        {
            var document = _historyDocuments.FirstOrDefault(d => d.Nro == nro && d.Version == version);

            if(document == null)
            {
                return;
            }

            using(var unitOfWork = UnitOfWorkFactory.CreateReadOnly())
            {
                // Availability comes from whether the local repository now holds content for this
                // exact number and version.
                document.IsAvailable = unitOfWork.DocumentRepository.HasContent(document.Nro, document.Version);
            }
        }
    }
}
