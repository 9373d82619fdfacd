namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class ViewDocumentFromBriefcaseOperationEvent : IOperationTelemetryEvent<string>
    {
        public string Data { get; set; }

        public string Description => "Dokument z teczki";

        public string Category => OperationCategory.ScreenView;
    }
}
