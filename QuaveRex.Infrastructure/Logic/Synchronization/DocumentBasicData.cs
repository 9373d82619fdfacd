using System;
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class DocumentBasicData
    {
        public long Nro { get; set; }

        public long Version { get; set; }

        public DateTime Date { get; set; }

        public DateTime? VersionDate { get; set; }

        public DateTime? ContentChangeDate { get; set; }

        public DateTime? MetadataChangeDate { get; set; }

        public DocumentType DocumentType { get; set; }

        public DocumentMainType DocumentMainType { get; set; }

        public bool HasContent { get; set; }

        public string SipUrl { get; set; }

        public List<string> Folders { get; set; }

        public long TableOfContentsId { get; set; }

        public DocumentBasicData Copy()
        {
            return (DocumentBasicData)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            return obj is DocumentBasicData other && other.Nro == Nro && other.Version == Version;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Nro, Version);
        }
    }
}
