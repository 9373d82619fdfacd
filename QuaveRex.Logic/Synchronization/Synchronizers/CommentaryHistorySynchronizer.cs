/*
 * Refreshes the stored history of commentary documents. Synchronize keeps only the commentaries
 * from the incoming list and runs Download and then Save for each one through ParallelExecutor.
 * Download loads the stored commentary by number and version and fetches its history text from the
 * remote service. It attaches that text to the existing history record for the number, or to a new
 * one. Save writes the history and the document's history entry in one committed unit of work. The
 * cancellation token lives in a field that only the list overload of Synchronize sets, and both
 * Download and Save check it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class CommentaryHistorySynchronizer : ISynchronizer<Document>, ISynchronizer
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;
        /// <summary>
        /// Shared by every call on this instance. A direct call to Download or Save uses whatever
        /// token the last list Synchronize stored, or the default token, which is never cancelled.
        /// </summary>
        private CancellationToken _cancellationToken;

        public CommentaryHistorySynchronizer(
            IUnitOfWorkFactory unitOfWorkFactory,
            ILoggerFactory loggerFactory,
            ITelreRexService telreRexService
        )
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
        }

        public async Task Synchronize(
            IList<DocumentBasicData> documents,
            SynchronizationData synchronizationData
        )
        {
            // Non-commentary entries are dropped here. An empty result returns before the token
            // field is updated.
            var commentaries = documents.Where(IsSupported).ToList();
            if (!commentaries.Any())
            {
                return;
            }
            _cancellationToken = synchronizationData.CancellationToken;
            await ParallelExecutor.Execute(commentaries, async document =>
            {
                // Download and Save for a document run inside the same parallel task, so a save
                // never runs before its own download.
                var complementedCommentary = await Download(document, synchronizationData);
                Save(complementedCommentary, synchronizationData);
            });
        }

        public async Task Synchronize(
            DocumentBasicData document,
            SynchronizationData synchronizationData
        )
        {
            // Wraps the single document in a list, so the same commentary filter and token
            // handling apply.
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        public async Task<Document> Download(
            DocumentBasicData document,
            SynchronizationData synchronizationData
        )
        {
            try
            {
                // Returns null for non-commentaries, and Save treats a null document as nothing to
                // store.
                if (!IsSupported(document))
                {
                    return null;
                }

                var commentaries = GetCommentaries(new List<DocumentBasicData> {document});

                // First throws InvalidOperationException when the stored record for this number
                // and version is not a commentary, because GetCommentaries has filtered it out.
                var commentary = commentaries.First(x => x.Nro == document.Nro && x.Version == document.Version);
                var nro = commentary.Nro;

                var commentaryHistoryContent = await _telreRexService.GetCommentaryHistory(synchronizationData.Session, nro);
                _cancellationToken.ThrowIfCancellationRequested();

                // This unit of work only reads the existing history row and is never committed.
                // The record is persisted later by Save.
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // History is keyed by number alone, so all versions of a commentary share one
                    // record. An existing row is reused so Save updates it rather than adding
                    // another.
                    var commentaryHistory = unitOfWork.DocumentHistoryRepository.GetByDocumentNro(nro) ?? new DocumentHistory
                    {
                        DocumentNro = nro
                    };
                    commentaryHistory.Content = commentaryHistoryContent;
                    commentary.DocumentHistory = commentaryHistory;
                }
                
                return commentary;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
        }

        public void Save(Document document, SynchronizationData synchronizationData)
        {
            try
            {
                // Nothing is written when the document is null, has no history, or the fetched
                // text is empty or whitespace. A blank remote response therefore leaves any stored
                // history unchanged.
                if (string.IsNullOrWhiteSpace(document?.DocumentHistory?.Content))
                {
                    return;
                }
                _cancellationToken.ThrowIfCancellationRequested();
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // The history row and the document's history are committed together, so a
                    // failure before Commit stores neither.
                    unitOfWork.DocumentHistoryRepository.Save(document.DocumentHistory);
                    unitOfWork.DocumentRepository.SaveDocumentHistory(document);
                    unitOfWork.Commit();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                throw;
            }
        }

        private bool IsSupported(DocumentBasicData document) =>
            document.DocumentType == DocumentType.Commentary;

        /// <summary>
        /// Loads each requested entry by number and version and keeps only those stored as
        /// commentaries. The result may be shorter than the input.
        /// </summary>
        private IList<Document> GetCommentaries(IList<DocumentBasicData> documents)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                return documents
                    .Select(document => unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version))
                    .Where(x => x.DocumentType == DocumentType.Commentary)
                    .ToList();
            }
        }
    }
}
