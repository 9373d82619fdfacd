/*
 * One piece of a search hit within a single text node: Start and End are inclusive positions in
 * OriginalNode, Wrap splits that node so the range sits inside an em element, and Remove turns the
 * em back into plain text.
 */
using System.Xml.Linq;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.Transformers
{
    internal class TextOccurrenceNode
    {
        public int Start { get; set; }
        public int End { get; set; }
        public XText OriginalNode { get; set; }
        public XElement NewNode { get; private set;}

        /// <summary>
        /// A null id leaves the em without an id attribute.
        /// </summary>
        public void Wrap(string @class, string id)
        {
            NewNode = new XElement("em");
            NewNode.SetAttributeValue("class", @class);
            if(id != null)
                NewNode.SetAttributeValue("id", id);

            if (Start == 0 && End == OriginalNode.Value.Length - 1)
            {
                //<p>abc</p> -> <p><em>abc</em></p>
                NewNode.Value = OriginalNode.Value;
                OriginalNode.ReplaceWith(NewNode);
            }
            else if (Start == 0 || End == OriginalNode.Value.Length - 1)
            {
                NewNode.Value = OriginalNode.Value.Substring(Start, End - Start + 1);
                if (Start == 0)
                {
                    //<p>abcd</p> -> <p><em>ab</em>cd</p>
                    OriginalNode.Value = OriginalNode.Value.Substring(End + 1);
                    OriginalNode.AddBeforeSelf(NewNode);
                }
                else
                {
                    //<p>abcd</p> -> <p>ab<em>cd</em></p>
                    OriginalNode.Value = OriginalNode.Value.Substring(0, Start);
                    OriginalNode.AddAfterSelf(NewNode);
                }
            }
            else
            {
                //<p>abcde</p> -> <p>a<em>bcd</em>e</p>
                var originalText = OriginalNode.Value;
                NewNode.Value = originalText.Substring(Start, End - Start + 1);
                OriginalNode.Value = originalText.Substring(0, Start);
                OriginalNode.AddAfterSelf(NewNode);
                NewNode.AddAfterSelf(new XText(originalText.Substring(End + 1)));
            }
        }

        /// <summary>
        /// The em becomes its own text node beside the split parts of the original, which are not
        /// merged back; NewNode is null afterwards.
        /// </summary>
        public void Remove()
        {
            NewNode.ReplaceWith(new XText(NewNode.Value));
            NewNode = null;
        }
    }
}
