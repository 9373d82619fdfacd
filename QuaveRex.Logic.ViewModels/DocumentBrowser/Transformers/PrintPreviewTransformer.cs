/*
 * Adjusts a rendered document tree for printing. The ribbon div is always tagged hidden-print, and
 * every anchor is flattened to plain text. The metrics panel and the footnote markers and
 * containers are tagged too, unless the caller asks to show them. The tree is held in a field only
 * for the duration of the call.
 */
using System.Xml.Linq;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Common.Extensions;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class PrintPreviewTransformer : Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers.IPrintPreviewTransformer
    {
        private XDocument _workingDocument;

        /// <summary>
        /// Ribbon and hyperlink handling run on every call; the two flags only decide whether the
        /// metrics and footnote steps run.
        /// </summary>
        public void Transform(XDocument document, bool showMetrics, bool showFootnotes)
        {
            _workingDocument = document;

            HideRibbon();
            TransformHyperlinks();

            if (!showMetrics)
                HideMetrics();
            if (!showFootnotes)
                HideFootnotes();
        }

        /// <summary>
        /// Only the first div.metrics is tagged; a tree without one is left as it is.
        /// </summary>
        private void HideMetrics()
        {
            var metricsElement = _workingDocument.GetFirstOrDefaultElementByClassName("div", "metrics");
            if (metricsElement == null)
                return;
            metricsElement.AppendClass("hidden-print");
        }

        private void HideRibbon()
        {
            var ribbonElement = _workingDocument.GetFirstOrDefaultElementByClassName("div", "metrics-ribbon");
            if (ribbonElement == null)
                return;
            ribbonElement.AppendClass("hidden-print");
        }

        /// <summary>
        /// Tags both the fn-ref markers in the text and the fn-cnt containers, so both are covered
        /// by hidden-print.
        /// </summary>
        private void HideFootnotes()
        {
            _workingDocument.GetElementsByClassName("span", "fn-ref").ForEach(s => s.AppendClass("hidden-print"));
            _workingDocument.GetElementsByClassName("div", "fn-cnt").ForEach(d => d.AppendClass("hidden-print"));
        }

        /// <summary>
        /// Each anchor is replaced by a text node holding its text, so no links remain. An anchor
        /// with class picture also gets the SkippedGraphics resource text appended after its own
        /// text.
        /// </summary>
        private void TransformHyperlinks()
        {
            foreach (XElement element in _workingDocument.GetElementsByTagName("a"))
            {
                var newValue = element.Value + (element.HasClass("picture") ? Resources.DocumentBrowser.SkippedGraphics : string.Empty);
                element.ReplaceWith(newValue);
            }
        }
    }
}
