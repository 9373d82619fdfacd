/*
 * Turns an operation payload into a single telemetry request and posts it. Send asks the factory
 * for an Operation request, copies each payload field through the request's chained setters, and
 * then awaits the post. The license is sent as the user type and the description as the event
 * action. Nothing is caught here, so a failed post reaches the caller.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Services.Telemetry.Payloads;
using QuaveRex.Services.Telemetry.TelemetryFactory;

namespace QuaveRex.Services.Telemetry
{
    internal class TelemetryDataClient
    {
        private readonly ITelemetryRequestFactory _telemetryRequestFactory;

        public TelemetryDataClient(ITelemetryRequestFactory analyticsRequestFactory)
        {
            _telemetryRequestFactory = analyticsRequestFactory;
        }

        public async Task Send(OperationEventPayload payload)
        {
            ITelemetryRequest request = _telemetryRequestFactory.CreateRequest(RequestType.Operation);
            request
                .SetOSVersion(payload.OSVersion)
                .SetApplicationName(payload.ApplicationName)
                .SetApplicationVersion(payload.ApplicationVersion)
                .SetUserId(payload.UserId)
                .SetUserType(payload.UserLicense)
                .SetEventCategory(payload.Category)
                .SetEventAction(payload.Description);
            await request.PostAsync();
        }
    }
}
