/*
 * Inserts thesis blocks into a document and returns the result as unformatted XML text. Transform
 * stores the document, its namespace and the theses sorted by Nro then Version in fields.
 * InsertTheses and the wrapping helpers read those fields, so they are only valid during a
 * Transform call. Theses with empty content are skipped. Each remaining thesis becomes a container
 * holding a numbered h2 label, an optional validity badge, and the thesis body taken from its own
 * parsed HTML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class ThesisTransformer : IThesisTransformer
    {
        private XDocument _document;
        private XNamespace _namespace;
        private List<Thesis> _theses;

        public string Transform(XDocument document, IList<Thesis> theses)
        {
            _document = document;
            _namespace = _document.Root.Name.Namespace;
            _theses = theses.OrderBy(t => t.Nro).ThenBy(t => t.Version).ToList();

            InsertTheses();

            return _document.ToString(SaveOptions.DisableFormatting);
        }

        private void InsertTheses()
        {
            // Theses are placed right after the metrics div when one exists, and otherwise at the
            // start of the document body.
            XElement insertAfterPoint = _document.GetFirstOrDefaultElementByClassName("div", "metrics");
            XElement insertBeforePoint = _document.GetFirstOrDefaultElementByClassName("div", "document-body");

            // Each insert lands directly after metrics or first in the body, which pushes earlier
            // inserts down. For sorted theses 1, 2, 3, inserting 3, then 2, then 1 leaves them in
            // the order 1, 2, 3.
            _theses.Reverse(); // Theses has to be inserted in reversed order

            var thesesWithContent = _theses
                .Where(t => !string.IsNullOrEmpty(t.Content))
                .ToList();

            // The counter counts down from the last thesis that has content. With three such
            // theses it starts at 2, so the first one inserted is labelled 3. Theses with empty
            // content do not use up a number.
            int nextThesisNumber = thesesWithContent.Count - 1;

            foreach (Thesis thesis in thesesWithContent)
            {
                // Each thesis's Content must be a complete XML document, and XDocument.Parse
                // throws otherwise.
                var thesisContentElement = ExtractThesisContent(XDocument.Parse(thesis.Content));
                var thesisContainer = WrapThesisInThesisContainer(thesis, thesisContentElement,
                    nextThesisNumber, thesesWithContent.Count > 1);

                if (insertAfterPoint != null)
                {
                    insertAfterPoint.AddAfterSelf(thesisContainer);
                }
                else
                {
                    insertBeforePoint.AddFirst(thesisContainer);
                }

                nextThesisNumber -= 1;
            }
        }

        /// <summary>
        /// Uses a copy of the j_th div when there is one. Otherwise it copies every child of body
        /// into a new div in the thesis document's default namespace.
        /// </summary>
        private XElement ExtractThesisContent(XDocument thesisDocument)
        {
            XElement thesisXElement = thesisDocument
                .GetSingleOrDefaultElementByClassName("div", "j_th");

            if (thesisXElement != null)
            {
                return new XElement(thesisXElement);
            }

            thesisXElement = new XElement(thesisDocument.Root.GetDefaultNamespace() + "div");

            var body = thesisDocument.GetSingleElementByTagName("body");
            foreach (XElement xElement in body.Elements())
            {
                thesisXElement.Add(new XElement(xElement));
            }

            return thesisXElement;
        }

        private XElement WrapThesisInThesisContainer(Thesis thesis, XElement thesisContentElement, int thesisNumber, bool hasMultipleTheses)
        {
            var container = new XElement(_namespace + "div");

            var header = new XElement(_namespace + "h2"); 
           
            // The number is shown only when more than one thesis has content, so a single thesis
            // gets only the label followed by a trailing space.
            var label = new XElement(_namespace + "span", $"{Resources.ThesisTransformer.ThesisLabel}{(hasMultipleTheses?$" {(thesisNumber + 1)}":string.Empty)} ");
            header.Add(label);
            AddThesisValidityLabelToHeader(header, thesis.Validity);

            // The id is built from the thesis number and version, for example "thesis_5_2_1" for
            // Nro 5, Version 2.
            container.SetAttributeValue("id", $"thesis_{thesis.Nro}_{thesis.Version}_1");
            container.AppendClass("thesis-container");
            container.Add(header);
            container.Add(thesisContentElement);

            return container;
        }

        /// <summary>
        /// A null validity adds no badge to the header.
        /// </summary>
        private void AddThesisValidityLabelToHeader(XElement thesisHeader, ObjectValidity? thesisValidity)
        {
            if (thesisValidity == null)
            {
                return;
            }
            
            var thesisValidityLabel = GetThesisValidityLabel(thesisValidity.Value);
            thesisHeader.Add(thesisValidityLabel);
        }

        private XElement GetThesisValidityLabel(ObjectValidity thesisValidity)
        {
            var element = new XElement(_namespace + "span");
            // The CSS class uses the lowercased enum name, for example "thesis-validity
            // thesis-archive" for Archive.
            var cssClass = "thesis-validity thesis-" + thesisValidity.ToString().ToLower();
            element.AppendClass(cssClass);
            element.Value = GetThesisValidityMessage(thesisValidity);

            return element;
        }

        private string GetThesisValidityMessage(ObjectValidity validity)
        {
            switch (validity)
            {
                case ObjectValidity.NotEvaluated:
                    return Resources.ThesisTransformer.ThesisValidity_NotEvaluated;
                case ObjectValidity.Archive:
                    return Resources.ThesisTransformer.ThesisValidity_Archive;
                case ObjectValidity.Actual:
                    return Resources.ThesisTransformer.ThesisValidity_Actual;
                // Any validity value other than the three handled cases throws
                // ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(validity), validity, null);
            }
        }
    }
}
