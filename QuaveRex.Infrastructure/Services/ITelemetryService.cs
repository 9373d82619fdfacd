/*
 * Telemetry contract with two synchronous generic Send overloads, the second of which passes typed
 * data; their event types need parameterless constructors. A third, awaitable Send takes a
 * Telemetry entity.
 */
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Services.Telemetry;

namespace QuaveRex.Infrastructure.Services
{
    public interface ITelemetryService
    {
        void Send<TEvent>() where TEvent : ITelemetryEvent, new();

        void Send<TEvent, TData>(TData data) where TEvent : ITelemetryWithDataEvent<TData>, new();
        
        Task Send(DataAccess.Entities.Telemetry telemetry);
    }
}
