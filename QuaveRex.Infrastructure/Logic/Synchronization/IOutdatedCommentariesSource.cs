/*
 * Contract that takes synchronization data and the existing documents' basic data and returns an
 * OutdatedCommentaries result synchronously.
 */
using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface IOutdatedCommentariesSource
    {
        OutdatedCommentaries GetDocuments(SynchronizationData synchronizationData, IList<DocumentBasicData> existingDocuments);
    }
}
