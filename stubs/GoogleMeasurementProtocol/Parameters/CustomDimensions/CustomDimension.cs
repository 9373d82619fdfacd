// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
namespace GoogleMeasurementProtocol.Parameters.CustomDimensions
{
    public class CustomDimension : Parameter
    {
        public CustomDimension(string value, byte index = 1)
            : base("cd" + index, value)
        {
        }
    }
}
