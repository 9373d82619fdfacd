/*
 * Print-preview transformer contract; its flags come metrics first, then footnotes, the reverse of
 * IDocumentTransformer.SetPrintPreview.
 */
using System.Xml.Linq;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    public interface IPrintPreviewTransformer
    {
        void Transform(XDocument xDocument, bool showMetrics, bool showFootnotes);
    }
}
