namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class ViewContactScreenOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Kontakt";

        public string Category => OperationCategory.ScreenView;
    }
}
