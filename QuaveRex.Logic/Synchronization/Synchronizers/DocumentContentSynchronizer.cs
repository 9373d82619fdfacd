/*
 * Downloads and stores the body text, and where supported the abstract text, of documents of every
 * type except CommentaryTableOfContents. The list-based Synchronize passes each supported document
 * to ParallelExecutor.Execute, whose callback runs Download and then Save for it. Download asks
 * the TelreRex service for content with or without the abstract, depending on the document's
 * features. Save writes both fields onto the stored row, commits, and then announces the download.
 * Blank content is replaced by a default, and abstract text is wrapped in a paragraph tag when
 * needed.
 */
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using Document = QuaveRex.Infrastructure.DataAccess.Entities.Document;
using ILogger = QuaveRex.Infrastructure.Logger.ILogger;

using QuaveRex.Logic.Synchronization.Features;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class DocumentContentSynchronizer : ISynchronizer<Document>
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ITelreRexService _telreRexService;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ILogger _logger;

        public DocumentContentSynchronizer(
            IUnitOfWorkFactory unitOfWorkFactory,
            ILoggerFactory loggerFactory,
            ITelreRexService telreRexService,
            ISynchronizationNotificationsService synchronizationNotificationsService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _telreRexService = telreRexService;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _logger = loggerFactory.Create(GetType());
        }

        /// <summary>
        /// How many callbacks run at once is up to ParallelExecutor. Each Save opens its own unit
        /// of work, so documents never share one.
        /// </summary>
        public async Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            await ParallelExecutor.Execute(
                documents
                    .Where(IsSupported)
                    .ToList(),
                async document =>
                {
                    var documentContent = await Download(document, synchronizationData);

                    Save(documentContent, synchronizationData);
                });
        }

        /// <summary>
        /// Wraps the document in a new list so the filtering and parallel path apply unchanged.
        /// </summary>
        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData>
            {
                document
            }, synchronizationData);
        }

        /// <summary>
        /// Returns null, logged at debug level, for unsupported types, and Save treats null as
        /// nothing to do. Cancellation at the first check escapes without the error log, whereas
        /// failures inside the try are logged with Nro/Version and rethrown.
        /// </summary>
        public async Task<Document> Download(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            if (!IsSupported(document))
            {
                _logger.Debug($"Document {document.Nro}/{document.Version} is not supported.");

                return null;
            }

            synchronizationData
                .CancellationToken
                .ThrowIfCancellationRequested();

            try
            {
                var documentContent = new Document
                {
                    Nro = document.Nro,
                    Version = document.Version
                };

                synchronizationData
                    .CancellationToken
                    .ThrowIfCancellationRequested();

                // The document's feature set decides which service call is made. Both paths fill
                // documentContent in place.
                if (document.Supports().AbstractText())
                {
                    await DownloadWithAbstractText(document, synchronizationData, documentContent);
                }
                else
                {
                    await DownloadWithoutAbstractText(document, synchronizationData, documentContent);
                }

                _logger.Debug($"Fetched content for {document.Nro}/{document.Version}");

                return documentContent;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't fetch {document.Nro}/{document.Version} content.");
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
                    // The row loaded by Nro and Version receives the content and the abstract
                    // through two separate repository calls, which are committed together.
                    var dbDocument = unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version);

                    dbDocument.Content = document.Content;
                    unitOfWork.DocumentRepository.SaveContent(dbDocument);

                    // AbstractText is assigned even when null, as it is on the without-abstract
                    // path, and is passed to SaveAbstractText unchanged.
                    dbDocument.AbstractText = document.AbstractText;
                    unitOfWork.DocumentRepository.SaveAbstractText(dbDocument);

                    unitOfWork.Commit();
                }

                // The notification comes after the commit, so a failed save throws before any
                // notification is sent.
                _synchronizationNotificationsService
                    .NotifyDocumentContentDownloaded(document.Nro, document.Version);
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Couldn't save {document.Nro}/{document.Version} content.");
                throw;
            }
        }

        /// <summary>
        /// In is given a single value here, so every type except CommentaryTableOfContents is
        /// supported, Commentary included.
        /// </summary>
        private bool IsSupported(DocumentBasicData document)
            => !document.DocumentType.In(DocumentType.CommentaryTableOfContents);

        private async Task DownloadWithAbstractText(
            DocumentBasicData document,
            SynchronizationData synchronizationData,
            Document documentContent)
        {
            // The session and the synchronization start date are passed through with the
            // document's Nro and Version.
            var content =
                await _telreRexService.GetDocumentContentWithAbstractText(
                    synchronizationData.Session,
                    document.Nro,
                    document.Version,
                    synchronizationData.StartDate);

            // Item1 is taken as the body and Item2 as the abstract. A blank or whitespace-only
            // body is stored as Consts.DefaultContent instead.
            documentContent.Content = string.IsNullOrWhiteSpace(content.Item1)
                ? Consts.DefaultContent
                : content.Item1;

            documentContent.AbstractText = GetFormattedAbstractText(content.Item2);
        }

        private async Task DownloadWithoutAbstractText(
            DocumentBasicData document,
            SynchronizationData synchronizationData,
            Document documentContent)
        {
            var content =
                await _telreRexService.GetDocumentContent(
                    synchronizationData.Session,
                    document.Nro,
                    document.Version,
                    synchronizationData.StartDate);

            // This applies the same default-content fallback as the abstract path.
            documentContent.Content = string.IsNullOrWhiteSpace(content)
                ? Consts.DefaultContent
                : content;

            // The abstract is cleared explicitly, so Save writes null for it.
            documentContent.AbstractText = null;
        }

        private string GetFormattedAbstractText(string abstractText)
        {
            // Example: "  " gives null, "Intro" gives "<p>Intro</p>", and "<P>Intro</P>" is kept
            // as is, because the check lowercases first.
            if (string.IsNullOrWhiteSpace(abstractText)) return null;

            return abstractText.ToLowerInvariant().StartsWith("<p>")
                ? abstractText
                : "<p>" + abstractText + "</p>";
        }
    }
}
