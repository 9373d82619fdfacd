using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public class OutdatedCommentaries
    {
        public List<DocumentBasicData> ToPartialSynchronization { get; set; }

        public List<DocumentBasicData> ToFullSynchronization { get; set; }

        public OutdatedCommentaries()
        {
            ToPartialSynchronization = new List<DocumentBasicData>();
            ToFullSynchronization = new List<DocumentBasicData>();
        }
    }
}
