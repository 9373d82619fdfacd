namespace QuaveRex.Infrastructure.Services.Telemetry
{
    public interface ITelemetryEvent
    {
    }
}
