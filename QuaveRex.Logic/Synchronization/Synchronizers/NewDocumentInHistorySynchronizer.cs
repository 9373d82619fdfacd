/*
 * Records the given documents in the synchronizing user's history. The work runs synchronously
 * inside Synchronize, and the result is wrapped in an already completed task. Save returns early
 * for an empty list. Otherwise it builds History entities from the newest database document for
 * each Nro, read in a read-only unit of work. It then saves them all in one writable unit of work
 * with a single Commit. Failures are logged and rethrown.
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
    internal class NewDocumentInHistorySynchronizer : ISynchronizer
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;

        public NewDocumentInHistorySynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(GetType());
        }

        public Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // Save runs before Task.FromResult is reached. Any exception is therefore thrown
            // directly from this call instead of being placed inside a returned task.
            return Task.FromResult(Save(documents, synchronizationData.User));
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        private bool Save(IList<DocumentBasicData> documentsToAdd, User user)
        {
            try
            {
                // An empty list opens no unit of work and counts as success.
                if (documentsToAdd.Count == 0)
                {
                    _logger.Debug("User has up-to-date history.");
                    return true;
                }

                // The entities are built, along with their read-only lookups, before the writable
                // unit of work is opened.
                var historyEntities = CreateHistoryEntities(user, documentsToAdd);
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    historyEntities.ForEach(h => unitOfWork.HistoryRepository.Save(h));
                    unitOfWork.Commit();
                }
                _logger.Debug($"History for {user.Id}/{user.Name} saved.");
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error saving {user.Id}/{user.Name} history.");
                throw;
            }
        }

        private List<History> CreateHistoryEntities(User user, IList<DocumentBasicData> documentsToAdd)
        {
            IList<Document> dbDocuments;

            // Only Nro is used for the lookup. The version in the input is ignored, and the newest
            // stored version is linked instead.
            var documentNros = documentsToAdd.Select(h => h.Nro).ToList();
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                dbDocuments = unitOfWork.DocumentRepository.GetNewestByNro(documentNros);
            }

            // Single throws when no database document, or more than one, has the entry's Nro. That
            // exception reaches Save's catch, which logs it and rethrows it. Only the user's Id is
            // copied into the new User, and the date is converted to UTC.
            return documentsToAdd.Select(x => new History
            {
                Date = x.Date.ToUniversalTime(),
                DocumentSipUrl = x.SipUrl,
                User = new User { Id = user.Id },
                Document = dbDocuments.Single(d => d.Nro == x.Nro)
            }).ToList();
        }
    }
}
