namespace QuaveRex.Logic.ViewModels
{
    using System;
    using System.Windows.Input;
    using QuaveRex.Assets.Resources;
    using QuaveRex.Infrastructure.Common;
    using QuaveRex.Infrastructure.DataAccess;
    using QuaveRex.Infrastructure.DataAccess.Enums;
    using QuaveRex.Infrastructure.Extensions;
    using QuaveRex.Infrastructure.Logger;
    using QuaveRex.Infrastructure.Logic.Messages;
    using QuaveRex.Infrastructure.Logic.Synchronization;
    using QuaveRex.Infrastructure.Logic.ViewModels;
    using QuaveRex.Infrastructure.Services;
    using QuaveRex.Infrastructure.Services.Telemetry.Events;
    using GalaSoft.MvvmLight.CommandWpf;
    using Resources = QuaveRex.Assets.Resources;

    /// <summary>
    /// View model for synchronization
    /// </summary>
    public class SynchronizationViewModel : ViewModelBase, ISynchronizationViewModel
    {
        /// <summary>
        /// The global settings manager
        /// </summary>
        private readonly IGlobalSettingsManager _globalSettingsManager;

        /// <summary>
        /// The user settings Manager.
        /// </summary>
        private readonly IUserSettingsManager _userSettingsManager;

        /// <summary>
        /// Backing field for <see cref="IsInProgress"/>.
        /// </summary>
        private bool _isInProgress;

        /// <summary>
        /// Backing field for <see cref="State"/>.
        /// </summary>
        private string _state;

        /// <summary>
        /// The synchronization service.
        /// </summary>
        private readonly ISynchronizationService _synchronizationService;

        /// <summary>
        /// The synchronization notifications service.
        /// </summary>
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;

        /// <summary>
        /// The telemetry service.
        /// </summary>
        private readonly ITelemetryService _telemetryService;

        /// <summary>
        /// Gets a value indicating whether a synchronization is in progress.
        /// </summary>
        public bool IsInProgress
        {
            get => _isInProgress;
            private set => SetPropertyValue(ref _isInProgress, value);
        }

        /// <summary>
        /// Gets the message that describes an actual state of synchronization.
        /// </summary>
        public string State
        {
            get => _state;
            private set => SetPropertyValue(ref _state, value);
        }

        /// <summary>
        /// Gets the command that synchronizes a document
        /// </summary>
        public ICommand SynchronizeCommand { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationViewModel"/> class.
        /// </summary>
        /// <param name="unitOfWorkFactory">The unit of work factory.</param>
        /// <param name="globalSettingsManager">The global settings manager.</param>
        /// <param name="userSettingsManager">The user settings manager.</param>
        /// <param name="loggerFactory">The logger factory</param>
        /// <param name="synchronizationService">The synchronization service</param>
        /// <param name="synchronizationNotificationsService">The synchronization notifications service</param>
        /// <param name="telemetryService">The telemetry service</param>
        public SynchronizationViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IGlobalSettingsManager globalSettingsManager,
            IUserSettingsManager userSettingsManager,
            ISynchronizationService synchronizationService,
            ISynchronizationNotificationsService synchronizationNotificationsService,
            ITelemetryService telemetryService)
             : base(loggerFactory, unitOfWorkFactory)
        {
            _globalSettingsManager = globalSettingsManager;
            _userSettingsManager = userSettingsManager;
            _synchronizationService = synchronizationService;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _telemetryService = telemetryService;

            SynchronizeCommand = new RelayCommand(Synchronize);
        }

        /// <summary>
        /// Method for Initializing the view model.
        /// </summary>
        public override void Initialize()
        {
            IsInProgress = _synchronizationNotificationsService.IsSynchronizationInProgress;

            _synchronizationNotificationsService.SynchronizationStateChanged += ReportSynchronizationState;
            _synchronizationNotificationsService.SynchronizationFinished += SetFinished;
            _synchronizationNotificationsService.SynchronizationForcedByUser += SetSynchronizationIsInitialized;

            UpdateSynchronizationState();
        }

        /// <summary>
        /// Method for finishing the view model.
        /// </summary>
        /// <returns>A value.</returns>
        public override bool OnFinish()
        {
            _synchronizationNotificationsService.SynchronizationStateChanged -= ReportSynchronizationState;
            _synchronizationNotificationsService.SynchronizationFinished -= SetFinished;
            _synchronizationNotificationsService.SynchronizationForcedByUser -= SetSynchronizationIsInitialized;

            return true;
        }

