/*
 * Contract that takes synchronization data and the existing documents and synchronously returns a
 * list of outdated document data.
 */
using System.Collections.Generic;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface IOutdatedDocumentsSource
    {
        IList<DocumentBasicData> GetDocuments(SynchronizationData synchronizationData, IList<DocumentBasicData> existingDocuments);
    }
}
