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

        private void ConvertNoteSpansToAnchors(XDocument document)
        {
            var elements = document.GetElementsByClassName("span", "fn-ref")
                                   .Where(e => e.Attribute("id")?.Value.Contains("ref-przyp_") ?? false)
                                   .ToList();
            foreach (XElement element in elements)
            {
                var a = new XElement("a");
                a.SetAttributeValue("class",element.Attribute("class").Value);
                a.SetAttributeValue(DocumentCustomAttributes.DataType, DocumentAnchorDataType.Tooltip.ToString());
                a.SetAttributeValue(DocumentCustomAttributes.DataValue, element.Attribute("id").Value.Split('_')[1]);
                a.SetValue(element.Value);

                element.ReplaceWith(a);
            }
        }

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
