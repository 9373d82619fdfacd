// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.EventTracking
{
    public class EventAction : Parameter
    {
        public EventAction(string value)
            : base("ea", value)
        {
        }
    }
}
