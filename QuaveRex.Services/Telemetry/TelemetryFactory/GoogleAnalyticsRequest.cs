/*
 * Adapts a Google Measurement Protocol request to the app's chained telemetry request. Each setter
 * appends one protocol parameter to the wrapped request's parameter list and returns the same
 * object, so setters can be chained in any order. PostAsync comes last, because it adds the
 * language parameter and sends whatever has been collected.
 */
using GoogleMeasurementProtocol.Parameters.AppTracking;
using GoogleMeasurementProtocol.Parameters.CustomDimensions;
using GoogleMeasurementProtocol.Parameters.EventTracking;
using GoogleMeasurementProtocol.Parameters.Session;
using GoogleMeasurementProtocol.Parameters.SystemInfo;
using GoogleMeasurementProtocol.Parameters.User;
using GoogleMeasurementProtocol.Requests;
using System;
using System.Threading.Tasks;

namespace QuaveRex.Services.Telemetry.TelemetryFactory
{
    internal class GoogleAnalyticsRequest : ITelemetryRequest
    {
        private readonly IGoogleAnalyticsRequest _googleAnalyticsRequest;

        public GoogleAnalyticsRequest(IGoogleAnalyticsRequest googleAnalyticsRequest)
        {
            _googleAnalyticsRequest = googleAnalyticsRequest;
        }

        public async Task PostAsync()
        {
            _googleAnalyticsRequest.Parameters.Add(new UserLanguage("pl-PL"));
            // Adds a fixed pl-PL language and posts with a client id built from the current UTC
            // time as text, alongside any ClientId parameter that SetUserId added.
            await _googleAnalyticsRequest.PostAsync(new ClientId(DateTime.UtcNow.ToString()));
        }

        public ITelemetryRequest SetOSVersion(string osVersion)
        {
            // The OS version is embedded in a fixed user-agent string; for "Windows 10" the value
            // becomes "Mozilla/5.0 (compatible, MSIE 11, Windows 10; Trident/7.0;  rv:11.0) like
            // Gecko".
            _googleAnalyticsRequest.Parameters.Add(new UserAgentOverride($"Mozilla/5.0 (compatible, MSIE 11, {osVersion}; Trident/7.0;  rv:11.0) like Gecko"));
            return this;
        }

        public ITelemetryRequest SetApplicationName(string applicationName)
        {
            _googleAnalyticsRequest.Parameters.Add(new ApplicationName(applicationName));
            return this;
        }

        public ITelemetryRequest SetApplicationVersion(string applicationVersion)
        {
            _googleAnalyticsRequest.Parameters.Add(new ApplicationVersion(applicationVersion));
            return this;
        }

        public ITelemetryRequest SetUserId(string userId)
        {
            _googleAnalyticsRequest.Parameters.Add(new ClientId(userId));
            return this;
        }

        public ITelemetryRequest SetUserType(string userType)
        {
            // The user type is stored in custom dimension slot 1.
            _googleAnalyticsRequest.Parameters.Add(new CustomDimension(userType, 1));
            return this;
        }

        public ITelemetryRequest SetEventAction(string action)
        {
            _googleAnalyticsRequest.Parameters.Add(new EventAction(action));
            return this;
        }

        public ITelemetryRequest SetEventCategory(string category)
        {
            _googleAnalyticsRequest.Parameters.Add(new EventCategory(category));
            return this;
        }
    }
}
