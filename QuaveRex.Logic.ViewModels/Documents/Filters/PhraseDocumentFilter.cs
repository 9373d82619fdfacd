/*
 * Matches a document when the phrase occurs, case-insensitively via invariant upper-casing, in its
 * title, its authors or, for acts only, its signature.
 */
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;

namespace QuaveRex.Logic.ViewModels.Documents.Filters
{
    internal class PhraseDocumentFilter : IDocumentFilter
    {
        private readonly string _upperCaseFilter;

        public PhraseDocumentFilter(string phrase)
        {
            // Upper-cased once so IsMatch only upper-cases the fields; e.g. "tax" matches the
            // title "Income Tax".
            _upperCaseFilter = phrase.ToUpperInvariant();
        }

        public bool IsMatch(DocumentModel document)
        {
            // Null fields count as no match rather than throwing.
            var isTitleMatching = document.Title != null
                                  && document.Title.ToUpperInvariant().Contains(_upperCaseFilter);
            var isAuthorsMatching = document.Authors != null
                                    && document.Authors.ToUpperInvariant().Contains(_upperCaseFilter);
            var isSignatureMatching = document.DocumentMainType == DocumentMainType.Act
                                      && document.Signature != null
                                      && document.Signature.ToUpperInvariant().Contains(_upperCaseFilter);
            return isTitleMatching || isAuthorsMatching || isSignatureMatching;
        }
    }
}
