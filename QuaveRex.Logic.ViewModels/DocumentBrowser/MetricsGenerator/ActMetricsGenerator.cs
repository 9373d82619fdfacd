/*
 * Builds the labelled metrics rows for an act document and decides whether the act gets a status
 * ribbon. The constructor sets the ribbon images and CSS classes once, based on the document type
 * and the status object. GetMetricsFields parses the document's history JSON into _actHistoryItems
 * and then branches on document type to add fields. The expiration-label lookup and the
 * retroactive-date row both read that parsed history, so they rely on GetMetricsFields having
 * filled it first. Each field carries a MetricsFieldsOrder row constant alongside its label and
 * value.
 */
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Constant;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentBrowser;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Infrastructure.Utils;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.Logic.ViewModels.DocumentBrowser.MetricsGenerator
{
    internal class ActMetricsGenerator : MetricsGeneratorBase
    {
        /// <summary>
        /// Only these act types get ribbon images and a border class; every other act type,
        /// ActToQuote included, keeps just the metrics colour class.
        /// </summary>
        private static readonly DocumentType[] ActsTypeWithRibbon = new DocumentType[]
        {
            DocumentType.ActPercite,
            DocumentType.ActPercitee,
            DocumentType.ActUe,
            DocumentType.ActUeAbroge,
            DocumentType.ActUeCites,
            DocumentType.ActUePercitee,
            DocumentType.ActProject,
            DocumentType.ActErrorCorrigendum,
            DocumentType.ActErrorCorrigendumObsolete,
            DocumentType.ActErrorCorrigendumUE,
            DocumentType.ActErrorCorrigendumUEObsolete,
        };

        /// <summary>
        /// Parsed history entries. The field is null until GetMetricsFields assigns it, and both
        /// GetActExpirationLabelByActHistory and AddRetroactiveMetricsField query it.
        /// </summary>
        private List<ActHistoryItemDto> _actHistoryItems;

        public ActMetricsGenerator(IRibbonImageGenerator ribbonImageGenerator, IDocumentStatus documentStatus, Document documentEntity)
            : base(ribbonImageGenerator, documentStatus, documentEntity)
        {
            // By this point the base constructor has already called DocumentStatus.SetDocument, so
            // the status values read here belong to this document.
            SetProperties();
        }

        public override List<MetricsField> GetMetricsFields()
        {
            var metricsFields = new List<MetricsField>();

            // The stored content is wrapped in square brackets before parsing, so the code treats
            // it as a comma-separated run of JSON objects: content {a},{b} becomes [{a},{b}] and
            // yields two items. A null history gives an empty list, so the later LINQ queries
            // still have a list to run over.
            _actHistoryItems = DocumentEntity.DocumentHistory != null
                ? JsonConvert.DeserializeObject<List<ActHistoryItemDto>>($"[{DocumentEntity.DocumentHistory.Content}]")
                : new List<ActHistoryItemDto>();

            // ActProject and ActUe have their own field sets, ActToQuote shows only its authors,
            // and every other type gets the default set.
            switch (DocumentEntity.DocumentType)
            {
                case DocumentType.ActProject:
                    AddActProjectFields(metricsFields);
                    break;
                case DocumentType.ActUe:
                    AddActUeFields(metricsFields);
                    break;
                case DocumentType.ActToQuote:
                    if (DocumentEntity.Authors != null)
                        metricsFields.Add(CreateMetricsField(MetricsFieldsOrder.SecondRow, Resources.DocumentBrowser.MetricsAuthor, DocumentEntity.Authors));
                    break;
                default:
                    AddDefaultFields(metricsFields);
                    break;
            }

            return metricsFields;
        }

        private void SetProperties()
        {
            var documentHasRibbonImage = ActsTypeWithRibbon.Any(x => x == DocumentEntity.DocumentType);
            if (!documentHasRibbonImage)
            {
                SetPropertiesForDocumentsWithoutRibbon();

                return;
            }

            // Act ribbons use RibbonText, whereas the jurisprudence generator uses
            // DocumentStatusText.
            RibbonImage = GenerateRibbonImage(DocumentStatus.RibbonText, DocumentStatus.StatusHexColor);
            TransparentRibbonImage = GenerateTransparentRibbonImage(DocumentStatus.RibbonText, DocumentStatus.StatusHexColor);
            MetricsColor = DocumentStatus.MetricsCssClass;
            DocumentBorderColor = DocumentStatus.DocumentBorderCssClass;
        }

        /// <summary>
        /// Ribbon-less types keep the metrics colour class but clear both images and the border
        /// class, so the base getters return null for them.
        /// </summary>
        private void SetPropertiesForDocumentsWithoutRibbon()
        {
            MetricsColor = DocumentStatus.MetricsCssClass;
            RibbonImage = null;
            TransparentRibbonImage = null;
            DocumentBorderColor = null;
        }

        /// <summary>
        /// The EU act rows are the effective date on the second row, the expiration date on the
        /// fourth, CELEX on the fifth, and the retroactive date on the third. Each row is added
        /// only when its source value or history event exists.
        /// </summary>
        private void AddActUeFields(List<MetricsField> metricsFields)
        {
            if (DocumentEntity.ActEffectiveDate.HasValue)
            {
                metricsFields.Add(
                    CreateMetricsField(
                        MetricsFieldsOrder.SecondRow,
                        Resources.DocumentBrowser.MetricsActEffectiveDate,
                        ConvertDateTimeToString(DocumentEntity.ActEffectiveDate.Value)
                    )
                );
            }
            if (DocumentEntity.ActExpirationDate.HasValue)
            {
                // The label comes from history events dated on or after the expiration day. When
                // none match, the fixed EU end-of-date label is used.
                metricsFields.Add(
                    CreateMetricsField(
                        MetricsFieldsOrder.FourthRow,
                        GetActExpirationLabelByActHistory() ?? Resources.DocumentBrowser.MetricsActUeExpirationWithEndOfDate,
                        ConvertDateTimeToString(DocumentEntity.ActExpirationDate.Value)
                    )
                );
            }
            if (DocumentEntity.Celex != null)
            {
                metricsFields.Add(CreateMetricsField(MetricsFieldsOrder.FifthRow, Resources.DocumentBrowser.MetricsActCelexNumber, DocumentEntity.Celex));
            }
            AddRetroactiveMetricsField(metricsFields);
        }

        /// <summary>
        /// Project acts show their authors under the applicant label and their enactment date on
        /// the fourth row.
        /// </summary>
        private void AddActProjectFields(List<MetricsField> metricsFields)
        {
            if (DocumentEntity.Authors != null)
            {
                metricsFields.Add(CreateMetricsField(MetricsFieldsOrder.SecondRow, Resources.DocumentBrowser.MetricsActApplicant, DocumentEntity.Authors));
            }
            if (DocumentEntity.EnactmentDate.HasValue)
            {
                metricsFields.Add(
                    CreateMetricsField(
                        MetricsFieldsOrder.FourthRow,
                        Resources.DocumentBrowser.MetricsActEnactmentDate,
                        ConvertDateTimeToString(DocumentEntity.EnactmentDate.Value)
                    )
                );
            }
        }

        private void AddDefaultFields(List<MetricsField> metricsFields)
        {
            // The annotated text is shown verbatim only when it splits into more than one
            // comma-separated part. For example, "a, b" gives two parts and is shown as is, while
            // a single value falls through to the formatted ActEffectiveDate. If that date is also
            // null, no effective-date row is added.
            if (DocumentEntity.EffectiveDateAnnotated != null && !HasOneEffectiveDate())
            {
                metricsFields.Add(CreateMetricsField(MetricsFieldsOrder.SecondRow, Resources.DocumentBrowser.MetricsActEffectiveDate, DocumentEntity.EffectiveDateAnnotated));
            }
            else if (DocumentEntity.ActEffectiveDate.HasValue)
            {
                metricsFields.Add(
                    CreateMetricsField(MetricsFieldsOrder.SecondRow, Resources.DocumentBrowser.MetricsActEffectiveDate, ConvertDateTimeToString(DocumentEntity.ActEffectiveDate.Value))
                );
            }

            if (DocumentEntity.ActExpirationDate.HasValue)
            {
                // A lifted comparison with a null ActEffectiveDate is false, so a missing
                // effective date selects the end-of-date label. An effective date on or before
                // today's UTC date selects the plain expiration label.
                var defaultExpirationLabel = DocumentEntity.ActEffectiveDate <= System.DateTime.UtcNow.Date
                    ? Resources.DocumentBrowser.MetricsActExpirationDate
                    : Resources.DocumentBrowser.MetricsActExpirationWithEndOfDate;

                metricsFields.Add(
                    CreateMetricsField(
                        MetricsFieldsOrder.FourthRow,
                        GetActExpirationLabelByActHistory() ?? defaultExpirationLabel,
                        ConvertDateTimeToString(DocumentEntity.ActExpirationDate.Value)
                    )
                );
            }
            AddRetroactiveMetricsField(metricsFields);
        }

        /// <summary>
        /// Requires ActExpirationDate to have a value, which both callers check first. The event
        /// types are tested in priority order: repealed, then expired, then mortification, and the
        /// first one found decides the label. The method returns null when none of them occur.
        /// </summary>
        private string GetActExpirationLabelByActHistory()
        {
            var eventInfos = _actHistoryItems
                .Where(x => x.EventInfo.EventDate >= DocumentEntity.ActExpirationDate.Value.Date)
                .Select(x => x.EventInfo)
                .ToList();

            if (ContainEventType(eventInfos, EventType.Repealed))
                return Resources.DocumentBrowser.MetricsRepealedDate;
            if (ContainEventType(eventInfos, EventType.Expired))
                return Resources.DocumentBrowser.MetricsExpirationDate;
            if (ContainEventType(eventInfos, EventType.Mortification))
                return Resources.DocumentBrowser.MetricsMortificationDate;

            return null;
        }

        /// <summary>
        /// Event types are compared case-insensitively with the enum member name. Because
        /// SingleOrDefault is used, the list is expected to hold at most one event of the given
        /// type.
        /// </summary>
        private bool ContainEventType(List<EventInfoDto> eventInfos, EventType eventType)
            => eventInfos.SingleOrDefault(x => string.Equals(x.EventType, eventType.ToString(), System.StringComparison.CurrentCultureIgnoreCase)) != null;

        private void AddRetroactiveMetricsField(List<MetricsField> metricsFields)
        {
            // Looks for the single RetroactiveEffect event dated no later than the effective date.
            // A null ActEffectiveDate makes the comparison false, so no retroactive row is added.
            var retroactiveEvent = _actHistoryItems
                .SingleOrDefault(x => string.Equals(x.EventInfo.EventType, EventType.RetroactiveEffect.ToString(), System.StringComparison.CurrentCultureIgnoreCase)
                    && x.EventInfo.EventDate <= DocumentEntity.ActEffectiveDate);

            if (retroactiveEvent == null)
                return;

            metricsFields.Add(
                CreateMetricsField(
                    MetricsFieldsOrder.ThirdRow,
                    Resources.DocumentBrowser.MetricsRetroactiveDate,
                    ConvertDateTimeToString(retroactiveEvent.EventInfo.EventDate)
                )
            );
        }

        /// <summary>
        /// Counts the comma-separated parts, so "x" gives 1 and "x,y" gives 2.
        /// </summary>
        private bool HasOneEffectiveDate()
            => DocumentEntity.EffectiveDateAnnotated.Split(CommonConsts.COMMA_CHAR).Length == 1;
    }
}
