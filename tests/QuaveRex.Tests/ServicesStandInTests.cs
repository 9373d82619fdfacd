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

        private readonly TestDoubles _doubles = new TestDoubles();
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
            builder.RegisterInstance(_doubles).AsImplementedInterfaces().ExternallyOwned();
            Configure(builder);
            Container = builder.Build();

            new SqliteInitializer(Container.Resolve<IFileManager>()).Initialize();
            Settings = Container.Resolve<IGlobalSettingsManager>();
            Settings.Set(SettingKey.Global.TelreRexPath, url + "/api/");
            Settings.Set(SettingKey.Global.BorgApiLogOnUrl, url + "/borg/LogOnWebService.asmx");
            Settings.Set(SettingKey.Global.BorgApiAuthorizationUrl, url + "/borg/AuthorizationWebService.asmx");
            Settings.Set(SettingKey.Global.BorgApiSeamlessAuthRedirectUrl, url + "/borg/SeamlessAuth?productCode={0}&sessionId={1}&returnUrl={2}");
            Settings.Set(SettingKey.Global.LexplatformUrl, url + "/lexplatform/");
        }

        protected IContainer Container { get; }

        private protected TestDoubles Doubles => _doubles;

        // Further parts joined after the doubles (e.g. Logic, whose real status monitor then replaces the double's).
        protected virtual void Configure(ContainerBuilder builder)
        {
        }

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
            _doubles.Dispose();
        }
    }
}
