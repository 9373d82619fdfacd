/*
 * Adds a Description and a Category to telemetry events. The generic variant extends
 * ITelemetryWithDataEvent instead, so it carries typed Data.
 */
namespace QuaveRex.Infrastructure.Services.Telemetry
{
    public interface IOperationTelemetryEvent : ITelemetryEvent
    {
        string Description { get; }

        string Category { get; }
    }

    public interface IOperationTelemetryEvent<TData>: ITelemetryWithDataEvent<TData>
    {
        string Description { get; }

        string Category { get; }
    }
}
