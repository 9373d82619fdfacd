/*
 * Contract for a telemetry synchronization service whose only operation is initialization.
 */
namespace QuaveRex.Infrastructure.Logic.Telemetry
{
    public interface ITelemetrySynchronizationService
    {
        void Initialize();
    }
}
