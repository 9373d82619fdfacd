using System.Collections.Generic;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class ProcedureMetricsGenerator : MetricsGeneratorBase
    {
        public ProcedureMetricsGenerator(
            IRibbonImageGenerator ribbonImageGenerator,
            IDocumentStatus documentStatus,
            Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            SetProperties();
        }

        public override List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> GetMetricsFields()
        {
            var metricsFields = new List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField>();

            if (!string.IsNullOrEmpty(DocumentEntity.Authors))
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsAuthors,
                        DocumentEntity.Authors
                    ));
            }

            if (!string.IsNullOrEmpty(DocumentEntity.DocumentSubtype))
            {
                metricsFields.Add(
                    CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsKind,
                        DocumentEntity.DocumentSubtype
                    ));
            }

            if (DocumentEntity.ExpirationDate != null)
            {
                metricsFields.Add(
                    CreateMetricsField(3,
                        Resources.DocumentBrowser.MetricsToolExpirationDate,
                        ConvertDateTimeToString(DocumentEntity.ExpirationDate.Value)
                    ));
            }

            return metricsFields;
        }

        private void SetProperties()
        {
            RibbonImage = GenerateRibbonImage(DocumentStatus.RibbonText, DocumentStatus.StatusHexColor);
            TransparentRibbonImage = GenerateTransparentRibbonImage(DocumentStatus.RibbonText,
                DocumentStatus.StatusHexColor);
            MetricsColor = DocumentStatus.MetricsCssClass;
            DocumentBorderColor = DocumentStatus.DocumentBorderCssClass;
        }
    }
}
