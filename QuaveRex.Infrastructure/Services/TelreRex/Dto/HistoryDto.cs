using System;
using RestSharp.Deserializers;

namespace QuaveRex.Infrastructure.Services.TelreRex
{
    public class HistoryDto
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        [DeserializeAs(Name = "userHistory")]
        public DateTime Date { get; set; }

        public string ContentChangeDate { get; set; }

        public string MetadataChangeDate { get; set; }

        public string DocumentMainType { get; set; }

        public string DocumentType { get; set; }

        public bool HasContent { get; set; }
    }
}
