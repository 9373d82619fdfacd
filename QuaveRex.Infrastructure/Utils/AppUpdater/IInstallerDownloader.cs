using System.Threading;
using System.Threading.Tasks;

namespace QuaveRex.Infrastructure.Utils.AppUpdater
{
    public interface IInstallerDownloader
    {
        //
        // Summary:
        //     Progress % value.
        int Progress { get; }

        //
        // Summary:
        //     The installer is downloaded and ready to use.
        bool IsCompleted { get; }

        //
        // Summary:
        //     The downloading result of Installer app.
        bool IsSuccess { get; }

        //
        // Summary:
        //     Inbstaller installation changelog.
        string Changelog { get; }

        //
        // Summary:
        //     Installer version on the network.
        string InstallerVersion { get; }

        //
        // Summary:
        //     The relative path of downloaded Installer app. Creates a new tmp directory (wkwebinstaller) .
        string InstallerPath { get; }

        //
        // Summary:
        //     Downloads the latest version of Installer app.
        //
        // Parameters:
        //   cancellationTokenSource:
        //     Allow to interry XhrRequest
        //
        // Returns:
        //     Returns Task
        Task DownloadInstaller(CancellationTokenSource cancellationTokenSource);

        //
        // Summary:
        //     Compares the local Installer version with the version in the network drive.
        //
        // Returns:
        //     True if remote version is more recent or false
        bool IsNewerVersion();

        //
        // Summary:
        //      Download InstallerConfiguration file
        Task DownloadInstallerConfigFile();
    }
}
