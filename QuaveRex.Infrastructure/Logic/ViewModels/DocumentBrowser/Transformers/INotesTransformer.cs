using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    /// <summary>
    /// Transforms publication footnotes
    /// </summary>
    public interface INotesTransformer
    {
        /// <summary>
        /// Transforms footnotes
        /// </summary>
        /// <param name="document">document</param>
        void Transform(XDocument document);
    }
}
