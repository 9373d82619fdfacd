namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class SearchDocumentsOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Wyszukiwanie dokumentów";

        public string Category => OperationCategory.Action;
    }
}