        /// <summary>
        /// Method that makes synchronization.
        /// </summary>
        private void Synchronize()
        {
            var onlineMode = _globalSettingsManager.Get<bool>(SettingKey.Global.OnlineMode);

            if (!onlineMode)
            {
                Messenger.Send(new NotificationMessage()
                {
                    Type = NotificationMessageType.Information,
                    Message = Resources.Synchronization.OfflineMode
                });

                return;
            }

            // Jeżeli trwa synchronizacja to zakończ
            if (IsInProgress)
            {
                return;
            }

            IsInProgress = true;
            _synchronizationService.EnqueueFullSynchronization(true);

            _telemetryService.Send<StartManualSynchronizationOperationEvent>();
        }

        /// <summary>
        /// Method that reports the synchronization state.
        /// </summary>
        /// <param name="synchronizationState">The synchronization state.</param>
        private void ReportSynchronizationState(Infrastructure.DataAccess.Entities.SynchronizationState synchronizationState)
        {
            if (synchronizationState is null)
            {
                return;
            }

            IsInProgress = synchronizationState.Stage != SynchronizationStage.Finished;

            State = BuildSynchronizationStatus(synchronizationState);
        }

        /// <summary>
        /// Method that builds a synchronization status.
        /// </summary>
        /// <param name="synchronizationState">The synchronization state.</param>
        /// <returns>The description of synchronization.</returns>
        private string BuildSynchronizationStatus(Infrastructure.DataAccess.Entities.SynchronizationState synchronizationState)
        {
            switch (synchronizationState.Stage)
            {
                case SynchronizationStage.WaitingForProcess:
                    return Resources.Synchronization.InitializingSynchronization;
                case SynchronizationStage.NewDocuments:
                    return string.Format(Resources.Synchronization.NewDocumentsFetchingStatusFormat, synchronizationState.StageProgress, synchronizationState.StageMaxProgress);
                case SynchronizationStage.Documents:
                    return string.Format(Resources.Synchronization.SynchronizationInProgressStatusFormat, synchronizationState.StageProgress, synchronizationState.StageMaxProgress);
                case SynchronizationStage.Finished:
                default:
                    return GetRecentSynchronizationDateStatus();
            }
        }

        /// <summary>
        /// Method that finishes the synchronization.
        /// </summary>
        /// <param name="hasSucceeded">A value indicating whether synchronization has succeeded.</param>
        private void SetFinished(bool hasSucceeded)
        {
            State = GetRecentSynchronizationDateStatus();
            IsInProgress = false;

            if (hasSucceeded)
            {
                return;
            }

            Messenger.Send(new NotificationMessage()
            {
                Type = NotificationMessageType.Error,
                Message = Resources.Synchronization.SynchronizationFailed
            });
        }

        /// <summary>
        /// Method that builds a status which contains the recent synchronization date.
        /// </summary>
        /// <returns>The status.</returns>
        private string GetRecentSynchronizationDateStatus()
        {
            var recentSynchronizationDate = GetRecentSynchronizationDate();

            if (!recentSynchronizationDate.HasValue)
            {
                return Resources.Synchronization.NoRecentSynchronizationStatus;
            }

            return string.Format(Resources.Synchronization.RecentSynchonizationStatusFormat, recentSynchronizationDate);
        }

        /// <summary>
        /// Gets a recent synchronization date based on the recent synchronization time.
        /// </summary>
        /// <returns>The date.</returns>
        private DateTime? GetRecentSynchronizationDate()
        {
            var lastArchiveSynchronizationDate = _userSettingsManager.Get<long>(SettingKey.User.LastSynchronizationDateTime);
            var lastDocumentSynchronizationDate = _userSettingsManager.Get<long>(SettingKey.User.LastShortSynchronizationSuccessDate);

            if (lastArchiveSynchronizationDate == 0 && lastDocumentSynchronizationDate == 0)
            {
                return null;
            }

            var archiveSynchronizationDate = new DateTime(lastArchiveSynchronizationDate).ConvertFromUtc();
            var documentSynchronizationDate = new DateTime(lastDocumentSynchronizationDate).ConvertFromUtc();

            return documentSynchronizationDate > archiveSynchronizationDate ? documentSynchronizationDate : archiveSynchronizationDate;
        }

        /// <summary>
        /// Method that sets a synchronization status for being initialized.
        /// </summary>
        private void SetSynchronizationIsInitialized()
        {
            State = Resources.Synchronization.InitializingSynchronization;
            IsInProgress = true;
        }

        /// <summary>
        /// Method that updates a synchronization state.
        /// </summary>
        private void UpdateSynchronizationState()
        {
            if (IsInProgress)
            {
                using var unitOfWork = UnitOfWorkFactory.CreateReadOnly();
                var synchronizationState = unitOfWork.SynchronizationStateRepository.Get();
                State = BuildSynchronizationStatus(synchronizationState);
            }
            else
            {
                State = GetRecentSynchronizationDateStatus();
            }
        }
    }
}
