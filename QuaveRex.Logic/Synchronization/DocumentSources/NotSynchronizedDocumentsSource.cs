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
			List<History> list;
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				list = unitOfWork.HistoryRepository.GetAllBasicData(user.Id).Where((History h) => !h.Document.IsSynchronized).ToList();
			}
			List<Briefcase> list2;
			using (IUnitOfWork unitOfWork2 = _unitOfWorkFactory.Create())
			{
				list2 = unitOfWork2.BriefcaseRepository.GetAllBasicData(user.Id).Where((Briefcase b) => !b.Document.IsSynchronized).ToList();
			}
			IEnumerable<(Document Document, System.DateTime Date)> first = list.Select((History h) => (Document: h.Document, Date: h.Date));
			IEnumerable<(Document Document, System.DateTime Date)> second = list2.Select((Briefcase b) => (Document: b.Document, Date: b.Date));
			return (from d in first.Concat(second).OrderByDescending<(Document Document, System.DateTime Date), System.DateTime>(((Document Document, System.DateTime Date) d) => d.Date)
				select d.Document).Select(GetDocumentBasicData).Distinct()
				.ToList();
		}

		private DocumentBasicData GetDocumentBasicData(Document document)
		{
			return _documentBasicDataAdapter.Adapt(document);
		}
	}
}
