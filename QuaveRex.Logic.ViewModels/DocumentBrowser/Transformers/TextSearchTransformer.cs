/*
 * Finds each case-insensitive occurrence of a phrase in a document tree and wraps it in em
 * elements so it can be highlighted and listed with context. Transform first clears earlier
 * wrappers. It then scans the candidate elements and their text nodes from the end backwards,
 * matching the phrase from its last character, collects TextOccurrence objects, and numbers and
 * wraps them. CreateResults, Highlight and Unhighlight then work on that list, which stays in
 * reverse document order until CreateResults reverses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class TextSearchTransformer
    {
        private readonly XDocument _document;
        private string _phrase;
        private string _upperPhrase;
        private readonly List<TextOccurrence> _textOccurrences = new List<TextOccurrence>();

        public TextSearchTransformer(XDocument document)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));

            _document = document;
        }

        /// <summary>
        /// Throws ArgumentException for a null, empty or whitespace phrase; the phrase is trimmed
        /// and uppercased once, so each comparison is a plain char equality against uppercased
        /// text.
        /// </summary>
        public void Transform(string phrase)
        {
            if(string.IsNullOrWhiteSpace(phrase))
                throw new ArgumentException(nameof(phrase));

            _phrase = phrase.Trim();
            _upperPhrase = _phrase.ToUpper();

            // Unwraps the previous search's em elements before scanning, so no old results remain
            // in the tree.
            Clear();

            SearchTextOccurrences();
            TransformTextOccurrences();
        }

        /// <summary>
        /// Reversed into document order, where the first hit in the document has the id
        /// search-result-0.
        /// </summary>
        public IList<TextSearchResult> CreateResults()
        {
            return _textOccurrences.Select(t => new TextSearchResult(t.Id, t.GetContextBeforeText(), t.GetText(), t.GetContextAfterText()))
                .Reverse().ToList();
        }

        public void Clear()
        {
            _textOccurrences.ForEach(s => s.Remove());
            _textOccurrences.Clear();
        }

        public bool Highlight()
        {
            // ToList makes every occurrence update; Any on its own would stop at the first true.
            return _textOccurrences.Select(s => s.Highlight()).ToList().Any(r => r);
        }

        public bool Unhighlight()
        {
            return _textOccurrences.Select(s => s.Unhighlight()).ToList().Any(r => r);
        }

        /// <summary>
        /// The XPath uses local-name() to match regardless of namespace. It takes p elements and
        /// spans not inside a p or span, all outside fn-cnt containers, so spans within a p are not
        /// scanned twice. Only elements whose uppercased text contains the phrase remain, processed
        /// last to first.
        /// </summary>
        private void SearchTextOccurrences()
        {
            var elementsWithText = (
                _document.Root.XPathSelectElements("//*[local-name()='p' and not(ancestor::*[local-name()='div' and contains(concat(' ', @class, ' '), ' fn-cnt ')])] | //*[local-name()='span' and not(ancestor::*[local-name()='p']) and not(ancestor::*[local-name()='span'])and not(ancestor::*[local-name()='div' and contains(concat(' ', @class, ' '), ' fn-cnt ')])]")
                    .Where(e => e.Value.ToUpper().Contains(_upperPhrase))).Reverse();

            foreach (XElement element in elementsWithText)
                SearchPhraseInElement(element);
        }

        /// <summary>
        /// Scans text nodes last to first and characters right to left against the phrase from its
        /// last character. A match that reaches position 0 of a node continues into the preceding
        /// text node as a new piece.
        /// </summary>
        private void SearchPhraseInElement(XElement element)
        {
           var textNodes = element.DescendantNodesAndSelf().Where(n => n is XText).Cast<XText>().Reverse().ToList();

            var phraseCharIndex = GetLastPhraseIndex();

            var occurrence = new TextOccurrence();

            foreach (var textNode in textNodes)
            {
                var upperText = textNode.Value.ToUpper();

                for (var textCharIndex = upperText.Length - 1; textCharIndex >= 0; textCharIndex--)
                {
                    if (!AreCharactersEqual(upperText, phraseCharIndex, textCharIndex))
                    {
                        // After a mismatch with k characters matched, the index moves up by k and
                        // the loop's decrement resumes one left of where the failed attempt began.
                        // Example: phrase "XAB", text "AXAAB": positions 4 and 3 match, and 2
                        // fails against X. The index becomes 4, and scanning resumes at 3. The
                        // partial occurrence is discarded, and the cap keeps the index inside the
                        // current node.
                        textCharIndex = Math.Min(textCharIndex + GetLastPhraseIndex() - phraseCharIndex, upperText.Length);
                        phraseCharIndex = GetLastPhraseIndex();
                        occurrence = new TextOccurrence();
                        continue;
                    }

                    // A piece opens where an attempt begins or where a carried-over attempt enters
                    // this node at its last character.
                    if (IsPreviousNodeNeeded(phraseCharIndex, textCharIndex, upperText))
                        occurrence.CreateNewNode(textCharIndex, textNode);

                    if (IsPhraseFound(phraseCharIndex))
                    {
                        phraseCharIndex = GetLastPhraseIndex();
                        occurrence.CompleteNode(textCharIndex);
                        _textOccurrences.Add(occurrence);
                        occurrence = new TextOccurrence();
                        continue;
                    }

                    // Reaching position 0 mid-phrase closes this node's piece, and the next text
                    // node's last character opens another.
                    if (IsAtBeginOfNode(textCharIndex))
                    {
                        occurrence.CompleteNode(textCharIndex);
                        phraseCharIndex--;
                    }
                    else
                    {
                        phraseCharIndex--;
                    }
                }
            }
        }

        private int GetLastPhraseIndex()
        {
            return _upperPhrase.Length - 1;
        }

        private bool AreCharactersEqual(string text, int phraseCharIndex, int textCharStartIndex)
        {
            return _upperPhrase[phraseCharIndex] == text[textCharStartIndex];
        }

        private bool IsPreviousNodeNeeded(int phraseCharIndex, int textCharIndex, string text)
        {
            return phraseCharIndex == GetLastPhraseIndex() || textCharIndex == text.Length - 1;
        }

        private bool IsPhraseFound(int phraseCharIndex)
        {
            return phraseCharIndex == 0;
        }

        private bool IsAtBeginOfNode(int textCharIndex)
        {
            return textCharIndex == 0;
        }

        /// <summary>
        /// The last entry, which is first in the document, gets 0. Wrapping in list order runs from
        /// the document's end backwards, keeping earlier positions valid.
        /// </summary>
        private void TransformTextOccurrences()
        {
            for (int i = 0; i < _textOccurrences.Count; i++)
                _textOccurrences[i].Transform(_textOccurrences.Count - 1 - i);
        }
    }
}
