/*
 * Keeps one synchronization-progress row in SQLite. Get reads that row together with its user,
 * Save writes over whatever row exists, and Delete clears the table.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class SynchronizationStateRepository : RepositoryBase<SynchronizationState>, ISynchronizationStateRepository
    {
        public SynchronizationStateRepository(ISqliteContext context) : base(context)
        {
        }

        /// <summary>
        /// SingleOrDefault throws if the table holds more than one row. It returns null when the
        /// table is empty or when the row's user no longer exists.
        /// </summary>
        public SynchronizationState Get()
        {
            return Context.Connection
                .Query<SynchronizationState, User, SynchronizationState>(
                    @"
                    select s.*, u.Id, u.Login, u.Name
                    from [SynchronizationState] s
                    join [User] u on u.Id = s.UserId",
                    (s, u) =>
                    {
                        s.User = u;

                        return s;
                    })
                .SingleOrDefault();
        }

        public void Save(SynchronizationState entity)
        {
            // Before IsNew is checked, the caller's Id is replaced by the stored row's Id, or by 0
            // when the table is empty. Save therefore aims at the stored row, whatever Id the
            // caller set. More than one stored row makes this query throw.
            entity.Id = Context.Connection
                .Query<long>(
                    @"
                    select [Id] from [SynchronizationState]")
                .SingleOrDefault();

            // Updates leave StartDate and UserId as first inserted; only the stage fields change.
            if (entity.IsNew)
                InsertEntity(
                    entity,
                    new
                    {
                        entity.StartDate,
                        entity.Stage,
                        entity.StageProgress,
                        entity.StageMaxProgress,
                        UserId = entity.User.Id
                    });
            else
                UpdateEntity(
                    entity,
                    new
                    {
                        Id = entity.Id,
                        entity.Stage,
                        entity.StageProgress,
                        entity.StageMaxProgress
                    });
        }

        public void Delete() =>
            Context.Connection.Execute(
                    @"
                    delete
                    from [SynchronizationState]");
    }
}
