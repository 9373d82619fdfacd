/*
 * Picks, from documents already listed for the user, those that changed since the last full
 * synchronization and whose exact version is stored locally. Candidates are first narrowed by
 * their change dates. Their numbers are then looked up in the document table, and only entries
 * matching a stored row by number and version are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.DocumentSources
{
    internal class OutdatedDocumentsSource : IOutdatedDocumentsSource
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly ILogger _logger;

        public OutdatedDocumentsSource(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IUserSettingsManager userSettingsManager)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _userSettingsManager = userSettingsManager;
            _logger = loggerFactory.Create(GetType());
        }

        public IList<DocumentBasicData> GetDocuments(SynchronizationData synchronizationData, IList<DocumentBasicData> existingDocuments)
        {
            // Filtering by date first limits the database query to the numbers that changed
            // recently.
            IList<DocumentBasicData> documentsToVerify = FilterDocumentsRequiredUpdate(existingDocuments);

            IList<Document> alreadyDownloadedDocuments = GetDatabaseDocuments(documentsToVerify);

            IList<DocumentBasicData> filteredDocumentsToUpdate = GetDocumentsToUpdate(documentsToVerify, alreadyDownloadedDocuments);

            return filteredDocumentsToUpdate;
        }

        private IList<Document> GetDatabaseDocuments(IList<DocumentBasicData> documentsBasicData)
        {
            var documentsNro = documentsBasicData.Select(h => h.Nro).Distinct().ToList();
            // This uses a full unit of work from Create rather than CreateReadOnly, and it is
            // disposed without a commit.
            using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
            {
                IList<Document> databaseDocuments = unitOfWork.DocumentRepository.GetNroAndVersionsByNro(documentsNro);

                _logger.Debug($"Documents from db fetched - {databaseDocuments.Count} entries.");

                return databaseDocuments;
            }
        }

        private IList<DocumentBasicData> GetDocumentsToUpdate(IList<DocumentBasicData> sourceDocuments,
            IList<Document> databaseDocuments)
        {
            // Numbers stored only in another version are excluded, and so are numbers not stored
            // at all. For example, a stored (5,2) keeps source (5,2) but not (5,3).
            var filteredDocuments = sourceDocuments.Where(h => databaseDocuments.Any(d => h.Nro == d.Nro && h.Version == d.Version)).ToList();
            return filteredDocuments;
        }


        private IList<DocumentBasicData> FilterDocumentsRequiredUpdate(IList<DocumentBasicData> documents)
        {
            var lastSynchronizationDateTime = GetLastSynchronizationDate();
            // Either date reaching the cutoff selects the entry, and the comparison is inclusive.
            // With no stored date the cutoff is DateTime.MinValue, so every entry passes.
            return documents.Where(d => d.MetadataChangeDate >= lastSynchronizationDateTime || d.ContentChangeDate >= lastSynchronizationDateTime).ToList();

        }

        private DateTime GetLastSynchronizationDate()
        {
            // Reads the full-synchronization timestamp, which is a different setting from the
            // short-synchronization date used by NewDocumentsSource.
            return new DateTime(_userSettingsManager.Get(SettingKey.User.LastSynchronizationDateTime, DateTime.MinValue.Ticks));
        }
    }
}
