/*
 * Represents one search hit, which may span several adjacent text nodes. The search builds it
 * piece by piece with CreateNewNode and CompleteNode, and Transform wraps each piece in an em
 * element. The remaining methods then read, highlight, unhighlight or unwrap those elements.
 * Pieces stay in document order because the search scans backwards and each completed piece is
 * inserted at the front.
 */
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class TextOccurrence
    {
        private const string ResultClass = "search-result";
        private const string HighlightClass = "search-result-highlight";
        /// <summary>
        /// Upper bound on the number of space-separated words returned as context on each side of
        /// the hit.
        /// </summary>
        private const int MaxContextPhrases = 10;

        private readonly System.Collections.Generic.List<TextOccurrenceNode> _occurrences = new System.Collections.Generic.List<TextOccurrenceNode>();

        /// <summary>
        /// The piece being built; it is non-null only between CreateNewNode and CompleteNode, and
        /// calling either out of turn throws InvalidOperationException.
        /// </summary>
        private TextOccurrenceNode _node;
        public string Id { get; private set; }

        public void CreateNewNode(int endIndex, XText node)
        {
            if (_node != null)
                throw new System.InvalidOperationException();

            _node = new TextOccurrenceNode { End = endIndex, OriginalNode = node };
        }

        /// <summary>
        /// The start given here and the end given to CreateNewNode are inclusive character
        /// positions in the same text node.
        /// </summary>
        public void CompleteNode(int startIndex)
        {
            if (_node == null)
                throw new System.InvalidOperationException();

            _node.Start = startIndex;
            _occurrences.Insert(0, _node);
            _node = null;
        }

        /// <summary>
        /// Sets Id to "search-result-&lt;id&gt;" and wraps the pieces last first, so splitting a
        /// text node does not shift positions of pieces still to be wrapped. Every em gets the
        /// classes "search-result" and Id. Only the first piece in the document also gets Id as its
        /// id attribute. Example: pieces [p1, p2] wrap p2 with classes only, then p1 with classes
        /// and id.
        /// </summary>
        public void Transform(int id)
        {
            Id = $"{ResultClass}-{id}";

            var reversedOccurrences = _occurrences.AsEnumerable().Reverse().ToList();

            if (reversedOccurrences.Count > 1)
            {
                foreach (TextOccurrenceNode node in reversedOccurrences.Take(_occurrences.Count - 1))
                    node.Wrap($"{ResultClass} {Id}", null);
            }
            reversedOccurrences.Last().Wrap($"{ResultClass} {Id}", Id);
        }

        public void Remove()
        {
            _occurrences.ForEach(e => e.Remove());
        }

        /// <summary>
        /// Needs Transform to have run, since NewNode is set there; appends the highlight class to
        /// pieces lacking it and returns true if at least one changed.
        /// </summary>
        public bool Highlight()
        {
            var result = false;

            _occurrences.ForEach(e =>
            {
                XAttribute classAttribute = e.NewNode.Attribute("class");

                if (!classAttribute.Value.Contains(HighlightClass))
                {
                    classAttribute.Value += $" {HighlightClass}";
                    result = true;
                } 
            });

            return result;
        }

        /// <summary>
        /// Strips the highlight class text and trims the rest; true if any piece changed.
        /// </summary>
        public bool Unhighlight()
        {
            var result = false;

            _occurrences.ForEach(e =>
            {
                XAttribute classAttribute = e.NewNode.Attribute("class");

                if (classAttribute.Value.Contains(HighlightClass))
                {
                    classAttribute.Value = classAttribute.Value.Replace(HighlightClass, string.Empty).Trim();
                    result = true;
                }
            });

            return result;
        }

        /// <summary>
        /// Walks backwards from the first piece's em through the nodes under a nearby ancestor,
        /// prepending text until ten words are gathered or nodes run out. It keeps the last ten
        /// words joined by single spaces and keeps a trailing space. Example: preceding text "one
        /// two " gives "one two ". Returns empty when no text precedes.
        /// </summary>
        public string GetContextBeforeText()
        {
            XElement firstNode = _occurrences.First().NewNode;
            var nodeWithContent = GetParentWithContent(firstNode.Parent);
            var nodes = nodeWithContent.DescendantNodes().ToList();
            int newNodeIndex = nodes.IndexOf(firstNode);

            var sb = new StringBuilder();
            string lastText = null;
            string[] lastPhrases = new string[0];

            for (int i = newNodeIndex - 1; i >= 0 && lastPhrases.Length < MaxContextPhrases; i--)
            {
                if (nodes[i] is XText text)
                {
                    sb.Insert(0, text.Value);
                    lastText = sb.ToString();

                    lastPhrases = lastText.Split(new []{' '}, System.StringSplitOptions.RemoveEmptyEntries);
                }
            }

            if (lastText == null)
                return string.Empty;

            var phrases = lastPhrases.Skip(lastPhrases.Length > MaxContextPhrases ? lastPhrases.Length - MaxContextPhrases : 0).Take(MaxContextPhrases);
            return string.Join(" ", phrases) + (lastText.EndsWith(" ") ? " " : string.Empty);
        }

        /// <summary>
        /// Joins the pieces' em texts, so the hit is returned in the document's original letter
        /// case.
        /// </summary>
        public string GetText()
        {
            return string.Join(string.Empty, _occurrences.Select(e => e.NewNode.Value));
        }

        public string GetContextAfterText()
        {
            XElement lastNode = _occurrences.Last().NewNode;
            XElement nodeWithContent = GetParentWithContent(lastNode.Parent);
            var nodes = nodeWithContent.DescendantNodes().ToList();
            int newNodeIndex = nodes.IndexOf(lastNode);

            var sb = new StringBuilder();
            string lastText = null;
            string[] lastPhrases = new string[0];

            // Starts two past the em because DescendantNodes lists the em and then its own text
            // child, which is the hit, not context.
            for (int i = newNodeIndex + 2; i < nodes.Count && lastPhrases.Length < MaxContextPhrases; i++)
            {
                if (nodes[i] is XText text)
                {
                    sb.Append(text.Value);
                    lastText = sb.ToString();

                    lastPhrases = lastText.Split(new []{' '}, System.StringSplitOptions.RemoveEmptyEntries);
                }
            }

            if (lastText == null)
                return string.Empty;

            var phrases = lastPhrases.Take(MaxContextPhrases);
            // Mirrors the before case: the first ten words, with a leading space kept when the
            // gathered text starts with one.
            return (lastText.StartsWith(" ") ? " " : string.Empty) + string.Join(" ", phrases);
        }

        /// <summary>
        /// Climbs at most four levels, stopping at the first element whose subtree holds more than
        /// one text node, so context can come from text beside the hit. Example: a p holding "ab"
        /// and the em's text has two text nodes, so that p is returned.
        /// </summary>
        private XElement GetParentWithContent(XElement parent)
        {
            const int maxDepth = 4;
            for (int i = 0; i < maxDepth; i++)
            {
                if (parent.DescendantNodes().Count(n => n is XText) > 1)
                    return parent;

                parent = parent.Parent;
            }
            return parent;
        }
    }
}
