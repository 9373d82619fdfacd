/*
 * Tracks one application state derived from synchronization events and the service status monitor.
 * StateChanged is raised on every assignment, even when the value is unchanged. A synchronization
 * start switches to SynchronizationInProgress. A synchronization end or a network mode change
 * falls back to Normal or OfflineMode, depending on connectivity. The constructor sets Normal,
 * subscribes to both sources, then sets the state from the monitor's current online flag.
 */
using System;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;

namespace QuaveRex.TrayAddin.Utils
{
    internal enum ApplicationState
    {
        Normal,
        SynchronizationInProgress,
        OfflineMode
    }

    internal interface IApplicationStateService
    {
        ApplicationState ApplicationState { get; }

        event Action<ApplicationState> StateChanged;
    }

    internal class ApplicationStateService : IApplicationStateService
    {
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private ApplicationState _applicationState;

        public ApplicationState ApplicationState
        {
            get => _applicationState;
            private set
            {
                _applicationState = value;
                // Raised on each set, including repeated values. No subscriber can exist during
                // construction, so the two sets made there are not observed.
                StateChanged?.Invoke(_applicationState);
            }
        }

        public event Action<ApplicationState> StateChanged;

        public ApplicationStateService(
            ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor,
            ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            ApplicationState = ApplicationState.Normal;

            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _synchronizationNotificationsService = synchronizationNotificationsService;

            AttachEventHandlers();
            SetInitialState();
        }

        private void AttachEventHandlers()
        {
            _synchronizationNotificationsService.SynchronizationStarted += () =>
            {
                ApplicationState = ApplicationState.SynchronizationInProgress;
            };

            _synchronizationNotificationsService.SynchronizationFinished += (success) =>
            {
                // The success flag is not used; after a run the state depends only on whether the
                // monitor reports being online.
                ApplicationState = _telreRexServiceStatusMonitor.IsOnline ? ApplicationState.Normal : ApplicationState.OfflineMode;
            };

            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged += (requestedMode, resultMode) =>
            {
                // The resulting mode decides the state, not the requested one, so a failed switch
                // to online still yields OfflineMode.
                ApplicationState = resultMode == NetworkConnectionMode.Online ? ApplicationState.Normal : ApplicationState.OfflineMode;
            };
        }

        private void SetInitialState()
        {
            ApplicationState = _telreRexServiceStatusMonitor.IsOnline ? ApplicationState.Normal : ApplicationState.OfflineMode;
        }
    }
}
