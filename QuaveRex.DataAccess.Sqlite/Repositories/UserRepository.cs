/*
 * Loads and stores users over the context's SQLite connection. GetByLogin finds a user by login
 * with a Dapper query. Save passes new users to the base insert helper and existing ones to the
 * update helper, each with the column values to write.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    /// <summary>
    /// Репозиторий пользователей.
    /// </summary>
    public class UserRepository : RepositoryBase<User>, IUserRepository
    {
        /// <inheritdoc />
        public UserRepository(ISqliteContext context)
            : base(context)
        {
        }

        /// <inheritdoc />
        public User GetByLogin(string login)
        {
            var entities = Context.Connection.Query<User>(@"
                    select *
                    from User
                    where Login = @Login", new {Login = login});

            // FirstOrDefault does not throw when logins are duplicated, unlike the settings
            // lookups. It returns the first row the database yields, or null when no row matches.
            return entities.FirstOrDefault();
        }

        /// <inheritdoc />
        public void Save(User entity)
        {
            if (entity.IsNew)
            {
                this.InsertEntity(entity, new
                {
                    entity.Name,
                    entity.Login,
                    entity.Password,
                    entity.LastLoginDate,
                    entity.LicenceExpirationDate
                });

                return;
            }

            this.UpdateEntity(entity, new
            {
                entity.Id,
                entity.Name,
                entity.Login,
                entity.Password,
                entity.LastLoginDate,
                entity.LicenceExpirationDate
            });
        }
    }
}
