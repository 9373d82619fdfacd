namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class ViewBriefcaseScreenOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Teczka";

        public string Category => OperationCategory.ScreenView;
    }
}
