/*
 * Puts a jurisprudence header at the top of the document body. The header lists the ruling type,
 * author, issue date, signature and short title, each in its own paragraph with its own class.
 * _xNamespace is set at the start of each Transform call so the new elements match the document's
 * namespace. Paragraphs are always created, and a null value becomes empty text.
 */
using System.Linq;
using System.Xml.Linq;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class JurisprudenceDocumentHeaderTransformer : IJurisprudenceDocumentHeaderTransformer
    {
        private XNamespace _xNamespace;

        public void Transform(XDocument xDocument, Document document)
        {
            _xNamespace = xDocument.Root.Name.Namespace;
            // Single throws unless exactly one document-body div exists.
            var documentBodyElement = xDocument.GetElementsByClassName("div", "document-body").Single();
            var jurisprudenceHeader = BuildJurisprudenceHeader(document);
            documentBodyElement.AddFirst(jurisprudenceHeader);
        }

        private XElement BuildJurisprudenceHeader(Document document)
        {
            var jurisprudenceHeader = new XElement(_xNamespace + "div");
            jurisprudenceHeader.Add(CreateParagraph("jurisprudence-type", CapitalizeFirstLetterOfEveryWord(document.DocumentSubtype)));
            jurisprudenceHeader.Add(CreateParagraph("jurisprudence-author", CapitalizeFirstLetterOfEveryWord(document.Authors)));
            // A null IssueDate skips the UTC conversion and passes null to string.Format, which
            // leaves that placeholder empty.
            jurisprudenceHeader.Add(CreateParagraph("jurisprudence-issueDate", string.Format(Resources.DocumentBrowser.JurisprudenceIssueDateFormat, document.IssueDate?.ConvertFromUtc())));
            jurisprudenceHeader.Add(CreateParagraph("jurisprudence-signature", document.Signature));
            jurisprudenceHeader.Add(CreateParagraph("jurisprudence-title", document.JurisprudenceSimpleTitle));
            jurisprudenceHeader.SetAttributeValue("class", "jurisprudence metric");
            return jurisprudenceHeader;
        }

        /// <summary>
        /// Setting Value stores content as text, so markup in the data is escaped rather than
        /// parsed.
        /// </summary>
        private XElement CreateParagraph(string @class, string content)
        {
            var element = new XElement(_xNamespace + "p");
            element.SetAttributeValue("class", @class);
            element.Value = content ?? string.Empty;
            return element;
        }

        private string CapitalizeFirstLetterOfEveryWord(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Splitting on spaces with RemoveEmptyEntries and joining with single spaces collapses
            // runs of spaces. For example, "sąd  najwyższy" becomes "Sąd Najwyższy".
            var words = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            return string.Join(" ", words.Select(GetWordWithFirstLetterCapitalized));
        }

        private string GetWordWithFirstLetterCapitalized(string word)
        {
            if (word.Length == 1)
            {
                return word;
            }

            // Only the first character is uppercased, and the rest of the word keeps its original
            // casing.
            return char.ToUpper(word[0]) + word.Substring(1);
        }
    }
}
