/*
 * Adds the publication title as a centred h2 heading, optionally prefixed with the publication
 * authors. The heading goes right after the metrics div when one exists, and otherwise first in
 * the document body. It is built in the root's namespace so it matches the surrounding markup.
 */
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class PublicationDocumentHeaderTransformer : IPublicationDocumentHeaderTransformer
    {
        public void Transform(XDocument xDocument, Document document, bool includeAuthors)
        {
            string headerContent = document.Title;

            // Whitespace-only authors are treated as missing. For example, authors "A. Nowak" and
            // title "Tax Law" give "A. Nowak, Tax Law".
            if (includeAuthors && !string.IsNullOrWhiteSpace(document.PublicationAuthors))
                headerContent = $"{document.PublicationAuthors}, {headerContent}";

            // Value sets text content, so characters such as < in the title are escaped.
            var headerXElement = new XElement(xDocument.Root.Name.Namespace + "h2")
                { Value = headerContent };
            headerXElement.AppendClass("title");
            headerXElement.AppendClass("text-center");

            var elementContainingMetrics = xDocument.GetFirstOrDefaultElementByClassName("div", "metrics");

            if (elementContainingMetrics != null)
            {
                elementContainingMetrics.AddAfterSelf(headerXElement);
            }
            else
            {
                var documentBodyElement = xDocument.GetFirstOrDefaultElementByClassName("div", "document-body");
                documentBodyElement.AddFirst(headerXElement);
            }
        }
    }
}
