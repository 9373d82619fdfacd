using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface ISynchronizationStateRepository : IRepository<SynchronizationState>
    {
        SynchronizationState Get();
        void Delete();
    }
}
