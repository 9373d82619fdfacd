using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface ISessionRepository : IRepository<Session>
    {
        Session GetBySystemUserId(string systemUserId);
        void DeleteBySystemUserId(string systemUserId);
    }
}
