namespace QuaveRex.Logic.ViewModels.Settings
{
    using QuaveRex.Infrastructure.Common;
    using QuaveRex.Infrastructure.DataAccess;
    using QuaveRex.Infrastructure.Logger;
    using QuaveRex.Infrastructure.Logic.ViewModels.Settings;
    using QuaveRex.Infrastructure.Utils;

    /// <summary>
    /// View model for settings.
    /// </summary>
    public class SettingsViewModel : ViewModelBase, ISettingsViewModel
    {
        /// <summary>
        /// Backing field for <see cref="SelectedIntervalOption"/>.
        /// </summary>
        private int _selectedIntervalOption;

        /// <summary>
        /// Backing field for <see cref="IsAutostartEnabled"/>.
        /// </summary>
        private bool _isAutostartEnabled;

        /// <summary>
        /// The value indicating whether there should be an synchronization operation performed to fetch commentaries
        /// that were never fetched due to interruption.
        /// </summary>
        private bool _shouldFetchMissingCommentariesParts;

        /// <summary>
        /// The background component configurer.
        /// </summary>
        private readonly IBackgroundComponentConfigurer _backgroundComponentConfigurer;

        /// <summary>
        /// The global settings manager.
        /// </summary>
        private readonly IGlobalSettingsManager _globalSettingsManager;

        /// <summary>
        /// The user settings Manager.
        /// </summary>
        private readonly IUserSettingsManager _userSettingsManager;

        /// <summary>
        /// Gets the collection of available synchronization intervals in minutes.
        /// </summary>
        public int[] AllowedSynchronizationIntervals { get; }

        /// <summary>
        /// Gets or sets the intervals that represents a time between synchronization operations in minutes.
        /// </summary>
        public int SelectedIntervalOption
        {
            get => _selectedIntervalOption;
            set
            {
                SetPropertyValue(ref _selectedIntervalOption, value);
                SetSynchronizationInterval();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether autostart is enabled.
        /// </summary>
        public bool IsAutostartEnabled
        {
            get => _isAutostartEnabled;
            set
            {
                SetPropertyValue(ref _isAutostartEnabled, value);
                SetAutoStart();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether there should be an synchronization operation performed to fetch commentaries
        /// that were never fetched due to interruption.
        /// </summary>
        public bool ShouldFetchMissingCommentariesParts
        {
            get => _shouldFetchMissingCommentariesParts;
            set
            {
                SetPropertyValue(ref _shouldFetchMissingCommentariesParts, value);
                SetFetchingMissingCommentariesParts();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        /// <param name="backgroundComponentConfigurer">The background component configurer.</param>
        /// <param name="globalSettingsManager">The global settings manager.</param>
        /// <param name="userSettingsManager">The user settings manager.</param>
        /// <param name="loggerFactory">The logger factory</param>
        public SettingsViewModel(
            IBackgroundComponentConfigurer backgroundComponentConfigurer,
            IGlobalSettingsManager globalSettingsManager,
            IUserSettingsManager userSettingsManager,
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory)
             : base(loggerFactory, unitOfWorkFactory)
        {
            _globalSettingsManager = globalSettingsManager;
            _userSettingsManager = userSettingsManager;
            _backgroundComponentConfigurer = backgroundComponentConfigurer;
            AllowedSynchronizationIntervals = new[]
            {
                15, 30, 60,
            };
        }

        /// <summary>
        /// Method for Initializing the view model.
        /// </summary>
        public override void Initialize()
        {
            _selectedIntervalOption = GetSelectedIntervalOption();
            _isAutostartEnabled = _backgroundComponentConfigurer.IsEnabled();
            _shouldFetchMissingCommentariesParts = _userSettingsManager.Get(SettingKey.User.ShouldFetchMissingCommentariesParts, false);

            RaisePropertyChanged(() => SelectedIntervalOption);
            RaisePropertyChanged(() => IsAutostartEnabled);
            RaisePropertyChanged(() => ShouldFetchMissingCommentariesParts);
        }

        /// <summary>
        /// Method that sets a synchronization interval.
        /// </summary>
        private void SetSynchronizationInterval()
        {
            _globalSettingsManager.Set(SettingKey.Global.FullSynchronizationInterval, AllowedSynchronizationIntervals[SelectedIntervalOption]);
        }

        /// <summary>
        /// Method that sets an autostart.
        /// </summary>
        private void SetAutoStart()
        {
            if (_isAutostartEnabled)
            {
                if (_backgroundComponentConfigurer.Enable())
                {
                    return;
                }
            }
            else
            {
                if (_backgroundComponentConfigurer.Disable())
                {
                    return;
                }
            }

            _isAutostartEnabled = !_isAutostartEnabled;
            RaisePropertyChanged(() => IsAutostartEnabled);
        }

        /// <summary>
        /// Method that sets a value indicating whether there should be an synchronization operation performed to fetch commentaries
        /// that were never fetched due to interruption.
        /// </summary>
        private void SetFetchingMissingCommentariesParts()
        {
            _userSettingsManager.Set(SettingKey.User.ShouldFetchMissingCommentariesParts, ShouldFetchMissingCommentariesParts);
        }

        /// <summary>
        /// Method that retrieves an index of selected interval option.
        /// </summary>
        /// <returns>The index.</returns>
        private int GetSelectedIntervalOption()
        {
            var synchronizationInterval = _globalSettingsManager.Get(SettingKey.Global.FullSynchronizationInterval, 15);
            var intervalIndex = System.Array.IndexOf(AllowedSynchronizationIntervals, synchronizationInterval);

            if (intervalIndex != -1)
            {
                return intervalIndex;
            }
            else
            {
                return 0;
            }
        }
    }
}
