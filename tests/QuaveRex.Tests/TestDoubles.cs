using System;
using System.IO;
using System.Threading.Tasks;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;
using GalaSoft.MvvmLight.Views;

namespace QuaveRex.Tests
{
    // Test double of the file manager (a temporary folder), logger, system user, runtime info, status monitor, navigation (records the page key and parameter)
    // and autostart (on, and every change refused).
    internal class TestDoubles : IFileManager, ILoggerFactory, ILogger, ISystemUser, IRuntimeInfo, ITelreRexServiceStatusMonitor, INavigationService, IBackgroundComponentConfigurer, IDisposable
    {
        private readonly string _directory = Directory.CreateTempSubdirectory("quaverex-").FullName;

        public string Id => "test-user";
        public string Version => "1.0.0";
        public string Name => "QuaveRex";
        public string OSVersion => "Linux";
        public bool CanAccessApiServices => true;
        public bool IsOnline => true;

        public event Action<NetworkConnectionMode, NetworkConnectionMode> NetworkConnectionModeChanged { add { } remove { } }
        public event Action ApiServicesStatusChanged { add { } remove { } }

        public Task GoOnline() => Task.CompletedTask;
        public void GoOffline() { }
        public bool IsUnstable() => false;

        public ILogger Create(Type type) => this;
        public void Debug(string message, params object[] args) { }
        public void Info(string message, params object[] args) { }
        public void Warn(string message, params object[] args) { }
        public void Error(Exception exception) { }
        public void Error(Exception exception, string message) { }
        public void Fatal(Exception exception) { }

        public string GetDirectoryPath(FileStorage storage) => _directory;
        public string GetFilePath(FileStorage storage, string path) => Path.Combine(_directory, path);
        public bool CheckIfExists(FileStorage storage, string path) => File.Exists(GetFilePath(storage, path));
        public byte[] GetFile(FileStorage storage, string path) => File.ReadAllBytes(GetFilePath(storage, path));
        public void SaveFile(FileStorage storage, string path, byte[] data) => File.WriteAllBytes(GetFilePath(storage, path), data);
        public bool DeleteFile(FileStorage storage, string path)
        {
            File.Delete(GetFilePath(storage, path));
            return true;
        }

        public string CurrentPageKey { get; private set; }
        public object CurrentParameter { get; private set; }
        public void GoBack() { }
        public void NavigateTo(string pageKey) => NavigateTo(pageKey, null);
        public void NavigateTo(string pageKey, object parameter) => (CurrentPageKey, CurrentParameter) = (pageKey, parameter);

        public bool IsEnabled() => true;
        public bool Enable() => false;
        public bool Disable() => false;
        public void Run() { }

        public void Dispose() => Directory.Delete(_directory, true);
    }
}
