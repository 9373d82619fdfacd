/*
 * Turns footnote reference spans into tooltip anchors, then tags the footnote container divs with
 * hidden-print; the two steps act on different elements.
 */
using System.Xml.Linq;
using System.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class NotesTransformer : INotesTransformer
    {
        public void Transform(XDocument document)
        {
            ConvertNoteSpansToAnchors(document);
            HideFootnotesContainer(document);
        }

        /// <summary>
        /// Only fn-ref spans whose id contains "ref-przyp_" are converted. The list is materialized
        /// first because ReplaceWith alters the tree being queried. Each anchor keeps the span's
        /// class and gets the Tooltip data type. Its data value is the id segment after the first
        /// underscore, e.g. "ref-przyp_12" gives "12". Its text is the span's flattened text, so
        /// child markup is dropped.
        /// </summary>
        private void ConvertNoteSpansToAnchors(XDocument document)
        {
            var elements = document.GetElementsByClassName("span", "fn-ref")
                                   .Where(e => e.Attribute("id")?.Value.Contains("ref-przyp_") ?? false)
                                   .ToList();
            foreach (XElement element in elements)
            {
                var anchor = new XElement("a");
                anchor.SetAttributeValue("class",element.Attribute("class").Value);
                anchor.SetAttributeValue(DocumentCustomAttributes.DataType, DocumentAnchorDataType.Tooltip.ToString());
                anchor.SetAttributeValue(DocumentCustomAttributes.DataValue, element.Attribute("id").Value.Split('_')[1]);
                anchor.SetValue(element.Value);

                element.ReplaceWith(anchor);
            }
        }

        /// <summary>
        /// Each fn-cnt div gets hidden-print through AppendClass.
        /// </summary>
        private void HideFootnotesContainer(XDocument document)
        {
            foreach (XElement element in document.GetElementsByClassName("div", "fn-cnt"))
            {
                if (element == null)
                    continue;
                element.AppendClass("hidden-print");
            }
        }
    }
}
