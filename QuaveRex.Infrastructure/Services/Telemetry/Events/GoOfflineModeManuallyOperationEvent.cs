namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class GoOfflineModeManuallyOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Przejście w tryb offline";

        public string Category => OperationCategory.Action;
    }
}
