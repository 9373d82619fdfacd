/*
 * Factory contract that creates one synchronizer per kind of synchronized data: commentaries,
 * document content, tables of contents, history, metadata, fragments, theses, and new or updated
 * history and briefcase documents. Factories with a type argument return ISynchronizer<T>, which
 * exposes Download and Save for that payload. The others return the plain ISynchronizer, which
 * offers only Synchronize.
 */
using System.Collections.Generic;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.Synchronization
{
    public interface ISynchronizerFactory
    {
        ISynchronizer<Document> CreateCommentaryHistorySynchronizer();

        /// <summary>
        /// Its payload is a List&lt;Document&gt;, so one Download yields several documents rather
        /// than one.
        /// </summary>
        ISynchronizer<List<Document>> CreateCommentaryTableOfContentsSynchronizer();

        ISynchronizer CreateFullCommentarySynchronizer();

        ISynchronizer<Document> CreateDocumentContentSynchronizer();

        ISynchronizer<Document> CreateDocumentTableOfContentsSynchronizer();

        ISynchronizer<DocumentHistory> CreateDocumentHistorySynchronizer();

        ISynchronizer<Document> CreateDocumentMetadataSynchronizer();

        ISynchronizer<Document> CreateFragmentedDocumentSynchronizer();

        ISynchronizer CreateNewDocumentsInHistorySynchronizer();

        ISynchronizer CreateNewDocumentsInBriefcaseSynchronizer();

        ISynchronizer<IList<Thesis>> CreateThesisSynchronizer();

        ISynchronizer CreateUpdateHistorySynchronizer();
        
        ISynchronizer CreateUpdateBriefcaseSynchronizer();
    }
}
