/*
 * Relays synchronization signals between processes through an IIpcService. Each public
 * Request/Send method wraps its arguments in a private nested message type and sends it. The
 * constructor registers a private handler for each message type, and that handler turns a received
 * message back into one of the public events. Because the message classes are private, both ends
 * of an exchange must be IpcCommunicator instances. Handlers are registered with this instance as
 * owner, and Dispose removes them together. Events are raised with ?.Invoke, so a message that
 * arrives while an event has no subscriber is dropped.
 */
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils.IPC;
using System;

namespace QuaveRex.Logic.Synchronization.ServiceLogic
{
    internal class IpcCommunicator : IDisposable
    {
        private readonly ILogger _logger;
        private readonly IIpcService _ipcService;

        public event Action<bool> SynchronizationRequested;
        public event Action SynchronizationReportRequested;
        public event Action<bool> SynchronizationFinished;
        public event Action<long, long> DocumentContentDownloaded;
        public event Action NewDocumentsAdded;
        public event Action SynchronizationForcedByUser;

        public IpcCommunicator(ILoggerFactory loggerFactory,
                                IIpcService ipcService)
        {
            _logger = loggerFactory.Create(typeof(IpcCommunicator));
            _ipcService = ipcService;
            // Registration happens in the constructor, so messages can be handled before any
            // caller has subscribed to the events. Each registration pairs one message type with
            // the event its handler raises.
            _ipcService.RegisterHandler<StartSynchronizationIpcMessage>(this, StartSynchronizationAsMaster);
            _ipcService.RegisterHandler<SynchronizationStartedIpcMessage>(this, ReportSynchronizationProgressAsSlave);
            _ipcService.RegisterHandler<SynchronizationFinishedIpcMessage>(this, RaiseSynchronizationFinishedEventAsSlave);
            _ipcService.RegisterHandler<DocumentContentDownloadedIpcMessage>(this, RaiseDocumentContentAvailabilityChanged);
            _ipcService.RegisterHandler<NewDocumentsAddedIpcMessage>(this, RaiseNewDocumentsAdded);
            _ipcService.RegisterHandler<SynchronizationForcedIpcMessage>(this, RaiseSynchronizationForced);
        }

        public void Dispose()
        {
            // Unregistering by owner removes all six handlers from the constructor, after which
            // incoming messages no longer raise this instance's events.
            _ipcService.UnregisterHandler(this);
        }

        public void RequestSynchronization(bool isForced)
        {
            _logger.Debug("IPC: sending synchronization request.");
            // The isForced flag travels inside the message and comes back as the argument of
            // SynchronizationRequested on the receiving side.
            _ipcService.SendMessage(new StartSynchronizationIpcMessage(isForced));
        }

        public void RequestSynchronizationReporting()
        {
            _logger.Debug("IPC: requesting synchronization reporting.");
            // The receiving side answers a SynchronizationStartedIpcMessage by raising
            // SynchronizationReportRequested.
            _ipcService.SendMessage(new SynchronizationStartedIpcMessage());
        }

        public void SendSynchronizationFinished(bool hasSucceeded)
        {
            _logger.Debug("IPC: sending synchronization result.");
            // The receiver passes hasSucceeded unchanged to SynchronizationFinished.
            _ipcService.SendMessage(new SynchronizationFinishedIpcMessage(hasSucceeded));
        }

        public void SendDocumentContentDownloaded(long nro, long version)
        {
            _logger.Debug("IPC: sending DocumentContentDownloaded messge.");
            // Both values are forwarded in the same order, so the receiver raises
            // DocumentContentDownloaded(nro, version).
            _ipcService.SendMessage(new DocumentContentDownloadedIpcMessage(nro, version));
        }

        public void SendNewDocumentsAdded()
        {
            _logger.Debug("IPC: sending NewDocumentsAdded message.");
            _ipcService.SendMessage(new NewDocumentsAddedIpcMessage());
        }

        public void SendSynchronizationForcedByUser()
        {
            _logger.Debug("IPC: sending SynchronizationForced message");
            _ipcService.SendMessage(new SynchronizationForcedIpcMessage());
        }

        private void StartSynchronizationAsMaster(StartSynchronizationIpcMessage message)
        {
            _logger.Debug("IPC: master received sync request.");
            SynchronizationRequested?.Invoke(message.IsForced);
        }

        private void ReportSynchronizationProgressAsSlave(SynchronizationStartedIpcMessage message)
        {
            _logger.Debug("IPC: slave received sync start confirmation.");
            SynchronizationReportRequested?.Invoke();
        }

        private void RaiseSynchronizationFinishedEventAsSlave(SynchronizationFinishedIpcMessage message)
        {
            // Unlike the other handlers, this one raises its event without writing a debug log
            // entry.
            SynchronizationFinished?.Invoke(message.HasSuceeded);
        }

        private void RaiseDocumentContentAvailabilityChanged(DocumentContentDownloadedIpcMessage message)
        {
            _logger.Debug("IPC: slave received DocumentContentDownloaded message");
            DocumentContentDownloaded?.Invoke(message.Nro, message.Version);
        }

        private void RaiseNewDocumentsAdded(NewDocumentsAddedIpcMessage message)
        {
            _logger.Debug("IPC: slave received NewDocumentsAdded message");
            NewDocumentsAdded?.Invoke();
        }

        private void RaiseSynchronizationForced(SynchronizationForcedIpcMessage message)
        {
            _logger.Debug("IPC: slave received SynchronizationForced message");
            SynchronizationForcedByUser?.Invoke();
        }

        /// <summary>
        /// The message payloads are immutable, with get-only properties set in their constructors.
        /// Only the type itself selects which handler runs.
        /// </summary>
        private class StartSynchronizationIpcMessage
        {
            public bool IsForced { get; }

            public StartSynchronizationIpcMessage(bool isForced)
            {
                IsForced = isForced;
            }
        }

        /// <summary>
        /// This is an empty marker message, so its type alone carries the signal.
        /// </summary>
        private class NewDocumentsAddedIpcMessage
        {
        }

        private class DocumentContentDownloadedIpcMessage
        {
            public long Nro { get; }
            public long Version { get; }

            public DocumentContentDownloadedIpcMessage(long nro, long version)
            {
                Nro = nro;
                Version = version;
            }
        }

        private class SynchronizationStartedIpcMessage
        {
        }

        private class SynchronizationForcedIpcMessage
        {

        }

        private class SynchronizationFinishedIpcMessage
        {
            public bool HasSuceeded { get; }

            public SynchronizationFinishedIpcMessage(bool hasSuceeded)
            {
                HasSuceeded = hasSuceeded;
            }
        }
    }
}
