/*
 * Contract for describing a document's display status. SetDocument supplies the document that the
 * status text, ribbon, hex colour, CSS-class and novelty members describe. Two helper methods map
 * an enum value to a status string or a hex colour.
 */
using System;
using QuaveRex.Infrastructure.DataAccess.Entities;

namespace QuaveRex.Infrastructure.Logic.Utils
{
    public interface IDocumentStatus
    {
        string DocumentStatusText { get; }
        
        string RibbonText { get; }
        
        string StatusHexColor { get; }

        string DocumentBorderCssClass { get; }

        bool IsNovelty { get; }

        string MetricsCssClass { get; }

        void SetDocument(Document document);

        string BuildStatusHexColor(Enum value, bool isMetadata = false);

        string GetDocumentStatus(Enum value);
    }
}
