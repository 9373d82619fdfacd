using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using QuaveRex.Common.Utils;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Adapters;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{

    /// <summary>
    /// Keeps stored document metadata in step with the remote service, one document version at a
    /// time: Download fetches and adapts the metadata for the exact Nro and Version, and Save
    /// upserts it keyed by that pair.
    /// </summary>
    internal class DocumentMetadataSynchronizer : ISynchronizer<Document>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;

        public DocumentMetadataSynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, ITelreRexService telreRexService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
        }

        /// <summary>
        /// Each document goes through Download and then Save inside the parallel executor's
        /// delegate. Download rethrows its errors, so Save is never reached for a document whose
        /// fetch failed.
        /// </summary>
        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            await ParallelExecutor.Execute(
                documents,
                async (document) =>
                {
                    var documentToSave = await Download(document, synchronizationData);
                    Save(documentToSave, synchronizationData);
                });
        }

        /// <summary>
        /// Wraps the single document in a one-element list so it takes the same path as a batch.
        /// </summary>
        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData>() { document }, synchronizationData);
        }

        public async Task<Document> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            var nro = document.Nro;
            var version = document.Version;
            _logger.Debug($"Adding {nro}/{version}.");

            // Checked before the try block, so a cancellation surfaces as an
            // OperationCanceledException without being logged as a fetch error.
            synchronizationData.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                // Only the one requested version is asked for, which is why exactly one adapted
                // document is expected below.
                var response = await _telreRexService.GetDocumentVersions(synchronizationData.Session, nro, new List<long>() { version }, synchronizationData.StartDate);
                // Single throws if the adapter yields zero documents or more than one. That
                // exception is caught below, logged with the Nro/Version and rethrown.
                var documentMetadata = new DocumentAdapter().Adapt(response).Single();
                _logger.Debug($"Fetched {nro}/{version} data.");

                return documentMetadata;
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't fetch {nro}/{version} metadata.");
                throw;
            }
        }

        public void Save(Document document, SynchronizationData synchronizationData)
        {
            // Save accepts null and does nothing, so callers can pass a Download result straight
            // through.
            if (document == null)
            {
                _logger.Debug("No document to save.");
                return;
            }

            try
            {
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // Looks up an existing row for the same Nro and Version. Its Id is copied onto
                    // the downloaded entity so the save carries the stored identity rather than
                    // the downloaded one.
                    var documentInDb = unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version);
                    if (documentInDb != null)
                    {
                        document.Id = documentInDb.Id;
                    }

                    unitOfWork.DocumentRepository.Save(document);
                    _logger.Debug($"Added {document.Nro}/{document.Version}.");

                    // The commit only happens after the save call has returned without throwing.
                    unitOfWork.Commit();
                }
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't save {document.Nro}/{document.Version} metadata.");
                throw;
            }
        }
    }

    /// <summary>
    /// Synchronizes change history for Act documents. History is fetched per document number (not
    /// per version) and cached for the sync run. It is stored once per number and then linked to
    /// every stored document with that number that has no history yet.
    /// </summary>
    internal class DocumentHistorySynchronizer : ISynchronizer<DocumentHistory>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;
        private readonly ISimpleCache _simpleCache;

        public DocumentHistorySynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, ITelreRexService telreRexService, ISimpleCache simpleCache)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
            _simpleCache = simpleCache;
        }

        /// <summary>
        /// Unsupported documents are filtered out before the parallel run. Download repeats the
        /// check, so a direct call returns null instead of fetching.
        /// </summary>
        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            await ParallelExecutor.Execute(
                documents.Where(IsSupported).ToList(),
                async (document) =>
                {
                    var documentToSave = await Download(document, synchronizationData);
                    Save(documentToSave, synchronizationData);
                });
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData>() { document }, synchronizationData);
        }

        public async Task<DocumentHistory> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            if (!IsSupported(document))
            {
                _logger.Debug($"Document {document.Nro}/{document.Version} is not supported.");
                return null;
            }

            synchronizationData.CancellationToken.ThrowIfCancellationRequested();

            try
            {
                _logger.Debug($"Updating history for document: {document.Nro}.");
                // The version is not used here. All versions sharing a Nro therefore get the same
                // history content.
                var content = await GetDocumentHistoryContent(document.Nro, synchronizationData);

                // An empty string from the service is normalized to null. Save treats null or
                // whitespace content as "no history".
                return new DocumentHistory()
                {
                    DocumentNro = document.Nro,
                    Content = !string.IsNullOrEmpty(content) ? content : null
                };
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't fetch {document.Nro}/{document.Version} history.");
                throw;
            }
        }

        public void Save(DocumentHistory documentHistory, SynchronizationData synchronizationData)
        {
            if (documentHistory == null)
            {
                _logger.Debug("No document to save.");
                return;
            }

            try
            {
                // Captured inside the unit of work so that, after it is disposed, the code still
                // knows whether the row existed before this call.
                var documentHistoryExisting = false;
                DocumentHistory documentHistoryInDb;
                _logger.Debug($"Saving history for document: {documentHistory.DocumentNro}.");

                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    documentHistoryInDb = unitOfWork.DocumentHistoryRepository.GetByDocumentNro(documentHistory.DocumentNro);
                    documentHistoryExisting = documentHistoryInDb != null;

                    // With no content, the method returns from inside the using block without
                    // committing. Nothing is stored, existing history stays untouched, and no
                    // documents get linked. Example: the service returns "", Download turns it
                    // into null, and Save logs and leaves.
                    if (string.IsNullOrWhiteSpace(documentHistory.Content))
                    {
                        _logger.Debug("Document has no history.");

                        if (documentHistoryInDb != null)
                        {
                            _logger.Warn($"API returned no history for document with nro: {documentHistory.DocumentNro}, but history is already stored in database.");
                        }

                        return;
                    }

                    // Cancellation is checked only after the empty-content case, so a call with no
                    // history still exits quietly.
                    synchronizationData.CancellationToken.ThrowIfCancellationRequested();

                    // A new history is saved and committed through the helper. documentHistoryInDb
                    // then points at the downloaded instance, so the linking step below uses the
                    // row just created.
                    if (documentHistoryInDb == null)
                    {
                        CreateNewHistoryForDocumentsWithNro(unitOfWork, documentHistory, synchronizationData.CancellationToken);
                        documentHistoryInDb = documentHistory;
                    }

                    unitOfWork.Commit();
                }

                // Only a row that predated this call has its content overwritten. A row created
                // above already holds the new content.
                if (documentHistoryExisting)
                {
                    UpdateDocument(documentHistoryInDb, documentHistory);
                }

                // Runs for both new and existing histories, attaching the history to any stored
                // documents with this Nro that still lack one.
                UpdateDocumentsWithoutSavedHistory(documentHistoryInDb, synchronizationData.CancellationToken);
            }

            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't save {documentHistory.DocumentNro} history.");
                throw;
            }
        }

        private bool IsSupported(DocumentBasicData document)
        {
            return document.DocumentMainType == DocumentMainType.Act;
        }

        private async Task<string> GetDocumentHistoryContent(long nro, SynchronizationData synchronizationData)
        {
            // The key combines the class name, the Nro and the run's StartDate. For example, Nro
            // 42 maps to "DocumentHistorySynchronizer_42_" followed by the StartDate text, so
            // every version of document 42 in the same run reuses one service call.
            var cacheKey = $"{nameof(DocumentHistorySynchronizer)}_{nro}_{synchronizationData.StartDate}";
            if (_simpleCache.Contains(cacheKey))
            {
                return _simpleCache.Get<string>(cacheKey);
            }    

            var content = await _telreRexService.GetDocumentHistory(synchronizationData.Session, nro);

            // Whatever the service returned is cached, including null or empty content. Later
            // lookups with the same key return that value without calling the service.
            _simpleCache.Add(cacheKey, content);
            return content;
        }

        /// <summary>
        /// Saves and commits within the caller's unit of work. The caller commits that same unit
        /// again afterwards.
        /// </summary>
        private void CreateNewHistoryForDocumentsWithNro(IUnitOfWork unitOfWork, DocumentHistory documentHistory, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            unitOfWork.DocumentHistoryRepository.Save(documentHistory);
            unitOfWork.Commit();
        }

        /// <summary>
        /// The entity was loaded in an earlier unit of work that is already disposed. Its content
        /// is replaced and it is saved again through a fresh unit.
        /// </summary>
        private void UpdateDocument(DocumentHistory documentHistoryInDb, DocumentHistory documentHistory)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {                
                documentHistoryInDb.Content = documentHistory.Content;
                unitOfWork.DocumentHistoryRepository.Save(documentHistoryInDb);
                unitOfWork.Commit();
            }
        }

        /// <summary>
        /// Works in two phases: a read-only unit loads the documents with this Nro that have no
        /// history, then a writable unit links each one. Commit runs after every document, so links
        /// made before a cancellation have already been committed.
        /// </summary>
        private void UpdateDocumentsWithoutSavedHistory(DocumentHistory documentHistory, CancellationToken cancellationToken)
        {
            IList<Document> documents;
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                cancellationToken.ThrowIfCancellationRequested();

                documents = unitOfWork.DocumentRepository.GetWithoutHistoryByNro(documentHistory.DocumentNro);
            }

            // With no documents to link, no writable unit of work is opened.
            if (!documents.Any())
            {
                return;
            }

            using (var uow = _unitOfWorkFactory.Create())
            {
                foreach (var doc in documents)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    doc.DocumentHistory = documentHistory;
                    uow.DocumentRepository.SaveDocumentHistory(doc);
                    uow.Commit();
                }
            }
        }
    }

    /// <summary>
    /// Downloads the full content of monograph documents that are already stored. Fragments are
    /// merged into one XML document, saved with the table of contents against the stored row's Id,
    /// and a notification goes out once the commit succeeds.
    /// </summary>
    internal class FragmentedDocumentSynchronizer : ISynchronizer<Document>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;

        public FragmentedDocumentSynchronizer(IUnitOfWorkFactory unitOfWorkFactory,
            ILoggerFactory loggerFactory,
            ITelreRexService telreRexService,
            ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _logger = loggerFactory.Create(GetType());
        }

        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // The null check covers Download's null return for unsupported documents.
            await ParallelExecutor.Execute(documents.Where(IsSupported).ToList(), async (document) =>
            {
                var documentToSave = await Download(document, synchronizationData);
                if (documentToSave != null)
                {
                    Save(documentToSave, synchronizationData);
                }
            });
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData>() { document }, synchronizationData);
        }

        public async Task<Document> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            if (!IsSupported(document))
            {
                _logger.Debug($"Document {document.Nro}/{document.Version} is not supported.");
                return null;
            }

            try
            {
                // Expects a stored row for this Nro and Version. Its Id is what Save later writes
                // content and table of contents against.
                var documentFromDatabase = GetDocumentFromDatabase(document);
                return await DownloadDocuments(documentFromDatabase, synchronizationData);
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't fetch {document.Nro}/{document.Version} fragmented content.");
                throw;
            }
        }

        public void Save(Document document, SynchronizationData synchronizationData)
        {
            if (document == null)
            {
                _logger.Debug("No document to save.");
                return;
            }

            try
            {
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    SaveTableOfContents(unitOfWork, document);
                    unitOfWork.DocumentRepository.SaveContent(document.Id, document.Content);
                    unitOfWork.Commit();
                }

                // Sent only after the commit; any exception before it skips the notification and
                // is rethrown.
                _synchronizationNotificationsService.NotifyDocumentContentDownloaded(document.Nro, document.Version);
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Couldn't save {document.Nro}/{document.Version} fragmented content.");
                throw;
            }
        }

        private Document GetDocumentFromDatabase(DocumentBasicData document)
        {
            using (var unitOfWork = _unitOfWorkFactory.Create())
            {
                return unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version);
            }
        }

        private bool IsSupported(DocumentBasicData document)
        {
            // Requires both the main type and the document type to be Monograph.
            return document.DocumentMainType == DocumentMainType.Monograph
                   && document.DocumentType.In(DocumentType.Monograph);
        }

        private async Task<Document> DownloadDocuments(Document document, SynchronizationData synchronizationData)
        {
            synchronizationData.CancellationToken.ThrowIfCancellationRequested();

            // Content and table of contents are fetched one after the other; cancellation is
            // checked once, before both.
            var content = await GetContent(synchronizationData, document);
            var tableOfContents = await GetTableOfContents(synchronizationData, document);

            // Only Id, Nro, Version, Content and TableOfContents are set. Save writes content and
            // table of contents by Id and uses Nro and Version only for logging and notification.
            var documentToUpdate = new Document();
            documentToUpdate.Id = document.Id;
            documentToUpdate.Nro = document.Nro;
            documentToUpdate.Version = document.Version;
            documentToUpdate.Content = content;
            documentToUpdate.TableOfContents = tableOfContents;

            return documentToUpdate;
        }

        private async Task<string> GetContent(SynchronizationData synchronizationData, Document document)
        {
            var nro = document.Nro;
            var version = document.Version;

            var fragments = await _telreRexService.GetFragmentedDocumentContent(synchronizationData.Session, nro, version, synchronizationData.StartDate);
            // The null-conditional covers a null Results list, which then also leads to the
            // default content.
            var documentFragment = fragments.Results?.FirstOrDefault();
            _logger.Debug($"Fetched {fragments.AllDocumentCount} fragments for {nro}/{version}");

            // The first fragment decides whether the document has content at all. If it is missing
            // or reports no content, the default content is returned without looking at the other
            // fragments.
            if (documentFragment == null || !documentFragment.HasContent)
            {
                _logger.Debug($"No content in {nro}/{version}");
                return Consts.DefaultContent;
            }

            // Keeps the service's fragment order and drops fragments with empty content before
            // merging.
            var fragmentsWithContent = fragments.Results.Where(r => !string.IsNullOrEmpty(r.Content)).ToList();
            if (!fragmentsWithContent.Any())
            {
                return Consts.DefaultContent;
            }

            string fullContent;

            // Merge failures, such as unparsable XML or a body element that is missing or not
            // unique, are logged and replaced with the default content instead of failing the
            // document.
            try
            {
                fullContent = MergeFragments(fragmentsWithContent);
            }
            catch (System.Exception e)
            {
                _logger.Error(e, $"Error while handling content of {document.Nro}.");
                fullContent = Consts.DefaultContent;
            }

            return fullContent;
        }

        private async Task<TableOfContents> GetTableOfContents(SynchronizationData synchronizationData, Document document)
        {
            // Fetched by Nro only. Blank text yields null, which makes SaveTableOfContents skip
            // storing anything.
            var tableOfContents = await _telreRexService.GetTableOfContentsForMonograph(synchronizationData.Session, document.Nro);
            if (string.IsNullOrWhiteSpace(tableOfContents))
            {
                _logger.Debug($"No table of contents in {document.Nro}/{document.Version}");
                return null;
            }

            var defaultFragment = await _telreRexService.GetDefaultDocumentFragment(
                synchronizationData.Session, document.Nro, document.Version,
                synchronizationData.StartDate);

            return new TableOfContents
            {
                Checksum = Checksum.Generate(tableOfContents),
                Contents = tableOfContents,
                DefaultFragmentId = defaultFragment?.FragmentId
            };
        }

        /// <summary>
        /// Uses the first fragment's document as the outer shell and empties its body. Each
        /// fragment's body, the first one included, is then turned into a div and appended in
        /// order. Example: fragments A and B yield A's outer markup with body containing div id="A"
        /// and div id="B", each with the fragment class and each holding its own body's children.
        /// </summary>
        private string MergeFragments(List<FragmentedDocumentDto> fragments)
        {
            var firstPart = System.Xml.Linq.XDocument.Parse(fragments.First().Content);
            // The body is looked up in the root element's namespace, so a body in a different
            // namespace is not found and Single throws.
            var bodyToOverride = firstPart.Descendants(firstPart.Root.Name.Namespace + "body").Single();
            bodyToOverride.Elements().Remove();

            foreach (var fragment in fragments)
            {
                var xDoc = System.Xml.Linq.XDocument.Parse(fragment.Content);
                var fragmentBody = xDoc.Descendants(xDoc.Root.Name.Namespace + "body").Single();
                // All original body attributes are dropped, leaving only the id and class set
                // below.
                fragmentBody.Attributes().Remove();
                fragmentBody.SetAttributeValue("id", fragment.FragmentId);
                fragmentBody.SetAttributeValue("class", Consts.DocumentFragmentClass);
                // The element is renamed to div while keeping the body's namespace.
                fragmentBody.Name = System.Xml.Linq.XName.Get("div", fragmentBody.Name.NamespaceName);
                // The fragment body still belongs to its parsed document, so LINQ to XML adds a
                // copy of it here.
                bodyToOverride.Add(fragmentBody);
            }

            return firstPart.ToString();
        }

        /// <summary>
        /// Both writes use the caller's unit of work, so the table of contents and its link to the
        /// document are committed together with the content.
        /// </summary>
        private void SaveTableOfContents(IUnitOfWork unitOfWork, Document document)
        {
            if (document.TableOfContents == null)
            {
                return;
            }

            unitOfWork.TableOfContentsRepository.Save(document.TableOfContents);
            unitOfWork.DocumentRepository.SaveTableOfContents(document.Id, document.TableOfContents);
        }
    }
}
