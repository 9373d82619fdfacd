/*
 * Fronts the installer downloader: progress, status, changelog and version are read straight from
 * it, and CheckAndDownloadUpdates runs a check followed by a download. A fresh cancellation source
 * is made for each run and handed to the downloader, so CancelDownloading reaches the running
 * download. The downloaded file is then opened through the shell.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Utils.AppUpdater;

namespace QuaveRex.Utils.Windows.AppUpdater
{
    public class ApplicationUpdater : IApplicationUpdater
    {
        private readonly IInstallerDownloader _installerDownloader;
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Upper bound of Progress, which carries the WebClient percentage from 0 to 100.
        /// </summary>
        public const int MaxProgress = 100;

        public int Progress => _installerDownloader.Progress;
        public bool IsCompleted => _installerDownloader.IsCompleted;
        public bool IsSuccess => _installerDownloader.IsSuccess;

        public string Changelog => _installerDownloader.Changelog;
        public string Version => _installerDownloader.InstallerVersion;

        public ApplicationUpdater(IInstallerDownloader installerDownloader)
        {
            _installerDownloader = installerDownloader;
        }

        public async Task CheckAndDownloadUpdates()
        {
            // A new source for each run, so a cancel from an earlier run does not stop this one.
            _cancellationTokenSource = new CancellationTokenSource();

            if (!await CheckUpdates())
            {
                return;
            }

            await _installerDownloader.DownloadInstaller(_cancellationTokenSource);
        }

        public async Task<bool> CheckUpdates()
        {
            await _installerDownloader.DownloadInstallerConfigFile();
            return _installerDownloader.IsNewerVersion();
        }

        public void CancelDownloading()
        {
            if (_cancellationTokenSource.Token.CanBeCanceled)
            {
                _cancellationTokenSource.Cancel();
            }
        }

        public void RunInstaller()
        {
            // Shell execution lets Windows open the installer file with its associated handler
            // instead of starting it as an executable.
            Process.Start(new ProcessStartInfo(_installerDownloader.InstallerPath) { UseShellExecute = true });
        }
    }
}
