/*
 * Fetches a JSON update description from an address taken from settings, falling back to a
 * built-in one. It compares the description's version with the running assembly and downloads the
 * installer it names into the temp folder. DownloadInstallerConfigFile must run before
 * IsNewerVersion and DownloadInstaller, because both read the parsed description. The download
 * runs on a worker task that polls a completion flag every half second and stops early on
 * cancellation. The completion handler sets the success flag, deletes a failed or cancelled file,
 * and only then marks the download complete.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils.AppUpdater;
using Newtonsoft.Json;

namespace QuaveRex.Utils.Windows.AppUpdater
{
    public class InstallerDownloader : IInstallerDownloader
    {
        private const string ConfigFileAddress = "https://update.vendor.example/instLC/update.json";
        private const string InstallerFileName = "SYTATIA Connect.msi";
        private const int DownloadWaitInterval = 500; //ms

        private readonly ILogger _logger;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        /// <summary>
        /// Starts empty, so its properties stay null until a description has been downloaded.
        /// </summary>
        private InstallerDownloaderConfigFile _configFile = new InstallerDownloaderConfigFile();

        public int Progress { get; private set; }
        public bool IsCompleted { get; private set; }
        public bool IsSuccess { get; private set; }
        public string Changelog { get; private set; }

        public string InstallerVersion => _configFile.Version ?? string.Empty;
        public string InstallerPath { get; }

        public InstallerDownloader(ILoggerFactory loggerFactory, IGlobalSettingsManager globalSettingsManager)
        {
            _logger = loggerFactory.Create(GetType());
            _globalSettingsManager = globalSettingsManager;
            InstallerPath = BuildInstallerPath();
        }

        public Task DownloadInstaller(CancellationTokenSource cancellationTokenSource)
        {
            Progress = 0;
            IsSuccess = false;
            IsCompleted = false;

            // Removes any file left at the fixed temp path by an earlier run before the new
            // download writes there.
            DeleteInstaller();
            return Task.Factory.StartNew(() =>
            {
                using (var webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted +=
                        (sender, args) => { SetStatusOfDownloadedFile(args); };
                    webClient.DownloadProgressChanged +=
                        (sender, e) => { Progress = e.ProgressPercentage; };
                    // The source is passed only as user state; cancellation is driven by the
                    // polling loop below.
                    webClient.DownloadFileAsync(new Uri(_configFile.InstallerUrl), InstallerPath, cancellationTokenSource);
                    // Polls every 500 ms until the completion handler sets IsCompleted or the
                    // caller cancels.
                    while (!cancellationTokenSource.IsCancellationRequested && !IsCompleted)
                    {
                        Thread.Sleep(DownloadWaitInterval);
                    }

                    // True only when cancelled before completion; CancelAsync makes WebClient
                    // report a cancelled completion, and its handler deletes the partial file.
                    if (!IsCompleted)
                    {
                        webClient.CancelAsync();
                    }
                }

                Progress = 0;
            }, cancellationTokenSource.Token);
        }

        public bool IsNewerVersion()
        {
            var installedVersion = new Version(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            var remoteVersion = new Version(_configFile.Version);

            return IsOlderInstalledVersion(installedVersion, remoteVersion);
        }

        public Task DownloadInstallerConfigFile()
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    _configFile = ParseConfigurationFile(DownloadTextFile(_globalSettingsManager.Get(SettingKey.Global.UpdateConfigFileUrl, ConfigFileAddress)));
                    Changelog = DownloadTextFile(_configFile.ChangelogUrl);
                }
                catch (Exception)
                {
                    _configFile.Version = new Version(0, 0, 0, 0).ToString();
                }

                _logger.Info($"The latest version to download: {_configFile.Version}.");
            });
        }

        private void SetStatusOfDownloadedFile(System.ComponentModel.AsyncCompletedEventArgs args)
        {
            // WebClient posts its progress and completion to the thread pool: the last progress may come after completion.
            IsSuccess = !args.Cancelled;
            // An error overrides success even when the transfer was not cancelled.
            if (args.Error != null)
            {
                _logger.Error(args.Error);
                IsSuccess = false;
            }

            if (!IsSuccess)
            {
                DeleteInstaller();
            }

            // Set last, so the polling loop reads the final IsSuccess once it observes completion.
            IsCompleted = true;
        }

        /// <summary>
        /// Returns the whole response as text, or null when the stream is null or a WebException
        /// occurs; other exceptions reach the caller.
        /// </summary>
        private string DownloadTextFile(string address)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    using (Stream resultStream = webClient.OpenRead(address))
                    {
                        if (resultStream == null)
                        {
                            return null;
                        }

                        using (var resultStreamReader = new StreamReader(resultStream))
                        {
                            return resultStreamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (WebException e)
            {
                _logger.Error(e);
                return null;
            }
        }

        private bool IsOlderInstalledVersion(Version installedVersion, Version remoteVersion)
        {
            // True only when the installed version is strictly lower; equal versions need no
            // update.
            return installedVersion.CompareTo(remoteVersion) < 0;
        }

        private string BuildInstallerPath()
        {
            return Path.Combine(Path.GetTempPath(), InstallerFileName);
        }

        private InstallerDownloaderConfigFile ParseConfigurationFile(string jsonText)
        {
            return JsonConvert.DeserializeObject<InstallerDownloaderConfigFile>(jsonText);
        }

        private void DeleteInstaller()
        {
            if (File.Exists(InstallerPath))
            {
                File.Delete(InstallerPath);
            }
        }
    }
}
