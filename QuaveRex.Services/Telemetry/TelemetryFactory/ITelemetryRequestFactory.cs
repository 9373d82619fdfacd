/*
 * Creates a telemetry request for a given kind of hit, a page view or an operation.
 */
namespace QuaveRex.Services.Telemetry.TelemetryFactory
{
    internal interface ITelemetryRequestFactory
    {
        ITelemetryRequest CreateRequest(RequestType requestType);
    }

    public enum RequestType
    {
        PageView,
        Operation
    }
}
