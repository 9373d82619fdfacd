/*
 * Builds metric fields for tool-like documents by choosing one helper per document type: template,
 * norm, procedure template, calculator, statement and accounting plan. Each helper appends to the
 * list that GetMetricsFields created, so the helpers share no other state. Document types without
 * a case return an empty list. The constructor also runs SetProperties, which sets the ribbon
 * images and CSS classes from the document status.
 */
using System.Collections.Generic;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class ToolMetricsGenerator : MetricsGeneratorBase
    {
        public ToolMetricsGenerator(
            IRibbonImageGenerator ribbonImageGenerator,
            IDocumentStatus documentStatus,
            Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            // Runs after the base constructor, so DocumentStatus and the ribbon generator can
            // already be used.
            SetProperties();
        }

        public override List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> GetMetricsFields()
        {
            var metricsFields = new List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField>();

            // A switch with no default case, so a document type without a matching case adds
            // nothing.
            switch (DocumentEntity.DocumentType)
            {
                case DocumentType.Template:
                    AddTemplateFields(metricsFields);
                    break;
                
                case DocumentType.Norm:
                    AddNormFields(metricsFields);
                    break;

                case DocumentType.ProcedureTemplate:
                    AddProcedureTemplateFields(metricsFields);
                    break;

                case DocumentType.Calculator:
                    AddCalculatorFields(metricsFields);
                    break;

                case DocumentType.Statement:
                    AddStatementFields(metricsFields);
                    break;

                case DocumentType.AccountingPlan:
                    AddAccountsPlan(metricsFields);
                    break;
            }

            return metricsFields;
        }
        
        /// <summary>
        /// Sets the ribbon image, the transparent ribbon image and the two CSS classes once per
        /// instance from the status text and colours.
        /// </summary>
        private void SetProperties()
        {
            RibbonImage = GenerateRibbonImage(DocumentStatus.RibbonText, DocumentStatus.StatusHexColor);
            TransparentRibbonImage = GenerateTransparentRibbonImage(DocumentStatus.RibbonText,
                DocumentStatus.StatusHexColor);
            MetricsColor = DocumentStatus.MetricsCssClass;
            DocumentBorderColor = DocumentStatus.DocumentBorderCssClass;
        }

        /// <summary>
        /// Unlike the other helpers, templates check with IsNullOrEmpty, so an empty authors or
        /// subtype string is also left out.
        /// </summary>
        private void AddTemplateFields(List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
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
        }

        /// <summary>
        /// A norm shows its author, then its enactment date under the publication-date label and
        /// its expiration date, with each date added only when it has a value.
        /// </summary>
        private void AddNormFields(List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
            metricsFields.Add(
                CreateMetricsField(1,
                    Resources.DocumentBrowser.MetricsAuthor,
                    DocumentEntity.Authors
                    ));

            if (DocumentEntity.EnactmentDate != null)
                metricsFields.Add(
                    CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsPublicationDate,
                        ConvertDateTimeToString(DocumentEntity.EnactmentDate.Value)
                    ));

            if (DocumentEntity.ExpirationDate != null)
                metricsFields.Add(
                    CreateMetricsField(3,
                        Resources.DocumentBrowser.MetricsToolExpirationDate,
                        ConvertDateTimeToString(DocumentEntity.ExpirationDate.Value)
                    ));
        }

        /// <summary>
        /// A procedure template gets an author field when Authors is not null, followed by the kind
        /// field.
        /// </summary>
        private void AddProcedureTemplateFields(
            List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsAuthor,
                        DocumentEntity.Authors
                    ));
            }

            metricsFields.Add(
                       CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsKind,
                        DocumentEntity.DocumentSubtype
                    ));
        }

        /// <summary>
        /// Calculators use the plural authors label and add author and kind fields only for values
        /// that are not null. An empty string still produces a field.
        /// </summary>
        private void AddCalculatorFields(List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsAuthors,
                        DocumentEntity.Authors
                    ));
            }

            if (DocumentEntity.DocumentSubtype != null)
            {
                metricsFields.Add(
                        CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsKind,
                        DocumentEntity.DocumentSubtype
                    ));
            }
        }

        /// <summary>
        /// Statements show the same fields as calculators: plural authors, then kind, each added
        /// only when its value is not null.
        /// </summary>
        private void AddStatementFields(
            List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsAuthors,
                        DocumentEntity.Authors
                    ));
            }

            if (DocumentEntity.DocumentSubtype != null)
            {
                metricsFields.Add(
                    CreateMetricsField(2,
                        Resources.DocumentBrowser.MetricsKind,
                        DocumentEntity.DocumentSubtype
                    ));
            }
        }

        /// <summary>
        /// An accounting plan can only get an authors field, and it gets none when Authors is null.
        /// </summary>
        private void AddAccountsPlan(
            List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> metricsFields)
        {
            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(
                    CreateMetricsField(1,
                        Resources.DocumentBrowser.MetricsAuthors,
                        DocumentEntity.Authors
                    ));
            }
        }
    }
}
