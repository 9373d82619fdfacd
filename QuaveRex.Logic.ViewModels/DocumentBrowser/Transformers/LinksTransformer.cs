/*
 * Rewrites a document's anchors so that links to other stored documents become in-app links and
 * every other link becomes plain text. Transform collects all anchors and groups those whose href
 * holds a document number by that number. It then asks the database for the newest document for
 * each number. Each anchor whose number resolves is replaced by a new anchor that carries the
 * number and version in custom data attributes. Anchors with no href, no number or an unknown
 * number are replaced by their text. The lookup collections live on the instance and are cleared
 * at the start of each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using QuaveRex.Common.Extensions;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class LinksTransformer : ILinksTransformer
    {
        /// <summary>
        /// Matches "/dokument/" or "/document/" anywhere in the href and captures the digits that
        /// follow as nro; for example, "/dokument/123#art5" gives nro "123" and editorialUnit
        /// "art5". The digit group may be empty, as in "/document/#x", in which case parsing fails
        /// later and the anchor is treated as invalid.
        /// </summary>
        private static readonly Regex DocumentUrlRegex = new Regex(@"/do(k|c)ument/(?<nro>[0-9]*)#?(?<editorialUnit>\S*)");

        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly Dictionary<long, List<XElement>> _nroAnchorsLookup;
        private readonly List<XElement> _invalidAnchors;
        private XNamespace _namespace;
        private XDocument _sourceDocument;
        private List<long> _validNros;
        private Dictionary<long, Document> _nroDocumentLookup;
        private List<XElement> _allAnchors;

        public LinksTransformer(IUnitOfWorkFactory unitOfWorkFactory)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _nroAnchorsLookup = new Dictionary<long, List<XElement>>();
            _nroDocumentLookup = new Dictionary<long, Document>();
            _invalidAnchors = new List<XElement>();
            _validNros = new List<long>();
        }

        public void Transform(XDocument sourceDocument)
        {
            Reset();

            _sourceDocument = sourceDocument;
            _namespace = _sourceDocument.Root.Name.Namespace;

            CollectAnchors();

            // Reset has already cleared the lookups, so a document without anchors returns here
            // with its tree untouched.
            if (!_allAnchors.Any())
                return;

            CollectNrosFromLinks();
            SelectValidNros();
            RemoveFromLookupAnchorsWithNonexistentNros();
            TransformAnchorsWithValidLink();
            TransformAnchorsWithInvalidLink();
        }

        private void Reset()
        {
            _validNros.Clear();
            _nroAnchorsLookup.Clear();
            _nroDocumentLookup.Clear();
            _invalidAnchors.Clear();
        }

        private void CollectAnchors()
        {
            _allAnchors = _sourceDocument.GetElementsByTagName("a");
        }

        private void CollectNrosFromLinks()
        {
            foreach (var anchor in _allAnchors)
            {
                long nro;
                if (TryGetDocumentNroFromHref(anchor, out nro))
                {
                    if (!_nroAnchorsLookup.ContainsKey(nro))
                        _nroAnchorsLookup.Add(nro, new List<XElement>());

                    _nroAnchorsLookup[nro].Add(anchor);
                }
                else
                {
                    _invalidAnchors.Add(anchor);
                }
            }
        }
        
        private bool TryGetDocumentNroFromHref(XElement anchor, out long nro)
        {
            nro = 0;

            var hrefAttribute = anchor.Attribute("href");

            if (hrefAttribute == null)
                return false;

            var matches = DocumentUrlRegex.Matches(hrefAttribute.Value);

            if (matches.Count == 0)
                return false;

            // Only the first match counts. TryParse also fails on digit strings too long for a
            // long, which sends the anchor to the invalid list.
            return long.TryParse(matches[0].Groups["nro"].Value, out nro);
        }

        private void SelectValidNros()
        {
            using (var unitOfWork = _unitOfWorkFactory.CreateReadOnly())
            {
                // ToDictionary throws if the repository returns two documents with the same Nro,
                // and numbers with no returned document are absent from the lookup.
                _nroDocumentLookup = unitOfWork.DocumentRepository.GetNewestByNro(_nroAnchorsLookup.Keys.ToList())
                    .ToDictionary(document => document.Nro, document => document);

                _validNros = _nroDocumentLookup.Keys.ToList();
            }
        }

        private void RemoveFromLookupAnchorsWithNonexistentNros()
        {
            var anchorsToRemove =
                _nroAnchorsLookup.Keys.ToList()
                .Where(key => !_validNros.Contains(key));

            // Anchors for unknown numbers are moved as a group to the invalid list. This step must
            // run before TransformAnchorsWithValidLink, which indexes _nroDocumentLookup by every
            // remaining key and would otherwise throw KeyNotFoundException.
            foreach (var nroToRemove in anchorsToRemove.ToList())
            {
                _invalidAnchors.AddRange(_nroAnchorsLookup[nroToRemove]);

                _nroAnchorsLookup.Remove(nroToRemove);
            }
        }

        private void TransformAnchorsWithValidLink()
        {
            foreach (var nro in _nroAnchorsLookup.Keys)
            {
                var correspondingDocument = _nroDocumentLookup[nro];

                foreach (var anchor in _nroAnchorsLookup[nro])
                {
                    var newAnchor = new XElement(_namespace + "a");

                    newAnchor.SetAttributeValue("href", "#");
                    newAnchor.SetAttributeValue(DocumentCustomAttributes.DataType,
                        DocumentAnchorDataType.Document);
                    newAnchor.SetAttributeValue(DocumentCustomAttributes.DataValue,
                        $"{correspondingDocument.Nro}&{correspondingDocument.Version}");
                    // The new anchor keeps only the concatenated text of the old one, so nested
                    // markup and the original attributes are dropped. The data value takes the
                    // form "123&4" for Nro 123 and Version 4.
                    newAnchor.SetValue(anchor.Value);

                    anchor.ReplaceWith(newAnchor);
                }
            }
        }

        private void TransformAnchorsWithInvalidLink()
        {
            foreach (var anchor in _invalidAnchors)
            {
                // Replacing the anchor with a string puts a text node holding the anchor's text in
                // its place.
                anchor.ReplaceWith(anchor.Value);
            }
        }
    }
}
