/*
 * Builds telemetry requests backed by the Google Measurement Protocol library. The tracking id is
 * read from global settings once, in the constructor, and held by the wrapped library factory, so
 * a later settings change only affects factories built afterwards. CreateRequest maps the app's
 * request type to a protocol hit type and wraps the library request in GoogleAnalyticsRequest.
 */
using QuaveRex.Infrastructure.Common;

namespace QuaveRex.Services.Telemetry.TelemetryFactory
{
    internal class GoogleAnalyticsRequestFactory : ITelemetryRequestFactory
    {
        private readonly GoogleMeasurementProtocol.GoogleAnalyticsRequestFactory _googleAnalyticsRequestFactory;


        public GoogleAnalyticsRequestFactory(IGlobalSettingsManager globalSettingsManager)
        {
            string trackingId = GetTrackingId(globalSettingsManager);
            _googleAnalyticsRequestFactory = new GoogleMeasurementProtocol.GoogleAnalyticsRequestFactory(trackingId);
        }

        public ITelemetryRequest CreateRequest(RequestType requestType)
        {
            return new GoogleAnalyticsRequest(_googleAnalyticsRequestFactory.CreateRequest(MapRequestType(requestType)));
        }

        private string MapRequestType(RequestType requestType)
        {
            // PageView maps to "pageview" and Operation to "event"; any other value throws
            // ArgumentException.
            switch (requestType)
            {
                case RequestType.PageView:
                    return "pageview";
                case RequestType.Operation:
                    return "event";
                default:
                    throw new System.ArgumentException(nameof(requestType));
            }
        }

        private string GetTrackingId(IGlobalSettingsManager globalSettingsManager)
        {
            // With ShouldDisableBorg false, the prod key is used, or the test key when
            // PreproductionEnabled is true. With ShouldDisableBorg true, the Borg key is used
            // whatever PreproductionEnabled holds.
            if (!IsBorgDisabled(globalSettingsManager))
            {
                if (!IsPreproductionApiVersionSelected(globalSettingsManager))
                {
                    return globalSettingsManager.Get<string>(SettingKey.Global.TelemetryProdKey);
                }

                return globalSettingsManager.Get<string>(SettingKey.Global.TelemetryTestKey);
            }

            return globalSettingsManager.Get<string>(SettingKey.Global.TelemetryBorgKey);
        }

        private bool IsBorgDisabled(IGlobalSettingsManager globalSettingsManager)
        {
            return globalSettingsManager.Get<bool>(SettingKey.Global.ShouldDisableBorg);
        }

        private bool IsPreproductionApiVersionSelected(IGlobalSettingsManager globalSettingsManager)
        {
            return globalSettingsManager.Get<bool>(SettingKey.Global.PreproductionEnabled);
        }
    }
}
