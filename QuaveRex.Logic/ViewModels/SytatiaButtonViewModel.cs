/*
 * Opens the web platform in the user's default browser, choosing the address from global settings
 * and, when the user has an authenticated session, wrapping it in a seamless sign-in redirect
 * built by the session service. A telemetry event is sent after the browser process starts.
 */
using GalaSoft.MvvmLight.CommandWpf;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using System.Diagnostics;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels
{
    public class SytatiaButtonViewModel : ViewModelBase, ISytatiaButtonViewModel
    {
        private readonly IUserContext _userContext;
        private readonly ISessionService _sessionService;
        private readonly IGlobalSettingsManager _globalSettingsManager;
        private readonly ITelemetryService _telemetryService;

        public ICommand OpenSytatiaInBrowserCommand { get; }

        public SytatiaButtonViewModel(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory,
            IUserContext userContext, ISessionService sessionService, IGlobalSettingsManager globalSettingsManager,
            ITelemetryService telemetryService) : base(loggerFactory, unitOfWorkFactory)
        {
            _userContext = userContext;
            _sessionService = sessionService;
            _globalSettingsManager = globalSettingsManager;
            _telemetryService = telemetryService;

            OpenSytatiaInBrowserCommand = new RelayCommand(OpenSytatiaInBrowser);
        }

        private void OpenSytatiaInBrowser()
        {
            // UseShellExecute hands the URL to the operating system, which opens it in the default
            // browser; if Start throws, no telemetry is sent.
            Process.Start(new ProcessStartInfo(GetRedirectedUrl()) { UseShellExecute = true });
            _telemetryService.Send<GoToSytatiaPlatformOperationEvent>();
        }

        /// <summary>
        /// Precedence: an API redirect URL wins outright and is returned unchanged; otherwise the
        /// SSO platform URL is used when SSO is enabled, else the default platform URL.
        /// </summary>
        private string GetRedirectedUrl()
        {
            if (_globalSettingsManager.Get<bool>(SettingKey.Global.IsApiRedirect))
                return _globalSettingsManager.Get<string>(SettingKey.Global.ApiRedirectUrl);
            
            if(_globalSettingsManager.Get<bool>(SettingKey.Global.IsSsoEnabled))
            {
                var ssoBaseUrl = _globalSettingsManager.Get<string>(SettingKey.Global.SsoSytatiaPlatformUrl);

                // The property pattern also matches a null Session, so a missing session falls
                // back to the plain base URL.
                if (_userContext.Session is not { IsAuthenticated: true })
                    return ssoBaseUrl;

                return _sessionService.GetSeamlessAuthRedirectUrl(ssoBaseUrl, _userContext.Session.SessionId);
            }

            var lexplatformBaseUrl = _globalSettingsManager.Get<string>(SettingKey.Global.LexplatformUrl);
            if (_userContext.Session is not { IsAuthenticated: true })
                return lexplatformBaseUrl;

            return _sessionService.GetSeamlessAuthRedirectUrl(lexplatformBaseUrl, _userContext.Session.SessionId);
        }
    }
}
