/*
 * Thesis transformer contract that, unlike the other transformers, returns a string built from the
 * XDocument and the theses list.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IThesisTransformer
    {
        string Transform(XDocument document, IList<Thesis> theses);
    }
}
