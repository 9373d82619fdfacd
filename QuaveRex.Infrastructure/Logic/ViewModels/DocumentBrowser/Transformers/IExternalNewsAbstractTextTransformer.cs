/*
 * Transformer contract for external news abstract text, applied to an XDocument alongside a
 * Document entity.
 */
using System.Xml.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IExternalNewsAbstractTextTransformer
    {
        void Transform(XDocument xDocument, Document document);
    }
}
