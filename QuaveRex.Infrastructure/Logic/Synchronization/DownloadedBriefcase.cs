using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class DownloadedBriefcase
    {
        public string ActualizationId { get; set; }

        public List<DocumentBasicData> Documents { get; set; }
    }
}
