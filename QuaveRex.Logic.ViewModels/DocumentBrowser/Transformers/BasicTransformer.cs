/*
 * Normalizes a parsed HTML document in place before it is displayed or printed. Transform runs
 * four passes in a fixed order on the same XDocument. Self-closing elements are expanded, images
 * without an inline data source are dropped, and the body's child elements are moved into one
 * container div. Last, a head with meta tags and two style elements is inserted before the body.
 * The print style is filled from an embedded resource read through the injected reader, and the
 * other style element is left empty for the caller to fill.
 */
using System.Linq;
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class BasicTransformer : IBasicTransformer
    {
        private const string PrinterStyle = "QuaveRex.Assets.Files.DocumentPrinterStyle.css";

        private readonly IResourceContentReader _resourceContentReader;

        public BasicTransformer(IResourceContentReader resourceContentReader)
        {
            _resourceContentReader = resourceContentReader;
        }

        public void Transform(XDocument document)
        {
            ClearEmptyElements(document);
            RemoveNonDataUriImages(document);
            WrapBodyIntoContainer(document);
            // The head is built after ClearEmptyElements has run, so that pass does not expand its
            // still-empty style element.
            AddHeadSection(document);
        }

        private void ClearEmptyElements(XDocument document)
        {
            // Assigning an empty string to a self-closing element gives it empty content, so it
            // serializes as, for example, <div></div> instead of <div/>.
            foreach (var element in document.DescendantNodes().OfType<XElement>().Where(x => x.IsEmpty))
                element.Value = string.Empty;
        }

        private void RemoveNonDataUriImages(XDocument document)
        {
            // An image is kept when it has no src or when its first src value starts with "data:".
            // For example, src="data:image/png;base64,..." stays and src="img/a.png" is removed.
            // ToList takes a snapshot of the matches so that removing them does not disturb the
            // lazy Descendants query.
            document
                .Descendants()
                .Where(e => e.Name.LocalName == "img" && e.Attributes("src").Any())
                .Where(e => !e.Attributes("src").First().Value.StartsWith("data:"))
                .ToList()
                .ForEach(e => e.Remove());
        }

        private void WrapBodyIntoContainer(XDocument document)
        {
            var body = document.Root.DescendantsAndSelf().FirstOrDefault(element => element.Name.LocalName == "body");
            var container = new XElement(document.Root.Name.Namespace + "div");
            container.SetAttributeValue("class", "document-body");

            // Only child elements are moved. Text nodes directly under body stay where they are
            // and end up before the container, which is appended at the end. The ToList snapshot
            // is needed because the loop detaches the elements it enumerates.
            foreach (var element in body.Elements().ToList())
            {
                element.Remove();
                container.Add(element);
            }

            body.Add(container);
        }

        private void AddHeadSection(XDocument document)
        {
            var @namespace = document.Root.Name.Namespace;
            var head = new XElement("head");
            var meta = new XElement("meta");

            meta.SetAttributeValue("http-equiv", "X-UA-Compatible");
            meta.SetAttributeValue("content", "IE=8");
            head.Add(meta);

            meta = new XElement("meta");

            meta.SetAttributeValue("http-equiv", "Content-Type");
            meta.SetAttributeValue("content", "text/xhtml; charset=UTF-8");
            head.Add(meta);

            var style = new XElement(@namespace + "style");

            style.SetAttributeValue("type", "text/css");
            style.SetAttributeValue("media", "all");
            head.Add(style);

            style = new XElement(@namespace + "style");

            style.SetAttributeValue("type", "text/css");
            style.SetAttributeValue("media", "print");
            // Only the media="print" style gets CSS here. The earlier media="all" style stays
            // empty until DocumentTransformer.SetStyle writes into a style element it looks up by
            // tag name.
            style.Value = _resourceContentReader.Read(PrinterStyle);
            head.Add(style);

            // The head becomes the previous sibling of the first body in the root element's
            // namespace, and First throws if there is none.
            document.Descendants(@namespace + "body").First().AddBeforeSelf(head);
        }
    }
}
