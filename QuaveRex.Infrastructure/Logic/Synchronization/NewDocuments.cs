using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class NewDocuments
    {
        public IList<DocumentBasicData> History { get; set; }

        public IList<DocumentBasicData> Briefcase { get; set; }

        public IList<DocumentBasicData> Documents { get; set; }

        public IList<DocumentBasicData> DocumentsWithoutContent { get; set; }

        public string BriefcaseSyncActualizationId { get; set; }

        public bool HasAnyDocuments => History.Any() || Briefcase.Any() || Documents.Any() || DocumentsWithoutContent.Any();
    }
}
