/*
 * Save keeps one history row per document number by looking the row up by number and reusing its
 * Id. Deletion unlinks documents before removing the row.
 */
namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    using QuaveRex.Infrastructure.DataAccess.Entities;
    using QuaveRex.Infrastructure.DataAccess.Repositories;
    using Dapper;
    using System.Linq;

    public class DocumentHistoryRepository : RepositoryBase<DocumentHistory>, IDocumentHistoryRepository
    {
        public DocumentHistoryRepository(ISqliteContext context) : base(context)
        {
        }

        public DocumentHistory GetByDocumentNro(long documentNro)
        {
            return Context.Connection.Query<DocumentHistory>(
                $@"
                    select *
                    from {nameof(DocumentHistory)}
                    where {nameof(DocumentHistory.DocumentNro)} = @DocumentNro",
                new { DocumentNro = documentNro })
                .FirstOrDefault();
        }

        public void Save(DocumentHistory entity)
        {
            var existing = GetByDocumentNro(entity.DocumentNro);
            // A row is inserted only for a new entity whose number has no row yet. A new entity
            // with a taken number takes that row's Id and overwrites its content.
            if (entity.IsNew && existing == null)
            {
                InsertEntity(entity, new { entity.DocumentNro, entity.Content });
                return;
            }

            entity.Id = existing.Id;
            UpdateEntity(entity, new { entity.Id, entity.DocumentNro, entity.Content });
        }

        public void DeleteByDocumentNro(long nro)
        {
            // Documents with this number are unlinked first so that, with foreign keys enforced on
            // the connection, no document is left pointing at the deleted history row.
            Context.Connection.Execute(
                $@"
                    update [{nameof(Document)}]
                    set [{nameof(Document.DocumentHistoryId)}] = null
                    where [{nameof(Document.Nro)}] = @Nro;        

                    delete 
                    from [{nameof(DocumentHistory)}]
                    where [{nameof(DocumentHistory.DocumentNro)}] = @Nro",
                new { Nro = nro });
        }
    }
}
