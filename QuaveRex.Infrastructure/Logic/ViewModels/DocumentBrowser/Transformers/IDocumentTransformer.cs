using System;
using System.Collections.Generic;
using System.Xml.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser.Transformers
{
    /// <summary>
    /// Provides methods for transform document XML.
    /// </summary>
    public interface IDocumentTransformer
    {
        /// <summary>
        /// Gets a value indicating whether the document has metrics.
        /// </summary>
        bool HasMetrics { get; }

        /// <summary>
        /// Gets a value indicating whether the document has footnotes.
        /// </summary>
        bool HasFootnotes { get; }

        /// <summary>
        /// Occurs when the document is transformed and ready to be used.
        /// </summary>
        event Action DocumentTransformed;

        /// <summary>
        /// Loads and transforms the documents.
        /// </summary>
        /// <param name="document">Document</param>
        /// <param name="html">Document's HTML</param>
        /// <param name="css">Style for document</param>
        /// <param name="fragmentId">Identifier of the fragment.</param>
        void Load(Document document, string html, string css, string fragmentId = null);

        /// <summary>
        /// Sets style to the HTML document.
        /// </summary>
        /// <param name="css">Style to set.</param>
        void SetStyle(string css);

        /// <summary>
        /// Returns footnote under the specified number.
        /// </summary>
        /// <param name="nr">Footnote number.</param>
        /// <returns>Footnote content.</returns>
        string GetNote(string nr);

        /// <summary>
        /// Returns list of the all articles in the document.
        /// </summary>
        /// <returns>List of all articles in the document.</returns>
        IList<XElement> GetArticlesAndParagraphs();

        /// <summary>
        /// Searches and highlights phrase.
        /// </summary>
        /// <param name="phrase">Phrase for search.</param>
        IList<TextSearchResult> Search(string phrase);

        /// <summary>
        /// Turns on or off highlighting of searched phrase.
        /// </summary>
        /// <param name="isEnabled">Whether highlighting should be enabled.</param>
        void SetHighlight(bool isEnabled);

        /// <summary>
        /// Puts the document into the print preview mode.
        /// </summary>
        /// <param name="isEnabled">Indicates whether print preview mode should be enabled or disabled.</param>
        /// <param name="includeFootnotes">Indicates whether footnotes should be visible in the print preview.</param>
        /// <param name="includeMetrics">Indicates whether metrics should be visible in the print preview.</param>
        void SetPrintPreview(bool isEnabled, bool includeFootnotes, bool includeMetrics);

        /// <summary>
        /// Returns document as string.
        /// </summary>
        /// <returns>String representing the transformed document</returns>
        string ToString();
    }
}
