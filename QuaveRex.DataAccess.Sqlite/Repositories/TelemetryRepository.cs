/*
 * Keeps telemetry records in SQLite through Dapper. Records are read per user or with no user,
 * deleted one at a time by Id, and saved through the base insert and update helpers.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Collections.Generic;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class TelemetryRepository : RepositoryBase<Telemetry>, ITelemetryRepository
    {
        public TelemetryRepository(ISqliteContext context) : base(context)
        {
        }

        /// <summary>
        /// Deleting an Id that does not exist changes nothing.
        /// </summary>
        public void DeleteById(long id) =>
            Context.Connection.Execute(
                @"
                    delete
                    from [Telemetry]
                    where [Id] = @Id",
                new { Id = id });

        /// <summary>
        /// A null userId needs its own query because UserId = NULL is never true in SQL. The IS
        /// NULL branch returns the records stored with no user.
        /// </summary>
        public IList<Telemetry> GetByUserId(long? userId)
        {
            return userId == null
                ? Context.Connection.Query<Telemetry>(
                    @"
                    select *
                    from [Telemetry] t
                    where UserId IS NULL").AsList()
                : Context.Connection.Query<Telemetry>(
                        @"
                    select *
                    from [Telemetry] t
                    where UserId = @UserId",
                        new { UserId = userId })
                    .AsList();
        }

        /// <summary>
        /// Unlike the other repositories here, this one also rewrites UserId in the update branch.
        /// </summary>
        public void Save(Telemetry entity)
        {
            if (entity.IsNew)
                InsertEntity(
                    entity,
                    new
                    {
                        entity.Type,
                        entity.Data,
                        entity.UserId
                    });
            else
                UpdateEntity(
                    entity,
                    new
                    {
                        Id = entity.Id,
                        entity.Type,
                        entity.Data,
                        entity.UserId
                    });
        }
    }
}
