// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using GoogleMeasurementProtocol.Parameters;
using GoogleMeasurementProtocol.Parameters.User;

namespace GoogleMeasurementProtocol.Requests
{
    public interface IGoogleAnalyticsRequest
    {
        List<Parameter> Parameters { get; }

        Task PostAsync(ClientId clientId);
    }
}
