using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class ExistingDocuments
    {
        public IList<DocumentBasicData> History { get; set; }

        public IList<DocumentBasicData> Briefcase { get; set; }
    }
}
