/*
 * Answers yes/no questions about whether a document needs extra transformation steps. It judges
 * only by the main type and the type copied in at construction. Instances come from the
 * RequiresTransformationFor extensions, and each predicate is evaluated fresh on every call
 * without changing state.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Features
{
    public sealed class DocumentAdditionalTransformationsBuilder
    {
        private readonly DocumentMainType _documentMainType;
        private readonly DocumentType _documentType;

        internal DocumentAdditionalTransformationsBuilder(DocumentBasicData documentBasicData)
        {
            _documentMainType = documentBasicData.DocumentMainType;
            _documentType = documentBasicData.DocumentType;
        }

        internal DocumentAdditionalTransformationsBuilder(Document document)
        {
            _documentMainType = document.DocumentMainType;
            _documentType = document.DocumentType;
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, any Doctrine main type returns true whatever
        /// its type. Legislation returns true only when the type is not CommentaryAbstractText.
        /// </summary>
        public bool Title()
        {
            return _documentMainType.In(DocumentMainType.Legislation)
                   && _documentType.NotIn(DocumentType.CommentaryAbstractText)
                   || _documentMainType.In(DocumentMainType.Doctrine);
        }

        /// <summary>
        /// Builds on Title, so a Doctrine PapersInCollection document qualifies but a Jurisprudence
        /// one of the same type does not.
        /// </summary>
        public bool TitleWithAuthors()
        {
            return Title() && _documentType.In(DocumentType.ArticlesAndTranslationsInJournals, DocumentType.PapersInCollection);
        }

        /// <summary>
        /// Tests the document type, not the main type, against Jurisprudence and Doctrine.
        /// </summary>
        public bool JurisprudenceHeader()
        {
            return _documentType.In(DocumentType.Jurisprudence, DocumentType.Doctrine);
        }

        public bool FragmentedDocument()
        {
            return _documentType.In(DocumentType.ArticlesAndTranslationsInJournals);
        }

        public bool QaDocument()
        {
            return _documentType.In(DocumentType.QaInterpretedDocuments);
        }
    }
}
