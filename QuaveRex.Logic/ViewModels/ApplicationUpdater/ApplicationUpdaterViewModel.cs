/*
 * Drives the update download dialog. The constructor fills in the changelog and a title formatted
 * from the new and current versions. UpdateApplicationCommand starts the updater's download and
 * polls its progress. Once the download task completes, the view model either finishes quietly if
 * the user canceled, or reports success or failure through the messenger. On success the user is
 * asked whether to install, and a positive answer runs the installer and asks the application to
 * close. Cancellation, by command or through OnFinish, sets a flag that is checked after the
 * download ends, and it calls the updater only while a download is marked as running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using QuaveRex.Assets;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.ViewModels.ApplicationUpdater;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.AppUpdater;
using GalaSoft.MvvmLight.CommandWpf;

namespace QuaveRex.Logic.ViewModels.ApplicationUpdater
{
    public class ApplicationUpdaterViewModel : ViewModelBase, IApplicationUpdaterViewModel
    {
        /// <summary>
        /// Milliseconds slept between progress reads, so Progress updates about ten times a second.
        /// </summary>
        private const int UpdateProgressInterval = 100;

        private readonly IApplicationUpdater _applicationUpdater;
        private bool _isCanceledByUser;

        private string _changelog;
        public string Changelog
        {
            get => _changelog;
            private set => SetPropertyValue(ref _changelog, value);
        }

        private string _updateTitle;
        public string UpdateTitle
        {
            get => _updateTitle;
            set => SetPropertyValue(ref _updateTitle, value);
        }

        private int _progress;
        public int Progress
        {
            get => _progress;
            private set => SetPropertyValue(ref _progress, value);
        }

        private bool _isInProgress;
        public bool IsInProgress
        {
            get => _isInProgress;
            private set => SetPropertyValue(ref _isInProgress, value);
        }

        public ICommand UpdateApplicationCommand { get; }

        public ICommand CancelDownloadingUpdateCommand { get; }

        public ApplicationUpdaterViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IApplicationUpdater applicationUpdater,
            IRuntimeInfo runtimeInfo)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _applicationUpdater = applicationUpdater;
            Changelog = _applicationUpdater.Changelog;
            UpdateTitle = string.Format(Resources.ApplicationUpdater.ChangelogViewTitle, _applicationUpdater.Version,
                runtimeInfo.Version);
            UpdateApplicationCommand = new RelayCommand(DownloadUpdate);
            CancelDownloadingUpdateCommand = new RelayCommand(CancelDownloadingUpdate);
        }

        public override bool OnFinish()
        {
            CancelDownloadingUpdate();
            return true;
        }

        private async void DownloadUpdate()
        {
            IsInProgress = true;

            var downloadUpdatesTask = _applicationUpdater.CheckAndDownloadUpdates();
            // Polling runs on a pool thread so that Sleep does not block the caller's thread, and
            // DownloadUpdate resumes afterwards to check the outcome. The loop checks only
            // IsCompleted, so a faulted or canceled download also ends it.
            await Task.Factory.StartNew(() =>
            {
                while (!downloadUpdatesTask.IsCompleted)
                {
                    Progress = _applicationUpdater.Progress;
                    Thread.Sleep(UpdateProgressInterval);
                }
            });

            CheckStatusOfDownloadedUpdate();
        }

        private void CancelDownloadingUpdate()
        {
            _isCanceledByUser = true;

            // The flag is set even when nothing is downloading. A download started after such a
            // cancel would end by finishing quietly, without any message.
            if (_isInProgress)
                _applicationUpdater.CancelDownloading();
        }

        private void CheckStatusOfDownloadedUpdate()
        {
            if (_isCanceledByUser)
            {
                Finish();
                return;
            }

            SendInformation();
        }

        private void SendInformation()
        {
            // IsSuccess is read only after the download task has completed.
            if (_applicationUpdater.IsSuccess)
                SendInstallQuestion();
            else
                SendErrorInformation();

            Finish();
        }

        private void SendInstallQuestion()
        {
            var message = new LocalNotificationMessage
            {
                Title = Resources.ApplicationUpdater.InstallUpdateQuestionMessageBoxTitle,
                Message = Resources.ApplicationUpdater.InstallUpdateQuestionMessageBoxMessage,
                Type = NotificationMessageType.Question
            };
            Messenger.Send(message);
            // Result is read right after Send, so it reflects an answer only if a recipient sets
            // it during the send.
            if (message.Result == NotificationResult.Positive)
            {
                _applicationUpdater.RunInstaller();
                Messenger.Send(new CloseApplicationMessage());
            }
        }

        private void SendErrorInformation()
        {
            var message = new LocalNotificationMessage
            {
                Title = Resources.ApplicationUpdater.InstallUpdaterErrorMessageBoxTitle,
                Message = Resources.ApplicationUpdater.InstallUpdaterErrorMessageBoxMessage,
                Type = NotificationMessageType.Error
            };
            Messenger.Send(message);
        }
    }
}
