/*
 * Payload for an operation event: the shared payload fields plus a category and a description,
 * which TelemetryDataClient sends as event category and event action.
 */
namespace QuaveRex.Services.Telemetry.Payloads
{
    public class OperationEventPayload : IEventPayload
    {
        public string OSVersion { get; set; }
        public string ApplicationName { get; set; }
        public string ApplicationVersion { get; set; }
        public string UserId { get; set; }
        public string UserLicense { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
    }
}
