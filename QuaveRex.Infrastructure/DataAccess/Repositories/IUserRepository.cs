/*
 * Repository contract for User entities that adds a lookup of a single user by login.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.DataAccess.Repositories
{
    public interface IUserRepository: IRepository<User>
    {
        User GetByLogin(string login);
    }
}
