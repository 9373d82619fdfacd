// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.AppTracking
{
    public class ApplicationVersion : Parameter
    {
        public ApplicationVersion(string value)
            : base("av", value)
        {
        }
    }
}
