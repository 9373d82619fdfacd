// Stands in for the GoogleMeasurementProtocol package (not served here): only the members QuaveRex calls.
// PostAsync sends the form-encoded hit to the address in QUAVEREX_ANALYTICS_URL and does nothing when it is unset.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using GoogleMeasurementProtocol.Parameters;
using GoogleMeasurementProtocol.Parameters.User;

namespace GoogleMeasurementProtocol.Requests
{
    internal class GoogleAnalyticsRequest : IGoogleAnalyticsRequest
    {
        private static readonly HttpClient HttpClient = new HttpClient();
        private readonly string _trackingId;
        private readonly string _hitType;

        public GoogleAnalyticsRequest(string trackingId, string hitType)
        {
            _trackingId = trackingId;
            _hitType = hitType;
        }

        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public async Task PostAsync(ClientId clientId)
        {
            var url = Environment.GetEnvironmentVariable("QUAVEREX_ANALYTICS_URL");
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            var fields = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("v", "1"),
                new KeyValuePair<string, string>("tid", _trackingId),
                new KeyValuePair<string, string>("t", _hitType)
            };
            fields.AddRange(Parameters.Select(p => new KeyValuePair<string, string>(p.Name, p.Value)));
            if (Parameters.All(p => p.Name != clientId.Name))
            {
                fields.Add(new KeyValuePair<string, string>(clientId.Name, clientId.Value));
            }

            await HttpClient.PostAsync(url, new FormUrlEncodedContent(fields));
        }
    }
}
