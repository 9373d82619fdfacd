/*
 * Queries an XDocument by tag name, optionally filtered by a token in the class attribute, in the
 * manner of HTML DOM lookups. Each method qualifies the tag with the root element's namespace, so
 * a plain "div" still matches in a document with a default namespace. This means the document must
 * have a root. Class matching goes through XElement HasClass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace QuaveRex.Common.Extensions
{
    public static class XDocumentExtensions
    {
        public static List<XElement> GetElementsByClassName(this XDocument document, string tagName, string className)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .Where(e => e.HasClass(className))
                .ToList();
        }

        public static XElement GetFirstOrDefaultElementByClassName(this XDocument document, string tagName, string className)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .FirstOrDefault(e => e.HasClass(className));
        }

        /// <summary>
        /// Throws InvalidOperationException unless exactly one matching element exists.
        /// </summary>
        public static XElement GetSingleElementByClassName(this XDocument document, string tagName, string className)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .Single(e => e.HasClass(className));
        }

        /// <summary>
        /// Returns null when nothing matches, but still throws when two or more elements match.
        /// </summary>
        public static XElement GetSingleOrDefaultElementByClassName(this XDocument document, string tagName, string className)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .SingleOrDefault(e => e.HasClass(className));
        }

        public static List<XElement> GetElementsByTagName(this XDocument document, string tagName)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .ToList();
        }

        public static XElement GetFirstOrDefaultElementByTagName(this XDocument document, string tagName)
        {
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .FirstOrDefault();
        }

        public static XElement GetSingleElementByTagName(this XDocument document, string tagName)
        {
            // Throws when the tag appears zero times or more than once.
            return document
                .Descendants(document.Root.Name.Namespace + tagName)
                .Single();
        }
    }
}
