// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.SystemInfo
{
    public class UserLanguage : Parameter
    {
        public UserLanguage(string value)
            : base("ul", value)
        {
        }
    }
}
