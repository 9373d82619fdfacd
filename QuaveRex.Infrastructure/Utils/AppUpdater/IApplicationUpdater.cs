using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Utils.AppUpdater
{
    /// <summary>
    /// CheckAndDownloadUpdates returns a plain Task, so its outcome is read from IsCompleted,
    /// IsSuccess and Progress rather than from a return value.
    /// </summary>
    public interface IApplicationUpdater
    {
        //
        // Summary:
        //     Progress % value.
        int Progress { get; }

        //
        // Summary:
        //     The application is downloaded and ready to use.
        bool IsCompleted { get; }

        //
        // Summary:
        //     The downloading result of Installer app.
        bool IsSuccess { get; }

        //
        // Summary:
        //     Installer installation changelog.
        string Changelog { get; }
                
        //
        // Summary:
        //     Installer installation version.
        string Version { get; }

        //
        // Summary:
        //     Check installer and remote app version. Based on Installer.conf file in WebDAV.
        //
        // Returns:
        //     True if remote version is more recent or false
        Task<bool> CheckUpdates();

        //
        // Summary:
        //     Check and downloads the latest version
        //    
        // Returns:
        //     Returns Task
        Task CheckAndDownloadUpdates();

        //
        // Summary:
        //     Cancels the download if it is running.
        void CancelDownloading();

        //
        // Summary:
        //     Runs the installer.
        void RunInstaller();
    }
}
