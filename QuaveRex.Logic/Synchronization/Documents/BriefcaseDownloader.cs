/*
 * Builds the briefcase document list for a synchronization run from the TelreRex service, fetching
 * either only new folder entries after an actualization identifier or all of them. Entries are
 * grouped by Nro and then by VersionDate. Each group becomes one point-in-time document that lists
 * the folders of all its entries. Once every record exists, SIP links are filled in two concurrent
 * passes: one call per record for versioned documents, and batched calls for the rest. A
 * configured fallback URL is used where no link comes back.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Adapters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QuaveRex.Logic.Synchronization.Documents
{
    internal class BriefcaseDownloader : IBriefcaseDownloader
    {
        private readonly ILogger _logger;
        private readonly ITelreRexService _telreRexService;
        private readonly DocumentBasicDataAdapter _documentBasicDataAdapter;
        private readonly IGlobalSettingsManager _globalSettingsManager;

        public BriefcaseDownloader(ILoggerFactory loggerFactory, ITelreRexService telreRexService, IGlobalSettingsManager globalSettingsManager)
        {
            _telreRexService = telreRexService;
            _globalSettingsManager = globalSettingsManager;
            _documentBasicDataAdapter = new DocumentBasicDataAdapter();
            _logger = loggerFactory.Create(GetType());
        }

        public async Task<DownloadedBriefcase> DownloadNew(string actualizationIdentifier, SynchronizationData synchronizationData)
        {
            // The identifier returned in the response, not the one passed in, ends up in
            // DownloadedBriefcase.ActualizationId.
            UserFolderResponse downloadedBriefcase = await _telreRexService.GetNewBriefcaseDocuments(synchronizationData.Session, actualizationIdentifier);
            return await GetBriefcaseDocuments(downloadedBriefcase.ActualizationIdentifier, downloadedBriefcase.Documents, synchronizationData);
        }

        public async Task<DownloadedBriefcase> DownloadAll(SynchronizationData synchronizationData)
        {
            // Unlike DownloadNew, no identifier is passed, but the response's identifier is still
            // carried into the result.
            UserFolderResponse downloadedBriefcase = await _telreRexService.GetBriefcase(synchronizationData.Session, null);
            return await GetBriefcaseDocuments(downloadedBriefcase.ActualizationIdentifier, downloadedBriefcase.Documents, synchronizationData);
        }

        private async Task<DownloadedBriefcase> GetBriefcaseDocuments(string actualizationIdentifier, List<UserFolderDto> briefcaseDocuments, SynchronizationData synchronizationData)
        {
            _logger.Debug($"Downloaded {briefcaseDocuments.Count} elements from briefcase.");

            var downloadedBriefcaseDocuments = new List<DocumentBasicData>();

            // Each Nro group goes to GetUniqueDocuments through ParallelExecutor, and the
            // per-group lists it returns are flattened into one list below.
            var getUniqueDocumentsTasks = await ParallelExecutor.Execute(briefcaseDocuments.GroupBy(dto => dto.Nro),
                async groupedNros => await GetUniqueDocuments(groupedNros, synchronizationData));

            foreach (var getUniqueDocumentsResult in getUniqueDocumentsTasks)
            {
                downloadedBriefcaseDocuments.AddRange(getUniqueDocumentsResult);
            }

            // Links are filled only after all records exist. The two passes split the list by
            // whether VersionDate has a value, so they never write the same record's SipUrl.
            await Task.WhenAll(
                GetVersionedDocumentSipUrl(synchronizationData, downloadedBriefcaseDocuments),
                GetNonVersionedDocumentSipUrl(synchronizationData, downloadedBriefcaseDocuments));

            return new DownloadedBriefcase
            {
                ActualizationId = actualizationIdentifier,
                Documents = downloadedBriefcaseDocuments
            };
        }

        private async Task<IList<DocumentBasicData>> GetUniqueDocuments(IGrouping<long, UserFolderDto> groupedNros, SynchronizationData synchronizationData)
        {
            var nro = groupedNros.Key;

            try
            {
                var result = new List<DocumentBasicData>();

                // Entries of one Nro that share a VersionDate become one record. Example: for Nro
                // 7, the entries (empty, folder A), (empty, B) and (X, C) give two records. One
                // has Folders [A, B] and VersionDate null; the other has Folders [C] and
                // VersionDate X in UTC.
                foreach (var groupedVersions in groupedNros.GroupBy(dto => dto.VersionDate))
                {
                    var baseDocument = groupedVersions.First();
                    // An empty VersionDate has no explicit version, so the point-in-time request
                    // uses the run's StartDate.
                    var versionDate = !string.IsNullOrEmpty(baseDocument.VersionDate) ? baseDocument.VersionDate.ConvertFromTimeZoneToUtc() : synchronizationData.StartDate;

                    var documentDto = await _telreRexService.GetDocumentBasedOnPit(synchronizationData.Session, nro, versionDate);
                    // A null DTO skips only this version group, and other groups of the same Nro
                    // still run.
                    if(documentDto == null)
                    {
                        _logger.Warn($"Document {nro} cannot be downloaded. Skipping.");
                        continue;
                    }

                    var document = _documentBasicDataAdapter.Adapt(documentDto);
                    document.Nro = nro;
                    // Date and VersionDate come from the group's first entry, so those values on
                    // the other entries are ignored.
                    document.Date = baseDocument.Date.ConvertFromTimeZoneToUtc();
                    document.Folders = GetFolders(groupedVersions);
                    document.VersionDate = string.IsNullOrEmpty(baseDocument.VersionDate) ? (DateTime?)null : baseDocument.VersionDate.ConvertFromTimeZoneToUtc();

                    // Groups can yield records equal under DocumentBasicData.Equals, and only the
                    // first of them is kept.
                    if (result.All(d => !d.Equals(document)))
                    {
                        result.Add(document);
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Error occured when grouping documents for {nro}.");
                throw;
            }
        }

        private List<string> GetFolders(IGrouping<string, UserFolderDto> groupedVersions)
        {
            return groupedVersions.Select(x => x.FolderName).ToList();

        }

        private async Task GetVersionedDocumentSipUrl(SynchronizationData synchronizationData, List<DocumentBasicData> documents)
        {
            var sipUrl = GetSipUrl();

            // Each versioned record needs its own point-in-time link call, with cancellation
            // checked before each one. An empty or whitespace answer falls back to the configured
            // URL.
            await ParallelExecutor.Execute(documents.Where(d => d.VersionDate.HasValue).ToList(), async d =>
            {
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                d.SipUrl = await _telreRexService.GetDocumentLinkBasedOnPit(synchronizationData.Session, d.Nro, d.VersionDate.Value);

                if (string.IsNullOrWhiteSpace(d.SipUrl))
                {
                    d.SipUrl = sipUrl;
                    _logger.Warn($"Url for {d.Nro} not found. Used default SIP Url.");
                }
            });
        }

        private async Task GetNonVersionedDocumentSipUrl(SynchronizationData synchronizationData, List<DocumentBasicData> documents)
        {
            var sipUrl = GetSipUrl();

            // Unversioned records are sent in the batches Split(25) produces, one
            // GetDocumentsLinks call per batch with duplicate Nros removed.
            await ParallelExecutor.Execute(documents.Where(d=>!d.VersionDate.HasValue).Split(25).ToList(), async splittedDocuments =>
            {
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();

                var documentsLinks = await _telreRexService.GetDocumentsLinks(synchronizationData.Session, splittedDocuments.Select(d => d.Nro).Distinct().ToList());

                foreach (var document in splittedDocuments)
                {
                    // SingleOrDefault gives null when no link has this Nro, which triggers the
                    // fallback, and throws if more than one link has it.
                    document.SipUrl = documentsLinks.SingleOrDefault(l => l.Nro == document.Nro)?.SipUrl;

                    if (string.IsNullOrEmpty(document.SipUrl))
                    {
                        document.SipUrl = sipUrl;
                        _logger.Warn($"Url for {document.Nro} not found. Used default SIP Url.");
                    }
                }

            });
        }

        /// <summary>
        /// Picks the fallback: SipHost when the host is managed, else SipApiGatewayPort when SipSsl
        /// is set, else SipApiPort. It is read once per pass.
        /// </summary>
        private string GetSipUrl()
        {
            if (_globalSettingsManager.Get<bool>(SettingKey.Global.IsSipHostManaged))
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.SipHost);
            }
            if (_globalSettingsManager.Get<bool>(SettingKey.Global.SipSsl))
            {
                return _globalSettingsManager.Get<string>(SettingKey.Global.SipApiGatewayPort);
            }
            return _globalSettingsManager.Get<string>(SettingKey.Global.SipApiPort);
        }
    }
}
