/*
 * Adapts Newtonsoft.Json to RestSharp's ISerializer, writing objects as indented JSON with the
 * "application/json" content type. A JsonSerializer passed to the second constructor replaces the
 * default settings entirely.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using RestSharp.Serializers;

namespace QuaveRex.Services.TelreRex
{
    internal class RestSharpJsonSerializer : ISerializer       
    {
        private readonly JsonSerializer _serializer;

        public string DateFormat { get; set; }
        public string RootElement { get; set; }
        public string Namespace { get; set; }
        public string ContentType { get; set; }

        public RestSharpJsonSerializer()
        {
            ContentType = "application/json";
            // Names become camelCase, so Query.Filters is written "filters" and VersionBasedOnPit
            // is written "versionBasedOnPit". Null properties are omitted, while defaults such as
            // From = 0 are still written. Dates carry no fractional seconds or offset.
            // MissingMemberHandling affects only reading.
            _serializer = new JsonSerializer
            {
                MissingMemberHandling = MissingMemberHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Include,
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateFormatString = "yyyy-MM-ddTHH:mm:ss"
            };
        }

        public RestSharpJsonSerializer(JsonSerializer serializer)
        {
            ContentType = "application/json";
            _serializer = serializer;
        }

        public string Serialize(object obj)
        {
            using (var stringWriter = new StringWriter())
            {
                using (var jsonTextWriter = new JsonTextWriter(stringWriter))
                {
                    jsonTextWriter.Formatting = Formatting.Indented;
                    jsonTextWriter.QuoteChar = '"';
                    _serializer.Serialize(jsonTextWriter, obj);

                    return stringWriter.ToString();
                }
            }
        }
    }
}
