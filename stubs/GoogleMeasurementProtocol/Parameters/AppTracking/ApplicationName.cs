// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.AppTracking
{
    public class ApplicationName : Parameter
    {
        public ApplicationName(string value)
            : base("an", value)
        {
        }
    }
}
