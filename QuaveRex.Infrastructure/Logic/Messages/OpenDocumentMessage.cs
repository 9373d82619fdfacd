/*
 * Carries a document identifier and a table-of-contents flag, both set only through the
 * constructor and read-only to other code afterwards.
 */
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;

namespace QuaveRex.Infrastructure.Logic.Messages
{
    public class OpenDocumentMessage
    {
        public DocumentIdentifier Document { get; private set; }

        public bool IsTableOfContentsHit { get; private set; }

        /// <summary>
        /// Callers that pass only the document get a flag of false.
        /// </summary>
        public OpenDocumentMessage(DocumentIdentifier document, bool isTableOfContentsHit = false)
        {
            Document = document;
            IsTableOfContentsHit = isTableOfContentsHit;
        }
    }
}
