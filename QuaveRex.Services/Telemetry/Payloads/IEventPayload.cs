/*
 * Defines the shared fields every telemetry payload carries: system, application and user details
 * for each event.
 */
namespace QuaveRex.Services.Telemetry.Payloads
{
    public interface IEventPayload
    {
        string OSVersion { get; set; }
        string ApplicationName { get; set; }
        string ApplicationVersion { get; set; }
        string UserId { get; set; }
        string UserLicense { get; set; }
    }
}
