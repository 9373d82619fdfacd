/*
 * Supplies the commands of the options menu: opening settings, help and the contact screen,
 * exiting the application and logging out. Initialize copies the current user's name into Name for
 * display, so it has to run once a user is present in the user context. Screen changes go through
 * the navigation service, application exit through a messenger message, and each opening action
 * first sends a telemetry event.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Views;
using QuaveRex.Assets;
using Resources = QuaveRex.Assets.Resources;
using QuaveRex.Infrastructure;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Messages;
using QuaveRex.Infrastructure.Logic.Navigation;
using QuaveRex.Infrastructure.Logic.ViewModels;
using QuaveRex.Infrastructure.Logic.ViewModels.About;
using QuaveRex.Infrastructure.Logic.ViewModels.MainWindow;
using QuaveRex.Infrastructure.Logic.ViewModels.Settings;
using QuaveRex.Infrastructure.Services;
using QuaveRex.Infrastructure.Services.Telemetry.Events;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;

namespace QuaveRex.Logic.ViewModels
{
    public class OptionsViewModel : ViewModelBase, IOptionsViewModel
    {
        private readonly IUserContext _userContext;
        private readonly INavigationService _navigationService;
        private readonly ILogger _logger;
        private readonly ITelemetryService _telemetryService;
        private string _name;
        /// <summary>
        /// The setter goes through SetPropertyValue so the bound view is notified when Initialize
        /// assigns the name.
        /// </summary>
        public string Name { get => _name; private set => SetPropertyValue(ref _name, value); }
        public ICommand OpenSettingsCommand { get; }
        public ICommand OpenHelpCommand { get; }
        public ICommand OpenContactCommand { get; }
        public ICommand ExitCommand { get; }
        public ICommand LogOutCommand { get; }

        public OptionsViewModel(ILoggerFactory loggerFactory, IUnitOfWorkFactory unitOfWorkFactory, IUserContext userContext,
            INavigationService navigationService, ITelemetryService telemetryService) : base(loggerFactory, unitOfWorkFactory)
        {
            _logger = loggerFactory.Create(GetType());
            _userContext = userContext;
            _navigationService = navigationService;
            _telemetryService = telemetryService;

            OpenSettingsCommand = new RelayCommand(OpenSettings);
            OpenHelpCommand = new RelayCommand(OpenHelp);
            OpenContactCommand = new RelayCommand(OpenContact);
            ExitCommand = new RelayCommand(Exit);
            LogOutCommand = new RelayCommand(LogOut);
        }

        public override void Initialize()
        {
            Name = _userContext.User.Name;
        }

        private void OpenSettings()
        {
            _telemetryService.Send<ViewSettingsScreenOperationEvent>();
            _navigationService.NavigateToView<ISettingsViewModel>(true);
        }

        private void OpenHelp()
        {
            // Telemetry is sent before the file opens, so the event is recorded even when opening
            // fails.
            try
            {
                _telemetryService.Send<ViewHelpScreenOperationEvent>();
                // The help file path is resolved against the directory of the executing assembly,
                // not the working directory; UseShellExecute lets the operating system open the
                // file with its associated program instead of running it as an executable.
                Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Infrastructure.Consts.HelpFilePath)) { UseShellExecute = true });
            }
            catch (Exception exception)
            {
                // Any failure, such as a missing file or no associated program, is logged and
                // shown as a warning instead of propagating out of the command.
                _logger.Error(exception);
                Messenger.Send(new NotificationMessage { Type = NotificationMessageType.Warning, Message = Resources.Shared.OpeningHelpFileError });
            }
        }

        private void OpenContact()
        {
            _telemetryService.Send<ViewContactScreenOperationEvent>();
            _navigationService.NavigateToView<IAboutViewModel>(true);
        }

        private void Exit()
        {
            _logger.Debug("Exit from options menu.");
            // Closing is left to whichever component receives CloseApplicationMessage; nothing is
            // shut down here.
            Messenger.Send(new CloseApplicationMessage());
        }

        private void LogOut()
        {
            _logger.Debug("Log out user from options menu.");
            _userContext.LogOut();
        }

        /// <summary>
        /// No parameters are used; anything passed is accepted and ignored.
        /// </summary>
        public override void SetParams(object @params) { }
    }
}
