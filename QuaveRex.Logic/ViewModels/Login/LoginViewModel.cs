/*
 * Login screen view model. Initialize first sends a first-install telemetry event, then tries to
 * restore a user session or log in automatically. If either succeeds, it navigates to the default
 * view and finishes: it passes along a document to open when SetParams supplied one, and otherwise
 * starts a full synchronization. If both fail, it shows the login form and subscribes to
 * ContextChanged, so a later login also navigates away. Login checks Email and Password against
 * their validation attributes, calls LogIn and maps each failure result to a message. Two toggles
 * write their values straight to global settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using QuaveRex.Assets;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.Synchronization;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.Login;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using QuaveRex.Logic.ValidationAttributes;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.Logic.ViewModels.Login
{
    public class LoginViewModel : ViewModelBase, ILoginViewModel
    {
        private readonly IUserContext _userContext;
        private readonly INavigationService _navigationService;
        private readonly ISynchronizationService _synchronizationService;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly IFirstTimeStartupService _firstTimeStartupService;
        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// Set only by SetParams. It must be set before Initialize runs for the document to be
        /// opened after a restored or automatic login.
        /// </summary>
        private DocumentIdentifier _documentToOpen;
        private string _password = string.Empty;

        private string _email;
        /// <summary>
        /// ValidEmailAttribute returns false for null and for an empty string, so an empty Email
        /// fails both this and Required.
        /// </summary>
        [Required]
        [ValidEmail]
        public string Email
        {
            get => _email;
            set => SetPropertyValue(ref _email, value);
        }

        [Required]
        public string Password
        {
            get => _password;
            set => SetPropertyValue(ref _password, value);
        }

        private bool _shouldRememberUserCredentials;
        public bool ShouldRememberUserCredentials
        {
            get => _shouldRememberUserCredentials;
            set => SetPropertyValue(ref _shouldRememberUserCredentials, value);
        }

        private string _commonValidationMessage;
        public string CommonValidationMessage
        {
            get => _commonValidationMessage;
            private set => SetPropertyValue(ref _commonValidationMessage, value);
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            private set
            {
                SetPropertyValue(ref _isBusy, value);
                // IsMainPageVisible is computed from _isBusy and has no setter, so its change
                // notification has to be raised here by hand.
                RaisePropertyChanged(() => IsMainPageVisible);
            }
        }

        public bool IsMainPageVisible => !_isBusy;

        private bool _shouldUsePreproductionApi;
        public bool ShouldUsePreproductionApi
        {
            get => _shouldUsePreproductionApi;
            // Every assignment stores the value in global settings, including the one in the
            // constructor, which writes back the value it has just read.
            set
            {
                SetPropertyValue(ref _shouldUsePreproductionApi, value);
                StoreUsePreproductionApiSetting();
            }
        }

        private bool _shouldDisableBorg;
        public bool ShouldDisableBorg
        {
            get => _shouldDisableBorg;
            set
            {
                SetPropertyValue(ref _shouldDisableBorg, value);
                StoreBorgDisabledSetting();
            }
        }

        private bool _isApiVersionSwitchingEnabled;
        public bool IsApiVersionSwitchingEnabled
        {
            get => _isApiVersionSwitchingEnabled;
            set => SetPropertyValue(ref _isApiVersionSwitchingEnabled, value);
        }

        public INetworkViewModel Network { get; }

        public IUpdatesViewModel Updates { get; }

        public ISytatiaButtonViewModel SytatiaButton { get; }

        public ICommand LoginCommand { get; }

        public ICommand EnableApiVersionSwitchingCommand { get; }

        public LoginViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IUserContext userContext,
            INavigationService navigationService,
            ISynchronizationService synchronizationService,
            IGlobalSettingsManager globalSettingsManager,
            INetworkViewModel networkViewModel,
            IUpdatesViewModel updatesViewModel,
            ISytatiaButtonViewModel sytatiaButtonViewModel,
            IFirstTimeStartupService firstTimeStartupService,
            ITelemetryService telemetryService)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _userContext = userContext;
            _navigationService = navigationService;
            _synchronizationService = synchronizationService;
            _globalSettingsManager = globalSettingsManager;
            _firstTimeStartupService = firstTimeStartupService;
            _telemetryService = telemetryService;

            Network = networkViewModel;
            Updates = updatesViewModel;
            SytatiaButton = sytatiaButtonViewModel;

            LoginCommand = new RelayCommand(Login);
            EnableApiVersionSwitchingCommand = new RelayCommand(EnableApiVersionSwitching);

            // Busy until Initialize ends, so the login form stays hidden during restore and
            // automatic login; the finally block in Initialize clears it.
            IsBusy = true;

            ShouldRememberUserCredentials = false;
            ShouldUsePreproductionApi = _globalSettingsManager.Get<bool>(SettingKey.Global.PreproductionEnabled);
            ShouldDisableBorg = _globalSettingsManager.Get<bool>(SettingKey.Global.ShouldDisableBorg);
        }

        public override void SetParams(object @params)
        {
            // Any other parameter type is ignored and leaves an earlier document in place.
            if (@params is LoginParams loginParams)
            {
                _documentToOpen = loginParams.DocumentToOpen;
            }
        }

        public override async void Initialize()
        {
            try
            {
                // The telemetry event is sent before the flag is cleared. ResolveFirstTimeStartup
                // writes the setting only because IsFirstTimeStartup has just cached true.
                if (_firstTimeStartupService.IsFirstTimeStartup())
                {
                    _telemetryService.Send<InstallSytatiaConnectOperationEvent>();
                    _firstTimeStartupService.ResolveFirstTimeStartup();
                }

                // A restored session skips automatic login and goes straight to the navigation
                // below.
                if (!_userContext.Restore())
                {
                    var userContextResult = await _userContext.AutoLogIn();
                    // Any result other than Success leaves the user on this screen.
                    if (userContextResult != UserContextResult.Success)
                    {
                        InitializeNestedViewModels();
                        // Subscribed only on this path and removed in OnFinish. While the form is
                        // shown, a LoggedIn change navigates away.
                        _userContext.ContextChanged += NavigateToDefaultViewIfUserLoggedIn;
                        // The return still runs the finally block, so the form becomes visible.
                        return;
                    }
                }

                // When a document is to be opened, no full synchronization is queued on this path.
                if (_documentToOpen != null)
                {
                    // A new DocumentIdentifier is built that carries only Nro and Version from the
                    // requested one.
                    var mainWindowParams = new MainWindowParams(
                        new DocumentIdentifier
                        {
                            Nro = _documentToOpen.Nro,
                            Version = _documentToOpen.Version
                        });

                    _navigationService.NavigateToDefaultView(new NavigationServiceParams
                    {
                        Parameter = mainWindowParams
                    });
                }
                else
                {
                    _navigationService.NavigateToDefaultView();
                    StartSynchronization();
                }

                Finish();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override bool OnFinish()
        {
            // Removing a handler that was never added, as after a restored or automatic login,
            // does nothing for a C# event.
            _userContext.ContextChanged -= NavigateToDefaultViewIfUserLoggedIn;
            FinishNestedViewModels();
            return true;
        }

        private async void Login()
        {
            // Raising a change for Email makes a WPF binding query its validation error again, so
            // the error shows even if the field was never edited.
            if (!IsValid)
            {
                RaisePropertyChanged(nameof(Email));
                return;
            }

            try
            {
                IsBusy = true;
                // IsBusy hides the form for the duration of the call, and the finally block shows
                // it again.
                var userContextResult = await _userContext.LogIn(Email, Password, ShouldRememberUserCredentials);
                switch (userContextResult)
                {
                    // On Success an earlier message is not cleared, and this method does not
                    // navigate itself; the screen is left only through
                    // NavigateToDefaultViewIfUserLoggedIn.
                    case UserContextResult.Success:
                        StartSynchronization();
                        break;
                    case UserContextResult.CanNotGetAccessToken:
                    case UserContextResult.GetSocialCredentialsErrorFromSytatia:
                        CommonValidationMessage = Resources.Login.LoginConnectionError;
                        break;
                    case UserContextResult.InvalidCredentials:
                        // The same result maps to different text depending on Network.IsOnline at
                        // the time of the reply.
                        CommonValidationMessage = Network.IsOnline ? Resources.Login.LoginInvalidCredentials : Resources.Login.OfflineLoginError;
                        break;
                    case UserContextResult.NoLicence:
                        CommonValidationMessage = Resources.Login.LoginNoLicence;
                        break;
                    case UserContextResult.ExceededMaximumFailedLogInAttempts:
                        CommonValidationMessage = Resources.Login.LoginExceededMaximumFailedLogInAttempts;
                        break;
                    case UserContextResult.NoAccess:
                        CommonValidationMessage = Resources.Login.LoginNoAccess;
                        break;
                    case UserContextResult.ConnectionWithSytatiaOnlineFailed:
                        // ConnectionWithSytatiaOnlineFailed is shown with the licence-expired
                        // text.
                        CommonValidationMessage = Resources.Login.LoginLicenceExpiredError;
                        break;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void NavigateToDefaultViewIfUserLoggedIn(UserContextChangeType changeType)
        {
            if (changeType == UserContextChangeType.LoggedIn)
            {
                // Passes _documentToOpen itself, unlike Initialize, which copies Nro and Version
                // into a new identifier. With no document, null parameters are passed.
                _navigationService.NavigateToDefaultView(_documentToOpen == null ? null : new NavigationServiceParams
                {
                    Parameter = new MainWindowParams(_documentToOpen)
                });
                Finish();
            }
        }

        private void StartSynchronization()
        {
            // When offline, nothing is queued and no retry is scheduled here.
            if (Network.IsOnline)
                _synchronizationService.EnqueueFullSynchronization();
        }

        private void EnableApiVersionSwitching()
        {
            // This only switches the flag on; nothing in this class sets it back to false.
            IsApiVersionSwitchingEnabled = true;
        }

        private void StoreUsePreproductionApiSetting()
        {
            _globalSettingsManager.Set(SettingKey.Global.PreproductionEnabled, ShouldUsePreproductionApi);
        }

        private void StoreBorgDisabledSetting()
        {
            _globalSettingsManager.Set(SettingKey.Global.ShouldDisableBorg, ShouldDisableBorg);
        }
    }
}
