/*
 * Transformer contract that takes a single XDocument and returns nothing.
 */
using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IQaDocumentTransformer
    {
        void Transform(XDocument xDocument);
    }
}
