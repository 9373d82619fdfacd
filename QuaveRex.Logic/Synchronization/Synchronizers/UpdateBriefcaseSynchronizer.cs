/*
 * Replaces the synchronizing user's briefcase with the given documents. Inside one writable unit
 * of work, it deletes all of the user's briefcase entries. For a non-empty list, it hands the
 * documents to the synchronizer returned by the factory's
 * CreateNewDocumentsInBriefcaseSynchronizer. It then commits the deletion. An empty list leaves
 * the user with an empty briefcase. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class UpdateBriefcaseSynchronizer : ISynchronizer
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILogger _logger;

        public UpdateBriefcaseSynchronizer(ISynchronizerFactory synchronizerFactory, IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory)
        {
            _synchronizerFactory = synchronizerFactory;
            _unitOfWorkFactory = unitOfWorkFactory;
            _logger = loggerFactory.Create(GetType());
        }

        public Task Synchronize(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // The whole replacement runs before the completed task is created, so exceptions are
            // thrown directly from this call.
            return Task.FromResult(Save(documents, synchronizationData));
        }

        public async Task Synchronize(DocumentBasicData document, SynchronizationData synchronizationData)
        {
            await Synchronize(new List<DocumentBasicData> { document }, synchronizationData);
        }

        private bool Save(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            var user = synchronizationData.User;
            _logger.Debug($"Saving {user.Id}/{user.Name} new briefcase.");
            try
            {
                using (var unitOfWork = _unitOfWorkFactory.Create())
                {
                    // An empty list is not a no-op here: the existing briefcase is still deleted
                    // and committed.
                    if (documents.Count == 0)
                    {
                        RemoveCurrentUserBriefcase(unitOfWork, user);
                        unitOfWork.Commit();
                        _logger.Debug($"Removed {user.Id}/{user.Name} briefcase.");
                        return true;
                    }
                    // The deletion comes first, so the new entries are added to a cleared
                    // briefcase and not mixed with old ones.
                    RemoveCurrentUserBriefcase(unitOfWork, user);
                    // SaveNewBriefcase is not given this unitOfWork, so adding the documents is
                    // not part of the Commit on the next line.
                    SaveNewBriefcase(documents, synchronizationData);
                    unitOfWork.Commit();
                    _logger.Debug($"Briefcase for {user.Id}/{user.Name} saved.");
                }
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error saving {user.Id}/{user.Name} briefcase.");
                throw;
            }
        }

        private void SaveNewBriefcase(IList<DocumentBasicData> documents, SynchronizationData synchronizationData)
        {
            // The factory creates a fresh synchronizer on each call, and the full
            // SynchronizationData is passed along so it can read the user.
            var briefcaseSynchronizer = _synchronizerFactory.CreateNewDocumentsInBriefcaseSynchronizer();
            briefcaseSynchronizer.Synchronize(documents, synchronizationData);
        }

        private void RemoveCurrentUserBriefcase(IUnitOfWork unitOfWork, User user)
        {
            // The delete is keyed by the user's Id. The caller commits afterwards.
            unitOfWork.BriefcaseRepository.DeleteAll(user.Id);
        }
    }
}
