using System.Windows.Input;

namespace QuaveRex.Infrastructure.Logic.ViewModels.ApplicationUpdater
{
    /// <summary>
    /// Progress and IsInProgress describe the download that CancelDownloadingUpdateCommand can
    /// stop.
    /// </summary>
    public interface IApplicationUpdaterViewModel : IViewModelBase
    {
        string Changelog { get; }

        /// <summary>
        /// Title with version number.
        /// </summary>
        string UpdateTitle { get; }

        /// <summary>
        /// Cancels downloading the update if it is in progress.
        /// </summary>
        ICommand CancelDownloadingUpdateCommand { get; }

        ICommand UpdateApplicationCommand { get; }

        int Progress { get; }

        bool IsInProgress { get; }
    }
}
