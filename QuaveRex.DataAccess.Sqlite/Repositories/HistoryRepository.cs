/*
 * Reads and writes a user's viewing-history rows in SQLite through Dapper. Each joined row is
 * multi-mapped into a History and a Document, and the lambda attaches the Document to its History.
 * The read methods differ in which document columns they load, whether they compute an IsAvailable
 * flag (1 when the document's Content is not null, else 0), and whether they order rows newest
 * first or cap their number. Writes go through the base InsertEntity and UpdateEntity helpers.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class HistoryRepository : RepositoryBase<History>, IHistoryRepository
    {
        public HistoryRepository(ISqliteContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns every history row of the user, newest Date first. The inner joins drop any
        /// history row whose User or Document row is missing. Dapper splits each row at the Id
        /// column, so the document columns fill the Document that the lambda attaches.
        /// </summary>
        public IList<History> GetAll(long userId)
        {
            return Context.Connection
                .Query<History, Document, History>(
                    $@"
                    select 
                        h.*, case when d.[Content] is null then 0 else 1 end as `IsAvailable`,{GetFormattedDocumentProperties()}
                    from [History] h
                    join [User] u on h.[UserId] = u.[Id]
                    join [Document] d on h.[DocumentId] = d.[Id]
                    where u.Id = @UserId
                    order by h.[Date] desc",
                    (h, d) =>
                    {
                        h.Document = d;

                        return h;
                    },
                    new { UserId = userId })
                .ToList();
        }

        /// <summary>
        /// Uses the same user filter as GetAll but loads only the document's Id, Nro and Version,
        /// with no ordering. IsAvailable is listed before d.[Id], so Dapper's split on Id puts it
        /// on the History side.
        /// </summary>
        public IList<History> GetAllNroAndVersion(long userId)
        {
            return Context.Connection
                .Query<History, Document, History>(
                    $@"
                    select 
                        h.*, case when d.[Content] is null then 0 else 1 end as `IsAvailable`, d.[Id], d.[Nro], d.[Version]
                    from [History] h
                    join [Document] d on h.[DocumentId] = d.[Id]
                    where h.[UserId] = @UserId",
                    (h, d) =>
                    {
                        h.Document = d;

                        return h;
                    },
                    new { UserId = userId })
                .ToList();
        }

        /// <summary>
        /// Filters on h.[UserId] directly, with no User join, no IsAvailable flag and no ordering.
        /// The document columns come from GetFormattedBasicDocumentDataProperties.
        /// </summary>
        public IList<History> GetAllBasicData(long userId) =>
            Context.Connection.Query<History, Document, History>(
                $@"
                    select 
                        h.*, {GetFormattedBasicDocumentDataProperties()}
                    from [History] h
                    join [Document] d on h.[DocumentId] = d.[Id]
                    where h.[UserId] = @UserId",
                (h, d) =>
                {
                    h.Document = d;

                    return h;
                },
                new { UserId = userId })
            .ToList();

        /// <summary>
        /// Returns at most documentLimit of the user's newest history rows. SQLite returns no rows
        /// for a limit of 0 and treats a negative limit as no limit, so -1 returns the whole
        /// history.
        /// </summary>
        public IList<History> GetNewestByUser(long userId, int documentLimit)
        {
            return Context.Connection
                .Query<History, Document, History>(
                    $@"
                        select 
                            h.*, case when d.[Content] is null then 0 else 1 end as `IsAvailable`,{GetFormattedDocumentProperties()}
                        from [History] h
                        join [Document] d on h.[DocumentId] = d.[Id]
                        where h.UserId = @UserId
                        order by h.[Date] desc
                        limit @DocumentLimit",
                    (h, d) =>
                    {
                        h.Document = d;

                        return h;
                    },
                    new { UserId = userId, DocumentLimit = documentLimit })
                .ToList();
        }

        /// <summary>
        /// Reads only DocumentSipUrl into a History and returns it from the first matching row. It
        /// returns null when the user has no history for that document. With several matches, which
        /// row is picked is not defined, because no order is given.
        /// </summary>
        public string GetSipUrlByUserAndDocument(long userId, long documentId) =>
            Context.Connection.Query<History>(
                    @"
                        select h.[DocumentSipUrl]
                        from [History] h
                        where h.[DocumentId] = @DocumentId
                            and h.UserId = @UserId",
                    new { UserId = userId, DocumentId = documentId })
                .FirstOrDefault()
                ?.DocumentSipUrl;

        /// <summary>
        /// An insert writes Date, DocumentSipUrl and both foreign keys, while an update leaves
        /// UserId as stored. Both branches dereference entity.Document, and the insert branch also
        /// dereferences entity.User, so these must be set.
        /// </summary>
        public void Save(History entity)
        {
            if (entity.IsNew)
                InsertEntity(
                    entity,
                    new
                    {
                        entity.Date,
                        entity.DocumentSipUrl,
                        UserId = entity.User.Id,
                        DocumentId = entity.Document.Id
                    });
            else
                UpdateEntity(
                    entity,
                    new
                    {
                        Id = entity.Id,
                        entity.Date,
                        entity.DocumentSipUrl,
                        DocumentId = entity.Document.Id
                    });
        }

        public void DeleteAll(long userId) =>
            Context.Connection.Execute(
                @"
                    delete
                    from History
                    where UserId = @UserId",
                new { UserId = userId });
    }
}
