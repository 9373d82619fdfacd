// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.Session
{
    public class UserAgentOverride : Parameter
    {
        public UserAgentOverride(string value)
            : base("ua", value)
        {
        }
    }
}
