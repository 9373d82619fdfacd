/*
 * Stores per-user settings over the context's SQLite connection. GetByKeyAndUser joins each
 * setting row with its owning user and returns the setting with its User filled in. Save inserts
 * new settings, taking the owner's id from entity.User, and updates existing ones.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    /// <summary>
    /// Репозиторий пользовательских настроек.
    /// </summary>
    public class UserSettingRepository : RepositoryBase<UserSetting>, IUserSettingRepository
    {
        /// <inheritdoc />
        public UserSettingRepository(ISqliteContext context)
            : base(context)
        {
        }

        /// <inheritdoc />
        public UserSetting GetByKeyAndUser(string key, long userId)
        {
            var entities = Context.Connection
                .Query<UserSetting, User, UserSetting>(@"
                    select *
                    from UserSetting s
                    join User u on s.UserId = u.Id
                    where Key = @Key and UserId = @UserId"
                    , (s, u) =>
                    {
                        // Dapper splits each joined row into a UserSetting and a User, and this
                        // attaches the user so callers get the owner without a second query.
                        s.User = u;
                        return s;
                    }
                    , new { Key = key, UserId = userId });

            return entities.SingleOrDefault();
        }

        /// <inheritdoc />
        public void Save(UserSetting entity)
        {
            if (entity.IsNew)
            {
                // entity.User must be set for a new setting, because its Id supplies UserId. The
                // update below passes no UserId.
                this.InsertEntity(entity, new
                {
                    entity.Key,
                    entity.Value,
                    UserId = entity.User.Id
                });

                return;
            }

            this.UpdateEntity(entity, new
            {
                entity.Id,
                entity.Key,
                entity.Value
            });
        }
    }
}
