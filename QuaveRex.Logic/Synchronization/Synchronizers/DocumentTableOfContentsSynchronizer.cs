/*
 * Fetches the table of contents of each supported document from the TelreRex service, stores it as
 * JSON with a checksum, and links it to the matching database document. Synchronize first keeps
 * only documents whose Supports().TableOfContents() is true. It then runs Download followed by
 * Save for each one through ParallelExecutor. Download returns null when a document is unsupported
 * or has no entries, and Save treats null as nothing to do. Both steps log their failures and
 * rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Common.Utils;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Synchronization.Features;
using Newtonsoft.Json;
using TableOfContents = QuaveRex.Infrastructure.DataAccess.Entities.TableOfContents;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class DocumentTableOfContentsSynchronizer : ISynchronizer<Document>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;

        public DocumentTableOfContentsSynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, ITelreRexService telreRexService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
        }

        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // The support filter runs before the parallel work starts. Download still checks
            // support itself because it is public and can be called without this filter.
            await ParallelExecutor.Execute(documents.Where(d => d.Supports().TableOfContents()).ToList(), async document =>
            {
                var newDocument = await Download(document, synchronizationData);
                if (newDocument != null)
                {
                    // A null result means nothing was fetched, so no unit of work is opened for
                    // that document.
                    Save(newDocument, synchronizationData);
                }
            });
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            // A single document goes through the list path, so the same support filter and
            // Download/Save sequence apply to it.
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        public async Task<Document> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            if (!document.Supports().TableOfContents())
            {
                _logger.Debug($"Document {document.Nro}/{document.Version} is not supported.");
                return null;
            }

            try
            {
                // The session and start date come from the shared synchronization data, so every
                // document in one run is requested with the same values.
                var response = await _telreRexService.GetDocumentTableOfContents(synchronizationData.Session, document.Nro,
                    document.Version, synchronizationData.StartDate);

                // A null response, a null DocumentToc and an empty DocumentToc all end the same
                // way: null is returned and nothing is stored.
                if (response?.DocumentToc is null || response.DocumentToc.Count == 0)
                {
                    _logger.Debug($"Document {document.Nro}/{document.Version} has no table of contents.");
                    return null;
                }

                // The checksum is generated from the same JSON string that is stored in Contents,
                // so the two always describe identical text.
                var json = JsonConvert.SerializeObject(response.DocumentToc);
                return new Document
                {
                    Nro = document.Nro,
                    Version = document.Version,
                    TableOfContents = new TableOfContents
                    {
                        Contents = json,
                        Checksum = Checksum.Generate(json)
                    }
                };
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't fetch {document.Nro}/{document.Version} table of contents.");
                // The exception is rethrown after logging, so the caller still sees the failure
                // for this document.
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
                    // The Document built by Download carries only Nro and Version, so its Id must
                    // be looked up before the table of contents can be linked to it.
                    document.Id = unitOfWork.DocumentRepository.GetIdByNroAndVersion(document.Nro, document.Version);
                    // The table of contents is saved through its own repository before the next
                    // call attaches it to the document. If any step throws, Commit is not reached.
                    unitOfWork.TableOfContentsRepository.Save(document.TableOfContents);
                    unitOfWork.DocumentRepository.SaveTableOfContents(document.Id, document.TableOfContents);
                    unitOfWork.Commit();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't save {document.Nro}/{document.Version} table of contents.");
                throw;
            }
        }
    }
}
