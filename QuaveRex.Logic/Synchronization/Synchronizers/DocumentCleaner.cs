/*
 * Deletes documents that the repository reports as orphaned before a cutoff set by the
 * synchronization start and a global period. It can keep orphans that share a table of contents
 * with documents that are not orphaned. Each orphan is deleted in its own unit of work and commit.
 * A failed deletion is logged and the loop moves on, while cancellation stops the run.
 */
using System;
using System.Linq;

using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Synchronizers
{
    internal class DocumentCleaner
    {
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly IUserSettingsManager _userSettingsManager;
        private readonly ILogger _logger;

        public DocumentCleaner(IUnitOfWorkFactory unitOfWorkFactory, ILoggerFactory loggerFactory, IGlobalSettingsManager globalSettingsManager, IUserSettingsManager userSettingsManager)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _globalSettingsManager = globalSettingsManager;
            _userSettingsManager = userSettingsManager;
            _logger = loggerFactory.Create(GetType());
        }

        public void CleanOrphanedDocuments(SynchronizationData synchronizationData)
        {
            try
            {
                _logger.Debug("Cleanup started at {0}.", synchronizationData.StartDate);

                System.Collections.Generic.List<long> orphanedNros;
                using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
                {
                    int maxOrphanPeriod = _globalSettingsManager.Get<int>(SettingKey.Global.MaxOrphanPeriod);
                    // The cutoff is the start date minus MaxOrphanPeriod days. With 30 it is 30
                    // days before the start, and with 0 it is the start itself.
                    var maxDocDateToRemove = synchronizationData.StartDate.AddDays(-maxOrphanPeriod);

                    // The numbers are copied to a list so this unit of work can be disposed before
                    // the per-document work starts.
                    orphanedNros = unitOfWork.DocumentRepository.GetOrphansNro(maxDocDateToRemove).Select(d => d.Nro).ToList();
                }

                var orphansToRemove = FilterCommentaries(orphanedNros);

                foreach (var orphanNro in orphansToRemove)
                {
                    try
                    {
                        // Rows tied to the document number (theses, table of contents, document
                        // history) are deleted before the document row, and all four deletions are
                        // committed together.
                        using (IUnitOfWork unitOfWork = _unitOfWorkFactory.Create())
                        {
                            _logger.Debug($"Removing document {orphanNro}.");
                            unitOfWork.ThesisRepository.DeleteByDocumentNro(orphanNro);
                            unitOfWork.TableOfContentsRepository.DeleteByDocumentNro(orphanNro);
                            unitOfWork.DocumentHistoryRepository.DeleteByDocumentNro(orphanNro);
                            unitOfWork.DocumentRepository.DeleteByNro(orphanNro);
                            unitOfWork.Commit();
                        }

                        // The check comes after the commit, so a cancelled run stops only between
                        // documents.
                        synchronizationData.CancellationToken.ThrowIfCancellationRequested();
                    }
                    catch(OperationCanceledException)
                    {
                        // Rethrown so that cancellation is not swallowed by the handler below,
                        // which only logs the failure.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex, $"Removing {orphanNro} failed.");
                    }
                }

                _logger.Debug($"Cleanup finished at {DateTime.UtcNow}.");
            }
            catch (Exception ex)
            {
                // This handler also catches OperationCanceledException, logging it as an error
                // before rethrowing.
                _logger.Error(ex, "Couldn't cleanup documents.");
                throw;
            }
        }

        private System.Collections.Generic.IEnumerable<long> FilterCommentaries(System.Collections.Generic.IList<long> orphanedDocuments)
        {
            // When the setting is off (the default), every orphan is returned for deletion.
            if(!_userSettingsManager.Get(SettingKey.User.PreserveCommentariesForTablesOfContents, false))
            {
                return orphanedDocuments;
            }

            var orphansToPreserve = new System.Collections.Generic.List<long>();
            var remainingOrphans = new System.Collections.Generic.List<long>(orphanedDocuments);

            // Works through one table of contents at a time. All orphans attached to the tested
            // table are removed from remainingOrphans below, so each table is queried only once.
            while (remainingOrphans.Count > 0) 
            {
                var testedOrphan = remainingOrphans.First();
                remainingOrphans.Remove(testedOrphan);

                System.Collections.Generic.List<long> documentsForTableOfContents;

                using(var unitOfWork = _unitOfWorkFactory.Create())
                {
                    var tableOfContents = unitOfWork.TableOfContentsRepository.GetByDocumentNro(testedOrphan);

                    if(tableOfContents is null)
                    {
                        // An orphan without a table of contents is not preserved, and continue
                        // still disposes the unit of work.
                        continue;
                    }

                    documentsForTableOfContents = unitOfWork.DocumentRepository.GetNrosByTableOfContentsId(tableOfContents.Id).Select(d => d.Nro).ToList();
                }

                // If any document on the table is not an orphan, every orphan on that table is
                // kept. Example: orphans 1, 2 and 3, where orphan 1's table lists 1, 2 and 5.
                // Since 5 is not an orphan, 1 and 2 are kept. If orphan 3's table lists only 3,
                // then 3 is deleted.
                if(documentsForTableOfContents.Any(nro => orphanedDocuments.All(o => o != nro)))
                {
                    orphansToPreserve.AddRange(orphanedDocuments.Where(orphanNro => documentsForTableOfContents.Contains(orphanNro)));
                }

                remainingOrphans.RemoveAll(nro => documentsForTableOfContents.Contains(nro));
            }

            // The result is evaluated lazily, but orphansToPreserve is already complete at this
            // point.
            return orphanedDocuments.Where(o => !orphansToPreserve.Contains(o));
        }
    }
}
