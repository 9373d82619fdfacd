/*
 * Transformer contract applied to an XDocument for the fragment identified by fragmentId.
 */
using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IFragmentedDocumentTransformer
    {
        void Transform(XDocument xDocument, string fragmentId);
    }
}
