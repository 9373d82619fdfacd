/*
 * Lists commentary documents that need synchronization, but only when a user setting enables it;
 * otherwise the result is empty. For each commentary among the existing documents, it reads the
 * stored table of contents JSON and adapts its local commentary refs, tagging each with that
 * table's id. Refs with no stored number-version match are queued for full synchronization.
 * Separately, stored commentaries that are unsynchronized or changed since the
 * last-synchronization setting go to partial synchronization. Errors are logged and rethrown.
 */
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

		public OutdatedCommentaries GetDocuments(SynchronizationData synchronizationData, IList<DocumentBasicData> existingDocuments)
		{
			try
			{
				// A missing setting defaults to false, so fetching stays off unless it is
				// explicitly enabled.
				if (_userSettingsManager.Get(SettingKey.User.ShouldFetchMissingCommentariesParts, defaultValue: false))
				{
					return GetCommentaries(existingDocuments);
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
			List<DocumentBasicData> commentariesToFullSynchronization = new List<DocumentBasicData>();
			DocumentBasicDataAdapter documentBasicDataAdapter = new DocumentBasicDataAdapter();
			List<DocumentBasicData> commentaries = documents.Where((DocumentBasicData x) => x.DocumentType == DocumentType.Commentary).ToList();
			// All stored commentaries are loaded once before the loop, so each ref is checked in
			// memory instead of by its own query.
			List<Document> commentariesFromDb = GetCommentariesFromDb();
			foreach (DocumentBasicData commentary in commentaries)
			{
				TableOfContents tableOfContentsFromDb = GetTableOfContentsFromDb(commentary);
				// A commentary with no stored table of contents, or one with null contents, adds
				// nothing.
				if (tableOfContentsFromDb?.Contents == null)
				{
					continue;
				}
				List<DocumentBasicData> localCommentaries = JsonConvert.DeserializeObject<LocalCommentaryRefsResultDto>(tableOfContentsFromDb.Contents).LocalCommentaryRefs.Select((CommentaryRefDto x) => documentBasicDataAdapter.Adapt(x)).ToList();
				// Every ref from this table receives the table's id so later steps can tie it back
				// to its parent commentary.
				SetTableOfContentsId(localCommentaries, tableOfContentsFromDb.Id);
				foreach (DocumentBasicData localCommentary in localCommentaries)
				{
					// A ref is queued when no stored commentary has both its number and version:
					// Nro 7 with Version 3 is queued even if Nro 7 with Version 2 is stored.
					if (!commentariesFromDb.Any((Document x) => x.Nro == localCommentary.Nro && x.Version == localCommentary.Version))
					{
						commentariesToFullSynchronization.Add(localCommentary);
					}
				}
			}
			// The partial list is built from every stored commentary, not only those among the
			// existing documents passed in.
			return CreateOutdatedCommentaries(commentariesFromDb, commentariesToFullSynchronization);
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
			List<Document> documentsToSynchronization = FilterDocumentsToSynchronization(dbCommentaries);
			DocumentBasicDataAdapter documentBasicDataAdapter = new DocumentBasicDataAdapter();
			return documentsToSynchronization.Select(delegate(Document document)
			{
				DocumentBasicData documentBasicData = documentBasicDataAdapter.Adapt(document);
				// Each partial-synchronization entry is flagged HasContent after adaptation.
				documentBasicData.HasContent = true;
				return documentBasicData;
			}).ToList();
		}

		private List<Document> FilterDocumentsToSynchronization(IList<Document> documents)
		{
			DateTime lastSynchronizationDate = GetLastSynchronizationDate();
			// The comparison uses >=, so a change stamped exactly at the last synchronization time
			// still counts as outdated.
			return documents.Where((Document d) => !d.IsSynchronized || d.MetadataChangeDate >= lastSynchronizationDate || d.ContentChangeDate >= lastSynchronizationDate).ToList();
		}

		private DateTime GetLastSynchronizationDate()
		{
			// The setting holds ticks. When no synchronization is recorded, the default gives
			// DateTime.MinValue, and every stored commentary passes the date checks.
			return new DateTime(_userSettingsManager.Get(SettingKey.User.LastSynchronizationDateTime, DateTime.MinValue.Ticks));
		}

		private void SetTableOfContentsId(List<DocumentBasicData> commentaries, long id)
		{
			// This changes the adapted entries in place, and those same objects end up in the
			// full-synchronization list.
			commentaries.ForEach(delegate(DocumentBasicData c)
			{
				c.TableOfContentsId = id;
			});
		}
	}
}
