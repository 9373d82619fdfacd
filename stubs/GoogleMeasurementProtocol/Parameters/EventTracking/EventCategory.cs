// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.EventTracking
{
    public class EventCategory : Parameter
    {
        public EventCategory(string value)
            : base("ec", value)
        {
        }
    }
}
