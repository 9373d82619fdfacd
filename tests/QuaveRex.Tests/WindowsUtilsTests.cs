using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Microsoft.AspNetCore.Builder;
using QuaveRex.DataAccess.Sqlite;
using QuaveRex.Infrastructure.Common;
using QuaveRex.Infrastructure.FileAccess;
using QuaveRex.Infrastructure.Logger;
using QuaveRex.Infrastructure.Utils;
using QuaveRex.Infrastructure.Utils.AppUpdater;
using QuaveRex.Infrastructure.Utils.IPC;
using QuaveRex.Utils.Windows.AppUpdater;
using QuaveRex.Utils.Windows.IPC;
using QuaveRex.Utils.Windows.Pipes;
using Xunit;

namespace QuaveRex.Tests
{
    // 009 (Utils.Windows) joined as the tray and the desktop app join it: each side builds its own container.
    // In the Logic collection: the synchronization mutex is machine-wide and the Logic tests synchronize under it.
    [Collection("Logic")]
    public class WindowsUtilsTests : IDisposable
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        private readonly TestDoubles _doubles = new TestDoubles();

        private IContainer BuildContainer(Action<ContainerBuilder> programRegistrations = null)
        {
            var builder = new ContainerBuilder();
            Common.IoC.Configure(builder);
            DataAccess.Sqlite.IoC.Configure(builder);
            builder.RegisterInstance(_doubles).As<IFileManager>().As<ILoggerFactory>().ExternallyOwned();
            Utils.Windows.IoC.Configure(builder);
            programRegistrations?.Invoke(builder);
            return builder.Build();
        }

        [Fact]
        public async Task IpcMessagesTravelBetweenTrayServerAndAppClient()
        {
            using var tray = BuildContainer(b => b.RegisterType<NamedPipeIpcServiceServer>().AsImplementedInterfaces().SingleInstance());
            using var app = BuildContainer(b => b.RegisterType<NamedPipeIpcServiceClient>().AsImplementedInterfaces().SingleInstance());
            var server = tray.Resolve<IIpcService>();
            var client = app.Resolve<IIpcService>();
            var atServer = new TaskCompletionSource<StartSynchronizationIpcMessage>();
            var atClient = new TaskCompletionSource<DocumentContentDownloadedIpcMessage>();
            server.RegisterHandler<StartSynchronizationIpcMessage>(this, m => atServer.TrySetResult(m));
            client.RegisterHandler<DocumentContentDownloadedIpcMessage>(this, m => atClient.TrySetResult(m));

            client.WaitForConnection(Timeout);
            client.SendMessage(new StartSynchronizationIpcMessage(true));
            Assert.True((await atServer.Task.WaitAsync(Timeout)).IsForced);

            server.SendMessage(new DocumentContentDownloadedIpcMessage(42, 3));
            var downloaded = await atClient.Task.WaitAsync(Timeout);
            Assert.Equal((42L, 3L), (downloaded.Nro, downloaded.Version));
        }

        [Fact]
        public async Task SynchronizationMutexIsExclusiveUntilReleased()
        {
            using var tray = BuildContainer();
            using var app = BuildContainer();
            using var first = tray.Resolve<IIpcMutexFactory>().OpenSynchronization();
            using var second = app.Resolve<IIpcMutexFactory>().OpenSynchronization();

            Assert.True(first.TakeOwnership());
            Assert.False(second.TakeOwnership());
            first.Release();
            Assert.True(second.TakeOwnership());
            second.Release();

            // A release that fails reaches its caller, and the mutexes' thread goes on serving the next call.
            using var closed = tray.Resolve<IIpcMutexFactory>().OpenUserContextMaster();
            Assert.True(closed.TakeOwnership());
            closed.Dispose();
            await Assert.ThrowsAsync<ObjectDisposedException>(() => Task.Run(closed.Release).WaitAsync(Timeout));
            Assert.True(first.TakeOwnership());
            first.Release();
        }

