using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IBriefcaseRepository : IRepository<Briefcase>
    {
        IList<Briefcase> GetAll(long userId);
        IList<Briefcase> GetAllNroAndVersion(long userId);
        IList<Briefcase> GetAllBasicData(long userId);
        IList<Briefcase> GetNewestByUser(long userId, int documentLimit);
        string GetSipUrlByUserAndDocument(long userId, long documentId);
        void DeleteAll(long userId);
    }
}
