/*
 * Turns stored document history JSON into lists of DocumentVersionModel for display, ordered
 * newest first. Commentary history becomes one version per entry, with a date-range title and no
 * changes. Act history is grouped by event day into versions. Each version holds its changes and
 * the documents that caused them. Validity is then either derived from today's date or set for all
 * versions from the given ActValidity, the version in force today is flagged, and dates are
 * converted from UTC only at the very end, after all date comparisons.
 */
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Extensions;
using QuaveRex.Infrastructure.Logic.ViewModels.DocumentVersions;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Adapters;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaveRex.Logic.ViewModels.DocumentVersions
{
    internal class DocumentVersionModelAdapter
    {
        private const string CommentaryDateFormat = "yyyy.MM.dd";

        /// <summary>
        /// Nro of the act being adapted. AdaptActHistory sets it before grouping, because
        /// AdaptHistoryItemsGroup receives only the group and needs this value for every version it
        /// builds.
        /// </summary>
        private long _nro;

        public List<DocumentVersionModel> AdaptCommentaryHistory(DocumentHistory documentHistory, long commentaryNro)
        {
            // Content holds comma-separated JSON objects with no enclosing brackets, so wrapping
            // it in "[...]" lets it parse as an array. Every entry points at the same commentary
            // nro and differs only by Version.
            return JsonConvert.DeserializeObject<List<CommentaryHistoryDto>>($"[{documentHistory.Content}]")
                .Select(i => new DocumentVersionModel
                {
                    Date = i.EffectiveDate,
                    ReferencedDocumentVersion = new ReferencedDocumentModel
                    {
                        Nro = commentaryNro,
                        Title = GetCommentaryVersionTitle(i),
                        Version = i.Version,
                    },
                    Changes = new List<DocumentVersionChangeModel>(),
                })
                .OrderByDescending(i => i.Date)
                .ToList();
        }

        public List<DocumentVersionModel> AdaptActHistory(DocumentHistory documentHistory, ActValidity actValidity)
        {
            _nro = documentHistory.DocumentNro;
            var actHistoryItems = JsonConvert.DeserializeObject<List<ActHistoryItemDto>>($"[{documentHistory.Content}]");

            // Events on the same calendar day form one version, keyed by that day passed through
            // ConvertToUtc.
            var groupedActHistoryItems = GetItemsGroupedByDate(actHistoryItems);

            // Local midnight of today expressed in UTC; versions dated at or before it count as
            // having taken effect.
            var nowDateTime = DateTime.Now.Date.ToUniversalTime();
            // The descending order matters: GetActualVersion takes the first version not later
            // than now, which is then the latest one that has taken effect.
            var versions = groupedActHistoryItems.Select(AdaptHistoryItemsGroup).OrderByDescending(v => v.Date).ToList();

            if (actValidity == ActValidity.Any)
            {
                EvaluateVersionsValidity(versions, nowDateTime);
            }
            else
            {
                SetVersionsValidityBasedOnActValidity(versions, actValidity);
            }

            // Runs in both branches, so IsActualLawState follows today's date even when validity
            // was set from actValidity.
            SetActualLawState(versions, nowDateTime);

            // Must stay last, because the validity and actual-state comparisons above work on UTC
            // dates.
            ConvertDatesToLocalTime(versions);

            return versions;
        }

        private IEnumerable<IGrouping<DateTime, ActHistoryItemDto>> GetItemsGroupedByDate(List<ActHistoryItemDto> actHistoryItems)
        {
            return actHistoryItems.GroupBy(i =>
            {
                var date = i.EventInfo.EventDate.Date;

                return date.ConvertToUtc();
            });
        }

        private DocumentVersionModel AdaptHistoryItemsGroup(IGrouping<DateTime, ActHistoryItemDto> groupedActHistoryItems)
        {
            return new DocumentVersionModel
            {
                Validity = DocumentVersionValidity.NotEvaluated,
                Date = groupedActHistoryItems.Key.ToUniversalTime(),
                ReferencedDocumentVersion = AdaptReferencedDocument(_nro),
                IsEntryIntoForce = groupedActHistoryItems.Any(change => change.EventInfo.MainEntryIntoForce),
                Changes = groupedActHistoryItems.Select(AdaptHistoryItem).Reverse().ToList(),
            };
        }

        private DocumentVersionChangeModel AdaptHistoryItem(ActHistoryItemDto historyItem)
        {
            var change = new DocumentVersionChangeModel();

            change.Name = GetEventName(historyItem);
            change.ReferencedChangingDocuments = new List<ReferencedDocumentModel>();

            // An event without an active side keeps an empty reference list.
            if (historyItem.ActiveSide == null)
            {
                return change;
            }

            // long.Parse throws on a missing or non-numeric nro, which aborts the whole
            // adaptation.
            var changingDocumentNro = long.Parse(historyItem.ActiveSide.ActiveActNro);

            // The first reference is the changing act itself, titled by its signature. Each active
            // unit then adds a reference to the same act, with the unit name as title and the unit
            // id as editorial unit.
            change.ReferencedChangingDocuments.Add(AdaptReferencedDocument(changingDocumentNro, historyItem.ActiveSide.ActiveActSignature,
                signature: historyItem.ActiveSide.ActiveActSignature));

            if (historyItem.ActiveSide.ActiveUnits != null)
            {
                change.ReferencedChangingDocuments.AddRange(historyItem.ActiveSide.ActiveUnits.Select(u =>
                    AdaptReferencedDocument(changingDocumentNro, u.Name, historyItem.ActiveSide.ActiveActSignature, u.Id)));
            }

            return change;
        }

        private string GetEventName(ActHistoryItemDto historyItem)
        {
            if (!string.IsNullOrEmpty(historyItem.EventInfo.EventSubType?.Name))
            {
                return historyItem.EventInfo.EventSubType.Name;
            }

            // Without a subtype name, the event type is mapped to DocumentVersionChangeType and
            // looked up in the Enums resources under a key such as
            // DocumentVersionChangeType_Repeal.
            var changeType = TelreRexEnumConverter.Convert<DocumentVersionChangeType>(historyItem.EventInfo.EventType, default(DocumentVersionChangeType?));
            // A repeal event that is not the main entry into force is shown as a partial repeal.
            if (changeType == DocumentVersionChangeType.Repeal && !historyItem.EventInfo.MainEntryIntoForce)
            {
                changeType = DocumentVersionChangeType.RepealPartial;
            }

            return Assets.Resources.Enums.ResourceManager.GetString($"{nameof(DocumentVersionChangeType)}_{changeType}");
        }

        private void SetVersionsValidityBasedOnActValidity(List<DocumentVersionModel> versions, ActValidity actValidity)
        {
            var validity = DocumentVersionValidity.NotEvaluated;

            // Every version gets the same value: NotInForce maps to Archive, Lapsed to Waiting,
            // and anything else to NotEvaluated.
            switch (actValidity)
            {
                case ActValidity.NotInForce:
                    validity = DocumentVersionValidity.Archive;
                    break;
                case ActValidity.Lapsed:
                    validity = DocumentVersionValidity.Waiting;
                    break;
                default:
                    validity = DocumentVersionValidity.NotEvaluated;
                    break;
            }

            foreach (var version in versions)
            {
                version.Validity = validity;
            }
        }

        private ReferencedDocumentModel AdaptReferencedDocument(long nro, string title = null, string signature = null, string editorialUnit = null)
        {
            return new ReferencedDocumentModel
            {
                Nro = nro,
                Title = title,
                EditorialUnit = editorialUnit,
                Signature = signature,
            };
        }

        private void EvaluateVersionsValidity(List<DocumentVersionModel> versions, DateTime nowDateTime)
        {
            // SingleOrDefault throws InvalidOperationException if more than one version is flagged
            // as an entry into force.
            var entryIntoForce = versions.SingleOrDefault(version => version.IsEntryIntoForce);
            var actualVersion = GetActualVersion(versions, nowDateTime);
            // When no version is dated at or before now, the index equals Count. Nothing is then
            // archived, and the second loop handles every version.
            var actualVersionIndex = actualVersion == null ? versions.Count : versions.IndexOf(actualVersion);
            var isActualEntryIntoForce = actualVersion != null && entryIntoForce == actualVersion;

            // Versions are newest first, so indexes after the actual one are older and become
            // Archive. Example with three versions and the actual one at index 1: index 2 becomes
            // Archive, index 1 Actual, and index 0 Waiting, or Actual when index 1 is the entry
            // into force.
            for (var i = actualVersionIndex + 1; i < versions.Count; i++)
            {
                versions[i].Validity = DocumentVersionValidity.Archive;
            }

            actualVersion?.Validity = DocumentVersionValidity.Actual;

            for (var i = 0; i < actualVersionIndex; i++)
            {
                versions[i].Validity = isActualEntryIntoForce ? DocumentVersionValidity.Actual : DocumentVersionValidity.Waiting;
            }
        }

        private void SetActualLawState(List<DocumentVersionModel> versions, DateTime nowDateTime)
        {
            var actualVersion = GetActualVersion(versions, nowDateTime);
            actualVersion?.IsActualLawState = true;
        }

        /// <summary>
        /// Relies on the list being sorted newest first. Returns null when every version is dated
        /// after now.
        /// </summary>
        private DocumentVersionModel GetActualVersion(List<DocumentVersionModel> versions, DateTime nowDateTime)
        {
            return versions.FirstOrDefault(v => v.Date <= nowDateTime);
        }

        private void ConvertDatesToLocalTime(List<DocumentVersionModel> versions)
        {
            foreach (var version in versions)
            {
                version.Date = version.Date.ConvertFromUtc();
            }
        }

        private string GetCommentaryVersionTitle(CommentaryHistoryDto commentaryHistory)
        {
            // An open-ended commentary shows "..." in place of an expiration date.
            var lapsedDate = commentaryHistory.ExpirationDate?.ToString(CommentaryDateFormat) ?? "...";

            return $"{commentaryHistory.EffectiveDate.ToString(CommentaryDateFormat)} - {lapsedDate}";
        }
    }
}
