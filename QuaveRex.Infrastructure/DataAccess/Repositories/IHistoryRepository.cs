using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IHistoryRepository : IRepository<History>
    {
        IList<History> GetAll(long userId);
        IList<History> GetAllNroAndVersion(long userId);
        IList<History> GetAllBasicData(long userId);
        IList<History> GetNewestByUser(long userId, int documentLimit);
        string GetSipUrlByUserAndDocument(long userId, long documentId);
        void DeleteAll(long userId);
    }
}
