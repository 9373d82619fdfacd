/*
 * Decides which optional content parts a document has, judged from the main type and type copied
 * in at construction. ThesisSynchronizer uses Theses to pick the documents it processes.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Features
{
    public sealed class DocumentFeatureSupportBuilder
    {
        private readonly DocumentMainType _documentMainType;
        private readonly DocumentType _documentType;

        internal DocumentFeatureSupportBuilder(DocumentBasicData documentBasicData)
        {
            _documentMainType = documentBasicData.DocumentMainType;
            _documentType = documentBasicData.DocumentType;
        }

        internal DocumentFeatureSupportBuilder(Document document)
        {
            _documentMainType = document.DocumentMainType;
            _documentType = document.DocumentType;
        }

        /// <summary>
        /// &amp;&amp; binds before ||, so Doctrine always qualifies. Legislation is excluded when
        /// its type is CommentaryAbstractText or ArticlesAndTranslationsInJournals.
        /// </summary>
        public bool AbstractText()
        {
            return _documentMainType.In(DocumentMainType.Legislation)
                   && _documentType.NotIn(DocumentType.CommentaryAbstractText, DocumentType.ArticlesAndTranslationsInJournals)
                   || _documentMainType.In(DocumentMainType.Doctrine);
        }

        /// <summary>
        /// Ignores the main type entirely and returns false only for those two types.
        /// </summary>
        public bool TableOfContents()
        {
            return _documentType.NotIn(DocumentType.CommentaryAbstractText, DocumentType.ArticlesAndTranslationsInJournals);
        }

        /// <summary>
        /// Keyed on the main type, so every Jurisprudence document qualifies regardless of its
        /// type.
        /// </summary>
        public bool Theses()
        {
            return _documentMainType.In(DocumentMainType.Jurisprudence);
        }
    }
}
