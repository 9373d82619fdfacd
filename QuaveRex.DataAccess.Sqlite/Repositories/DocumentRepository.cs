/*
 * Reads and writes rows of the SQLite Document table through Dapper, mostly as narrow projections
 * that fill only the columns a caller needs, so the other properties of the returned Document
 * objects stay at their defaults. Lookups key either on the row Id or on the pair of Nro and
 * Version, and several methods take a list of Nros and run one query per group of at most
 * SplitGroupLength values. Save inserts or updates the main metadata columns in one statement.
 * Content, abstract text, table of contents, history link, view date and synchronization flag are
 * each written separately by their own update methods.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.DataAccess.Repositories;
using QuaveRex.Infrastructure.Extensions;
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.DataAccess.Sqlite.Repositories
{
    public class DocumentRepository : RepositoryBase<Document>, IDocumentRepository
    {
        private const int SplitGroupLength = 1000;

        public DocumentRepository(ISqliteContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The document columns come from GetFormattedDocumentProperties and the table of contents
        /// is multi-mapped from the columns starting at t's Id; a document without a table of
        /// contents gets null there. SingleOrDefault returns null when no row matches and throws if
        /// two rows share the Nro and Version.
        /// </summary>
        public Document GetByNroAndVersion(long nro, long version)
        {
            return Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select " + GetFormattedDocumentProperties() + @", t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]
                    where Nro = @Nro and Version = @Version",
                    (d, t) => { d.TableOfContents = t; return d; },
                    new { Nro = nro, Version = version }).SingleOrDefault();
        }

        /// <summary>
        /// Single throws when no row matches, so call DoesDocumentExist first if absence is
        /// possible; it also throws if the pair is not unique.
        /// </summary>
        public long GetIdByNroAndVersion(long nro, long version)
        {
            return Context.Connection.Query<long>(@"
                    select Id
                    from [Document] d
                    where Nro = @Nro and Version = @Version",
                    new { Nro = nro, Version = version }).Single();
        }

        /// <summary>
        /// Results of every group are concatenated in group order, so an empty input list runs no
        /// query and returns an empty list. Only Id, Nro, Version and IsSynchronized are filled.
        /// </summary>
        public IList<Document> GetNroAndVersionsByNro(IList<long> nros)
        {
            var documents = new List<Document>();

            foreach (var nroGroup in nros.Split(SplitGroupLength))
            {
                documents.AddRange(Context.Connection.Query<Document>(@"
                        select [Id], [Nro], [Version], [IsSynchronized]
                        from [Document]
                        where [Nro] in @Nros",
                        new { Nros = nroGroup }).ToList());
            }

            return documents;
        }
        
        /// <summary>
        /// Same grouping as GetNroAndVersionsByNro, but the projection carries Signature instead of
        /// IsSynchronized.
        /// </summary>
        public IList<Document> GetNroVersionsAndSignaturesByNro(IList<long> nros)
        {
            var documents = new List<Document>();

            foreach (var nroGroup in nros.Split(SplitGroupLength))
            {
                documents.AddRange(Context.Connection.Query<Document>(@"
                        select [Id], [Nro], [Version], [Signature]
                        from [Document]
                        where [Nro] in @Nros",
                    new { Nros = nroGroup }));
            }

            return documents;
        }

        /// <summary>
        /// Yields at most one row per Nro: the correlated subquery orders that Nro's versions by
        /// EffectiveDate descending, then Version descending, and the outer row is kept only if its
        /// Id is the first. For example, if versions 1 and 2 share the latest EffectiveDate and
        /// version 3 is older, version 2 is returned. SQLite sorts NULL below all values, so a null
        /// EffectiveDate only wins when every version of that Nro has one.
        /// </summary>
        public IList<Document> GetNewestByNro(IList<long> nros)
        {
            var documents = new List<Document>();

            foreach (var nroGroup in nros.Split(SplitGroupLength))
            {
                documents.AddRange(Context.Connection.Query<Document>(@"
                        select d.[Id], d.[Nro], d.[Version], d.[EffectiveDate]
                        from [Document] d
                        where d.[Nro] in @Nros
                            and d.[Id] = (select [Id] from [Document]
                                          where [Nro] = d.Nro
                                          order by [EffectiveDate] desc, [Version] desc
                                          limit 1);",
                    new { Nros = nroGroup }).ToList());
            }

            return documents;
        }

        /// <summary>
        /// Returns the versions of one Nro that are not yet linked to a DocumentHistory row, with
        /// only Id and the null DocumentHistoryId filled.
        /// </summary>
        public IList<Document> GetWithoutHistoryByNro(long nro)
        {
            return Context.Connection.Query<Document>(@"
                    select d.[Id], d.[DocumentHistoryId]
                    from [Document] d
                    where d.[Nro] = @Nro AND d.[DocumentHistoryId] IS NULL",
                    new { Nro = nro }).ToList();
        }

        public IList<Document> GetNroVersionAndEffectiveDateByNro(long nro)
        {
            return Context.Connection.Query<Document>(@"
                    select [Id], [Nro], [Version], [EffectiveDate]
                    from [Document]
                    where [Nro] = @Nro",
                    new { Nro = nro }).ToList();
        }

        /// <summary>
        /// Full document projection with its table of contents for every row of one DocumentType;
        /// the result can be large because nothing limits it.
        /// </summary>
        public IList<Document> GetAllByDocumentType(DocumentType documentType)
        {
            return Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select " + GetFormattedDocumentProperties() + @", t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]
                    where d.DocumentType = @DocumentType",
                    (d, t) => { d.TableOfContents = t; return d; },
                    new { DocumentType = documentType }).ToList();
        }

        /// <summary>
        /// Only Id and Nro are read from the document, plus all table of contents columns; the
        /// mapping relies on t's first column being the split column Id.
        /// </summary>
        public IList<Document> GetNroAndTableOfContentsByDocumentType(DocumentType documentType)
        {
            return Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select d.[Id], d.[Nro], t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]
                    where d.DocumentType = @DocumentType",
                    (d, t) => { d.TableOfContents = t; return d; },
                    new { DocumentType = documentType }).ToList();
        }

        /// <summary>
        /// Grouped like the other list lookups; documents without a table of contents come back
        /// with TableOfContents null.
        /// </summary>
        public IList<Document> GetNroAndTableOfContentsByNros(IList<long> nros)
        {
            var documents = new List<Document>();

            foreach (var nroGroup in nros.Split(SplitGroupLength))
            {
                documents.AddRange(Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select d.[Id], d.[Nro], t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]
                    where d.[Nro] in @Nros",
                    (d, t) => { d.TableOfContents = t; return d; },
                    new { Nros = nroGroup }).ToList());
            }

            return documents;
        }
        
        /// <summary>
        /// Multi-mapped like the table of contents queries, attaching the joined DocumentHistory
        /// row, or null when the document has none.
        /// </summary>
        public IList<Document> GetNroAndDocumentHistoryByDocumentType(DocumentType documentType)
        {
            return Context.Connection.Query<Document, DocumentHistory, Document>(@"
                    select d.[Id], d.[Nro], h.*
                    from [Document] d
                    left join [DocumentHistory] h on d.[DocumentHistoryId] = h.[Id]
                    where d.DocumentType = @DocumentType",
                    (d, h ) => { d.DocumentHistory = h; return d; },
                    new { DocumentType = documentType }).ToList();
        }

        /// <summary>
        /// Lists every document that points at the given table of contents, filling only Id and
        /// Nro.
        /// </summary>
        public IList<Document> GetNrosByTableOfContentsId(long tableOfContentsId)
        {
            return Context.Connection.Query<Document>(@"
                    select d.[Id], d.[Nro]
                    from [Document] d
                    where d.TableOfContentsId = @TableOfContentsId",
                    new { TableOfContentsId = tableOfContentsId }).ToList();
        }

        /// <summary>
        /// Content is read on its own; GetById returns it through d.*, while the narrower
        /// projections here skip it. Dapper returns null when no row has this Id, the same as a
        /// null Content.
        /// </summary>
        public string GetContentById(long id)
        {
            return Context.Connection.ExecuteScalar<string>(@"
                    select [Content]
                    from [Document]
                    where [Id] = @Id",
                    new { Id = id });
        }

        /// <summary>
        /// Read the same way as GetContentById, so a missing row and a null AbstractText both give
        /// null.
        /// </summary>
        public string GetAbstractTextById(long id)
        {
            return Context.Connection.ExecuteScalar<string>(@"
                    select [AbstractText]
                    from [Document]
                    where [Id] = @Id",
                    new { Id = id });
        }

        /// <summary>
        /// Returns false both when the row exists with null Content and when no row matches,
        /// because Dapper gives default(bool) for an empty result.
        /// </summary>
        public bool HasContent(long nro, long version)
        {
            return Context.Connection.ExecuteScalar<bool>(@"
                    select case when [Content] is null then 0 else 1 end
                    from [Document]
                    where [Nro] = @Nro AND [Version] = @Version",
                    new { Nro = nro, Version = version });
        }

        /// <summary>
        /// The query yields 1 or no row; with no row ExecuteScalar returns default(int), 0, so both
        /// a missing document and a null DocumentHistoryId give false.
        /// </summary>
        public bool HasHistory(long id)
        {
            return Context.Connection.ExecuteScalar<int>(@"
                    select 1
                    from [Document]
                    where [Id] = @Id and [DocumentHistoryId] is not null",
                    new { Id = id }) != 0;
        }

        /// <summary>
        /// True only when the count is exactly one; two rows with the same Nro and Version give
        /// false, as does none.
        /// </summary>
        public bool DoesDocumentExist(long nro, long version)
        {
            return Context.Connection.ExecuteScalar<int>(@"
                    select count(1)
                    from [Document]
                    where Nro = @Nro AND Version = @Version",
                    new { Nro = nro, Version = version }) == 1;
        }

        /// <summary>
        /// Returns one Document per Nro, with only Nro filled, whose versions are not referenced
        /// from the History or Briefcase tables and which was never viewed or last viewed before
        /// maxDate. max(ViewDate) ignores nulls and is null only when no version of that Nro has a
        /// ViewDate, which counts as never viewed.
        /// </summary>
        public IList<Document> GetOrphansNro(DateTime maxDate)
        {
            return Context.Connection.Query<Document>(@"
                    select [Nro]
                    from [Document] d
                    where 
                        d.[Nro] not in (
                            select sd.[Nro] 
                            from [Document] sd 
                            join [History] sh on sh.[DocumentId] = sd.[Id] 
                            group by sd.[Nro])
                        and d.[Nro] not in (
                            select sd.[Nro]
                            from [Document] sd
                            join [Briefcase] sb on sb.[DocumentId] = sd.[Id]
                            group by sd.[Nro])                        
                    group by [Nro]
                    having
                        max([ViewDate]) is null 
                        or max([ViewDate]) < @Date",
                    new { Date = maxDate }).ToList();
        }

        /// <summary>
        /// Reads every document column through d.*, including Content, and attaches the table of
        /// contents; returns null when the Id is unknown.
        /// </summary>
        public override Document GetById(long id)
        {
            return Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select d.*, t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]
                    where d.Id = @Id",
                    (d, t) => { d.TableOfContents = t; return d; },
                    new { Id = id }).SingleOrDefault();
        }

        /// <summary>
        /// Loads every document with all its columns and table of contents in one query, with no
        /// paging.
        /// </summary>
        public override IList<Document> GetAll()
        {
            return Context.Connection.Query<Document, TableOfContents, Document>(@"
                    select d.*, t.*
                    from [Document] d
                    left join [TableOfContents] t on d.[TableOfContentsId] = t.[Id]",
                    (d, t) => { d.TableOfContents = t; return d; }).ToList();
        }
        /// <summary>
        /// IsNew picks between the InsertEntity and UpdateEntity helpers inherited from
        /// RepositoryBase. The anonymous objects name the columns written. Content, AbstractText,
        /// ViewDate, IsSynchronized and the table of contents and history links are left out and
        /// are stored only through their own Save methods. A new metadata column has to be added to
        /// both lists.
        /// </summary>
        public void Save(Document entity)
        {
            if (entity.IsNew)
            {
                InsertEntity(entity, new
                {
                    entity.Title,
                    entity.JurisprudenceSimpleTitle,
                    entity.Signature,
                    entity.DocumentMainType,
                    entity.DocumentType,
                    entity.DocumentSubtype,
                    entity.GlossType,
                    entity.Nro,
                    entity.Version,
                    entity.Authors,
                    entity.EditionPlaces,
                    entity.Celex,
                    entity.NonEvaluationDetail,
                    entity.MetadataChangeDate,
                    entity.ContentChangeDate,
                    entity.AnnouncedDate,
                    entity.EffectiveDate,
                    entity.ActEffectiveDate,
                    entity.EffectiveDateAnnotated,
                    entity.ExpirationDate,
                    entity.ActExpirationDate,
                    entity.EnactmentDate,
                    entity.IssueDate,
                    entity.NewsEntryDate,
                    entity.NoveltyDate,
                    entity.ActValidity,
                    entity.ObjectValidity,
                    entity.PublicationValidity,
                    entity.QaValidity,
                    entity.TemplateValidity,
                    entity.CoverThumbnail,
                    entity.GlobalCommentaryAuthors,
                    entity.PublicationAuthors
                });

                // Without this return the insert would fall through and also issue an update.
                return;
            }

            // Unlike the insert list, this one carries Id, which identifies the row to update.
            UpdateEntity(entity, new
            {
                    entity.Id,
                    entity.Title,
                    entity.JurisprudenceSimpleTitle,
                    entity.Signature,
                    entity.DocumentMainType,
                    entity.DocumentType,
                    entity.DocumentSubtype,
                    entity.GlossType,
                    entity.Nro,
                    entity.Version,
                    entity.Authors,
                    entity.EditionPlaces,
                    entity.Celex,
                    entity.NonEvaluationDetail,
                    entity.MetadataChangeDate,
                    entity.ContentChangeDate,
                    entity.AnnouncedDate,
                    entity.EffectiveDate,
                    entity.ActEffectiveDate,
                    entity.EffectiveDateAnnotated,
                    entity.ExpirationDate,
                    entity.ActExpirationDate,
                    entity.EnactmentDate,
                    entity.IssueDate,
                    entity.NewsEntryDate,
                    entity.NoveltyDate,
                    entity.ActValidity,
                    entity.ObjectValidity,
                    entity.PublicationValidity,
                    entity.QaValidity,
                    entity.TemplateValidity,
                    entity.CoverThumbnail,
                    entity.GlobalCommentaryAuthors,
                    entity.PublicationAuthors
            });
        }

        /// <summary>
        /// Delegates to the overload taking the Id and the text, so both paths run the same
        /// statement.
        /// </summary>
        public void SaveContent(Document entity)
        {
            SaveContent(entity.Id, entity.Content);
        }

        /// <summary>
        /// An Id that matches no row updates nothing and raises no error, which is true of every
        /// update method below.
        /// </summary>
        public void SaveContent(long id, string content)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [Content] = @Content
                    where [Id] = @Id",
                    new { Id = id, Content = content });
        }

        /// <summary>
        /// Stores only AbstractText; the entity's other properties are ignored.
        /// </summary>
        public void SaveAbstractText(Document entity)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [AbstractText] = @AbstractText
                    where [Id] = @Id",
                    new { Id = entity.Id, AbstractText = entity.AbstractText });
        }

        /// <summary>
        /// Delegates to the overload, which reads the Id of the table of contents, so that object
        /// must already be saved.
        /// </summary>
        public void SaveTableOfContents(Document entity)
        {
            SaveTableOfContents(entity.Id, entity.TableOfContents);
        }

        /// <summary>
        /// Only the link column is updated, never the TableOfContents row itself; a null
        /// tableOfContents throws NullReferenceException when its Id is read.
        /// </summary>
        public void SaveTableOfContents(long documentId, TableOfContents tableOfContents)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [TableOfContentsId] = @TableOfContentsId
                    where [Id] = @Id",
                    new { Id = documentId, TableOfContentsId = tableOfContents.Id });
        }

        /// <summary>
        /// Targets the row by Nro and Version instead of Id, so it works on an entity whose Id was
        /// never loaded; entity.TableOfContents must not be null.
        /// </summary>
        public void SaveTableOfContentsByNroAndVersion(Document entity)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [TableOfContentsId] = @TableOfContentsId
                    where [Nro] = @Nro AND [Version] = @Version",
                    new { Nro = entity.Nro, Version = entity.Version, TableOfContentsId = entity.TableOfContents.Id });
        }

        /// <summary>
        /// Links the document to an existing DocumentHistory row by its Id; entity.DocumentHistory
        /// must not be null.
        /// </summary>
        public void SaveDocumentHistory(Document entity)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [DocumentHistoryId] = @DocumentHistoryId
                    where [Id] = @Id",
                    new { Id = entity.Id, DocumentHistoryId = entity.DocumentHistory.Id });
        }

        /// <summary>
        /// ViewDate is the column GetOrphansNro compares against its cutoff, so updating it keeps
        /// the Nro from being reported as orphaned.
        /// </summary>
        public void SaveViewDate(Document entity)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [ViewDate] = @ViewDate
                    where [Id] = @Id",
                    new { Id = entity.Id, ViewDate = entity.ViewDate });
        }

        /// <summary>
        /// Keyed on Nro and Version like the other version-level methods; the flag is read back by
        /// GetNroAndVersionsByNro.
        /// </summary>
        public void SaveSynchronizationFlag(long nro, long version, bool isSynchronized)
        {
            Context.Connection.Execute(@"
                    update [Document]
                    set [IsSynchronized] = @IsSynchronized
                    where [Nro] = @Nro AND [Version] = @Version",
                    new { Nro = nro, Version = version, IsSynchronized = isSynchronized });
        }

        /// <summary>
        /// Deletes every version of the Nro at once; the linked table of contents and history rows
        /// are not touched by this statement.
        /// </summary>
        public void DeleteByNro(long nro)
        {
            Context.Connection.Execute(@"
                    delete
                    from [Document]
                    where [Nro] = @Nro",
                    new { Nro = nro });
        }
    }
}
