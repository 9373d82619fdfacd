/*
 * Runs a background loop that, every 30 seconds while the service monitor reports online, sends
 * the current user's stored telemetry rows and deletes each row once its send completes.
 * Initialize starts the loop. Dispose stops it by setting the reset event and waiting for the loop
 * to finish, so Initialize is expected to run before Dispose. Errors in a pass are logged, and the
 * next pass retries whatever rows remain.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Telemetry;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace QuaveRex.Services.Telemetry
{
    internal class TelemetrySynchronizationService : ITelemetrySynchronizationService, IDisposable
    {
        private static readonly TimeSpan SynchronizationInterval = new TimeSpan(0, 0, 0, 30);
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelemetryService _telemetryService;
        private readonly ManualResetEvent _synchronizationMre = new ManualResetEvent(false);
        private Task _synchronizationTask;
        private CancellationTokenSource _cancellationTokenSource;
        private readonly Infrastructure.Common.IUserContext _userContext;
        private readonly ILogger _logger;

        public TelemetrySynchronizationService(ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor, IUnitOfWorkFactory unitOfWorkFactory,
            ITelemetryService telemetryService, Infrastructure.Common.IUserContext userContext, ILoggerFactory loggerFactory)
        {
            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _unitOfWorkFactory = unitOfWorkFactory;
            _telemetryService = telemetryService;
            _userContext = userContext;
            _logger = loggerFactory.Create(GetType());
        }

        public void Dispose()
        {
            _cancellationTokenSource?.Cancel();
            _synchronizationMre.Set();

            _synchronizationTask?.Wait();
            _synchronizationMre.Dispose();
            _synchronizationTask?.Dispose();
        }

        public void Initialize()
        {
            _cancellationTokenSource = new CancellationTokenSource();
            // StartNew with an async lambda yields a task of a task; Unwrap returns the inner one,
            // so the Wait in Dispose covers the whole loop rather than only its first await.
            _synchronizationTask = Task.Factory.StartNew(async () =>
            {
                // WaitOne returns false on each 30-second timeout, which runs a pass, and true
                // once Dispose sets the event, which ends the loop; when offline, the pass is
                // skipped until the next tick.
                while (!_synchronizationMre.WaitOne(SynchronizationInterval))
                {
                    try
                    {
                        if (!_telreRexServiceStatusMonitor.IsOnline)
                        {
                            continue;
                        }

                        await SynchronizeTelemetries();
                    }
                    catch (Exception exc)
                    {
                        _logger.Error(exc, "Telemetry synchronization failed.");
                    }
                }
            }, TaskCreationOptions.LongRunning).Unwrap();
        }

        private async Task SynchronizeTelemetries()
        {
            IList<Infrastructure.DataAccess.Entities.Telemetry> telemetries;
            using (IUnitOfWork unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                // Rows are read in one read-only unit that is closed before any network call.
                telemetries = unitOfWork.TelemetryRepository.GetByUserId(_userContext.User?.Id);
            }

            foreach (Infrastructure.DataAccess.Entities.Telemetry telemetry in telemetries)
            {
                // Going offline mid-pass stops the pass, and unsent rows stay stored for a later
                // pass.
                if (!_telreRexServiceStatusMonitor.IsOnline)
                {
                    return;
                }

                // Each row is deleted only after its send completes, so a failed send leaves that
                // row and the rest in place, and the exception reaches the loop's catch.
                await _telemetryService.Send(telemetry);
                using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
                {
                    unitOfWork.TelemetryRepository.DeleteById(telemetry.Id);
                    unitOfWork.Commit();
                }
            }
        }
    }
}
