using System.Windows.Input;
using QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.ApplicationUpdater;
using QuaveRex.Infrastructure.Utils.AppUpdater;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;
using Resources = QuaveRex.Assets.Resources;

namespace QuaveRex.Logic.ViewModels
{
    /// <summary>
    /// Updates view model that represents a bottom bar updates button
    /// </summary>
    public class UpdatesViewModel : ViewModelBase, IUpdatesViewModel
    {
        /// <summary>
        /// Application updater used to check for new application version
        /// </summary>
        private readonly IApplicationUpdater _applicationUpdater;

        /// <summary>
        /// Navigation service used to navigate between application views
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Global settings manager used to read application offline mode
        /// </summary>
        private readonly IGlobalSettingsManager _globalSettingsManager;

        /// <summary>
        /// Backing field for the property indicating wheter there is a new version of application available
        /// </summary>
        private bool _hasNewUpdates;

        /// <summary>
        /// Gets the value indicating wheter there is a new version of application available
        /// </summary>
        public bool HasNewUpdates
        {
            get => _hasNewUpdates;
            private set => SetPropertyValue(ref _hasNewUpdates, value);
        }

        /// <summary>
        /// Gets the command that should be executed to open application updater
        /// </summary>
        public ICommand OpenApplicationUpdaterCommand { get; }

        public UpdatesViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IApplicationUpdater applicationUpdater,
            INavigationService navigationService,
            IGlobalSettingsManager globalSettingsManager)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _applicationUpdater = applicationUpdater;
            _navigationService = navigationService;
            _globalSettingsManager = globalSettingsManager;

            // No canExecute is given, so the command is always enabled, whether or not
            // HasNewUpdates is true.
            OpenApplicationUpdaterCommand = new RelayCommand(OpenApplicationUpdater);
        }

        /// <inheritdoc/>
        public override void Initialize()
        {
            // The check is not awaited, so Initialize returns once the check reaches its first
            // await, and the result arrives later through HasNewUpdates.
            CheckUpdates();
        }

        /// <summary>
        /// Method that checks for new applicatio updates
        /// </summary>
        private async void CheckUpdates()
        {
            // In offline mode no check is made and HasNewUpdates keeps its current value, which is
            // false until a check has succeeded.
            if (!IsOnlineModeEnabled())
            {
                return;
            }

            // Assigning through the property, not the field, raises the change notification that
            // the bottom bar button binds to.
            HasNewUpdates = await _applicationUpdater.CheckUpdates();

            if (HasNewUpdates)
            {
                // A notification is sent only when an update is found, and again on every later
                // check that finds one.
                Messenger.Send(new NotificationMessage()
                {
                    Type = NotificationMessageType.InfoWithAction,
                    Message = Resources.Shared.NewUpdateIsAvailable
                });
            }
        }

        /// <summary>
        /// Method that open application updater
        /// </summary>
        private void OpenApplicationUpdater()
        {
            _navigationService.NavigateToView<IApplicationUpdaterViewModel>();
        }

        private bool IsOnlineModeEnabled()
        {
            // The setting is read on every check, so a change to online mode applies from the next
            // Initialize.
            return _globalSettingsManager.Get<bool>(SettingKey.Global.OnlineMode);
        }
    }
}
