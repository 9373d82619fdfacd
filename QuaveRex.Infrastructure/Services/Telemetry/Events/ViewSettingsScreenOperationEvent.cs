namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class ViewSettingsScreenOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Ustawienia";

        public string Category => OperationCategory.ScreenView;
    }
}
