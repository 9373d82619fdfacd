/*
 * View model for an About screen. It exposes the runtime version, read once in the constructor,
 * and two commands that hand their string parameter to the operating system shell.
 * OpenWebsiteCommand passes the parameter as it is, so anything the shell can open works.
 * OpenEmailCommand prefixes it with mailto: so the default mail handler opens it.
 */
using System.Diagnostics;
using System.Windows.Input;
using QuaveRex.Infrastructure.DataAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.ViewModels.About;
using QuaveRex.Infrastructure.Utils;
using GalaSoft.MvvmLight.CommandWpf;

namespace QuaveRex.Logic.ViewModels.About
{
    public class AboutViewModel : ViewModelBase, IAboutViewModel
    {
        private readonly IRuntimeInfo _runtimeInfo;

        public string Version { get; private set; }

        public ICommand OpenWebsiteCommand { get; }

        public ICommand OpenEmailCommand { get; }

        public AboutViewModel(
            ILoggerFactory loggerFactory,
            IUnitOfWorkFactory unitOfWorkFactory,
            IRuntimeInfo runtimeInfo)
            : base(loggerFactory, unitOfWorkFactory)
        {
            _runtimeInfo = runtimeInfo;

            OpenWebsiteCommand = new RelayCommand<string>(OpenWebsite);
            OpenEmailCommand = new RelayCommand<string>(OpenEmail);
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            Version = _runtimeInfo.Version;
        }

        private void OpenWebsite(string url)
        {
            // UseShellExecute is needed for a URL; without the shell, Process.Start would try to
            // run the string as an executable.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        private void OpenEmail(string email)
        {
            Process.Start(new ProcessStartInfo($"mailto:{email}") { UseShellExecute = true });
        }
    }
}
