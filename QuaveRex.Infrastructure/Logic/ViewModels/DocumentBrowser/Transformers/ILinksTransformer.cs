/*
 * Links transformer contract that takes a source XDocument and returns nothing.
 */
using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface ILinksTransformer
    {
        void Transform(XDocument sourceDocument);
    }
}
