/*
 * Adds headings for the question, answer and justification sections of a Q&A document. Each
 * heading goes directly before the div carrying that section's class and is skipped when that div
 * is not found. The question and answer headings are uppercased, while the justification heading
 * keeps the resource's casing.
 */
using System.Xml.Linq;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class QaDocumentTransformer : IQaDocumentTransformer
    {
        public void Transform(XDocument xDocument)
        {
            InsertQuestionHeader(xDocument);
            InsertAnswerHeader(xDocument);
            InsertJustificationHeader(xDocument);
        }

        private void InsertQuestionHeader(XDocument xDocument)
        {
            InsertHeader(xDocument, "qa_q", Resources.QaDocumentTransformer.QuestionHeader.ToUpper());
        }

        private void InsertAnswerHeader(XDocument xDocument)
        {
            InsertHeader(xDocument, "qa_a", Resources.QaDocumentTransformer.AnswerHeader.ToUpper());
        }

        private void InsertJustificationHeader(XDocument xDocument)
        {
            InsertHeader(xDocument, "qa_a-just", Resources.QaDocumentTransformer.JustificationHeader);
        }

        /// <summary>
        /// Adds nothing when no div with the given class is found, so a document without an answer
        /// or justification simply gets fewer headings.
        /// </summary>
        private void InsertHeader(XDocument xDocument, string insertBeforeElementWithClass, string text)
        {
            var insertBeforePoint = xDocument.GetSingleOrDefaultElementByClassName("div", insertBeforeElementWithClass);

            if (insertBeforePoint == null)
            {
                return;
            }

            var headerElement = new XElement("h2", text);

            insertBeforePoint.AddBeforeSelf(headerElement);
        }
    }
}
