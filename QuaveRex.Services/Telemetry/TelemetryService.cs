/*
 * Records telemetry events locally and sends stored ones out later. The generic Send overloads
 * serialize an event to JSON and save it with its full type name and the current user's id, but
 * only while the TelemetryEnabled setting is on; they never post anything themselves.
 * Send(Telemetry) takes a stored row and resolves the type name back to a type. It then
 * deserializes the JSON and builds an OperationEventPayload from common runtime and user fields
 * plus the event's category and description. Finally it hands the payload to TelemetryDataClient
 * for posting.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Services.Telemetry.Payloads;
using QuaveRex.Services.Telemetry.TelemetryFactory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Services.Telemetry
{
    internal class TelemetryService : ITelemetryService
    {
        private readonly TelemetryDataClient _telemetryDataClient;
        private readonly IRuntimeInfo _runtimeInfo;
        private readonly ISystemUser _systemUser;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexServiceStatusMonitor _telreRexServiceStatusMonitor;
        private readonly IUserContext _userContext;
        private readonly IGlobalSettingsManager globalSettingsManager;
        /// <summary>
        /// Looked up by an event type's simple name in GetEventInstance; an entry found there is
        /// returned instead of a new instance.
        /// </summary>
        private readonly Dictionary<string, ITelemetryEvent> _telemetryEvents = new Dictionary<string, ITelemetryEvent>();

        public TelemetryService(IRuntimeInfo runtimeInfo, ISystemUser systemUser, ITelemetryRequestFactory telemetryRequestFactory, IUnitOfWorkFactory unitOfWorkFactory, ITelreRexServiceStatusMonitor telreRexServiceStatusMonitor, IUserContext userContext, IGlobalSettingsManager globalSettingsManager)
        {
            _telemetryDataClient = new TelemetryDataClient(telemetryRequestFactory);
            _runtimeInfo = runtimeInfo;
            _systemUser = systemUser;
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexServiceStatusMonitor = telreRexServiceStatusMonitor;
            _userContext = userContext;
            this.globalSettingsManager = globalSettingsManager;
        }

        public void Send<TEvent>() where TEvent : ITelemetryEvent, new()
        {
            ITelemetryEvent telemetryEvent = GetEventInstance<TEvent>();
            // The save result is ignored, so with telemetry disabled the event is dropped without
            // notice.
            SaveToDatabase(telemetryEvent);
        }

        public void Send<TEvent, TData>(TData data) where TEvent : ITelemetryWithDataEvent<TData>, new()
        {
            // A new event is built on each call with the data attached, so the data is serialized
            // along with the event.
            TEvent telemetryEvent = new TEvent { Data = data };
            SaveToDatabase(telemetryEvent);
        }

        public Task Send(Infrastructure.DataAccess.Entities.Telemetry telemetry)
        {
            // Only types in the assembly that defines ITelemetryEvent resolve here; the name is
            // matched against the FullName written by SaveToDatabase.
            Type telemetryType = typeof(ITelemetryEvent).Assembly.GetType(telemetry.Type);
            object evnt = JsonConvert.DeserializeObject(telemetry.Data, telemetryType);

            // Events implementing ITelemetryEvent take the plain path. Otherwise, a type
            // implementing any closed ITelemetryWithDataEvent<T> goes to the data path. Any other
            // type returns a completed task, so a caller that deletes after awaiting, as the
            // synchronization service does, drops that row.
            if (evnt is ITelemetryEvent evntDeserialized)
            {
                return SendInternal(evntDeserialized);
            }

            if (IsTypeImplementedByEvent(telemetryType, typeof(ITelemetryWithDataEvent<>)))
            {
                return SendInternalWithData(evnt);
            }

            return Task.CompletedTask;
        }

        private Task SendInternal(ITelemetryEvent evnt)
        {
            // Only operation events can be sent. Any other ITelemetryEvent throws
            // InvalidOperationException naming its type, and the throw happens synchronously
            // because no async method is involved.
            if (evnt is IOperationTelemetryEvent operationEvent)
            {
                OperationEventPayload payload = InitializePayload<OperationEventPayload>(p =>
                {
                    p.Category = operationEvent.Category;
                    p.Description = operationEvent.Description;
                });
                return _telemetryDataClient.Send(payload);
            }


            throw new InvalidOperationException(evnt.GetType().FullName);
        }

        private Task SendInternal<TEvent, TData>(TEvent evnt) where TEvent : ITelemetryWithDataEvent<TData>, new()
        {
            if (evnt is IOperationTelemetryEvent<TData> operationEvent)
            {
                OperationEventPayload payload = InitializePayload<OperationEventPayload>(p =>
                {
                    p.Category = operationEvent.Category;
                    p.Description = operationEvent.Description;
                });
                return _telemetryDataClient.Send(payload);
            }

            throw new InvalidOperationException(typeof(TEvent).FullName);
        }

        private Task SendInternalWithData(object evnt)
        {
            Type telemetryType = evnt.GetType();
            if (IsTypeImplementedByEvent(telemetryType, typeof(IOperationTelemetryEvent<>)))
            {
                // The data type is known only at run time, so dynamic binding reads Category and
                // Description.
                dynamic operationEvent = evnt;
                OperationEventPayload payload = InitializePayload<OperationEventPayload>(p =>
                {
                    p.Category = operationEvent.Category;
                    p.Description = operationEvent.Description;

                });
                return _telemetryDataClient.Send(payload);
            }


            throw new InvalidOperationException(telemetryType.FullName);
        }

        private ITelemetryEvent GetEventInstance<TEvent>() where TEvent : ITelemetryEvent, new()
        {
            string telemetryEventKey = typeof(TEvent).Name;
            if (!_telemetryEvents.ContainsKey(telemetryEventKey))
            {
                ITelemetryEvent telemetryEvent = new TEvent();
                return telemetryEvent;
            }
            return _telemetryEvents[telemetryEventKey];
        }

        private bool SaveToDatabase(object evnt)
        {
            // The setting is read on every save, so changing it takes effect for the next event;
            // when it is off, nothing is written and false is returned.
            bool isTelemetryEnabled = globalSettingsManager.Get<bool>(SettingKey.Global.TelemetryEnabled);
            if (!isTelemetryEnabled)
            {
                return false;
            }

            using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
            {
                // The row keeps the runtime type's full name so that Send(Telemetry) can
                // deserialize to the same type. UserId is null when the user context has no user,
                // and the synchronization service reads rows back by that same id.
                unitOfWork.TelemetryRepository.Save(new Infrastructure.DataAccess.Entities.Telemetry
                {
                    Type = evnt.GetType().FullName,
                    Data = JsonConvert.SerializeObject(evnt),
                    UserId = _userContext.User?.Id
                });
                unitOfWork.Commit();
            }

            return true;
        }

        private TPayload InitializePayload<TPayload>(Action<TPayload> payloadInitializer) where TPayload : IEventPayload, new()
        {
            // Common fields come from runtime info and the system user, with the license fixed to
            // "Regular". The callback then fills the event-specific fields, so it can overwrite
            // any of these.
            TPayload payload = new TPayload
            {
                OSVersion = _runtimeInfo.OSVersion,
                ApplicationVersion = _runtimeInfo.Version,
                ApplicationName = _runtimeInfo.Name,
                UserId = _systemUser.Id,
                UserLicense = "Regular"
            };
            payloadInitializer(payload);
            return payload;
        }

        private bool IsTypeImplementedByEvent(Type eventType, Type implementedType)
        {
            // Matches closed generics against an open definition: a type implementing
            // IOperationTelemetryEvent<int> passes for typeof(IOperationTelemetryEvent<>), and
            // non-generic interfaces never match.
            return eventType.GetInterfaces().Any(x => x.IsGenericType && x.GetGenericTypeDefinition() == implementedType);
        }
    }
}
