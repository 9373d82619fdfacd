/*
 * Synchronizes the shared table of contents for commentary documents. It keeps only
 * Commentary-type entries and asks the TelreRex service for the local commentary references of the
 * first one. It then reuses the stored TableOfContents of a local commentary matching those
 * references, or starts a new one. The references are serialized to JSON as the table's contents,
 * with a checksum, and one Document is built for each input commentary that the references list,
 * all pointing at that single TableOfContents instance. Saving writes the table once and then each
 * document's link to it in committed packages, after which the list-based Synchronize removes the
 * handled commentaries from the caller's list.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Common.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class CommentaryTableOfContentsSynchronizer
        : ISynchronizer<List<Document>>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;

        public CommentaryTableOfContentsSynchronizer(
            IUnitOfWorkFactory unitOfWorkFactory,
            ILoggerFactory loggerFactory,
            ITelreRexService telreRexService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
        }

        /// <summary>
        /// This changes the passed list: after saving, every entry whose Nro and Version match a
        /// built Document is removed from it. Non-commentaries, and commentaries the references
        /// don't mention, stay in the list.
        /// </summary>
        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            var supportedCommentaries = documents
                .Where(IsSupported)
                .ToList();

            // With no commentaries, nothing is fetched, saved or removed.
            if (supportedCommentaries.Any())
            {
                var downloadedCommentaries =
                    await DownloadDocuments(supportedCommentaries, synchronizationData);

                // An empty download, such as when the references came back null, makes
                // SaveDocuments return at once, and the removal below then removes nothing.
                SaveDocuments(downloadedCommentaries, synchronizationData);

                RemoveDocumentsByNros(
                    documents,
                    downloadedCommentaries.Select(x => new DocumentData(x.Nro, x.Version)).ToList());
            }
        }

        /// <summary>
        /// The wrapping list is new, so the removal inside the list overload affects only it, not
        /// any caller collection.
        /// </summary>
        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData>
            {
                document
            }, synchronizationData);
        }

        /// <summary>
        /// Returns null for a non-commentary and an empty list when no references came back. Errors
        /// are logged and rethrown. Save, the matching step, ignores null.
        /// </summary>
        public async Task<List<Document>> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            try
            {
                if (!IsSupported(document)) return null;

                return await DownloadDocuments(new List<DocumentBasicData> { document }, synchronizationData);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                throw;
            }
        }

        public void Save(List<Document> data, SynchronizationData synchronizationData)
        {
            try
            {
                if (data == null) return;

                SaveDocuments(data, synchronizationData);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Only Commentary documents take part; every other type is left to other handling.
        /// </summary>
        private bool IsSupported(DocumentBasicData document)
            => document.DocumentType == DocumentType.Commentary;

        private async Task<List<Document>> DownloadDocuments(
            IList<DocumentBasicData> documents,
            SynchronizationData synchronizationData)
        {
            // The copies form a separate list taken before documents is shrunk below, so they
            // still hold every input commentary.
            var commentariesCopy = documents
                .Select(x => x.Copy())
                .ToList();

            var cancellationToken = synchronizationData.CancellationToken;

            // Only the first entry of documents drives the remote call; the others are used just
            // for the local lookup.
            var commentaryTableOfContents =
                await GetCommentaryTableOfContents(documents, synchronizationData);

            if (commentaryTableOfContents == null)
            {
                var firstCommentary = commentariesCopy.FirstOrDefault();
                
                _logger.Warn($"The table of contents for commentary {firstCommentary?.Nro}/{firstCommentary?.Version} is null.");

                return new List<Document>();
            }

            var referencedCommentaryNros =
                GetReferencedCommentaryNros(commentaryTableOfContents.LocalCommentaryRefs);

            // This removes from documents, which is the filtered list built in Synchronize and not
            // the caller's, every commentary listed in the references. Example: with inputs A/1,
            // B/1 and C/2 and references A/1 and C/2, documents becomes [B/1], and
            // GetSynchronizedCommentaries then yields A/1 and C/2.
            RemoveDocumentsByNros(documents, referencedCommentaryNros);

            var referencedCommentaryRefsJson =
                JsonConvert.SerializeObject(commentaryTableOfContents.LocalCommentaryRefs);

            // The same TableOfContents object is reused, so a table loaded from the database is
            // updated in place with the serialized references replacing its previous contents.
            commentaryTableOfContents.TableOfContents.Contents = referencedCommentaryRefsJson;
            // The checksum is derived from exactly the JSON string stored as the contents.
            commentaryTableOfContents.TableOfContents.Checksum = Checksum.Generate(referencedCommentaryRefsJson);

            var synchronizedCommentaries = GetSynchronizedCommentaries(commentariesCopy, documents);

            var result = new List<Document>();

            foreach (var commentary in synchronizedCommentaries)
            {
                // Cancellation is checked before each Document is built, so a cancel discards the
                // whole partial result.
                cancellationToken.ThrowIfCancellationRequested();

                // Every Document gets the same TableOfContents reference. SaveDocuments relies on
                // this by saving only the first document's table.
                var document = new Document
                {
                    Nro = commentary.Nro,
                    Version = commentary.Version,
                    TableOfContents = commentaryTableOfContents.TableOfContents
                };

                result.Add(document);
            }

            return result;
        }

        private async Task<CommentaryTableOfContents> GetCommentaryTableOfContents(
            IList<DocumentBasicData> documents,
            SynchronizationData synchronizationData)
        {
            // Empty input yields null, which DownloadDocuments turns into a warning and an empty
            // result.
            var document = documents.FirstOrDefault();
            if (document == null) return null;

            // Local rows are looked up for all passed commentaries by Nro only. Version matching
            // happens later, against the references.
            var dbCommentaries =
                GetCommentaries(documents);

            synchronizationData.CancellationToken.ThrowIfCancellationRequested();

            return await GetUpdatedCommentaryRefs(document, dbCommentaries, synchronizationData.Session);
        }

        private void SaveDocuments(IList<Document> documents, SynchronizationData synchronizationData)
        {
            // The first document's table stands for all of them, since they share one instance. An
            // empty list or blank contents returns before any unit of work is opened.
            var tableOfContentsContent = documents.FirstOrDefault()?.TableOfContents?.Contents;

            if (string.IsNullOrWhiteSpace(tableOfContentsContent)) return;

            // The table is committed in its own unit of work before any document carrying it is
            // saved.
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                var tableOfContents = documents
                    .First()
                    .TableOfContents;

                unitOfWork.TableOfContentsRepository.Save(tableOfContents);

                unitOfWork.Commit();
            }

            // Documents are split into packages (argument 45), each saved and committed in its own
            // unit of work. Cancellation between documents throws before that package's Commit,
            // while packages committed earlier stay.
            var documentPackages = documents.Split<Document>(45);

            foreach (var documentPackage in documentPackages)
            {
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    foreach (var document in documentPackage)
                    {
                        synchronizationData.CancellationToken.ThrowIfCancellationRequested();

                        unitOfWork.DocumentRepository.SaveTableOfContentsByNroAndVersion(document);
                    }

                    unitOfWork.Commit();
                }
            }
        }

        private List<Document> GetCommentaries(IList<DocumentBasicData> commentaries)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                var commentaryNros = commentaries
                    .Select(x => x.Nro)
                    .ToList();

                // Ordering descending on the boolean puts rows that have a table (true) before
                // rows without one. The FirstOrDefault in GetUpdatedCommentaryRefs therefore picks
                // a matching row that already has a table whenever one exists.
                return unitOfWork.DocumentRepository.GetNroAndTableOfContentsByNros(commentaryNros)
                    .OrderByDescending(d => d.TableOfContents != null)
                    .ToList();
            }
        }

        private async
        Task<CommentaryTableOfContents>
        GetUpdatedCommentaryRefs(
            DocumentBasicData commentary,
            List<Document> dbCommentaries,
            Session session)
        {
            // Only this commentary's Nro and Version are sent; the reply lists every commentary
            // sharing the table.
            var commentaryRefs =
                await _telreRexService.GetLocalCommentaryRefs(session, commentary.Nro, commentary.Version);

            // A null reply, or a reply without references, yields null.
            if (commentaryRefs?.LocalCommentaryRefs == null) return null;

            // Example: with references A/1 and C/2 and local rows A/1 (no table) and C/2 (table
            // T), the ordering puts C/2 first, so T is reused. If no matching row has a table, the
            // ?? creates a new, empty TableOfContents.
            var tableOfContents = dbCommentaries
                .FirstOrDefault(
                    c => commentaryRefs.LocalCommentaryRefs.Any(
                        r => r.Nro == c.Nro && r.Version == c.Version))
                ?.TableOfContents ?? new TableOfContents();

            return new CommentaryTableOfContents
            {
                LocalCommentaryRefs = commentaryRefs,
                TableOfContents = tableOfContents
            };
        }

        /// <summary>
        /// Despite its name, this matches on both Nro and Version. The ToList snapshot lets Remove
        /// run without changing the sequence being enumerated, and each duplicate entry is removed
        /// too.
        /// </summary>
        private void RemoveDocumentsByNros(IList<DocumentBasicData> commentaries, List<DocumentData> documentData)
            => commentaries
                .Where(d => documentData.Any(x => x.Nro == d.Nro && x.Version == d.Version))
                .ToList()
                .ForEach(e => commentaries.Remove(e));

        /// <summary>
        /// Turns each reference into an Nro/Version pair used for matching.
        /// </summary>
        private List<DocumentData> GetReferencedCommentaryNros(LocalCommentaryRefsResultDto commentaryRefs)
            => commentaryRefs
                .LocalCommentaryRefs
                .Select(x => new DocumentData(x.Nro, x.Version))
                .ToList();

        /// <summary>
        /// Keeps the entries of allCommentaries that have no Nro/Version match in
        /// notSynchronizedCommentaries, preserving their order.
        /// </summary>
        private List<DocumentBasicData> GetSynchronizedCommentaries(
            IList<DocumentBasicData> allCommentaries,
            IList<DocumentBasicData> notSynchronizedCommentaries)
            => allCommentaries
                .Where(c => !notSynchronizedCommentaries.Any(d => c.Nro == d.Nro && c.Version == d.Version))
                .ToList();

        /// <summary>
        /// Carries the fetched references together with the table entity from
        /// GetUpdatedCommentaryRefs to DownloadDocuments.
        /// </summary>
        private class CommentaryTableOfContents
        {
            public LocalCommentaryRefsResultDto LocalCommentaryRefs { get; set; }
            public TableOfContents TableOfContents { get; set; }
        }

        /// <summary>
        /// An immutable Nro/Version key used only for matching entries.
        /// </summary>
        private class DocumentData
        {
            public long Nro { get; }
            public long Version { get; }

            public DocumentData(long nro, long version)
            {
                Nro = nro;
                Version = version;
            }
        }
    }
}
