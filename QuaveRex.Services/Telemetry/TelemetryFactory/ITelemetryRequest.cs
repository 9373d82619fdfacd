/*
 * A chainable telemetry request: each setter records one value and returns the request, and
 * PostAsync sends all recorded values, so it is called after the setters.
 */
using System.Threading.Tasks;

namespace QuaveRex.Services.Telemetry.TelemetryFactory
{
    internal interface ITelemetryRequest
    {
        Task PostAsync();
        ITelemetryRequest SetOSVersion(string osVersion);
        ITelemetryRequest SetApplicationName(string applicationName);
        ITelemetryRequest SetApplicationVersion(string applicationVersion);
        ITelemetryRequest SetUserId(string userId);
        ITelemetryRequest SetUserType(string userType);
        ITelemetryRequest SetEventAction(string action);
        ITelemetryRequest SetEventCategory(string category);
    }
}
