/*
 * Stores theses that belong to a document in SQLite via Dapper. They are read per document with
 * the Document attached and saved through the base insert and update helpers. They are deleted
 * either for one document Id or for every document sharing a number.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class ThesisRepository : RepositoryBase<Thesis>, IThesisRepository
    {
        public ThesisRepository(ISqliteContext context) : base(context)
        {
        }

        /// <summary>
        /// Each returned thesis gets its own Document object built from its row, so theses of the
        /// same document do not share one instance.
        /// </summary>
        public IList<Thesis> GetAllByDocumentId(long documentId)
        {
            return Context.Connection
                .Query<Thesis, Document, Thesis>(
                    $@"
                    select 
                        t.[Id], t.[Nro], t.[Version], t.[Validity], t.[Content], {GetFormattedDocumentProperties()}
                    from Thesis t
                    join Document d on t.[DocumentId] = d.[Id]
                    where d.[Id] = @DocumentId",
                    (t, d) =>
                    {
                        t.Document = d;

                        return t;
                    },
                    new { DocumentId = documentId })
                .ToList();
        }

        /// <summary>
        /// DocumentId is written only on insert, so an update cannot move a thesis to another
        /// document. entity.Document must be set for inserts.
        /// </summary>
        public void Save(Thesis entity)
        {
            if (entity.IsNew)
                InsertEntity(
                    entity,
                    new
                    {
                        entity.Nro,
                        entity.Version,
                        entity.Validity,
                        entity.Content,
                        DocumentId = entity.Document.Id
                    });
            else
                UpdateEntity(
                    entity,
                    new
                    {
                        Id = entity.Id,
                        entity.Nro,
                        entity.Version,
                        entity.Validity,
                        entity.Content
                    });
        }

        public void DeleteAllByDocumentId(long documentId) =>
            Context.Connection.Execute(
                @"
                    delete
                    from [Thesis]
                    where [DocumentId] = @DocumentId",
                new { DocumentId = documentId });

        /// <summary>
        /// The subquery matches every Document row with that Nro, so the theses of all its versions
        /// are deleted together. If no row has that Nro, nothing is deleted.
        /// </summary>
        public void DeleteByDocumentNro(long nro)
        {
            Context.Connection.Execute(
                @"
                    delete
                    from [Thesis]
                    where
                        [DocumentId] in (
                            select d.[Id]
                            from [Document] d
                            where d.[Nro] = @Nro)",
                new { Nro = nro });
        }
    }
}
