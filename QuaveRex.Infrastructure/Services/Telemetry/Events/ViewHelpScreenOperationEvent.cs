namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class ViewHelpScreenOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Pomoc";

        public string Category => OperationCategory.ScreenView;
    }
}
