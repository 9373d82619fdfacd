/*
 * Supplies ribbon images and colour classes for jurisprudence documents but no metrics rows. The
 * constructor fills every presentation value from the status text and colour, and GetMetricsFields
 * always returns an empty list.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Utils;
using System.Collections.Generic;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class JurisprudenceMetricsGenerator : MetricsGeneratorBase
    {
        public JurisprudenceMetricsGenerator(IRibbonImageGenerator ribbonImageGenerator, IDocumentStatus documentStatus, Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            SetProperties();
        }

        public override List<MetricsField> GetMetricsFields()
        {
            return new List<MetricsField>();
        }

        private void SetProperties()
        {
            // Every jurisprudence document attempts a ribbon built from DocumentStatusText. The
            // base helpers return null images when the text or colour is null.
            RibbonImage = GenerateRibbonImage(DocumentStatus.DocumentStatusText, DocumentStatus.StatusHexColor);
            TransparentRibbonImage = GenerateTransparentRibbonImage(DocumentStatus.DocumentStatusText, DocumentStatus.StatusHexColor);
            MetricsColor = DocumentStatus.MetricsCssClass;
            DocumentBorderColor = DocumentStatus.DocumentBorderCssClass;
        }
    }
}
