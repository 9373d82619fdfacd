/*
 * Inserts a news item's abstract HTML at the top of the document body, inside a div with the
 * external-news-abstract-text class. A null abstract leaves the document unchanged. Any exception
 * during parsing or insertion is logged and swallowed, so a bad abstract never stops the rest of
 * the rendering.
 */
using System;
using System.Xml.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using QuaveRex.Common.Extensions;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class ExternalNewsAbstractTextTransformer : IExternalNewsAbstractTextTransformer
    {
        private readonly ILogger _logger;

        public ExternalNewsAbstractTextTransformer(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory.Create(GetType());
        }

        public void Transform(XDocument xDocument, Document document)
        {
            if (document.AbstractText == null)
            {
                return;
            }

            var documentNameSpace = xDocument.Root.Name.Namespace;

            try
            {
                // Wrapping the fragment in a div gives it a single root, so abstracts made of
                // several sibling elements or plain text can still be parsed as XML.
                var abstractTextElement = XElement.Parse("<div>" + document.AbstractText + "</div>");
                abstractTextElement.SetAttributeValue("class", "external-news-abstract-text");

                // Moves every parsed element into the host document's namespace. Elements left in
                // the empty namespace would be written out with xmlns="" and would not match the
                // host's elements.
                foreach (var subXElement in abstractTextElement.DescendantsAndSelf())
                {
                    subXElement.Name = documentNameSpace + subXElement.Name.LocalName;
                }

                // If there is no document-body div, this is null, AddFirst throws, and the catch
                // below logs it without changing the document.
                var documentBodyElement = xDocument.GetFirstOrDefaultElementByClassName("div", "document-body");
                documentBodyElement.AddFirst(abstractTextElement);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Couldn't handle abstract text for external news.");
            }
        }
    }
}
