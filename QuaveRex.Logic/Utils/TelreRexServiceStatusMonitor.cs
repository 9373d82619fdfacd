using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Services;

namespace QuaveRex.Logic.Utils
{
    internal class TelreRexServiceStatusMonitor : ITelreRexServiceStatusMonitor, IDisposable
    {
        private static readonly TimeSpan CheckInterval = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan UnstablePeriod = TimeSpan.FromMinutes(10);
        private const int UnstableFailuresCount = 3;

        private readonly ITelreRexService _telreRexService;
        private readonly ISessionService _sessionService;
        private readonly IUserContext _userContext;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly ILogger _logger;
        private readonly RepeatableTask _checkTask;
        private readonly List<DateTime> _failureDates = new List<DateTime>();

        public bool CanAccessApiServices { get; private set; } = true;

        public bool IsOnline => _globalSettingsManager.Get(SettingKey.Global.OnlineMode, defaultValue: false);

        public event Action<NetworkConnectionMode, NetworkConnectionMode> NetworkConnectionModeChanged;
        public event Action ApiServicesStatusChanged;

        public TelreRexServiceStatusMonitor(ITelreRexService telreRexService, ISessionService sessionService, IUserContext userContext,
            IGlobalSettingsManager globalSettingsManager, ILoggerFactory loggerFactory)
        {
            _telreRexService = telreRexService;
            _sessionService = sessionService;
            _userContext = userContext;
            _globalSettingsManager = globalSettingsManager;
            _logger = loggerFactory.Create(GetType());
            _checkTask = new RepeatableTask(_logger);
            _checkTask.Start(() => CheckWhileOnline().Wait(), CheckInterval);
        }

        public void Dispose()
        {
            _checkTask.Dispose();
        }

        public async Task GoOnline()
        {
            if (!await CheckConnection())
            {
                _logger.Debug("TelreRex is unavailable, staying offline.");
                NetworkConnectionModeChanged?.Invoke(NetworkConnectionMode.Online, NetworkConnectionMode.Offline);
                return;
            }

            var session = _userContext.Session;

            if (session != null && !await _sessionService.Refresh(session.SessionId))
            {
                throw new UnauthorizedAccessException("The session could not be refreshed.");
            }

            _globalSettingsManager.Set(SettingKey.Global.OnlineMode, true);
            NetworkConnectionModeChanged?.Invoke(NetworkConnectionMode.Online, NetworkConnectionMode.Online);
        }

        public void GoOffline()
        {
            _globalSettingsManager.Set(SettingKey.Global.OnlineMode, false);
            NetworkConnectionModeChanged?.Invoke(NetworkConnectionMode.Offline, NetworkConnectionMode.Offline);
        }

        public bool IsUnstable()
        {
            lock (_failureDates)
            {
                return _failureDates.Count(d => d > DateTime.UtcNow - UnstablePeriod) >= UnstableFailuresCount;
            }
        }

        private async Task CheckWhileOnline()
        {
            if (!IsOnline)
            {
                return;
            }

            var couldAccess = CanAccessApiServices;
            var canAccess = await CheckConnection();

            if (canAccess != couldAccess)
            {
                NetworkConnectionModeChanged?.Invoke(NetworkConnectionMode.Online, canAccess ? NetworkConnectionMode.Online : NetworkConnectionMode.Switching);
            }
        }

        private async Task<bool> CheckConnection()
        {
            bool canAccess;

            try
            {
                canAccess = await _telreRexService.CheckConnectionToTelreRex();
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "TelreRex connection check failed.");
                canAccess = false;
            }

            if (!canAccess)
            {
                lock (_failureDates)
                {
                    _failureDates.Add(DateTime.UtcNow);
                    _failureDates.RemoveAll(d => d <= DateTime.UtcNow - UnstablePeriod);
                }
            }

            if (canAccess != CanAccessApiServices)
            {
                CanAccessApiServices = canAccess;
                ApiServicesStatusChanged?.Invoke();
            }

            return canAccess;
        }
    }
}
