/*
 * Reads and writes global settings through the context's SQLite connection. A setting is looked up
 * by its key with a Dapper query, and Save hands the entity to the base class insert or update
 * helper depending on whether it is new.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    /// <summary>
    /// Репозиторий глобальных настроек.
    /// </summary>
    public class GlobalSettingRepository : RepositoryBase<GlobalSetting>, IGlobalSettingRepository
    {
        /// <inheritdoc />
        public GlobalSettingRepository(ISqliteContext context)
            : base(context)
        {
        }

        /// <inheritdoc />
        public GlobalSetting GetByKey(string key)
        {
            var entities = Context.Connection
                .Query<GlobalSetting>(@"
                    select *
                    from GlobalSetting
                    where Key = @Key", new { Key = key });
            // SingleOrDefault returns null when no row has this key and throws if more than one
            // row shares it.
            return entities.SingleOrDefault();
        }

        /// <inheritdoc />
        public void Save(GlobalSetting entity)
        {
            if (entity.IsNew)
            {
                this.InsertEntity(entity, new
                {
                    entity.Key,
                    entity.Value
                });

                return;
            }

            this.UpdateEntity(entity, new
            {
                entity.Id,
                entity.Key,
                entity.Value,
            });
        }
    }
}
