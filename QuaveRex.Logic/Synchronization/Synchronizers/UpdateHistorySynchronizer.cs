using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    /// <summary>
    /// Replaces the user's whole history with the given documents.
    /// </summary>
    internal class UpdateHistorySynchronizer : ISynchronizer
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;

        public UpdateHistorySynchronizer(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(GetType());
        }

        public Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // Save runs synchronously before the task is created, so its exceptions are thrown by
            // this call itself rather than through the returned task.
            return Task.FromResult(Save(documents, synchronizationData.User));
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        private bool Save(IList<DocumentBasicData> documents, User user)
        {
            _logger.Debug($"Saving {user.Id}/{user.Name} new history.");
            try
            {
                using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
                {
                    // An empty list still deletes the stored history, so it clears the history
                    // instead of leaving it untouched.
                    if (documents.Count == 0)
                    {
                        RemoveCurrentUserHistory(user, unitOfWork);
                        unitOfWork.Commit();
                        _logger.Debug($"Removed {user.Id}/{user.Name} history.");
                        return true;
                    }

                    RemoveCurrentUserHistory(user, unitOfWork);
                    SaveNewHistory(documents, user, unitOfWork);
                    unitOfWork.Commit();
                    _logger.Debug($"History for {user.Id}/{user.Name} saved.");
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error saving {user.Id}/{user.Name} history.");
                throw;
            }
        }

        private void SaveNewHistory(IList<DocumentBasicData> documents, User user, IUnitOfWork unitOfWork)
        {
            List<long> documentNumbers = documents.Select(h => h.Nro).ToList();
            IList<Document> dbDocuments = unitOfWork.DocumentRepository.GetNewestByNro(documentNumbers);
            // Single throws when a number matches no newest document or more than one, which skips
            // the commit in Save.
            documents.Select(x => new History
            {
                Date = x.Date.ToUniversalTime(),
                DocumentSipUrl = x.SipUrl,
                User = new User { Id = user.Id },
                Document = dbDocuments.Single(d => d.Nro == x.Nro)
            }).ToList()
                .ForEach(h => unitOfWork.HistoryRepository.Save(h));
        }

        private void RemoveCurrentUserHistory(User user, IUnitOfWork unitOfWork)
        {
            unitOfWork.HistoryRepository.DeleteAll(user.Id);
        }
    }
}
