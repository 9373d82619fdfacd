/*
 * Lets a telemetry event carry a settable, typed Data payload.
 */
namespace QuaveRex.Infrastructure.Services.Telemetry
{
    public interface ITelemetryWithDataEvent<TData>
    {
        TData Data { get; set; }
    }
}