        [Fact]
        public void SecondStartHandsItsArgumentsToFirstInstance()
        {
            using var startup = BuildContainer(b =>
            {
                b.RegisterType<PipeServer>().AsImplementedInterfaces();
                b.RegisterType<PipeClient>().AsImplementedInterfaces();
            });
            var pipeName = $"{Infrastructure.Consts.Guid}_{startup.Resolve<ISystemUser>().Id}_test_args";
            using var pipeServer = startup.Resolve<IPipeServer>();
            var received = new BlockingCollection<string[]>();
            pipeServer.ArgumentsReceived += received.Add;
            pipeServer.Start(pipeName);

            var arguments = new[] { "-nro", "123", "-version", "2" };
            startup.Resolve<IPipeClient>().PassArgumentsToFirstInstance(pipeName, arguments);
            Assert.True(received.TryTake(out var handed, Timeout));
            Assert.Equal(arguments, handed);

            // A handler that fails leaves the server listening for the next start. The server restarts after each
            // hand-over: each start, and the end of the test, wait for it.
            pipeServer.ArgumentsReceived += _ => throw new InvalidOperationException();
            for (var start = 0; start < 2; start++)
            {
                Thread.Sleep(500);
                startup.Resolve<IPipeClient>().PassArgumentsToFirstInstance(pipeName, arguments);
                Assert.True(received.TryTake(out handed, Timeout));
            }

            Thread.Sleep(500);
        }

        [Fact]
        public void RibbonGeneratorReturnsPng()
        {
            using var container = BuildContainer();

            var png = Convert.FromBase64String(container.Resolve<IRibbonImageGenerator>().GenerateImageBase64("uchylony", "#C0392B"));

            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        }

        [Fact]
        public async Task UpdaterReadsStandInUpdateAndDownloadsInstaller()
        {
            var server = TelreRexServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await server.StartAsync();
            using var container = BuildContainer();
            new SqliteInitializer(container.Resolve<IFileManager>()).Initialize();
            var settings = container.Resolve<IGlobalSettingsManager>();
            settings.Set(SettingKey.Global.UpdateConfigFileUrl, server.Urls.Single() + "/update/update.json");
            var installerPath = container.Resolve<IInstallerDownloader>().InstallerPath;
            try
            {
                var updater = container.Resolve<IApplicationUpdater>();
                await updater.CheckAndDownloadUpdates();

                Assert.Equal("1.1.0.0", updater.Version);
                Assert.Contains("1.1.0.0", updater.Changelog);
                Assert.True(updater.IsSuccess);
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "update", "SytatiaConnect.msi")), File.ReadAllBytes(installerPath));

                // The same version as installed (this assembly's) is no update.
                var installed = typeof(InstallerDownloader).Assembly.GetName().Version.ToString();
                var sameVersion = Path.Combine(_doubles.GetDirectoryPath(FileStorage.Shared), "update.json");
                File.WriteAllText(sameVersion, $"{{\"Version\":\"{installed}\",\"ChangelogUrl\":\"{server.Urls.Single()}/update/changelog.txt\"}}");
                settings.Set(SettingKey.Global.UpdateConfigFileUrl, new Uri(sameVersion).AbsoluteUri);
                Assert.False(await updater.CheckUpdates());
                Assert.Equal(installed, updater.Version);
            }
            finally
            {
                File.Delete(installerPath);
                await server.StopAsync();
            }
        }

        public void Dispose() => _doubles.Dispose();

        private class StartSynchronizationIpcMessage
        {
            public bool IsForced { get; }

            public StartSynchronizationIpcMessage(bool isForced)
            {
                IsForced = isForced;
            }
        }

        private class DocumentContentDownloadedIpcMessage
        {
            public long Nro { get; }
            public long Version { get; }

            public DocumentContentDownloadedIpcMessage(long nro, long version)
            {
                Nro = nro;
                Version = version;
            }
        }
    }
}
