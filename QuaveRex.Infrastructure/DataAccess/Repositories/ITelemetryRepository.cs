using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface ITelemetryRepository : IRepository<Telemetry>
    {
        void DeleteById(long id);
        IList<Telemetry> GetByUserId(long? userId);
    }
}
