/*
 * Contract for fetching, asynchronously, the existing documents for a given synchronization run.
 */
using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface IExistingDocumentsSource
    {
        Task<ExistingDocuments> GetDocuments(SynchronizationData synchronizationData);
    }
}
