/*
 * Inserts a publication's abstract HTML at the top of the document body, in a div with the
 * abstract-text class. Nothing happens when the abstract is null. The abstract is parsed and its
 * elements are moved into the host document's namespace, and any error along the way is logged
 * instead of thrown.
 */
using System;
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class PublicationAbstractTextTransformer : IPublicationAbstractTextTransformer
    {
        private readonly ILogger _logger;

        public PublicationAbstractTextTransformer(ILoggerFactory loggerFactory)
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
                // The wrapping div gives the fragment one root element, so sibling elements or
                // bare text in the abstract still parse.
                var abstractTextElement = XElement.Parse("<div>" + document.AbstractText + "</div>");
                abstractTextElement.SetAttributeValue("class", "abstract-text");

                // Moving the elements into the root namespace keeps them consistent with the host
                // markup and avoids empty xmlns declarations in the output.
                foreach (var subXElement in abstractTextElement.DescendantsAndSelf())
                {
                    subXElement.Name = documentNameSpace + subXElement.Name.LocalName;
                }

                // A missing body div makes AddFirst throw, and the catch below logs that as well.
                var documentBodyElement = xDocument.GetFirstOrDefaultElementByClassName("div", "document-body");
                documentBodyElement.AddFirst(abstractTextElement);
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Couldn't handle abstract text for publication.");
            }
        }
    }
}
