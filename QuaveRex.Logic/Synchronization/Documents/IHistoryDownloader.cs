/*
 * Contract for downloading history entries as basic document data: either those newer than a given
 * date, or the whole history.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Documents
{
    interface IHistoryDownloader
    {
        Task<IList<DocumentBasicData>> DownloadNew(DateTime newerThanDate, SynchronizationData synchronizationData);
        Task<IList<DocumentBasicData>> DownloadAll(SynchronizationData synchronizationData);
    }
}
