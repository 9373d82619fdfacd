/*
 * Adds the given documents to the synchronizing user's briefcase without removing any existing
 * entries. The save runs synchronously and is wrapped in a completed task. Each input document is
 * matched to its database row by both Nro and Version, with one repository query per document.
 * Each Briefcase entity stores that row along with the input's date, SIP URL and folder list. All
 * entities are saved in one writable unit of work and committed together. Failures are logged and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using User = QuaveRex.Infrastructure.DataAccess.Entities.User;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class NewDocumentsInBriefcaseSynchronizer : ISynchronizer
    {
        /// <summary>
        /// This separator joins folder names into the single Folders string stored with each
        /// briefcase entry.
        /// </summary>
        private const string FoldersSeparator = Consts.FolderDatabaseSeparator;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;

        public NewDocumentsInBriefcaseSynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(GetType());
        }

        public Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // Save runs before the task exists, so errors are thrown synchronously from
            // Synchronize.
            return Task.FromResult(Save(documents, synchronizationData.User));
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        private bool Save(IList<DocumentBasicData> documentsBasicData, User user)
        {
            try
            {
                // An empty list writes nothing and is treated as success.
                if (documentsBasicData.Count == 0)
                {
                    _logger.Debug("User has up-to-date briefcase.");
                    return true;
                }

                var briefcaseEntities = CreateBriefcaseEntities(user, documentsBasicData);
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    briefcaseEntities.ForEach(b => unitOfWork.BriefcaseRepository.Save(b));
                    unitOfWork.Commit();
                }
                _logger.Debug($"History for {user.Id}/{user.Name} saved.");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error saving {user.Id}/{user.Name} briefcase.");
                throw;
            }
        }

        private List<Briefcase> CreateBriefcaseEntities(User user, IList<DocumentBasicData> documentsToAdd)
        {
            // The database rows are loaded before the loop, so the loop works from memory.
            var dbDocuments = GetDocumentsFromDb(documentsToAdd);

            var briefcaseEntities = new List<Briefcase>();
            foreach (var document in documentsToAdd)
            {
                // The rows come one per input document. Two inputs with the same Nro and Version
                // therefore produce two matching rows, and Single throws.
                var dbDocument = dbDocuments.Single(x => x.Nro == document.Nro && x.Version == document.Version);
                // Folders are joined in input order. For example, folders A and B become A, then
                // the separator, then B. An empty folder list gives an empty string.
                briefcaseEntities.Add(new Briefcase
                {
                    Date = document.Date.ToUniversalTime(),
                    DocumentSipUrl = document.SipUrl,
                    User = new User { Id = user.Id },
                    Document = dbDocument,
                    Nro = document.Nro,
                    Version = document.Version,
                    Folders = string.Join(FoldersSeparator, document.Folders)
                });
            }
            return briefcaseEntities;
        }

        private List<Document> GetDocumentsFromDb(IList<DocumentBasicData> documentsBasicData)
        {
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                // ToList runs every lookup while the read-only unit of work is still open. A
                // deferred Select would run only after the unit had been disposed.
                return documentsBasicData.Select(document =>
                    unitOfWork.DocumentRepository.GetByNroAndVersion(document.Nro, document.Version)).ToList();
            }
        }
    }
}
