/*
 * Defines two synchronizer contracts. The non-generic one synchronizes either a single document or
 * a list of documents asynchronously. The generic one adds an asynchronous Download step that
 * produces a payload of type T and a Save step that persists that payload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface ISynchronizer<T> : ISynchronizer
    {
        Task<T> Download(DocumentBasicData document, SynchronizationData synchronizationData);

        void Save(T data, SynchronizationData synchronizationData);
    }
    
    public interface ISynchronizer
    {
        Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData);
        
        Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData);
    }

}
