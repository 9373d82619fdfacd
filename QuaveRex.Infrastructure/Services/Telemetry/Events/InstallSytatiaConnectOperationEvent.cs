namespace QuaveRex.Infrastructure.Services.Telemetry.Events
{
    public class InstallSytatiaConnectOperationEvent : IOperationTelemetryEvent
    {
        public string Description => "Instalacja SYTATIA Connect";

        public string Category => OperationCategory.Action;
    }
}
