using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IRepository<T> where T : Entity
    {
        T GetById(long id);
        IList<T> GetAll();
        void Save(T entity);
    }
}
