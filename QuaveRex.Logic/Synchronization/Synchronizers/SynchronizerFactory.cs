/*
 * Creates synchronizer instances, each wired with the subset of services it needs from the
 * dependencies injected once into this factory. Every Create call returns a new object, so callers
 * never share synchronizer state between runs. The generic argument of each returned ISynchronizer
 * names the data it works with, such as a single Document, a list of documents, a DocumentHistory
 * or a list of theses. The non-generic ones take no typed payload. Only the briefcase update
 * synchronizer also receives the factory itself.
 */
using System.Collections.Generic;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class SynchronizerFactory : ISynchronizerFactory
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly ITelreRexService _telreRexService;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        private readonly ISimpleCache _simpleCache;

        /// <summary>
        /// The dependencies are stored as given, with no null checks. They are held for the
        /// factory's lifetime and passed on to the synchronizers built below.
        /// </summary>
        public SynchronizerFactory(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, 
            IUserSettingsManager userSettingsManager, ITelreRexService telreRexService, 
            ISynchronizationNotificationsService synchronizationNotificationsService, 
            ISimpleCache simpleCache)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _loggerFactory = loggerFactory;
            _telreRexService = telreRexService;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _simpleCache = simpleCache;
            _userSettingsManager = userSettingsManager;
        }

        public ISynchronizer<Document> CreateCommentaryHistorySynchronizer()
        {
            return new CommentaryHistorySynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        public ISynchronizer<List<Document>> CreateCommentaryTableOfContentsSynchronizer()
        {
            return new CommentaryTableOfContentsSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        public ISynchronizer CreateFullCommentarySynchronizer()
        {
            return new FullCommentarySynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        /// <summary>
        /// The content and fragmented-document synchronizers are the ones given the notification
        /// service, alongside the unit of work, logger and remote service.
        /// </summary>
        public ISynchronizer<Document> CreateDocumentContentSynchronizer()
        {
            return new DocumentContentSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService, _synchronizationNotificationsService);
        }

        public ISynchronizer<Document> CreateDocumentTableOfContentsSynchronizer()
        {
            return new DocumentTableOfContentsSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        /// <summary>
        /// History synchronization is the only one that receives the simple cache.
        /// </summary>
        public ISynchronizer<DocumentHistory> CreateDocumentHistorySynchronizer()
        {
            return new DocumentHistorySynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService, _simpleCache);
        }

        public ISynchronizer<Document> CreateDocumentMetadataSynchronizer()
        {
            return new DocumentMetadataSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        public ISynchronizer<Document> CreateFragmentedDocumentSynchronizer()
        {
            return new FragmentedDocumentSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService, _synchronizationNotificationsService);
        }

        /// <summary>
        /// The new-document and update synchronizers get no remote service, only database and
        /// logging access.
        /// </summary>
        public ISynchronizer CreateNewDocumentsInHistorySynchronizer()
        {
            return new NewDocumentInHistorySynchronizer(_unitOfWorkFactory, _loggerFactory);
        }

        public ISynchronizer CreateNewDocumentsInBriefcaseSynchronizer()
        {
            return new NewDocumentsInBriefcaseSynchronizer(_unitOfWorkFactory, _loggerFactory);
        }

        public ISynchronizer<IList<Thesis>> CreateThesisSynchronizer()
        {
            return new ThesisSynchronizer(_unitOfWorkFactory, _loggerFactory, _telreRexService);
        }

        public ISynchronizer CreateUpdateHistorySynchronizer()
        {
            return new UpdateHistorySynchronizer(_unitOfWorkFactory, _loggerFactory);
        }

        /// <summary>
        /// Passes this factory so the briefcase updater can create other synchronizers that share
        /// the same dependencies.
        /// </summary>
        public ISynchronizer CreateUpdateBriefcaseSynchronizer()
        {
            return new UpdateBriefcaseSynchronizer(this, _unitOfWorkFactory, _loggerFactory);
        }
    }
}
