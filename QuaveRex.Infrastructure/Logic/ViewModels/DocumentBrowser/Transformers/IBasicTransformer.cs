/*
 * Contract for a transformer that takes an XDocument and returns nothing.
 */
using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IBasicTransformer
    {
        void Transform(XDocument document);
    }
}
