/*
 * Backs the online/offline switch: it reads the online flag from global settings, changes mode
 * through the service status monitor, and turns the monitor's mode-change events into user
 * notifications. Initialize subscribes to the monitor's two events and OnFinish unsubscribes;
 * because the monitor is a shared single instance, skipping OnFinish keeps this view model
 * receiving events. Requests arrive either from the command or from writing IsOnline, and both run
 * the same guarded async switch. When the monitor reports an unstable connection while switching,
 * the user is asked whether to go offline.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using System;
using System.Windows.Input;
using QuaveRex.Assets;
using Resources = QuaveRex.Assets.Resources;

namespace QuaveRex.Logic.ViewModels
{
    public class NetworkViewModel : ViewModelBase, INetworkViewModel
    {
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ILogger _logger;
        private readonly ITelemetryService _telemetryService;
        private bool _isSwitching;
        private bool _hasTriedToGoOffline;

        public bool IsOnline
        {
            get => _globalSettingsManager.Get<bool>(SettingKey.Global.OnlineMode);
            // The assigned value is ignored: any write toggles the mode, and the getter reflects
            // the stored setting once the switch completes.
            set => SwitchOnlineMode();
        }

        public bool CanAccessToApiServices => _telreRexServiceStatusMonitor.CanAccessApiServices;
        public ICommand SwitchOnlineModeCommand { get; set; }

        #region Constructor

        public NetworkViewModel(ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IGlobalSettingsManager globalSettingsManager,
            ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor,
            ISynchronizationNotificationsService synchronizationNotificationsService,
            ITelemetryService telemetryService) : base(loggerFactory, unitOfWorkFactory)
        {
            _globalSettingsManager = globalSettingsManager;
            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _logger = loggerFactory.Create(GetType());
            _telemetryService = telemetryService;

            SwitchOnlineModeCommand = new RelayCommand(SwitchOnlineMode);
        }

        #endregion

        #region Initialization

        public override void Initialize()
        {
            _telreRexServiceStatusMonitor.ApiServicesStatusChanged += RaiseProperties;
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged += UpdateConnectionStatus;

            RaisePropertyChanged(() => IsOnline);
            RaisePropertyChanged(() => CanAccessToApiServices);
        }

        public override bool OnFinish()
        {
            _telreRexServiceStatusMonitor.ApiServicesStatusChanged -= RaiseProperties;
            _telreRexServiceStatusMonitor.NetworkConnectionModeChanged -= UpdateConnectionStatus;

            return true;
        }

        #endregion

        #region Switching online mode

        /// <summary>
        /// Declared async void so it can serve as a command handler; no exception can reach a
        /// caller, so all are caught here. _isSwitching drops repeated requests while GoOnline is
        /// being awaited.
        /// </summary>
        private async void SwitchOnlineMode()
        {
            if (_isSwitching)
            {
                return;
            }

            var isExceptionThrown = false;

            try
            {
                _logger.Debug($"Switch online mode. Switching to {(IsOnline ? "offline." : "online.")}");
                _isSwitching = true;

                // Going online is awaited and may fail, for example on authentication; going
                // offline is a synchronous call preceded by a telemetry event.
                if (!IsOnline)
                {
                    await _telreRexServiceStatusMonitor.GoOnline();
                }
                else
                {
                    _telemetryService.Send<GoOfflineModeManuallyOperationEvent>();
                    _telreRexServiceStatusMonitor.GoOffline();
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                // This handler comes before the general one so that an authentication failure
                // shows its own warning text.
                _logger.Debug($"Error during switching online/offline mode. BORG authentication failed.", exception);
                isExceptionThrown = true;
                CreateAndSendNotificationMessage(Resources.Network.BorgAuthenticationError, NotificationMessageType.Warning);
            }
            catch (Exception exception)
            {
                _logger.Debug("Error during switching online/offline mode.", exception);
                isExceptionThrown = true;
                CreateAndSendNotificationMessage(Resources.Network.SwitchedError, NotificationMessageType.Warning);
            }
            finally
            {
                // IsOnline is read again after the switch; if it is still false, the offline
                // notification is sent even when going online just failed.
                _isSwitching = false;

                if (!isExceptionThrown)
                {
                    RaisePropertyChanged(() => IsOnline);
                }

                if (!IsOnline)
                {
                    _synchronizationNotificationsService.NotifyOfflineModeSet();
                }
            }
        }

        private void UpdateConnectionStatus(NetworkConnectionMode request, NetworkConnectionMode result)
        {
            // Example: request Online with result Online gives the online message; request Offline
            // gives the offline message unless the result is Online; request Online with any other
            // result gives the API-unavailable warning.
            if (result == NetworkConnectionMode.Online)
            {
                CreateAndSendNotificationMessage(Resources.Network.SwitchedOnlineMode, NotificationMessageType.Information);
            }
            else if (request == NetworkConnectionMode.Offline)
            {
                CreateAndSendNotificationMessage(Resources.Network.SwitchedOfflineMode, NotificationMessageType.Information);
            }
            else
            {
                CreateAndSendNotificationMessage(Resources.Shared.SytatiaApiIsUnavailable, NotificationMessageType.Warning);
            }

            // Sent for every mode change, including a switch to Online.
            _synchronizationNotificationsService.NotifyOfflineModeSet();

            RaiseProperties();

            // _hasTriedToGoOffline limits the unstable-connection question to one prompt; it is
            // cleared only when the user accepts.
            if (result == NetworkConnectionMode.Switching && _telreRexServiceStatusMonitor.IsUnstable() && !_hasTriedToGoOffline)
            {
                TryToGoOffline();
            }
        }

        /// <summary>
        /// Also serves directly as the handler for ApiServicesStatusChanged.
        /// </summary>
        private void RaiseProperties()
        {
            RaisePropertyChanged(() => IsOnline);
            RaisePropertyChanged(() => CanAccessToApiServices);
        }

        private void CreateAndSendNotificationMessage(string message, NotificationMessageType notificationType)
        {
            Messenger.Send(new NotificationMessage
            {
                Message = message,
                Type = notificationType
            });
        }

        private void TryToGoOffline()
        {
            _hasTriedToGoOffline = true;

            var message = new NotificationMessage
            {
                Title = Resources.Network.UnstableConnectionQuestionTitle,
                Message = Resources.Network.UnstableConnectionQuestionMessage,
                Type = NotificationMessageType.Question
            };

            // The answer is read from message.Result right after Send, so this relies on the
            // recipient handling the question synchronously and writing its answer into this same
            // message object.
            Messenger.Send(message);

            if (message.Result == NotificationResult.Positive)
            {
                _telreRexServiceStatusMonitor.GoOffline();
                // Reset after accepting so a later unstable period can prompt again; a declined
                // prompt leaves the flag set, and this instance asks no more.
                _hasTriedToGoOffline = false;
            }
        }

        #endregion
    }
}
