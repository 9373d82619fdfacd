/*
 * Fetches theses for jurisprudence documents from the remote TelreRex service and replaces the
 * locally stored ones. Synchronize keeps only documents whose Supports().Theses() is true and runs
 * Download then Save for each through ParallelExecutor. Download re-reads the full Document from
 * the database, asks the service for its thesis list, then fetches each thesis's content one by
 * one. Save deletes the document's existing theses and writes the new non-blank ones in a single
 * committed unit of work. Failures in either step are logged with the document's number and
 * version and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Adapters;
using QuaveRex.Logic.Synchronization.Features;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class ThesisSynchronizer : ISynchronizer<IList<Thesis>>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ILogger _logger;

        public ThesisSynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, ITelreRexService telreRexService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _logger = loggerFactory.Create(GetType());
        }

        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // Documents without thesis support are dropped here, so a call for a non-jurisprudence
            // document does nothing.
            await ParallelExecutor.Execute(
                documents.Where(d => d.Supports().Theses()).ToList(),
                async document =>
                {
                    IList<Thesis> theses = await Download(document, synchronizationData);
                    Save(theses, synchronizationData);
                }
            );
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            // Goes through the list overload so a single document gets the same support filter and
            // error handling.
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        public async Task<IList<Thesis>> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            try
            {
                var documentFromDatabase = GetDocumentFromDatabase(document);
                // Cancellation is checked between the database read and the remote call. The
                // resulting exception is caught below, logged and rethrown like any other failure.
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                return await GetDocumentTheses(documentFromDatabase, synchronizationData);
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't download {document.Nro}/{document.Version} theses.");
                throw;
            }
        }

        public void Save(IList<Thesis> theses, SynchronizationData synchronizationData)
        {
            if (!theses.Any())
            {
                _logger.Debug("No theses to save.");
                return;
            }

            // Download gives every thesis the same Document instance, so the first one identifies
            // the document for the whole batch.
            Document document = theses.First().Document;

            try
            {
                using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
                {
                    // Old theses are removed before inserting, so a rerun replaces rather than
                    // duplicates them. For example, three downloaded theses with one
                    // whitespace-only content leave exactly two rows, and an all-blank batch
                    // leaves none.
                    unitOfWork.ThesisRepository.DeleteAllByDocumentId(document.Id);

                    foreach (Thesis thesis in theses)
                    {
                        if (!string.IsNullOrWhiteSpace(thesis.Content))
                        {
                            // Replaces the attached entity with a stub holding only the Id, so the
                            // saved thesis refers to its document by Id alone.
                            thesis.Document = new Document { Id = document.Id };
                            unitOfWork.ThesisRepository.Save(thesis);
                        }
                    }

                    unitOfWork.Commit();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't save {document.Nro}/{document.Version} theses.");
                throw;
            }
        }

        private Document GetDocumentFromDatabase(DocumentBasicData document)
        {
            using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
            {
                return unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version);
            }
        }

        private async Task<IList<Thesis>> GetDocumentTheses(Document document, SynchronizationData synchronizationData)
        {
            // At this point each thesis has its Nro, Version and validity, but no content yet.
            List<Thesis> apiTheses = await GetApiData(document, synchronizationData.StartDate, synchronizationData.Session);

            foreach (Thesis thesis in apiTheses)
            {
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                // Contents are requested one after another, with a cancellation check before each
                // request.
                thesis.Content = await _telreRexService.GetDocumentContent(
                    synchronizationData.Session,
                    thesis.Nro,
                    thesis.Version,
                    synchronizationData.StartDate);
            }

            return apiTheses;
        }

        private async Task<List<Thesis>> GetApiData(Document document, DateTime startDate, Session session)
        {
            var apiTheses = await _telreRexService.GetTheses(session, document.Nro, startDate);

            // Remote validity values are mapped to the ObjectValidity enum, and every thesis
            // points at the same Document passed in.
            return apiTheses.Results.Select(t => new Thesis
            {
                Nro = t.Nro,
                Version = t.Version,
                Validity = TelreRexEnumConverter.Convert<ObjectValidity>(t.ObjectValidity),
                Document = document
            }).ToList();
        }
    }
}
