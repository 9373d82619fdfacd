using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autofac;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Logic.Utils;
using QuaveRex.Infrastructure.Utils;

namespace QuaveRex.Tests
{
    // The TelreRex/Borg stand-in in-process on 127.0.0.1 (free port), a temp database, and the services' container.
    public abstract class ServicesStandInTests : IDisposable
    {
        protected const string SystemUserId = "test-user";

        private readonly string _directory = Directory.CreateTempSubdirectory("quaverex-services-").FullName;
        private readonly WebApplication _server =
            TelreRexServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });

        protected ServicesStandInTests()
        {
            _server.Start();
            var url = _server.Urls.Single();

            var builder = new ContainerBuilder();
            Common.IoC.Configure(builder);
            DataAccess.Sqlite.IoC.Configure(builder);
            Services.IoC.Configure(builder);
            builder.RegisterInstance(new Doubles(_directory)).AsImplementedInterfaces();
            Container = builder.Build();

            new SqliteInitializer(Container.Resolve<IFileManager>()).Initialize();
            Settings = Container.Resolve<IGlobalSettingsManager>();
            Settings.Set(SettingKey.Global.TelreRexPath, url + "/api/");
            Settings.Set(SettingKey.Global.BorgApiLogOnUrl, url + "/borg/LogOnWebService.asmx");
            Settings.Set(SettingKey.Global.BorgApiAuthorizationUrl, url + "/borg/AuthorizationWebService.asmx");
        }

        protected IContainer Container { get; }

        protected IGlobalSettingsManager Settings { get; }

        protected static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Container.Dispose();
            _server.StopAsync().Wait();
            Directory.Delete(_directory, true);
        }

        private class Doubles : IFileManager, ILoggerFactory, ILogger, ISystemUser, IRuntimeInfo, ITelreRexServiceStatusMonitor
        {
            private readonly string _directory;

            public Doubles(string directory) => _directory = directory;

            public string Id => SystemUserId;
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
        }
    }
}
