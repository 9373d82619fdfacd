/*
 * Contract that returns, synchronously, the basic data of a user's documents that are not yet
 * synchronized.
 */
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface INotSynchronizedDocumentsSource
    {
        List<DocumentBasicData> GetNotSynchronizedDocuments(User user);
    }
}
