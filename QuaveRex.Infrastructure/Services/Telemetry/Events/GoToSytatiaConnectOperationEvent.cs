namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class GoToSytatiaConnectOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Przejście do SYTATIA Connect";

        public string Category => OperationCategory.Action;
    }
}
