/*
 * Metrics transformer contract that takes an XDocument together with a Document entity and returns
 * nothing.
 */
using System.Xml.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IMetricsTransformer
    {
        void Transform(XDocument xDocument, Document document);
    }
}
