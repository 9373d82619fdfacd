/*
 * Adds commentaries that are missing from the local store. For each incoming entry it checks
 * whether that number and version already exist. If not, it downloads the metadata, content and
 * history from the remote service and writes them all in one unit of work. Both Synchronize
 * overloads check the cancellation token before delegating to FetchMissingDocument, and the list
 * overload runs the entries through ParallelExecutor. Existence is checked again just before
 * writing, so an entry stored by another task in the meantime is not saved twice. No document type
 * filter is applied here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Logic.Adapters;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class FullCommentarySynchronizer : ISynchronizer
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;
        
        public FullCommentarySynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, ITelreRexService telreRexService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(this.GetType());
        }
        
        public async Task Synchronize(
            IList<DocumentBasicData> documents,
            SynchronizationData synchronizationData
        )
        {
            await ParallelExecutor.Execute(documents, async document =>
            {
                // Checked per entry, so entries that have not started yet stop once cancellation
                // is requested.
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                await FetchMissingDocument(document, synchronizationData);
            });
        }

        public async Task Synchronize(
            DocumentBasicData document,
            SynchronizationData synchronizationData
        )
        {
            synchronizationData.CancellationToken.ThrowIfCancellationRequested();
            await FetchMissingDocument(document, synchronizationData);
        }

        private async Task FetchMissingDocument(DocumentBasicData commentary, SynchronizationData synchronizationData)
        {

            var commentaryNro = commentary.Nro;
            var commentaryVersion = commentary.Version;

            try
            {
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // This first check avoids all remote calls for versions that are already
                    // stored.
                    if (unitOfWork.DocumentRepository.DoesDocumentExist(commentaryNro, commentaryVersion))
                    {
                        return;
                    }
                }
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                var response = await _telreRexService.GetDocumentVersions(synchronizationData.Session,
                    commentaryNro, new List<long> { commentaryVersion }, synchronizationData.StartDate);

                // Only one version was requested. Single throws unless the adapter yields exactly
                // one document, for example when it yields zero or two.
                var apiDocument = new DocumentAdapter().Adapt(response).Single();
                // Content and history are fetched one after the other, before the writing unit of
                // work is opened, so no unit of work is held open during these remote calls.
                var documentContent = await GetCommentaryContent(synchronizationData, commentaryNro, commentaryVersion);
                var commentaryHistory = await GetDocumentHistory(commentaryNro, synchronizationData);

                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // Checked again because a parallel task may have stored the same number and
                    // version since the first check. In that case nothing is written. The table of
                    // contents is loaded by the incoming entry's TableOfContentsId.
                    var doesDocumentExist = unitOfWork.DocumentRepository.DoesDocumentExist(commentaryNro, commentaryVersion);
                    var storedTableOfContents = unitOfWork.TableOfContentsRepository.GetById(commentary.TableOfContentsId);
                    if (doesDocumentExist)
                        return;

                    // Content and history are attached to the adapted document before any save,
                    // because the save methods read them from it.
                    apiDocument.Content = documentContent;
                    apiDocument.DocumentHistory = commentaryHistory;

                    unitOfWork.DocumentRepository.Save(apiDocument);
                    unitOfWork.DocumentRepository.SaveContent(apiDocument);
                    SaveTableOfContents(unitOfWork, apiDocument, storedTableOfContents);
                    SaveCommentaryHistory(unitOfWork, apiDocument);
                    // The synchronization flag is set in the same commit as the saves, so it is
                    // only stored together with them.
                    unitOfWork.DocumentRepository.SaveSynchronizationFlag(apiDocument.Nro, apiDocument.Version, true);
                    unitOfWork.Commit();
                }
                // Logged only when a document was actually added. Both early returns skip this
                // line.
                _logger.Debug($"Added {commentaryNro}/{commentaryVersion}.");
            }
            catch (Exception ex)
            {
                // Logs the number and version, then rethrows so the parallel caller sees the
                // failure.
                _logger.Error(ex, $"Adding {commentaryNro}/{commentaryVersion} failed.");
                throw;
            }

        }

        /// <summary>
        /// Always builds a new history object keyed by number only, whatever the version.
        /// </summary>
        private async Task<DocumentHistory> GetDocumentHistory(long nro, SynchronizationData synchronizationData)
        {
            var content = await _telreRexService.GetCommentaryHistory(synchronizationData.Session, nro);
            return new DocumentHistory
            {
                Content = content,
                DocumentNro = nro
            };
        }

        private async Task<string> GetCommentaryContent(
            SynchronizationData synchronizationData,
            long nro,
            long version
        )
        {
            var commentaryContent = await _telreRexService.GetDocumentContent(
                synchronizationData.Session,
                nro,
                version,
                synchronizationData.StartDate
            );

            // A blank or whitespace response is replaced by Consts.DefaultContent before it is
            // stored.
            return !string.IsNullOrWhiteSpace(commentaryContent)
                ? commentaryContent
                : Consts.DefaultContent;
        }

        private void SaveTableOfContents(IUnitOfWork unitOfWork, Document apiDocument, TableOfContents tableOfContents)
        {
            // The remote table of contents only decides whether a link is saved. When its contents
            // are non-blank, it is replaced by the stored record loaded in FetchMissingDocument,
            // and that record is what gets saved.
            if (string.IsNullOrWhiteSpace(apiDocument.TableOfContents?.Contents))
            {
                return;
            }
            apiDocument.TableOfContents = tableOfContents;
            unitOfWork.DocumentRepository.SaveTableOfContents(apiDocument);
        }

        private void SaveCommentaryHistory(IUnitOfWork unitOfWork, Document apiDocument)
        {
            // A blank history is skipped while the document itself is still saved.
            if (string.IsNullOrWhiteSpace(apiDocument.DocumentHistory?.Content))
            {
                return;
            }

            unitOfWork.DocumentHistoryRepository.Save(apiDocument.DocumentHistory);
            unitOfWork.DocumentRepository.SaveDocumentHistory(apiDocument);
        }
    }
}
