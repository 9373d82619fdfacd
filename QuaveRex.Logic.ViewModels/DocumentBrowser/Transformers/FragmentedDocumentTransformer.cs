/*
 * Keeps only the requested fragment of a fragmented document. It removes every div with class
 * document-fragment whose id differs from the given id, including such divs that have no id at
 * all. ToList takes a snapshot of the matches before the in-place removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class FragmentedDocumentTransformer : IFragmentedDocumentTransformer
    {
        public void Transform(XDocument xDocument, string fragmentId)
        {
            RemoveUnnecessaryFragments(xDocument, fragmentId);
        }

        private void RemoveUnnecessaryFragments(XDocument xDocument, string fragmentId)
        {
            xDocument.GetElementsByClassName("div", "document-fragment")
                .Where(x => x.Attribute("id")?.Value != fragmentId).ToList().ForEach(x => x.Remove());
        }
    }
}
