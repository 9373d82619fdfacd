using System;
using System.Collections.Generic;
using System.Linq;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.DataAccess.Entities;
using QuaveRex.Infrastructure.DataAccess.Enums;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Services.TelreRex;
using QuaveRex.Logic.Adapters;
using Newtonsoft.Json;

namespace QuaveRex.Logic.Synchronization.DocumentSources
{
	internal class OutdatedCommentariesSource : IOutdatedCommentariesSource
	{
		private readonly IUnitOfWorkFactory _unitOfWorkFactory;

		private readonly ILogger _logger;

		private readonly IUserSettingsManager _userSettingsManager;

		public OutdatedCommentariesSource(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IUserSettingsManager userSettingsManager)
		{
			_unitOfWorkFactory = unitOfWorkFactory;
			_userSettingsManager = userSettingsManager;
			_logger = loggerFactory.Create(GetType());
		}

		public OutdatedCommentaries GetDocuments(SynchronizationData synchronizationData, IList<DocumentBasicData> existingDocument)
		{
			try
			{
				if (_userSettingsManager.Get(SettingKey.User.ShouldFetchMissingCommentariesParts, defaultValue: false))
				{
					return GetCommentaries(existingDocument);
				}
				return new OutdatedCommentaries();
			}
			catch (Exception e)
			{
				_logger.Error(e);
				throw;
			}
		}

		private OutdatedCommentaries GetCommentaries(IList<DocumentBasicData> documents)
		{
			List<DocumentBasicData> list2 = new List<DocumentBasicData>();
			DocumentBasicDataAdapter documentBasicDataUpdater = new DocumentBasicDataAdapter();
			List<DocumentBasicData> source = documents.Where((DocumentBasicData x) => x.DocumentType == DocumentType.Commentary).ToList();
			List<Document> commentariesFromDb = GetCommentariesFromDb();
			foreach (DocumentBasicData item in source)
			{
				TableOfContents tableOfContentsFromDb = GetTableOfContentsFromDb(item);
				if (tableOfContentsFromDb?.Contents == null)
				{
					continue;
				}
				List<DocumentBasicData> list3 = JsonConvert.DeserializeObject<LocalCommentaryRefsResultDto>(tableOfContentsFromDb.Contents).LocalCommentaryRefs.Select((CommentaryRefDto x) => documentBasicDataUpdater.Adapt(x)).ToList();
				SetTableOfContentsId(list3, tableOfContentsFromDb.Id);
				foreach (DocumentBasicData content in list3)
				{
					if (!commentariesFromDb.Any((Document x) => x.Nro == content.Nro && x.Version == content.Version))
					{
						list2.Add(content);
					}
				}
			}
			return CreateOutdatedCommentaries(commentariesFromDb, list2);
		}

		private TableOfContents GetTableOfContentsFromDb(DocumentBasicData document)
		{
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				return unitOfWork.TableOfContentsRepository.GetByDocumentNroAndVersion(document.Nro, document.Version);
			}
		}

		private List<Document> GetCommentariesFromDb()
		{
			using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
			{
				return unitOfWork.DocumentRepository.GetAllByDocumentType(DocumentType.Commentary).ToList();
			}
		}

		private OutdatedCommentaries CreateOutdatedCommentaries(List<Document> dbCommentaries, List<DocumentBasicData> toFullSynchronizationCommentaries)
		{
			return new OutdatedCommentaries
			{
				ToPartialSynchronization = GetCommentariesToPartialSynchronization(dbCommentaries),
				ToFullSynchronization = toFullSynchronizationCommentaries
			};
		}

		private List<DocumentBasicData> GetCommentariesToPartialSynchronization(IList<Document> dbCommentaries)
		{
			List<Document> source = FilterDocumentsToSynchronization(dbCommentaries);
			DocumentBasicDataAdapter documentBasicDataUpdater = new DocumentBasicDataAdapter();
			return source.Select(delegate(Document document)
			{
				DocumentBasicData documentBasicData = documentBasicDataUpdater.Adapt(document);
				documentBasicData.HasContent = true;
				return documentBasicData;
			}).ToList();
		}

		private List<Document> FilterDocumentsToSynchronization(IList<Document> documents)
		{
			DateTime lastSynchronizationDate = GetLastSynchronizationDate();
			return documents.Where((Document d) => !d.IsSynchronized || d.MetadataChangeDate >= lastSynchronizationDate || d.ContentChangeDate >= lastSynchronizationDate).ToList();
		}

		private DateTime GetLastSynchronizationDate()
		{
			return new DateTime(_userSettingsManager.Get(SettingKey.User.LastSynchronizationDateTime, DateTime.MinValue.Ticks));
		}

		private void SetTableOfContentsId(List<DocumentBasicData> commentaries, long id)
		{
			commentaries.ForEach(delegate(DocumentBasicData c)
			{
				c.TableOfContentsId = id;
			});
		}
	}
}
