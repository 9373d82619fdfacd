/*
 * Builds every synchronization task type, injecting the shared dependencies it received once at
 * construction so that callers need only pass per-task data such as a document or a list of
 * commentaries. Tasks that schedule follow-up work get this factory itself:
 * AddDocumentsBasicDataTask and CommentaryTask receive it as a constructor argument, and
 * UpdateDocumentsTask uses it as its concrete type. Each Create method returns a new instance,
 * while the single DocumentCleaner built here is shared by every UpdateDocumentsTask this factory
 * makes.
 */
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Logic.Synchronization.Synchronizers;
using System.Collections.Generic;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    internal class SynchronizationTaskFactory : ISynchronizationTaskFactory
    {
        private readonly ISynchronizerFactory _synchronizerFactory;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly ILoggerFactory _loggerFactory;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly INewDocumentsSource _newDocumentSource;
        private readonly IOutdatedDocumentsSource _outdatedDocumentsSource;
        private readonly IExistingDocumentsSource _existingDocumentsSource;
        private readonly INotSynchronizedDocumentsSource _notSynchronizedDocumentsSource;
        private readonly IOutdatedCommentariesSource _outdatedCommentariesSource;
        private readonly ISynchronizationNotificationsService _synchronizationNotificationsService;
        /// <summary>
        /// Built in the constructor rather than injected, and reused by all UpdateDocumentsTask
        /// instances from this factory.
        /// </summary>
        private readonly DocumentCleaner _documentCleaner;
        private readonly ISimpleCache _simpleCache;

        /// <summary>
        /// The global settings manager is used only to build the DocumentCleaner and is not stored.
        /// </summary>
        public SynchronizationTaskFactory(ISynchronizerFactory synchronizerFactory, IUnitOfWorkFactory unitOfWorkFactory,
            ILoggerFactory loggerFactory, IGlobalSettingsManager globalSettingsManager, IUserSettingsManager userSettingsManager,
            INewDocumentsSource newDocumentSource, IOutdatedDocumentsSource outdatedDocumentsSource,
            IExistingDocumentsSource existingDocumentsSource, INotSynchronizedDocumentsSource notSynchronizedDocumentsSource,
            IOutdatedCommentariesSource outdatedCommentariesSource, ISynchronizationNotificationsService synchronizationNotificationsService,
            ISimpleCache simpleCache)
        {
            _synchronizerFactory = synchronizerFactory;
            _unitOfWorkFactory = unitOfWorkFactory;
            _loggerFactory = loggerFactory;
            _userSettingsManager = userSettingsManager;
            _newDocumentSource = newDocumentSource;
            _outdatedDocumentsSource = outdatedDocumentsSource;
            _existingDocumentsSource = existingDocumentsSource;
            _notSynchronizedDocumentsSource = notSynchronizedDocumentsSource;
            _outdatedCommentariesSource = outdatedCommentariesSource;
            _synchronizationNotificationsService = synchronizationNotificationsService;
            _simpleCache = simpleCache;
            _documentCleaner = new DocumentCleaner(unitOfWorkFactory, loggerFactory, globalSettingsManager, userSettingsManager);
        }

        public ISynchronizationTask CreateAddDocumentsBasicDataTask()
        {
            // Passing this lets the new task create its detail and commentary follow-ups through
            // the same factory and dependencies.
            return new AddDocumentsBasicDataTask(this, _synchronizerFactory, _newDocumentSource, _notSynchronizedDocumentsSource,
                _userSettingsManager, _synchronizationNotificationsService);
        }

        public ISynchronizationTask CreateAddDocumentDetailsTask(DocumentBasicData document)
        {
            return new AddDocumentDetailsTask(_synchronizerFactory, _unitOfWorkFactory, document, _synchronizationNotificationsService);
        }

        public ISynchronizationTask CreateCommentaryTask(IList<DocumentBasicData> commentaries)
        {
            // Gets the factory as well, so the commentary task can create further tasks itself.
            return new CommentaryTask(_unitOfWorkFactory, this, _synchronizerFactory, commentaries);
        }

        public ISynchronizationTask CreateUpdateDocumentsTask()
        {
            // Passes this factory as its concrete type, matching the UpdateDocumentsTask
            // constructor, together with the shared cleaner.
            return new UpdateDocumentsTask(this, _documentCleaner, _outdatedDocumentsSource, _existingDocumentsSource, _outdatedCommentariesSource);
        }

        public ISynchronizationTask CreateUpdateDocumentTask(DocumentBasicData document)
        {
            return new UpdateDocumentTask(_synchronizerFactory, _unitOfWorkFactory, _synchronizationNotificationsService, document);
        }

        public ISynchronizationTask CreateUpdateHistoryAndBriefcaseTask()
        {
            return new UpdateHistoryAndBriefcaseTask(_synchronizerFactory, _loggerFactory, _userSettingsManager,
                _existingDocumentsSource, _simpleCache);
        }

        public ISynchronizationTask CreateFullCommentaryTask(DocumentBasicData commentary)
        {
            return new FullCommentaryTask(_synchronizerFactory, commentary, _synchronizationNotificationsService);
        }
    }
}
