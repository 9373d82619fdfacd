/*
 * Combines briefcase and history entries into one list of DocumentModel, pairing entries that
 * share a Document.Id. Join performs a full outer join by running a left join in each direction
 * and uniting the results. AdaptToDocumentModel then turns each pair into a model, taking content
 * from the briefcase side when present and flags and dates from both sides.
 */
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.ViewModels.Documents;
using QuaveRex.Logic.Adapters;

namespace QuaveRex.Logic.Utils
{
    public class DocumentsMerger
    {
        public List<DocumentModel> Join(IList<History> historyDocuments, IList<Briefcase> briefcaseDocuments)
        {
            var adapter = new DocumentModelAdapter();
            // Every briefcase entry, paired with each matching history entry or with null.
            var firstPart = from briefcase in briefcaseDocuments
                            join history in historyDocuments on briefcase.Document.Id equals history.Document.Id into matchingHistory
                            from history in matchingHistory.DefaultIfEmpty()
                            select new { briefcase, history };
            // Every history entry, paired with each matching briefcase entry or with null; matched
            // pairs show up here a second time.
            var secondPart = from history in historyDocuments
                              join briefcase in briefcaseDocuments on history.Document.Id equals briefcase.Document.Id into matchingBriefcase
                              from briefcase in matchingBriefcase.DefaultIfEmpty()
                              select new { briefcase, history };

            // Union drops those repeats because anonymous types compare by their fields and a
            // matched pair holds the same two instances in both halves; unmatched entries appear
            // once.
            var join = firstPart.Union(secondPart);

            return join.Select(x => AdaptToDocumentModel((x.briefcase, x.history), adapter)).ToList();
        }

        private DocumentModel AdaptToDocumentModel((Briefcase briefcase, History history) documents, DocumentModelAdapter adapter)
        {
            // Each pair has at least one non-null side, so one of the two adapter calls always
            // applies.
            var documentModel = documents.briefcase != null
                ? adapter.AdaptBriefcaseDocument(documents.briefcase)
                : adapter.AdaptHistoryDocument(documents.history);

            // Any history match marks the model as history, even when it was built from the
            // briefcase entry.
            if (documents.history != null)
            {
                documentModel.IsHistory = true;
            }

            // Available when either side reports it as available.
            documentModel.IsAvailable = documents.briefcase?.IsAvailable == true || documents.history?.IsAvailable == true;

            if (documents.briefcase != null && documents.history != null)
            {
                // Takes the later date: a briefcase entry at 10:00 and a history entry at 12:00
                // give 12:00.
                documentModel.EntryDateTime = documents.briefcase.Date > documents.history.Date
                    ? documents.briefcase.Date
                    : documents.history.Date;
            }
            else
            {
                documentModel.EntryDateTime = documents.briefcase?.Date ?? documents.history.Date;
            }

            return documentModel;
        }
    }
}
