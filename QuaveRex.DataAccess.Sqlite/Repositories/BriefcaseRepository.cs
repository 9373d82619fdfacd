/*
 * Reads and writes a user's briefcase rows with Dapper on the shared SQLite context connection.
 * Each read joins the Document table and uses Dapper multi-mapping to attach the joined document
 * to its briefcase. The reads differ in which document columns they load, in their order and in
 * their limit. Save inserts or updates depending on IsNew.
 */
namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    using QuaveRex.Infrastructure.DataAccess.Entities;
    using QuaveRex.Infrastructure.DataAccess.Repositories;
    using Dapper;
    using System.Collections.Generic;
    using System.Linq;

    public class BriefcaseRepository : RepositoryBase<Briefcase>, IBriefcaseRepository
    {
        public BriefcaseRepository(ISqliteContext context) : base(context)
        {
        }

        public IList<Briefcase> GetAll(long userId)
        {
            var connection = Context.Connection;

            // The inner join drops briefcases that have no document row. IsAvailable is 1 when the
            // joined document has content and 0 otherwise. Rows come newest first by Date.
            var sql = $@"
                    select 
                        b.*,
                        case when d.[Content] is null then 0 else 1 end as `{nameof(Briefcase.IsAvailable)}`,
                        {GetFormattedDocumentProperties()}
                    from [{nameof(Briefcase)}] b
                    join [{nameof(Document)}] d on b.[{nameof(Briefcase.DocumentId)}] = d.[{nameof(Document.Id)}]
                    where b.[{nameof(Briefcase.UserId)}] = @UserId
                    order by b.[{nameof(Briefcase.Date)}] desc";

            var result = connection.Query<Briefcase, Document, Briefcase>(
                sql,
                (b, d) =>
                {
                    // Dapper calls this once per row with that row's briefcase and document parts,
                    // so each briefcase gets its own document instance.
                    b.Document = d;
                    return b;
                },
                new { UserId = userId }).ToList();

            return result;
        }

        public IList<Briefcase> GetAllNroAndVersion(long userId)
        {
            var connection = Context.Connection;

            // Loads only the document Id, Nro and Version, in no set order. Under Dapper's default
            // split on the Id column, the Document part starts at d.Id. IsAvailable is listed
            // before it, so it lands on the Briefcase.
            var sql = $@"
                    select 
                        b.*, case when d.[Content] is null then 0 else 1 end as `{nameof(Briefcase.IsAvailable)}`, d.[{nameof(Document.Id)}], d.[{nameof(Document.Nro)}], d.[{nameof(Document.Version)}]
                    from [{nameof(Briefcase)}] b
                    join [{nameof(Document)}] d on b.[{nameof(Briefcase.DocumentId)}] = d.[{nameof(Document.Id)}]
                    where b.[{nameof(Briefcase.UserId)}] = @UserId";

            var result = connection.Query<Briefcase, Document, Briefcase>(
                sql,
                (b, d) =>
                {
                    b.Document = d;
                    return b;
                },
                new { UserId = userId }).ToList();

            return result;
        }

        public IList<Briefcase> GetAllBasicData(long userId)
        {
            var connection = Context.Connection;

            // Same join and filter as GetAll, but IsAvailable is not selected and rows come in no
            // set order.
            var sql = $@"
                    select 
                        b.*, {GetFormattedBasicDocumentDataProperties()}
                    from [{nameof(Briefcase)}] b
                    join [{nameof(Document)}] d on b.[{nameof(Briefcase.DocumentId)}] = d.[{nameof(Document.Id)}]
                    where b.[{nameof(Briefcase.UserId)}] = @UserId";

            var result = connection.Query<Briefcase, Document, Briefcase>(
                sql,
                (b, d) =>
                {
                    b.Document = d;
                    return b;
                },
                new { UserId = userId }).ToList();

            return result;
        }

        public IList<Briefcase> GetNewestByUser(long userId, int documentLimit)
        {
            var connection = Context.Connection;

            // Like GetAll, but cut to the first documentLimit rows after sorting newest first. A
            // limit of 0 gives an empty list, and in SQLite a negative limit means no bound.
            var sql = $@"
                    select 
                        b.*,case when d.[Content] is null then 0 else 1 end as `{nameof(Briefcase.IsAvailable)}`,
                        {GetFormattedDocumentProperties()}
                    from [{nameof(Briefcase)}] b
                    join [{nameof(Document)}] d on b.[{nameof(Briefcase.DocumentId)}] = d.[{nameof(Document.Id)}]
                    where b.[{nameof(Briefcase.UserId)}] = @UserId
                    order by b.[{nameof(Briefcase.Date)}] desc
                    limit @DocumentLimit";

            var result = connection.Query<Briefcase, Document, Briefcase>(
                sql,
                (b, d) =>
                {
                    b.Document = d;
                    return b;
                },
                new { UserId = userId, DocumentLimit = documentLimit }).ToList();

            return result;
        }

        public string GetSipUrlByUserAndDocument(long userId, long documentId)
        {
            var connection = Context.Connection;

            // Only the SIP url column is read, so the mapped briefcase has just that property
            // filled.
            var sql = $@"
                        select b.[{nameof(Briefcase.DocumentSipUrl)}]
                        from [{nameof(Briefcase)}] b
                        where b.[{nameof(Briefcase.DocumentId)}] = @DocumentId
                            and b.{nameof(Briefcase.UserId)} = @UserId";

            var briefcase = connection.Query<Briefcase>(sql, new { UserId = userId, DocumentId = documentId }).FirstOrDefault();

            // Null when the user has no briefcase for that document or the stored url is null.
            // With several matches, the first returned row wins.
            return briefcase?.DocumentSipUrl;
        }

        public void Save(Briefcase entity)
        {
            // New entities carry the owner and document as objects, so User and Document must be
            // set; their Ids fill the foreign key columns.
            if (entity.IsNew)
            {
                InsertEntity(entity, new
                {
                    entity.Nro,
                    entity.Version,
                    entity.Date,
                    entity.Folders,
                    entity.DocumentSipUrl,
                    UserId = entity.User.Id,
                    DocumentId = entity.Document.Id
                });
                return;
            }

            // An update writes only Version, Date, Folders and the SIP url. Nro, user and document
            // stay as first inserted.
            UpdateEntity(entity, new
            {
                entity.Id,
                entity.Version,
                entity.Date,
                entity.Folders,
                entity.DocumentSipUrl
            });
        }

        public void DeleteAll(long userId)
        {
            // Removes every briefcase of the user in one statement; the linked Document rows are
            // not touched.
            Context.Connection.Execute($@"
                    delete
                    from {nameof(Briefcase)}
                    where {nameof(Briefcase.UserId)} = @UserId", new { UserId = userId });
        }
    }
}
