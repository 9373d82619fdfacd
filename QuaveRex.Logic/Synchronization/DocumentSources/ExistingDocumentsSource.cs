/*
 * Finds which downloaded history and briefcase entries also exist in the local database with the
 * same number and version. GetDocuments starts both downloads before awaiting either, so they can
 * overlap. It then gathers the distinct numbers from both results and loads the matching database
 * rows in a single query. Each list keeps only the entries that match a stored number-version
 * pair. Database failures are logged and rethrown, while download failures surface from the awaits
 * without logging here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Logic.Synchronization.Documents;

namespace QuaveRex.Logic.Synchronization.DocumentSources
{
	internal class ExistingDocumentsSource : IExistingDocumentsSource
	{
		private readonly IUnitOfWorkFactory _unitOfWorkFactory;

		private readonly ILogger _logger;

		private readonly IHistoryDownloader _historyDownloader;

		private readonly IBriefcaseDownloader _briefcaseDownloader;

		public ExistingDocumentsSource(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IHistoryDownloader historyDownloader, IBriefcaseDownloader briefcaseDownloader)
		{
			_unitOfWorkFactory = unitOfWorkFactory;
			_historyDownloader = historyDownloader;
			_briefcaseDownloader = briefcaseDownloader;
			_logger = loggerFactory.Create(GetType());
		}

		public async Task<ExistingDocuments> GetDocuments(SynchronizationData synchronizationData)
		{
			Task<IList<DocumentBasicData>> historyTask = GetHistoryDocuments(synchronizationData);
			Task<IList<DocumentBasicData>> briefcaseTask = GetBriefcaseDocuments(synchronizationData);
			IList<DocumentBasicData> history = await historyTask;
			IList<DocumentBasicData> briefcase = await briefcaseTask;
			// The try covers only the database step, so the error message names the database even
			// though downloads could fail earlier.
			try
			{
				// Distinct avoids sending a number twice when it appears in both history and
				// briefcase, and one lookup serves both filters.
				IList<Document> databaseDocuments = GetDatabaseDocuments(GetNros(history, briefcase));
				return new ExistingDocuments
				{
					History = FilterDocumentsByDb(history, databaseDocuments),
					Briefcase = FilterDocumentsByDb(briefcase, databaseDocuments)
				};
			}
			catch (System.Exception e)
			{
				_logger.Error(e, "Error while getting documents from database.");
				throw;
			}
		}

		private async Task<IList<DocumentBasicData>> GetHistoryDocuments(SynchronizationData synchronizationData)
		{
			return await _historyDownloader.DownloadAll(synchronizationData);
		}

		private async Task<IList<DocumentBasicData>> GetBriefcaseDocuments(SynchronizationData synchronizationData)
		{
			return (await _briefcaseDownloader.DownloadAll(synchronizationData)).Documents;
		}

		private IList<long> GetNros(IList<DocumentBasicData> history, IList<DocumentBasicData> briefcase)
		{
			return (from x in history.Concat(briefcase)
				select x.Nro).Distinct().ToList();
		}

		private IList<Document> GetDatabaseDocuments(IList<long> nros)
		{
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				return unitOfWork.DocumentRepository.GetNroAndVersionsByNro(nros);
			}
		}

		private IList<DocumentBasicData> FilterDocumentsByDb(IList<DocumentBasicData> sourceDocuments, IList<Document> dbDocuments)
		{
			// Both number and version must match: an entry with Nro 5 and Version 2 is dropped if
			// the database holds only Nro 5 with Version 1. Any scans the whole database list for
			// each entry.
			return sourceDocuments.Where((DocumentBasicData s) => dbDocuments.Any((Document d) => d.Nro == s.Nro && d.Version == s.Version)).ToList();
		}
	}
}
