// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
using GoogleMeasurementProtocol.Requests;

namespace GoogleMeasurementProtocol
{
    public class GoogleAnalyticsRequestFactory
    {
        private readonly string _trackingId;

        public GoogleAnalyticsRequestFactory(string trackingId)
        {
            _trackingId = trackingId;
        }

        public IGoogleAnalyticsRequest CreateRequest(string hitType)
        {
            return new GoogleAnalyticsRequest(_trackingId, hitType);
        }
    }
}
