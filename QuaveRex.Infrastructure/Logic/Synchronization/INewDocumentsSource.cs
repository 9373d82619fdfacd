/*
 * Contract for fetching, asynchronously, the new documents for a given synchronization run.
 */
using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface INewDocumentsSource
    {
        Task<NewDocuments> GetDocuments(SynchronizationData synchronizationData);
    }
}
