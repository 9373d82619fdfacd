/*
 * Turns the user's document history from the TelreRex service into DocumentBasicData records for a
 * synchronization run. The records cover either everything from the run's StartDate or only
 * entries dated at or after a given date. Each history entry is adapted one to one. SIP links are
 * then filled in batches, one link request per batch, with a configured URL as fallback when none
 * comes back. Any adaptation failure is logged and rethrown, so one bad entry fails the whole
 * call.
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
    class HistoryDownloader : IHistoryDownloader
    {
        private readonly ILogger _logger;
        private readonly ITelreRexService _telreRexService;
        private readonly DocumentBasicDataAdapter _documentBasicDataAdapter;
        private readonly IGlobalSettingsManager _globalSettingsManager;

        public HistoryDownloader(ILoggerFactory loggerFactory, ITelreRexService telreRexService, IGlobalSettingsManager globalSettingsManager)
        {
            _telreRexService = telreRexService;
            _globalSettingsManager = globalSettingsManager;
            _documentBasicDataAdapter = new DocumentBasicDataAdapter();
            _logger = loggerFactory.Create(GetType());
        }

        public async Task<IList<DocumentBasicData>> DownloadNew(DateTime newerThanDate, SynchronizationData synchronizationData)
        {
            // The request gets newerThanDate, and the result is also filtered locally to keep
            // entries whose Date is at or after it, so an entry dated exactly newerThanDate is
            // kept.
            var history = (await _telreRexService.GetHistory(synchronizationData.Session, synchronizationData.StartDate, newerThanDate)).Results;
            history = FilterUserHistoryByLastSynchronizationDate(history, newerThanDate);
            return await CreateDocuments(history, synchronizationData);
        }

        public async Task<IList<DocumentBasicData>> DownloadAll(SynchronizationData synchronizationData)
        {
            // Unlike DownloadNew, null is passed as the second date and no local filter is
            // applied.
            List<HistoryDto> history = (await _telreRexService.GetHistory(synchronizationData.Session, synchronizationData.StartDate, null)).Results;            
            return await CreateDocuments(history, synchronizationData);
        }

        private async Task<IList<DocumentBasicData>> CreateDocuments(IList<HistoryDto> history, SynchronizationData synchronizationData)
        {
            try
            {
                _logger.Debug($"Downloaded {history.Count} elements from history.");

                var result = new List<DocumentBasicData>();

                foreach (var document in history)
                {
                    // Unlike the briefcase path, no entry is skipped. A failure is logged with its
                    // Nro and Version, rethrown, and logged again by the outer catch.
                    try
                    {
                        var documentBasicData = _documentBasicDataAdapter.Adapt(document);
                        result.Add(documentBasicData);
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Error while adapting document {document.Nro}/{document.Version}.");
                        throw;
                    }
                }

                // Links are filled only after every entry adapts, so a failure above makes no link
                // requests.
                await SetDocumentsSipUrls(result, synchronizationData);

                return result;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error while adapting documents.");
                throw;
            }
        }

        private async Task SetDocumentsSipUrls(List<DocumentBasicData> history, SynchronizationData synchronizationData)
        {
            var sipUrl = GetSipUrl();

            // Every record, versioned or not, is looked up by Nro in the batches Split(25)
            // produces. Each batch makes one GetDocumentsLinks call, and cancellation is checked
            // before it.
            await ParallelExecutor.Execute(history.Split(25), async documents =>
            {
                synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                var documentsLinks = await _telreRexService.GetDocumentsLinks(synchronizationData.Session,
                    documents.Select(d => d.Nro).Distinct().ToList());

                foreach (var document in documents)
                {
                    // SingleOrDefault gives null when no link has this Nro, which falls back
                    // below, and throws if several links have it.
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
        /// Same choice as in the briefcase downloader: SipHost if the host is managed, else
        /// SipApiGatewayPort when SipSsl is set, else SipApiPort.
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

        private List<HistoryDto> FilterUserHistoryByLastSynchronizationDate(List<HistoryDto> historyDtos, DateTime lastSynchronizationDate)
        {
            return historyDtos.Where(x => x.Date >= lastSynchronizationDate).ToList();
        }
    }
}
