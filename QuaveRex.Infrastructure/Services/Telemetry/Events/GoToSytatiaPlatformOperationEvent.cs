namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class GoToSytatiaPlatformOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Przejście do platformy Sytatia";

        public string Category => OperationCategory.Action;
    }
}
