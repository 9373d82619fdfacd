/*
 * Builds the metric fields for a Q&A document and sets the ribbon image, the transparent ribbon
 * image and the CSS classes from the document status when the object is constructed. The author
 * field and the novelty date field are each added only when their values are not null, so the list
 * can be empty.
 */
using System.Collections.Generic;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class QaMetricsGenerator : MetricsGeneratorBase
    {
        public QaMetricsGenerator(
            IRibbonImageGenerator ribbonImageGenerator,
            IDocumentStatus documentStatus,
            Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            // Runs after the base constructor has stored the status and the entity.
            SetProperties();
        }

        public override List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> GetMetricsFields()
        {
            var metricsFields = new List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField>();

            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsQaAuthor,
                        DocumentEntity.Authors
                    ));
            }

            // The novelty date is formatted by the base class's ConvertDateTimeToString, and the
            // field is numbered 2 even when no author field comes before it.
            if (DocumentEntity.NoveltyDate != null)
            {
                metricsFields.Add(
                    CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsQaNoveltyDate,
                        ConvertDateTimeToString(DocumentEntity.NoveltyDate.Value)
                    ));
            }

            return metricsFields;
        }

        /// <summary>
        /// Same setup as the other metrics generators: two ribbon images from the status text and
        /// colour, plus two CSS classes.
        /// </summary>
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
