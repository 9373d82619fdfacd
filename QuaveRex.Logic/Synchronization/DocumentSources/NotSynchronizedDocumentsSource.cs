/*
 * Collects the user's history and briefcase entries whose document is not yet marked synchronized
 * and merges them newest first. It then converts each document to DocumentBasicData and removes
 * duplicates. Each repository is read in its own unit of work, disposed before the merge runs in
 * memory.
 */
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Logic.Adapters;

namespace QuaveRex.Logic.Synchronization.DocumentSources
{
	internal class NotSynchronizedDocumentsSource : INotSynchronizedDocumentsSource
	{
		private readonly IUnitOfWorkFactory _unitOfWorkFactory;

		private readonly DocumentBasicDataAdapter _documentBasicDataAdapter;

		public NotSynchronizedDocumentsSource(IUnitOfWorkFactory unitOfWorkFactory)
		{
			_unitOfWorkFactory = unitOfWorkFactory;
			_documentBasicDataAdapter = new DocumentBasicDataAdapter();
		}

		public List<DocumentBasicData> GetNotSynchronizedDocuments(User user)
		{
			List<History> history;
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				// The IsSynchronized filter runs after GetAllBasicData returns, on the Document
				// attached to each history row.
				history = unitOfWork.HistoryRepository.GetAllBasicData(user.Id).Where((History h) => !h.Document.IsSynchronized).ToList();
			}
			List<Briefcase> briefcase;
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				briefcase = unitOfWork.BriefcaseRepository.GetAllBasicData(user.Id).Where((Briefcase b) => !b.Document.IsSynchronized).ToList();
			}
			IEnumerable<(Document Document, System.DateTime Date)> historyDocuments = history.Select((History h) => (Document: h.Document, Date: h.Date));
			IEnumerable<(Document Document, System.DateTime Date)> briefcaseDocuments = briefcase.Select((Briefcase b) => (Document: b.Document, Date: b.Date));
			// Sorting happens before Distinct, which keeps the first occurrence. If
			// DocumentBasicData equality treats two entries as equal, the later date wins the
			// position: history on the 3rd and briefcase on the 5th leave the document at the 5th.
			return (from d in historyDocuments.Concat(briefcaseDocuments).OrderByDescending<(Document Document, System.DateTime Date), System.DateTime>(((Document Document, System.DateTime Date) d) => d.Date)
				select d.Document).Select(GetDocumentBasicData).Distinct()
				.ToList();
		}

		private DocumentBasicData GetDocumentBasicData(Document document)
		{
			return _documentBasicDataAdapter.Adapt(document);
		}
	}
}
