/*
 * Base for Dapper repositories whose table is named after the entity type. It loads rows by Id or
 * all at once, and builds insert and update statements from a parameter object's public
 * properties. It also formats Document column lists aliased as d.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QuaveRex.DataAccess.Sqlite.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using Dapper;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public abstract class RepositoryBase<T> where T : Entity
    {
        protected ISqliteContext Context;

        protected RepositoryBase(ISqliteContext context)
        {
            Context = context;
        }

        public virtual T GetById(long id)
        {
            var query = @"
                    select * 
                    from " + typeof(T).Name + @" 
                    where Id = @Id";

            // SingleOrDefault yields null when no row has the Id and throws if several do.
            return Context.Connection.Query<T>(query, new { Id = id }).SingleOrDefault();
        }

        public virtual IList<T> GetAll()
        {
            var query = @"
                    select *
                    from " + typeof(T).Name;

            return Context.Connection.Query<T>(query).ToList();
        }

        protected void InsertEntity(T entity, object param)
        {
            var table = typeof(T).Name;
            // Columns and @parameters both come from param's properties, e.g. for T Document, new
            // { Nro = 5 } gives insert into Document (Nro) values (@Nro).
            var columns = param.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => p.Name).ToList();

            var query = @"
                    insert into " + table + @" (" + string.Join(", ", columns) + @") 
                    values (" + string.Join(", ", columns.Select(p => "@" + p)) + ")";

            Context.Connection.Execute(query, param);

            // The Id read from the context after the insert is written back onto the entity.
            entity.Id = Context.GetLastInsertedId();
        }

        protected void UpdateEntity(T entity, object param)
        {
            var table = typeof(T).Name;
            // Id is kept out of the set list but still bound in the where clause, so param must
            // carry an Id property.
            var properties = param.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => p.Name).Where(p => p != nameof(Entity.Id)).ToList();

            var query = @"
                    update " + table + @" 
                    set " + string.Join(", ", properties.Select(p => p + " = @" + p)) + @" 
                    where Id = @Id";

            Context.Connection.Execute(query, param);
        }

        protected string GetFormattedDocumentProperties()
        {
            // Leaves out the four named Document properties.
            var properties = typeof(Document).GetPublicProperties(new[]
            {
                nameof(Document.Content),
                nameof(Document.AbstractText),
                nameof(Document.TableOfContents),
                nameof(Document.DocumentHistory)
            });

            // Each name is bracketed and prefixed, e.g. Nro becomes d.[Nro], so the calling query
            // must alias Document as d.
            return string.Join(", ", properties.Select(x => "d.[" + x + "]"));
        }

        protected string GetFormattedBasicDocumentDataProperties()
        {
            // A fixed column list, formatted the same way as the reflected one above.
            var properties = new[]
            {
                nameof(Document.Id),
                nameof(Document.Nro),
                nameof(Document.Version),
                nameof(Document.MetadataChangeDate),
                nameof(Document.ContentChangeDate),
                nameof(Document.DocumentMainType),
                nameof(Document.DocumentType),
                nameof(Document.IsSynchronized),
                nameof(Document.TableOfContentsId)
            };

            return string.Join(", ", properties.Select(x => "d.[" + x + "]"));
        }
    }
}
