/*
 * Stores tables of contents that documents share, deduplicated by Checksum. Lookups go either by
 * checksum or through the Document row's TableOfContentsId. Save upserts by checksum and copies
 * the stored Id back onto the entity. DeleteByDocumentNro detaches the tables of a document number
 * and removes only those that no document still references.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using Dapper;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class TableOfContentsRepository : RepositoryBase<TableOfContents>, ITableOfContentsRepository
    {
        public TableOfContentsRepository(ISqliteContext context) : base(context)
        {
        }

        public TableOfContents GetByChecksum(string checksum)
        {
            // The table name is taken from the class name. SingleOrDefault throws if two rows
            // share a checksum.
            return Context.Connection
                .Query<TableOfContents>(
                    $@"
                    select * 
                    from {typeof(TableOfContents).Name} 
                    where Checksum = @Checksum",
                    new { Checksum = checksum })
                .SingleOrDefault();
        }

        /// <summary>
        /// Several Document rows can share a Nro, for example one per version. Since no ordering is
        /// given, the table returned is that of whichever matching row comes first.
        /// </summary>
        public TableOfContents GetByDocumentNro(long nro)
        {
            return Context.Connection.QueryFirstOrDefault<TableOfContents>(
                $@"
                    select t.*
                    from [Document] d
                    join [TableOfContents] t on t.[Id] = d.[TableOfContentsId]
                    where
                        d.Nro = @Nro",
                new { Nro = nro });
        }

        public TableOfContents GetByDocumentNroAndVersion(long nro, long version)
        {
            return Context.Connection.QueryFirstOrDefault<TableOfContents>(
                @"
                    select t.*
                    from [Document] d
                    join [TableOfContents] t on t.[Id] = d.[TableOfContentsId]
                    where
                        d.Nro = @Nro AND d.Version = @Version",
                new { Nro = nro, Version = version });
        }

        /// <summary>
        /// When a row with the same checksum already exists, it is kept and only its
        /// DefaultFragmentId is updated; its Contents stay as stored. entity.Id is then set to that
        /// row's Id, so the caller sees the stored Id.
        /// </summary>
        public void Save(TableOfContents entity)
        {
            var existingEntity = GetByChecksum(entity.Checksum);
            if (existingEntity == null)
                InsertEntity(entity, new
                {
                    entity.Checksum,
                    entity.Contents,
                    entity.DefaultFragmentId
                });
            else
            {
                UpdateEntity(entity, new
                {
                    Id = existingEntity.Id,
                    entity.DefaultFragmentId
                });

                entity.Id = existingEntity.Id;
            }
        }

        public void DeleteByDocumentNro(long nro)
        {
            // Loads each document's Id together with its table's Id. Dapper splits the two columns
            // at t.[Id].
            var entitiesToDelete = Context.Connection.Query<Document, TableOfContents, Document>(
                    $@"
                    select d.[Id], t.[Id]
                    from [Document] d
                    join [TableOfContents] t on t.[Id] = d.[TableOfContentsId]
                    where
                        d.Nro = @Nro",
                    (d, t) =>
                    {
                        d.TableOfContents = t;

                        return d;
                    },
                    new { Nro = nro })
                .ToList();

            // Clearing these links first is what lets the delete below see the tables as
            // unreferenced. An empty Ids list matches no rows.
            Context.Connection.Execute(
                @"
                    update [Document]
                    set [TableOfContentsId] = null
                    where [Id] in @Ids",
                new { Ids = entitiesToDelete.Select(d => d.Id) });

            // Only tables in this number's list that no Document row references anymore are
            // deleted. A table shared with documents of another Nro therefore survives.
            Context.Connection.Execute(
                @"
                    delete from [TableOfContents]
                    where
                        [Id] in @Ids
                        and 
                        [Id] in (
                            select t.[Id] from [TableOfContents] t
                            where not exists (
                                select 1
                                from [Document]
                                where [TableOfContentsId] = t.Id))",
                new { Ids = entitiesToDelete.Select(d => d.TableOfContents.Id) });
        }
    }
}
