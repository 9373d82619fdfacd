/*
 * Builds the HTML shown in the document browser from a stored document's markup and keeps
 * per-document state for later changes. Load parses the escaped HTML into a source tree that stays
 * untouched and deep-copies it into a working tree. It then runs the full chain of transformers on
 * the copy and prepares a text search over the result. Later calls change these trees through
 * style updates, search highlighting and print preview; the preview is built as a fresh copy of
 * the source with a shorter chain of transformers. ToString serializes the print preview when one
 * exists and the working tree otherwise, and DocumentTransformed tells listeners to re-read that
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;
using QuaveRex.Logic.Synchronization.Features;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class DocumentTransformer : IDocumentTransformer
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IBasicTransformer _basicTransformer;
        private readonly IPublicationAbstractTextTransformer _publicationAbstractTextTransformer;
        private readonly IExternalNewsAbstractTextTransformer _externalNewsAbstractTextTransformer;
        private readonly INotesTransformer _notesTransformer;
        private readonly ILinksTransformer _linksTransformer;
        private readonly IMetricsTransformer _metricsTransformer;
        private readonly IPrintPreviewTransformer _printPreviewTransformer;
        private readonly IFragmentedDocumentTransformer _fragmentedDocumentTransformer;
        private readonly IJurisprudenceDocumentHeaderTransformer _jurisprudenceDocumentHeaderTransformer;
        private readonly IPublicationDocumentHeaderTransformer _publicationDocumentHeaderTransformer;
        private readonly IThesisTransformer _thesisTransformer;
        private readonly IQaDocumentTransformer _qaDocumentTransformer;

        /// <summary>
        /// Load sets this field, and the Apply helpers read it to decide which optional
        /// transformers run for this document.
        /// </summary>
        private Document _document;
        private XDocument _workingDocument;
        /// <summary>
        /// This field is non-null only while print preview is enabled, and ToString and SetStyle
        /// use it in preference to the working tree.
        /// </summary>
        private XDocument _printPreviewWorkingDocument;
        /// <summary>
        /// The source tree is kept unmodified so that each print preview starts from the original
        /// markup rather than from the already transformed working tree.
        /// </summary>
        private XDocument _sourceDocument;
        private XNamespace _namespace;
        private TextSearchTransformer _textSearchTransformer;
        private string _fragmentId;
        /// <summary>
        /// Both checks look only at the working tree, so they reflect the on-screen transformations
        /// even while a print preview is active.
        /// </summary>
        public bool HasMetrics => _workingDocument.GetFirstOrDefaultElementByClassName("div", "metrics") != null;
        public bool HasFootnotes => _workingDocument.GetFirstOrDefaultElementByClassName("div", "fn-cnt") != null;
        public event Action DocumentTransformed;

        public DocumentTransformer(IUnitOfWorkFactory unitOfWorkFactory,
            IBasicTransformer basicTransformer,
            IPublicationAbstractTextTransformer publicationAbstractTextTransformer,
            IExternalNewsAbstractTextTransformer externalNewsAbstractTextTransformer,
            INotesTransformer notesTransformer,
            ILinksTransformer linksTransformer,
            IMetricsTransformer metricsTransformer,
            IPrintPreviewTransformer printPreviewTransformer,
            IFragmentedDocumentTransformer fragmentedDocumentTransformer,
            IJurisprudenceDocumentHeaderTransformer jurisprudenceDocumentHeaderTransformer,
            IPublicationDocumentHeaderTransformer publicationDocumentHeaderTransformer,
            IThesisTransformer thesisTransformer,
            IQaDocumentTransformer qaDocumentTransformer)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _basicTransformer = basicTransformer;
            _publicationAbstractTextTransformer = publicationAbstractTextTransformer;
            _externalNewsAbstractTextTransformer = externalNewsAbstractTextTransformer;
            _notesTransformer = notesTransformer;
            _linksTransformer = linksTransformer;
            _metricsTransformer = metricsTransformer;
            _printPreviewTransformer = printPreviewTransformer;
            _fragmentedDocumentTransformer = fragmentedDocumentTransformer;
            _jurisprudenceDocumentHeaderTransformer = jurisprudenceDocumentHeaderTransformer;
            _publicationDocumentHeaderTransformer = publicationDocumentHeaderTransformer;
            _thesisTransformer = thesisTransformer;
            _qaDocumentTransformer = qaDocumentTransformer;
        }

        /// <summary>
        /// Load must run before SetStyle, GetNote, Search and SetHighlight, which throw
        /// InvalidOperationException while there is no working tree.
        /// </summary>
        public void Load(Document document, string html, string css, string fragmentId)
        {
            _fragmentId = fragmentId;
            _sourceDocument = XDocument.Parse(html.EscapeHtml());
            // new XDocument(XDocument) makes a deep copy, so transforming the working tree leaves
            // _sourceDocument intact.
            _workingDocument = new XDocument(_sourceDocument);
            _namespace = _workingDocument.Root.Name.Namespace;
            _document = document;

            ApplyTransformations();
            // This private overload raises no DocumentTransformed event; only the public SetStyle
            // does. The write relies on the style element that BasicTransformer added during
            // ApplyTransformations.
            SetStyle(css, canRaiseEvent: false);

            // The search transformer is created after all transformations, so searching and
            // highlighting work on the final working tree.
            _textSearchTransformer = new TextSearchTransformer(_workingDocument);
        }


        public void SetStyle(string css)
        {
            if (_workingDocument == null)
                throw new InvalidOperationException();

            SetStyle(css, canRaiseEvent: true);
        }

        public string GetNote(string nr)
        {
            if (_workingDocument == null)
                throw new InvalidOperationException();

            // The note is found by its id, "note-przyp_" + nr; for example, nr "3" matches id
            // "note-przyp_3". Single throws if no element, or more than one, has that id. Wrapping
            // the match in new XElement copies the subtree, so the removals below change only the
            // copy.
            var note = new XElement(_workingDocument.Descendants().Single(x => x.Attribute("id")?.Value == "note-przyp_" + nr));

            // Single also throws unless the note holds exactly one fn-lab span. Both that label
            // and the id are stripped from the returned markup.
            note.Descendants(_namespace + "span").Single(e => e.Attribute("class")?.Value == "fn-lab").Remove();
            note.Attribute("id").Remove();

            return note.ToString(SaveOptions.DisableFormatting);
        }

        public IList<XElement> GetArticlesAndParagraphs()
        {
            // Selects divs whose id contains "art" or "par" anywhere, such as "art-5" or "par-2".
            // Divs without an id are skipped through the ?? false fallback.
            return
                _workingDocument.Descendants(_namespace + "div")
                    .Where(
                        x =>
                        (x.Attribute("id")?.Value.Contains("art") ?? false) ||
                        (x.Attribute("id")?.Value.Contains("par") ?? false)).ToList();
        }

        public IList<TextSearchResult> Search(string phrase)
        {
            if (_workingDocument == null)
                throw new InvalidOperationException();

            // A blank or whitespace-only phrase clears the previous search state and returns an
            // empty list without raising DocumentTransformed.
            if (string.IsNullOrWhiteSpace(phrase))
            {
                _textSearchTransformer.Clear();

                return new List<TextSearchResult>();
            }

            _textSearchTransformer.Transform(phrase);
            _textSearchTransformer.Highlight();

            // Listeners are notified after highlighting, so they re-read a tree that already
            // carries the highlight markup; the result list is built afterwards.
            DocumentTransformed?.Invoke();

            return _textSearchTransformer.CreateResults();
        }

        public void SetHighlight(bool isEnabled)
        {
            if (_workingDocument == null)
                throw new InvalidOperationException();

            // Highlight and Unhighlight return whether they changed the tree, and the event is
            // raised only when one of them did.
            var shouldRaiseEvent = isEnabled ? _textSearchTransformer.Highlight() : _textSearchTransformer.Unhighlight();

            if (shouldRaiseEvent)
                DocumentTransformed?.Invoke();
        }

        public void SetPrintPreview(bool isEnabled, bool includeFootnotes, bool includeMetrics)
        {
            if (!isEnabled)
            {
                // Dropping the preview makes ToString and SetStyle fall back to the working tree,
                // and the event lets listeners re-render it.
                _printPreviewWorkingDocument = null;
                DocumentTransformed?.Invoke();
                return;
            }

            // Each enable rebuilds the preview from the untouched source, so option changes never
            // stack on an earlier preview. Only part of ApplyTransformations is repeated: links,
            // notes, theses and the jurisprudence header are left out. The print preview
            // transformer receives the metrics and footnote flags.
            _printPreviewWorkingDocument = new XDocument(_sourceDocument);

            _basicTransformer.Transform(_printPreviewWorkingDocument);
            ApplyAbstractTextTransform(_printPreviewWorkingDocument);
            _metricsTransformer.Transform(_printPreviewWorkingDocument, _document);
            _printPreviewTransformer.Transform(_printPreviewWorkingDocument, includeMetrics, includeFootnotes);
            ApplyPublicationDocumentHeaderTransform(_printPreviewWorkingDocument);
            ApplyFragmentedDocumentTransformer(_printPreviewWorkingDocument);
            ApplyQaDocumentTransformer(_printPreviewWorkingDocument);
        }

        public override string ToString()
        {
            return _printPreviewWorkingDocument?.ToString(SaveOptions.DisableFormatting)
                   ?? _workingDocument.ToString(SaveOptions.DisableFormatting);
        }


        /// <summary>
        /// BasicTransformer runs first because it creates the head and the style element that
        /// SetStyle later writes into. Each later optional step checks the document's flags before
        /// it runs.
        /// </summary>
        private void ApplyTransformations()
        {
            _basicTransformer.Transform(_workingDocument);
            ApplyAbstractTextTransform(_workingDocument);
            _linksTransformer.Transform(_workingDocument);
            _notesTransformer.Transform(_workingDocument);
            _metricsTransformer.Transform(_workingDocument, _document);
            ApplyThesisTransform(_workingDocument);
            ApplyJurisprudenceDocumentHeaderTransform(_workingDocument);
            ApplyPublicationDocumentHeaderTransform(_workingDocument);
            ApplyFragmentedDocumentTransformer(_workingDocument);
            ApplyQaDocumentTransformer(_workingDocument);
        }

        /// <summary>
        /// Writes the CSS into the preview tree when one exists, and into the working tree
        /// otherwise, by setting the text of the style element found by tag name.
        /// </summary>
        private void SetStyle(string css, bool canRaiseEvent)
        {
            (_printPreviewWorkingDocument ?? _workingDocument).GetFirstOrDefaultElementByTagName("style").Value = css;

            if (canRaiseEvent)
                DocumentTransformed?.Invoke();
        }

        private void ApplyAbstractTextTransform(XDocument xDocument)
        {
            if (!_document.Supports().AbstractText())
                return;

            // Documents of main type VolLegis use the external news abstract transformer, and
            // every other type that supports abstract text uses the publication one.
            if (_document.DocumentMainType.In(Infrastructure.DataAccess.Enums.DocumentMainType.VolLegis))
                _externalNewsAbstractTextTransformer.Transform(xDocument, _document);
            else
                _publicationAbstractTextTransformer.Transform(xDocument, _document);
        }

        private void ApplyFragmentedDocumentTransformer(XDocument xDocument)
        {
            // Nothing is cut when no fragment id was given, even for documents that require the
            // fragment transformation.
            if (!_document.RequiresTransformationFor().FragmentedDocument() || string.IsNullOrEmpty(_fragmentId)) return;

            _fragmentedDocumentTransformer.Transform(xDocument, _fragmentId);
        }

        private void ApplyJurisprudenceDocumentHeaderTransform(XDocument xDocument)
        {
            if (!_document.RequiresTransformationFor().JurisprudenceHeader())
                return;

            _jurisprudenceDocumentHeaderTransformer.Transform(xDocument, _document);
        }

        private void ApplyPublicationDocumentHeaderTransform(XDocument xDocument)
        {
            if (!_document.RequiresTransformationFor().Title())
                return;

            // The third argument tells the header transformer whether the title should include the
            // authors.
            _publicationDocumentHeaderTransformer.Transform(xDocument, _document, _document.RequiresTransformationFor().TitleWithAuthors());
        }

        private void ApplyThesisTransform(XDocument xDocument)
        {
            if (!_document.Supports().Theses())
                return;

            // The read-only unit of work stays open until the thesis transformer has finished with
            // the loaded theses, and it is disposed afterwards.
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                var theses = unitOfWork.ThesisRepository.GetAllByDocumentId(_document.Id);

                _thesisTransformer.Transform(xDocument, theses);
            }
        }

        private void ApplyQaDocumentTransformer(XDocument xDocument)
        {
            if (!_document.RequiresTransformationFor().QaDocument())
                return;

            _qaDocumentTransformer.Transform(xDocument);
        }
    }
}
