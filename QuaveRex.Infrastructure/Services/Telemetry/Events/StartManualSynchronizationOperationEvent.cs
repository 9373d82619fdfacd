namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class StartManualSynchronizationOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Synchronizacja ręczna";

        public string Category => OperationCategory.Action;
    }
}
