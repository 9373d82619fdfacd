/*
 * Base class for the contents generators. It holds the Result tree they fill and an Init step that
 * adds a start entry.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.ContentsGenerator
{
    internal abstract class ContentsGeneratorBase
    {
        protected XDocument Document;
        /// <summary>
        /// Init appends, so it must run before any other element is added for the start entry to
        /// come first. The start entry's HtmlId is null.
        /// </summary>
        protected void Init()
        {
            Result.Elements.Add(new ContentsElement()
            {
                Label = QuaveRex.Assets.Resources.DocumentBrowser.ContentsStartElementOfContents,
                Children = new List<ContentsElement>(),
                HtmlId = null
            });
        }
        protected ContentsElements Result = new ContentsElements() {Elements = new List<ContentsElement>()};
    }
}
