/*
 * Works out which documents the user should receive in a synchronization. It downloads the user's
 * history and briefcase listings at the same time and compares them with what is stored locally.
 * Each listing is first checked by number and version against its own local table (history or
 * briefcase). The two results are then merged, de-duplicated and checked against the local
 * document table. The result holds the new entries from each source, the merged documents still
 * missing, entries whose content is not available locally, and the briefcase actualization id from
 * the download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Logic.Synchronization.Documents;

namespace QuaveRex.Logic.Synchronization.DocumentSources
{
    internal class NewDocumentsSource : INewDocumentsSource
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly IHistoryDownloader _historyDownloader;
        private readonly IBriefcaseDownloader _briefcaseDownloader;

        public NewDocumentsSource(IUnitOfWorkFactory unitOfWorkFactory, IUserSettingsManager userSettingsManager,
            IHistoryDownloader historyDownloader, IBriefcaseDownloader briefcaseDownloader)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _userSettingsManager = userSettingsManager;
            _historyDownloader = historyDownloader;
            _briefcaseDownloader = briefcaseDownloader;
        }

        public async Task<NewDocuments> GetDocuments(SynchronizationData synchronizationData)
        {
            return await GetNewDocuments(synchronizationData);
        }

        private async Task<NewDocuments> GetNewDocuments(SynchronizationData synchronizationData)
        {
            // If no short synchronization has succeeded yet, the default DateTime.MinValue ticks
            // are used, and GetHistory treats that as a request for the full history.
            var lastSynchronizationDateTimeTicks = _userSettingsManager.Get(SettingKey.User.LastShortSynchronizationSuccessDate, DateTime.MinValue.Ticks);
            var lastSynchronizationDateTime = new DateTime(lastSynchronizationDateTimeTicks);

            // Both downloads start before either is awaited, so they run at the same time. Once
            // both awaits finish, .Result below is read without blocking.
            var historyTask = GetHistory(lastSynchronizationDateTime, synchronizationData);
            var briefcaseTask = GetBriefcase(synchronizationData);

            await historyTask;
            await briefcaseTask;

            // Each listing is filtered against its own local table before merging, so History and
            // Briefcase show only what that source adds.
            var filteredHistoryDocuments = FilterHistory(synchronizationData.User, historyTask.Result);
            var filteredBriefcaseDocuments = FilterBriefcase(synchronizationData.User, briefcaseTask.Result.Documents);
            var filteredDocuments = FilterDocuments(filteredHistoryDocuments, filteredBriefcaseDocuments);

            return new NewDocuments
            {
                History = filteredHistoryDocuments.NewDocuments,
                Briefcase = filteredBriefcaseDocuments.NewDocuments,
                Documents = filteredDocuments.NewDocuments,
                DocumentsWithoutContent = filteredDocuments.DocumentsWithoutContent,
                BriefcaseSyncActualizationId = briefcaseTask.Result.ActualizationId
            };
        }

        private async Task<IList<DocumentBasicData>> GetHistory(DateTime lastSynchronizationDateTime, SynchronizationData synchronizationData)
        {
            // DateTime.MinValue is the default from GetNewDocuments and means there was no earlier
            // successful short synchronization, so everything is fetched. Otherwise the stored
            // date is passed to DownloadNew.
            if (lastSynchronizationDateTime == DateTime.MinValue)
            {
                return await _historyDownloader.DownloadAll(synchronizationData);
            }
            
            return await _historyDownloader.DownloadNew(lastSynchronizationDateTime, synchronizationData);
        }

        private async Task<DownloadedBriefcase> GetBriefcase(SynchronizationData synchronizationData)
        {
            var briefcaseFingerPrint = _userSettingsManager.Get<string>(SettingKey.User.BriefcaseActualizationIdentifier);
            // A missing or empty fingerprint means no briefcase state is stored, so the whole
            // briefcase is downloaded. Otherwise the stored fingerprint is passed to DownloadNew.
            if(String.IsNullOrEmpty(briefcaseFingerPrint))
            {
                return await _briefcaseDownloader.DownloadAll(synchronizationData);
            }

            return await _briefcaseDownloader.DownloadNew(briefcaseFingerPrint, synchronizationData);
        }

        private FilteredDocuments FilterHistory(User user, IList<DocumentBasicData> sourceDocuments)
        {
            IList<History> history;
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                history = unitOfWork.HistoryRepository.GetAllNroAndVersion(user.Id);
            }

            // NewDocuments keeps entries that have no local row with the same Nro and Version.
            // DocumentsWithoutContent keeps entries that have no such row marked IsAvailable, so
            // it also contains every new entry. Example: local (7,1) available and (8,2)
            // unavailable, with source (7,1),(8,2),(9,1), give new (9,1) and without content
            // (8,2),(9,1).
            return new FilteredDocuments
            {
                NewDocuments = sourceDocuments.Where(h => !history.Any(d => h.Nro == d.Document.Nro 
                    && h.Version == d.Document.Version)).ToList(),
                DocumentsWithoutContent = sourceDocuments.Where(h => !history.Any(d => h.Nro == d.Document.Nro 
                    && h.Version == d.Document.Version && d.IsAvailable)).ToList(),
            };
        }

        private FilteredDocuments FilterBriefcase(User user, IList<DocumentBasicData> sourceDocuments)
        {
            IList<Briefcase> briefcase;
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                briefcase = unitOfWork.BriefcaseRepository.GetAllNroAndVersion(user.Id);
            }

            // Uses the same matching rule as FilterHistory, applied to the user's local briefcase
            // rows.
            return new FilteredDocuments
            {
                NewDocuments = sourceDocuments.Where(h => !briefcase.Any(d => h.Nro == d.Document.Nro 
                    && h.Version == d.Document.Version)).ToList(),
                DocumentsWithoutContent = sourceDocuments.Where(h => !briefcase.Any(d => h.Nro == d.Document.Nro 
                    && h.Version == d.Document.Version && d.IsAvailable)).ToList(),
            };
        }

        private FilteredDocuments FilterDocuments(FilteredDocuments history, FilteredDocuments briefcase)
        {
            IList<Document> documents;
            // The same Nro and Version can come from both sources, so DistinctByNroAndVersion
            // keeps one of each.
            var newDocuments = history.NewDocuments.Concat(briefcase.NewDocuments).DistinctByNroAndVersion().ToList();
            var newDocumentsNro = newDocuments.Select(x => x.Nro).Distinct().ToList();
            // Entries already in the merged new list are dropped here, so after this step the two
            // lists are disjoint. Example: new (9,1) with without-content (8,2),(9,1) leaves only
            // (8,2).
            var documentsWithoutContentFiltered = history.DocumentsWithoutContent.Concat(briefcase.DocumentsWithoutContent)
                .DistinctByNroAndVersion().Where(x => !newDocuments.Any(y => x.Nro == y.Nro && x.Version == y.Version)).ToList();
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                documents = unitOfWork.DocumentRepository.GetNroAndVersionsByNro(newDocumentsNro);
            }

            // Both lists drop entries whose exact Nro and Version is already in the document
            // table, then sort newest Date first. A stored older version of a number does not
            // exclude a newer one.
            return new FilteredDocuments
            {
                NewDocuments = newDocuments.Where(h => !documents.Any(d => h.Nro == d.Nro && h.Version == d.Version))
                    .OrderByDescending(d => d.Date)
                    .ToList(),
                DocumentsWithoutContent = documentsWithoutContentFiltered.Where(h => !documents.Any(d => h.Nro == d.Nro && h.Version == d.Version))
                    .OrderByDescending(d => d.Date)
                    .ToList()
            };
        }

        private class FilteredDocuments
        {
            public IList<DocumentBasicData> NewDocuments { get; set; }

            public IList<DocumentBasicData> DocumentsWithoutContent { get; set; }
        }
    }
}
