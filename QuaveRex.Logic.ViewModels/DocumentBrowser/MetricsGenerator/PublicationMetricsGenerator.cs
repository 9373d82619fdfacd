/*
 * Builds the metric fields for publication documents and sets up the status ribbon and CSS classes
 * those fields are shown with. Which fields appear depends on the document type, with one branch
 * for monographs, one for glossaries and editorials, and one for all other types. The constructor
 * runs SetProperties once. GetMetricsFields reads the entity each time it is called and returns a
 * new list, so calling it repeatedly is harmless. A field is added only when its source value is
 * present, so the numbers passed to CreateMetricsField can have gaps, for example 2 and 3 with no
 * 1.
 */
using System.Collections.Generic;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Logic.Adapters;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class PublicationMetricsGenerator : MetricsGeneratorBase
    {
        public PublicationMetricsGenerator(
            IRibbonImageGenerator ribbonImageGenerator,
            IDocumentStatus documentStatus,
            Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            // Runs after the base constructor has stored the image generator, the status and the
            // entity, which SetProperties depends on.
            SetProperties();
        }

        /// <summary>
        /// Returns only the fields whose source values exist, so a document with no authors, dates
        /// or subtype gets an empty list.
        /// </summary>
        public override List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField> GetMetricsFields()
        {
            var metricsFields = new List<Infrastructure.Logic.ViewModels.DocumentBrowser.MetricsField>();

            // For a monograph, the effective date is added only when it has a value, and author
            // fields appear only when Authors is not null.
            if (DocumentEntity.DocumentType == DocumentType.Monograph)
            {
                if (DocumentEntity.EffectiveDate != null)
                {
                    metricsFields.Add(
                        CreateMetricsField(1,
                            Resources.DocumentBrowser.MetricsPublicationStanPrawny,
                            ConvertDateTimeToString(DocumentEntity.EffectiveDate.Value)
                        ));
                }

                if (!(DocumentEntity.Authors is null))
                {
                    // When global commentary authors exist, AuthorsAdapter splits the authors into
                    // a pair: Item1 is shown as the authors of this part and Item2 as the
                    // remaining commentary authors. Without them, the raw Authors string is shown
                    // as the authors of the part.
                    if (!(DocumentEntity.GlobalCommentaryAuthors is null))
                    {
                        var authorsData = new AuthorsAdapter().GetFragmentAuthors(DocumentEntity.Authors, DocumentEntity.GlobalCommentaryAuthors);

                        metricsFields.Add(
                            CreateMetricsField(2,
                                Resources.DocumentBrowser.MetricsPublicationAuthorsOfPart,
                                authorsData.Item1
                            ));

                        // The second author field is left out when the adapter returns no
                        // remaining authors.
                        if (!(authorsData.Item2 is null))
                        {
                            metricsFields.Add(
                                CreateMetricsField(3,
                                    Resources.DocumentBrowser.MetricsPublicationCommentaryRestOfAuthors,
                                    authorsData.Item2
                                ));
                        }
                    }
                    else
                    {
                        metricsFields.Add(
                            CreateMetricsField(2,
                                Resources.DocumentBrowser.MetricsPublicationAuthorsOfPart,
                                DocumentEntity.Authors
                            ));
                    }
                }
            }
            else if (DocumentEntity.DocumentType.In(DocumentType.Glossary, DocumentType.Editorial))
            {
                // For glossaries and editorials, PublicationAuthors takes priority over Authors,
                // and at most one author field is added.
                if (!(DocumentEntity.PublicationAuthors is null))
                {
                    metricsFields.Add(
                        CreateMetricsField(1,
                            Resources.DocumentBrowser.MetricsAuthor,
                            DocumentEntity.PublicationAuthors
                        ));
                }
                else if (!(DocumentEntity.Authors is null))
                {
                    metricsFields.Add(
                        CreateMetricsField(1,
                            Resources.DocumentBrowser.MetricsAuthor,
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
            else
            {
                // Any other document type gets author and kind fields, each only when its value is
                // not null.
                if (DocumentEntity.Authors != null)
                {
                    metricsFields.Add(
                        CreateMetricsField(1,
                            Resources.DocumentBrowser.MetricsAuthor,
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

                // Only a technical publication that has a gloss type gets a bibliographic note,
                // which is the gloss label, a space, and the gloss type.
                if (DocumentEntity.DocumentType == DocumentType.TechnicalPublication
                    && DocumentEntity.GlossType != null)
                {
                    metricsFields.Add(
                        CreateMetricsField(3,
                            Resources.DocumentBrowser.MetricsPublicationBibliographicNote,
                            Resources.Documents.GlossLabel + " " + DocumentEntity.GlossType
                        ));
                }
            }

            return metricsFields;
        }

        /// <summary>
        /// Fills the ribbon images and the two CSS class properties from the document status, so
        /// they are set before any fields are requested.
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
