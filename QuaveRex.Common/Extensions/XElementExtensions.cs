/*
 * Reads and extends an element's space-separated class attribute, and finds descendants by local
 * name.
 */
using System.Linq;
using System.Xml.Linq;

namespace QuaveRex.Common.Extensions
{
    public static class XElementExtensions
    {
        public static bool HasClass(this XElement element, string @class)
        {
            var attribute = element.Attribute("class");

            if (attribute == null)
            {
                return false;
            }

            // Splits on single spaces and matches exactly and case-sensitively, so "a b" has class
            // "b" but not "B", and tabs do not separate tokens.
            return attribute.Value.Split(' ').Any(classValue => classValue == @class);
        }

        public static void AppendClass(this XElement element, string @class)
        {
            var attribute = element.Attribute("class");

            if (attribute == null)
            {
                element.SetAttributeValue("class", @class);
            }
            else
            {
                // Appends without checking for duplicates: adding "a" to "a" gives "a a".
                element.SetAttributeValue("class", attribute.Value + " " + @class);
            }
        }

        public static XElement GetFirstOrDefaultElementByTagName(this XElement element, string tagName)
        {
            return element
                .Descendants()
                .FirstOrDefault(e => e.Name.LocalName == tagName);
        }
    }
}
