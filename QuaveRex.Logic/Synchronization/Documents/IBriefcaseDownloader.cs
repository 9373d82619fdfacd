/*
 * Contract for downloading briefcase contents: either only what is new since an actualization
 * identifier, or the whole briefcase.
 */
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Logic.Synchronization;

namespace QuaveRex.Logic.Synchronization.Documents
{
    interface IBriefcaseDownloader
    {
        Task<DownloadedBriefcase> DownloadNew(string actualizationIdentifier, SynchronizationData synchronizationData);
        Task<DownloadedBriefcase> DownloadAll(SynchronizationData synchronizationData);
    }
}
