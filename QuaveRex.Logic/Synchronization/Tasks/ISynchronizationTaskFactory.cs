/*
 * Contract for creating each kind of synchronization task. Some tasks are created without
 * arguments, while others are bound to one document or to a list of commentaries.
 */
using QuaveRex.Infrastructure.Logic.Synchronization;
using System.Collections.Generic;

namespace QuaveRex.Logic.Synchronization.Tasks
{
    interface ISynchronizationTaskFactory
    {
        ISynchronizationTask CreateAddDocumentsBasicDataTask();
        /// <summary>
        /// Binds the task to a single document's basic data, as do the update and full commentary
        /// variants.
        /// </summary>
        ISynchronizationTask CreateAddDocumentDetailsTask(DocumentBasicData document);
        ISynchronizationTask CreateCommentaryTask(IList<DocumentBasicData> commentaries);
        ISynchronizationTask CreateUpdateDocumentsTask();
        ISynchronizationTask CreateUpdateDocumentTask(DocumentBasicData document);
        ISynchronizationTask CreateUpdateHistoryAndBriefcaseTask();
        ISynchronizationTask CreateFullCommentaryTask(DocumentBasicData commentary);
    }
}
